/*
 * This is a linear scale in which pixel = floor((value - min) * ratio) + pixMin, clamped to the
 * pixel limits. The window [min, max] always stays inside [minExtreme, maxExtreme] and has a width
 * between MIN_RANGE and MAX_RANGE, enforced by ValidateRange after every change. Range changes,
 * zoom and pan recompute ratio so the axis keeps its pixel length while showing a different
 * window. CalcTicks places ticks at round steps of 1, 2.5 or 5 times a power of ten, and
 * FormatWithPrecision then rewrites their labels with a precision derived from that step.
 */
using System;
using System.Collections.Generic;

using qualelia.View.Utility;

namespace FlexibleDiagram
{
    internal class ScaleLin : ScaleDouble
    {
        #region Fields
        //pixel stuff
        private int pixMin;     //pixel position at min
        /// <summary>
        /// This is pixels per data unit. It is negative when UpdatePixelRatio receives pixMax below
        /// pixMin, which makes pixels decrease as values grow.
        /// </summary>
        private double ratio;   //pixel change by value change

        //extremes
        private double min;
        private double max;
        private double minExtreme;
        private double maxExtreme;
        #endregion

        #region Constructors
        public ScaleLin(double min, double max)
            : this(Double.MinValue, Double.MaxValue, min, max)
        {
        }

        /// <summary>
        /// Extremes are validated first because ValidateRange clamps the window against them.
        /// </summary>
        public ScaleLin(double minExtreme, double maxExtreme, double min, double max)
        {
            this.minExtreme = minExtreme;
            this.maxExtreme = maxExtreme;
            this.ValidateExtremes();
            this.min = min;
            this.max = max;
            this.ValidateRange();
        }

        /// <summary>
        /// Non-finite extremes widen to the full double range. A band narrower than MIN_RANGE is
        /// stretched upward, so extremes 5..5 become 5..5.000001, or stretched downward when
        /// minExtreme is already Double.MaxValue.
        /// </summary>
        private void ValidateExtremes()
        {
            //range of -inf to +inf must be replaced with double.min to double.max
            if (this.minExtreme.IsNaNOrInfinity())
            {
                this.minExtreme = Double.MinValue;
            }
            if (this.maxExtreme.IsNaNOrInfinity())
            {
                this.maxExtreme = Double.MaxValue;
            }

            if (this.maxExtreme - this.minExtreme < MIN_RANGE)
            {
                if (this.minExtreme < Double.MaxValue)
                {
                    this.maxExtreme = this.minExtreme + MIN_RANGE;
                }
                else
                {
                    this.minExtreme = this.maxExtreme - MIN_RANGE;
                }
            }
        }

        /// <summary>
        /// The width is clamped to [MIN_RANGE, MAX_RANGE] and max is rebuilt from min: 0..5e12
        /// becomes 0..1e12. A reversed pair such as 10..4 has a negative width, so it becomes
        /// 10..10.000001.
        /// </summary>
        private void ValidateRange()
        {
            double limitedRange = Math.Min(MAX_RANGE, Math.Max(MIN_RANGE, this.max - this.min));
            this.max = this.min + limitedRange;
            //max limitation could be wrong because of bad exponent in min limitation.
            if (this.max == this.min)
            {
                this.max = this.min + 1.0;
            }

            // Only one side is corrected. The window is slid back inside the extremes with its
            // width kept, so a window wider than the extremes still extends past maxExtreme.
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
            return new ScaleLin(this.minExtreme, this.maxExtreme, this.min, this.max)
            {
                pixMin = this.pixMin,
                ratio = this.ratio
            };
        } 
        #endregion

        #region Properties
        public override ScaleType Type
        {
            get { return ScaleType.Linear; }
        }

        public override double MinExtreme
        {
            get { return this.minExtreme; }
        }

        public override double MaxExtreme
        {
            get { return this.maxExtreme; }
        }

        public override double Min
        {
            get { return min; }
        }

        public override double Max
        {
            get { return max; }
        }
        #endregion

        #region Range stuff
        public override void SetRange(double newMin, double newMax)
        {
            //preserve range
            double oldRange = this.ratio * (this.max - this.min);

            this.min = newMin;
            this.max = newMax;
            this.ValidateRange();

            this.ratio = oldRange / (this.max - this.min);
        }
        #endregion

        #region Extremes
        public override void SetExtremeRange(double newMin, double newMax)
        {
            this.minExtreme = newMin;
            this.maxExtreme = newMax;
            //preserve range
            double oldRange = this.ratio * (this.max - this.min);

            // Extremes must be settled before ValidateRange reads them. The pixel length captured
            // above is then spread over the possibly shifted window.
            this.ValidateExtremes();
            this.ValidateRange();

            this.ratio = oldRange / (this.max - this.min);
        }
        #endregion

        #region operations

