using System;

namespace qualelia.Driver
{
    /// <summary>
    /// GCOM link diagnostics of the server (DiagnoseRequestType.GcomGetException): socket state, error,
    /// send and receive counters, the count per message number (0-255) and per message group.
    /// </summary>
    [Serializable]
    public class CGcomDiag
    {
        public bool IsActive { get; set; }
        public bool IsOpen { get; set; }
        public bool IsBound { get; set; }
        public uint RecSeqErrors { get; set; }
        public uint RecRetransmissionCounter { get; set; }
        public uint SendCounterAck { get; set; }
        public uint SendCounterIAmHere { get; set; }
        public uint Received { get; set; }
        public uint Dropped { get; set; }
        public uint GCOMOwnMacMessageCounter { get; set; }
        public uint GCOMIAmHereMessageCounter { get; set; }
        public uint AckReceiveCounter { get; set; }
        public uint INIT_RReceiveCounter { get; set; }
        public uint INIT_SReceiveCounter { get; set; }
        public uint GCOMNotOwnMacMessageCounter { get; set; }
        public uint[] GCOMMessageCounter { get; set; } = new uint[256];
        public uint[] GCOMGroupCounter { get; set; } = new uint[0];
    }
}
