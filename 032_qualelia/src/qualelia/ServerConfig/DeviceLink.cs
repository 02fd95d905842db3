namespace qualelia.ServerConfig
{
    /// <summary>A link of a device configuration (DeviceConfig.Links) to the interface it is reached through.</summary>
    internal class DeviceLink
    {
        public DeviceLinkTarget Target { get; set; } = new DeviceLinkTarget();
    }
}
