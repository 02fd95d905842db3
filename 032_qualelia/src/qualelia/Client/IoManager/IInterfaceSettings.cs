namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Page of an interface's driver settings: CopyConfig shows the settings of the interface handed to it,
    /// UpdateConfig writes the page's values back into them.
    /// </summary>
    internal interface IInterfaceSettings
    {
        void UpdateConfig();
        void CopyConfig(object config, object globalConfig);
    }
}
