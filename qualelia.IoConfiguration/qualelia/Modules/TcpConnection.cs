namespace qualelia.Modules
{
    /// <summary>The network connection of a device's link: the device's IP address.</summary>
    public class TcpConnection
    {
        public TcpConnection(string ipAddress)
        {
            IpAddress = ipAddress;
        }

        public string IpAddress { get; }

        public override string ToString()
        {
            return IpAddress;
        }
    }
}
