/*
 * This is a logarithmic scale that stores min, max and the extremes as base-10 exponents and maps
 * pixels linearly in those exponents. Public setters and getters convert with Linearize and
 * DeLinearize, so callers always pass and receive real values. Values below 1e-9, including zero
 * and negatives, collapse to exponent -9. CalcTicks walks decade by decade and places ticks at
 * mantissa steps, which may include one tick past max. FormatWithPrecision labels each tick from
 * its gap to the next one and removes that overshoot.
 */
using System;
using System.Collections.Generic;

using qualelia.View.Utility;

namespace FlexibleDiagram
{
    //logarithmic scale
    internal class ScaleLog : ScaleDouble
    {
        #region constants

        //zero value tolerance. Only values which are bigger should be actually used in calculations.
        private const double ZERO = 1.0E-9;
        //maximum supported limits for linear scale
        private const double LIN_ZERO = -9;
        /// <summary>
        /// This is the exponent used for the upper extreme when it is NaN or infinite.
        /// </summary>
        private const double LIN_MAX = 380;

        /// <summary>
        /// The visible window may span at most 30 decades; for example, exponents -5..40 are cut to
        /// -5..25.
        /// </summary>
        private const double LIN_MAX_RANGE = 30;

        #endregion

        #region Fields
        //pixel stuff
        private int pixMin;     //pixel position at min
        private double ratio;   //pixel change by value change

        //extremes
        protected double min;
        protected double max;
        private double minExtreme;
        private double maxExtreme;
        #endregion

        #region Constructors
        /// <summary>
        /// Passing -9 as the raw minExtreme also works out, because Linearize maps it below ZERO
        /// and returns exponent -9, so the default floor is 1e-9.
        /// </summary>
        public ScaleLog(double min, double max)
            : this(LIN_ZERO, Double.MaxValue, min, max)
        {
        }

        /// <summary>
        /// All four inputs are converted to exponents before validation, so the validation and the
        /// fields below work entirely in decades.
        /// </summary>
        public ScaleLog(double minExtreme, double maxExtreme, double min, double max)
        {
            this.minExtreme = this.Linearize(minExtreme);
            this.maxExtreme = this.Linearize(maxExtreme);
            this.ValidateExtremes();
            this.min = this.Linearize(min);
            this.max = this.Linearize(max);
            this.ValidateRange();
        }

        /// <summary>
        /// For example, 1000 becomes 3, while 0 or -5 become -9. NaN passes the comparison and
        /// yields NaN, and positive infinity yields infinity; ValidateExtremes replaces both of
        /// those when they reach the extremes.
        /// </summary>
        protected double Linearize(double d)
        {
            if (d < ZERO)
            {
                return LIN_ZERO;
            }
            else
            {
                return Math.Log10(d);
            }
        }

        protected double DeLinearize(double d)
        {
            return Math.Pow(10.0, d);
        }

        /// <summary>
        /// Unlike the linear scale, this does not enforce a minimum width between the extremes.
        /// </summary>
        private void ValidateExtremes()
        {
            //if no real limits are supplied lets just make some from zero to infinity
            if (this.minExtreme.IsNaNOrInfinity())
            {
                this.minExtreme = LIN_ZERO;
            }
            if (this.maxExtreme.IsNaNOrInfinity())
            {
                this.maxExtreme = LIN_MAX;
            }
        }

        /// <summary>
        /// Same clamping as the linear scale, but the width cap is LIN_MAX_RANGE decades rather
        /// than MAX_RANGE.
        /// </summary>
        private void ValidateRange()
        {
            double limitedRange = Math.Min(LIN_MAX_RANGE, Math.Max(MIN_RANGE, this.max - this.min));
            this.max = this.min + limitedRange;
            //max limitation could be wrong because of bad exponent in min limitation.
            if (this.max == this.min)
            {
                this.max = this.min + 1.0;
            }

            if (this.min < this.minExtreme)
            {
                this.min = this.minExtreme;
                this.max = this.minExtreme + limitedRange;
            }
            else if (this.max > this.maxExtreme)
            {
                this.max = this.maxExtreme;
                this.min = this.maxExtreme - limitedRange;
            }
            //update end of range

            FireScaled();
        }
        #endregion

        #region Cloning

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public override ScaleDouble Clone()
        {
            // The constructor runs on the dummy arguments 0 and 0, and the initializer then writes
            // the exponent fields directly, so the copied values are not linearized a second time.
            return new ScaleLog(0, 0)
            {
                minExtreme = this.minExtreme,
                maxExtreme = this.maxExtreme,
                min = this.min,
                max = this.max,
                pixMin = this.pixMin,
                ratio = this.ratio
            };
        } 
        #endregion

