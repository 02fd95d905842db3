/*
 * Carries one FFT output as three arrays: combined values plus separate real and imaginary parts.
 * The setters store the given array references without copying them.
 */
namespace cytaRio.Shared.Inspectra
{

public class ComplexFFTResult
{
   double[] fftValues;
   double[] realValues;
   double[] imagValues;

   public double[] FFTValues
   {
      get { return fftValues; }
      set { fftValues = value; }
   }

   public double[] RealFFTValues
   {
      get { return realValues; }
      set { realValues = value; }
   }

   public double[] ImagFFTValues
   {
      get { return imagValues; }
      set { imagValues = value; }
   }
}

}
