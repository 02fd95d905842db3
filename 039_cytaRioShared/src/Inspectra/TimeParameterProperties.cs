/*
 * A set of flags that chooses which time-domain parameters are computed: the speed signal, the
 * spectrum counter and six input-signal statistics. The two-argument constructor sets the speed
 * flag from one argument and every other flag, including the spectrum counter, from the other.
 * Comparison and cloning cover all eight flags.
 */
using System;

namespace cytaRio.Shared.Inspectra
{

[Serializable]
public class TimeParameterProperties
{

   public bool SpeedSignalActive;
   public bool SpectrumCounterActive;

   public bool InputSignalMinimumActive;
   public bool InputSignalMaximumActive;
   public bool InputSignalRMSActive;
   public bool InputSignalAverageActive;
   public bool InputSignalCrestActive;
   public bool InputSignalPeakToPeakActive;

   /// <summary>
   /// Leaves all eight flags false; Clone starts from this and then copies each flag in.
   /// </summary>
   public TimeParameterProperties()
   {
      
   }

   public TimeParameterProperties(bool bInputsActive, bool bSpeedActive)
   {
      SpeedSignalActive =bSpeedActive;
      // The spectrum counter follows the inputs argument, not the speed argument: new
      // TimeParameterProperties(true, false) gives SpectrumCounterActive true and
      // SpeedSignalActive false.
      SpectrumCounterActive = bInputsActive;
      InputSignalMinimumActive = bInputsActive;
      InputSignalMaximumActive = bInputsActive;
      InputSignalRMSActive =bInputsActive;
      InputSignalAverageActive = bInputsActive;
      InputSignalCrestActive = bInputsActive;
      InputSignalPeakToPeakActive = bInputsActive; 

   }

   /// <summary>
   /// True only when all eight flags match; other must be non-null.
   /// </summary>
   public bool EqualsNotOverride(TimeParameterProperties other)
   {
      return (InputSignalMinimumActive == other.InputSignalMinimumActive &&
              InputSignalMaximumActive == other.InputSignalMaximumActive &&
              InputSignalRMSActive == other.InputSignalRMSActive &&
              InputSignalAverageActive == other.InputSignalAverageActive &&
              InputSignalCrestActive == other.InputSignalCrestActive &&
              SpeedSignalActive == other.SpeedSignalActive &&
              InputSignalPeakToPeakActive == other.InputSignalPeakToPeakActive &&
              SpectrumCounterActive == other.SpectrumCounterActive);

      }

   // clone routine
    public TimeParameterProperties  Clone()
    {
        // Every field is a bool, so the copy is fully independent.
        TimeParameterProperties tp = new TimeParameterProperties();

        tp.SpeedSignalActive = SpeedSignalActive;
        tp.InputSignalMinimumActive = InputSignalMinimumActive;
        tp.InputSignalMaximumActive = InputSignalMaximumActive;
        tp.InputSignalRMSActive = InputSignalRMSActive;
        tp.InputSignalAverageActive = InputSignalAverageActive;
        tp.InputSignalCrestActive = InputSignalCrestActive;
        tp.InputSignalPeakToPeakActive = InputSignalPeakToPeakActive;
        tp.SpectrumCounterActive = SpectrumCounterActive;
        
         return tp;
    }

}

}
