/*
 * Static string helpers: ASCII decoding of byte ranges, wildcard-to-regex conversion, two-way
 * conversion between dotted IPv4 text and a uint whose lowest byte holds the first octet,
 * rendering "0x"-prefixed hex version numbers, and a string.Format wrapper that logs and returns
 * the raw format string when formatting throws.
 */
using System;
using qualelia.Logging;

namespace qualelia.Utility
{
    public static class TextHelper
    {
        public static string AsciiBytesToString(byte[] data)
        {
            // A null array throws here, before the ranged overload runs.
            return AsciiBytesToString(data, 0, data.Length);
        }
        public static string AsciiBytesToString(byte[] data, int startIndex, int count)
        {
            // ASCII decoding turns each byte above 127 into '?'.
            return new string(System.Text.Encoding.ASCII.GetChars(data, startIndex, count));
        }
        /// <summary>
        /// creates an regex search string from an input with this wildcards:
        /// * maps to any number of chanarcters
        /// ? maps to any character
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static string ConvertToSearchString(string pattern)
        {
            // Backslashes are escaped first; doing this later would double the backslashes added
            // for parentheses and dots.
            pattern = pattern.Replace("\\", "\\\\");
            pattern = pattern.Replace("(", "\\(");
            pattern = pattern.Replace(")", "\\)");
            pattern = pattern.Replace(".", "\\.");
            // Example: "a?b*" becomes "\w*a.?b\w*\w*".
            pattern = pattern.Replace("?", ".?");
            pattern = pattern.Replace("*", "\\w*");
            return @"\w*" + pattern + @"\w*";
        }

        public static string PrintIPAddress(uint addr)
        {
            return String.Format("{0}.{1}.{2}.{3}", (addr & 0xFF).ToString(), ((addr >> 8) & 0xFF).ToString(),
                    ((addr >> 16) & 0xFF).ToString(), ((addr >> 24) & 0xFF).ToString());
        }

        public static UInt32 ParseIPAddress(String text, UInt32 defaultValue)
        {
            if (String.IsNullOrEmpty(text))
                return defaultValue;

            var parts = text.Split(new char[] { '.' });
            if (parts.Length != 4)
                return defaultValue;

            uint addr = 0;
            for (int i = 0; i < parts.Length; ++i)
            {
                uint res;
                // A non-numeric part, a negative number or a value above 255 rejects the whole
                // text.
                if (!UInt32.TryParse(parts[i], out res) || res > 255)
                    return defaultValue;
                addr += res << (i * 8);
            }
            return addr;
        }

        //Converts a hex-string in BCD coded form to a string, e.g. 0x01130000 -> "v01.13.0000"
        public static string CreateBCDVersionString(string ver)
        {
            // Input without the prefix comes back unchanged; a null argument throws.
            if (!ver.StartsWith("0x"))
                return ver;

            ver = ver.Substring(2);
            // Short values are left-padded to eight digits, so "0x1130000" becomes "01130000";
            // digits after the eighth are ignored by the substrings below.
            if (ver.Length < 8)
                ver = new string('0', 8 - ver.Length) + ver;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("v");
            sb.Append(ver.Substring(0, 2));
            sb.Append(".");
            sb.Append(ver.Substring(2, 2));
            sb.Append(".");
            sb.Append(ver.Substring(4, 4));

            return sb.ToString();
        }

        //Converts a hex-string in decimal coded form to a string, e.g. 0x01130000 -> "v01.19.0000"
        public static string CreateDecimalVersionString(string ver)
        {
            if (!ver.StartsWith("0x"))
                return ver;

            ver = ver.Substring(2);
            if (ver.Length < 8)
                ver = new string('0', 8 - ver.Length) + ver;

            int result = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("v");
            // Each group is read as hex and printed in decimal, so "0x0A0B000C" gives
            // "v10.11.0012"; a group that fails to parse prints as zeros.
            if (int.TryParse(ver.Substring(0, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out result))
                sb.Append(result.ToString("00"));
            else
                sb.Append("00");
            sb.Append(".");
            if (int.TryParse(ver.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out result))
                sb.Append(result.ToString("00"));
            else
                sb.Append("00");
            sb.Append(".");
            if (int.TryParse(ver.Substring(4, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out result))
                sb.Append(result.ToString("0000"));
            else
                sb.Append("0000");

            return sb.ToString();
        }
        
        public static string SafeFormat(string fmt, params object[] args)
        {
            try
            {
                return string.Format(fmt, args);
            }
            catch (Exception exc)
            {
                // A bad format, such as a placeholder index beyond args, is logged at debug level
                // and the raw format string is returned instead of throwing.
                qualeliaLogger.DebugFormat("Exception formatting string {0}: {1}", fmt, exc);
                return fmt;
            }
        }
    }
}
