/*
 * Pairs FFT values with their phase values; both arrays are stored and returned as the same
 * references, without copying.
 */
namespace cytaRio.Shared.Inspectra
{
   public class FFTResultWithPhase
   {
      double[] fftValues;
      double[] phaseValues;

      public double[] FFTValues
      {
         get { return fftValues; }
         set { fftValues = value; }
      }

      public double[] PhaseValues
      {
         get { return phaseValues; }
         set { phaseValues = value; }
      }

   }
}
