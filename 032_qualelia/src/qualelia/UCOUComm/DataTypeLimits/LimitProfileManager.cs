using System.Collections.Generic;
using qualelia.Processing.SignalOperations;

namespace qualelia.UCOUComm.DataTypeLimits
{
    /// <summary>
    /// The harmonic limit profiles of a configuration by name, as the limit profile dialog edits
    /// them (it hands its edited list back into LimitProfiles on OK), with the rules for their names.
    /// </summary>
    internal class LimitProfileManager
    {
        public Dictionary<string, Limitprofile> LimitProfiles { get; } = new Dictionary<string, Limitprofile>();

        /// <summary>The profiles by name (LimitProfiles under the trigger editor's name).</summary>
        public Dictionary<string, Limitprofile> Profiles => LimitProfiles;

        /// <summary>A profile name is not empty and has no leading or trailing blanks.</summary>
        public static bool IsLimitProfileNameCorrect(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Trim() == name;
        }

        /// <summary>The template name with 1, 2, ... appended, the first that is not among <paramref name="usedNames"/>.</summary>
        public static string createUniqueLimitProfileName(List<string> usedNames)
        {
            int count = 1;
            while (usedNames.Contains(Limitprofile.LimitProfileTemplateNameDefault + count))
                count++;
            return Limitprofile.LimitProfileTemplateNameDefault + count;
        }
    }
}
