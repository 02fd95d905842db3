/*
 * Converts between strings and EnumOrString values, where a value is either a member of the enum
 * type argument or free text. Input text is compared with the localized Description text of each
 * enum field; a match becomes an enum value, and anything else is kept verbatim as a string.
 * ChangeStandardValueCollection narrows the members that GetStandardValues offers and that
 * ConvertFrom accepts. ChangeStandardValueCollectionExclusive controls whether the grid treats
 * that list as the only choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using qualelia.Utility;
using System.Reflection;

namespace cytaRio.Shared
{
    public class EnumOrStringConverter<EnumType> : TypeConverter
    {
        private Type _enumType;
        /// <summary>
        /// Null means all enum members are offered and accepted.
        /// </summary>
        private List<EnumType> standardValues;
        private bool exclusiveStandardValues = false;

        public EnumOrStringConverter()
        {
            _enumType = typeof(EnumType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Values that are not EnumOrString, including null, go to the base converter.
            var enumOrString = value as EnumOrString<EnumType>;

            if (enumOrString != null)
            {
                if (enumOrString.IsStringValue)
                {
                    // Free text is returned unchanged and comes back as the same string through
                    // ConvertFrom, unless it equals the localized text of an allowed member; then
                    // it comes back as that enum value.
                    return enumOrString.StringValue;
                }
                else
                {
                    return EnumUtilityShared.GetStringByEnum(enumOrString.EnumValue);
                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            EnumOrString<EnumType> result = new EnumOrString<EnumType>();

            

            // Only fields with a DescriptionAttribute are considered, and each description is
            // looked up through GetStringById before the comparison.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute dna =
                    (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if (dna != null)
                {
                    string locName = EnumUtilityShared.GetStringById(dna.Description);
                    if (((string)value) == locName)
                    {
                        EnumType returnedObject = (EnumType)fi.GetValue(_enumType);

                        if (standardValues != null)
                        {
                            if (!standardValues.Contains(returnedObject))
                            {
                                // Text that names a member outside the allowed list is kept as
                                // free text rather than mapped to that member.
                                result.StringValue = (string)value;
                            }
                            else
                            {
                                // StringValue is cleared to null alongside EnumValue, the same
                                // shape that GetStandardValues builds for its enum entries.
                                result.StringValue = null;
                                result.EnumValue = returnedObject;
                            }
                        }
                        else
                        {
                            result.StringValue = null;
                            result.EnumValue = returnedObject;
                        }

                        return result;
                    }
                }
            }
            string str = (string)value;
            // A null input that matched no entry reaches the base converter instead of producing
            // an empty result.
            if (str != null)
            {
                result.StringValue = str;
                return result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<EnumOrString<EnumType>> values = new List<EnumOrString<EnumType>>();
            // Entries are built fresh on every call, one per member, each with StringValue null.
            if(standardValues == null)
            {
                foreach (var val in Enum.GetValues(_enumType))
                {
                    EnumOrString<EnumType> enumOrString = new EnumOrString<EnumType>();
                    enumOrString.EnumValue = (EnumType)val;
                    enumOrString.StringValue = null;
                    values.Add(enumOrString);
                }
            }
            else
            {
                foreach (var val in standardValues)
                {
                    EnumOrString<EnumType> enumOrString = new EnumOrString<EnumType>();
                    enumOrString.EnumValue = val;
                    enumOrString.StringValue = null;
                    values.Add(enumOrString);
                }
            }
            

            return new StandardValuesCollection(values);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return exclusiveStandardValues;
        }

        public void ChangeStandardValueCollection(List<EnumType> enumObjects)
        {
            // Stored by reference, so the caller's later edits to the list take effect here too.
            standardValues = enumObjects;
            
        }

        public void ChangeStandardValueCollectionExclusive(bool exclusiveStandardValues)
        {
            this.exclusiveStandardValues = exclusiveStandardValues;
        }
    }
}
