/*
 * Derives cycle settings from a cycle profile: sub-cycle count (1 when sub-cycles are off), cycles
 * per calculation, samples per cycle and averaging type, then has the subclass fill List.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
  public abstract class CycleSettingsBase : RepetitiveSettings
  {
    public int NumberOfSubCyclesPerCycle;

    public FunctionAndNumber[] List = new FunctionAndNumber[0];

    public CycleSettingsBase(InspectraCycleProfile profile, int timebase, string unit) : base(profile, timebase, unit)
    {
      NumberOfSubCyclesPerCycle = profile.UseSubCycles ? profile.NrSubCycles : 1;

      NrCyclesPerCalculation = profile.NrCyclesPerCalculation;
      // Example: 4 sub-cycles of 100 samples give 400 samples per cycle.
      NumberOfSamplesPerCycle = profile.NrSamplesPerSubCycle * NumberOfSubCyclesPerCycle;

      AveragingType = profile.AveragingType;

      // Runs before any derived constructor body, so InitList overrides see only fields set so
      // far.
      InitList();
    }

    protected abstract List<InspectraAnalogSignalFunction> GetFunctions(InspectraCycleProfile profile);

    protected abstract void InitList();

    public int NumberOfSamplesPerSubCycle
    {
      get
      {
        return NumberOfSamplesPerCycle / NumberOfSubCyclesPerCycle;
      }
    }

  }
}
