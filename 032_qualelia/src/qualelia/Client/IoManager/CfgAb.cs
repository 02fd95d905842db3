using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A PLC-5 / SLC 500 module of the presenters' configuration tree: PlcType is the controller kind its page is made for.</summary>
    public class CfgAb : CfgModule
    {
        public CfgAb()
        {
        }

        public CfgAb(ModuleType moduleType)
            : base(moduleType)
        {
        }

        public ABEthPlcType PlcType { get; set; }
    }
}
