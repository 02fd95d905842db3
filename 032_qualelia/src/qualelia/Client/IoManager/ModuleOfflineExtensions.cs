using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>Whether a module page can ask the module for live values.</summary>
    internal static class ModuleOfflineExtensions
    {
        /// <summary>A disabled module is not acquired, so it has no live values to ask for.</summary>
        public static bool IsOffline(this iocalv module)
        {
            return !module.Enabled;
        }
    }
}
