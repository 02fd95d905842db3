/*
 * Scale segment for a length axis: adds the length values at its two edges and exposes its data
 * segment as an XLengthSegment.
 */
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View;
using qualelia.View.GraphMan;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    internal class LengthScaleSegment : ScaleSegment
    {
        public double lengthBegin;
        public double lengthEnd;

        public XLengthSegment lengthSegment
        {
            get { return (XLengthSegment) xSegment; }
        }
    }
}
