namespace qualelia.ServerConfig
{
    // The DPMS device page as the page of a DPMS module's node (iomid): handed the module, it shows the module's device
    // configuration (name, address, redundancy mode) and stores the edits back into the module.
    internal partial class DpmsDeviceControl : iomid
    {
        private DpmsModule module;

        void iomid.iomax(object data, object context)
        {
            module = context as DpmsModule;
            if (module != null)
                LoadConfig(new DpmsDeviceConfig { Name = module.Name, IpAddress = module.IpAddress, RedundancyMode = module.RedundancyMode, IsReadOnly = module.IsReadOnly });
        }

        void iomid.iomay()
        {
            if (module == null || !(Config is DpmsDeviceConfig config))
                return;
            module.Name = config.Name;
            module.IpAddress = config.IpAddress;
            module.RedundancyMode = config.RedundancyMode;
        }
    }
}
