using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using cytaRio.Shared;

namespace cytaRio.Shared
{
    /// <summary>
    /// Specific type converter for the number of samples for qualeliaDatCoordinator groups
    /// </summary>
    public class NumberOfSamplesIntegerDropdownConverter : IntegerDropdownConverter
    {
        /// <summary>Constructor</summary>
        /// <remarks>sets the values for 256KB or 512KB</remarks>
        /// <param name="bLimited"></param>
        public NumberOfSamplesIntegerDropdownConverter(bool bLimited)
            : base(new int[] { })
        {
            // The limited list stops at 524288; the full list adds 1048576.
            int[] values;
            if (bLimited)
            {
                // Each entry doubles the previous one, 512 up to 524288.
                values = new int[] { 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536, 131072, 262144, 524288 };
            }
            else
            {
                values = new int[] { 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536, 131072, 262144, 524288, 1048576 };
            }

            // Replaces the empty collection built by the base constructor.
            this.standardValues = new StandardValuesCollection(values);
        }
    }

    /// <summary>
    /// type converter for a dropdown list of specific integers
    /// </summary>
    public class IntegerDropdownConverter : TypeConverter
    {
        /// <summary>List of integers. Is null by default and initialized when needed.</summary>
        protected StandardValuesCollection standardValues = null;

        /// <summary>
        /// interface to retrieve the integers
        /// </summary>
        protected IIntegerRetriever integerRetriever = null;

        /// <summary>Constructor</summary>
        /// <param name="values"></param>
        public IntegerDropdownConverter(int[] values)
        {
            if (values != null)
            {
                // A null array leaves standardValues null so GetStandardValues falls back to the
                // retriever.
                this.standardValues = new StandardValuesCollection(values);
            }
        }

        /// <summary>Constructor</summary>
        /// <param name="integerRetriever"></param>
        public IntegerDropdownConverter(IIntegerRetriever integerRetriever)
        {
            this.integerRetriever = integerRetriever;
        }

        /// <summary>Always return true since NumberOfSamples supports a standard set of values that can be picked from a list.</summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>Returns true since only the values of the list can be picked</summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>Returns the standard values that were defined in the constructor.</summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (this.standardValues != null)
            {
                // Fixed values win over the retriever when both could apply.
                return this.standardValues;
            }
            else if (integerRetriever != null)
            {
                // The retriever is asked again on every call, so its list can change between
                // drop-downs.
                return new StandardValuesCollection(integerRetriever.GetIntegers());
            }
            else
            {
                // With neither source, an empty but exclusive list is returned.
                return new StandardValuesCollection(new int[] { });
            }
        }

        /// <summary>
        /// Called when converting a string into an int.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            int iResult = 0;
            if (s != null)
            {
                // Parsed with the current culture, not the culture argument; text that fails is
                // passed to TypeConverter.ConvertFrom, which throws for strings.
                if (int.TryParse(s, out iResult))
                {
                    // A typed number is returned even if it is not in the exclusive list.
                    return iResult;
                }
            }
            return base.ConvertFrom(context, culture, value);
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
    /// Specific range converter integer drop downs. 
    /// default values for Min and Max are defined in IntegerRangeConverter
    /// </summary>
    /// <remarks>
    /// this converter can be used to limit the range of an int32 property.
    /// </remarks>
    public class IntegerRangeConverter : Int32Converter
    {
        /// <summary>
        /// default min value
        /// </summary>
        public const int DefaultMin = 0;

        /// <summary>
        /// default max value
        /// </summary>
        public const int DefaultMax = 1000;
        
        /// <summary>
        /// the minimum (inclusive) value that's allowed
        /// </summary>
        public int Min = DefaultMin;
        
        /// <summary>
        /// the maximum (inclusive) value that's allowed
        /// </summary>
        public int Max = DefaultMax;

        /// <summary>
        /// constructor setting min and max
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        public IntegerRangeConverter(int minimum, int maximum)
        {
            // Min is not checked against Max; if Min > Max, values below Min become Min and the
            // rest become Max.
            Min = minimum;
            Max = maximum;
        }

        /// <summary>
        /// standard constructor 
        /// </summary>
        public IntegerRangeConverter()
        {
        }

        /// <summary>
        /// Called when converting a string into an int.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object obj = base.ConvertFrom(context, culture, value);
            // Non-int results from the base are returned unchanged.
            if (!(obj is int))
                return obj;

            int converted = (int)obj;
            // Out-of-range input is clamped rather than rejected, e.g. with 0..1000, "1500"
            // becomes 1000 and "-3" becomes 0.
            if (converted < Min)
                obj = Min;
            else if (converted > Max)
                obj = Max;

            return obj;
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
    /// Specific type converter for the number of lines for qualeliaDatCoordinator groups
    /// </summary>
    public class NumberOfLinesIntegerDropdownConverter : IntegerDropdownConverter
    {
        /// <summary>Constructor</summary>
        public NumberOfLinesIntegerDropdownConverter(bool bLimited)
            : base(new int[] { })
        {
            int[] values;
            if (bLimited)
            {
                // Each entry doubles the previous one, 200 up to 204800; the full list adds
                // 409600.
                values = new int[] { 200, 400, 800, 1600, 3200, 6400, 12800, 25600, 51200, 102400, 204800 };
            }
            else
            {
                values = new int[] { 200, 400, 800, 1600, 3200, 6400, 12800, 25600, 51200, 102400, 204800, 409600 };
            }

            this.standardValues = new System.ComponentModel.TypeConverter.StandardValuesCollection(values);
        }
    }

    /// <summary>
    /// Offers average counts 2 to 10 in steps of one.
    /// </summary>
    public class NumberOfAveragesIntegerDropdownConverter : IntegerDropdownConverter
    {
        public NumberOfAveragesIntegerDropdownConverter() : base(new int[] { })
        {            
            this.standardValues = new StandardValuesCollection(new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10 });
        }
    }
}
