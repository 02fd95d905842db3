/*
 * Records which module signal numbers hold symmetry results, split into a voltage set and a
 * current set. SymmetrySignalNrs stores one number per phase amplitude and angle, per Positive,
 * Negative and Zero amplitude and angle, and two ratio numbers, all starting at -1 for unassigned.
 * PQUFunctionSymmetryInfo picks the set from the PQU input, forwards get and set calls to it and
 * formats assigned numbers as [module:signal] ids. Ratio numbers are always read and written
 * through the voltage set.
 */
using System;

namespace cytaRio.Shared.PQU
{
  [Serializable]
  public class SymmetrySignalNrs
  {
    int Phase1AmpSignalNr;
    int Phase2AmpSignalNr;
    int Phase3AmpSignalNr;
    int PositiveAmpSignalNr;
    int NegativeAmpSignalNr;
    int ZeroAmpSignalNr;

    int Phase1AngleSignalNr;
    int Phase2AngleSignalNr;
    int Phase3AngleSignalNr;
    int PositiveAngleSignalNr;
    int NegativeAngleSignalNr;
    int ZeroAngleSignalNr;

    int PhaseNegativeRatio;
    int PhaseZeroRatio;

    /// <summary>
    /// Every slot starts at -1, the value the getters return and the availability checks treat as
    /// unassigned.
    /// </summary>
    public SymmetrySignalNrs()
    {
      Phase1AmpSignalNr = -1;
      Phase2AmpSignalNr = -1;
      Phase3AmpSignalNr = -1;
      PositiveAmpSignalNr = -1;
      NegativeAmpSignalNr = -1;
      ZeroAmpSignalNr = -1;

      Phase1AngleSignalNr = -1;
      Phase2AngleSignalNr = -1;
      Phase3AngleSignalNr = -1;
      PositiveAngleSignalNr = -1;
      NegativeAngleSignalNr = -1;
      ZeroAngleSignalNr = -1;

      PhaseNegativeRatio = -1;
      PhaseZeroRatio = -1;
    }

    /// <summary>
    /// Phase slots are chosen by input: phase 1 and phase 2 voltage or current have their own
    /// slots, and any other input, including PhaseVoltage3 and the Voltages or Currents group,
    /// falls through to phase 3. A SymmetryValue other than the four handled returns -1.
    /// </summary>
    public int GetSignalNr(SymmetryValue symmetryValue, bool bAmplitude, PQUInput input)
    {
      if (symmetryValue == SymmetryValue.Phase)
      {
        if (bAmplitude)
        {
          if (input == PQUInput.PhaseVoltage1 || input == PQUInput.PhaseCurrent1) return Phase1AmpSignalNr;
          else if (input == PQUInput.PhaseVoltage2 || input == PQUInput.PhaseCurrent2) return Phase2AmpSignalNr;
          else return Phase3AmpSignalNr;
        }
        else
        {
          if (input == PQUInput.PhaseVoltage1 || input == PQUInput.PhaseCurrent1) return Phase1AngleSignalNr;
          else if (input == PQUInput.PhaseVoltage2 || input == PQUInput.PhaseCurrent2) return Phase2AngleSignalNr;
          else return Phase3AngleSignalNr;
        }
      }
      else if (symmetryValue == SymmetryValue.Positive)
      {
        if (bAmplitude) return PositiveAmpSignalNr;
        else return PositiveAngleSignalNr;
      }
      else if (symmetryValue == SymmetryValue.Negative)
      {
        if (bAmplitude) return NegativeAmpSignalNr;
        else return NegativeAngleSignalNr;
      }
      else if (symmetryValue == SymmetryValue.Zero)
      {
        if (bAmplitude) return ZeroAmpSignalNr;
        else return ZeroAngleSignalNr;
      }

      return -1;
    }

    /// <summary>
    /// Follows the same input-to-slot rule as GetSignalNr, so a group input writes the phase 3
    /// slot; an unhandled SymmetryValue changes nothing.
    /// </summary>
    public void SetSignalNr(SymmetryValue symmetryValue, bool bAmplitude, int signalNr, PQUInput input)
    {
      if (symmetryValue == SymmetryValue.Phase)
      {
        if (bAmplitude)
        {
          if (input == PQUInput.PhaseVoltage1 || input == PQUInput.PhaseCurrent1) Phase1AmpSignalNr = signalNr;
          else if (input == PQUInput.PhaseVoltage2 || input == PQUInput.PhaseCurrent2) Phase2AmpSignalNr = signalNr;
          else Phase3AmpSignalNr = signalNr;
        }
        else
        {
          if (input == PQUInput.PhaseVoltage1 || input == PQUInput.PhaseCurrent1) Phase1AngleSignalNr = signalNr;
          else if (input == PQUInput.PhaseVoltage2 || input == PQUInput.PhaseCurrent2) Phase2AngleSignalNr = signalNr;
          else Phase3AngleSignalNr = signalNr;
        }
      }
      else if (symmetryValue == SymmetryValue.Positive)
      {
        if (bAmplitude) PositiveAmpSignalNr = signalNr;
        else PositiveAngleSignalNr = signalNr;
      }
      else if (symmetryValue == SymmetryValue.Negative)
      {
        if (bAmplitude) NegativeAmpSignalNr = signalNr;
        else NegativeAngleSignalNr = signalNr;
      }
      else if (symmetryValue == SymmetryValue.Zero)
      {
        if (bAmplitude) ZeroAmpSignalNr = signalNr;
        else ZeroAngleSignalNr = signalNr;
      }
    }

