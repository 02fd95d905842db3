using System;

namespace qualelia.Driver
{
    /// <summary>
    /// The generic UDP interface's diagnostics as the server reports them (DiagnoseRequestType.GenUdpInterface): how
    /// many telegrams had an invalid length, how often no free connection was left, and its connections.
    /// </summary>
    [Serializable]
    public class CGenUdpDiag
    {
        public uint InvalidLengthCounter { get; set; }
        public uint OutOfConnectionsCounter { get; set; }
        public CGenConnection[] Connections { get; set; } = new CGenConnection[0];

        /// <summary>
        /// One connection (a sender): its index (its 4 KB block in the interface's memory), state, whether it is
        /// locked (not 0), telegram counter and length, sender address (lowest byte first) and destination port,
        /// unicast/multicast errors, whether it is a multicast one (not 0) with its join errors, and the time
        /// between its telegrams (now, least, most).
        /// </summary>
        [Serializable]
        public class CGenConnection
        {
            public uint ConnectionIndex { get; set; }
            public ConnectionState State { get; set; }
            public uint Locked { get; set; }
            public uint RecMessageCounter { get; set; }
            public uint RecLen { get; set; }
            public uint RecSourceAddr { get; set; }
            public uint DestinationPort { get; set; }
            public uint UniMulticastErrorCounter { get; set; }
            public uint IsMulticast { get; set; }
            public uint JoinMultiCastErrorCounter { get; set; }
            public float TimeActInMs { get; set; }
            public float TimeMinInMs { get; set; }
            public float TimeMaxInMs { get; set; }
        }
    }
}
