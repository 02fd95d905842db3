/*
 * Adds taught reference values to a spectrum band result and exposes them through
 * ITeachBandresult. The monitoring mode comes from the first event result's number; it maps to the
 * monitored spectrum function and so to MonitoredValue. Alarm limits are read through
 * SpectrumTeachEventNumbers and are NaN when the event is missing. References start as NaN,
 * meaning inactive, and ResetResultValues returns them to that state.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class InspectraTeachBandResult : InspectraBandResult, ITeachBandresult
    {
        private TeachReferenceValues referenceValues;

        /// <summary>
        /// Uses only the first event result; an empty list falls back to PeakOrMaximum.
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

        /// <summary>
        /// MonitoringMode selects the function and GetValue reads it; a function outside the five
        /// spectrum values reads 0.0.
        /// </summary>
        public double MonitoredValue
        {
            get
            {
                return GetValue(MonitoredFunction);
            }
        }

        public InspectraAnalogSignalFunction MonitoredFunction
        {
            get
            {
                return MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(MonitoringMode, ProfileBaseType.SpectrumTeach);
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

        /// <summary>
        /// All three references start as NaN, so every Reference*Active property is false until a
        /// value is set.
        /// </summary>
        public InspectraTeachBandResult(int bandNumber)
            : base(bandNumber)
        {
            referenceValues = default(TeachReferenceValues);
            referenceValues.ReferenceMin = double.NaN;
            referenceValues.ReferenceMax = double.NaN;
            referenceValues.ReferenceAvg = double.NaN;
        }

        /// <summary>
        /// Gives NaN for a missing event, so a NaN check separates an absent limit from a real one.
        /// </summary>
        public double GetUpperAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(SpectrumTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, true));
            return eventResult?.Limit ?? double.NaN;
        }

        public double GetLowerAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(SpectrumTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, false));
            return eventResult?.Limit ?? double.NaN;
        }

        public double GetAlertAlarmAlarmLimit(InspectraEventMode mode)
        {
            EventResult eventResult = GetEventResult(SpectrumTeachEventNumbers.Instance.GetEventNumber(mode, MonitoringMode, true));
            return eventResult?.Limit ?? double.NaN;
        }

        public override void CloneHelp(BandResult clone)
        {
            base.CloneHelp(clone);
            if (clone is InspectraTeachBandResult inspectraTeachBandResult)
            {
                inspectraTeachBandResult.ReferenceValues = referenceValues;
            }
        }

        public override BandResult Clone()
        {
            // The constructor sets NaN references, and CloneHelp then overwrites them with this
            // instance's values.
            InspectraTeachBandResult inspectraTeachBandResult = new InspectraTeachBandResult(bandNumber);
            CloneHelp(inspectraTeachBandResult);
            return inspectraTeachBandResult;
        }

        public override void ResetResultValues()
        {
            base.ResetResultValues();
            // The bInvalid constructor sets all three references to NaN.
            referenceValues = new TeachReferenceValues(bInvalid: true);
        }
    }
}
