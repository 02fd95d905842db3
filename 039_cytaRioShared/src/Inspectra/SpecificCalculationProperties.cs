using System;
using System.Xml.Serialization;

namespace cytaRio.Shared.Inspectra
{
/// <summary>
/// The spectrum settings as seen in one mode. With snapshotMode set, the snapshot line and sample
/// counts are used and averaging is turned off.
/// </summary>
[Serializable]
public class SpecificCalculationProperties
{
   #region Variables

   private SpectrumCalculationProperties spectrumCalculationProperties;
   private bool snapshotMode;

   #endregion

   #region Constructor

   public SpecificCalculationProperties(SpectrumCalculationProperties spectrumCalculationProperties, bool snapshotMode)
   {
      // Takes a private copy, so later edits to the caller's settings do not leak into this
      // instance.
      this.spectrumCalculationProperties = spectrumCalculationProperties.Clone();
      this.snapshotMode = snapshotMode;
   }

   #endregion

   #region Debug

   /// <summary>
   /// Two instances are equal only if both the mode and the full spectrum settings match. The
   /// settings are compared in full, including the values this mode does not use.
   /// </summary>
   public bool EqualsNotOverride(SpecificCalculationProperties other)
   {
      return ((snapshotMode == other.snapshotMode) &&
              spectrumCalculationProperties.EqualsNotOverride(other.SpectrumCalculationProperties));
   }

   public SpecificCalculationProperties Clone()
   {
      // Going through the constructor clones the spectrum settings again, so the copy shares
      // nothing with this instance.
      return new SpecificCalculationProperties(spectrumCalculationProperties, snapshotMode);
   }

   #endregion

   #region Properties

   /// <summary>
   /// Get the snapshot mode property
   /// </summary>
   public bool SnapshotMode
   {
      get { return snapshotMode; }
   }

   /// <summary>
   /// Get the complete spectrum calculation properties object
   /// </summary>
   public SpectrumCalculationProperties SpectrumCalculationProperties
   {
      get { return (spectrumCalculationProperties); }
   }

   /// <summary>
   /// Get the evaluation averaging type
   /// </summary>
   public InspectraEvaluationAveragingType EvaluationAveragingType
   {
      get { return (spectrumCalculationProperties.EvaluationAveragingType); }
   }

   /// <summary>
   /// Get the RMS method
   /// </summary>
   public InspectraRMSMethod RMSMethod
   {
      get { return (spectrumCalculationProperties.RMSMethod); }
   }

   /// <summary>
   /// Get the sensor type
   /// </summary>
   public InspectraSensorType SensorType
   {
      get { return (spectrumCalculationProperties.SensorType); }
   }

   /// <summary>
   /// Get the sensor unit
   /// </summary>
   public EnumOrString<InspectraUnit> SensorUnit
   {
      get { return (spectrumCalculationProperties.SensorUnit); }
   }

   /// <summary>
   /// Get the Spectrum Type (RMS, Peak)
   /// </summary>
   public InspectraSpectrumType SpectrumType
   {
      get { return (spectrumCalculationProperties.SpectrumType); }
   }

   /// <summary>
   /// Get the Spectrum Unit
   /// </summary>
   public EnumOrString<InspectraUnit> SpectrumUnit
   {
      get { return (spectrumCalculationProperties.SpectrumUnit); }
   }

   /// <summary>
   /// Get the number of spectrum lines
   /// </summary>
   public int NumberOfLines
   {
      get { return (snapshotMode ? spectrumCalculationProperties.NumberOfLinesSnapshots : spectrumCalculationProperties.NumberOfLines); }
   }

   /// <summary>
   /// Get the number of samples for the spectrum calculation
   /// </summary>
   public int NumberOfSamples
   {
      get { return ((snapshotMode ? spectrumCalculationProperties.NumberOfSamplesSnapshots : spectrumCalculationProperties.NumberOfSamples)); }
   }

   /// <summary>
   /// Get the number of overlap samples dependent on the overlapping percentage
   /// </summary>
   public int NumberOfOverlappingSampling
   {
      // Rounds down. For example, 1024 samples at 50 % gives 512, and 1000 samples at 33.3 % gives
      // floor(333.0) = 333. The sample count depends on the mode.
      get { return ((int) Math.Floor(this.NumberOfSamples*(this.OverlapPercentage/100.0))); }
   }

   /// <summary>
   /// Get the overlapping percentage
   /// </summary>
   public Double OverlapPercentage
   {
      get { return (spectrumCalculationProperties.OverlapPercentage); }
   }

   /// <summary>
   /// Get the spectrum multiplication factor
   /// </summary>
   public Double MultiplicationFactor
   {
      get { return (spectrumCalculationProperties.MultiplicationFactor); }
   }

   /// <summary>
   /// Get the trend removal setting
   /// </summary>
   public bool RemoveLinearTrend
   {
      get { return (spectrumCalculationProperties.RemoveLinearTrend); }
   }

   /// <summary>
   /// Get the DC compensation setting
   /// </summary>
   public bool SuppressDC
   {
      get { return (spectrumCalculationProperties.SuppressDC); }
   }

   /// <summary>
   /// Get the Window Type
   /// </summary>
   public InspectraWindow WindowType
   {
      get { return (spectrumCalculationProperties.WindowType); }
   }

   /// <summary>
   /// Get the Spectrum Method
   /// </summary>
   public InspectraSpectrumMethod SpectrumMethod
   {
      get { return (spectrumCalculationProperties.SpectrumMethod); }
   }

   /// <summary>
   /// Get the Normalized
   /// </summary>
   public bool Normalized
   {
      get { return (spectrumCalculationProperties.Normalized); }
   }

   /// <summary>
   /// Get the Spectrum Averaging Type
   /// </summary>
   public InspectraAveragingType AveragingType
   {
      // this is not supported in snapshot mode
      get
      {
         // Snapshot mode always reports no averaging, whatever the stored setting is.
         if (snapshotMode)
         {
            return InspectraAveragingType.None;
         }
         return (spectrumCalculationProperties.AveragingType);
      }
   }

   /// <summary>
   /// Get the number of averages to use
   /// </summary>
   public int NumberOfAveragesToUse
   {
      // Never less than 1. It is 1 when averaging is off, in snapshot mode, or when the stored
      // count is 0, 1 or negative. Otherwise it is the stored count, for example 8 gives 8.
      get { return ((AveragingType == InspectraAveragingType.None || spectrumCalculationProperties.NumberOfAverages <= 1) ? 1 : spectrumCalculationProperties.NumberOfAverages); }
   }

   /// <summary>
   /// Get the timebase of the expression
   /// </summary>
   public int ExpressionTimebase
   {
      get { return (spectrumCalculationProperties.ExpressionTimebase); }
   }

   /// <summary>
   /// Get the OrderEnable
   /// </summary>
   public bool OrderEnable
   {
      get { return (spectrumCalculationProperties.OrderEnable); }
   }

   #endregion

}

}
