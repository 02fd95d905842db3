using System;

namespace qualelia.Utility
{
    public static class TimeSpanEx
    {
        /// <summary>Exact to the tick: TimeSpan.FromSeconds rounds to whole milliseconds.</summary>
        public static TimeSpan FromSeconds(double seconds)
        {
            return TimeSpan.FromTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
        }
    }
}
