namespace qualelia.IoConfiguration
{
    /// <summary>A module that is a device on the network: its IP address and the block group it belongs to.</summary>
    public class NetworkModuleConfig : ModuleConfig
    {
        public string IpAddress { get; set; } = "";
        public int BlockGroup { get; set; }
    }
}
