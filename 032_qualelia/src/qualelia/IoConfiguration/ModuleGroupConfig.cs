using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>A network device that holds a group of modules (its sub-modules, in slot order).</summary>
    public class ModuleGroupConfig : NetworkModuleConfig
    {
        public List<ModuleConfig> Modules { get; } = new List<ModuleConfig>();
    }
}