        /// <summary>
        /// fctZoomCenter is the fraction across the window that stays fixed, and fctZoom scales the
        /// width; arguments outside [0,1] and [0.5,2] are refused. For example, 0..100 with center
        /// 0.25 and factor 0.5 gives a new width of 50 around 25, so the window becomes 12.5..62.5
        /// and 25 stays at a quarter. The ratio is multiplied by 100/50 to keep the pixel length.
        /// It returns false when clamping leaves the window unchanged.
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
                // A new width larger than the whole extreme band is cut to that band.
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
        /// Zooms to the span between two pixel positions, such as a dragged rectangle. Both pixels
        /// are converted to values and ordered, and that span becomes the window. The variables
        /// named log hold plain values here.
        /// </summary>
        public override void Zoom(int pixFrom, int pixTo)
        {
            double logFrom = this.TransformToScale(pixFrom);
            double logTo = this.TransformToScale(pixTo);
            double range = this.ratio * (this.max - this.min);
            this.min = (logFrom < logTo) ? logFrom : logTo;
            this.max = (logFrom < logTo) ? logTo : logFrom;
            this.ValidateRange();

            //zero range
            if (this.max - this.min < MIN_RANGE)
            {
                this.min = this.min + (this.max - this.min - MIN_RANGE) / 2;
                this.max = this.min + (this.max - this.min + MIN_RANGE) / 2;
            }

            // The same pixel length now covers the selection. For example, 400 px over a selection
            // of 20..30 gives ratio 40.
            this.ratio = range / (this.max - this.min);
        }

        /// <summary>
        /// Shifts the window by the value difference between the two pixels, in the direction
        /// opposite to the drag, so the content follows the pointer. With ratio 40, a drag 40 px to
        /// the right moves the window down by 1. It returns whether clamping allowed any movement;
        /// ratio is untouched.
        /// </summary>
        public override bool Pan(int pixFrom, int pixTo)
        {
            //calc different ranges
            double oldMin = this.min;
            double oldMax = this.max;
            double logFrom = this.TransformToScale(pixFrom);
            double logTo = this.TransformToScale(pixTo);
            this.min += (logFrom - logTo);
            this.max += (logFrom - logTo);

            this.ValidateRange();
            return (this.min != oldMin) || (this.max != oldMax);
        }
        #endregion

        #region Actual architecture stuff

        //calc pixel transformation
        public override void UpdatePixelRatio(int pixMin, int pixMax)
        {
            this.pixMin = pixMin;
            // The subtraction happens in integers and the division in doubles. 400 px over a
            // window of width 10 gives a ratio of 40.
            this.ratio = (pixMax - pixMin) / (this.max - this.min);
        }

        // calculates the tick positions for the current setting
        public override DoubleTickList CalcTicks(Axis axis)
        {
            // An axis with zero pixel extent gets an empty list.
            DoubleTickList li = new DoubleTickList();
            
            //no size to draw in
            if (axis.Control.PixelRange == 0)
            {
                return li;
            }

            //step calc
            double range = this.max - this.min;
            // f is the range's mantissa in [1,10), so range / f is 10^exponent. That power is then
            // scaled by 0.1, 0.25, 0.5 or 1. For example, range 30 has exponent 1 and f 3, giving
            // step 5; range 100 has f 1, giving step 10; range 7 gives step 1.
            int exponent = (int)Math.Floor(Math.Log10(range));
            double f = range / Math.Pow(10, exponent);
            double step = range / f;
            if (f <= 1.25)
            {
                step *= 0.1;
            }
            else if (f < 2.5)
            {
                step *= 0.25;
            }
            else if (f < 6)
            {
                step *= 0.5;
            }

            //current pos
            double fVal = step * Math.Ceiling(this.min / step);
            //if to much precision was lost we will use the minimum and maximum
            if (fVal + step == fVal)
            {
                li.ticks.Add(new DoubleTick(this.TransformToPixel(fVal), fVal, fVal.ToString()));
                li.ticks.Add(new DoubleTick(this.TransformToPixel(this.max), this.max, this.max.ToString()));
            }
            else
            {
                // Ticks are accumulated by repeated addition, so later values can carry rounding
                // drift, which the formatting step hides.
                while (fVal <= this.max)
                {
                    li.ticks.Add(new DoubleTick(this.TransformToPixel(fVal), fVal, fVal.ToString()));
                    fVal += step;
                }
            }

            // This is stored so FormatWithPrecision can recover the step from the range; for range
            // 30 and step 5 it is 6.
            li.linTickFct = range / step;
            return li;
        }