        #region Properties
        public override ScaleType Type
        {
            get { return ScaleType.Logarithmic; }
        }

        public override double MinExtreme
        {
            // Exponents are turned back into real values, so an extreme stored as -9 reads as
            // 1e-9.
            get { return this.DeLinearize(this.minExtreme); }
        }

        public override double MaxExtreme
        {
            get { return this.DeLinearize(this.maxExtreme); }
        }

        public override double Min
        {
            get { return DeLinearize(min); }
        }

        public override double Max
        {
            get { return DeLinearize(max); }
        }

        #endregion

        #region Range stuff
        /// <summary>
        /// Takes real values and keeps the axis's pixel length, so ratio stays in pixels per
        /// decade.
        /// </summary>
        public override void SetRange(double newMin, double newMax)
        {
            //preserve range
            double oldRange = this.ratio * (this.max - this.min);

            this.min = this.Linearize(newMin);
            this.max = this.Linearize(newMax);
            this.ValidateRange();

            this.ratio = oldRange / (this.max - this.min);
        }
       
        #endregion

        #region Extremes
        public override void SetExtremeRange(double newMin, double newMax)
        {
            this.minExtreme = this.Linearize(newMin);
            this.maxExtreme = this.Linearize(newMax);
            //preserve range
            double oldRange = this.ratio * (this.max - this.min);

            this.ValidateExtremes();
            this.ValidateRange();

            this.ratio = oldRange / (this.max - this.min);
        }
        #endregion

        #region operations

        /// <summary>
        /// The zoom is the same arithmetic as the linear scale, applied to exponents, so the factor
        /// scales the number of decades. For example, 1..1e4 (exponents 0..4) zoomed by 0.5 around
        /// the centre becomes exponents 1..3, or 10..1000.
        /// </summary>
        public override bool Zoom(double fctZoomCenter, double fctZoom)
        {
            if (fctZoomCenter < 0 || fctZoomCenter > 1 || fctZoom < 0.5 || fctZoom > 2)
            {
                return false;
            }

            double newRange = (this.max - this.min) * fctZoom;
            if (newRange < MIN_RANGE)
            {
                return false;
            }
            //position of the center
            double center = this.min + (this.max - this.min) * fctZoomCenter;
            //clip to extreme range
            if (newRange > this.maxExtreme - this.minExtreme)
            {
                newRange = this.maxExtreme - this.minExtreme;
            }
            //calc new range
            double oldMin = this.min;
            double oldMax = this.max;
            this.min = center - newRange * fctZoomCenter;
            this.max = this.min + newRange;
            this.ValidateRange();
            //no change -> no changes activity
            if ((oldMin == this.min) && (oldMax == this.max))
            {
                return false;
            }
            //update ratio
            this.ratio *= (oldMax - oldMin) / (this.max - this.min);
            return true;
        }

        /// <summary>
        /// TransformToScale returns real values, so they are linearized again before becoming the
        /// new exponent window. Unlike the linear scale, there is no extra handling for a near-zero
        /// width here.
        /// </summary>
        public override void Zoom(int pixFrom, int pixTo)
        {
            double logFrom = this.Linearize(this.TransformToScale(pixFrom));
            double logTo = this.Linearize(this.TransformToScale(pixTo));
            double range = this.ratio * (this.max - this.min);
            this.min = (logFrom < logTo) ? logFrom : logTo;
            this.max = (logFrom < logTo) ? logTo : logFrom;
            this.ValidateRange();

            this.ratio = range / (this.max - this.min);
        }

        /// <summary>
        /// The shift is measured in decades; dragging the pixel length of one decade multiplies
        /// both ends by 10.
        /// </summary>
        public override bool Pan(int pixFrom, int pixTo)
        {
            //calc different ranges
            double oldMin = this.min;
            double oldMax = this.max;
            double logFrom = this.Linearize(this.TransformToScale(pixFrom));
            double logTo = this.Linearize(this.TransformToScale(pixTo));
            this.min += (logFrom - logTo);
            this.max += (logFrom - logTo);

            this.ValidateRange();
            return (this.min != oldMin) || (this.max != oldMax);
        }
        #endregion

        #region transformation stuff

        //calc pixel transformation
        public override void UpdatePixelRatio(int pixMin, int pixMax)
        {
            this.pixMin = pixMin;
            // This gives pixels per decade. For example, 400 px over exponents 0..4 gives 100.
            this.ratio = (pixMax - pixMin) / (this.max - this.min);
        }

        #endregion

        #region Tick and Label stuff

