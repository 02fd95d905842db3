/*
 * Tracks a run of length values over time: Timestamps keeps one entry per whole length unit above
 * BeginVal, and IncreaseLength extends the run as new points arrive.
 */
using System.Collections.Generic;

namespace qualelia.View.GraphMan
{
    internal class XLengthSegment : XSegment
    {
        public double BeginVal;
        public double EndVal;
        public List<long> Timestamps;

        public XLengthSegment(long startTime, double startVal)
            : base(startTime)
        {
            BeginVal =  EndVal = startVal;
            Timestamps = new List<long>(100);
            Timestamps.Add(Begin);
        }
        public void IncreaseLength(double newLength, long x)
        {
            // Skipped units reuse the last timestamp: BeginVal 10 with [t0] and 13.2 at x gives
            // [t0, t0, t0, x].
            int index = (int)(newLength - BeginVal);
            long xLast = Timestamps[Timestamps.Count - 1];

            for (int i = Timestamps.Count; i < index; i++)
                Timestamps.Add(xLast);

            if (Timestamps.Count == index)
            Timestamps.Add(x);
            EndVal = newLength;
            End = x;
        }
    }
}
