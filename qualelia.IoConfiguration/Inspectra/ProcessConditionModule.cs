using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An Inspectra process condition module (ModuleType.InspectraProcessCondition): an Inspectra module like the orbit
    /// module whose filled profile is a process condition profile of its configuration (Configuration); the process
    /// condition profile editor refreshes it (RefreshConfiguration) after it changed the configuration's profiles.
    /// </summary>
    public class ProcessConditionModule : iocagd
    {
        public iocagx Configuration => iocc;

        /// <summary>
        /// A profile the configuration no longer holds is replaced by its process condition profile of the same name
        /// (none when it was deleted); the diagnostics are reset.
        /// </summary>
        public void RefreshConfiguration()
        {
            ProfileManagerBase profiles = iocc?.iocdh;
            ProfileBase current = FilledProfile?.Profile;
            if (current != null && profiles != null && !profiles.ContainsProfile(current))
                FilledProfile.Profile = profiles.GetProfile(current.ProfileName, current.ProfileType) as InspectraProcessConditionProfile;
            iocl();
        }
    }
}
