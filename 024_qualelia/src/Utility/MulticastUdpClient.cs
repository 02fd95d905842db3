/*
 * Extends UdpClient so that, after construction, a caller can choose which local interface and hop
 * limit outgoing IPv4 multicast datagrams use.
 */
using System.Net;
using System.Net.Sockets;

namespace qualelia.Utility
{
    class MulticastUdpClient : UdpClient
    {
        public MulticastUdpClient()
        {
        }

        public MulticastUdpClient(int port) :base(port)
        {
        }

        public void SetMulticastInterface(IPAddress addr, int ttl)
        {
            byte[] opter = addr.GetAddressBytes();
            Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, opter);
            // The time-to-live caps how many routers a multicast datagram may cross; 1 keeps it on
            // the local subnet.
            Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, ttl);
        }
    }
}
