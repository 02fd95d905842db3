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
    }
}
