namespace qualelia.ServerConfig
{
    /// <summary>
    /// The direction of a DPMS signal (DpSignalConfig.DPDirection): read from the bus, written to it, or the block of a
    /// device the configuration files describe but the bus does not take. The first and last are the device's inputs.
    /// </summary>
    internal enum DPChannelDirection
    {
        Input,
        Output,
        InvalidBlockDevice,
    }
}
