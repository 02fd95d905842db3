using System;

namespace qualelia.Client.Data
{
    /// <summary>A time span [Begin, End] in ticks. Empty when End lies before Begin.</summary>
    public struct TimeRange
    {
        public long Begin;
        public long End;

        public TimeRange(long begin, long end)
        {
            Begin = begin;
            End = end;
        }

        /// <summary>Range of the given length starting at <paramref name="begin"/>.</summary>
        public TimeRange(long begin, TimeSpan length)
            : this(begin, begin + length.Ticks)
        {
        }

        /// <summary>Range whose ends are left out when they are not included (ticks are whole numbers).</summary>
        public TimeRange(long begin, long end, bool includeBegin, bool includeEnd)
            : this(includeBegin ? begin : begin + 1, includeEnd ? end : end - 1)
        {
        }

        public long Start
        {
            get { return Begin; }
            set { Begin = value; }
        }

        /// <summary>The span between Begin and End.</summary>
        public TimeSpan Range
        {
            get { return new TimeSpan(Length); }
        }

        public bool IsEmpty
        {
            get { return End < Begin; }
        }

        public long Length
        {
            get { return IsEmpty ? 0 : End - Begin; }
        }

        /// <summary>Cuts this range down to the part that also lies in <paramref name="other"/>.</summary>
        public void Intersect(TimeRange other)
        {
            if (other.Begin > Begin) Begin = other.Begin;
            if (other.End < End) End = other.End;
        }

        public static bool operator ==(TimeRange a, TimeRange b)
        {
            return a.Begin == b.Begin && a.End == b.End;
        }

        public static bool operator !=(TimeRange a, TimeRange b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is TimeRange && this == (TimeRange)obj;
        }

        public override int GetHashCode()
        {
            return Begin.GetHashCode() ^ End.GetHashCode();
        }

        // The server side (qualelia.TimeRange) and the view side carry the same two ticks values.
        public static implicit operator qualelia.TimeRange(TimeRange r)
        {
            return new qualelia.TimeRange(r.Begin, r.End);
        }

        public static implicit operator TimeRange(qualelia.TimeRange r)
        {
            return new TimeRange(r.Begin, r.End);
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", Begin, End);
        }
    }
}
