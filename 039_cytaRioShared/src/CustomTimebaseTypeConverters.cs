using System;
using System.ComponentModel;
using System.Globalization;
using cytaRio.Shared;

namespace cytaRio.Shared
{
    /// <summary>
    /// this converter allows conversion to and from timebase values.
    /// it converts ticks (100ns) values into millisecond doubles.
    /// </summary>
    public class TimebaseTypeConverter : TypeConverter
    {
        /// <summary>
        /// min number of ticks
        /// </summary>
        private int minTicks;
    
        /// <summary>
	    /// max number of ticks
	    /// </summary>
        private int maxTicks;

        /// <summary>
        /// constructs a converter with a range of ticks.
        /// default inspectra values are 10000 (1 millisecond) and 10000000 
        /// </summary>
        /// <param name="minTicks">min possible ticks (inclusive)</param>
        /// <param name="maxTicks">max possible ticks (inclusive)</param>
        public TimebaseTypeConverter(int minTicks, int maxTicks)
        {
            // Both bounds must be positive; min is not checked against max.
            if (minTicks <= 0 || maxTicks <= 0)
            {
                throw new Exception("Invalid timebase min or max");
            }
            this.minTicks = minTicks;
            this.maxTicks = maxTicks;
        }


        /// <summary>
        /// called when converting a double to a string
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
                // Ticks to milliseconds with the current culture, e.g. 25000 shows as "2.5 ms".
                return (Convert.ToDouble(value) / 10000.0).ToString() + " " + Shared.Properties.Resources.MillisecondAbbreviation;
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

            	string sMillisecond = Shared.Properties.Resources.MillisecondAbbreviation;
            if (valueString.Contains(sMillisecond))
            {
                valueString = valueString.Replace(sMillisecond, "");
            }

            int val = -1;
            try
            {
                // Rounding to three decimals keeps a tenth of a microsecond, e.g. "2.5" gives
                // 25000 ticks.
                val = (int)Math.Round(Math.Round(Convert.ToDouble(valueString), 3) * 10000.0);
            }
            catch (FormatException ex)
            {
                // The range in the message is given in milliseconds, e.g. 1 and 1000 for the
                // default bounds.
                throw new FormatException(String.Format(Shared.Properties.Resources.InspectraValueBetween,
                    this.minTicks / 10000.0, this.maxTicks / 10000.0), ex);
            }
            // Bounds are inclusive and checked in ticks after the cast.
            if (val > this.maxTicks || val < this.minTicks)
            {
                throw new FormatException(String.Format(Shared.Properties.Resources.InspectraValueBetween,
                    this.minTicks / 10000.0, this.maxTicks / 10000.0));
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

    }

    /// <summary>
    /// timebase type converter from 1ms to 1000ms
    /// </summary>
    public class InspectraTimebaseTypeConverter : TimebaseTypeConverter
    {
        /// <summary>
        /// 10000 ticks is 1 ms and 10000000 ticks is 1000 ms.
        /// </summary>
        public InspectraTimebaseTypeConverter()
            : base(10000, 10000000)
        {
        }
    }
}
