/*
 * Orders strings naturally by walking both in step: letters are compared case-insensitively, digit
 * runs by numeric value, and when one string runs out, the one with more left over sorts later.
 */
using System;

namespace qualelia.S7Adb
{
    internal partial class StringNumericComparer
    {
        /// <summary>
        /// Compares case-insensitively, digit runs by their value: "DB9" comes before "DB10"; with equal values
        /// the run with fewer leading zeros comes first.
        /// </summary>
        public static unsafe int Compare(string x, string y)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x, i) && char.IsDigit(y, j))
                {
                    int endX, nzX, endY, nzY;
                    ScanNumEnd(x, i, &endX, &nzX);
                    ScanNumEnd(y, j, &endY, &nzY);
                    // Once ScanNumEnd has set nzX, the digits from nzX to endX carry the value, so
                    // the run with more of them is the larger number.
                    int lenX = endX - nzX, lenY = endY - nzY;
                    if (lenX != lenY)
                        return lenX - lenY;
                    int c = string.CompareOrdinal(x, nzX, y, nzY, lenX);
                    if (c != 0)
                        return c;
                    // With equal values, the longer run, which has more leading zeros, sorts
                    // later.
                    if (endX - i != endY - j)
                        return (endX - i) - (endY - j);
                    i = endX;
                    j = endY;
                    continue;
                }
                int d = char.ToUpperInvariant(x[i]).CompareTo(char.ToUpperInvariant(y[j]));
                if (d != 0)
                    return d;
                i++;
                j++;
            }
            // Gives 0 only when both strings end together.
            return (x.Length - i) - (y.Length - j);
        }
    }
}
