/*
 * Keeps a time scale's visible window inside fixed tick limits xMin..xMax. In relative mode it
 * labels divisions as seconds elapsed since xMin instead of deferring to ScaleTime. The field
 * reference marks the upper end of the window, which reaches back by the span. SetReference, Drag
 * and both Zoom overloads clamp it against the span so the window stays between the limits.
 * CreateDivisions recomputes spanIst and ticksPerPixel from spanSoll and the pixel width and
 * stores basePrecision, which the FormatValue overloads read, so labels use the precision of the
 * last layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using qualelia.View.GraphMan.Extensions;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    [Serializable]
    public class LimitedScaleTime : ScaleTime
    {
        /// <summary>
        /// Tick limits of the scale; every constructor sets them through SetLimits, which also
        /// resets reference to xMax.
        /// </summary>
        protected long xMin = 0;
        protected long xMax;
        /// <summary>
        /// When false, CreateDivisions and both FormatValue overloads fall through to ScaleTime.
        /// </summary>
        protected bool bRelative = false;
        /// <summary>
        /// Number of decimals chosen by the last relative CreateDivisions call.
        /// </summary>
        protected int basePrecision = 0;

        /// <summary>
        /// Clamps before passing on: with xMin 0, xMax 100 and a span of 30 ticks, a request of 10
        /// becomes 30 and 150 becomes 100.
        /// </summary>
        public override int SetReference(long newRef)
        {
            newRef = Math.Max(xMin + SpanSoll.Ticks, Math.Min(xMax, newRef));
            return base.SetReference(newRef);
        }

        public override TimeSpan SpanSoll
        {
            get { return spanSoll; }
            // Setting through the property keeps the actual span equal to the requested one until
            // CreateDivisions truncates spanIst again.
            set { spanSoll = spanIst = value; }
        }

        /// <summary>
        /// Jumps the view to the upper limit and shrinks the span when it would not fit, so a
        /// 50-tick span with limits 0..20 becomes 20 ticks.
        /// </summary>
        public void SetLimits(long xMin, long xMax)
        {
            this.xMin = xMin;
            this.xMax = xMax;
            reference = xMax;

            if (spanSoll.Ticks > xMax - xMin)
                spanSoll = spanIst = TimeSpan.FromTicks(xMax - xMin);
        }

        public bool Relative
        {
            get { return bRelative; }
            set { bRelative = value; }
        }

        #region Constructors
        public LimitedScaleTime(TimeSpan span)
            : this(span, 0, span.Ticks)
        {
        }

        public LimitedScaleTime(TimeSpan span, GraphManager manager)
            : this(span, 0, span.Ticks, manager)
        {
        }

        /// <summary>
        /// Spans are set before SetLimits so its fit check sees the given span; relative mode is
        /// switched on by every constructor.
        /// </summary>
        public LimitedScaleTime(TimeSpan span, long xMin, long xMax)
            : base(span)
        {
            this.spanSoll = this.spanIst = span;
            this.ticksPerPixel = 1;

            SetLimits(xMin, xMax);
            bRelative = true;
        }

        public LimitedScaleTime(TimeSpan span, long xMin, long xMax, GraphManager manager)
            : base(span, manager)
        {
            this.spanSoll = this.spanIst = span;
            this.ticksPerPixel = 1;

            SetLimits(xMin, xMax);
            bRelative = true;
        }
        #endregion

        /// <summary>
        /// Equality covers span, direction, reference and both limits but not bRelative, so a
        /// relative and an absolute scale over the same window compare equal.
        /// </summary>
        public override bool Equals(object o)
        {
            LimitedScaleTime t = o as LimitedScaleTime;
            if (t == null) return false;
            return t.spanSoll == spanSoll
                && t.bReverse == bReverse
                && t.reference == reference
                && t.xMin == xMin && t.xMax == xMax;
        }

        public override bool IsEqualRange(Scale scale)
        {
            LimitedScaleTime t = scale as LimitedScaleTime;
            if (t == null) return false;
            return t.spanSoll == spanSoll
                && t.bReverse == bReverse
                && t.reference == reference
                && t.xMin == xMin && t.xMax == xMax;
        }

        /// <summary>
        /// Reference comparison first, so two nulls compare equal and a single null never reaches
        /// Equals.
        /// </summary>
        public static bool operator ==(LimitedScaleTime s1, LimitedScaleTime s2)
        {
            if ((object)s1 == (object)s2) return true;
            if ((object)s1 == null || (object)s2 == null) return false;
            return s1.Equals(s2);
        }

        public static bool operator !=(LimitedScaleTime s1, LimitedScaleTime s2)
        {
            return !(s1 == s2);
        }

        /// <summary>
        /// Truncating reference to int stays consistent with Equals, because equal scales share the
        /// same reference.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)reference;
        }

        /// <summary>
        /// Walks from the upper end of the window downward, so the array runs from the right edge,
        /// or the left edge when reversed, toward the other side.
        /// </summary>
        public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            if (!bRelative)
                return base.CreateDivisions(axis, pixelRange, out iStart, out tickPercentage);

            bReverse = axis.Reverse;

            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            List<Division> list = new List<Division>();
            // Truncates the span to whole ticks per pixel: 10,000,005 ticks over 1000 pixels gives
            // 10,000 ticks per pixel and a spanIst of 10,000,000.
            ticksPerPixel = spanSoll.Ticks / pixelRange;
            spanIst = new TimeSpan(ticksPerPixel * pixelRange);

            // A span shorter than pixelRange ticks would leave spanIst at zero, and the position
            // formula below divides by it.
            if (ticksPerPixel == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            // Elapsed time from the lower limit to the upper end of the window; labels and tick
            // alignment are measured from xMin.
            TimeSpan relative = TimeSpan.FromTicks(reference - xMin);

            basePrecision = 0;
            TimeSpan start, delta;
            if (spanIst < TimeSpan.FromSeconds(10))
            {
                // Under 10 s this variable holds milliseconds: aiming at about twelve ticks, it is
                // rounded up to a fixed step with matching decimals of seconds, so a 3 s span
                // gives 250 ms steps and two decimals.
                double nSeconds = spanIst.TotalMilliseconds / 12;
                if (nSeconds <= 0.01)
                {
                    nSeconds = 0.01;
                    basePrecision = 6;
                }
                else if (nSeconds <= 0.05)
                {
                    nSeconds = 0.05;
                    basePrecision = 5;
                }
                else if (nSeconds <= 0.1)
                {
                    nSeconds = 0.1;
                    basePrecision = 4;
                }
                else if (nSeconds <= 0.5)
                {
                    nSeconds = 0.5;
                    basePrecision = 4;
                }
                else if (nSeconds <= 1)
                {
                    nSeconds = 1;
                    basePrecision = 3;
                }
                else if (nSeconds <= 5)
                {
                    nSeconds = 5;
                    basePrecision = 3;
                }
                else if (nSeconds <= 10)
                {
                    nSeconds = 10;
                    basePrecision = 2;
                }
                else if (nSeconds <= 50)
                {
                    nSeconds = 50;
                    basePrecision = 2;
                }
                else if (nSeconds <= 100)
                {
                    nSeconds = 100;
                    basePrecision = 1;
                }
                else if (nSeconds <= 250)
                {
                    nSeconds = 250;
                    basePrecision = 2;
                }
                else
                {
                    nSeconds = 500;
                    basePrecision = 1;
                }

                // Whole seconds of the relative time; the step-aligned fraction is added below.
                start = new TimeSpan(relative.Days, relative.Hours, relative.Minutes, relative.Seconds);
                int nMilliseconds = (int)nSeconds;
                if (nMilliseconds >= 1)
                {
                    // For steps of 1 ms or more the milliseconds are rounded down to a multiple of
                    // the step: 1.37 s with a 250 ms step starts at 1.25 s.
                    start = TimeSpan.FromTicks(start.Ticks + (relative.Milliseconds / nMilliseconds * nMilliseconds * TimeSpan.TicksPerMillisecond));
                    delta = TimeSpan.FromMilliseconds(nSeconds);
                }
                else
                {
                    // Steps below 1 ms are handled in microseconds (0.05 ms becomes 50) at 10
                    // ticks per microsecond, and the fractional second is rounded down to a
                    // multiple of that.
                    int nMillisecondsRounded = (int)(nSeconds * 1000);
                    long nTicks = (relative.Ticks - start.Ticks) / 10;
                    start = TimeSpan.FromTicks(start.Ticks + (nTicks / nMillisecondsRounded) * nMillisecondsRounded * 10);
                    delta = TimeSpan.FromTicks((long)(nSeconds * TimeSpan.TicksPerMillisecond));
                }
            }
            else if (spanIst < TimeSpan.FromMinutes(6))
            {
                // Integer division by twelve, then rounded up to 1, 5, 10 or 30 s; a two-minute
                // span gives 10, so ticks align to multiples of 10 s.
                int nSeconds = (int)spanIst.TotalSeconds / 12;
                if (nSeconds <= 1)
                    nSeconds = 1;
                else if (nSeconds <= 5)
                    nSeconds = 5;
                else if (nSeconds <= 10)
                    nSeconds = 10;
                else
                    nSeconds = 30;

                start = new TimeSpan(relative.Days, relative.Hours, relative.Minutes, (relative.Seconds / nSeconds) * nSeconds);
                delta = TimeSpan.FromSeconds(nSeconds);
            }
            else if (spanIst < TimeSpan.FromHours(6))
            {
                int nMinutes = (int)spanIst.TotalMinutes / 12;
                if (nMinutes <= 1)
                    nMinutes = 1;
                else if (nMinutes <= 5)
                    nMinutes = 5;
                else if (nMinutes <= 10)
                    nMinutes = 10;
                else
                    nMinutes = 30;

                start = new TimeSpan(relative.Days, relative.Hours, relative.Minutes / nMinutes * nMinutes, 0);
                delta = TimeSpan.FromMinutes(nMinutes);
            }
            else if (spanIst < TimeSpan.FromDays(6))
            {
                int nHours = (int)spanIst.TotalHours / 12;
                if (nHours <= 1)
                    nHours = 1;
                else if (nHours <= 2)
                    nHours = 2;
                else if (nHours <= 4)
                    nHours = 4;
                else
                    nHours = 12;

                start = new TimeSpan(relative.Days, relative.Hours / nHours * nHours, 0, 0);
                delta = TimeSpan.FromHours(nHours);
            }
            else
            {
                int nDays = (int)spanIst.TotalDays / 12;
                if (nDays <= 1)
                    nDays = 1;
                else if (nDays <= 2)
                    nDays = 2;
                else if (nDays <= 4)
                    nDays = 4;
                else if (nDays <= 7)
                    nDays = 7;
                else
                    nDays = 14;

                // Day steps are aligned to multiples counted from xMin, because relative starts
                // there.
                start = new TimeSpan(relative.Days / nDays * nDays, 0, 0, 0);
                delta = TimeSpan.FromDays(nDays);
            }

            // Share of the window one step covers, for example 10 s over 120 s gives about 0.083.
            tickPercentage = (double)delta.Ticks / spanIst.Ticks;
            TimeSpan end;
            try
            {
                // Lower end of the window; TimeSpan subtraction throws on overflow, and falling
                // back to relative then leaves at most one tick.
                end = relative - spanSoll; // hopefully this won't overload
            }
            catch(Exception)
            {
                end = relative;
            }
            CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            while (start >= end)
            {
                int nPos;
                // Not reversed, a tick at relative lands on pixelRange and one a full spanIst
                // earlier lands on 0; reversed flips this. The product is formed in long before
                // dividing.
                if (bReverse)
                    nPos = (int)(pixelRange * (relative - start).Ticks / spanIst.Ticks);
                else
                    nPos = (int)(pixelRange - pixelRange * (relative - start).Ticks / spanIst.Ticks);
                // Labels show seconds since xMin with basePrecision decimals in the current
                // culture, without a unit.
                list.Add(new Division(nPos, start.TotalSeconds.ToString("f" + basePrecision.ToString(), culture)));
                start = start - delta;
            }

            // iStart is the first tick's index inside the next unit, picked by the smallest
            // nonzero component of delta; each quotient is integer division, so a 10 s step at 37
            // s gives 3.
            if (delta.Ticks < 10000)
                iStart = (int)Math.Ceiling((double)((relative.Ticks - (relative.Ticks / 10000 * 10000)) / delta.Ticks));
            else if (delta.Milliseconds != 0)
                iStart = (int)Math.Ceiling((double)(relative.Milliseconds / delta.Milliseconds));
            else if (delta.Seconds != 0)
                iStart = (int)Math.Ceiling((double)(relative.Seconds / delta.Seconds));
            else if (delta.Minutes != 0)
                iStart = (int)Math.Ceiling((double)(relative.Minutes / delta.Minutes));
            else if (delta.Hours != 0)
                iStart = (int)Math.Ceiling((double)(relative.Hours / delta.Hours));
            else if (delta.Days != 0)
                iStart = (int)Math.Ceiling((double)(relative.Days / delta.Days));
            else
                iStart = 0;

            return list.ToArray();
        }

        /// <summary>
        /// Converts a pixel delta to ticks through spanIst and moves the window; returns false when
        /// the clamp leaves reference unchanged, as at a limit.
        /// </summary>
        public override bool Drag(int delta, int pixelRange)
        {
            if (bReverse)
                delta *= -1;

            // With 500 pixels over 50,000,000 ticks, a 50-pixel drag shifts 5,000,000 ticks;
            // dragging toward higher pixels lowers reference.
            long ticks = delta * spanIst.Ticks / pixelRange;
            long xNew = Math.Max(xMin + spanIst.Ticks, Math.Min(xMax, this.reference - ticks));
            if (xNew == reference)
                return false;

            this.reference = xNew;
            this.lastPos = this.reference;
            return true;
        }

        /// <summary>
        /// Each unit of delta changes the span by 3 percent: delta 1 on 10 s gives 10.3 s, capped
        /// at the limit range and raised to MinimumRange.
        /// </summary>
        public override void Zoom(double delta, ZoomPosition position)
        {
            TimeSpan old = spanSoll;

            long add = (long)(delta * 0.03 * spanSoll.Ticks);
            spanSoll = TimeSpan.FromTicks(Math.Min(spanSoll.Ticks + add, xMax - xMin));
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;

            // Right keeps the lower end of the window (reference minus span) in place and Center
            // keeps its middle; any other position keeps reference, the upper end.
            switch (position)
            {
                case ZoomPosition.Right:
                    this.reference += spanSoll.Ticks - old.Ticks;
                    break;
                case ZoomPosition.Center:
                    this.reference -= (old.Ticks - spanSoll.Ticks) / 2;
                    break;
            }

            // This clamp can shift the window, so the kept edge is not held near the limits.
            if (this.reference < xMin + spanSoll.Ticks)
                this.reference = xMin + spanSoll.Ticks;
            else if (this.reference > xMax)
                this.reference = xMax;

            this.lastPos = this.reference;
            return;
        }

        /// <summary>
        /// from and to are fractions of the current window; the field spanSoll is assigned
        /// directly, so spanIst still holds the old width when the new reference is computed.
        /// </summary>
        public override Scale Zoom(double from, double to)
        {
            spanSoll = TimeSpan.FromTicks(Math.Min((long)((to - from) * spanSoll.Ticks), xMax - xMin));
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;

            // The new upper end sits at fraction to of the old actual span past XTicks.
            reference = XTicks + (long)(to * spanIst.Ticks);

            if (reference < xMin + spanSoll.Ticks)
                reference = xMin + spanSoll.Ticks;
            else if (reference > xMax)
                reference = xMax;

            lastPos = this.reference;

            // Returns this same instance, changed in place.
            return this;
        }

        /// <summary>
        /// Goes through the constructor without a manager, then takes over the view state that
        /// SetLimits resets.
        /// </summary>
        public override Scale Clone()
        {
            return new LimitedScaleTime(spanSoll, xMin, xMax) {
                    reference = this.reference,
                    bReverse = this.bReverse,
                    bRelative = this.bRelative,
                    lastPos = this.lastPos,
                };
        }

        public override string FormatValue(GraphManager manager, long timestamp,
            double scalePos, int extraPrecision, bool asDelta, int forcedPrecision)
        {
            if (!bRelative)
                return base.FormatValue(manager, timestamp, scalePos, extraPrecision, asDelta, forcedPrecision);

            // Precision is capped at six decimals; asDelta treats the timestamp as a duration,
            // otherwise it is offset from xMin, so xMin plus 12,500,000 ticks at two decimals
            // gives 1.25.
            int nPrecision = Math.Min(6, (forcedPrecision >= 0) ? forcedPrecision : (basePrecision + extraPrecision));
            return TimeSpan.FromTicks(asDelta ? timestamp : timestamp - xMin).TotalSeconds.ToString("f" + nPrecision.ToString());
        }

        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            if (!bRelative)
                return base.FormatValue(value, extraPrecision, forcedPrecision);

            int nPrecision = Math.Min(6, (forcedPrecision >= 0) ? forcedPrecision : (basePrecision + extraPrecision));
            return value.ToString("f" + nPrecision.ToString()) + " s";
        }

        #region Xml
        /// <summary>
        /// Only the relative flag is written here.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Relative", bRelative);
        }

        /// <summary>
        /// Reads the span in ticks from the node's Timespan element and defaults Relative to true;
        /// the limits then run from 0 to that span.
        /// </summary>
        public static LimitedScaleTime LoadFromXml(XmlNode axisNode, GraphManager manager)
        {
            var result = new LimitedScaleTime(TimeSpan.FromTicks(long.Parse(axisNode["Timespan"].InnerText)), manager);
            result.Relative = XmlHelper.LoadElementBool(axisNode, "Relative", true);
            return result;
        }
        #endregion
    }
}
