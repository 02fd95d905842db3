using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A link of a device of the presenters' configuration tree: the device it belongs to (Parent) and its slot there (HardwareLink).</summary>
    public class CfgDeviceLink : CfgLink
    {
        public CfgRealDevice Parent { get; set; }

        public CfgHardwareLink HardwareLink { get; set; } = new CfgHardwareLink();
    }
}
