using System;

namespace qualelia.Driver
{
    /// <summary>TCP/IP diagnostics of an interface of the server: whether its TCP and UDP sockets opened, its connections, and how often no free connection was left.</summary>
    [Serializable]
    public class CTcpIpDiag
    {
        public bool TCPOpenSucceeded { get; set; }
        public bool UDPOpenSucceeded { get; set; }
        public uint OutOfConnections { get; set; }
        public DiagTcpIpConnection[] Connections { get; set; } = new DiagTcpIpConnection[0];
    }
}
