using System.Xml.Serialization;

namespace cytaRio.Shared.Inspectra
{
/// <summary>
/// Holds time-domain statistics of one input signal. Each value has a matching Active flag that
/// says whether it is in use; the flag does not clear or protect the value.
/// </summary>
[System.Serializable]
public class CInputWithTimeParameters
{
   #region Variables

   /// <summary>
   /// The value fields default to 0 and the Active flags default to false until they are set.
   /// </summary>
   private double speedSignalAverage;
   private double inputSignalMinimum;
   private double inputSignalMaximum;
   private double inputSignalRMS;
   private double inputSignalAverage;
   private double inputSignalCrest;
   private double inputSignalPeakToPeak;

   private bool speedSignalAverageActive;
   private bool inputSignalMinimumActive;
   private bool inputSignalMaximumActive;
   private bool inputSignalRMSActive;
   private bool inputSignalAverageActive;
   private bool inputSignalCrestActive;
   private bool inputSignalPeakToPeakActive;

   /// <summary>
   /// Holds the raw samples that the statistics describe. The setter stores the caller's array
   /// reference, so later changes to that array show through here.
   /// </summary>
   private double[] input;

   #endregion

   #region Properties

   /// <summary>
   /// Get or set the SpeedSignalAverage
   /// </summary>
   public double SpeedSignalAverage
   {
      get { return speedSignalAverage; }
      set { speedSignalAverage = value; }
   }

   /// <summary>
   /// Get or set the InputSignalMinimum
   /// </summary>
   public double InputSignalMinimum
   {
      get { return inputSignalMinimum; }
      set { inputSignalMinimum = value; }
   }

   /// <summary>
   /// Get or set the InputSignalMaximum
   /// </summary>
   public double InputSignalMaximum
   {
      get { return inputSignalMaximum; }
      set { inputSignalMaximum = value; }
   }

   /// <summary>
   /// Get or set the InputSignalRMS
   /// </summary>
   public double InputSignalRMS
   {
      get { return inputSignalRMS; }
      set { inputSignalRMS = value; }
   }

   /// <summary>
   /// Get or set the InputSignalAverage
   /// </summary>
   public double InputSignalAverage
   {
      get { return inputSignalAverage; }
      set { inputSignalAverage = value; }
   }

   /// <summary>
   /// Get or set the InputSignalCrest
   /// </summary>
   public double InputSignalCrest
   {
      get { return inputSignalCrest; }
      set { inputSignalCrest = value; }
   }

   /// <summary>
   /// Get or set the InputSignalPeakToPeak
   /// </summary>
   public double InputSignalPeakToPeak
   {
      get { return inputSignalPeakToPeak; }
      set { inputSignalPeakToPeak = value; }
   }

   /// <summary>
   /// Get or set the input
   /// </summary>
   public double[] Input
   {
      get { return input; }
      set { input = value; }
   }

   /// <summary>
   /// Get or set the SpeedSignalAverageActive
   /// </summary>
   public bool SpeedSignalAverageActive
   {
      get { return speedSignalAverageActive; }
      set { speedSignalAverageActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalMinimumActive
   /// </summary>
   public bool InputSignalMinimumActive
   {
      get { return inputSignalMinimumActive; }
      set { inputSignalMinimumActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalMaximumActive
   /// </summary>
   public bool InputSignalMaximumActive
   {
      get { return inputSignalMaximumActive; }
      set { inputSignalMaximumActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalRMSActive
   /// </summary>
   public bool InputSignalRMSActive
   {
      get { return inputSignalRMSActive; }
      set { inputSignalRMSActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalAverageActive
   /// </summary>
   public bool InputSignalAverageActive
   {
      get { return inputSignalAverageActive; }
      set { inputSignalAverageActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalCrestActive
   /// </summary>
   public bool InputSignalCrestActive
   {
      get { return inputSignalCrestActive; }
      set { inputSignalCrestActive = value; }
   }

   /// <summary>
   /// Get or set the InputSignalPeakToPeakActive
   /// </summary>
   public bool InputSignalPeakToPeakActive
   {
      get { return inputSignalPeakToPeakActive; }
      set { inputSignalPeakToPeakActive = value; }
   }

   #endregion
}

}
