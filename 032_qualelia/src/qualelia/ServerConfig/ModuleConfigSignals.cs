using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The signals a DPMS device's configuration files put into a module (DpmsDeviceConfig.ApplyConfigFiles). The modules
    /// of the configuration data set (ModuleConfig) hold no signal list, so the list is kept beside the module, for as
    /// long as the module lives.
    /// </summary>
    internal static class ModuleConfigSignals
    {
        private static readonly ConditionalWeakTable<ModuleConfig, List<DpSignalConfig>> signals = new ConditionalWeakTable<ModuleConfig, List<DpSignalConfig>>();

        public static List<DpSignalConfig> Signals(this ModuleConfig module)
        {
            return signals.GetValue(module, m => new List<DpSignalConfig>());
        }

        public static int GetSignalCount(this ModuleConfig module)
        {
            return module.Signals().Count;
        }
    }
}
