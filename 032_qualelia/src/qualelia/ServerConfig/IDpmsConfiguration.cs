namespace qualelia.ServerConfig
{
    /// <summary>
    /// The configuration of a DPMS device as its pages see it (DpmsDeviceControl.DpmsConfig, the device configurations
    /// DpmsDeviceConfig and its variants): the device's network address.
    /// </summary>
    internal interface IDpmsConfiguration
    {
        string IpAddress { get; }
    }
}
