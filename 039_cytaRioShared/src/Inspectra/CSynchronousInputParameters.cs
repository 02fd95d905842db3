/*
 * A plain serializable container that pairs eight signal statistics (minimum, maximum,
 * peak-to-peak, crest, RMS, average, skewness, kurtosis) with an enabled flag for each. It holds
 * values and computes nothing.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
[Serializable]
public class CSynchronousInputParameters
{
   #region Public fields

   public double Minimum;
   public double Maximum;
   public double PeakToPeak;
   public double Crest;
   public double Rms;
   public double Average;
   public double Skewness;
   public double Kurtosis;

   public bool MinimumEnabled;
   public bool MaximumEnabled;
   public bool PeakToPeakEnabled;
   public bool CrestEnabled;
   public bool RmsEnabled;
   public bool AverageEnabled;
   public bool SkewnessEnabled;
   public bool KurtosisEnabled;

   #endregion

}

}
