using System;
using System.Collections.Generic;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// OfflineLimitedScale is a LimitedScaleTime that scales appropriately if 
    /// the xaxis length is used in meters
    /// </summary>
    class OfflineLimitedScale : LimitedScaleTime
    {
        /// <summary>
        /// Null when the manager is not an offline manager; the length properties then report
        /// time-based with no unit.
        /// </summary>
        OfflineEmbeddedGraphManager embeddedManager;

        /// <summary>
        /// Defaults to the range 0..span.Ticks, relative to the reference.
        /// </summary>
        public OfflineLimitedScale(TimeSpan span, GraphManager manager)
            : base(span, 0, span.Ticks, manager)
        {
            // no Scale.Load has been called => activate default settings
            embeddedManager = manager as OfflineEmbeddedGraphManager;
            bRelative = true;
        }

        public OfflineLimitedScale(TimeSpan span, long xMin, long xMax, GraphManager manager)
            : base(span, xMin, xMax, manager)
        {
            // no Scale.Load has been called => activate default settings
            bRelative = true;
            embeddedManager = manager as OfflineEmbeddedGraphManager;
        }

        protected OfflineLimitedScale(OfflineLimitedScale source) 
            : base(source.spanSoll, source.xMin, source.xMax)
        {
            embeddedManager = source.embeddedManager;
            reference = source.reference;
            bReverse = source.bReverse;
            bRelative = source.bRelative;
            lastPos = source.lastPos;
            spanSoll = source.spanSoll;
            spanIst = source.spanIst;
        }

        public bool LengthBased
        {
            get
            {
                if (embeddedManager == null)
                    return false;
                return embeddedManager.LengthBased;
            }
        }

        public string LengthUnit
        {
            get
            {
                if (embeddedManager == null)
                    return string.Empty;
                return embeddedManager.LengthUnit;
            }
        }

        public override Scale Clone()
        {
            return new OfflineLimitedScale(this);
        }

        /// <summary>
        /// Overrides the CreateDivision method to create appropriate scaleevents if xaxis is length based.
        /// </summary>
        /// <param name="axis">
        /// the axis for which to create divisions
        /// </param>
        /// <param name="pixelRange">
        /// the number of pixels the axis has
        /// </param>
        /// <param name="iStart">
        /// the tickindex of the first scale event
        /// </param>
        /// <param name="tickPercentage">
        /// the percentage of the scale events to draw a big mark
        /// </param>
        public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            // Rounds the span down to a whole number of ticks per pixel. For example, spanSoll
            // 1,000,005 ticks over 100 pixels gives 1,000,000, so the reference moves back by 5
            // ticks to match.
            long newSpanIst = spanSoll.Ticks / pixelRange * pixelRange;
            if (newSpanIst != spanIst.Ticks)
            {
                reference = reference - (spanSoll.Ticks - newSpanIst);
            }

            if (!LengthBased)
            {
                return base.CreateDivisions(axis, pixelRange, out iStart, out tickPercentage);
            }
            else
            {
                return CreateLengthDivisions(axis, pixelRange, out  iStart, out tickPercentage);
            }
        }

        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            return base.FormatValue(value, extraPrecision, forcedPrecision);
        }

        public override string FormatValue(GraphManager manager, long timestamp, double scalePos, int extraPrecision, bool asDelta, int forcedPrecision)
        {
            if (LengthBased)
            {
                // In length mode a "tick" holds length units scaled by 10^7, the same factor as
                // ticks per second. So 25,000,000 shows as 2.5 plus the unit.
                double val = timestamp / (10d * 1000 * 1000);

                var prec = forcedPrecision >= 0 ? forcedPrecision : basePrecision + extraPrecision;
                string formatString = "f" + prec;
                return val.ToString(formatString) + " " + LengthUnit;
            }
            return base.FormatValue(manager, timestamp, scalePos, extraPrecision, asDelta, forcedPrecision);
        }

        /// <summary>
        /// creates scaleevents (divisions) that correspond to values in meters
        /// </summary>
        /// <param name="pixelRange">the number of pixels available for the graph</param>
        /// <param name="iStart">the index in the divisions list of the first division</param>
        /// <param name="tickPercentage">the tickpercentage of the scaleevents</param>
        /// <returns>a list of containing the calculated divisions</returns>
        private Division[] CreateLengthDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            bReverse = axis.Reverse;

            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            List<Division> divisions = new List<Division>();

            tickPercentage = 1;

            ticksPerPixel = spanSoll.Ticks / pixelRange;
            spanIst = new TimeSpan(ticksPerPixel * pixelRange);

            double dX = 1;
            double xStop = YTicks / (10d * 1000 * 1000);
            double xStart = XTicks / (10d * 1000 * 1000);
            // A zero range makes Log10 negative infinity, so the step computation is not
            // meaningful for an empty span.
            double xRange = Math.Abs(xStop - xStart);
            // Splits the visible range into mantissa and exponent. For example, 9856 gives iExp 3
            // and nFirst 9.856, so dX starts at 1000.
            int iExp = (int)Math.Floor(Math.Log10(xRange));
            double nFirst = xRange / Math.Pow(10, iExp);

            dX *= xRange / nFirst; // ensures that the Div-Marks appear at "nice" numbers (10000s instead of 9856)

            int basePrecision = 1 - iExp;

            // Step size follows the mantissa: up to 1.25 gives range/100, below 2.5 gives a
            // quarter step, below 6 gives a half step, otherwise a full power of ten. Precision is
            // adjusted with it and clamped at 0.
            if (nFirst <= 1.25)
            {
                dX *= 0.1d;
            }
            else if (nFirst < 2.5)
            {
                dX *= 0.25d;
                basePrecision += 1;
            }
            else if (nFirst < 6.0)
            {
                dX *= 0.5d;
            }
            else
            {
                basePrecision -= 1;
            }

            if (basePrecision < 0)
                basePrecision = 0;

            int factor = 1;
            int tickCount = 0;
            double value;
            // The first label sits on the first multiple of dX at or after xStart.
            value = dX * Math.Ceiling(xStart / dX);
            tickPercentage = (float)(dX / xRange);

            string unit = string.Empty;
            OfflineXAxis axisX = axis as OfflineXAxis;
            if (axisX != null && LengthBased && axisX.Config.ShowLengthUnit)
            {
                unit = embeddedManager.LengthUnit ?? string.Empty;
            }

            this.basePrecision = basePrecision;
            string formatString = "f" + this.basePrecision;

            int lastY = int.MaxValue;
            while (value <= xStop)
            {
                if (value >= xStart)
                {
                    double yPos = (pixelRange * (value - xStart) / xRange);
                    int y = !bReverse ? ((int)yPos) : ((int)(pixelRange - yPos));
                    // Skips a division that would land on the same pixel as the previous one.
                    if (y != lastY)
                    {
                        lastY = y;
                        // factor is 1, so every division is a labelled major tick.
                        bool bTick = (tickCount % factor) != 0;

                        string text = bTick ? string.Empty : value.ToString(formatString);

                        if (text.Length > 0 && unit.Length > 0)
                            text += unit;

                        divisions.Add(new Division(y, TextFormatter.RemoveZeros(text), bTick));
                    }
                }
                value += dX;
                tickCount++;
            }

            if (dX != 0)
            {
                iStart = (int)Math.Ceiling(xStart / dX);
            }
            else
            {
                iStart = 0;
            }

            return divisions.ToArray();
        }
    }
}
