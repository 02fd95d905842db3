/*
 * Answers which PQU inputs a grid type studies and how many, so callers can size and fill input
 * lists consistently. Counting rests on GetNbStudiesThings, which voltages and currents share. The
 * array builders write inputs in a fixed order and must write exactly as many entries as the
 * counts allow. Power and calculated-signal helpers come as pairs of array builder and count, and
 * GetPQUUnit packs two settings into one enum value.
 */
namespace cytaRio.Shared.PQU
{
  public class PQUGridUtility
  {
    /// <summary>
    /// Never excludes neutral inputs; same as the four-argument overload with false.
    /// </summary>
    public static int GetNbStudiedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents)
    {
      int nbVoltages = bIncludeVoltages ? PQUGridUtility.GetNbStudiedVoltages(gridType, false) : 0;
      int nbCurrents = bIncludeCurrents ? PQUGridUtility.GetNbStudiedCurrents(gridType, false) : 0;
      return nbVoltages + nbCurrents;
    }

    public static int GetNbStudiedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents, bool bExcludeAllNeutralInputs)
    {
      int nbVoltages = bIncludeVoltages ? PQUGridUtility.GetNbStudiedVoltages(gridType, bExcludeAllNeutralInputs) : 0;
      int nbCurrents = bIncludeCurrents ? PQUGridUtility.GetNbStudiedCurrents(gridType, bExcludeAllNeutralInputs) : 0;
      return nbVoltages + nbCurrents;
    }

    public static int GetNbStudiedVoltages(PQUGridType gridType, bool bExcludeAllNeutralInputs)
    {
      return GetNbStudiesThings(gridType, bExcludeAllNeutralInputs);
    }

    public static int GetNbStudiedCurrents(PQUGridType gridType, bool bExcludeAllNeutralInputs)
    {
      return GetNbStudiesThings(gridType, bExcludeAllNeutralInputs);
    }

    public static int GetNbStudiesThings(PQUGridType gridType)
    {
      return GetNbStudiesThings(gridType, false);
    }

    /// <summary>
    /// Standard counts 4, or 3 with neutral excluded; GridWithoutNPE counts 3; any other type
    /// counts 1.
    /// </summary>
    public static int GetNbStudiesThings(PQUGridType gridType, bool bExcludeAllNeutralInputs)
    {
      if (gridType == PQUGridType.Standard)
        return bExcludeAllNeutralInputs ? 3 : 4;
      else if (gridType == PQUGridType.GridWithoutNPE) return 3;
      return 1; //PQUGridType.SinglePhase
    }

    public static PQUInput[] GetPQUInputArrayOfStudiedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents)
    {
      return GetPQUInputArrayOfStudiedSignals(gridType, bIncludeVoltages, bIncludeCurrents, false, false, false);
    }

    /// <summary>
    /// Length is the studied count plus one each for grid, Voltages and Currents entries, in that
    /// order after the signals. Example: Standard with both kinds, neutral kept, grid and groups
    /// gives 4+4+1+1+1 = 11: PhaseVoltage1 to 3, PhaseVoltageN, PhaseCurrent1 to 3, PhaseCurrentN,
    /// AllInputsFromGrid, Voltages, Currents.
    /// </summary>
    public static PQUInput[] GetPQUInputArrayOfStudiedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents, 
      bool bExcludeAllNeutralInputs, bool bAddGrid, bool bAddGroups)
    {
      int nbInputs = PQUGridUtility.GetNbStudiedSignals(gridType, bIncludeVoltages, bIncludeCurrents, bExcludeAllNeutralInputs);
      bool bAddVoltages = bAddGroups && bIncludeVoltages;
      bool bAddCurrents = bAddGroups && bIncludeCurrents;
      PQUInput[] inputs = new PQUInput[nbInputs + (bAddGrid ? 1 : 0) + (bAddVoltages ? 1 : 0) + (bAddCurrents ? 1 : 0)];
      int nCount = 0;
      // The writes below must match GetNbStudiesThings for each grid type, or trailing entries
      // keep the default value or a write runs past the end.
      if (gridType != PQUGridType.SinglePhase)
      {
        if (bIncludeVoltages)
        {
          if (gridType == PQUGridType.Standard)
          {
            inputs[nCount++] = PQUInput.PhaseVoltage1;
            inputs[nCount++] = PQUInput.PhaseVoltage2;
            inputs[nCount++] = PQUInput.PhaseVoltage3;
            if (!bExcludeAllNeutralInputs) inputs[nCount++] = PQUInput.PhaseVoltageN;
          }
          else
          {
            // Without N and PE the studied voltages are the three line voltages rather than phase
            // voltages.
            inputs[nCount++] = PQUInput.LineVoltage12;
            inputs[nCount++] = PQUInput.LineVoltage23;
            inputs[nCount++] = PQUInput.LineVoltage31;
          }
        }
        if (bIncludeCurrents)
        {
          inputs[nCount++] = PQUInput.PhaseCurrent1;
          inputs[nCount++] = PQUInput.PhaseCurrent2;
          inputs[nCount++] = PQUInput.PhaseCurrent3;
          if (gridType == PQUGridType.Standard && !bExcludeAllNeutralInputs) inputs[nCount++] = PQUInput.PhaseCurrentN;
        }
      }
      else
      {
        if (bIncludeVoltages)
          inputs[nCount++] = PQUInput.PhaseVoltage1;
        if (bIncludeCurrents)
          inputs[nCount++] = PQUInput.PhaseCurrent1;
      }

      if (bAddGrid)
        inputs[nCount++] = PQUInput.AllInputsFromGrid;

      if (bAddVoltages)
        inputs[nCount++] = PQUInput.Voltages;
      if (bAddCurrents)
        inputs[nCount++] = PQUInput.Currents;

      return inputs;
    }

    public static PQUInput[] GetPQUInputArrayOfPowerSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents, bool bAllowGrid)
    {
      // Powers need both voltages and currents, otherwise the list is empty; AllPowersFromGrid
      // comes first when allowed.
      if (!bIncludeVoltages || !bIncludeCurrents) return new PQUInput[0];

      if (gridType == PQUGridType.SinglePhase)
      {
        if (bAllowGrid) return new PQUInput[] { PQUInput.AllPowersFromGrid, PQUInput.PhasePower1 };
        return new PQUInput[] { PQUInput.PhasePower1 };
      }

      if (bAllowGrid) return new PQUInput[] { PQUInput.AllPowersFromGrid, PQUInput.PhasePower1, PQUInput.PhasePower2, PQUInput.PhasePower3 };
      return new PQUInput[] { PQUInput.PhasePower1, PQUInput.PhasePower2, PQUInput.PhasePower3 };
    }

    public static PQUInput[] GetPQUInputArrayOfCalculatedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents, bool bIncludePowers)
    {
      // Only grid types other than SinglePhase and GridWithoutNPE, with voltages included, yield
      // the three line voltages; GetNbCalculatedSignals gives the matching count.
      if (gridType == PQUGridType.SinglePhase || gridType == PQUGridType.GridWithoutNPE || !bIncludeVoltages) return new PQUInput[0];
      return new PQUInput[] { PQUInput.LineVoltage12, PQUInput.LineVoltage23, PQUInput.LineVoltage31 };
    }

    /// <summary>
    /// Matches GetPQUInputArrayOfPowerSignals with bAllowGrid true; with it false that array holds
    /// one entry fewer.
    /// </summary>
    public static int GetNbPowerSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents)
    {
      if (!bIncludeVoltages || !bIncludeCurrents) return 0;
      if (gridType == PQUGridType.SinglePhase) return 2; // AllPowersFromGrid, PhasePower1
      return 4; // same number for Standard and GridWithoutNPE
    }

    public static int GetNbCalculatedSignals(PQUGridType gridType, bool bIncludeVoltages, bool bIncludeCurrents)
    {
      if (gridType == PQUGridType.SinglePhase || gridType == PQUGridType.GridWithoutNPE) return 0;
      int nCount = 0;
      if (bIncludeVoltages) nCount += 3; // LineVoltage12, LineVoltage23, LineVoltage31
      return nCount;
    }

    public static PQUUnit GetPQUUnit(PQUUnitSetting pquUnitSetting, PQUPowerType pquPowerType)
    {
      // The setting becomes the tens and the power type the units: setting 2 with power type 1
      // casts 21. Distinct pairs stay distinct only while the power type value is 0 to 9.
      PQUUnit pquUnit = (PQUUnit)((int)pquUnitSetting * 10 + (int)pquPowerType);
      return pquUnit;
    }
  }
}
