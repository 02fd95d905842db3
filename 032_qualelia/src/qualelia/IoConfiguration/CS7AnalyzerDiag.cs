using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of an S7 analyzer connection; times in ms, a minimum never measured stays at int.MinValue.</summary>
    [Serializable]
    public class CS7AnalyzerDiag
    {
        public string Name { get; set; }
        public int ModuleNr { get; set; }
        /// <summary>The connection's device number: its row on the S7 Xplorer interface page (0-239).</summary>
        public int DeviceNr { get; set; }
        public bool Connected { get; set; }
        public bool Active { get; set; }
        public bool IsRedundant { get; set; }
        public uint Errors { get; set; }
        public uint Reads { get; set; }
        public uint Writes { get; set; }
        public uint WriteLost { get; set; }
        public int UpdateTime { get; set; }
        public int ActUpdateTime { get; set; }
        public int ActCycle { get; set; }
        public int AvgCycle { get; set; }
        public int MinCycle { get; set; } = int.MinValue;
        public int MaxCycle { get; set; }
        public int InputDataLength { get; set; }
        public int OutputDataLength { get; set; }
    }
}
