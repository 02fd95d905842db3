using System;

namespace qualelia.Driver
{
    /// <summary>Raw Ethernet diagnostics of the server (DiagnoseRequestType.REDiag): socket state and receive counters.</summary>
    [Serializable]
    public class CREDiag
    {
        public bool IsOpen { get; set; }
        public bool IsBound { get; set; }
        public uint Received { get; set; }
        public uint SequenceErrors { get; set; }
    }
}
