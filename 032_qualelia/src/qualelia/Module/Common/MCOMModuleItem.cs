using qualelia.IoConfiguration;

namespace qualelia.Module.Common
{
    /// <summary>An MCOM module as the module selection lists it: the item the MCOM diagnostics view shows.</summary>
    public class MCOMModuleItem : CDeviceModuleItem
    {
    }
}
