/*
 * Builds length divisions labelled in millimetres while reusing the limits, reference, drag and
 * zoom of LimitedScaleTime. CreateDivisions first cuts the span to a whole number of ticks per
 * pixel and moves the reference down by the dropped remainder, then hands off to
 * CreateLengthDivisions. That step picks a tick step of 0.1, 0.25, 0.5 or 1 times a power of ten
 * and stores basePrecision, which FormatValue later reads. Values are divided by 1000 before being
 * shown in mm.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    internal class GocatorScale : LimitedScaleTime
    {
        public GocatorScale(TimeSpan span, GraphManager manager)
            : base(span, 0, span.Ticks, manager)
        {
            bRelative = true;
        }

        /// <summary>
        /// Uses the base constructor without a manager, then overwrites the reference that
        /// SetLimits set to xMax with the source's view state.
        /// </summary>
        protected GocatorScale(GocatorScale source)
            : base(source.spanSoll, source.xMin, source.xMax)
        {
            this.reference = source.reference;
            this.bReverse = source.bReverse;
            this.bRelative = source.bRelative;
            this.lastPos = source.lastPos;
        }

        public override Scale Clone()
        {
            return new GocatorScale(this);
        }

        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            return base.FormatValue(value, extraPrecision, forcedPrecision);
        }

        public override string FormatValue(GraphManager manager, long timestamp, double scalePos, 
            int extraPrecision, bool asDelta, int forcedPrecision)
        {
            // Only the timestamp is used; it is divided by 1000 and printed with the forced
            // precision or basePrecision plus extraPrecision, so 12500 at one decimal gives "12.5
            // mm".
            long ticks = timestamp;
            double dLength = ticks / 1000.0;
            int nPrecision = (forcedPrecision >= 0) ? forcedPrecision : (basePrecision + extraPrecision);
            return dLength.ToString("f" + nPrecision.ToString()) + " mm";
        }

        public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            // span must be a multiple of pixelRange
            long actualSpan = spanSoll.Ticks / pixelRange * pixelRange;

            // CreateLengthDivisions sets spanIst to this same truncated width, so later layouts
            // with an unchanged span and width leave the reference alone.
            if (actualSpan != spanIst.Ticks)
            {
                // move reference
                reference -= (spanSoll.Ticks - actualSpan);
            }

            return CreateLengthDivisions(axis, pixelRange, out iStart, out tickPercentage);
        }

        private Division[] CreateLengthDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            bReverse = axis.Reverse;

            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            List<Division> list = new List<Division>();
            tickPercentage = 1.0;

            ticksPerPixel = spanSoll.Ticks / pixelRange;
            spanIst = new TimeSpan(ticksPerPixel * pixelRange);

            double nSeconds = 1.0;

            double high = YTicks / 1000.0;
            double low = XTicks / 1000.0;
            double span = Math.Abs(high - low) ;

            // Splits the range into a power of ten and a leading factor in [1, 10): a span of 37
            // gives 10 and 3.7, so the step is 5 with no decimals.
            int nIntervalLog = (int)Math.Floor(Math.Log10(span));
            double nIntervalMember = span / Math.Pow(10, (double)nIntervalLog);

            nSeconds *= span / nIntervalMember;


            int extraPrecision = 1 - nIntervalLog;

            if (nIntervalMember <= 1.25)
            {
                nSeconds *= 0.1;
            }
            else if (nIntervalMember < 2.5)
            {
                nSeconds *= 0.25;
                extraPrecision++;
            }
            else if (nIntervalMember < 6)
            {
                nSeconds *= 0.5;
            }
            else
            {
                extraPrecision--;
            }
            extraPrecision = Math.Max(0, extraPrecision);

            int everyNth = 1;
            int iCounter = 0; // current count (0based, so first division is 0)
            // First multiple of the step at or above low: with low 12.3 and a step of 5, the ticks
            // run 15, 20, and so on up to high.
            double start = nSeconds * Math.Ceiling(low / nSeconds);


            tickPercentage = (float)(nSeconds / span);

            basePrecision = extraPrecision;

            string format = "f" + basePrecision.ToString();
            // Local marker that drops a division landing on the same pixel as the one before it.
            int lastPos = int.MaxValue;

            for (double len = start; len <= high; len += nSeconds, iCounter++)
            {
                if (len >= low)
                {
                    double hpos = pixelRange * (len - low) / span;
                    int nPos = bReverse ? (int)(pixelRange - hpos) : (int)hpos;

                    if (nPos == lastPos)
                        continue;
                    lastPos = nPos;

                    bool bSkip = ((iCounter % everyNth) != 0);
                    string str = bSkip ? string.Empty : len.ToString(format);
                    list.Add(new Division(nPos, TextFormatter.RemoveZeros(str), bSkip));
                }
            }

            // Index of the first step multiple, 3 for low 12.3 and step 5;
            // AxisLayoutInLine.OnLayout counts it down to decide which labels to blank.
            if (nSeconds != 0)
                iStart = (int)Math.Ceiling(low / nSeconds);
            else
                iStart = 0;

            return list.ToArray();
        }
    }
}
