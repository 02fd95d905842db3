using System;

namespace qualelia.HD.Common
{
    /// <summary>
    /// A time range held as UTC ticks. A range whose start lies after its stop is not valid.
    /// </summary>
    [Serializable]
    public struct TimeRangeUtc
    {
        public static readonly TimeRangeUtc Infinite = new TimeRangeUtc(DateTime.MinValue.Ticks, DateTime.MaxValue.Ticks);
        public static readonly TimeRangeUtc Invalid = new TimeRangeUtc(DateTime.MaxValue.Ticks, DateTime.MinValue.Ticks);

        public long StartTicks;
        public long StopTicks;

        public TimeRangeUtc(long startTicks, long stopTicks)
        {
            StartTicks = startTicks;
            StopTicks = stopTicks;
        }

        /// <summary>isUtc false: the ticks are local time and are converted to UTC.</summary>
        public TimeRangeUtc(long startTicks, long stopTicks, bool isUtc)
        {
            StartTicks = isUtc ? startTicks : ToUtc(startTicks);
            StopTicks = isUtc ? stopTicks : ToUtc(stopTicks);
        }

        static long ToUtc(long localTicks)
        {
            if (localTicks <= DateTime.MinValue.Ticks || localTicks >= DateTime.MaxValue.Ticks)
                return localTicks;
            return new DateTime(localTicks, DateTimeKind.Local).ToUniversalTime().Ticks;
        }

        static DateTime ToLocal(long utcTicks)
        {
            if (utcTicks <= DateTime.MinValue.Ticks) return DateTime.MinValue;
            if (utcTicks >= DateTime.MaxValue.Ticks) return DateTime.MaxValue;
            return new DateTime(utcTicks, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>Start in local time.</summary>
        public DateTime StartTime { get { return ToLocal(StartTicks); } }

        /// <summary>Stop in local time.</summary>
        public DateTime StopTime { get { return ToLocal(StopTicks); } }

        public bool IsValid()
        {
            return StartTicks <= StopTicks;
        }

        public bool Contains(long ticks)
        {
            return ticks >= StartTicks && ticks <= StopTicks;
        }

        public override string ToString()
        {
            return StartTicks + "-" + StopTicks;
        }
    }
}