        // calculates the tick positions for the current setting
        public override DoubleTickList CalcTicks(Axis axis)
        {
            DoubleTickList li = new DoubleTickList();

            //no size to draw in
            if (axis.Control.PixelRange == 0)
            {
                return li;
            }

            //step calc
            double step;
            double range = this.max - this.min;
            // range is measured in decades, and step is a mantissa increment. Above 5 decades,
            // step 10 leaves only n = 1, one tick per decade; 3..5 decades give 1, 3, 5, 7, 9;
            // 1..3 decades give 1 through 9. Below one decade, the step is 5 or 2.5 times the
            // range's own power of ten. For example, range 0.7 gives step 0.5, and range 0.3 gives
            // step 0.25.
            int exponent = (int)Math.Floor(Math.Log10(range));
            double divisor = Math.Pow(10, exponent);
            

            if (range > 5)
            {
                step = 10;
            }
            else if (range >= 3)
            {
                step = 2;
            }
            else if (range >= 1)
            {
                step = 1;
            }
            else if (range > 5 * divisor)
            {
                step = 5 * divisor;
            }
            else
            {
                step = 2.5 * divisor;
            }


            DoubleTick tk;
            double prel, rel;
            // Decades run from floor(min) up to max. In the first decade with a fractional step, n
            // starts at the step multiple just below the window start. For example, min exponent
            // 0.3 is about 1.995, and with step 0.25 n starts at 1.75, so ticks below min are
            // skipped by the check that follows.
            double lmin = Math.Floor(this.min);
            for (double expo = Math.Floor(this.min); expo<=this.max; expo++)
            {
                double baseExp = Math.Pow(10.0, expo);
                double n = 1.0;
                if (expo == lmin && step < 1)
                {
                    n = Math.Pow(10.0, this.min) / baseExp;
                    n = Math.Floor(n / step) * step;
                }
                while (n < 10.0)
                {
                    rel = baseExp * n;
                    prel = Math.Log10(rel);
                    // Ticks inside the window are added. The first tick past max is also added
                    // before the inner loop stops. Its exponent lies within the current decade, so
                    // the next decade already exceeds max, and at most one such tick appears.
                    if (prel >= this.min)
                    {
                        if (prel <= this.max)
                        {
                            tk = new DoubleTick(this.TransformToPixel(rel), rel, rel.ToString());
                            li.ticks.Add(tk);
                        }
                        else
                        {
                            tk = new DoubleTick(this.TransformToPixel(rel), rel, rel.ToString());
                            li.ticks.Add(tk);
                            break;
                        }
                    }
                    n += step;
                }
            }
            return li;
        }

        //format tick positions for labels
        public override void FormatWithPrecision(Axis axis, int decimalPlaces)
        {
            // This works on the list stored in the axis layout, which must hold the result of
            // CalcTicks.
            DoubleTickList li = axis.Layout.TickList;

            Notation notation = axis.Layout.Notation;

            if (li.ticks.Count > 0)
            {
                double currentStep, delta;
                int precision = 0;
                bool exponent = false;
                DoubleTick tk = null;
                DoubleTick tk_next = null;

                for (int i = 0; i < li.ticks.Count - 1; i++)
                {
                    tk = li.ticks[i];
                    tk_next = li.ticks[i + 1];

                    if (notation == Notation.Standard)
                    {
                        exponent = false;
                    }
                    else if (notation == Notation.Scientific)
                    {
                        exponent = true;
                    }
                    else
                    {
                        // In automatic mode the notation is decided per tick: values below 0.00001
                        // or from 1000000 up are written in scientific form.
                        exponent = ((tk.RelativePosition < 0.00001) ||
                           (tk.RelativePosition >= 1000000));
                    }

                    precision = 0;
                    delta = tk_next.RelativePosition - tk.RelativePosition;
                    // This tests whether the gap to the next tick is 2.5 times a power of ten; if
                    // so, one more digit is needed. For example, ticks 1 and 1.25 give delta 0.25
                    // and currentStep 0, so precision is 1 - floor(log10 0.25) = 2, producing
                    // "1.25". Ticks 10 and 20 give currentStep -15 and precision max(0, 0 - 1) =
                    // 0, producing "10".
                    currentStep = delta - (2.5 * Math.Pow(10, Math.Floor(Math.Log10(delta))));

                    if ((currentStep >= 0 && currentStep <= ZERO) ||
                        (currentStep >= (-ZERO) && currentStep <= 0))
                    {
                        precision++;
                    }

                    // fue Darstellung in Exponentialform wird der Startwert in der Schreibweise
                    // "mx.xxx" also als 8-stelliger Wert behandelt, und nicht als vollstaendiger 
                    // Exponent (10^z)!!!
                    if (exponent)
                    {
                        // In scientific form the gap is taken relative to the window start. For
                        // example, ticks 1e6 and 2e6 with min exponent 6 give 1e6 / (2e6 - 1e6) =
                        // 1, so precision is 0 and the label is "1e+6".
                        delta = delta / (tk_next.RelativePosition - Math.Pow(10.0, this.min));
                    }
                    precision = Math.Max(0, precision - (int)Math.Floor(Math.Log10(delta)));

                    if (decimalPlaces != -1)
                    {
                        tk.UpdateFixedLabel(tk.RelativePosition.ToString("f" + decimalPlaces.ToString()));
                    }
                    else
                    {
                        tk.UpdateFixedLabel(exponent ? FormatScientific(tk.RelativePosition, precision)
                                           : FormatStandard(tk.RelativePosition, precision));
                    }
                }

                // Drops the extra tick past max when CalcTicks added one; an in-range last tick
                // is kept and labeled like its predecessor.
                DoubleTick tk_last = li.ticks[li.ticks.Count - 1];
                // The last tick reuses the notation and precision of the final pair. With a single
                // tick the loop never runs, so that tick is written in standard form with zero
                // decimals.
                if (this.Linearize(tk_last.RelativePosition) > this.max)
                {
                    li.ticks.RemoveAt(li.ticks.Count - 1);
                }
                else if (decimalPlaces != -1)
                {
                    tk_last.UpdateFixedLabel(tk_last.RelativePosition.ToString("f" + decimalPlaces.ToString()));
                }
                else
                {
                    tk_last.UpdateFixedLabel(exponent ? FormatScientific(tk_last.RelativePosition, precision)
                                       : FormatStandard(tk_last.RelativePosition, precision));
                }
            }
        }

