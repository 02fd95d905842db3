/*
 * Identity scales for ScaleTransformed: Linearize and Delinearize return the value unchanged, so
 * values are placed proportionally between min and max. The inverted variant differs only in
 * passing true to the base and in its ScaleType.
 */
namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Linear scale: values are placed as they are.</summary>
    public class ScaleLin : ScaleTransformed
    {
        public ScaleLin(double minExtreme, double maxExtreme, double min, double max)
            : this(false, minExtreme, maxExtreme, min, max)
        {
        }

        /// <summary>
        /// Protected so ScaleLinInverted can pass inverted = true; the public constructor always
        /// passes false.
        /// </summary>
        protected ScaleLin(bool inverted, double minExtreme, double maxExtreme, double min, double max)
            : base(inverted)
        {
            this.Init(minExtreme, maxExtreme, min, max);
        }

        public override ScaleType Type { get { return ScaleType.Linear; } }
        protected override double Linearize(double value) { return value; }
        protected override double Delinearize(double lin) { return lin; }
        /// <summary>
        /// No transform limits the values, so the whole double range is allowed.
        /// </summary>
        protected override double LinLowest { get { return double.MinValue; } }
        protected override double LinHighest { get { return double.MaxValue; } }

        protected override ScaleTransformed CreateEmpty()
        {
            // Copies keep extremes and range.
            return new ScaleLin(this.MinExtreme, this.MaxExtreme, this.Min, this.Max);
        }
    }

    //-----------------------------------------------------------------------------
    /// <summary>Linear scale running from the max pixel to the min pixel.</summary>
    public class ScaleLinInverted : ScaleLin
    {
        public ScaleLinInverted(double minExtreme, double maxExtreme, double min, double max)
            : base(true, minExtreme, maxExtreme, min, max)
        {
        }

        public override ScaleType Type { get { return ScaleType.LinearInverted; } }

        protected override ScaleTransformed CreateEmpty()
        {
            // Returning the inverted type keeps a copy of an inverted scale inverted.
            return new ScaleLinInverted(this.MinExtreme, this.MaxExtreme, this.Min, this.Max);
        }
    }
}
