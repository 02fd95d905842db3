/*
 * An EnumConverter that picks the display text for a value in this order: a per-instance overruled
 * name, then the localized string found from the member's DescriptionAttribute id, then the
 * value's own name. ConvertFrom maps text back through the same three sources. Overruled names are
 * accepted only for values in the current standard values. OverruleEnumName fills the name table,
 * and ChangeStandardValueCollection replaces the base Values list to reorder or limit the offered
 * items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace cytaRio.Shared
{
    /// <summary>
    /// Enum converter that shows the description texts or overruled names of the enum items
    /// </summary>
    public class EnumConverterShared : EnumConverter
    {
        /// <summary>
        /// Enum Type
        /// </summary>
        private Type _enumType;

        public EnumConverterShared(Type type)
            : base(type)
        {
            _enumType = type;
        }

        /// <summary>
        /// Changes the order of the enum items
        /// </summary>
        /// <param name="enumObjects"></param>
        public void ChangeStandardValueCollection(List<Object> enumObjects)
        {
            // Values is the base's cached list returned by GetStandardValues. Replacing it sets
            // the drop-down order and also limits which overruled names ConvertFrom accepts.
            Values = new TypeConverter.StandardValuesCollection(enumObjects);
        }

        /// <summary>
        /// This stays null until the first OverruleEnumName call. Keys are boxed enum values
        /// matched by Equals, so a key must be of the enum type, not its underlying integer.
        /// </summary>
        Dictionary<object, string> overruledEnumNames;
        public override object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value, Type destType)
        {
            // For any non-null value a string comes back, whatever destType is; only null reaches
            // the base.
            if (value != null)
            {
                Enum.GetName(_enumType, value);
                //check if something was overruled
                string res;
                if (this.overruledEnumNames != null && this.overruledEnumNames.TryGetValue(value, out res))
                {
                    return res;
                }



                //get description attribute text
                DescriptionAttribute attrib = Enum.GetName(_enumType, value) == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(
                  _enumType.GetField(Enum.GetName(_enumType, value)), typeof(DescriptionAttribute));
                // A value that is not a named member gives a null name, so there is no attribute
                // and ToString is used.
                if (attrib != null)
                {
                    // The description text is an id resolved by GetStringById. A null result falls
                    // through to ToString.
                    res = EnumUtilityShared.GetStringById(attrib.Description);
                    if (res != null)
                    {
                        return res;
                    }
                }


                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            //check if something was overruled
            if (this.overruledEnumNames != null)
            {
                foreach (var item in overruledEnumNames)
                {
                    // Matching uses the string == operator, which is exact and case-sensitive. The
                    // first matching entry in dictionary order wins.
                    if (item.Value == (string)value)
                    {
                        // An overrule for a value dropped by ChangeStandardValueCollection is not
                        // parsed back here.
                        foreach (var val in GetStandardValues(context))
                        {
                            if (item.Key.Equals(val))
                            {
                                return item.Key;
                            }
                        }
                    }
                }
            }

            //search in the descriptions
            foreach (var field in _enumType.GetFields())
            {
                DescriptionAttribute attrib = (DescriptionAttribute)
                    Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));

                if (attrib != null)
                {
                    string desc = EnumUtilityShared.GetStringById(attrib.Description);
                    // The first field whose localized description equals the text wins. Fields
                    // without a DescriptionAttribute are skipped.
                    if ((value as string) == desc)
                    {
                        return Enum.Parse(_enumType, field.Name);
                    }
                }
            }

            //after all searching try default
            try
            {
                // Enum.Parse accepts member names and numeric text. Unmatched text throws to the
                // caller unchanged.
                return Enum.Parse(_enumType, (string)value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Overrules the displayed name of an enum value
        /// </summary>
        /// <param name="enumValue"></param>
        /// <param name="enumName"></param>
        public void OverruleEnumName(object enumValue, string enumName)
        {
            if(this.overruledEnumNames == null)
            {
                this.overruledEnumNames = new Dictionary<object, string>();
            }
            // The indexer replaces an earlier name for the same value instead of throwing.
            this.overruledEnumNames[enumValue] = enumName;
        }

    }
}
