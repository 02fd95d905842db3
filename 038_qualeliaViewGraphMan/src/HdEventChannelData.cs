/*
 * Exposes one field of event records, picked by fieldId, as a channel that can be read as numbers
 * or text at a timestamp or over a range. Each getter moves the shared event iterator with GotoX
 * and then reads the field through GetFieldValue, so every read changes the iterator's position.
 * The iterator starts null and is set by Update. Until then the getters return NaN, long.MinValue,
 * null or empty strings. Range reads hand the same iterator to a new HdEventIterator, which
 * therefore shares its position.
 */
using System;

using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;
using qualelia.Logging;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    class HdEventChannelData: IHdChannelData, IChannelData, ITextChannelData, INonEquidistantChannelData
    {
        private IHdEventIterator iterator;
        private string fieldId;
        
        public HdEventChannelData(string fieldId)
        {
            this.iterator = null;
            this.fieldId = fieldId;
        }

        public IHdIterator HdIterator { get { return iterator; } }

        #region IChannelData Members

        public int Timebase
        {
            // With an iterator the timebase is 1 ms (10,000 TimeSpan ticks of 100 ns); without one
            // it is 100 ms (1,000,000 ticks).
            get { return iterator == null ? (int)TimeSpan.FromMilliseconds(100).Ticks : (int)TimeSpan.FromMilliseconds(1).Ticks; }
        }

        public long TimebaseL
        {
            get { return iterator == null ? TimeSpan.FromMilliseconds(100).Ticks : (int)TimeSpan.FromMilliseconds(1).Ticks; }
        }

        public TimeRange AvailableTimeRange
        {
            get
            {
                if (iterator != null)
                    return new TimeRange(iterator.XStart, iterator.XStop);
                else
                    return new TimeRange(0, 0);
            }
        }

        public float GetFloat(long timestamp)
        {
            // Timestamps before the first event give NaN. No upper bound is checked, so timestamps
            // after XStop still position the iterator and read a value.
            if (iterator == null || timestamp < iterator.XStart)
                return float.NaN; // n.v.t.

            iterator.GotoX(timestamp);

            string text;
            float valFloat;
            byte[] valBin;
            // GetFieldValue fills text, float and binary outputs at once; only the float is used,
            // so this numeric view reports the field's float form.
            iterator.GetFieldValue(fieldId, out text, out valFloat, out valBin);
            return valFloat;
        }

        public double GetDouble(long timestamp)
        {
            if (iterator == null || timestamp < iterator.XStart)
                return double.NaN; // n.v.t.

            iterator.GotoX(timestamp);

            string text;
            float valFloat;
            byte[] valBin;
            iterator.GetFieldValue(fieldId, out text, out valFloat, out valBin);
            return valFloat;
        }

        public long GetLong(long timestamp)
        {
            if (iterator == null || timestamp < iterator.XStart)
                return long.MinValue; // n.v.t.

            iterator.GotoX(timestamp);

            string text;
            float valFloat;
            byte[] valBin;
            iterator.GetFieldValue(fieldId, out text, out valFloat, out valBin);
            // The float is cast to long, so a fractional part is truncated toward zero, e.g. 2.7
            // becomes 2 and -2.7 becomes -2.
            return (long)valFloat;
        }


        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            IChannelDataIterator newIt = null;

            // requestedRange is passed by ref, so the caller's range is narrowed to the available
            // span as a side effect; an empty intersection yields null.
            requestedRange.Intersect(AvailableTimeRange);
            if (!requestedRange.IsEmpty)
                newIt = new HdEventIterator(iterator, requestedRange, fieldId);
            return newIt;
        }


        #endregion

        #region ITextChannelData Members

        public string GetValue(long timestamp)
        {
            // There is no lower-bound check here, unlike the numeric getters; any timestamp is
            // passed to GotoX.
            if (iterator == null)
                return null;

            iterator.GotoX(timestamp);

            string text;
            float valFloat;
            byte[] valBin;

            iterator.GetFieldValue(fieldId, out text, out valFloat, out valBin);
            return text;
        }

        ITextChannelDataIterator ITextChannelData.Read(TimeRange requestedRange)
        {
            try
            {
                // Unlike the IChannelData Read, the range is not intersected with the available
                // span, and construction failures are logged and turned into null.
                return iterator == null ? null : new HdEventIterator(iterator, requestedRange, fieldId);
            }
            catch(Exception e)
            {
                qualeliaLogger.Log(e);
                return null;
            }
        }

        #endregion

        #region INonEquidistantChannelData Members

        public bool IsUpdated(long timestamp)
        {
            // Advances the iterator to timestamp and reports whether it ran off the end of the
            // data; an iterator must already be set, since none is checked for here.
            iterator.AdvanceX(timestamp);
            return iterator.IsEob();
        }

        #endregion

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

        /// <summary>
        /// Replacing the iterator changes what later getters and newly created range iterators
        /// read; iterators already handed out keep the old reference.
        /// </summary>
        public void Update(IHdEventIterator newIterator)
        {
            iterator = newIterator;
        }
    }
}
