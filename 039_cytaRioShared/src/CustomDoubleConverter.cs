/*
 * Two DoubleConverter variants. The first parses through the base converter and then rejects the
 * result by sign, according to three independent flags; with all flags false, nothing is rejected.
 * The second turns doubles into strings using a format string fixed at construction.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using cytaRio.Shared;

namespace cytaRio.Shared
{

   public class CustomDoubleConverter : DoubleConverter
   {
       public bool ForbidZero
       { get; set; }

       public bool ForbidNegative
       { get; set; }

       public bool ForbidPositive
       { get; set; }

       public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
       {
           // The base converter parses first, so malformed text fails there before any sign check.
           // With ForbidNegative set, "-1.5" becomes -1.5 and throws NotSupportedException. -0.0
           // is not below zero but equals 0, so only ForbidZero rejects it. NaN fails every
           // comparison and is returned.
           double ret = Convert.ToDouble(base.ConvertFrom(context, culture, value));
           if(ret < 0 && this.ForbidNegative)
           {
               throw new NotSupportedException(Shared.Properties.Resources.ValueCannotBeNegative);
           }
           else if (ret == 0 && this.ForbidZero)
           {
               throw new NotSupportedException(Shared.Properties.Resources.ValueCannotBeZero);
           }
           else if (ret > 0 && this.ForbidPositive)
           {
               throw new NotSupportedException(Shared.Properties.Resources.ValueCannotBePositive);
           }
           return ret;
       }
   }

    /// <summary>Double format converter for custom string format</summary>
    public class FormattedDoubleConverter : DoubleConverter
    {
        private string formatString;

        public FormattedDoubleConverter(string formatString)
        {
            this.formatString = formatString;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                // Formatting uses the current thread culture, not the culture argument. Other
                // destination types, and values that are not doubles, go to the base converter.
                return ((double)value).ToString(this.formatString);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }
}
