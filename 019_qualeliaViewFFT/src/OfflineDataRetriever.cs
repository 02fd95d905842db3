using qualelia.Client.View;
using qualelia.Client.Data;

namespace qualelia.View.FFT
{
    /// <summary>
    /// This class retrieves data from in offline mode.
    /// It uses the low and high x value(representing a duration of time) to take 
    /// a certain number of sample accros it and returns the average.
    /// </summary>
    public class OfflineDataRetriever : IDataRetriever
    {
        /// <summary>
        /// Source channel; its Data may be null, which GetAverage reports as failure.
        /// </summary>
        IChannelInfo info;//>the info-class containing the data
        const int NrSamples = 10; //>The given amount of samples to read

        /// <summary>
        /// Constructor of the OfflineDataRetriever.
        /// </summary>
        /// <param name="i">The <see cref="IChannelInfo"/> containing the data.</param>
        public OfflineDataRetriever(IChannelInfo i)
        {
            info = i;
        }
        /// <summary>
        /// Returns the average value over a time interval, this value needs to be given
        /// by the out-variable ok.
        /// </summary>
        /// <param name="low">The low part of the time.</param>
        /// <param name="high">The high part of the time.</param>
        /// <param name="ok">The variable that hold a value if the method succeeded or not.</param>
        /// <returns>The average value over a time interval, out-variable needed to know if average was successfull.</returns>
        public double GetAverage(long low, long high, out bool ok)
        {
            // The whole interval must lie in the available range; high equal to End is rejected
            // too.
            if (info.Data == null || low < info.Data.AvailableTimeRange.Begin || high >= info.Data.AvailableTimeRange.End)
            {
                ok = false;
                return 0.0;
            }

            double sum = 0;
            // Integer division: for a span shorter than NrSamples, step is 0 and all samples are
            // read at low. For low=0, high=95 the step is 9 and samples are at 0..81.
            long step = (high - low) / NrSamples;

            for (int i = 0; i < NrSamples; i++)
            {
                sum += info.Data.GetDouble(low + step * i);
            }
            ok = true;
            // Plain mean of the 10 point samples, not an integral over the interval.
            return sum / NrSamples;
        }
    }
}