    /// <summary>
    /// True selects the negative ratio, false the zero ratio; the two-argument SetSignalNr writes
    /// the same pair.
    /// </summary>
    public int GetRatioSignalNr(bool bNegative)
    {
      if (bNegative) return PhaseNegativeRatio;
      return PhaseZeroRatio;
    }

    public void SetSignalNr(bool bNegative, int signalNr)
    {
      if (bNegative) PhaseNegativeRatio = signalNr;
      else PhaseZeroRatio = signalNr;
    }
  }

  [Serializable]
  public class PQUFunctionSymmetryInfo : PQUFunctionInfo
  {
    /// <summary>
    /// Slot 0 holds voltages and slot 1 currents, as chosen by GetIndex.
    /// </summary>
    private static int NrValues = 2; // Voltages and Currents
    public PQUAggregationIntervalType AggregationIntervalType;

    private SymmetrySignalNrs[] SignalNrs;

    public PQUFunctionSymmetryInfo(PQUCalcInfo calcInfo)
      : base(calcInfo)
    {
      SignalNrs = new SymmetrySignalNrs[NrValues];
      for (int i = 0; i < NrValues; ++i)
        SignalNrs[i] = new SymmetrySignalNrs();
    }

    /// <summary>
    /// Other inputs, such as neutral or line inputs, get -1, which callers turn into false, -1, an
    /// empty id or an ignored set.
    /// </summary>
    int GetIndex(PQUInput input)
    {
      if (input == PQUInput.Voltages ||
        input == PQUInput.PhaseVoltage1 || input == PQUInput.PhaseVoltage2 || input == PQUInput.PhaseVoltage3) return 0;
      if (input == PQUInput.Currents || input == PQUInput.PhaseCurrent1 || input == PQUInput.PhaseCurrent2 || input == PQUInput.PhaseCurrent3) return 1;

      return -1; // should not happen
    }

    public bool IsAvailable(SymmetryValue symmetryValue, bool bAmplitude, PQUInput input)
    {
      int index = GetIndex(input);
      if (index < 0) return false;

      return SignalNrs[index].GetSignalNr(symmetryValue, bAmplitude, input) >= 0;
    }

    /// <summary>
    /// Ratios are stored only in the voltage set, so every ratio method passes PQUInput.Voltages to
    /// GetIndex.
    /// </summary>
    public bool IsRatioAvailable(bool bNegativeRatio)
    {
      int index = GetIndex(PQUInput.Voltages);
      if (index < 0) return false;

      return SignalNrs[index].GetRatioSignalNr(bNegativeRatio) >= 0;
    }

    public int GetSignalNr(SymmetryValue symmetryValue, bool bAmplitude, PQUInput input)
    {
      int index = GetIndex(input);
      if (index < 0) return -1;

      return SignalNrs[index].GetSignalNr(symmetryValue, bAmplitude, input);
    }

    public int GetRatioSignalNr(bool bNegative)
    {
      int index = GetIndex(PQUInput.Voltages);
      if (index < 0) return -1;

      return SignalNrs[index].GetRatioSignalNr(bNegative);
    }

    public string GetId(SymmetryValue symmetryValue, bool bAmplitude, PQUInput input)
    {
      int signalNr = GetSignalNr(symmetryValue, bAmplitude, input);

      if (signalNr < 0) return string.Empty;
      int moduleNr = CalcInfo.ModuleNr;
      // Example: module 2 and signal 5 give [2:5]; an unassigned signal gives an empty string.
      return "[" + moduleNr + ":" + signalNr + "]";
    }

    public string GetRatioId(bool bNegative)
    {
      int signalNr = GetRatioSignalNr(bNegative);

      if (signalNr < 0) return string.Empty;
      int moduleNr = CalcInfo.ModuleNr;
      return "[" + moduleNr + ":" + signalNr + "]";
    }

    /// <summary>
    /// Inputs outside both sets are ignored without error.
    /// </summary>
    public void SetInput(PQUInput pquInput, SymmetryValue symmetryValue, bool bAmplitude, int signalNr)
    {
      int index = GetIndex(pquInput);
      if (index < 0 || index >= NrValues) return;
      SignalNrs[index].SetSignalNr(symmetryValue, bAmplitude, signalNr, pquInput);
    }

    public void SetInput(bool bNegative, int signalNr)
    {
      int index = GetIndex(PQUInput.Voltages);
      if (index < 0 || index >= NrValues) return;
      SignalNrs[index].SetSignalNr(bNegative, signalNr);
    }
  }
}
