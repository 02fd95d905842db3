using System;

namespace qualelia.Driver
{
    /// <summary>One acquisition task of the DMA mode (a row of the reflective memory page's task grid).</summary>
    [Serializable]
    public class DmaModeTask
    {
        public double CycleTime { get; set; }
        public int CopyTimeAct { get; set; }
        public int CopyTimeMin { get; set; }
        public int CopyTimeMax { get; set; }
        public int CopySize { get; set; }
        public int MaxRefCount { get; set; }
    }
}
