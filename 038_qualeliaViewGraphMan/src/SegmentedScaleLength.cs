/*
 * Maps a horizontal axis of length values onto recorded data, where length grows over time in runs
 * held as XLengthSegment entries in the axis's segment buffer. The right edge of the view is
 * pinned to a timestamp (reference) and a length (refLength), and the view shows spanSoll length
 * units to the left of that edge. CreateDivisions derives the length per pixel, rebuilds the scale
 * segments by walking the buffer backward from the reference, and places tick labels. The pixel
 * lookups, Drag and range Zoom all rely on the segments and pixel positions that CreateDivisions
 * leaves behind. Drag, Zoom and SetReference move the reference and span, and the next
 * CreateDivisions call lays the view out again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View;
using qualelia.View.GraphMan;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    [Serializable]
    internal class SegmentedScaleLength : Scale, IXScale
    {
        /// <summary>
        /// Width in pixels of the break between data segments that show a gap; the filler segment
        /// placed before the oldest data also reuses it as a number of seconds.
        /// </summary>
        public static readonly int SegmentGap = 20;

        /// <summary>
        /// Timestamp at the right edge of the view, where the first scale segment ends.
        /// </summary>
        protected long reference;
        /// <summary>
        /// Set by UpdateLastPosition and reset to the reference after each Drag or range Zoom.
        /// </summary>
        protected long lastPos;
        /// <summary>
        /// Length value at the right edge, paired with reference.
        /// </summary>
        protected double refLength;

        /// <summary>
        /// Visible length span; CreateDivisions divides it over the pixel range.
        /// </summary>
        protected double spanSoll;
        protected PlrLengthAxis axis;
        /// <summary>
        /// Length units per pixel, set to spanSoll / pixelRange by CreateDivisions; it stays 1
        /// until then, so pixel shifts computed earlier use that value.
        /// </summary>
        protected double lengthPerPixel;

        /// <summary>
        /// Decimal places chosen for tick labels, reused by FormatValue.
        /// </summary>
        protected int basePrecision;

        private static float MinimumRange = 0.1f;


        /// <summary>
        /// Timestamp at the left edge: the start of the leftmost scale segment, or, before any
        /// segments exist, the reference minus spanSoll taken as seconds.
        /// </summary>
        public virtual long XTicks
        {
            get
            {
                if (scaleSegments.Count == 0)
                    return reference - (long)(spanSoll * TimeSpan.TicksPerSecond);
                else
                    return scaleSegments[scaleSegments.Count - 1].xBegin;
            }
        }

        public long YTicks
        {
            get { return reference; }
        }

        public long Reference
        {
            get { return reference; }
        }

        public double ReferenceLength
        {
            get { return refLength; }
            set { refLength = value; }
        }

        public double SpanSoll
        {
            get { return spanSoll; }
            set
            {
                // A value of 0.05, for example, becomes 0.1.
                if (value < MinimumRange)
                    spanSoll = MinimumRange;
                else
                    spanSoll = value;
            }
        }

        /// <summary>
        /// Length at the left edge, taken from the leftmost (last) scale segment; 0 before any
        /// segments exist.
        /// </summary>
        public override double X
        {
            get
            {
                if (scaleSegments.Count == 0)
                    return 0;
                return ((LengthScaleSegment) scaleSegments[scaleSegments.Count - 1]).lengthBegin;
            }
        }

        public override double Y
        {
            get { return refLength; }
        }

        public long LastPosition
        {
            get { return lastPos; }
        }

        /// <summary>
        /// Ordered from the right edge leftward: index 0 ends at the reference, and the last entry
        /// reaches pixel 0.
        /// </summary>
        private List<ScaleSegment> scaleSegments = new List<ScaleSegment>();
        /// <summary>
        /// Stays empty until CreateDivisions runs; while it is empty, FormatValue falls back to the
        /// base class.
        /// </summary>
        protected string baseFormatString = string.Empty;

        /// <summary>
        /// Starts with the right edge at the current time, converted to sample time by the host's
        /// time synchronizer, and sets both the span and the reference length to span.
        /// </summary>
        public SegmentedScaleLength(double span)
        {
            reference = ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SystemToSample(DateTime.Now.Ticks);
            lastPos = reference;
            refLength = span;
            spanSoll = span;
            lengthPerPixel = 1;
        }

        /// <summary>
        /// Scales are equal when span, direction, reference timestamp and reference length all
        /// match.
        /// </summary>
        public override bool Equals(object o)
        {
            SegmentedScaleLength other = o as SegmentedScaleLength;
            if (other == null)
                return false;
            return
                other.spanSoll == spanSoll && other.bReverse == bReverse &&
                other.reference == reference && other.refLength == refLength;
        }

        /// <summary>
        /// Unlike Equals, this compares only span and direction, so scales scrolled to different
        /// positions still count as the same range.
        /// </summary>
        public override bool IsEqualRange(Scale scale)
        {
            SegmentedScaleLength scaleLength = scale as SegmentedScaleLength;
            return scaleLength != null && scaleLength.spanSoll == spanSoll && scaleLength.bReverse == bReverse;
        }

        public static bool operator ==(SegmentedScaleLength s1, SegmentedScaleLength s2)
        {
            if (ReferenceEquals(s1, s2))
                return true;
            if (ReferenceEquals(s1, null) || ReferenceEquals(s2, null))
                return false;
            return s1.Equals(s2);
        }

        public static bool operator !=(SegmentedScaleLength s1, SegmentedScaleLength s2)
        {
            return !(s1 == s2);
        }

        /// <summary>
        /// Equal scales share the same reference, so hashing its truncated value stays consistent
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)reference;
        }


        /// <summary>
        /// Length covered by the gap between data segments at the current scale, e.g. 20 pixels at
        /// 0.5 per pixel gives 10.
        /// </summary>
        public double GetLengthInGap()
        {
            return SegmentGap * lengthPerPixel;
        }


        /// <summary>
        /// Builds one scale segment whose right edge sits at pixel with length endLength, and sets
        /// bFull when it reaches pixel 0. The data segment's extent from BeginVal to endLength is
        /// converted to pixels; if that extent passes pixel 0, the segment is cut at pixel 0,
        /// otherwise it starts where the data starts. Example at 0.2 per pixel, pixel 500 and
        /// endLength 150: BeginVal 110 gives 200 pixels, so pixelBegin is 300 and lengthBegin is
        /// 110; BeginVal 10 gives 700 pixels, so the segment is full with lengthBegin 150 - 100 =
        /// 50.
        /// </summary>
        protected LengthScaleSegment CreateScaleSegment(long end, double endLength, int pixel, XLengthSegment segment,
            out bool bFull)
        {
            LengthScaleSegment seg = new LengthScaleSegment();
            seg.xEnd = end;
            seg.lengthEnd = endLength;
            seg.pixelEnd = pixel;

            // Without a data segment the whole pixel range is assumed, so a filler segment is full
            // whenever pixel is within the range.
            double length = segment == null ? axis.PixelRange : (endLength - segment.BeginVal)/lengthPerPixel;

            if (length >= pixel || length < 0)
            {
                bFull = true;
                //all is contained in this segment
                seg.pixelBegin = 0;
                seg.lengthBegin = seg.lengthEnd - pixel*lengthPerPixel;
                if (segment == null)
                {
                    // With no data to look up, the start time is the end minus spanSoll taken as
                    // seconds.
                    seg.xBegin = end - (long)(spanSoll * TimeSpan.TicksPerSecond);
                }
                else
                {
                    seg.xBegin = GetEstimatedTimestampForLength(seg.lengthBegin, segment);
                }
            }
            else
            {
                bFull = false;
                seg.pixelBegin = (int) (pixel - (endLength - segment.BeginVal)/lengthPerPixel);
                seg.lengthBegin = segment.BeginVal;
                seg.xBegin = segment.Begin;
            }
            seg.xSegment = segment;
            return seg;
        }


        internal List<ScaleSegment> GetScaleSegments()
        {
            return scaleSegments;
        }

        /// <summary>
        /// Rebuilds scaleSegments from the right edge leftward. The first segment ends at the
        /// reference on the last pixel. Each earlier data segment in the buffer then ends
        /// SegmentGap pixels left of the previous segment's start if it shows a gap, or one pixel
        /// left otherwise. The loop stops once a segment reaches pixel 0.
        /// </summary>
        protected void CreateScaleSegments()
        {
            scaleSegments.Clear();

            if (axis.PixelRange <= 0)
                return;

            bool bFull;
            SimpleRingBuffer<XSegment> buffer = axis.SegmentBuffer;

            int iSegment = GetSegmentIndex(reference, buffer, false);

            // The reference lies before all data, or there is no buffer, so one filler segment
            // spans the whole range.
            if (iSegment < 0)
            {
                scaleSegments.Add(CreateScaleSegment(reference, refLength, axis.PixelRange, null, out bFull));
                return;
            }
            LengthScaleSegment seg = CreateScaleSegment(reference, refLength, axis.PixelRange,
                buffer[iSegment] as XLengthSegment, out bFull);
            scaleSegments.Add(seg);

            while (!bFull)
            {
                if (iSegment > 0)
                {
                    XLengthSegment xSeg = buffer[--iSegment] as XLengthSegment;
                    seg = CreateScaleSegment(xSeg.End, xSeg.EndVal, xSeg.ShowGap ? seg.pixelBegin - SegmentGap : seg.pixelBegin - 1,
                        xSeg, out bFull);
                    scaleSegments.Add(seg);
                }
                else
                {
                    // The buffer is exhausted, so a filler without data goes one gap further left,
                    // SegmentGap seconds and a gap's worth of length earlier; a filler is always
                    // full here, which ends the loop.
                    scaleSegments.Add(CreateScaleSegment(seg.xBegin - TimeSpan.TicksPerSecond * SegmentGap,
                        seg.lengthBegin - lengthPerPixel * SegmentGap, seg.pixelBegin - SegmentGap, null, out bFull));
                }
            }
        }

        /// <summary>
        /// Searches from the newest segment backward. It returns the index of the segment
        /// containing x, or of the newest one ending before x; when bAlignNext is set and a later
        /// segment exists, it returns that later index instead. Returns -1 when x precedes all
        /// segments or there is no buffer.
        /// </summary>
        private int GetSegmentIndex(long x, SimpleRingBuffer<XSegment> xSegments, bool bAlignNext)
        {
            if (xSegments == null)
                return -1;
            for (int i = xSegments.Count - 1; i >= 0; i--)
            {
                XSegment seg = xSegments[i];
                if (seg.Contains(x))
                    return i;
                if (x > seg.End)
                {
                    if (bAlignNext && i < xSegments.Count - 1)
                        return i + 1;
                    else
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads the length channel between the two timestamps and returns the timestamp of an
        /// exact match, or of the last point still below the length, so it expects length to rise
        /// along the data. Falls back to xBegin for an empty range or when no data or iterator is
        /// available.
        /// </summary>
        private long InternalGetExactTimestampForLength(double length, long xBegin, long xEnd)
        {
            if (xBegin == xEnd)
                return xBegin;

            long x = xBegin;
            IChannelData data = axis.GetLengthData();
            if (data == null)
                return x;

            TimeRange range = new TimeRange(xBegin, xEnd);
            IChannelDataIterator iter = data.Read(ref range);
            if (iter == null)
                return x;
            // Exact matches are therefore found only at float precision.
            float lengthFlt = (float) length;
            while (!iter.IsEob())
            {
                if (iter.CurrentDouble > lengthFlt)
                    return x;
                if (iter.CurrentDouble == lengthFlt)
                    return iter.CurrentX;
                x = iter.CurrentX;
                iter.NextPoint();
            }
            return x;
        }

        /// <summary>
        /// Timestamps holds one entry per whole length unit from BeginVal, so the integer part of
        /// the offset picks the pair of timestamps to search between; e.g. BeginVal 110 and length
        /// 113.6 search from Timestamps[3] to Timestamps[4]. Lengths before the data return the
        /// scale segment's start, lengths beyond it return its end, and fillers search their whole
        /// time range.
        /// </summary>
        internal long GetExactTimestampForLength(double length, LengthScaleSegment segment)
        {
            if (segment.xSegment == null)
                return InternalGetExactTimestampForLength(length, segment.xBegin, segment.xEnd);
            List<long> xTimestamps = segment.lengthSegment.Timestamps;
            int index = (int) (length - segment.lengthSegment.BeginVal);
            if (index < 0)
                return segment.xBegin;
            if (index < xTimestamps.Count)
            {
                if (index < xTimestamps.Count - 1)
                    return InternalGetExactTimestampForLength(length, xTimestamps[index], xTimestamps[index + 1]);
                else
                    return xTimestamps[index];
            }
            return segment.xEnd;
        }

        /// <summary>
        /// Uses the same whole-unit index as GetExactTimestampForLength, but returns the stored
        /// timestamp without reading channel data, clamped to the data segment's begin and end.
        /// </summary>
        internal long GetEstimatedTimestampForLength(double length, XLengthSegment segment)
        {
            List<long> xTimestamps = segment.Timestamps;
            int index = (int)(length - segment.BeginVal);
            if (index < 0)
                return segment.Begin;
            if (index < xTimestamps.Count)
                return xTimestamps[index];
            return segment.End;
        }


        /// <summary>
        /// Finds the length and timestamp shown at a pixel using the first segment, from the right
        /// edge leftward, that begins at or left of it. A pixel in the gap to the right of that
        /// segment reports the segment's end. Otherwise the length is interpolated from the segment
        /// start and the timestamp is looked up exactly. CreateDivisions has mirrored the pixels in
        /// reverse mode, so the comparisons flip. Returns false with the leftmost start when no
        /// segment matches.
        /// </summary>
        internal bool GetLengthAndTimestampAt(int pixel, out double l, out long x)
        {
            if (bReverse)
            {
                for (int i = 0; i < scaleSegments.Count; i++)
                {
                    LengthScaleSegment seg = (LengthScaleSegment) scaleSegments[i];
                    if (pixel <= seg.pixelBegin) //first pixel !
                    {
                        if (pixel < seg.pixelEnd)
                        {
                            l = seg.lengthEnd;
                            x = seg.xEnd;
                            return true;
                        }
                        l = seg.lengthBegin + (seg.pixelBegin - pixel)*lengthPerPixel;
                        x = GetExactTimestampForLength(l, seg);
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < scaleSegments.Count; i++)
                {
                    LengthScaleSegment seg = (LengthScaleSegment) scaleSegments[i];
                    if (pixel >= seg.pixelBegin)
                    {
                        if (pixel > seg.pixelEnd)
                        {
                            l = seg.lengthEnd;
                            x = seg.xEnd;
                            return true;
                        }
                        // For example, pixelBegin 300 and pixel 350 at 0.2 per pixel add 10 to
                        // lengthBegin.
                        l = seg.lengthBegin + (pixel - seg.pixelBegin)*lengthPerPixel;
                        x = GetExactTimestampForLength(l, seg);
                        return true;
                    }
                }
            }

            l = ((LengthScaleSegment)scaleSegments[scaleSegments.Count - 1]).lengthBegin;
            x = scaleSegments[scaleSegments.Count - 1].xBegin;
            return false;
        }

        /// <summary>
        /// Same pixel lookup as GetLengthAndTimestampAt, but x is the start of the data segment
        /// under the pixel, or the scale segment's start for a filler, so no channel data is read.
        /// </summary>
        internal bool GetLengthAndSegmentBeginAt(int pixel, out double l, out long x)
        {
            if (bReverse)
            {
                for (int i = 0; i < scaleSegments.Count; i++)
                {
                    LengthScaleSegment seg = (LengthScaleSegment)scaleSegments[i];
                    if (pixel <= seg.pixelBegin) //first pixel !
                    {
                        if (pixel < seg.pixelEnd)
                        {
                            l = seg.lengthEnd;
                            x = seg.lengthSegment != null ? seg.lengthSegment.Begin : seg.xBegin;
                            return true;
                        }
                        l = seg.lengthBegin + (seg.pixelBegin - pixel) * lengthPerPixel;
                        x = seg.lengthSegment != null ? seg.lengthSegment.Begin : seg.xBegin;
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < scaleSegments.Count; i++)
                {
                    LengthScaleSegment seg = (LengthScaleSegment)scaleSegments[i];
                    if (pixel >= seg.pixelBegin)
                    {
                        if (pixel > seg.pixelEnd)
                        {
                            l = seg.lengthEnd;
                            x = (seg.lengthSegment != null ? seg.lengthSegment.Begin : seg.xBegin);
                            return true;
                        }
                        l = seg.lengthBegin + (pixel - seg.pixelBegin) * lengthPerPixel;
                        x = (seg.lengthSegment != null ? seg.lengthSegment.Begin : seg.xBegin);
                        return true;
                    }
                }
            }

            l = ((LengthScaleSegment)scaleSegments[scaleSegments.Count - 1]).lengthBegin;
            x = scaleSegments[scaleSegments.Count - 1].xBegin;
            return false;
        }


        /// <summary>
        /// Records the axis and direction, sets the length per pixel, rebuilds the scale segments
        /// and adds one division per tick inside each segment. A zero pixel range returns no
        /// divisions and leaves the segments and length per pixel unchanged.
        /// </summary>
        public override Scale.Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart,
            out double tickPercentage)
        {
            this.axis = axis as PlrLengthAxis;
            bReverse = axis.Reverse;
            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Scale.Division[0];
            }

            lengthPerPixel = spanSoll / pixelRange;

            CreateScaleSegments();

            List<Scale.Division> divs = new List<Scale.Division>();
            //calculate range of divitions
            double tick = 1;
            double range = spanSoll;
            // normRange is the span scaled into [1, 10), and tick starts at that decade's power of
            // ten. E.g. span 30 gives precPower 1, normRange 3, tick 10 * 0.5 = 5 and precision 0;
            // span 2 gives tick 0.25 and precision 2.
            int precPower = (int) Math.Floor(Math.Log10(range));
            double normRange = range/Math.Pow(10, precPower);
            tick *= range/normRange;

            int precision = 1 - precPower;
            if (normRange <= 1.25)
                tick *= 0.1;
            else if (normRange < 2.5)
            {
                tick *= 0.25;
                precision++;
            }
            else if (normRange < 6)
                tick *= 0.5;
            else
                precision--;

            // Large spans give a negative precision, which is raised to 0 decimals.
            precision = Math.Max(0, precision);

            tickPercentage = tick/range;
            basePrecision = precision;
            // The doubled braces survive the first Format, so a precision of 2 yields a pattern
            // like {0:f2} followed by the axis's length unit.
            baseFormatString = "{{0:f{0}}} " + this.axis.Config.LengthUnit;

            string format = string.Format(baseFormatString, precision);
            foreach (LengthScaleSegment seg in scaleSegments)
            {
                double maxLength = seg.lengthEnd;
                // Starts at the largest tick multiple not above the segment's end and steps down
                // to its start; e.g. end 37.3 with tick 5 gives 35, 30 and so on.
                double val = tick*Math.Floor(seg.lengthEnd/tick);

                while (val >= seg.lengthBegin)
                {
                    // The pixel is measured back from the segment's right edge and mirrored to
                    // pixelRange - pix in reverse mode.
                    double pix = (int) (seg.pixelEnd - (maxLength - val)/lengthPerPixel);
                    int pos = bReverse ? (int) (pixelRange - pix) : (int) pix;
                    string label = string.Format(format, val);
                    divs.Add(new Scale.Division(pos, Utility.TextFormatter.RemoveZeros(label)));
                    val -= tick;
                }

                // Segment pixels are mirrored only after their divisions are placed, and the
                // reverse branches of the pixel lookups depend on this.
                if (bReverse)
                {
                    seg.pixelBegin = pixelRange - seg.pixelBegin;
                    seg.pixelEnd = pixelRange - seg.pixelEnd;
                }
            }

            // Index of the first tick at or above the reference length.
            if (tick != 0)
                iStart = (int)Math.Ceiling(refLength / tick);
            else iStart = 0;

            return divs.ToArray();
        }


        /// <summary>
        /// Moves the right edge to newRef with length newRefLength and returns how many pixels the
        /// view shifted, or the negated pixel range when the view is placed anew. Within one data
        /// segment the change is truncated to whole pixels, so refLength stays on the pixel grid:
        /// at 0.2 per pixel, refLength 100 and newRefLength 100.5 give 2 pixels and refLength
        /// 100.4. A newRef in the gap before a later segment jumps to that segment's start when
        /// moving forward, or back to the earlier segment's end otherwise.
        /// </summary>
        public int SetReference(PlrLengthAxis axis, long newRef, double newRefLength)
        {
            this.axis = axis;
            SimpleRingBuffer<XSegment> segmentBuffer = axis.SegmentBuffer;

            int iSegment = GetSegmentIndex(newRef, segmentBuffer, false);

            if (iSegment >= 0)
            {
                XLengthSegment end = (XLengthSegment) segmentBuffer[iSegment];
                if (end.Contains(newRef) && end.Contains(reference))
                {
                    int iPix = (int) ((newRefLength - refLength)/lengthPerPixel);
                    refLength += iPix*lengthPerPixel;
                    reference = newRef;
                    return iPix;
                }

                if (!end.Contains(newRef))
                {
                    //not contained
                    if (iSegment == segmentBuffer.Count - 1) //last segment
                    {
                        // A newRef past a finished last segment is clamped to that segment's end.
                        if (end.Finished)
                        {
                            newRef = end.End;
                            newRefLength = end.EndVal;
                            // Already at the clamped end, so nothing moves.
                            if (newRefLength == refLength)
                                return 0;
                            if (newRefLength > refLength && end.Contains(reference))
                            {
                                int iPix = (int)((newRefLength - refLength) / lengthPerPixel);
                                refLength += iPix * lengthPerPixel;
                                reference = newRef;
                                return iPix;
                            }
                        }
                    }
                    else if (newRef > reference)
                    {
                        end = (XLengthSegment) segmentBuffer[iSegment + 1];
                        newRef = end.Begin;
                        newRefLength = end.BeginVal;
                    }
                    else
                    {
                        newRef = end.End;
                        newRefLength = end.EndVal;
                    }
                }
            }

            reference = newRef;
            refLength = newRefLength;
            return -axis.PixelRange;
        }

        /// <summary>
        /// Changes only the right-edge timestamp and the first segment's end, without rebuilding
        /// segments or divisions.
        /// </summary>
        public void UpdateTimeReference(long newRef)
        {
            reference = newRef;
            if (scaleSegments.Count > 0)
                scaleSegments[0].xEnd = newRef;
        }

        public void UpdateLastPosition(long lastPos)
        {
            this.lastPos = lastPos;
        }

        /// <summary>
        /// Scrolls by delta pixels, with the sign flipped in reverse mode. A positive length moves
        /// back: the point shown delta pixels from the right edge becomes the new reference.
        /// Otherwise the reference length grows by the dragged length, and its timestamp is
        /// estimated in the current data segment or, past its end, in later ones. Every path resets
        /// lastPos to the new reference and returns true.
        /// </summary>
        public override bool Drag(int delta, int pixelRange)
        {
            if (bReverse)
                delta *= -1;
            // For example, 50 pixels out of 500 with span 20 is 2 length units.
            double l = delta*spanSoll/pixelRange;

            long x;
            double r;

            if (l > 0)
            {
                GetLengthAndTimestampAt(bReverse ? delta : pixelRange - delta, out r, out x);
                SetReference(axis, x, r);
                lastPos = reference;
                return true;
            }


            int iSegment = GetSegmentIndex(reference, axis.SegmentBuffer, false);

            // The reference is outside all data, so only the length moves.
            if (iSegment < 0)
            {
                SetReference(axis, reference, refLength - l);
                lastPos = reference;
                return true;
            }

            XLengthSegment currentSegment = (XLengthSegment)axis.SegmentBuffer[iSegment];

            double refLengthNew = refLength - l;

            // The target is still inside the current data segment.
            if (refLengthNew <= currentSegment.EndVal)
            {
                long xNew = GetEstimatedTimestampForLength(refLengthNew, currentSegment);
                SetReference(axis, xNew, refLengthNew);
                lastPos = reference;
                return true;
            }


            iSegment++;

            // Each step subtracts the previous segment's end value, plus the gap length if that
            // segment shows a gap, before testing the next segment; a target at or before that
            // segment's BeginVal snaps to its start.
            for (; iSegment < axis.SegmentBuffer.Count; iSegment++)
            {
                refLengthNew -= currentSegment.EndVal;
                if (currentSegment.ShowGap)
                    refLengthNew -= SegmentGap * lengthPerPixel;
                currentSegment = (XLengthSegment) axis.SegmentBuffer[iSegment];
                if (refLengthNew <= currentSegment.BeginVal)
                {
                    SetReference(axis, currentSegment.Begin, currentSegment.BeginVal);
                    lastPos = reference;
                    return true;
                }
                if (refLengthNew <= currentSegment.EndVal)
                {
                    long xNew = GetEstimatedTimestampForLength(refLengthNew, currentSegment);
                    SetReference(axis, xNew, refLengthNew);
                    lastPos = reference;
                    return true;
                }
            }

            // Past every segment: stops at the end of the newest one.
            SetReference(axis, currentSegment.End, currentSegment.EndVal);
            lastPos = reference;
            return true;
        }

        /// <summary>
        /// Each unit of delta changes the span by 3% of itself, and refLength moves by the same
        /// amount, so the left edge stays in place unless the clamp applies: span 50 and refLength
        /// 100 with delta 1 become 51.5 and 101.5, and the left edge stays at 50.
        /// </summary>
        public override void Zoom(double delta, ZoomPosition position)
        {
            double deltaD = delta*0.03*spanSoll;
            spanSoll += deltaD;
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;

            // The reference length follows the span (PlrLengthScrollMode has no Length_to_time
            // mode that would keep it).
            refLength += deltaD;
        }

        /// <summary>
        /// from and to are fractions of the current view: the span is multiplied by to - from, and
        /// the right edge moves to the pixel at to, looked up in the segments from the last
        /// CreateDivisions. E.g. 0.25 to 0.75 on span 40 gives span 20, with the right edge three
        /// quarters across.
        /// </summary>
        public override Scale Zoom(double from, double to)
        {
            spanSoll = (to - from)*spanSoll;
            if (spanSoll < MinimumRange)
                spanSoll = MinimumRange;
            double valD = (to)*(axis.PixelRange);

            GetLengthAndTimestampAt(bReverse ? (int)(axis.PixelRange - valD) : (int)valD, out refLength, out reference);
            lastPos = reference;

            return this;
        }

        /// <summary>
        /// Copies position and direction over the clone's constructor defaults and, once an axis is
        /// known, runs CreateDivisions so the clone has its segments and length per pixel ready.
        /// </summary>
        public override Scale Clone()
        {
            SegmentedScaleLength clone = new SegmentedScaleLength(spanSoll);
            clone.reference = reference;
            clone.lastPos = lastPos;
            clone.refLength = refLength;
            clone.bReverse = bReverse;
            if (axis == null)
                return clone;

            int iTick;
            double dTick;
            clone.CreateDivisions(axis, axis.PixelRange, out iTick, out dTick);

            return clone;
        }

        /// <summary>
        /// Uses the precision from the last CreateDivisions plus extraPrecision, unless
        /// forcedPrecision is zero or more.
        /// </summary>
        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            if (string.IsNullOrEmpty(baseFormatString))
                return base.FormatValue(value, extraPrecision, forcedPrecision);
            string format = string.Format(baseFormatString, forcedPrecision >= 0 ? forcedPrecision : basePrecision + extraPrecision);
            return string.Format(format, value);
        }

        /// <summary>
        /// Only the span is stored, so a loaded scale starts again at the current time.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "LengthRange", spanSoll);
        }

        /// <summary>
        /// Reads the span from LengthRange and falls back to the preference default.
        /// </summary>
        public static SegmentedScaleLength LoadFromXml(XmlNode axisNode)
        {
            return new SegmentedScaleLength(
                XmlHelper.LoadElementDouble(axisNode, "LengthRange",
                    Preferences.PlrXAxis.LengthRange.DefaultValue));
        }
    }
}
