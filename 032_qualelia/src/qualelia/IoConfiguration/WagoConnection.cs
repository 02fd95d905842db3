namespace qualelia.IoConfiguration
{
    /// <summary>The network address of a Wago controller: its IP address and port.</summary>
    public class WagoConnection
    {
        public string IpAddress { get; set; } = "";

        public int Port { get; set; }
    }
}
