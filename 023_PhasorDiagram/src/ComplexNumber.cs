/*
 * Holds one phasor sample as an amplitude and a phase, with NaN in either field marking the value
 * as unset; Reset restores that state and Clone returns an independent copy.
 */
namespace PhasorDiagram
{
    public class ComplexNumber
    {
        public double Amplitude;
        public double Phase;

        public ComplexNumber(double ampl, double phase)
        {
            this.Amplitude = ampl;
            this.Phase = phase;
        }

        public ComplexNumber()
        {
            this.Amplitude = double.NaN;
            this.Phase = double.NaN;
        }

        public bool Valid=>(!double.IsNaN(Amplitude) && !double.IsNaN(Phase));

        public void Reset()
        {
            this.Amplitude = double.NaN;
            this.Phase = double.NaN;
        }

        public ComplexNumber Clone()
        {
            return new ComplexNumber(this.Amplitude, this.Phase);
        }
    }
}
