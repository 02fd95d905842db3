using System.Collections.Generic;
using cytaRio.Shared.Preprocessing;

namespace qualelia.IoConfiguration
{
    /// <summary>The preprocessing settings of a configuration by their id (the other model's Inspectra module page opens them).</summary>
    public class MachineConfiguration
    {
        public Dictionary<string, CPreprocessSettings> PreprocessSettings { get; } = new Dictionary<string, CPreprocessSettings>();

        /// <summary>The settings of the id; null: none.</summary>
        public CPreprocessSettings GetPreprocessSettings(string id)
        {
            CPreprocessSettings settings;
            return id != null && PreprocessSettings.TryGetValue(id, out settings) ? settings : null;
        }
    }
}

public partial class iocagx
{
    [System.ComponentModel.Browsable(false)]
    public qualelia.IoConfiguration.MachineConfiguration MachineConfiguration { get; } = new qualelia.IoConfiguration.MachineConfiguration();
}
