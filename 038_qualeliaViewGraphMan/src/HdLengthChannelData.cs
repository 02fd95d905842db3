/*
 * Wraps a length-indexed iterator as a channel that reads values at a position, reads ranges
 * through analog or digital iterators, and interpolates between samples. The iterator is null
 * until Update, and while it is missing the getters fall back to NaN, long.MinValue, -1, 100 or
 * empty strings. Getters move the shared iterator, and Read passes that same iterator to the range
 * iterators it creates. The channel type given to the constructor only selects digital or analog
 * handling.
 */
using System;

using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;


namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    class HdLengthChannelData: IHdChannelData, IInterpolatedChannelData
    {
        private HdChannelType type;
        private IHdLengthIterator iterator = null;
        
        public HdLengthChannelData(HdChannelType type)
        {
            this.type = type;
        }

        public IHdIterator HdIterator { get { return iterator; } }

        public IHdLengthIterator HdLengthIterator { get { return iterator; } }

        public void Update(IHdLengthIterator iterator)
        {
            this.iterator = iterator; 
        }

        public int Lengthbase
        {
            // 100 is the fallback length base when no iterator has been set.
            get { return iterator != null ? iterator.Lengthbase : 100; }
        }

        public int GetLengthbaseMin(long start, long stop)
        {
            // int.MaxValue from the iterator is mapped to -1, the same result as a missing
            // iterator, so callers test for -1 only.
            int val = iterator == null ? -1 : iterator.GetLengthbaseMin(start, stop);
            if (val == int.MaxValue)
                val = -1;
            return val;
        }

        #region IChannelData Members

        public string Name
        {
            get { return iterator?.Details != null ? iterator.Details.Name : string.Empty; }
        }

        public string Comment1
        {
            get { return iterator?.Details != null ? iterator.Details.Comment1 : string.Empty; }
        }

        public string Comment2
        {
            get { return iterator?.Details != null ? iterator.Details.Comment2 : string.Empty; }
        }

        public string Unit
        {
            get { return iterator?.Details != null ? iterator.Details.Unit : string.Empty; }
        }

        public int Timebase
        {
            // 100 ms is 1,000,000 TimeSpan ticks. The iterator's long timebase is cast to int here
            // but kept whole in TimebaseL.
            get { return iterator == null ? (int)TimeSpan.FromMilliseconds(100).Ticks : (int)iterator.Timebase;}
        }

        public long TimebaseL
        {
            get { return iterator == null ? TimeSpan.FromMilliseconds(100).Ticks : iterator.Timebase; }
        }

        public TimeRange AvailableTimeRange
        {
            get {
                if (iterator != null)
                    return new TimeRange(iterator.XStart, iterator.XStop);
                else
                    return new TimeRange(0, 0);
            }
        }

        

        public float GetFloat(long timestamp)
        {
            // Timestamps outside XStart..XStop, inclusive at both ends, give NaN without moving
            // the iterator.
            if (iterator == null || timestamp < iterator.XStart || timestamp > iterator.XStop)
                return float.NaN; // n.v.t.

            iterator.GotoX(timestamp);
            return iterator.Y.FloatValue;
        }

        public double GetDouble(long timestamp)
        {
            if (iterator == null || timestamp < iterator.XStart || timestamp > iterator.XStop)
                return double.NaN; // n.v.t.

            iterator.GotoX(timestamp);
            return iterator.Y.DoubleValue;
        }

        public long GetLong(long timestamp)
        {
            if (iterator == null || timestamp < iterator.XStart || timestamp > iterator.XStop)
                return long.MinValue; // n.v.t.

            iterator.GotoX(timestamp);
            return iterator.Y.LongValue;
        }

        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            IChannelDataIterator newIt = null;

            // The caller's range is narrowed in place through ref; an empty intersection returns
            // null instead of an iterator.
            requestedRange.Intersect(AvailableTimeRange);
            if (requestedRange.IsEmpty)
                return null;

            
                // Only hdctLengthBitField gets stepwise digital iteration; every other type is
                // read with the analog iterator.
                if (type == HdChannelType.hdctLengthBitField)
                    newIt = new HdLengthDigitalIterator(iterator, requestedRange);
                else
                    newIt = new HdLengthAnalogIterator(iterator, requestedRange);
            

            return newIt;
        }

        /// <summary>
        /// Bit-field channels return the closest value; other channels take the
        /// linear interpolation path below.
        /// </summary>
        public double GetInterpolatedDouble(long timestamp)
        {
            if (iterator == null)
                return double.NaN;

            // for digital channels: return closest value
            if (type == HdChannelType.hdctBitField || type == HdChannelType.hdctLengthBitField)
                return GetDouble(timestamp);

            // If the sample found lies after timestamp, no sample brackets it from below, so NaN
            // is returned.
            iterator.GotoX(timestamp);
            if (!iterator.Y.Valid) return double.NaN;

            long x1 = iterator.X;
            double y1 = iterator.Y.DoubleValue;

            if (x1 > timestamp)  // hole around 
                return double.NaN;
            
            // Moves to the following sample. If that sample is still before timestamp, the gap
            // counts as missing data and y1 is held. The iterator stays on this second sample
            // afterwards.
            iterator.Next();
            if (!iterator.Y.Valid) return double.NaN;

            // Example: x1=10, y1=2, x2=20, y2=6 and timestamp 15 give 2 + 4 × 5/10 = 4.
            long x2 = iterator.X;
            double y2 = iterator.Y.DoubleValue;
            if (x2 < timestamp) // missing data
                return y1;

             // Equal x values would make the divisor zero, so the first value is returned instead.
             if (x2 == x1)
                return y1;

            //interpolate
            return y1 + (y2 - y1) * ((double)(timestamp - x1) / (double)(x2 - x1));
        }
        #endregion


    }
}
