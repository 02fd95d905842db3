/*
 * Converts between strings and EnumOrDouble values, where a value is either a member of the enum
 * type argument or a plain number. Each input string is first compared with the localized
 * Description text of every enum field, and text that matches none of them is parsed as a double.
 * A list set through ChangeStandardValueCollection narrows both the entries GetStandardValues
 * offers and the enum texts ConvertFrom accepts. The exclusive flag decides whether the grid
 * offers only that list. Both settings are plain fields, so they apply to every later call on the
 * same instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using qualelia.Utility;
using System.Reflection;

namespace cytaRio.Shared
{
    public class EnumOrDoubleConverter<EnumType> : TypeConverter
    {
        private const double DefaultMin = Double.MinValue;
        private const double DefaultMax = Double.MaxValue;

        private double min = DefaultMin;
        private double max = DefaultMax;

        private Type _enumType;
        /// <summary>
        /// Null means every enum member is offered and accepted; when set, only these members are.
        /// </summary>
        private List<EnumType> standardValues;
        /// <summary>
        /// Reported by GetStandardValuesExclusive; false lets the grid accept typed text besides
        /// the listed entries.
        /// </summary>
        private bool exclusiveStandardValues = false;

        public EnumOrDoubleConverter()
        {
            _enumType = typeof(EnumType);
        }

        public EnumOrDoubleConverter(double min, double max)
        {
            this.min = min;
            this.max = max;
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
            // Any other value type, including null, falls through to the base converter.
            var enumOrString = value as EnumOrDouble<EnumType>;

            if (enumOrString != null)
            {
                if (enumOrString.IsDoubleValue)
                {
                    // The number is formatted with the current culture, which ConvertFrom also
                    // uses for parsing, so a round trip on one machine gives the same number back.
                    return enumOrString.DoubleValue.ToString();
                }
                else
                {
                    // An enum choice is shown as its localized text, the same form ConvertFrom
                    // compares against.
                    return EnumUtilityShared.GetStringByEnum(enumOrString.EnumValue);
                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value.GetType() != typeof(string))
            {
                return base.ConvertFrom(context, culture, value);
            }
            string strValue = (string)value;

            EnumOrDouble<EnumType> result = new EnumOrDouble<EnumType>();
            // Only fields that carry a DescriptionAttribute take part, and the description is
            // passed to GetStringById as an id before the comparison.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute dna =
                    (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if (dna != null)
                {
                    string locName = EnumUtilityShared.GetStringById(dna.Description);
                    if (strValue == locName)
                    {
                        // GetValue on a static enum field ignores its argument and returns the
                        // boxed member.
                        EnumType returnedObject = (EnumType)fi.GetValue(_enumType);

                        if (standardValues != null)
                        {
                            if (!standardValues.Contains(returnedObject))
                            {
                                // A recognized text for a member outside the allowed list becomes
                                // the number 0 rather than that member, so a restricted member
                                // cannot be chosen by typing its name.
                                result.DoubleValue = 0;
                            }
                            else
                            {
                                // NaN paired with EnumValue is the same shape that
                                // GetStandardValues builds for its enum entries.
                                result.DoubleValue = double.NaN;
                                result.EnumValue = returnedObject;
                            }
                        }
                        else
                        {
                            result.DoubleValue = double.NaN;
                            result.EnumValue = returnedObject;
                        }

                        return result;
                    }
                }
            }

            double doubleResult = 0;
            // Parsing uses the current culture and ignores the culture argument; text that is
            // neither a known name nor a number yields 0, e.g. "abc" gives 0 and "2.5" gives 2.5
            // where the decimal separator is a point.
            if (!double.TryParse(strValue, out doubleResult))
            {
                doubleResult = 0;
            }

            result.DoubleValue = doubleResult;

            return result;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<EnumOrDouble<EnumType>> values = new List<EnumOrDouble<EnumType>>();
            // With no restriction list, every declared member is offered in Enum.GetValues order.
            if (standardValues == null)
            {
                foreach (var val in Enum.GetValues(_enumType))
                {
                    EnumOrDouble<EnumType> enumOrDouble = new EnumOrDouble<EnumType>();
                    enumOrDouble.EnumValue = (EnumType)val;
                    enumOrDouble.DoubleValue = double.NaN;
                    values.Add(enumOrDouble);
                }
            }
            else
            {
                foreach (var val in standardValues)
                {
                    EnumOrDouble<EnumType> enumOrDouble = new EnumOrDouble<EnumType>();
                    enumOrDouble.EnumValue = val;
                    enumOrDouble.DoubleValue = double.NaN;
                    values.Add(enumOrDouble);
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
            // The list is kept by reference, so later changes the caller makes to it affect both
            // the dropdown and ConvertFrom.
            standardValues = enumObjects;

        }

        public void ChangeStandardValueCollectionExclusive(bool exclusiveStandardValues)
        {
            this.exclusiveStandardValues = exclusiveStandardValues;
        }
    }
}
