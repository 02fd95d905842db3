/*
 * Maps timestamps to pixel positions on a horizontal graph axis whose time range can be split into
 * separate XSegment ranges, which come from the axis's segment buffer and are drawn with a fixed
 * pixel gap between them. CreateDivisions must run before the other mapping methods. It caches the
 * axis, derives ticks per pixel from the desired span, rebuilds the ScaleSegment list backward
 * from the reference (the right end of the scale) and emits labelled tick divisions for each
 * segment. GetTimestampAtPixel, GetPixelAtTimestamp and Zoom then read that list. SetReference,
 * Drag and Zoom move the reference or resize the span. SetReference snaps to segment boundaries
 * when the target lies outside a segment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Common;
using System.Linq;

namespace qualelia.View.GraphMan {
    [Serializable]
    internal class SegmentedScaleTime : Scale, IXScale, ITimeScale {
        //convenience, for position gap between segments
        protected static readonly int SegmentGap = 20;
        protected long reference;               // the end of the scale range
        protected TimeSpan spanSoll;               // the desired timespan of the scale
        protected long lastPos;                 //last end of scale position (for live graph)
        /// <summary>
        /// Lower bound applied by the SpanSoll setter and both Zoom overloads; 3000 ticks is 0.3
        /// milliseconds.
        /// </summary>
        static TimeSpan MinimumRange = TimeSpan.FromTicks(3000);

        protected PlrXAxis axis;                    //keep tabs on axis for speedups

        protected TimeSpan spanIst;             //real timespan shown (same as spanSoll except rounding errors
        /// <summary>
        /// Integer quotient spanSoll.Ticks / pixelRange set in CreateDivisions; starts at 1 and
        /// falls back to 1 when the quotient is 0.
        /// </summary>
        protected long ticksPerPixel;
        protected TimeTickCalculator tickCalc;

        //positionable
        public virtual long XTicks
        {
            get
            {
                // Scale segments are appended from the reference backward, so the last one in the
                // list is the earliest and its xBegin is the left edge.
                if (scaleSegments.Count == 0)
                    return reference - spanSoll.Ticks;
                return scaleSegments[scaleSegments.Count-1].xBegin;
            }
        }

        public long YTicks { get { return reference; } }

        public long Reference { get { return reference; } }
        public long LastPosition { get { return lastPos; } }

        public string FormatTime(GraphManager manager, long timestamp, bool asDelta)
        {
            return FormatValue(manager, timestamp, 0, 0, asDelta, -1);
        }

        public virtual string FormatValue(GraphManager manager, long timestamp, double scalePos, int extraPrecision, bool asDelta, int forcedPrecision)
        {
            // Delta values are durations, so only absolute timestamps get the server-to-local
            // conversion.
            if(!asDelta)
                timestamp = ScaleTime.ServerToLocal(manager, timestamp);
            return tickCalc.FormatValue(timestamp, extraPrecision, asDelta, forcedPrecision);
        }

        public DateTime GetReferenceLocalTime(GraphManager manager)
        {
            return new DateTime(ScaleTime.ServerToLocal(manager, reference));
        }

        public void SetReferenceLocalTime(GraphManager manager, DateTime val)
        {
            SetReference(ScaleTime.LocalToServer(manager, val.Ticks));
        }

        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            // Example: BasePrecision 3 plus extraPrecision 5 gives 8, clamped to 6, so 1.5 prints
            // as "1.500000s"; forcedPrecision 2 gives "1.50s".
            int precision = Math.Min(6, forcedPrecision < 0 ? tickCalc.BasePrecision + extraPrecision : forcedPrecision);
            return value.ToString("f" + precision.ToString()) + "s";
        }

        public virtual TimeSpan SpanSoll
        {
            get { return spanSoll; }
            set 
            {
                // Clamped the same way Zoom clamps, so the span never drops below MinimumRange
                // through this setter.
                if (value < MinimumRange)
                    spanSoll = MinimumRange;
                else
                    spanSoll = value;
            }
        }

        public virtual TimeSpan SpanIst { get { return spanIst; } }

        List<ScaleSegment> scaleSegments = new List<ScaleSegment>();

        public override double X { get { return 0; } }
        /// <summary>
        /// The actual span expressed in microseconds.
        /// </summary>
        public override double Y { get { return spanIst.TotalMilliseconds * 1000; } }

        public SegmentedScaleTime(TimeSpan span)
        {
            tickCalc = new TimeTickCalculator();
            // The reference starts at the current system time converted through the host's time
            // synchronizer, and lastPos starts at the same value.
            reference = GraphManViewPlugin.DefaultHost.TimeSynchronizer.SystemToSample(DateTime.Now.Ticks);
            lastPos = reference;
            spanSoll = span;
            ticksPerPixel = 1;
        }

        public override bool Equals(object o)
        {
            SegmentedScaleTime st = o as SegmentedScaleTime;
            // Compares desired span, direction and reference only. Segments and ticksPerPixel do
            // not take part; IsEqualRange below also ignores the reference.
            return st != null && st.spanSoll == spanSoll && st.bReverse == bReverse && st.reference == reference;
        }

        public override bool IsEqualRange(Scale scale)
        {
            SegmentedScaleTime st = scale as SegmentedScaleTime;
            return st != null && st.spanSoll == spanSoll && st.bReverse == bReverse;
        }

        public static bool operator==(SegmentedScaleTime s1, SegmentedScaleTime s2)
        {
            if (ReferenceEquals(s1, s2))
                return true;
            if (((object)s1 == null) || ((object)s2 == null))
                return false;
            return s1.Equals(s2);
        }

        public static bool operator!=(SegmentedScaleTime s1, SegmentedScaleTime s2)
        {
            return !(s1 == s2);
        }

        public override int GetHashCode()
        {
            // The truncating cast keeps the low 32 bits of reference, so objects equal under
            // Equals share a hash.
            return (int)reference;
        }

        public long GetTicksInGap()
        {
            // Gap width in ticks, e.g. 20 pixels at 1000 ticks per pixel gives 20000.
            return SegmentGap * ticksPerPixel;
        }

        /// <summary>
        /// Builds a ScaleSegment that ends at tick end, drawn at pixel pixel. With no segment, or
        /// when the segment has enough ticks before end to fill pixel pixels, it is full and
        /// reaches pixel 0. Otherwise it starts at segment.Begin. Example: 100 ticks per pixel,
        /// pixel 500, end 100000, Begin 80000 gives 200 pixels, which is less than 500. So
        /// pixelBegin is 300, xBegin is 80000 and bFull is false.
        /// </summary>
        protected ScaleSegment CreateScaleSegment(long end, int pixel, XSegment segment, out bool bFull)
        {
            ScaleSegment ss = new ScaleSegment();
            ss.xSegment = segment;
            ss.xEnd = end;
            ss.pixelEnd = pixel;

            if ((segment == null ? axis.PixelRange : ((end - segment.Begin) / (double)ticksPerPixel)) >= pixel || segment == null)         // segment contains full range
            {
                bFull = true;
                ss.pixelBegin = 0;
                // Full case: e.g. end 100000 at pixel 500 with 100 ticks per pixel gives xBegin
                // 50000.
                ss.xBegin = ss.xEnd - pixel * ticksPerPixel;
            }
            else    // segment needs to be continued with previous one
            {
                bFull = false;
                ss.pixelBegin = (int)(pixel - (end - segment.Begin) / ticksPerPixel);
                ss.xBegin = segment.Begin;
            }
            return ss;
        }

        internal List<ScaleSegment> GetScaleSegments()
        {
            // Returns the list instance itself, so callers see every later rebuild.
            return scaleSegments;
        }

        /// <summary>
        /// Needs axis to be set, which CreateDivisions does first. Starts at the segment holding or
        /// preceding the reference and adds scale segments right to left. Each new one ends
        /// SegmentGap pixels left of the previous pixelBegin, until one reaches pixel 0. A
        /// null-segment call is always full, so the loop ends once the buffer runs out.
        /// </summary>
        protected void CreateScaleSegments()
        {
            scaleSegments.Clear();
            bool bFull;
            var segmentBuffer = axis.SegmentBuffer;
            int idx = GetSegmentIndex(reference, segmentBuffer, false);
            if (idx < 0)
            {
                // No usable buffer entry, so a single unsegmented range covers the whole axis.
                scaleSegments.Add(CreateScaleSegment(reference, axis.PixelRange, null, out bFull));
                return;
            }
            var ss = CreateScaleSegment(reference, axis.PixelRange, segmentBuffer[idx], out bFull);
            scaleSegments.Add(ss);
            while (!bFull)
            {
                if (idx > 0)
                {
                    // Arguments are evaluated left to right, so --idx runs first and both
                    // arguments refer to the same earlier segment.
                    ss = CreateScaleSegment(segmentBuffer[--idx].End, ss.pixelBegin - SegmentGap, segmentBuffer[idx], out bFull);
                    scaleSegments.Add(ss);
                }
                else
                {
                    // No earlier buffer segment is left, so the remaining pixels become an
                    // unsegmented range that ends one gap's worth of ticks before the current
                    // xBegin.
                    scaleSegments.Add(CreateScaleSegment(ss.xBegin - ticksPerPixel * SegmentGap, ss.pixelBegin - SegmentGap, null, out bFull));
                }
            }
        }

        /// <summary>
        /// Scans from newest to oldest. Returns the index of the segment containing x, or of the
        /// latest segment ending before x, or the one after it when bAlignNext asks for that and it
        /// exists. Returns 0 when x precedes every segment and -1 for a null or empty buffer.
        /// </summary>
        int GetSegmentIndex(long x, SimpleRingBuffer<XSegment> xSegments, bool bAlignNext)
        {
            if (xSegments == null)
                return -1;
            for (int i = xSegments.Count - 1; i >= 0; --i)
            {
                var segment = xSegments[i];
                if (segment.Contains(x))
                    return i;
                if (x > segment.End)
                {
                    if (bAlignNext && i < xSegments.Count - 1)
                        return i + 1;
                    return i;
                }
            }
            if (xSegments.Count > 0)
                return 0;
            return -1;
        }

        /// <summary>
        /// Inverse of GetPixelAtTimestamp over the current scale segments, checked from the latest
        /// segment toward the earliest. Example, non-reversed: pixelBegin 300, xBegin 80000, 100
        /// ticks per pixel, pixel 350 gives 85000. In reverse mode CreateDivisions has mirrored the
        /// pixel bounds, so every comparison and difference is flipped.
        /// </summary>
        internal long GetTimestampAtPixel(int pixel)
        {
            if (scaleSegments.Count == 0)
                return XTicks;
            if (bReverse)
            {
                for (int i = 0; i < scaleSegments.Count; ++i)
                {
                    var ss = scaleSegments[i];
                    if (pixel <= ss.pixelBegin)
                    {
                        if (pixel < ss.pixelEnd) //pixel in gap after segment, we should be at new segment
                            return ss.xEnd + (ss.pixelEnd - pixel) * ticksPerPixel;
                        //normal case
                        return ss.xBegin + (ss.pixelBegin - pixel) * ticksPerPixel;
                    }
                }
                //pixel to the right of everything
                var last = scaleSegments[scaleSegments.Count - 1];
                // Reached when no segment matched; extrapolates from the earliest segment's start.
                return last.xBegin - (pixel - last.pixelBegin) * ticksPerPixel;
            }
            else
            {
                for (int i = 0; i < scaleSegments.Count; ++i)
                {
                    var ss = scaleSegments[i];
                    if (pixel >= ss.pixelBegin)
                    {
                        if (pixel > ss.pixelEnd) //pixel in gap after segment, we should be at new segment
                            return ss.xEnd + (pixel - ss.pixelEnd) * ticksPerPixel;
                        //normal case
                        return ss.xBegin + (pixel - ss.pixelBegin) * ticksPerPixel;
                    }
                }
                //pixel to the right of everything
                var last = scaleSegments[scaleSegments.Count - 1];
                // Reached when pixel lies before every pixelBegin; extrapolates backward from the
                // earliest segment's start at the same tick rate.
                return last.xBegin - (last.pixelBegin - pixel) * ticksPerPixel;
            }
        }

        /// <summary>
        /// A timestamp later than a segment's end but not inside a later segment lands mid-gap, 10
        /// pixels past pixelEnd in drawing direction. Inside a segment the tick offset is divided
        /// as integers, so 85050 with xBegin 80000, 100 ticks per pixel and pixelBegin 300 gives
        /// 350.
        /// </summary>
        internal double GetPixelAtTimestamp(long timestamp)
        {
            if (scaleSegments.Count == 0)
                return 0;
            int sign = bReverse ? -1 : 1;
            for (int i = 0; i < scaleSegments.Count; ++i)
            {
                var ss = scaleSegments[i];
                if (timestamp > ss.xEnd)    //en of this segment is reached, return pixel part + gap
                    return ss.pixelEnd + sign * (SegmentGap / 2);
                else if (timestamp >= ss.xBegin)    //normal segment, x inside range
                    return ss.pixelBegin + sign * ((timestamp - ss.xBegin) / ticksPerPixel);
            }
            //we are at the end of everything
            return scaleSegments[scaleSegments.Count - 1].pixelBegin - sign * (SegmentGap / 2);
        }

        public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            // The axis must be cached before CreateScaleSegments, which reads its buffer and pixel
            // range.
            this.axis = axis as PlrXAxis;
            bReverse = axis.Reverse;
            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }
            // Example: 60 s (600,000,000 ticks) over 600 pixels gives 1,000,000 ticks per pixel
            // and spanIst of exactly 60 s. Over 700 pixels it gives 857142 ticks per pixel and
            // spanIst of 599,999,400 ticks, slightly short of spanSoll.
            ticksPerPixel = spanSoll.Ticks / pixelRange;
            spanIst = new TimeSpan(ticksPerPixel * pixelRange);
            // A span shorter than the pixel count gives zero ticks per pixel, which would later
            // divide by zero, so ticks per pixel falls back to one and no divisions are produced.
            if (ticksPerPixel == 0)
            {
                ticksPerPixel = 1;
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }
            CreateScaleSegments();
            List<Division> divs = new List<Division>();

            DateTime refDT = new DateTime(ScaleTime.ServerToLocal(axis.Manager, reference));
            // The tick calculator gets the local reference time, the actual span and the axis's
            // date options, and supplies the tick spacing and a rounded start value.
            tickCalc.CalculateTicks(refDT, spanIst, this.axis != null && this.axis.ShowDate, this.axis != null && this.axis.TwoDigitYears);
            TimeSpan tickSpan = tickCalc.Tick;
            DateTime roundVal = tickCalc.Val;

            // Fraction of the span per tick, e.g. 10 s ticks over 60 s gives about 0.167.
            tickPercentage = (double)tickSpan.Ticks / spanIst.Ticks;
            DateTime timeStart;
            try
            {
                // Subtracting past DateTime.MinValue throws, which is caught here.
                timeStart = refDT - spanIst;
            }
            catch (Exception)
            {
                timeStart = DateTime.Now; //something went wrong
            }

            // Any exception during labelling stops the loop; divisions gathered so far are still
            // returned, with iStart 0.
            try
            {
                iStart = (int)(roundVal.Ticks / tickSpan.Ticks);
                foreach (var ss in scaleSegments)
                {
                    long endSegTicks = ScaleTime.ServerToLocal(axis.Manager, ss.xEnd);
                    DateTime endSegDT = new DateTime(endSegTicks);
                    // Rounds the segment's local end down to a tick multiple, e.g. 12:00:37 with
                    // 10 s ticks gives 12:00:30.
                    roundVal = new DateTime(endSegTicks / tickSpan.Ticks * tickSpan.Ticks);
                    timeStart = endSegDT - TimeSpan.FromTicks(ss.xEnd - ss.xBegin);
                    while (roundVal >= timeStart)
                    {
                        roundVal = tickCalc.Round(roundVal);
                        // Pixels counted back from the segment's unmirrored pixelEnd, e.g. 7 s
                        // before the end at 0.1 s per pixel gives pixelEnd minus 70.
                        var pos = (int)(ss.pixelEnd - (endSegDT - roundVal).Ticks / ticksPerPixel);
                        var posReverse = bReverse ? (int)(pixelRange - pos) : pos;
                        string val = roundVal.ToString(tickCalc.TimeFormatStr);
                        if(tickCalc.AddDate)
                            val = roundVal.ToString(tickCalc.TwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d") + " " + val;
                        divs.Add(new Division(posReverse, val));
                        roundVal -= tickSpan;
                    }
                    if (bReverse)
                    {
                        // Mirrored only after the labels for this segment are placed, because pos
                        // above needs the unmirrored pixelEnd.
                        ss.pixelBegin = pixelRange - ss.pixelBegin;
                        ss.pixelEnd = pixelRange - ss.pixelEnd;
                    }
                }
            }
            catch (Exception)
            {
                iStart = 0;//something went wrong
            }
            return divs.ToArray();
        }

        /// <summary>
        /// Returns the whole pixels scrolled, or -axis.PixelRange to signal a jump needing a full
        /// redraw. Without segments the reference moves in whole pixels: a 250-tick move at 100
        /// ticks per pixel moves 2 pixels (200 ticks), while lastPos keeps the exact newRef.
        /// </summary>
        public int SetReference(long newRef)
        {
            if (axis?.SegmentBuffer == null || axis.SegmentBuffer.Count == 0)
            {
                long pixelsMoved = (newRef - reference) / ticksPerPixel;
                reference += pixelsMoved * ticksPerPixel;
                lastPos = newRef;
                return (int)pixelsMoved;
            }
            var segmentBuffer = axis.SegmentBuffer;
            int idx = GetSegmentIndex(newRef, segmentBuffer, false);
            if (idx >= 0)
            {
                var segment = segmentBuffer[idx];
                // The old and new positions share one segment, so a plain pixel scroll applies.
                if (segment.Contains(newRef) && segment.Contains(reference))
                {
                    long pixelsMoved = (newRef - reference) / ticksPerPixel;
                    reference += pixelsMoved * ticksPerPixel;
                    lastPos = newRef;
                    return (int)pixelsMoved;
                }
                else if (!segment.Contains(newRef))
                {
                    // Past the newest segment: a finished segment clamps the target to its end. An
                    // unfinished one falls through to the jump below.
                    if (idx == segmentBuffer.Count - 1)
                    {
                        if (segment.Finished)
                        {
                            newRef = segment.End;
                            lastPos = newRef;
                            if (newRef == reference)
                                return 0;
                            else if (newRef > reference && segment.Contains(reference))
                            {
                                long pixelsMoved = (newRef - reference) / ticksPerPixel;
                                reference += pixelsMoved * ticksPerPixel;
                                return (int)pixelsMoved;
                            }
                        }
                    }
                    else
                    {
                        // The target sits between segments, so it snaps to the next segment's
                        // start when moving later or to the found segment's end when moving
                        // earlier.
                        if (newRef > reference)// scroll right
                        {
                            segment = segmentBuffer[idx + 1];
                            newRef = segment.Begin;
                        }
                        else
                        {
                            newRef = segment.End;
                        }
                    }
                }
            }
            reference = newRef;
            lastPos = newRef;
            // Negative full width marks a jump rather than a scroll.
            return -axis.PixelRange;
        }

        public override bool Drag(int delta, int pixelRange)
        {
            if (bReverse)
                delta *= -1;
            // Example: 60 s span over 600 pixels, delta 30 gives 3 s, subtracted so positive delta
            // moves earlier; a reversed axis flips the sign first.
            long deltaTicks = (delta * spanIst.Ticks) / pixelRange;
            SetReference(reference - deltaTicks);
            return true;
        }

        public override void Zoom(double delta, ZoomPosition position)
        {
            // Each delta unit changes the span by 3%, e.g. delta 1 on 60 s adds 1.8 s and negative
            // deltas shrink it.
            long deltaTicks = (long)(delta * 0.03 * spanSoll.Ticks);
            spanSoll = TimeSpan.FromTicks(spanSoll.Ticks + deltaTicks);
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;
        }

        public override Scale Zoom(double from, double to)
        {
            // From and to are axis fractions, e.g. 0.25 to 0.75 on 60 s gives 30 s. The new
            // reference is the timestamp under the to pixel, taken from the segment list of the
            // last CreateDivisions, so axis must already be set.
            spanSoll = TimeSpan.FromTicks((long)((to - from) * spanSoll.Ticks));
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;
            double pixel = (to * axis.PixelRange);
            reference = GetTimestampAtPixel(bReverse ? (int)(axis.PixelRange - pixel) : (int)pixel);
            lastPos = reference;
            return this;
        }

        public override Scale Clone()
        {
            // Segments, ticksPerPixel and divisions are not copied; they are rebuilt through
            // CreateDivisions when an axis is known.
            SegmentedScaleTime s = new SegmentedScaleTime(spanSoll);
            s.reference = reference;
            s.lastPos = lastPos;
            s.bReverse = bReverse;
            if (axis != null)
            {
                int index;
                double tickPerc;
                s.CreateDivisions(axis, axis.PixelRange, out index, out tickPerc);
            }
            return s;
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            // Only the desired span is written, so a loaded scale takes the current time as its
            // reference.
            XmlHelper.AddElement(xmlOut, "Timespan", spanSoll.Ticks);
        }

        public static SegmentedScaleTime LoadFromXml(XmlNode axisNode)
        {
            // A missing Timespan element gives a null reference here, and non-numeric text makes
            // Int64.Parse throw.
            return new SegmentedScaleTime(TimeSpan.FromTicks(Int64.Parse(axisNode["Timespan"].InnerText)));
        }

    }

    /// <summary>
    /// A tick range closed at both ends that starts empty at startTime. Finished lets SetReference
    /// clamp a target to End.
    /// </summary>
    public class XSegment
    {
        public long Begin;
        public long End;
        public bool Finished;
        public bool ShowGap;

        public XSegment(long startTime)
        {
            End = Begin = startTime;
            Finished = false;
            ShowGap = true;
        }

        public long TimeRange { get { return End - Begin; } }

        public bool Contains(long x)
        {
            // Both ends count, so a segment with Begin equal to End still contains that one tick.
            return x >= Begin && x <= End;
        }
    }
}
