/*
 * Contract for looking up a profile by its name and profile type.
 */
using System.Xml.Serialization;
using qualelia.Utility;

namespace cytaRio.Shared
{
    public interface IProfileGetter
    {
        ProfileBase GetProfile(string profileName, ProfileBaseType profileType);
    }
}
