/*
 * Decade axes: values are mapped to log10, so the lower-case min and max used below are exponents
 * while Min and Max are values. CalcTicks picks ticks from the width of that exponent range, and
 * Format gives each label a precision from its spacing to a neighbour. ScaleLogInverted changes
 * only the direction and type.
 */
using System;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Logarithmic scale: values are placed at log10(value); values below 1e-9 sit at 1e-9.</summary>
    public class ScaleLog : ScaleTransformed
    {
        private const double ZERO = 1e-9;
        private const double LIN_ZERO = -9.0;

        public ScaleLog(double minExtreme, double maxExtreme, double min, double max)
            : this(false, minExtreme, maxExtreme, min, max)
        {
        }

        protected ScaleLog(bool inverted, double minExtreme, double maxExtreme, double min, double max)
            : base(inverted)
        {
            this.Init(minExtreme, maxExtreme, min, max);
        }

        /// <summary>Value to its decade exponent.</summary>
        public static double LinearizeStatic(double value)
        {
            if (double.IsNaN(value))
                return value;
            // E.g. 1000 gives 3 and 0.01 gives -2; zero and negatives give -9.
            return value < ZERO ? LIN_ZERO : Math.Log10(value);
        }

        public override ScaleType Type { get { return ScaleType.Logarithmic; } }
        protected override double Linearize(double value) { return LinearizeStatic(value); }
        protected override double Delinearize(double lin) { return Math.Pow(10.0, lin); }
        protected override double LinLowest { get { return LIN_ZERO; } }
        /// <summary>
        /// About 308.25, the decade exponent of double.MaxValue.
        /// </summary>
        protected override double LinHighest { get { return Math.Log10(double.MaxValue); } }

        protected override ScaleTransformed CreateEmpty()
        {
            return new ScaleLog(this.MinExtreme, this.MaxExtreme, this.Min, this.Max);
        }

        /// <summary>
        /// Within a decade or less: even steps of the value. Up to 5 decades: 1..9 times each decade
        /// (1, 3, 5, 7, 9 from 3 decades). Beyond: decades only, every n-th one for very wide ranges.
        /// </summary>
        public override DoubleTickList CalcTicks(Axis axis)
        {
            DoubleTickList li = new DoubleTickList();
            // With no pixels to place ticks on, the list is empty.
            if (axis.Control.PixelRange == 0)
                return li;
            double range = this.max - this.min;
            // Less than one decade wide: ticks go at even value steps of NiceStep over the value
            // span instead of at decade factors.
            if (range < 1)
            {
                double vMin = this.Min, vMax = this.Max;
                double step = NiceStep(vMax - vMin);
                // Starts at the first multiple of step at or above vMin; v + step != v stops the
                // loop once step no longer changes v.
                for (double v = step * Math.Ceiling(vMin / step); v <= vMax && v + step != v; v += step)
                    li.ticks.Add(new DoubleTick(this.TransformToPixel(v), v));
                return li;
            }
            // n0 is the factor step within a decade: 1 gives 1..9, 2 gives 1, 3, 5, 7, 9 and 10
            // gives only 1; e.g. a 4-decade range gives 2.
            double n0 = range > 5 ? 10 : (range >= 3 ? 2 : 1);
            // Keeps about 15 ticked decades at most, e.g. a 40-decade range gives ceiling(40 / 15)
            // = 3, so every third decade is ticked.
            int decadeStep = Math.Max(1, (int)Math.Ceiling(range / 15));
            // Starts at the decade at or below min, so factors below min in that decade are
            // dropped by the check below.
            for (double expo = Math.Floor(this.min); expo <= this.max; expo += decadeStep)
            {
                double decade = Math.Pow(10.0, expo);
                for (double n = 1; n < 10; n += n0)
                {
                    double lin = expo + Math.Log10(n);
                    // E.g. min = 0.5 keeps 4..9 of the first decade, since log10(3) is about 0.477
                    // and log10(4) about 0.602.
                    if (lin >= this.min && lin <= this.max)
                        li.ticks.Add(new DoubleTick(this.TransformToPixel(decade * n), decade * n));
                }
            }
            return li;
        }

        /// <summary>Labels with the value; the precision of a label follows the gap to its neighbour.</summary>
        public override void Format(Axis axis)
        {
            DoubleTickList li = axis.Layout.TickList;
            if (li == null)
                return;
            Notation notation = axis.Layout.Notation;
            for (int i = 0; i < li.ticks.Count; i++)
            {
                DoubleTick tk = li.ticks[i];
                // The gap to the next tick, for the last tick the gap to the previous one, and the
                // value itself when it is the only tick.
                double delta = li.ticks.Count == 1 ? tk.value
                    : (i + 1 < li.ticks.Count ? li.ticks[i + 1].value - tk.value : tk.value - li.ticks[i - 1].value);
                // Auto switches to scientific below 1e-5 and from 1e6 up.
                bool expo = notation == Notation.Scientific
                    || (notation == Notation.Auto && (tk.value < 0.00001 || tk.value >= 1000000));
                int precision;
                // Scientific: digits from the tick's decade down to the gap's, e.g. 2e6 with delta
                // 1e6 gives 6 - 6 + 1 = 1. Fixed: decimals needed for the gap, e.g. delta 0.02
                // gives 2 + 1 = 3.
                if (expo)
                    precision = (int)Math.Floor(Math.Log10(tk.value)) - (int)Math.Floor(Math.Log10(delta)) + 1;
                else
                    precision = -(int)Math.Floor(Math.Log10(delta)) + 1;
                // Clamped to 0..15, so e.g. delta 500 (precision -1) gets no decimals.
                precision = Math.Max(0, Math.Min(15, precision));
                tk.text = expo ? FormatScientific(tk.value, precision) : FormatStandard(tk.value, precision);
            }
        }
    }

    //-----------------------------------------------------------------------------
    /// <summary>Logarithmic scale running from the max pixel to the min pixel.</summary>
    public class ScaleLogInverted : ScaleLog
    {
        public ScaleLogInverted(double minExtreme, double maxExtreme, double min, double max)
            : base(true, minExtreme, maxExtreme, min, max)
        {
        }

        public override ScaleType Type { get { return ScaleType.LogarithmicInverted; } }

        protected override ScaleTransformed CreateEmpty()
        {
            // Returning the inverted type keeps a copy of an inverted scale inverted.
            return new ScaleLogInverted(this.MinExtreme, this.MaxExtreme, this.Min, this.Max);
        }
    }
}