        //format tick positions for labels
        public override void FormatWithPrecision(Axis axis, int decimalPlaces)
        {
            // This works on the list stored in the axis layout, so that layout must already hold
            // the result of CalcTicks.
            DoubleTickList li = axis.Layout.TickList;

            Notation notation = axis.Layout.Notation;

            // Dividing the range by linTickFct gives back the step. linStartIndex counts steps
            // from zero to the first tick; for example, min 12 with step 5 gives 3.
            double zeroShift = (this.max - this.min) / li.linTickFct;   //start shift to nice number
            li.linStartIndex = zeroShift == 0 ? 0 : (int)Math.Ceiling(this.min / zeroShift);
            bool expo;  //expo notation?
            // In automatic mode, scientific notation is chosen when |min| or |max| exceeds 100000
            // or when the window is narrower than 0.0001.
            if (notation == Notation.Scientific)
            {
                expo = true;
            }
            else if (notation == Notation.Standard)
            {
                expo = false;
            }
            else
            {
                //automatic
                expo = ((Math.Abs(this.min) > 100000.0) || (Math.Abs(this.max) > 100000.0) ||
                    (this.max - this.min < 0.0001));
            }
            int precision;
            // For scientific notation, the digits are taken relative to the largest magnitude. For
            // example, step 1000 with max 500000 gives log10(0.002) ≈ -2.7, which floors to -3, so
            // the mantissa gets 3 decimals.
            if (expo)
            {
                //exponent string
                precision = -(int)Math.Floor(Math.Log10(zeroShift / Math.Max(Math.Abs(this.min), Math.Abs(this.max))));
            }
            else
            {
                // Standard notation gets one digit beyond the step's decade. Step 0.25 gives
                // -(-1)+1 = 2, producing "0.25". Step 5 gives 1, so "15.0" is then trimmed to
                // "15".
                precision = -(int)Math.Floor(Math.Log10(zeroShift)) + 1;
            }
           
            // Steps of 10 or more give a negative value, which is raised to zero decimals.
            precision = Math.Max(0, precision);

            //fix ticks
            if (axis is AxisBase)
            {
                // An explicit decimalPlaces uses plain fixed format with no trimming, so 15 with 2
                // places stays "15.00". An axis that is neither AxisBase nor AxisValue keeps the
                // labels from CalcTicks.
                foreach (DoubleTick t in li.ticks)
                {
                    if (decimalPlaces != -1)
                    {
                        t.UpdateFixedLabel(t.RelativePosition.ToString("f" + decimalPlaces.ToString()));
                    }
                    else
                    {
                        t.UpdateFixedLabel(expo ? FormatScientific(t.RelativePosition, precision)
                                            : FormatStandard(t.RelativePosition, precision));
                    }
                }
            }
            else if (axis is AxisValue)
            {
               foreach (DoubleTick t in li.ticks)
                {
                    // A tick exactly at 0 gets the axis's labelZero text when the settings ask for
                    // it; CreateSettings is called again for every tick.
                    if ((axis as AxisValue).CreateSettings().bLabelZero && t.RelativePosition == 0)
                        t.UpdateFixedLabel((axis as AxisValue).labelZero);
                    else
                    {
                        if (decimalPlaces != -1)
                            t.UpdateFixedLabel(t.RelativePosition.ToString("f" + decimalPlaces.ToString()));
                        else
                        {
                            t.UpdateFixedLabel(expo ? FormatScientific(t.RelativePosition, precision)
                                                : FormatStandard(t.RelativePosition, precision));
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// -1 selects the automatic precision path.
        /// </summary>
        public override void Format(Axis axis)
        {
            this.FormatWithPrecision(axis, -1);
        }

        //range stuff
        public override int TransformToPixel(double value)
        {
            // The result is floored, then clamped so the int cast cannot overflow. For example,
            // with min 0, ratio 40 and pixMin 10, the value 2.49 gives floor(99.6) + 10 = 109.
            double dValue = Math.Floor((value - this.min) * ratio) + pixMin;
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

        /// <summary>
        /// Unlike the integer overloads, this result is neither floored nor clamped, so it can fall
        /// far outside the pixel limits.
        /// </summary>
        public override double TransformToContinuousPixel(double value)
        {
            return (((value - min) * ratio) + pixMin);
        }

        public override int[] TransformToPixel(double[] values)
        {
            double dValue;
            int[] result = new int[values.Length];
            
            for (int i = 0; i < values.Length; i++)
            {
                dValue = Math.Floor((values[i] - this.min) * ratio) + pixMin;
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

        /// <summary>
        /// Reads values[iStart] through values[iStart + count - 1]; a span past the end of the list
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override int[] TransformToPixel(List<double> values, int iStart, int count)
        {
            double dValue;
            int[] result = new int[count];

            for (int i = 0; i < count; i++)
            {
                dValue = Math.Floor((values[iStart + i] - this.min) * ratio) + pixMin;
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

        /// <summary>
        /// This is the inverse of TransformToPixel, aimed at the middle of the pixel. For example,
        /// pixel 109 with min 0, ratio 40 and pixMin 10 gives (0.5 + 99) / 40 = 2.4875, the centre
        /// of the 2.475..2.5 band that maps to that pixel.
        /// </summary>
        public override double TransformToScale(int pixValue)
        {
            return this.min + (0.5 + pixValue - this.pixMin) / ratio;
        }
        #endregion
    }
}
