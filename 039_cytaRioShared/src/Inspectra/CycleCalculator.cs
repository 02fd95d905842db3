/*
 * Turns trigger signals into cycle boundaries and feeds main-signal samples into per-cycle
 * calculations. ApplyConfiguration resolves the main, start, stop, reset and skip-data iterators
 * through the signal searcher, rebuilds the expert settings and collects validation messages. It
 * must run before Calculate, which uses the main and start iterators it sets. Calculate first
 * records the rising-edge positions of each trigger, then walks the main signal once, applying
 * stop, reset and start events in that order at each sample. The armed flags and the in-cycle flag
 * are fields, so edge detection and cycle state carry over from one Calculate call to the next.
 */
using qualelia.Expressions.Data;
using qualelia.Shared;
using cytaRio.Shared.Properties;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
  public class CycleCalculator : RepetitiveCalculator
  {
    public override ProfileBaseType ProfileType
    {
      get
      {
        return ProfileBaseType.Cycle;
      }
    }

    /// <summary>
    /// Null when the configured settings are not an InputSettingsCycle, because the cast uses as;
    /// CycleProfile and CycleSettings behave the same way.
    /// </summary>
    public InputSettingsCycle InputSettingsCycle
    {
      get
      {
        return inputSettings as InputSettingsCycle;
      }
    }

    public InspectraCycleProfile CycleProfile
    {
      get
      {
        return profile as InspectraCycleProfile;
      }
    }

    public CycleExpertSettings CycleSettings
    {
      get { return repetitiveSettings as CycleExpertSettings; }
    }

    protected IChannelDataIterator itSignal;

    /// <summary>
    /// The stop iterator is null unless the profile uses StartAndStopTrigger mode; reset and
    /// skip-data are null-checked before every use in Calculate.
    /// </summary>
    protected IChannelDataIterator itTriggerStartSignal;
    protected IChannelDataIterator itTriggerStopSignal;
    protected IChannelDataIterator itTriggerResetSignal;
    protected IChannelDataIterator itSkipDataSignal;

    /// <summary>
    /// True while a trigger is still high after its edge was recorded; a new edge counts only after
    /// the value drops to zero or below, and because these are fields a pulse spanning two
    /// Calculate calls is recorded once.
    /// </summary>
    protected bool bTriggerStartArmed;
    protected bool bTriggerStopArmed;
    protected bool bTriggerResetArmed;


    /// <summary>
    /// Set by a start event and cleared by a stop event; a reset leaves it unchanged.
    /// </summary>
    bool bInCycle;

    public CycleCalculator(ISignalSearcher signalSearcher,
      IProfileGetter profileGetter)
      : base(signalSearcher, profileGetter)
    {
      this.signalSearcher = signalSearcher;
      this.profileGetter = profileGetter;
      parameters = new CycleParameters();
    }

    /// <summary>
    /// Returns null when the base returns null. Start, main and, in start-and-stop mode, stop must
    /// resolve, while reset and skip-data are reported only when an id other than UnassignedId was
    /// given, so leaving them unassigned is accepted.
    /// </summary>
    public override Validation ApplyConfiguration(InputSettings ips, string profileName)
    {
      Validation als = base.ApplyConfiguration(ips, profileName);

      if (als == null)
        return null;

      itTriggerStartSignal = signalSearcher.Search(InputSettingsCycle.TriggerStart);

      itTriggerStopSignal = CycleProfile.TriggerMode == InspectraTriggerMode.StartAndStopTrigger ? signalSearcher.Search(InputSettingsCycle.TriggerStop) : null;

      itTriggerResetSignal = signalSearcher.Search(InputSettingsCycle.TriggerReset);

      itSignal = signalSearcher.Search(inputSettings.MainId);
      itSkipDataSignal = signalSearcher.Search(InputSettingsCycle.SkipData);

      string unit = itSignal != null ? signalSearcher.GetUnit(inputSettings.MainId) : "";

      // Without a main signal the settings get -1 as x base and an empty unit.
      repetitiveSettings = new CycleExpertSettings(CycleProfile, itSignal != null ? itSignal.xBase : -1, unit);


      if (itSignal == null)
      {
        als.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, Resources.Input));
      }
      if (itTriggerStartSignal == null)
      {
        // The missing start signal is named start trigger in start-and-stop mode and pulse trigger
        // otherwise.
        string trigger = CycleProfile.TriggerMode == InspectraTriggerMode.StartAndStopTrigger ? Resources.StartTrigger : Resources.PulseTrigger;
        als.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, trigger));
      }
      if (CycleProfile.TriggerMode == InspectraTriggerMode.StartAndStopTrigger && itTriggerStopSignal == null)
      {
        als.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, Resources.StopTrigger));
      }
      if (itTriggerResetSignal == null && inputSettings != null && InputSettingsCycle.TriggerReset != SpecialSignalValues.UnassignedId.ToString())
      {
        als.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, Resources.ResetTrigger));
      }
      if (itSkipDataSignal == null && inputSettings != null && InputSettingsCycle.SkipData != SpecialSignalValues.UnassignedId.ToString())
      {
        als.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, Resources.SkipData));
      }

      return als;
    }



    public override void Calculate(long firstX, long endX)
    {

      qualelia.TimeRange fileTimeRange = new qualelia.TimeRange(firstX, endX);

      // A sample above zero while disarmed records its X and arms; any sample at or below zero
      // disarms. Example: values 0, 1, 1, 0, 1 at X 10 to 14 record 11 and 14.
      List<long> listStart = new List<long>();
      itTriggerStartSignal.GotoX(firstX);
      while (!itTriggerStartSignal.IsEob())
      {
        if (itTriggerStartSignal.CurrentDouble > 0)
        {
          if (!bTriggerStartArmed)
          {
            listStart.Add(itTriggerStartSignal.CurrentX);
            bTriggerStartArmed = true;
          }
        }
        else
        {
          bTriggerStartArmed = false;
        }
        itTriggerStartSignal.Next();
      }
      List<long> listReset = new List<long>();
      if (itTriggerResetSignal != null)
      {
        itTriggerResetSignal.GotoX(firstX);
        while (!itTriggerResetSignal.IsEob())
        {
          if (itTriggerResetSignal.CurrentDouble > 0)
          {
            if (!bTriggerResetArmed)
            {
              listReset.Add(itTriggerResetSignal.CurrentX);
              bTriggerResetArmed = true;
            }
          }
          else
          {
            bTriggerResetArmed = false;
          }
          itTriggerResetSignal.Next();
        }
      }

      List<long> listStop = new List<long>();

      if (itTriggerStopSignal != null)
      {
        itTriggerStopSignal.GotoX(firstX);
        while (!itTriggerStopSignal.IsEob())
        {
          if (itTriggerStopSignal.CurrentDouble > 0)
          {
            if (!bTriggerStopArmed)
            {
              listStop.Add(itTriggerStopSignal.CurrentX);
              bTriggerStopArmed = true;
            }
          }
          else
          {
            bTriggerStopArmed = false;
          }
          itTriggerStopSignal.Next();
        }
      }
      else
      {
        // Without a stop signal each start edge also acts as a stop, so every pulse closes the
        // running rotation before opening the next.
        listStop.AddRange(listStart);
      }

      // long.MaxValue marks an exhausted list, so its comparison with currentX stays false for any
      // smaller X.
      long nextStart = listStart.Count > 0 ? listStart[0] : long.MaxValue;
      int nextStartIndex = listStart.Count > 0 ? 0 : -1;
      long nextReset = listReset.Count > 0 ? listReset[0] : long.MaxValue;
      int nextResetIndex = listReset.Count > 0 ? 0 : -1;
      long nextStop = listStop.Count > 0 ? listStop[0] : long.MaxValue;
      int nextStopIndex = listStop.Count > 0 ? 0 : -1;

      // Each event is handled at the first main sample whose X reaches it, at most one event of
      // each kind per sample; further past events are taken on following samples.
      itSignal.GotoX(firstX);
      while (!itSignal.IsEob())
      {
        long currentX = itSignal.CurrentX;

        // Stop runs before start so that, when both share an edge, the rotation is finished and
        // bInCycle cleared before the start branch tests it.
        if (nextStop <= currentX) // stop triggers
        {
          if (bInCycle)
          {
            if (currentCalculation != null)
            {
              // The calculation is evaluated and stored only when it needs no more raw cycles and
              // is valid; otherwise it stays open to collect further rotations.
              currentCalculation.FinishRawRotation(currentX);
              if (!currentCalculation.RequiresNewRawCycles()) // only in AveragingType.ThroughSubCycles
              {
                if (!currentCalculation.Invalid)
                {
                  currentCalculation.Calculate();
                  calculations.Add(currentCalculation);
                }
                currentCalculation = null;
              }
            }
            bInCycle = false;
          }
          ++nextStopIndex;
          nextStop = (nextStopIndex >= 0 && nextStopIndex < listStop.Count) ? listStop[nextStopIndex] : long.MaxValue;
        }


        // A reset discards the open raw cycle and the whole pending calculation with every
        // rotation gathered so far.
        if (nextReset <= currentX) // reset triggers
        {
          if (currentCalculation != null)
          { 
            if (currentCalculation.CurrentRawCycle != null) 
              currentCalculation.CurrentRawCycle.ThrowAway(currentX);
            currentCalculation = null;
          }
          ++nextResetIndex;
          nextReset = (nextResetIndex >= 0 && nextResetIndex < listReset.Count) ? listReset[nextResetIndex] : long.MaxValue;
        }

        if (nextStart <= currentX) // start triggers
        {
          // A start with no stop since the previous start abandons the current calculation, so a
          // fresh one is built below.
          if (bInCycle && currentCalculation != null)
          {
            if (currentCalculation.CurrentRawCycle != null) 
              currentCalculation.CurrentRawCycle.ThrowAway(currentX);
            currentCalculation = null;
          }

          // Between cycles an open calculation gains another rotation; otherwise a new one is
          // created with values taken at currentX. Rotations begin at the trigger X, which can lie
          // before currentX.
          if (currentCalculation != null)
          {
            cycleCounter++;
            currentCalculation.StartRawRotation(nextStart, cycleCounter);
          }
          else
          {
            currentCalculation = new CycleCalculation(
              repetitiveSettings as CycleExpertSettings,
              parameters.CreateValues(currentX));
            cycleCounter++;
            currentCalculation.StartRawRotation(nextStart, cycleCounter);
          }
          bInCycle = true;
          ++nextStartIndex;
          nextStart = (nextStartIndex >= 0 && nextStartIndex < listStart.Count) ? listStart[nextStartIndex] : long.MaxValue;
        }

        // Samples go in whenever a calculation exists and its raw cycle is a valid
        // RawCycle_CycleExpert, whatever bInCycle is; a true skip-data value at currentX drops the
        // sample.
        if (currentCalculation != null)
        {
          bool bAddValue = true;
          if (itSkipDataSignal != null)
          {
            itSkipDataSignal.GotoX(currentX);
            bAddValue = !itSkipDataSignal.CurrentBool;
          }
          if (bAddValue)
          {
            RawCycle_CycleExpert rawCycle = currentCalculation.CurrentRawCycle as RawCycle_CycleExpert;
            if (rawCycle != null && !rawCycle.Invalid) 
            {
              rawCycle.AddValue(itSignal.CurrentDouble); 
            }
          }
        }
        itSignal.Next();
      }

    }

    public List<InspectraCycleResult> GetResults()
    {
      return GetResults<InspectraCycleResult>();
    }
  }
}
