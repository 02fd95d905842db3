using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;

namespace qualelia.IoConfiguration
{
    /// <summary>The modules of an I/O configuration data set and the profiles they are filled with.</summary>
    public partial class IoConfigurationData
    {
        public List<ModuleConfig> Modules { get; } = new List<ModuleConfig>();

        public ProfileManagerBase ProfileManager { get; } = new ProfileManagerBase(null);

        /// <summary>The module of the number; null when the data set has none.</summary>
        public ModuleConfig GetModule(int moduleNr)
        {
            return Modules.FirstOrDefault(m => m.ModuleNr == moduleNr);
        }
    }

    /// <summary>A module of an I/O configuration data set: its number, name, type, whether it is enabled, and the configuration holding it.</summary>
    public class ModuleConfig
    {
        public int ModuleNr { get; set; }
        public string Name { get; set; } = "";
        public ModuleType ModuleType { get; set; }
        public bool Enabled { get; set; } = true;
        public IoConfigurationData Configuration { get; set; }
    }

    /// <summary>A module measuring with a filled (Inspectra) profile.</summary>
    public class ProfiledModule : ModuleConfig
    {
        public FilledInspectraProfile FilledProfile { get; } = new FilledInspectraProfile(null);

        /// <summary>The type of the profiles the module measures with.</summary>
        public ProfileBaseType ProfileType { get; set; }

        public bool IsOfType(ProfileBaseType type)
        {
            return ProfileType == type;
        }
    }
}
