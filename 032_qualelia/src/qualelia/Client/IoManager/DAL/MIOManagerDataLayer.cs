using System.Collections.Generic;

namespace qualelia.Client.IoManager.DAL
{
    /// <summary>The measurement profiles of a PQU device by name, as its settings edit them.</summary>
    public class MIOManagerDataLayer
    {
        public Dictionary<string, MeasurementProfileDescription> Profiles { get; } = new Dictionary<string, MeasurementProfileDescription>();

        /// <summary>The profile of the name, or null.</summary>
        public MeasurementProfileDescription GetProfile(string name)
        {
            MeasurementProfileDescription profile;
            return name != null && Profiles.TryGetValue(name, out profile) ? profile : null;
        }
    }
}
