using System;

namespace qualelia
{
    /// <summary>A time span from Begin to End in ticks (100 ns). Empty when End lies before Begin.</summary>
    [Serializable]
    public struct TimeRange
    {
        public long Begin;
        public long End;

        public TimeRange(long begin, long end)
        {
            Begin = begin;
            End = end;
        }

        public TimeRange(long begin, TimeSpan length)
        {
            Begin = begin;
            End = begin + length.Ticks;
        }

        /// <summary>The length of the range; zero when it is empty.</summary>
        public TimeSpan Range
        {
            get { return TimeSpan.FromTicks(End < Begin ? 0 : End - Begin); }
        }

        public bool IsEmpty
        {
            get { return End < Begin; }
        }

        /// <summary>Cuts this range down to the part that also lies in other.</summary>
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

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", Begin, End);
        }
    }
}
