using System;

namespace qualelia
{
    public static class EnumExtensions
    {
        /// <summary>The text a page shows for an enum value: its name (its number when no member has it).</summary>
        public static string EnumToString(this Enum value)
        {
            return value.ToString();
        }
    }
}
