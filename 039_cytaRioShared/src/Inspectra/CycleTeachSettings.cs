/*
 * Teach-mode settings. They store the two event numbers and the number of bands used for signals.
 * Event mode, monitoring mode and the monitored function are all derived from EventNumber1 through
 * CycleTeachEventNumbers. GetFunctions ensures the monitored function is always calculated for
 * every band, which CycleTeachCalculation relies on when it reads that value from allValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.Inspectra
{
    public class CycleTeachSettings:CycleExpertSettings
    {
        private int nrBandsForSignals;

        public CycleTeachSettings(InspectraCycleProfile profile, int timebase, string unit, int eventNumber1, int eventNumber2, int nrBandsForSignals)
            : base(profile, timebase, unit)
        {
            EventNumber1 = eventNumber1;
            EventNumber2 = eventNumber2;
            this.nrBandsForSignals = nrBandsForSignals;
        }

        protected override List<InspectraAnalogSignalFunction> GetFunctions(InspectraCycleProfile profile)
        {
            //In learning phase, the monitored function must be calculated as well!
            List<InspectraAnalogSignalFunction> FunctionsToUse = profile.CalculationProperties.BandFunctions.ChosenFunctions;
            InspectraCycleTeachProfile TeachProfile = profile as InspectraCycleTeachProfile;
            // A profile that is not a teach profile gets the chosen functions unchanged.
            if (TeachProfile == null)
            {
                return FunctionsToUse;
            }
            InspectraAnalogSignalFunction monitoredFunction = MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(TeachProfile.MonitoringMode, profile.ProfileType);
            if (FunctionsToUse.Contains(monitoredFunction))
            {
                return FunctionsToUse;
            }
            // Copies the list before adding to it, so the profile's own ChosenFunctions list is
            // not modified.
            FunctionsToUse = new List<InspectraAnalogSignalFunction>(FunctionsToUse);
            FunctionsToUse.Add(monitoredFunction);
            return FunctionsToUse;
        }

        public int NrBandsForSignals
        {
            get { return nrBandsForSignals; }
        }
        /// <summary>
        /// -1 means the event is not configured, and CycleTeachCalculation skips negative event
        /// numbers.
        /// </summary>
        public int EventNumber1 = -1;
        public int EventNumber2 = -1;

        public InspectraEventMode EventMode
        {
            get { return CycleTeachEventNumbers.Instance.GetEventMode(EventNumber1); }
        }
        public InspectraTeachMonitoringMode MonitoringMode
        {
            get { return CycleTeachEventNumbers.Instance.GetTeachMonitoringMode(EventNumber1); }
        }

        public InspectraAnalogSignalFunction MonitoredFunction
        {
            get
            {
                return MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(MonitoringMode, ProfileBaseType.CycleTeach);
            }
        }
    }
}
