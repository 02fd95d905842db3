/*
 * Supplies ScaleTransformed with the amplitude-to-decibel mapping, its inverse and the limits of
 * the decibel range, so the base works on dB values.
 */
using System;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Amplitude decibel scale: values are amplitudes placed at 20*log10(value); ticks and labels are
    /// in dB. Amplitudes below 1e-9 sit at -180 dB.
    /// </summary>
    public class ScaleDecibel : ScaleTransformed
    {
        private const double ZERO = 1e-9;
        private const double LIN_ZERO = -180.0;

        public ScaleDecibel(double minExtreme, double maxExtreme, double min, double max)
            : base(false)
        {
            this.Init(minExtreme, maxExtreme, min, max);
        }

        /// <summary>Amplitude to decibel.</summary>
        public static double LinearizeStatic(double value)
        {
            if (double.IsNaN(value))
                return value;
            // E.g. 0.5 gives about -6.02 dB and 10 gives 20 dB; zero and negative amplitudes map
            // to -180.
            return value < ZERO ? LIN_ZERO : 20.0 * Math.Log10(value);
        }

        public override ScaleType Type { get { return ScaleType.DecibelAmpl; } }
        protected override double Linearize(double value) { return LinearizeStatic(value); }
        /// <summary>
        /// Inverse of Linearize: -6.02 dB gives about 0.5, and -180 dB gives 1e-9.
        /// </summary>
        protected override double Delinearize(double lin) { return Math.Pow(10.0, lin / 20.0); }
        protected override double LinLowest { get { return LIN_ZERO; } }
        /// <summary>
        /// About 6165 dB, since log10(double.MaxValue) is about 308.25.
        /// </summary>
        protected override double LinHighest { get { return 20.0 * Math.Log10(double.MaxValue); } }

        protected override ScaleTransformed CreateEmpty()
        {
            // The copy keeps extremes and range; it is always built non-inverted, as the
            // constructor passes false.
            return new ScaleDecibel(this.MinExtreme, this.MaxExtreme, this.Min, this.Max);
        }
    }
}
