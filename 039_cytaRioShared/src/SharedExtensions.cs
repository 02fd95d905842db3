using System;
using System.Collections.Generic;

namespace cytaRio.Shared
{
    /// <summary>Small extension helpers used across the shared model.</summary>
    public static class SharedExtensions
    {
        /// <summary>Removes the last element; an empty list stays as it is.</summary>
        public static void RemoveLastIfAny<T>(this List<T> list)
        {
            if (list.Count > 0)
            {
                list.RemoveAt(list.Count - 1);
            }
        }

        /// <summary>The localized text of an enum value (see EnumUtilityShared.GetStringByEnum).</summary>
        public static string GetStringByEnum(this Enum value)
        {
            return EnumUtilityShared.GetStringByEnum(value);
        }
    }
}
