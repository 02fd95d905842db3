/*
 * Exposes one named field of an HD event iterator to graphs as a channel of numeric or text
 * values. The constructor moves to the range start, and each Current property reads the field at
 * the iterator's present position. GetMinMax moves that shared position as it scans, so later
 * reads start from where the scan stopped.
 */
using System;
using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Small IChannelDataIterator wrapper implementation that hides 'differences' IHdIteratorList make in certain cases
    /// </summary>
    class HdEventIterator : IChannelDataIteratorMinMax, ITextChannelDataIterator
    {
        IHdEventIterator it;
        TimeRange range;
        string fieldId;

        public HdEventIterator(IHdEventIterator it, TimeRange range, string fieldId)
        {
            this.it = it;
            this.range = range;
            this.fieldId = fieldId;
            // Positions the iterator so the Current properties have a sample to read right after
            // construction.
            GotoX(range.Begin);
        }

        #region IChannelDataIterator Members

        public long Timebase => 10000L;

        public long CurrentX
        {
            get { return it.X; }
        }

        public bool CurrentBool => false;

        public float CurrentValue
        {
            get
            {
                if (it == null) return float.NaN;
                else
                {
                    // Only the float output of the field lookup is used; the other two are
                    // discarded.
                    it.GetFieldValue(fieldId, out _, out float value, out _);
                    return value;
                }
            }
        }

        public float CurrentFloat
        {
            get { return CurrentValue; }
        }

        public double CurrentDouble
        {
            get
            {
                if (it == null) return double.NaN;
                else
                {
                    it.GetFieldValue(fieldId, out _, out float value, out _);
                    return value;
                }
            }
        }

        public long CurrentLong
        {
            get 
            {
                if (it == null) return Int64.MinValue;
                else
                {
                    it.GetFieldValue(fieldId, out _, out float  value, out _);
                    // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
                    return (long)value;
                }
            }
        }

        string ITextChannelDataIterator.CurrentValue
        {
            get
            {
                if (it == null) return string.Empty;
                else
                {
                    // Reads the text output of the same field the numeric properties read as
                    // float.
                    it.GetFieldValue(fieldId, out string text, out _, out _);
                    return text;
                }
            }
        }

        public void GetMinMax(TimeRange t, out double min, out double max)
        {
            // The seed value comes from the position held before the jump to t.Begin, so it counts
            // even when it lies outside t.
            min = CurrentDouble;
            max = CurrentDouble;
            GotoX(t.Begin);
            // With seed 5 and in-range values 3, 7, 1, min ends at 1 and max at 7.
            while (it.X <= t.End && !IsEob() )
            {
                if (CurrentDouble < min) min = CurrentDouble;
                if (CurrentDouble > max) max = CurrentDouble;
                Next();
            }
            if (min == double.MaxValue) min = double.NaN;
            if (max == double.MinValue) max = double.NaN;
        }

        public bool IsEob()
        {
            return it.IsEob();
        }

        public void GotoX(long x)
        {
            it.GotoX(x);
        }

        public void NextX(long x)
        {
            // 0.4 event iterator mess
            try
            {
                // Any exception from AdvanceX is swallowed and GotoX positions at x instead.
                it.AdvanceX(x);
            }
            catch
            {
                it.GotoX(x);
            }
        }

        public void Next()
        {
            it.Next();
        }

        public void NextPoint()
        {
            it.Next();
        }

        #endregion
    }
}
