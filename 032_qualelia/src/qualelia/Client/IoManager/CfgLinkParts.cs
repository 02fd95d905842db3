using System;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The members the presenters call on the links and modules of their tree: a link's device and slot (for a device
    /// link, else none), and ApplyModule, the object a link node's page edits (the link when it is one of the
    /// module's links, else the module).
    /// </summary>
    public static class CfgLinkParts
    {
        extension(CfgLink link)
        {
            public CfgRealDevice Parent => (link as CfgDeviceLink)?.Parent;

            public CfgHardwareLink HardwareLink => (link as CfgDeviceLink)?.HardwareLink;
        }

        extension(ModuleBase module)
        {
            public object ApplyModule(CfgLink link)
            {
                CfgModule cfgModule = module as CfgModule;
                return cfgModule != null && Array.IndexOf(cfgModule.Links, link) >= 0 ? link : module;
            }
        }
    }
}
