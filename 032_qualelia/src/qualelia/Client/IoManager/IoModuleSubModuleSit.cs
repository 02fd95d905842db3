using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A sub-module of a SIT unit. A Sitput sub-module is a locked one (its settings come from the
    /// unit): its grids use the ".Locked" layouts and only the cells the page allows are edited.
    /// </summary>
    public class IoModuleSubModuleSit : IoModuleSubModule, IoSitGlobalLic
    {
        internal IoModuleSubModuleSit(iocalv module) : base(module)
        {
            IpLicense = new NetworkModuleConfig { ModuleNr = module.ModuleNr, Name = module.Name, ModuleType = module.iojn };
        }

        public bool IsSitput => Module is iocapd sub && sub.ioca;

        public NetworkModuleConfig IpLicense { get; }

        public int Instance => Module.DeviceNr;
    }
}
