using System;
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

        public TriggerConfiguration()
        {
            TriggerSignal = SignalId.Unassigned;
            Type = TriggerType.RisingEdge;
            Level = 0;
            PeriodicTrigger = new PeriodicTriggerConfiguration();
        }

        public bool IsSame(TriggerConfiguration other)
        {
            if (other == null)
                return false;
            return TriggerSignal == other.TriggerSignal && Type == other.Type && Level == other.Level
                && UsePeriodicTrigger == other.UsePeriodicTrigger && PeriodicTrigger.IsSame(other.PeriodicTrigger)
                && TriggerOnFile == other.TriggerOnFile;
        }

        public TriggerConfiguration Clone()
        {
            TriggerConfiguration c = (TriggerConfiguration)MemberwiseClone();
            c.PeriodicTrigger = PeriodicTrigger.Clone();
            return c;
        }
    }
}
