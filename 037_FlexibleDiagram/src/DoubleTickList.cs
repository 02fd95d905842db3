/*
 * A list of ticks for one axis plus two numbers that the linear scale uses for label formatting.
 * The scale's CalcTicks fills the list. Its FormatWithPrecision then reads linTickFct back to
 * recover the tick step and writes linStartIndex. RemoveZeros is a standalone helper that shortens
 * exponent strings. The min and max helpers scan the ticks' data values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FlexibleDiagram
{
    //list of ticks for one axis in some format defined by a specific fonttype.
    internal class DoubleTickList
    {
        /// <summary>
        /// Set by the linear CalcTicks to range / step, the number of step intervals across the
        /// visible range. For example, a range of 30 with step 5 gives 6. The linear
        /// FormatWithPrecision divides the range by it to get the step back.
        /// </summary>
        public double linTickFct;
        public int linStartIndex;
        public List<DoubleTick> ticks;

        #region C-Tors
        public DoubleTickList()
        {
            ticks = new List<DoubleTick>();
        }
        #endregion

        #region string handling
        /// <summary>
        /// Strips leading zeros from the exponent after a lowercase "e" and assumes a sign
        /// character directly follows the "e". For "1.5e+005", index is 3 and i stops at 6, so
        /// Remove(5, 2) yields "1.5e+5". For "1e+000", i reaches the last character and the whole
        /// exponent is dropped, giving "1". Strings without "e" are returned unchanged.
        /// </summary>
        public static string RemoveZeros(string str)
        {
            int index = str.IndexOf("e");
            if (index >= 0)
            {
                int i = index + 1;
                while ((i < str.Length - 1) && (str[i + 1] == '0'))
                {
                    ++i;
                }
                //delte exponent if it's zero
                if (i == str.Length - 1)
                {
                    return str.Substring(0, index);
                }
                else if (i > index + 1)
                {
                    //remove zeros
                    return str.Remove(index + 2, i - index - 1);
                }
            }
            return str;
        }

        #endregion

        #region Cloning

        /// <summary>
        /// This is a deep copy: each tick is cloned, so relabelling the copy's ticks leaves the
        /// original list untouched.
        /// </summary>
        public DoubleTickList Clone()
        {
            DoubleTickList result = new DoubleTickList();
            foreach (DoubleTick tick in this.ticks)
            {
                result.ticks.Add(tick.Clone());
            }
            result.linTickFct = linTickFct;
            result.linStartIndex = linStartIndex;
            return result;
        }
        #endregion

        #region Stringifying
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            foreach (DoubleTick tick in this.ticks)
            {
                result.AppendLine(tick.ToString());
            }
            return result.ToString();
        }
        #endregion

        #region Property Garden
        /// <summary>
        /// An empty list returns Double.MaxValue here and Double.MinValue from the max counterpart,
        /// so callers must check the count before trusting either value.
        /// </summary>
        public double getMinRelativePosition()
        {
            double result = Double.MaxValue;
            foreach (DoubleTick tick in this.ticks)
            {
                result = Math.Min(result, tick.RelativePosition);
            }
            return result;
        }

        public double getMaxRelativePosition()
        {
            double result = Double.MinValue;
            foreach (DoubleTick tick in this.ticks)
            {
                result = Math.Max(result, tick.RelativePosition);
            }
            return result;
        }
        #endregion
    }
}
