using System;
using System.ComponentModel;

namespace qualelia.Client.IoManager
{
    /// <summary>The texts of enum values shown in the I/O manager's lists: the value's Description attribute (its name when it has none), and that text translated.</summary>
    internal static class EnumHelper
    {
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }

        public static string GetLocalizedDescription(Enum value)
        {
            return iomf.ioma(GetDescription(value));
        }
    }
}
