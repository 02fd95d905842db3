using System.Collections.Generic;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An Inspectra profile filled for a module: the profile (Profile) and the value given to each of its
    /// placeholders (NamesToValues, keyed by the placeholder's name).
    /// </summary>
    public class FilledInspectraProfile
    {
        public FilledInspectraProfile(iocalv module)
        {
            Module = module;
        }

        /// <summary>The module the profile is filled for.</summary>
        public iocalv Module { get; private set; }

        public ProfileBase Profile { get; set; }

        public Dictionary<string, StaticOrSignalValue> NamesToValues { get; } = new Dictionary<string, StaticOrSignalValue>();

        /// <summary>
        /// Moves the values to the placeholders' new names (renamed: old name -> new name; null: no renames)
        /// and drops the values of names the profile no longer has (all of them without a profile).
        /// </summary>
        public void GeneratedNamesToValues(Dictionary<string, string> renamed)
        {
            Dictionary<string, StaticOrSignalValue> values = new Dictionary<string, StaticOrSignalValue>();
            foreach (KeyValuePair<string, StaticOrSignalValue> kv in NamesToValues)
            {
                string name;
                if (renamed == null || !renamed.TryGetValue(kv.Key, out name))
                    name = kv.Key;
                if (!values.ContainsKey(name) || name != kv.Key)
                    values[name] = kv.Value;
            }
            NamesToValues.Clear();
            InspectraProfileBase profile = Profile as InspectraProfileBase;
            if (profile == null)
                return;
            foreach (PlaceholderDefinition ph in profile.Placeholders)
            {
                StaticOrSignalValue value;
                if (values.TryGetValue(ph.PlaceholderString, out value))
                    NamesToValues[ph.PlaceholderString] = value;
            }
        }
    }
}
