/*
 * Looks up harmonic limits from fixed tables for three EN50160 voltage levels and three
 * IEC61000-2-4 classes, indexed directly by harmonic number, and converts between nominal voltage,
 * standard part number and PQUVoltageLevel.
 */
namespace cytaRio.Shared.PQU
{
  public class PQULimits
  {
    /// <summary>
    /// Bounds on the harmonic index per table family; every table of that family must hold at least
    /// this many entries, or GetHarmonicLimit throws.
    /// </summary>
    public const int NrLimitsEN50160 = 26;
    public const int NrLimitsIEC61000_2_4 = 51;

    public static double[] LimitsLowVoltage = new double[]
    
      // EN50160 - LowVoltage
      { -1, -1, 2, 5, 1, 6, 0.5, 5, 0.5, 1.5, 0.5, 3.5, 0.5, 3, 0.5, 0.5, 0.5, 2, 0.5, 1.5, 0.5, 0.5, 0.5, 1.5, 0.5, 1.5 };

    public static double[] LimitsMediumVoltage = new double[] 
      // EN50160 - MediumVoltage
      { -1, -1, 2, 5, 1, 6, 0.5, 5, 0.5, 1.5, 0.5, 3.5, 0.5, 3, 0.5, 0.5, 0.5, 2, 0.5, 1.5, 0.5, 0.5, 0.5, 1.5, 0.5, 1.5 };
   
    public static double[] LimitsHighVoltage = new double[] 
      // EN50160 - HighVoltage
      { -1, -1, 1.9, 3, 1, 5, 0.5, 4, 0.5, 1.3, 0.5, 3, 0.5, 2.5, 0.5, 0.5, 0.5, -1, 0.5, -1, 0.5, 0.5, 0.5, -1, 0.5, -1 };
    
    
    public static double[] LimitsClass1 = new double[]
      //IEC61000-2-4 - Class1
      { -1, -1, 2, 3, 1, 3, 0.5, 3, 0.5, 1.5, 0.5, 3, 0.46, 3, 0.43, 0.3, 0.41, 2, 0.39, 1.76, 0.38, 0.2, 0.36, 1.41, 0.35, 1.27, 0.35, 0.2, 0.34, 1.06, 0.33, 0.97, 0.33, 0.2, 0.32, 0.83, 0.32, 0.77, 0.32, 0.2, 0.31, 0.67, 0.31, 0.63, 0.31, 0.2, 0.30, 0.55, 0.30, 0.52, 0.30 };
    
    public static double[] LimitsClass2 = new double[]
      //IEC61000-2-4 - Class2
      { -1, -1, 2, 5, 1, 6, 0.5, 5, 0.5, 1.5, 0.5, 3.5, 0.46, 3, 0.43, 0.4, 0.41, 2, 0.39, 1.76, 0.38, 0.3, 0.36, 1.41, 0.35, 1.27, 0.35, 0.2, 0.34, 1.06, 0.33, 0.97, 0.33, 0.2, 0.32, 0.83, 0.32, 0.77, 0.32, 0.2, 0.31, 0.67, 0.31, 0.63, 0.31, 0.2, 0.30, 0.55, 0.30, 0.52, 0.30 };
    
    public static double[] LimitsClass3 = new double[]
      //IEC61000-2-4 - Class3
      { -1, -1, 3, 6, 1.5, 8, 1, 7, 1, 2.5, 1, 5, 1, 4.5, 1, 2, 1, 4, 1, 3.53, 1, 1.75, 1, 2.83, 1, 2.56, 1, 1, 1, 2.14, 1, 1.97, 1, 1, 1, 1.69, 1, 1.57, 1, 1, 1, 1.37, 1, 1.28, 1, 1, 1, 1.13, 1, 1.06, 1 };


    /// <summary>
    /// Both bounds are inclusive. Example: 230 V gives Low, 20000 V Medium, 110000 V High.
    /// </summary>
    public static PQUVoltageLevel GetVoltageLevel(double nominalVoltageInVolt)
    {
      if (nominalVoltageInVolt <= 1000.0) return PQUVoltageLevel.Low;
      if (nominalVoltageInVolt <= 36000.0) return PQUVoltageLevel.Medium;
      return PQUVoltageLevel.High;
    }

    /// <summary>
    /// Any part at or below 0 is Low and any part above 1 is High, unlike the next overload, which
    /// returns the default for parts outside 0 to 2.
    /// </summary>
    public static PQUVoltageLevel GetVoltageLevel(int standardPart)
    {
      if (standardPart <= 0) return PQUVoltageLevel.Low;
      if (standardPart <= 1) return PQUVoltageLevel.Medium;
      return PQUVoltageLevel.High;
    }

    public static PQUVoltageLevel GetVoltageLevel(int standardPart, PQUVoltageLevel defaultVoltageLevel)
    {
      if (standardPart == 0) return PQUVoltageLevel.Low;
      if (standardPart == 1) return PQUVoltageLevel.Medium;
      if (standardPart == 2) return PQUVoltageLevel.High;
      return defaultVoltageLevel;
    }

    /// <summary>
    /// Inverse of the part mapping: Low 0, Medium 1, anything else 2.
    /// </summary>
    public static int GetStandardPart(PQUVoltageLevel voltageLevel)
    {
      if (voltageLevel == PQUVoltageLevel.Low) return 0;
      if (voltageLevel == PQUVoltageLevel.Medium) return 1;
      return 2;
    }

    /// <summary>
    /// Returns -1.0 for a negative harmonic, an unknown standard or an index at or beyond the
    /// family count; table entries of -1 come back unchanged, so callers see the same value in both
    /// cases. For EN50160 any level other than Low or Medium reads the high-voltage table.
    /// </summary>
    public static double GetHarmonicLimit(PQUStandard pquStandard, int harmonic, PQUVoltageLevel voltageLevel)
    {
      if (harmonic < 0) return -1.0;

      if (pquStandard == PQUStandard.EN50160 && harmonic < NrLimitsEN50160)
      {
        if (voltageLevel == PQUVoltageLevel.Low) return LimitsLowVoltage[harmonic];
        if (voltageLevel == PQUVoltageLevel.Medium) return LimitsMediumVoltage[harmonic];
        return LimitsHighVoltage[harmonic];
      }
      else if (pquStandard == PQUStandard.IEC61000_2_4_Class1 && harmonic < NrLimitsIEC61000_2_4)
        return LimitsClass1[harmonic];
      else if (pquStandard == PQUStandard.IEC61000_2_4_Class2 && harmonic < NrLimitsIEC61000_2_4)
        return LimitsClass2[harmonic];
      else if (pquStandard == PQUStandard.IEC61000_2_4_Class3 && harmonic < NrLimitsIEC61000_2_4)
        return LimitsClass3[harmonic];
      return -1.0;
    }
  }
}
