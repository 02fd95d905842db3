using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The configuration data set as the owner of a device's modules (DeviceConfig.Owner): a new module of a type takes
    /// the next free number (a generic module is a GenericModuleConfig), and modules are added to and removed from the set.
    /// </summary>
    internal static class IoConfigurationDataModules
    {
        public static ModuleConfig CreateModule(this IoConfigurationData owner, ModuleType type)
        {
            ModuleConfig module = type == ModuleType.GenericModule ? new GenericModuleConfig() : new ModuleConfig();
            module.ModuleType = type;
            module.ModuleNr = owner.Modules.Count == 0 ? 1 : owner.Modules.Max(m => m.ModuleNr) + 1;
            module.Name = type.ToString();
            module.Configuration = owner;
            return module;
        }

        public static void AddModule(this IoConfigurationData owner, ModuleConfig module)
        {
            module.Configuration = owner;
            owner.Modules.Add(module);
        }

        public static void RemoveModule(this IoConfigurationData owner, ModuleConfig module)
        {
            owner.Modules.Remove(module);
        }
    }
}
