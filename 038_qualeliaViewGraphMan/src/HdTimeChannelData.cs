/*
 * Wraps a time-indexed iterator as a channel that reads values at a timestamp, reads ranges
 * through analog or digital iterators, and interpolates between samples in float or double. The
 * iterator is null until Update. While it is missing, the getters fall back to NaN, long.MinValue,
 * -1, a 100 ms timebase or empty strings. Point reads and interpolation move the shared iterator,
 * and Read passes that same iterator on to the range iterators. The channel type only chooses
 * between bit-field and analog handling.
 */
using System;

using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Wrapper class for iHd time series channel data
    /// </summary>
    class HdTimeChannelData: IHdChannelData, IInterpolatedChannelData
    {
        /// <summary>
        /// Only hdctBitField is treated as digital here; every other type uses analog iteration and
        /// linear interpolation.
        /// </summary>
        private HdChannelType type;
        private IHdTimeIterator iterator = null;
        
        public HdTimeChannelData(HdChannelType type)
        {
            this.type = type;
        }


        public IHdIterator HdIterator { get { return iterator; } }

        public IHdTimeIterator HdTimeIterator { get { return iterator; } }

        public void Update(IHdTimeIterator iterator)
        {
            this.iterator = iterator; 
        }

        public long GetTimebaseMin(long begin, long end)
        {
            // long.MaxValue from the iterator is mapped to -1, matching the no-iterator result, so
            // callers test a single sentinel.
            long val = iterator == null ? -1 : iterator.GetTimebaseMin(begin, end);
            if (val == long.MaxValue)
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
            // 100 ms equals 1,000,000 TimeSpan ticks. The iterator's timebase is narrowed to int
            // here, while TimebaseL keeps the full long.
            get { return iterator == null ? (int)TimeSpan.FromMilliseconds(100).Ticks : (int)iterator.Timebase; }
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
            // The range check is inclusive at both ends; outside it NaN is returned and the
            // iterator is not moved.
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

            // requestedRange is ref, so the caller sees it clipped to XStart..XStop; an empty
            // result returns null.
            requestedRange.Intersect(AvailableTimeRange);
            if (requestedRange.IsEmpty)
                return null;

            
                if (type == HdChannelType.hdctBitField)
                {
                    newIt = new HdTimeDigitalIterator(iterator, requestedRange);
                }
                else
                {
                    newIt = new HdTimeAnalogIterator(iterator, requestedRange);
                }

            return newIt;
        }

        public float GetInterpolatedFloat(long timestamp)
        {
            if (iterator == null)
                return float.NaN;

            // for digital channels: return closest value
            if (type == HdChannelType.hdctBitField)
                return GetFloat(timestamp);

            // Follows the same steps as GetInterpolatedDouble; the arithmetic runs in double and
            // is cast to float only at the end.
            iterator.GotoX(timestamp);
            if (!iterator.Y.Valid) return float.NaN;

            long x1 = iterator.X;
            double y1 = iterator.Y.DoubleValue;

            // The sample found lies after timestamp, so nothing brackets it from below and NaN is
            // returned.
            if (x1 > timestamp)  // hole around 
                return float.NaN;
            
            // After this call the iterator rests on the second sample, not at timestamp.
            iterator.Next();
            if (!iterator.Y.Valid) return float.NaN;

            long x2 = iterator.X;
            double y2 = iterator.Y.DoubleValue;
            // A following sample that is still before timestamp counts as missing data, so the
            // earlier value is held.
            if (x2 < timestamp) // missing data
                return (float)y1;

             // Equal x values would make the divisor zero.
             if (x2 == x1)
                return (float)y1;

            //interpolate
            return (float)(y1 + (y2 - y1) * ((double)(timestamp - x1) / (double)(x2 - x1)));
        }

        public double GetInterpolatedDouble(long timestamp)
        {
            if (iterator == null)
                return double.NaN;

            // for digital channels: return closest value
            if (type == HdChannelType.hdctBitField)
                return GetDouble(timestamp);

            iterator.GotoX(timestamp);
            if (!iterator.Y.Valid) return double.NaN;

            long x1 = iterator.X;
            double y1 = iterator.Y.DoubleValue;

            if (x1 > timestamp)  // hole around 
                return double.NaN;

            iterator.Next();
            if (!iterator.Y.Valid) return double.NaN;

            // Example: x1=1000, y1=3, x2=3000, y2=7 and timestamp 1500 give 3 + 4 × 500/2000 = 4.
            long x2 = iterator.X;
            double y2 = iterator.Y.DoubleValue;
            if (x2 < timestamp) // missing data
                return y1;

            if (x2 == x1)
                return y1;

            //interpolate
            return y1 + (y2 - y1) * ((double)(timestamp - x1) / (double)(x2 - x1));
        }

        #endregion

        
    }
}
