/*
 * Walks a block of float values sampled at a fixed step, where value i belongs to time first plus
 * i times step. An index that runs from 0 to values.Length is the only moving state: Next, GotoX,
 * AdvanceX and NextY move it, and X and Y are read from it, with values.Length meaning end of
 * block. For example, with first 1000, step 10 and five values, XStop is 1050, GotoX(1037) lands
 * on index 3 at X 1030, and GotoX(2000) lands at the end.
 */
using System;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>The values a server sent for a time request: one each step from first; X is the time of the current value.</summary>
    public class HdValueIterator : IHdTimeIterator
    {
        readonly float[] values;
        readonly long first;
        readonly long step;
        int index;

        public HdValueIterator(HdReaderSignal signal, float[] values, long first, long step)
        {
            // A null array becomes empty, so the iterator starts at its end.
            this.values = values ?? new float[0];
            this.first = first;
            // The step is at least 1, which keeps the divisions in GotoX from dividing by zero.
            this.step = Math.Max(1, step);
            Details = new HdIteratorDetails { Name = signal.Name ?? "", Comment1 = signal.Comment1 ?? "", Comment2 = signal.Comment2 ?? "" };
        }

        public long X { get { return first + index * step; } }
        /// <summary>
        /// At the end Y is NaN and marked invalid instead of throwing.
        /// </summary>
        public IHdChannelValue Y { get { return new Value(index < values.Length ? values[index] : float.NaN, index < values.Length); } }
        public long XStart { get { return first; } }
        public long XStop { get { return first + values.Length * step; } }
        public HdIteratorDetails Details { get; private set; }
        public long Timebase { get { return step; } }
        public bool TimebaseFixed { get { return true; } }

        public bool IsEob() { return index >= values.Length; }

        public void Next() { if (index < values.Length) index++; }

        /// <summary>Goes to the value at or before x (the first one for an earlier x).</summary>
        public void GotoX(long x)
        {
            // Division rounds down, so an x between two samples lands on the earlier one. Clamping
            // to values.Length turns any x past the last sample into the end of the block.
            index = (int)Math.Max(0, Math.Min(values.Length, x < first ? 0 : (x - first) / step));
        }

        public void AdvanceX(long x)
        {
            // Moves only forward; an x at or before the current time leaves the index as it is.
            if (x > X) GotoX(x);
        }

        public long NextY()
        {
            long x = X;
            Next();
            // The time moved: the step, or 0 once the end is reached.
            return X - x;
        }

        public long GetTimebaseMin(long begin, long end) { return step; }

        public void GetValueRange(long begin, long end, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            for (int i = 0; i < values.Length; i++)
            {
                long x = first + i * step;
                // The range is half-open, so a sample at end is left out.
                if (x < begin || x >= end) continue;
                min = Math.Min(min, values[i]);
                max = Math.Max(max, values[i]);
            }
            // With no sample in range, min still exceeds max, and both become NaN.
            if (min > max) min = max = double.NaN;
        }

        class Value : IHdChannelValue
        {
            readonly float value;

            public Value(float value, bool valid)
            {
                this.value = value;
                Valid = valid;
            }

            public float FloatValue { get { return value; } }
            public double DoubleValue { get { return value; } }
            public long LongValue { get { return (long)value; } }
            public bool BoolValue { get { return value != 0; } }
            public string StringValue { get { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
            public bool Valid { get; private set; }
            /// <summary>
            /// The value cannot change, so the same instance stands in for a copy.
            /// </summary>
            public IHdChannelValue Clone() { return this; }
        }
    }
}
