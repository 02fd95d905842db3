using System;

namespace qualelia.Driver
{
    /// <summary>Diagnostics of one EtherNet/IP connection; an assembly instance of 0 means not connected.</summary>
    [Serializable]
    public class CEthernetIP_ConnectionDiag
    {
        public uint AssemblyInstance { get; set; }
        public string Module { get; set; }
        public string ProducedTag { get; set; }
        public uint RecSourceIpAddress { get; set; }
        public uint SendDestIpAddress { get; set; }
        public uint RecMessageCounter { get; set; }
        public uint SendMessageCounter { get; set; }
        public uint RecSeqErrorCounter { get; set; }
        public uint RecLen { get; set; }
        public bool UseMulticast { get; set; }
        public uint JoinMultiCastErrorCounter { get; set; }
        /// <summary>The server produces the connection's data (else it consumes them).</summary>
        public bool IsProduced { get; set; }
        /// <summary>Connection ids of the originator-to-target and target-to-originator directions.</summary>
        public uint ConnectionID_OT { get; set; }
        public uint ConnectionID_TO { get; set; }
        /// <summary>Data lengths (bytes) of the two directions.</summary>
        public uint DataLength_OT { get; set; }
        public uint DataLength_TO { get; set; }
        /// <summary>The server's own IP address on the connection.</summary>
        public uint PdaIpAddress { get; set; }
    }
}
