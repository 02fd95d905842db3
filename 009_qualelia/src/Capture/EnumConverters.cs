/*
 * Type converters that show enum values as the text of their Description attribute, and turn such
 * text back into the value. ConvertFrom works by converting every enum value to text and
 * comparing, so it always agrees with ConvertTo, including any translation. Text that matches no
 * value is passed to EnumConverter, which handles member names. The localized subclass changes
 * only Translate, which uses the description as a key into the CaptureCAM resources.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace qualelia.Capture
{
    /// <summary>Shows an enum value by the text of its [Description] attribute (the name when it has none).</summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        public EnumDescriptionConverter(Type type) : base(type) { }

        protected virtual string Translate(string description)
        {
            return description;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                // For a value that is no named member, such as (SomeEnum)42, GetName gives null;
                // GetField("") then yields null and the value's ToString is shown.
                FieldInfo fi = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
                var attr = fi == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
                return attr == null ? value.ToString() : Translate(attr.Description);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                // The comparison is exact and case-sensitive; if two values show the same text,
                // the one that comes first from Enum.GetValues wins.
                foreach (object v in Enum.GetValues(EnumType))
                    if (s == (string)ConvertTo(context, culture, v, typeof(string)))
                        return v;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Like EnumDescriptionConverter, the description being a key of the part's localized strings.</summary>
    public class EnumLocalizedDescriptionConverter : EnumDescriptionConverter
    {
        public EnumLocalizedDescriptionConverter(Type type) : base(type) { }

        protected override string Translate(string description)
        {
            // A description that is not a resource key is shown unchanged.
            return qualelia.CaptureCAM.Properties.Resources.ResourceManager.GetString(description, qualelia.CaptureCAM.Properties.Resources.Culture) ?? description;
        }
    }
}
