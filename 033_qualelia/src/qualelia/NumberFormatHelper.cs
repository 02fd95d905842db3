using System;
using System.Globalization;

namespace qualelia
{
    internal class NumberFormatHelper
    {
        /// <summary>
        /// Culture is captured once, on first use of the class, from whichever thread touches it
        /// first.
        /// </summary>
        static NumberFormatInfo numberFormatInfo = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;

        //before XSD common format, using culturesettings.
        public static string GetCommonValueFormat(float value)
        {
            float d = Math.Abs(value);  // value might be negative
            // first decide if we use exponential or normal notation
            if (!((d < 0.0001 && d >= 1e-35) || d >= 100000))
            {
                // use standard notation.
                // we assume that the value is smaller than 10^20
                int numsig = d < 1 ? 8 : Math.Max(0, 8 - (int)Math.Log10(d));
                string out2 = value.ToString("f" + numsig.ToString());
                int j = out2.Length;
                while ((j > 0) && (out2[j - 1] == '0'))
                    j--;
                if ((j > 0) && (out2[j - 1] == NumberFormatHelper.numberFormatInfo.NumberDecimalSeparator[0]))
                    j--;
                if (j > 0)
                    out2 = out2.Substring(0, j);		// remove zeros after comma
                return out2;
            }
            else 
            {
                // use exponential notation
                string out2 = value.ToString("e5");		// only 6 digits (:7.2E_000_)
                int i = out2.IndexOf("e");		// search for exponential chars
                int j = i;
                // 1. count decimal zeros
                if (j >= 0)
                {
                    while ((j > 0) && out2[j-1] == '0') j--;
                    if ((j > 0) && (out2[j - 1] == NumberFormatHelper.numberFormatInfo.NumberDecimalSeparator[0])) j--;	// eat separator also
                    if (j > 0)
                        out2 = out2.Substring(0, j) + out2.Substring(i, out2.Length - i);
                    else
                        out2 = out2.Substring(i, out2.Length - i);
                }
                return out2;
            }
        }

        /// <summary>
        /// Drops leading zeros of the exponent, e.g. "1.5e+006" becomes "1.5e+6"; an exponent of
        /// only zeros is removed with its 'e'.
        /// </summary>
        public static string CleanUpValueString(string valueString)
        {
            int i = valueString.IndexOf("e");
            if (i >= 0)
            {			        
                int j = i + 1;
                while ((j < valueString.Length - 1) && valueString[j + 1] == '0') j++;
                if (j == valueString.Length - 1)
                    return valueString.Substring(0, i);
                else
                    if (j > (i + 1))
                    valueString = valueString.Remove(i+2, j - i - 1);
            }
            return valueString;
        }

    }
}
