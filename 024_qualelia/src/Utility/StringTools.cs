using System.Collections.Generic;

namespace qualelia.Utility
{
    /// <summary>String helpers of the client (the signal tree names this class SF) and of the I/O manager.</summary>
    public static class StringTools
    {
        /// <summary>
        /// The base name when no existing name equals it, otherwise the base name with the first
        /// free number appended ("name 2", "name 3", ...).
        /// </summary>
        public static string CreateUniqueName(string baseName, List<string> existingNames)
        {
            if (existingNames == null || !existingNames.Contains(baseName))
                return baseName;
            for (int i = 2; ; i++)
            {
                string name = baseName + " " + i;
                if (!existingNames.Contains(name))
                    return name;
            }
        }

        /// <summary>The text with its placeholders {0}, {1}, … filled as string.Format fills them.</summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
