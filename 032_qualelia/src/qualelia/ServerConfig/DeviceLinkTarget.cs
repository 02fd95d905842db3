using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>The interface a device's link ends at (DeviceLink.Target): its physical address (its interface type tells how the device answers).</summary>
    internal class DeviceLinkTarget
    {
        public PhysId PhysId { get; set; }
    }
}
