/*
 * Converts between system time and an opened file's sample time by subtracting or adding the
 * file's start time, so sample time counts from the file start.
 */
using qualelia.Client.Data;

namespace qualelia.View.GraphMan.Data
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    internal class FileTimeSynchronizer : ITimeSynchronizer2
    {
        /// <summary>
        /// Zero until SetFileStartTime is called, which makes both directions identity conversions.
        /// </summary>
        long startTime;

        public FileTimeSynchronizer()
        {
        }

        #region ITimeSynchronizer2 Members

        public void SetFileStartTime(long startTime)
        {
            this.startTime = startTime;
        }

        #endregion

        #region ITimeSynchronizer Members

        /// <summary>
        /// Example: with start time 1000, system range 1500..1800 maps to sample range 500..800,
        /// and SampleToSystem reverses it.
        /// </summary>
        public TimeRange SystemToSample(TimeRange localTime)
        {
            return new TimeRange(localTime.Begin - startTime, localTime.End - startTime);
        }

        public long SystemToSample(long localTime)
        {
            return localTime - startTime;
        }

        public TimeRange SampleToSystem(TimeRange timestamp)
        {
            return new TimeRange(timestamp.Begin + startTime, timestamp.End + startTime);
        }

        public long SampleToSystem(long timestamp)
        {
            return timestamp + startTime;
        }

        #endregion

        #region ITimeSynchronizer Members

        /// <summary>
        /// The provider type is ignored, so every provider shares one offset.
        /// </summary>
        public qualelia.Client.Data.TimeRange SystemToSample(qualelia.Client.Data.TimeRange range, int provType)
        {
            return SystemToSample(range);
        }

        public long SystemToSample(long stamp, int provType)
        {
            return SystemToSample(stamp);
        }

        public qualelia.Client.Data.TimeRange SampleToSystem(qualelia.Client.Data.TimeRange range, int provType)
        {
            return SampleToSystem(range);
        }

        public long SampleToSystem(long stamp, int provType)
        {
            return SampleToSystem(stamp);
        }

        #endregion
    }
}
