namespace qualelia.Client.IoManager.Hitachi
{
    /// <summary>
    /// A MicroSigma controller of the signal browser: the owner of the link target a module link points to
    /// (MicroSigmaUdpModuleControl.GetLinkedDevice).
    /// </summary>
    public class DeviceNode
    {
        public string Name { get; set; } = "";
    }
}
