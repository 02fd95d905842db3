using System.Collections.Generic;

namespace qualelia.ServerConfig
{
    /// <summary>The signals one signal tab of a device page shows (its inputs or its outputs), under the tab's name.</summary>
    internal class SignalGroup
    {
        public SignalGroup(string name, List<DpSignalConfig> signals)
        {
            Name = name;
            Signals = signals;
        }

        public string Name { get; }

        public List<DpSignalConfig> Signals { get; }
    }
}
