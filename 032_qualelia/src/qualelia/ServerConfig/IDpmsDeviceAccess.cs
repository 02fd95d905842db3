namespace qualelia.ServerConfig
{
    /// <summary>
    /// What a DPMS device's pages reach the device by (implemented by DpmsDeviceControl): its address, whether it is reached
    /// remotely, fresh data on request, a text edited by the user, a device command and the device's configuration.
    /// </summary>
    internal interface IDpmsDeviceAccess
    {
        string EditString(string value);

        void RequestUpdate();

        string IpAddress { get; }

        bool IsRemote { get; }

        bool ExecuteCommand(DpmsCommand command);

        IDpmsConfiguration DpmsConfig { get; }
    }
}
