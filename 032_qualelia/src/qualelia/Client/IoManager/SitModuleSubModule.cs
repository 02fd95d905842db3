using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A sub-module of kind SitModule (its reset signals follow its 16 error signals; in reset mode it has no digital tab).</summary>
    public class SitModuleSubModule : IoModuleSubModuleSit
    {
        internal SitModuleSubModule(iocalv module) : base(module)
        {
        }
    }
}
