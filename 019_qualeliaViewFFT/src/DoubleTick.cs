/*
 * Holds axis ticks. Each DoubleTick carries a pixel position, a value, a display text and a flag
 * for drawing its mark, and DoubleTickList groups ticks with the data used to thin labels on
 * linear scales. Layouts fill and edit these lists in place, and Clone copies each tick, so edits
 * to a copy leave the source unchanged. RemoveZeros trims leading zeros from the exponent in
 * number text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Class of the axis ticks.</summary>
    public class DoubleTick : IComparable<DoubleTick>
    {
        /// <summary>
        /// Pixel offset along the axis from the start of the client rectangle.
        /// </summary>
        public int pos;
        /// <summary>
        /// Starts empty. An empty text means no label is drawn, which is how layouts hide labels.
        /// </summary>
        public string text;
        public double value;
        public bool drawTick;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the class.</summary>
        public DoubleTick(int pos, double value)
        {
            this.text = "";
            this.drawTick = true;
            this.pos = pos;
            this.value = value;
        }

        /// <summary>
        /// Ticks outside ScaleDouble's pixel limits of -16000 to 16000 are skipped by Paint.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return pos >= ScaleDouble.MIN_PIX_LIMIT && pos <= ScaleDouble.MAX_PIX_LIMIT;
            }
        }

        public bool Visible
        {
            get { return !String.IsNullOrEmpty(text); }
        }

        //-----------------------------------------------------------------------------
        /// <summary>To compare ticks by value.</summary>
        public int CompareTo(DoubleTick other)
        {
            // Ordering is by value only. With double.CompareTo, the NaN value of a unit tick sorts
            // before all numbers.
            return this.value.CompareTo(other.value);
        }

        public DoubleTick Clone()
        {
            return new DoubleTick(this.pos, this.value) { text = this.text, drawTick = this.drawTick };
        }

        public override string ToString()
        {
            return "[value=" + this.value.ToString() + " pos=" + this.pos.ToString() + " text=" + this.text + "]";
        }
    }


    //-----------------------------------------------------------------------------
    /// <summary>List of ticks.</summary>
    public class DoubleTickList
    {
        /// <summary>
        /// InternalLayout divides PixelRange by linTickFct to get the tick spacing, and uses
        /// linStartIndex to anchor which labels survive thinning.
        /// </summary>
        public double linTickFct = 0.0;
        public int linStartIndex = 0;
        public List<DoubleTick> ticks;

        public DoubleTickList()
        {
            this.ticks = new List<DoubleTick>();
        }


        public static string RemoveZeros(string str)
        {
            // Only a lowercase 'e' is found. Zeros right after the sign character are removed.
            // Example: '1.5e+005' becomes '1.5e+5', and '2e+000', where everything after the sign
            // is zero, loses its exponent and becomes '2'.
            int exp = str.IndexOf("e");
            if (exp >= 0)
            {
                int zeroPos = exp + 1;
                while (zeroPos < str.Length - 1 && str[zeroPos + 1] == '0')
                {
                    zeroPos++;
                }
                if (zeroPos == str.Length - 1)
                {
                    return str.Substring(0, exp);
                }
                if (zeroPos > exp + 1)
                {
                    return str.Remove(exp + 2, zeroPos - exp - 1);
                }
            }
            return str;
        }

        public DoubleTickList Clone()
        {
            DoubleTickList clone = new DoubleTickList();
            foreach (DoubleTick tick in this.ticks)
            {
                clone.ticks.Add(tick.Clone());
            }
            // The thinning data is copied along with the ticks.
            clone.linTickFct = linTickFct;
            clone.linStartIndex = linStartIndex;
            return clone;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (DoubleTick tick in this.ticks)
            {
                builder.AppendLine(tick.ToString());
            }
            return builder.ToString();
        }
    }
}
