namespace qualelia.IoConfig.Devices
{
    /// <summary>
    /// A device as the DGM200E interface page (qualelia/Client/IoManager/DGM200EInterfaceControl.cs) is handed it
    /// (SetData): the configuration's interface whose links the page shows the state of.
    /// </summary>
    public class ConfigStampedCfgDevice
    {
        public ConfigStampedCfgDevice(iocarg device)
        {
            Device = device;
        }

        /// <summary>The configuration's interface.</summary>
        public iocarg Device { get; }
    }
}
