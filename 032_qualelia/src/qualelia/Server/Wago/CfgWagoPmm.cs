using qualelia.IoConfiguration;

namespace qualelia.Server.Wago
{
    /// <summary>
    /// A WAGO power measurement (PMM) terminal of the presenters' configuration tree: the role its links take
    /// (SubModuleType) and its terminal data (ModuleIO).
    /// </summary>
    public class CfgWagoPmm : qualelia.Client.IoManager.CfgModule
    {
        public SubModuleType SubModuleType { get; set; }

        public WagoPmmIO ModuleIO { get; set; } = new WagoPmmIO();
    }
}
