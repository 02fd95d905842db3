/*
 * Maps values to pixels through a linear domain that each subclass defines with Linearize and
 * Delinearize. Init validates the extremes first and then the visible range. After that, SetRange,
 * both kinds of zoom and Pan all pass through SetLinRange and ValidateRange, which clamp the span,
 * recompute pixPerUnit and fire FireScaled. Until UpdatePixelRatio supplies pixel bounds,
 * pixPerUnit is zero. In that state, centre zoom and Pan return false and pixel-to-value
 * conversion yields min. Format reads the factor that CalcTicks leaves in the tick list, so
 * CalcTicks must run first.
 */
using System;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Common body of the concrete scales. Range and zoom work on linearized values (the value itself,
    /// its log10 or its decibels); pixel = origin + (lin - min) * pixels per unit, where the origin is
    /// pixMin, or pixMax for an inverted scale.
    /// </summary>
    public abstract class ScaleTransformed : ScaleDouble
    {
        /// <summary>
        /// These fields hold Linearize results rather than raw values, and the public Min, Max and
        /// extreme properties convert them back. min..max is the visible window, which
        /// ValidateRange keeps inside minExtreme..maxExtreme.
        /// </summary>
        protected double min, max, minExtreme, maxExtreme;  // linearized
        protected int pixMin, pixMax;
        /// <summary>
        /// Pixels per linearized unit. It is negative for an inverted scale and zero while pixMin
        /// equals pixMax, which is also the state after construction.
        /// </summary>
        protected double pixPerUnit;
        /// <summary>
        /// Fixed at construction; it flips both the sign of pixPerUnit and the origin that Origin
        /// returns.
        /// </summary>
        private readonly bool inverted;

        protected ScaleTransformed(bool inverted)
        {
            this.inverted = inverted;
        }

        /// <summary>Sets the limits; called by the constructors of the subclasses.</summary>
        protected void Init(double minExtreme, double maxExtreme, double min, double max)
        {
            // The extremes are set before min and max because ValidateRange clamps the visible
            // window against them.
            this.minExtreme = this.Linearize(minExtreme);
            this.maxExtreme = this.Linearize(maxExtreme);
            this.ValidateExtremes();
            this.min = this.Linearize(min);
            this.max = this.Linearize(max);
            this.ValidateRange();
        }

        /// <summary>Value to the linear domain of the scale.</summary>
        protected abstract double Linearize(double value);
        /// <summary>Linear domain back to a value.</summary>
        protected abstract double Delinearize(double lin);
        /// <summary>Lowest and highest linearized value the scale can reach.</summary>
        protected abstract double LinLowest { get; }
        protected abstract double LinHighest { get; }
        /// <summary>New scale of the same kind, used by Clone.</summary>
        protected abstract ScaleTransformed CreateEmpty();

        /// <summary>
        /// A NaN or out-of-reach extreme falls back to LinLowest or LinHighest. A span narrower
        /// than MIN_RANGE is widened upward when LinHighest leaves room, otherwise downward from
        /// maxExtreme.
        /// </summary>
        private void ValidateExtremes()
        {
            if (double.IsNaN(this.minExtreme) || this.minExtreme < this.LinLowest)
                this.minExtreme = this.LinLowest;
            if (double.IsNaN(this.maxExtreme) || this.maxExtreme > this.LinHighest)
                this.maxExtreme = this.LinHighest;
            if (this.maxExtreme - this.minExtreme < MIN_RANGE)
            {
                if (this.minExtreme + MIN_RANGE <= this.LinHighest)
                    this.maxExtreme = this.minExtreme + MIN_RANGE;
                else
                    this.minExtreme = this.maxExtreme - MIN_RANGE;
            }
        }

        private void ValidateRange()
        {
            // A NaN or infinite bound, which a log linearization of zero or a negative value can
            // produce, is replaced by the matching extreme.
            if (double.IsNaN(this.min) || double.IsInfinity(this.min))
                this.min = this.minExtreme;
            if (double.IsNaN(this.max) || double.IsInfinity(this.max))
                this.max = this.maxExtreme;
            // The span stays within MIN_RANGE..MAX_RANGE and the extremes, keeping min where it can.
            double span = Math.Min(Math.Min(MAX_RANGE, this.maxExtreme - this.minExtreme), Math.Max(MIN_RANGE, this.max - this.min));
            // Only max moves to apply the span. Example: extremes 0..100 and a request of 90..120,
            // with 30 inside MIN_RANGE..MAX_RANGE, gives 90..120. The check below then shifts this
            // to 70..100.
            this.max = this.min + span;
            // The span can be zero, or too small to change a very large min. The extra unit keeps
            // the division in UpdateRatio finite.
            if (this.max == this.min)
                this.max = this.min + 1.0;
            // The whole window is shifted, not shrunk, so the span survives. The lower extreme is
            // checked first and wins if both would be crossed.
            if (this.min < this.minExtreme)
            {
                this.min = this.minExtreme;
                this.max = this.minExtreme + span;
            }
            else if (this.max > this.maxExtreme)
            {
                this.max = this.maxExtreme;
                this.min = this.maxExtreme - span;
            }
            this.UpdateRatio();
            // Each range change goes through here, including Init and SetExtremeRange, so
            // listeners hear of each one.
            this.FireScaled();
        }

        private void UpdateRatio()
        {
            double pix = this.pixMax - this.pixMin;
            // Example: pixMin 0, pixMax 500 and range 0..10 give 50 pixels per unit. Inverted,
            // this becomes -50 with the origin at 500, so lin 0 maps to pixel 500 and lin 10 to
            // pixel 0.
            this.pixPerUnit = (this.inverted ? -pix : pix) / (this.max - this.min);
        }

        private double Origin
        {
            get { return this.inverted ? this.pixMax : this.pixMin; }
        }

        /// <summary>
        /// The bounds are sorted first, so callers may pass them in either order, as a
        /// right-to-left drag does.
        /// </summary>
        private void SetLinRange(double newMin, double newMax)
        {
            this.min = Math.Min(newMin, newMax);
            this.max = Math.Max(newMin, newMax);
            this.ValidateRange();
        }

        #region Properties
        public override double Min { get { return this.Delinearize(this.min); } }
        public override double Max { get { return this.Delinearize(this.max); } }
        public override double MinExtreme { get { return this.Delinearize(this.minExtreme); } }
        public override double MaxExtreme { get { return this.Delinearize(this.maxExtreme); } }

        /// <summary>(Value range)/(pixel range) in the linear domain; negative when inverted, infinite without pixels.</summary>
        public override double Ratio
        {
            get { return 1.0 / this.pixPerUnit; }
        }
        #endregion

        /// <summary>
        /// Only the pixel mapping changes here; the range is neither revalidated nor announced.
        /// </summary>
        public override void UpdatePixelRatio(int pixMin, int pixMax)
        {
            this.pixMin = pixMin;
            this.pixMax = pixMax;
            this.UpdateRatio();
        }

        public override void SetExtremeRange(double min, double max)
        {
            // The raw arguments are ordered before linearizing. The current visible range is then
            // clamped into the new extremes and announced.
            this.minExtreme = this.Linearize(Math.Min(min, max));
            this.maxExtreme = this.Linearize(Math.Max(min, max));
            this.ValidateExtremes();
            this.ValidateRange();
        }

        public override void SetRange(double min, double max)
        {
            this.SetLinRange(this.Linearize(min), this.Linearize(max));
        }

        #region Zoom and pan
        public override bool Zoom(double fctZoomCenter, double fctZoom)
        {
            // A factor above 1 widens the range and a factor below 1 narrows it. Factor 1, a
            // non-positive factor, or no pixel mapping yet counts as no change.
            if (fctZoom <= 0 || fctZoom == 1 || this.pixPerUnit == 0)
                return false;
            // The value under the center pixel stays where it is.
            double center = this.min + (fctZoomCenter - this.Origin) / this.pixPerUnit;
            return this.ZoomAround(center, fctZoom);
        }

        public override bool Zoom(double fctZoom)
        {
            if (fctZoom <= 0 || fctZoom == 1)
                return false;
            return this.ZoomAround((this.min + this.max) / 2, fctZoom);
        }

        private bool ZoomAround(double center, double fctZoom)
        {
            // A zoom that would go below MIN_RANGE is refused outright rather than clamped.
            if ((this.max - this.min) * fctZoom < MIN_RANGE)
                return false;
            double oldMin = this.min, oldMax = this.max;
            // The distances from the centre to each bound scale by the factor. Example: range
            // 0..10, centre 2, factor 0.5 gives 1..6.
            this.SetLinRange(center - (center - this.min) * fctZoom, center + (this.max - center) * fctZoom);
            // Returns true only if the validated range actually moved, which is false when the
            // extremes already pin it.
            return oldMin != this.min || oldMax != this.max;
        }

        public override void Zoom(int pixFrom, int pixTo)
        {
            // Both pixels are converted at their centres, as TransformToScale does. A selection
            // narrower than MIN_RANGE is widened to MIN_RANGE around its midpoint.
            double from = this.PixelToLin(pixFrom + 0.5);
            double to = this.PixelToLin(pixTo + 0.5);
            if (Math.Abs(to - from) < MIN_RANGE)
            {
                double center = (from + to) / 2;
                from = center - MIN_RANGE / 2;
                to = center + MIN_RANGE / 2;
            }
            this.SetLinRange(from, to);
        }

        public override void ZoomByValues(double min, double max)
        {
            this.SetRange(min, max);
        }

        public override bool Pan(int pixFrom, int pixTo)
        {
            if (this.pixPerUnit == 0)
                return false;
            // At 50 pixels per unit, a drag from pixel 100 to 150 gives a shift of -1, so the
            // window moves down and the content follows the pointer. A negative pixPerUnit on an
            // inverted scale flips the direction.
            double shift = (pixFrom - pixTo) / this.pixPerUnit;
            double oldMin = this.min, oldMax = this.max;
            double span = this.max - this.min;
            // newMin is clamped so that newMin..newMin+span lies within the extremes; minExtreme
            // wins if both limits cannot be met.
            double newMin = Math.Max(this.minExtreme, Math.Min(this.maxExtreme - span, this.min + shift));
            this.SetLinRange(newMin, newMin + span);
            return oldMin != this.min || oldMax != this.max;
        }
        #endregion

        public override ScaleDouble Clone()
        {
            // inverted comes from the subclass's CreateEmpty. The fields are copied directly, so
            // the clone neither revalidates nor fires FireScaled.
            ScaleTransformed clone = this.CreateEmpty();
            clone.min = this.min;
            clone.max = this.max;
            clone.minExtreme = this.minExtreme;
            clone.maxExtreme = this.maxExtreme;
            clone.pixMin = this.pixMin;
            clone.pixMax = this.pixMax;
            clone.pixPerUnit = this.pixPerUnit;
            return clone;
        }

        public override bool EqualsNotOverride(ScaleDouble scaleDouble)
        {
            ScaleTransformed other = scaleDouble as ScaleTransformed;
            // pixPerUnit is not compared, because it is derived from the compared fields together
            // with inverted.
            return other != null && other.Type == this.Type && other.min == this.min && other.max == this.max
                && other.minExtreme == this.minExtreme && other.maxExtreme == this.maxExtreme
                && other.pixMin == this.pixMin && other.pixMax == this.pixMax;
        }

        #region Ticks
        /// <summary>Step of 1, 2.5 or 5 times a power of ten giving about 5..10 ticks over the range.</summary>
        protected static double NiceStep(double range)
        {
            // Example: range 30 gives exponent 1 and f 3, so the step is 10 × 0.5 = 5, making 6
            // intervals. Range 80 gives f 8 and keeps step 10, making 8 intervals.
            int exponent = (int)Math.Floor(Math.Log10(range));
            double f = range / Math.Pow(10, exponent);
            double step = Math.Pow(10, exponent);
            if (f <= 1.25)
                step *= 0.1;
            else if (f < 2.5)
                step *= 0.25;
            else if (f < 6)
                step *= 0.5;
            return step;
        }

        /// <summary>Ticks at even steps of the linearized value (value for linear, dB for decibel).</summary>
        public override DoubleTickList CalcTicks(Axis axis)
        {
            DoubleTickList li = new DoubleTickList();
            if (axis.Control.PixelRange == 0)
                return li;
            double range = this.max - this.min;
            double step = NiceStep(range);
            // The first multiple of step at or above min. Example: min 3.2 with step 0.5 gives
            // ceil(6.4) = 7, so the first tick is at 3.5.
            double lin = step * Math.Ceiling(this.min / step);
            // When step falls below the double resolution at lin, stepping would never advance and
            // the loop below would not end.
            if (lin + step == lin)
            {
                // too little precision left for steps: min and max only
                li.ticks.Add(this.LinTick(this.min));
                li.ticks.Add(this.LinTick(this.max));
            }
            else
            {
                // Each tick is computed from the start value rather than accumulated, so rounding
                // does not build up along the axis.
                for (int i = 0; lin + i * step <= this.max; i++)
                    li.ticks.Add(this.LinTick(lin + i * step));
            }
            // Format recovers the step as range / linTickFct. linStartIndex is the index of the
            // first tick as a multiple of step.
            li.linTickFct = range / step;
            li.linStartIndex = (int)Math.Ceiling(this.min / step);
            return li;
        }

        private DoubleTick LinTick(double lin)
        {
            double value = this.Delinearize(lin);
            return new DoubleTick(this.TransformToPixel(value), value);
        }

        /// <summary>Labels the ticks with their linearized value, precision from the tick step.</summary>
        public override void Format(Axis axis)
        {
            DoubleTickList li = axis.Layout.TickList;
            // A zero factor would make the step below infinite.
            if (li == null || li.ticks.Count == 0 || li.linTickFct == 0)
                return;
            double step = (this.max - this.min) / li.linTickFct;
            bool expo;
            if (axis.Layout.Notation == Notation.Scientific)
                expo = true;
            else if (axis.Layout.Notation == Notation.Standard)
                expo = false;
            else
                expo = Math.Abs(this.min) > 100000.0 || Math.Abs(this.max) > 100000.0 || this.max - this.min < 0.0001;
            // Example in standard notation: step 0.5 gives -floor(-0.30) + 1 = 2 decimals. In
            // scientific notation the step is taken relative to the largest magnitude: step 1000
            // at 2e6 gives 4.
            int precision = expo
                ? -(int)Math.Floor(Math.Log10(step / Math.Max(Math.Abs(this.min), Math.Abs(this.max))))
                : -(int)Math.Floor(Math.Log10(step)) + 1;
            precision = Math.Max(0, precision);
            foreach (DoubleTick t in li.ticks)
            {
                // Labels show the linearized value, not the tick value itself.
                double lin = this.Linearize(t.value);
                // A value that is zero up to rounding, such as a tiny residue from i × step, is
                // printed as an exact 0.
                if (Math.Abs(lin) < step * 1e-9)
                    lin = 0.0;
                t.text = expo ? FormatScientific(lin, precision) : FormatStandard(lin, precision);
            }
        }
        #endregion

        #region Transformation
        private double PixelToLin(double pix)
        {
            // With no pixel mapping there is nothing to invert, so min is returned instead of
            // dividing by zero.
            return this.pixPerUnit == 0 ? this.min : this.min + (pix - this.Origin) / this.pixPerUnit;
        }

        private static int Limit(double pix, int low, int high)
        {
            // NaN maps to low and infinities to the matching bound. The int cast only happens once
            // pix is known to lie in range, so it cannot overflow.
            if (double.IsNaN(pix) || pix < low)
                return low;
            if (pix > high)
                return high;
            return (int)pix;
        }

        public override double TransformToContinuousPixel(double value)
        {
            // Example: not inverted, pixMin 0, lin range 0..10 and 50 pixels per unit put lin 4 at
            // pixel 200.
            return this.Origin + (this.Linearize(value) - this.min) * this.pixPerUnit;
        }

        public override int TransformToPixel(double value)
        {
            // Floored and clamped to MIN_PIX_LIMIT..MAX_PIX_LIMIT; the variant below clamps only
            // to the int range.
            return Limit(Math.Floor(this.TransformToContinuousPixel(value)), MIN_PIX_LIMIT, MAX_PIX_LIMIT);
        }

        public override int TransformToPixelWithoutLimit(double value)
        {
            return Limit(Math.Floor(this.TransformToContinuousPixel(value)), int.MinValue, int.MaxValue);
        }

        public override int[] TransformToPixel(double[] values)
        {
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = this.TransformToPixel(values[i]);
            return result;
        }

        public override int[] TransformToPixelWithoutLimit(double[] values)
        {
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = this.TransformToPixelWithoutLimit(values[i]);
            return result;
        }

        public override double TransformToScale(int pixValue)
        {
            // the center of the pixel, inverse of the floor in TransformToPixel
            return this.Delinearize(this.PixelToLin(pixValue + 0.5));
        }

        public override double TransformToScaleFromContinuousPixel(double pixValue)
        {
            // No half-pixel offset here; this is the exact inverse of TransformToContinuousPixel.
            return this.Delinearize(this.PixelToLin(pixValue));
        }
        #endregion
    }
}
