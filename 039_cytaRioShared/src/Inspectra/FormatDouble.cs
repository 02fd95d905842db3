/*
 * Turns doubles into short display strings, in fixed-point or exponent form at a given precision.
 * Trailing zeros and any dangling decimal separator are stripped, and leading zeros are dropped
 * from the exponent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace cytaRio.Shared.Inspectra {
    public class FormatDouble {

        static NumberFormatInfo nfi = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;

        public static string FormatStandard(double value, int precision) {
            string s = value.ToString("f" + precision.ToString());
            // The check keeps integer output such as "100" at precision 0 intact. For 3.0 at
            // precision 3, "3.000" is trimmed to "3." and then to "3".
            if (s.Contains(nfi.NumberDecimalSeparator)) {
                s = s.TrimEnd(new char[] { '0' });
                if (s.EndsWith(nfi.NumberDecimalSeparator))
                    s = s.Remove(s.Length - 1);
            } 
            return s;
        }

        public static string FormatScientific(double value, int precision) {
            string s = value.ToString("e" + precision.ToString());
            int i = s.IndexOf('e');
            string front = s.Substring(0, i).TrimEnd(new char[] { '0' });
            if (front.EndsWith(nfi.NumberDecimalSeparator))
                front = front.Remove(front.Length - 1);
            string sign = s.Substring(i + 1, 1);
            // For 1234.5 at precision 5, "1.23450e+003" becomes front "1.2345", sign "+", back
            // "3", giving "1.2345e+3". An exponent of zero trims to empty and is written back as
            // "0".
            string back = s.Substring(i + 2).TrimStart(new char[] { '0' });
            return front + "e" + sign + (string.IsNullOrEmpty(back) ? "0" : back);
        }
    }
}
