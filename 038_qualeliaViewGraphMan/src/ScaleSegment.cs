/*
 * Maps x values from xBegin to xEnd onto the pixel span pixelBegin to pixelEnd; when linked to an
 * XSegment, that segment's bounds form HardRange, and otherwise the hard range is 0 to
 * long.MaxValue.
 */
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
    public class ScaleSegment
    {
        public long xBegin;
        public int pixelBegin;

        public long xEnd;
        public int pixelEnd;

        public XSegment xSegment;    // reference to the XSegment object this ScaleSegment objects is based on

        public ScaleSegment()
        {
        }

        public virtual TimeRange HardRange
        {
            get
            {
                if (xSegment != null)
                    return new TimeRange(xSegment.Begin, xSegment.End);
                return new TimeRange(0, long.MaxValue);
            }
        }
    }

}
