using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The configuration of a device a device page shows (DeviceConfigControl.Config): its name, its links to the interface
    /// it is reached through, the configuration data set owning its modules (Owner), the modules linked to it that the set
    /// still holds, and its input and output signals (those of its modules). Read-only while the configuration is protected.
    /// </summary>
    internal class DeviceConfig
    {
        private readonly List<ModuleConfig> linked = new List<ModuleConfig>();

        public string Name { get; set; } = "";

        [Browsable(false)]
        public List<DeviceLink> Links { get; } = new List<DeviceLink> { new DeviceLink() };

        [Browsable(false)]
        public bool IsReadOnly { get; set; }

        [Browsable(false)]
        public IoConfigurationData Owner { get; set; } = new IoConfigurationData();

        [Browsable(false)]
        public IEnumerable<ModuleConfig> Modules
        {
            get { return linked.Where(m => Owner.Modules.Contains(m)); }
        }

        public void LinkModule(ModuleConfig module)
        {
            if (!linked.Contains(module))
                linked.Add(module);
        }

        /// <summary>The signals of the linked modules in a direction: the inputs (input and invalid block signals) or the outputs.</summary>
        public List<DpSignalConfig> GetSignals(bool outputs)
        {
            return Modules.SelectMany(m => m.Signals()).Where(s => (s.DPDirection == DPChannelDirection.Output) == outputs).ToList();
        }
    }
}
