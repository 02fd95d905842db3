/*
 * Extends the framework EnumConverter so enum values are shown and parsed by localized text.
 * Display text is chosen in this order: a name registered with OverruleEnumName, then the
 * localized Description of the member, then the value's ToString. Parsing checks in the same order
 * and, when a standard-value collection exists, returns only members it contains.
 * ChangeStandardValueCollection replaces that collection, and GetStandardValuesExclusive limits
 * the grid to it.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace cytaRio.Shared
{
    public class InspectraEnumConverter : EnumConverter
    {
        private Type _enumType;
        /// <summary>
        /// Created on the first OverruleEnumName call; keys are boxed enum values, which compare
        /// equal by type and value.
        /// </summary>
        private Dictionary<object, string> overruledEnumNames = null;

        public InspectraEnumConverter(Type type)
            : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (value != null)
            {
                string overruledName;
                // An overruled name takes precedence over any Description text.
                if (overruledEnumNames != null && overruledEnumNames.TryGetValue(value, out overruledName))
                {
                    return overruledName;
                }

                // Enum.GetName returns null for a value with no named member (such as a combined
                // flag); such a value has no Description and is shown by its plain name.
                string enumName = Enum.GetName(_enumType, value);
                DescriptionAttribute dna = enumName == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(_enumType.GetField(enumName), typeof(DescriptionAttribute));

                if (dna != null)
                {
                    string locName = EnumUtilityShared.GetStringById(dna.Description);
                    // A null lookup result falls through to ToString, which gives the member name,
                    // or numeric or comma-joined text when no single member matches.
                    if (locName != null)
                    {
                        return locName;
                    }
                        
                }
                return value.ToString();
            }
            // A null value goes to the base EnumConverter.
            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Values is the base class's standard-value collection; while it is null, this
            // overrule lookup is skipped entirely.
            if (overruledEnumNames != null && Values != null)
            {
                foreach (var kvp in overruledEnumNames)
                {
                    if (kvp.Value == ((string)value))
                    {
                        foreach (object o in Values)
                        {
                            // An overruled name is accepted only if its value is still among the
                            // standard values.
                            if (kvp.Key.Equals(o))
                            {
                                return kvp.Key;
                            }
                        }
                    }
                }
            }
            
            
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute dna =
                    (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if (dna != null)
                {
                    string locName = EnumUtilityShared.GetStringById(dna.Description);
                    if (((string)value) == locName)
                    {
                        object returnedObject = Enum.Parse(_enumType, fi.Name);

                        // When a collection is present and the matched member is not in it,
                        // nothing is returned and the search continues with later fields.
                        if (Values != null)
                        {
                            foreach (object o in Values)
                            {
                                if (o.Equals(returnedObject))
                                {
                                    return returnedObject;
                                }
                            }
                        }
                        else
                        {
                            return returnedObject;
                        }

                        
                    }
                }
            }
            // Text that matched nothing goes to Enum.Parse, which reads member names or numbers
            // and throws ArgumentException when neither fits.
            return Enum.Parse(_enumType, (string)value);
        }

        public void ChangeStandardValueCollection(List<object> enumObjects)
        {
            // Replaces the base collection, which then also limits both lookups in ConvertFrom.
            var enumValuesCollection = new TypeConverter.StandardValuesCollection(enumObjects);
            Values = enumValuesCollection;
        }        

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public void OverruleEnumName(object enumValue, string enumName)
        {
            if (overruledEnumNames == null)
            {
                overruledEnumNames = new Dictionary<object, string>();
            }
            
            // Registering the same value again replaces its earlier name.
            overruledEnumNames[enumValue] = enumName;
        }
    }
}
