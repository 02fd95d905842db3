using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// One signal of a DPMS device, as its configuration files list it and its signal grids show it (one row): its name,
    /// its byte address in the device's process image (shown in hex), its direction and the module it was read into.
    /// </summary>
    internal class DpSignalConfig
    {
        public string Name { get; set; } = "";

        public int Address { get; set; }

        public DPChannelDirection DPDirection { get; set; }

        public ModuleConfig Module { get; set; }
    }
}
