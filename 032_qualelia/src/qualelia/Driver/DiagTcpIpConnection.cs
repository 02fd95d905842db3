using System;

namespace qualelia.Driver
{
    /// <summary>
    /// One TCP/IP or UDP connection of the server (in CTcpIpDiag.Connections): its state and lock, the
    /// module it feeds (99: none), the remote address (IPv4, lowest byte first) and port, active or passive
    /// mode, the receive counters and packet sizes in bytes, and its update times in ms (actual,
    /// minimum, maximum, configured).
    /// </summary>
    [Serializable]
    public class DiagTcpIpConnection
    {
        public ConnectionState State { get; set; }
        public bool Locked { get; set; }
        public int m_ModuleIndex;
        public uint m_RemoteAddress;
        public bool m_bUDPUsed;
        public bool m_bInvalidPacket;
        public uint m_RecOk;
        public uint m_RecIncomplete;
        public uint m_RecSeqError;
        public uint m_RecMaxPacketSize;
        public uint m_RecActPacketSize;
        public bool RecentSeqError { get; set; }
        public bool ActiveMode { get; set; }
        public int RemotePort { get; set; }
        public float TimeActInMs { get; set; }
        public float TimeMinInMs { get; set; }
        public float TimeMaxInMs { get; set; }
        public float TimeConfiguredInMs { get; set; }
    }
}
