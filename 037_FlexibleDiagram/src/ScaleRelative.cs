/*
 * This scale maps pixels exactly like the linear scale but takes its ticks from a preset list in
 * the axis settings instead of computing them. CalcTicks keeps only the preset ticks inside the
 * visible window. It resolves their labels through the view host to fixed strings and positions
 * them with the current ratio, so it must follow UpdatePixelRatio. Formatting does nothing, since
 * the labels are already final. Range validation, zoom and pan behave like the linear scale, with
 * width limits of MIN_RANGE and MAX_RANGE.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
    internal class ScaleRelative : ScaleDouble
    {
        #region Fields
        //pixel stuff
        private int pixMin;     //pixel position at min
        private double ratio;   //pixel change by value change

        //extremes
        private double min;
        private double max;
        private double minExtreme;
        private double maxExtreme;
        #endregion

        #region Constructors
        public ScaleRelative(double min, double max)
            : this(Double.MinValue, Double.MaxValue, min, max)
        {
        }

        /// <summary>
        /// Extremes are validated before the range, because ValidateRange clamps the window against
        /// them.
        /// </summary>
        public ScaleRelative(double minExtreme, double maxExtreme, double min, double max)
        {
            this.minExtreme = minExtreme;
            this.maxExtreme = maxExtreme;
            this.ValidateExtremes();
            this.min = min;
            this.max = max;
            this.ValidateRange();
        }

        /// <summary>
        /// Non-finite extremes widen to the full double range, and a band narrower than MIN_RANGE
        /// is stretched to that width.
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
        /// Same clamping as the linear scale, except there is no fallback width of 1.0 when adding
        /// MIN_RANGE to a large min is lost to rounding.
        /// </summary>
        private void ValidateRange()
        {
            double limitedRange = Math.Min(MAX_RANGE, Math.Max(MIN_RANGE, this.max - this.min));
            this.max = this.min + limitedRange;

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
            // The constructor validates the copied range again, and pixMin and ratio are copied as
            // they are.
            return new ScaleRelative(this.minExtreme, this.maxExtreme, this.min, this.max)
            {
                pixMin = this.pixMin,
                ratio = this.ratio
            };
        }
        #endregion

        #region Properties
        public override ScaleType Type
        {
            get { return ScaleType.Relative; }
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

            // Extremes are settled first so that ValidateRange clamps the window against the new
            // band.
            this.ValidateExtremes();
            this.ValidateRange();

            this.ratio = oldRange / (this.max - this.min);
        }
        #endregion

        #region operations

        /// <summary>
        /// Same rules as the linear zoom: the point at fctZoomCenter stays fixed, and ratio is
        /// scaled by old width over new width to keep the pixel length.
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
        /// Selects the value span between two pixels as the new window, keeping the pixel length;
        /// the variables named log hold plain values.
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

            this.ratio = range / (this.max - this.min);
        }

        /// <summary>
        /// Shifts the window opposite to the drag by the value difference of the two pixels, and
        /// reports whether clamping allowed any movement.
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
            // Integer subtraction, then double division; a pixMax below pixMin yields a negative
            // ratio.
            this.ratio = (pixMax - pixMin) / (this.max - this.min);
        }

        //calculates the tick positions for the current setting
        public override DoubleTickList CalcTicks(Axis axis)
        {
            // The axis must be an AxisBase, since the result of the as cast is dereferenced at
            // once. The host is needed to resolve dictionary labels.
            AxisBase thisAxis = axis as AxisBase;
            IViewHost3 serverHost = axis.Manager.View.Host;

            DoubleTickList orgList = thisAxis.CreateSettings().TickList;
            // The copy keeps linTickFct and linStartIndex from the settings list. Its cloned ticks
            // are cleared, and the list is rebuilt below from the settings ticks in their original
            // order.
            DoubleTickList li = orgList.Clone();

            li.ticks.Clear();
            for (int i = 0; i < orgList.ticks.Count; i++)
            {
                DoubleTick tk = orgList.ticks[i];
                // Bounds are inclusive, so a preset tick exactly at min or max is kept.
                if (tk.RelativePosition <= this.max && tk.RelativePosition >= this.min)
                {
                    //resolve display string
                    string val = tk.Label.GetDisplayString(serverHost);
                    // The label is resolved now into a fixed string, so later visibility checks
                    // treat it as a fixed label. The pixel uses the current min and ratio.
                    DoubleTick ticknew = new DoubleTick(this.TransformToPixel(tk.RelativePosition), tk.RelativePosition, val);
                    
                    li.ticks.Add(ticknew);
                }
            }

            return li;
        }

        //format tick positions for labels
        public override void FormatWithPrecision(Axis axis, int decimalPlaces)
        {
        }

        /// <summary>
        /// Both formatting entry points are empty, because CalcTicks has already produced final
        /// labels.
        /// </summary>
        public override void Format(Axis axis)
        {
        }

        //range stuff (the same code as linear)
        public override int TransformToPixel(double value)
        {
            // The arithmetic and clamping match the linear scale.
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

        public override double TransformToContinuousPixel(double value)
        {
            return (value - this.min) * ratio + pixMin;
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

        public override int[] TransformToPixel(List<double> values, int iStart, int count)
        {
            double dValue;
            int[] result = new int[count];

            for (int i = 0; i < count; i++)
            {
                // Reads values[iStart] through values[iStart + count - 1]; a span past the end of
                // the list throws.
                dValue = Math.Floor((values[i + iStart] - min) * ratio) + this.pixMin;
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
            // The half-pixel offset returns the value at the middle of the pixel, as in the linear
            // scale.
            return this.min + (0.5 + pixValue - this.pixMin) / ratio;
        }
        #endregion
    }
}
