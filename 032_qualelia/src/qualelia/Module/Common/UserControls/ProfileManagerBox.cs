using System.Collections.Generic;
using cytaRio.Shared;

namespace qualelia.Module.Common.UserControls
{
    /// <summary>The profiles a profile editor edits: the public profiles of the configuration's profile manager.</summary>
    internal class ProfileManagerBox
    {
        public ProfileManagerBox(ProfileManagerBase manager)
        {
            Manager = manager;
        }

        public ProfileManagerBase Manager { get; }

        public List<ProfileBase> GetProfiles(ProfileBaseType type) => Manager.GetInspectraProfiles(type, true);

        /// <summary>Adds a profile the manager does not hold yet.</summary>
        public void Add(ProfileBase profile)
        {
            if (!Manager.ContainsProfile(profile))
                Manager.AddProfile(profile);
        }
    }
}
