using System.Collections.Generic;
using cytaRio.Shared;

namespace qualelia
{
    /// <summary>
    /// The profiles a profile editor holds (Profiles, the list it shows), the manager they belong to (Manager) and
    /// their protection (Protection): what the profile files are written from.
    /// </summary>
    public class ProfileContainer
    {
        public ProfileContainer(IProtectionManager protection, ProfileManagerBase manager, IList<ProfileBase> profiles)
        {
            Protection = protection;
            Manager = manager;
            Profiles = profiles;
        }

        public IProtectionManager Protection { get; }

        public ProfileManagerBase Manager { get; }

        public IList<ProfileBase> Profiles { get; }
    }
}
