/*
 * Keeps power-value signal numbers for AllPowersFromGrid and PhasePower1 to 3, one PowerSignalNrs
 * per slot, and turns assigned numbers into [module:signal] ids.
 */
using System;

namespace cytaRio.Shared.PQU
{
  [Serializable]
  public class PQUFunctionPowerInfo : PQUFunctionInfo
  {
    public PQUAggregationIntervalType AggregationIntervalType;

    private static int NrValues = 4;

    private PowerSignalNrs[] SignalNrs = new PowerSignalNrs[NrValues];

    public PQUFunctionPowerInfo(PQUCalcInfo calcInfo)
      : base(calcInfo)
    {
      for (int i = 0; i < NrValues; ++i)
        SignalNrs[i] = new PowerSignalNrs();
    }

    /// <summary>
    /// Any other input maps to -1, which makes IsAvailable false, GetSignalNr -1, GetId empty and
    /// SetInput a no-op.
    /// </summary>
    int GetIndex(PQUInput input)
    {
      if (input == PQUInput.AllPowersFromGrid) return 0;
      if (input == PQUInput.PhasePower1) return 1;
      if (input == PQUInput.PhasePower2) return 2;
      if (input == PQUInput.PhasePower3) return 3;

      return -1; // should not happen
    }

    public bool IsAvailable(PowerValue powerValue, PQUInput input)
    {
      int index = GetIndex(input);
      if (index < 0) return false;

      // A signal number of zero or more counts as assigned.
      return SignalNrs[index].GetSignalNr(powerValue) >= 0;
    }

    public int GetSignalNr(PowerValue powerValue, PQUInput input)
    {
      int index = GetIndex(input);
      if (index < 0) return -1;

      return SignalNrs[index].GetSignalNr(powerValue);
    }

    public string GetId(PowerValue powerValue, PQUInput input)
    {
      int signalNr = GetSignalNr(powerValue, input);

      if (signalNr < 0) return string.Empty;
      int moduleNr = CalcInfo.ModuleNr;
      // Example: module 3 and signal 12 give [3:12].
      return "[" + moduleNr + ":" + signalNr + "]";
    }

    public void SetInput(PQUInput pquInput, PowerValue powerValue, int signalNr)
    {
      int index = GetIndex(pquInput);
      if (index < 0 || index >= NrValues) return;
      SignalNrs[index].SetSignalNr(powerValue, signalNr);
    }
  }
}
