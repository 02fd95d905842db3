using System;

namespace qualelia
{
    /// <summary>
    /// Diagnose data of a FOB-M link (DiagnoseRequestType.FobMLinkDiag) as the driver reports it: the values
    /// processed from the link (actual, minimum, maximum), the values in the link buffer and how often the
    /// buffer held no data.
    /// </summary>
    [Serializable]
    public class FobMLinkDiag
    {
        public uint valuesProcessedFromLink0;
        public uint valuesProcessedFromLink1;
        public uint valuesProcessedFromLink2;
        public uint valuesInLinkBuffer;
        public uint counterZeroNoDataInLinkBuffer;
    }
}
