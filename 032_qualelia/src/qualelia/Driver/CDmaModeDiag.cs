using System;

namespace qualelia.Driver
{
    /// <summary>
    /// Answer to the DMA diagnose request (DiagnoseRequestType.RequestDmaInfo) of a reflective memory board:
    /// the current, least and greatest DMA copy time in µs and one row per acquisition task.
    /// </summary>
    [Serializable]
    public class CDmaModeDiag
    {
        public int DmaCopyTimesAct;
        public int DmaCopyTimesMin;
        public int DmaCopyTimesMax;
        public DmaModeTask[] Tasks = new DmaModeTask[0];
    }
}
