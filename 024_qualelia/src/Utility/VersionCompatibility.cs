using System;

namespace qualelia.Utility
{
    /// <summary>
    /// A program version as one comparable number: 7.3.6 is 7030006. Configurations store the
    /// lowest version that can read them and compare it with the highest one the reader knows.
    /// </summary>
    public static class VersionCompatibility
    {
        public static int CreateNumber(int major, int minor, int patch)
        {
            return major * 1000000 + minor * 1000 + patch;
        }

        /// <summary>Raises number to major.minor.patch when that is higher.</summary>
        public static int UpdateNumber(int number, int major, int minor, int patch)
        {
            return Math.Max(number, CreateNumber(major, minor, patch));
        }
    }
}
