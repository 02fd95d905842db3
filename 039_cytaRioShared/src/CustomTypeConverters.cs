using System;
using System.ComponentModel;
using System.Globalization;

using cytaRio.Shared;

namespace cytaRio.Shared
{
    /// <summary>
    /// a special type converter for a property of type double that is a percentage.
    /// 
    /// This type converter edits the string with the percentage sign only when the editor is not shown, resulting in a string that reads eg. "91 %".
    /// When the edit starts, the percentage sign and trailing spaces are removed, and the string only contains the number "91".
    /// </summary>
    public class DoublePercentageTypeConverter : TypeConverter
    {
        /// <summary>
        /// min percentage
        /// </summary>
        private int minPercentage;
        
        /// <summary>
	    /// max percentage
	    /// </summary>
        private int maxPercentage;

        /// <summary>
        /// Constructor with default range 0-95
        /// </summary>
        public DoublePercentageTypeConverter()
        {
            this.minPercentage = DoublePercentageTypeConverter.DefaultMinPercentage;
            this.maxPercentage = DoublePercentageTypeConverter.DefaultMaxPercentage;
        }

        /// <summary>Constructor that takes a min and max</summary>
        /// <param name="minPercentage">the minimum percentage that's allowed to be converted from a string</param>
        /// <param name="maxPercentage">the maximum percentage that's allowed to be converted from a string</param>
        public DoublePercentageTypeConverter(int minPercentage, int maxPercentage)
        {
            this.minPercentage = minPercentage;
            this.maxPercentage = maxPercentage;
        }


        /// <summary>
        /// Called when converting a double to a string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string))
            {
                // Uses the current culture and no format, e.g. 91.5 shows as "91.5 %" in an
                // invariant culture.
                return System.Convert.ToString(value) + " " + Shared.Properties.Resources.PercentageSign;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destType);
            }
        }

        /// <summary>
        /// Called when converting a string into a double.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string valueString = value as string;

            if (valueString == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            string sPercentage = Shared.Properties.Resources.PercentageSign;
            if (valueString.Contains(sPercentage))
            {
                valueString = valueString.Replace(sPercentage, "");
            }

            double val;
            try
            {
                val = System.Convert.ToDouble(valueString);
            }
            catch (FormatException ex)
            {
                // A parse failure gets the same range message as an out-of-range value, with the
                // original exception kept as inner.
                throw new FormatException(string.Format(Shared.Properties.Resources.InspectraValueBetween,
                    this.getMinPercentage(), this.getMaxPercentage()), ex);
            }

            // Both bounds are inclusive: with the defaults 0 and 95 exactly are accepted and 95.1
            // is rejected.
            if (val > this.getMaxPercentage() || val < this.getMinPercentage())
            {
                throw new FormatException(string.Format(Shared.Properties.Resources.InspectraValueBetween,
                    this.getMinPercentage(), this.getMaxPercentage()));
            }
            return val;
        }

        /// <summary>
        /// Called when converting from any type. Returns true only if you are converting a string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="srcType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            if (srcType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, srcType);
            }
        }

        /// <summary>
        /// Virtual so a derived class can compute the range instead of using the stored fields.
        /// </summary>
        public virtual int getMinPercentage()
        {
            return this.minPercentage;
        }

        public virtual int getMaxPercentage()
        {
            return this.maxPercentage;
        }


        /// <summary>
        /// Default min
        /// </summary>
        private static int DefaultMinPercentage = 0;

        /// <summary>
        /// Default max
        /// </summary>
        private static int DefaultMaxPercentage = 95;

    }

    /// <summary>
    /// a special type converter for a property of type double that has a fixed minimum and maximum.
    /// </summary>
    public class DoubleRangeTypeConverter : DoubleConverter
    {
        /// <summary>
        /// min double value
        /// </summary>
        private double min;
        
        /// <summary>
	    /// max double value
	    /// </summary>
        private double max;

        /// <summary>
        /// constants used when the constructor is used with default values.
        /// </summary>
        private static double DefaultMin = Double.MinValue;
        private static double DefaultMax = Double.MaxValue;

        /// <summary>
        /// Constructor with default range
        /// </summary>
        public DoubleRangeTypeConverter()
        {
            // Double.MinValue and Double.MaxValue make any finite value pass the range check.
            this.min = DoubleRangeTypeConverter.DefaultMin;
            this.max = DoubleRangeTypeConverter.DefaultMax;
        }

        /// <summary>Constructor that takes a min and max</summary>
        /// <param name="min">the minimum value that's allowed to be converted from a string</param>
        /// <param name="max">the maximum value that's allowed to be converted from a string</param>
        public DoubleRangeTypeConverter(double min, double max)
        {
            this.min = min;
            this.max = max;
        }


        /// <summary>
        /// Called when converting a string into a double.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string valueString = value as string;

            if (valueString == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            double val;
            try
            { 
                // Uses the current thread culture, not the culture argument.
                val = System.Convert.ToDouble(valueString);
            }
            catch (FormatException ex)
            {
                throw new FormatException(String.Format(Shared.Properties.Resources.InspectraValueBetween,min,max), ex);
            }
            // Both bounds are inclusive; out-of-range input throws instead of being clamped.
            if (val > this.max || val < this.min)
            {
                throw new FormatException(String.Format(Shared.Properties.Resources.InspectraValueBetween, min, max));
            }
        // Returns a double regardless of the property type.
        return val;
        }

        /// <summary>
        /// Called when converting from any type. Returns true only if you are converting a string
        /// </summary>
        /// <param name="context"></param>
        /// <param name="srcType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            if (srcType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, srcType);
            }
        }

    }
}
