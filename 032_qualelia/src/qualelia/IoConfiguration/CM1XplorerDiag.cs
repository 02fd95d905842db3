using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnose answer of one connection of the M1 Xplorer interface (M1XplorerDiagnose).</summary>
    [Serializable]
    public class CM1XplorerDiag : CCycleConnDiag
    {
        public int NrReads { get; set; }
        public int NrErrors { get; set; }
        public int DataSize { get; set; }
    }
}
