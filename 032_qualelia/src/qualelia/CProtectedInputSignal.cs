using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia
{
    /// <summary>
    /// The signal a spectrum module analyzes with its filled profile (FilledProfile): the spectrum profile is the one
    /// the module holds, else the configuration's spectrum profile of the module's profile name.
    /// </summary>
    public class CProtectedInputSignal
    {
        public CProtectedInputSignal(iocafq module)
        {
            FilledProfile = new Filled(module);
        }

        public Filled FilledProfile { get; }

        /// <summary>The signal is analyzed with a profile of that type (a spectrum module's profiles are spectrum profiles).</summary>
        public bool IsFromProfileType(ProfileBaseType type)
        {
            return type == ProfileBaseType.Spectrum;
        }

        /// <summary>The module's filled profile: the profile's name (Profile, null: none) and the spectrum profile.</summary>
        public class Filled
        {
            private readonly iocafq module;

            public Filled(iocafq module)
            {
                this.module = module;
            }

            public string Profile => string.IsNullOrEmpty(module.FilledProfile.Profile) ? null : module.FilledProfile.Profile;

            public InspectraSpectrumProfile SpectrumProfile
            {
                get
                {
                    if (module.FilledProfile.SpectrumProfile != null || Profile == null || module.iocc == null)
                        return module.FilledProfile.SpectrumProfile;
                    return module.iocc.iocdh.GetInspectraProfiles(ProfileBaseType.Spectrum, false)
                        .OfType<InspectraSpectrumProfile>().FirstOrDefault(p => p.ProfileName == Profile);
                }
            }

            /// <summary>
            /// Renamed placeholders (old name to new name): the module keeps no placeholder values of its own, so it
            /// only follows its profile (and the profile's current name).
            /// </summary>
            public void GeneratedNamesToValues(Dictionary<string, string> renamed)
            {
                Store();
            }

            /// <summary>The module keeps the spectrum profile and its current name.</summary>
            internal void Store()
            {
                InspectraSpectrumProfile profile = SpectrumProfile;
                if (profile == null)
                    return;
                module.FilledProfile.SpectrumProfile = profile;
                module.FilledProfile.Profile = profile.ProfileName;
            }
        }
    }
}
