/*
 * Declares a profile store: lookup by position, or by name and type with the index passed by ref,
 * reverse index lookup, add, contains, remove, and each profile's protection scheme.
 */
using System.Collections.Generic;

namespace cytaRio.Shared
{
	/// <summary>
	/// Interface to the class that manages profiles.
	/// </summary>
	public interface IProfileManager : IProtectableElementsManager, IProfileGetter
	{
		ProfileBase GetProfile(int index);
		ProfileBase GetProfile(string profileName, ProfileBaseType profileType, ref int profileIndex);
		int GetProfileIndex(ProfileBase profile);

		IReadOnlyList<ProfileBase> Profiles { get; }

		void AddProfile(ProfileBase p);
		bool ContainsProfile(ProfileBase p);
		void RemoveProfile(ProfileBase p);
		CProtectionScheme GetProtectionScheme(ProfileBase profile);
	}
}