        public override void Format(Axis axis)
        {
            this.FormatWithPrecision(axis, -1);
        }

        //range stuff
        public override int TransformToPixel(double value)
        {
            // Values at or below 1e-9 map to exponent -9 and usually hit the lower pixel clamp.
            // For example, with exponent min 0, ratio 100 and pixMin 0, the value 500 gives
            // floor(269.9) = 269.
            double dValue = Math.Floor((this.Linearize(value) - this.min) * ratio) + pixMin;
            int result;
            if (dValue > MAX_PIX_LIMIT)
            {
                result = ScaleDouble.MAX_PIX_LIMIT;
            }
            else if (dValue < MIN_PIX_LIMIT)
            {
                result = ScaleDouble.MIN_PIX_LIMIT;
            }
            else
            {
                result = (int)dValue;
            }
            return result;

        }

        public override double TransformToContinuousPixel(double value)
        {
            // Neither floored nor clamped, and the result is linear in the value's exponent.
            return (((Linearize(value) - min) * ratio) + pixMin);
        }

        public override int[] TransformToPixel(double[] values)
        {
            double dValue;
            int[] result = new int[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                dValue = Math.Floor((this.Linearize(values[i]) - this.min) * ratio) + pixMin;
                if (dValue > MAX_PIX_LIMIT)
                {
                    result[i] = ScaleDouble.MAX_PIX_LIMIT;
                }
                else if (dValue < MIN_PIX_LIMIT)
                {
                    result[i] = ScaleDouble.MIN_PIX_LIMIT;
                }
                else
                {
                    result[i] = (int)dValue;
                }
            }

            return result;
        }

        public override int[] TransformToPixel(List<double> values, int iStart, int count)
        {
            double dValue;
            int[] result = new int[count];

            for (int i = 0; i < count; i++)
            {
                // Reads values[iStart] through values[iStart + count - 1], linearizing each before
                // mapping.
                dValue = Math.Floor((this.Linearize(values[iStart + i]) - this.min) * ratio) + pixMin;
                if (dValue > MAX_PIX_LIMIT)
                {
                    result[i] = ScaleDouble.MAX_PIX_LIMIT;
                }
                else if (dValue < MIN_PIX_LIMIT)
                {
                    result[i] = ScaleDouble.MIN_PIX_LIMIT;
                }
                else
                {
                    result[i] = (int)dValue;
                }
            }

            return result;
        }


        public override double TransformToScale(int pixValue)
        {
            // The half-pixel offset targets the pixel's middle and the result is a real value. For
            // example, pixel 269 with the same settings gives 10^2.695, about 495.
            return this.DeLinearize(this.min + (0.5 + pixValue - this.pixMin) / ratio);
        }
        #endregion
    }
}
