namespace cytaRio.Shared.Inspectra
{
    public class StaticInspectraValues
    {
        public StaticInspectraValues()
        {
        }
        /// <summary>
        /// Based on the hardware, the maximum number of samples per second that can be processed
        /// </summary>
        public static int MaxSamplesPerSecond = 50000;

        /// <summary>
        /// The max FFT's
        /// Based on the hardware, the maximum number of FFT's per second that can be processed
        /// </summary>
        public static int MaxFFTsPerSecond = 25;
    }
}
