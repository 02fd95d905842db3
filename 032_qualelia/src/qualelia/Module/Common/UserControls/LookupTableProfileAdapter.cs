using cytaRio.Shared;

namespace qualelia.Module.Common.UserControls
{
    /// <summary>Makes the new profiles of the lookup table editor: an empty public lookup table under the owner's next free name.</summary>
    internal class LookupTableProfileAdapter
    {
        public ProfileBase CreateProfile(ProfileManagerBox owner)
        {
            LookupTableProfile table = new LookupTableProfile();
            table.ProfileName = owner.Manager.GetNextProfileName("LookupTable", ProfileBaseType.LookupTable);
            return table;
        }
    }
}
