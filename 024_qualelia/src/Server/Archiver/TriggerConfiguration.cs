using System;
using System.Collections.Generic;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>Starts a recording every PeriodMinutes, counted from StartHours:StartMinutes.</summary>
    [Serializable]
    public class PeriodicTriggerConfiguration
    {
        public int PeriodMinutes = 60;
        public int StartHours;
        public int StartMinutes;

        public TimeSpan StartTime
        {
            get { return new TimeSpan(StartHours, StartMinutes, 0); }
            set { StartHours = value.Hours; StartMinutes = value.Minutes; }
        }

        public bool IsSame(PeriodicTriggerConfiguration other)
        {
            return other != null && PeriodMinutes == other.PeriodMinutes && StartHours == other.StartHours && StartMinutes == other.StartMinutes;
        }

        public PeriodicTriggerConfiguration Clone()
        {
            return (PeriodicTriggerConfiguration)MemberwiseClone();
        }
    }

    /// <summary>
    /// A start or stop condition of a recording: an edge or level of a signal, a periodic time,
    /// or (for video) the start or end of the data file.
    /// </summary>
    [Serializable]
    public class TriggerConfiguration
    {
        public SignalId TriggerSignal;
        public TriggerType Type;
        public double Level;
        public bool UsePeriodicTrigger;
        public PeriodicTriggerConfiguration PeriodicTrigger;
        public bool TriggerOnFile;
        /// <summary>Triggers on any signal of TriggerPool instead of TriggerSignal.</summary>
        public bool UseTriggerPool;
        public TriggerPoolConfiguration TriggerPool;
        /// <summary>A stop trigger: stops when the technostring signal TechnoId changes.</summary>
        public bool UseTechno;
        public SignalId TechnoId;

        public TriggerConfiguration()
        {
            TriggerSignal = SignalId.Unassigned;
            Type = TriggerType.RisingEdge;
            Level = 0;
            PeriodicTrigger = new PeriodicTriggerConfiguration();
            TriggerPool = new TriggerPoolConfiguration();
            TechnoId = SignalId.Unassigned;
        }

        public bool IsSame(TriggerConfiguration other)
        {
            if (other == null)
                return false;
            return TriggerSignal == other.TriggerSignal && Type == other.Type && Level == other.Level
                && UsePeriodicTrigger == other.UsePeriodicTrigger && PeriodicTrigger.IsSame(other.PeriodicTrigger)
                && TriggerOnFile == other.TriggerOnFile && UseTriggerPool == other.UseTriggerPool
                && TriggerPool.IsSame(other.TriggerPool) && UseTechno == other.UseTechno && TechnoId == other.TechnoId;
        }

        public TriggerConfiguration Clone()
        {
            TriggerConfiguration c = (TriggerConfiguration)MemberwiseClone();
            c.PeriodicTrigger = PeriodicTrigger.Clone();
            c.TriggerPool = TriggerPool.Clone();
            return c;
        }
    }

    /// <summary>
    /// The trigger pool of a level's start or stop trigger: the signals (and external triggers) any
    /// of which triggers, on their level or on a rising edge.
    /// </summary>
    [Serializable]
    public class TriggerPoolConfiguration
    {
        public bool LevelTrigger;
        public List<SignalId> Signals = new List<SignalId>();
        public List<ExternalTrigger> ExternalTriggers = new List<ExternalTrigger>();

        public bool IsSame(TriggerPoolConfiguration other)
        {
            if (other == null || LevelTrigger != other.LevelTrigger || Signals.Count != other.Signals.Count
                || ExternalTriggers.Count != other.ExternalTriggers.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
                if (Signals[i] != other.Signals[i])
                    return false;
            for (int i = 0; i < ExternalTriggers.Count; i++)
                if (!ExternalTriggers[i].IsSame(other.ExternalTriggers[i]))
                    return false;
            return true;
        }

        public TriggerPoolConfiguration Clone()
        {
            TriggerPoolConfiguration c = (TriggerPoolConfiguration)MemberwiseClone();
            c.Signals = new List<SignalId>(Signals);
            c.ExternalTriggers = new List<ExternalTrigger>(ExternalTriggers);
            return c;
        }
    }
}
