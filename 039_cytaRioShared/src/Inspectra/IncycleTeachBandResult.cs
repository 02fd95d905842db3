/*
 * Adds taught reference values (minimum, maximum, average) to a cycle band result and exposes them
 * through ITeachBandresult. The monitoring mode comes from the first event result's number; it
 * selects the monitored function and so MonitoredValue. The alarm-limit getters read event limits
 * through CycleTeachEventNumbers. A NaN reference counts as inactive, and ResetResultValues sets
 * all three references to NaN.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public struct TeachReferenceValues
    {
        public double ReferenceMin;

        public double ReferenceMax;

        public double ReferenceAvg;

        /// <summary>
        /// true fills all three references with NaN, which the Reference*Active properties read as
        /// inactive; false fills them with 0.0, which counts as active.
        /// </summary>
        public TeachReferenceValues(bool bInvalid)
        {
            if (bInvalid)
            {
                ReferenceMin = (ReferenceMax = (ReferenceAvg = double.NaN));
            }
            else
            {
                ReferenceMin = (ReferenceMax = (ReferenceAvg = 0.0));
            }
        }
    }

    [Serializable]
    public class IncycleTeachBandResult : IncycleBandResult, ITeachBandresult
    {
        private TeachReferenceValues referenceValues;

        /// <summary>
        /// Taken from the first event result only; with no event results it defaults to
        /// PeakOrMaximum.
        /// </summary>
        public InspectraTeachMonitoringMode MonitoringMode
        {
            get
            {
                if (eventResults.Count > 0)
                {
                    return CycleTeachEventNumbers.Instance.GetTeachMonitoringMode(eventResults[0].EventNumber);
                }

                return InspectraTeachMonitoringMode.PeakOrMaximum;
            }
        }

        /// <summary>
        /// Because this is a struct, the getter returns a copy: changing fields on the returned
        /// value leaves this band unchanged, so use ReferenceMin/Max/Avg or assign a whole struct.
        /// </summary>
        public TeachReferenceValues ReferenceValues
        {
            get
            {
                return referenceValues;
            }
            set
            {
                referenceValues = value;
            }
        }

        public InspectraAnalogSignalFunction MonitoredFunction
        {
            get
            {
                return MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(MonitoringMode, ProfileBaseType.CycleTeach);
            }
        }

        /// <summary>
        /// MonitoringMode picks the monitored cycle function and GetValue reads it, so after a
        /// reset this reads 0.0.
        /// </summary>
        public double MonitoredValue
        {
            get
            {
                return GetValue(MonitoredFunction);
            }
        }

        public bool ReferenceMinActive => !DoubleEx.IsNaNOrInfinity(referenceValues.ReferenceMin);

        public bool ReferenceMaxActive => !DoubleEx.IsNaNOrInfinity(referenceValues.ReferenceMax);

        public bool ReferenceAvgActive => !DoubleEx.IsNaNOrInfinity(referenceValues.ReferenceAvg);

        public double ReferenceMin
        {
            get
            {
                return referenceValues.ReferenceMin;
            }
            set
            {
                referenceValues.ReferenceMin = value;
            }
        }

        public double ReferenceMax
        {
            get
            {
                return referenceValues.ReferenceMax;
            }
            set
            {
                referenceValues.ReferenceMax = value;
            }
        }

        public double ReferenceAvg
        {
            get
            {
                return referenceValues.ReferenceAvg;
            }
            set
            {
                referenceValues.ReferenceAvg = value;
            }
        }

        public IncycleTeachBandResult(int bandNumber, TeachReferenceValues r)
            : base(bandNumber)
        {
            referenceValues = r;
        }

        /// <summary>
        /// A missing event gives 0.0 here, unlike the NaN returned by DifferenceValueHelp's private
        /// limit readers.
        /// </summary>
        public double GetUpperAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(CycleTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, true));
            return eventResult?.Limit ?? 0.0;
        }

        public double GetLowerAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(CycleTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, false));
            return eventResult?.Limit ?? 0.0;
        }

        /// <summary>
        /// Same lookup as GetUpperAlarmLimit; only the mode argument differs.
        /// </summary>
        public double GetAlertAlarmAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(CycleTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, true));
            return eventResult?.Limit ?? 0.0;
        }

        public override void CloneHelp(BandResult clone)
        {
            base.CloneHelp(clone);
            if (clone is IncycleTeachBandResult incycleTeachBandResult)
            {
                incycleTeachBandResult.ReferenceValues = referenceValues;
            }
        }

        public override BandResult Clone()
        {
            // The references go into the constructor and are copied again by CloneHelp.
            IncycleTeachBandResult incycleTeachBandResult = new IncycleTeachBandResult(bandNumber, referenceValues);
            CloneHelp(incycleTeachBandResult);
            return incycleTeachBandResult;
        }

        public override void ResetResultValues()
        {
            // After the base reset all references become NaN, so every Reference*Active property
            // reports false.
            base.ResetResultValues();
            ReferenceMin = double.NaN;
            ReferenceMax = double.NaN;
            ReferenceAvg = double.NaN;
        }
    }
}
