/*
 * Computes how far a teach band's monitored value lies from its limits. The limits come either
 * from taught reference values (minimum, maximum, average) or from alarm limits stored in event
 * results. The result is a plain difference or goes through PercentualDifference. Each limit
 * lookup maps the event mode, the monitoring mode and an upper/lower or alert/alarm flag to an
 * event number through TeachEventNumbers, picked by whether the band is an IncycleBandResult, and
 * then reads that event's Limit. The public lower/upper and alert/alarm helpers treat a missing
 * event as 0.0, while the private readers return NaN so callers' NaN checks skip that side.
 */
using System.Linq;

namespace cytaRio.Shared.Inspectra
{
    public class DifferenceValueHelp
    {
        /// <summary>
        /// Reads the lower (false) and upper (true) lower/upper event limits and lets
        /// PercentualDifference pick the larger deviation; a missing event contributes a limit of
        /// 0.0.
        /// </summary>
        public static double GetBiggestPercentualDifferenceLowerUpper(ITeachBandresult br)
        {
            TeachEventNumbers instance = TeachEventNumbers.GetInstance(br is IncycleBandResult);
            int num = instance.GetEventNumber(InspectraEventMode.LowerUpper, br.MonitoringMode, false);
            int num2 = instance.GetEventNumber(InspectraEventMode.LowerUpper, br.MonitoringMode, true);
            return PercentualDifference.GetBiggestPercentualDifferenceLowerUpper(br.MonitoredValue, br.GetEventResult(num)?.Limit ?? 0.0, br.GetEventResult(num2)?.Limit ?? 0.0);
        }

        /// <summary>
        /// The flag goes straight to GetEventNumber as its third argument, so it selects which of
        /// the two alert/alarm events supplies the limit; a missing event gives 0.0.
        /// </summary>
        public static double GetPercentualDifferenceAlertAlarm(ITeachBandresult br, bool bAlertFalseAlarmTrue)
        {
            int eventNumber = TeachEventNumbers.GetInstance(br is IncycleBandResult).GetEventNumber(InspectraEventMode.AlertAlarm, br.MonitoringMode, bAlertFalseAlarmTrue);
            return PercentualDifference.GetPercentualDifferenceAlertAlarm(br.MonitoredValue, br.GetEventResult(eventNumber)?.Limit ?? 0.0);
        }

        /// <summary>
        /// Only AlertAlarm is special-cased, and always with the flag set to true; every other
        /// event mode falls through to the larger lower/upper deviation.
        /// </summary>
        public static double GetPercentualDifferenceForSignal(ITeachBandresult br, InspectraEventMode eventMode)
        {
            if (eventMode == InspectraEventMode.AlertAlarm)
            {
                return GetPercentualDifferenceAlertAlarm(br, bAlertFalseAlarmTrue: true);
            }

            return GetBiggestPercentualDifferenceLowerUpper(br);
        }

        /// <summary>
        /// Same event lookup as the percentual variant, but the two limits are handed to
        /// AbsoluteDifference.
        /// </summary>
        public static double GetBiggestAbsoluteDifferenceLowerUpper(ITeachBandresult br)
        {
            TeachEventNumbers instance = TeachEventNumbers.GetInstance(br is IncycleBandResult);
            int num = instance.GetEventNumber(InspectraEventMode.LowerUpper, br.MonitoringMode, false);
            int num2 = instance.GetEventNumber(InspectraEventMode.LowerUpper, br.MonitoringMode, true);
            return AbsoluteDifference.GetBiggestAbsoluteDifferenceLowerUpper(br.MonitoredValue, br.GetEventResult(num)?.Limit ?? 0.0, br.GetEventResult(num2)?.Limit ?? 0.0);
        }

        public static double GetAbsoluteDifferenceAlertAlarm(ITeachBandresult br, bool bAlertFalseAlarmTrue)
        {
            int eventNumber = TeachEventNumbers.GetInstance(br is IncycleBandResult).GetEventNumber(InspectraEventMode.AlertAlarm, br.MonitoringMode, bAlertFalseAlarmTrue);
            return AbsoluteDifference.GetAbsoluteDifferenceAlertAlarm(br.MonitoredValue, br.GetEventResult(eventNumber)?.Limit ?? 0.0);
        }

        /// <summary>
        /// Mirrors GetPercentualDifferenceForSignal: AlertAlarm reads the event selected by true,
        /// and any other mode uses the larger lower/upper absolute deviation.
        /// </summary>
        public static double GetAbsoluteDifferenceForSignal(ITeachBandresult br, InspectraEventMode eventMode)
        {
            if (eventMode == InspectraEventMode.AlertAlarm)
            {
                return GetAbsoluteDifferenceAlertAlarm(br, bAlertFalseAlarmTrue: true);
            }

            return GetBiggestAbsoluteDifferenceLowerUpper(br);
        }

        /// <summary>
        /// Measures the monitored value against the band's taught reference values rather than its
        /// alarm limits. A NaN or infinite monitored value gives 0.0. With bOnlyExceededLimits,
        /// lower/upper mode reports only values outside the band, and alert/alarm mode reports only
        /// positive results. Cases not handled below, such as a percentage in lower/upper mode with
        /// another reference kind, or another event mode, end at the final return of 0.0.
        /// </summary>
        public static double GetDifferenceValue_Reference(ITeachBandresult br, InspectraEventMode eventMode, InspectraTeachReferenceForLimits referenceForLimits, bool bPercentage, bool bOnlyExceededLimits)
        {
            double monitoredValue = br.MonitoredValue;
            if (DoubleEx.IsNaNOrInfinity(monitoredValue))
            {
                return 0.0;
            }

            if (bPercentage)
            {
                if (eventMode == InspectraEventMode.LowerUpper)
                {
                    if (referenceForLimits == InspectraTeachReferenceForLimits.Average)
                    {
                        if (DoubleEx.IsNaNOrInfinity(br.ReferenceAvg))
                        {
                            return 0.0;
                        }

                        // Without the exceeded-only filter, the deviation from the average is
                        // returned wherever the value lies.
                        if (!bOnlyExceededLimits)
                        {
                            return PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceAvg);
                        }

                        // With the filter, the alarm limits decide whether to report, but the
                        // difference is still taken to the average; a missing limit reads as NaN,
                        // so that side never triggers.
                        double lowerAlarmLimit = GetLowerAlarmLimit(br, eventMode);
                        if (!DoubleEx.IsNaNOrInfinity(lowerAlarmLimit) && monitoredValue < lowerAlarmLimit)
                        {
                            return PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceAvg);
                        }

                        double upperAlarmLimit = GetUpperAlarmLimit(br, eventMode);
                        if (!DoubleEx.IsNaNOrInfinity(upperAlarmLimit) && monitoredValue > upperAlarmLimit)
                        {
                            return PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceAvg);
                        }

                        return 0.0;
                    }

                    if (referenceForLimits == InspectraTeachReferenceForLimits.MinMax)
                    {
                        // Above the taught maximum the deviation is taken to the maximum, and
                        // below the minimum to the minimum; inside [min, max] the result is 0.0.
                        if (!DoubleEx.IsNaNOrInfinity(br.ReferenceMax) && monitoredValue > br.ReferenceMax)
                        {
                            return PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceMax);
                        }

                        if (!DoubleEx.IsNaNOrInfinity(br.ReferenceMin) && monitoredValue < br.ReferenceMin)
                        {
                            return PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceMin);
                        }

                        return 0.0;
                    }
                }
                else if (eventMode == InspectraEventMode.AlertAlarm)
                {
                    // Alert/alarm is one-sided here: the reference is the average or, for MinMax,
                    // only the maximum, and a NaN reference leaves 0.0.
                    double num = 0.0;
                    if (referenceForLimits == InspectraTeachReferenceForLimits.Average)
                    {
                        if (!DoubleEx.IsNaNOrInfinity(br.ReferenceAvg))
                        {
                            num = PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceAvg);
                        }
                    }
                    else if (referenceForLimits == InspectraTeachReferenceForLimits.MinMax && !DoubleEx.IsNaNOrInfinity(br.ReferenceMax))
                    {
                        num = PercentualDifference.GetPercentualDifference(monitoredValue, br.ReferenceMax);
                    }

                    // With the filter only a positive result counts as exceeded; zero or negative
                    // falls to the final return of 0.0.
                    if (!bOnlyExceededLimits || num > 0.0)
                    {
                        return num;
                    }
                }
            }
            else if (eventMode == InspectraEventMode.LowerUpper)
            {
                if (referenceForLimits == InspectraTeachReferenceForLimits.Average)
                {
                    if (DoubleEx.IsNaNOrInfinity(br.ReferenceAvg))
                    {
                        return 0.0;
                    }

                    if (!bOnlyExceededLimits)
                    {
                        // Signed difference: monitored 8 with average 10 gives -2.
                        return monitoredValue - br.ReferenceAvg;
                    }

                    // Same filter as the percentage branch: report only outside an available alarm
                    // limit, but measure from the average.
                    double lowerAlarmLimit2 = GetLowerAlarmLimit(br, eventMode);
                    if (!DoubleEx.IsNaNOrInfinity(lowerAlarmLimit2) && monitoredValue < lowerAlarmLimit2)
                    {
                        return monitoredValue - br.ReferenceAvg;
                    }

                    double upperAlarmLimit2 = GetUpperAlarmLimit(br, eventMode);
                    if (!DoubleEx.IsNaNOrInfinity(upperAlarmLimit2) && monitoredValue > upperAlarmLimit2)
                    {
                        return monitoredValue - br.ReferenceAvg;
                    }

                    return 0.0;
                }

                if (referenceForLimits == InspectraTeachReferenceForLimits.MinMax)
                {
                    // Example: min 5, max 10; monitored 12 gives 2, monitored 3 gives -2,
                    // monitored 7 gives 0.
                    double result = 0.0;
                    if (!DoubleEx.IsNaNOrInfinity(br.ReferenceMax) && monitoredValue > br.ReferenceMax)
                    {
                        result = monitoredValue - br.ReferenceMax;
                    }
                    else if (!DoubleEx.IsNaNOrInfinity(br.ReferenceMin) && monitoredValue < br.ReferenceMin)
                    {
                        result = monitoredValue - br.ReferenceMin;
                    }

                    return result;
                }
            }
            else
            {
                // Every mode other than LowerUpper lands here, AlertAlarm included; the reference
                // is the average or the maximum.
                double num2 = 0.0;
                if (referenceForLimits == InspectraTeachReferenceForLimits.Average)
                {
                    if (!DoubleEx.IsNaNOrInfinity(br.ReferenceAvg))
                    {
                        num2 = monitoredValue - br.ReferenceAvg;
                    }
                }
                else if (referenceForLimits == InspectraTeachReferenceForLimits.MinMax && !DoubleEx.IsNaNOrInfinity(br.ReferenceMax))
                {
                    num2 = monitoredValue - br.ReferenceMax;
                }

                // Example with the filter: max 10 and monitored 12 gives 2, while monitored 9
                // gives -1, which is suppressed to 0.0.
                if (!bOnlyExceededLimits || num2 > 0.0)
                {
                    return num2;
                }
            }

            return 0.0;
        }

        /// <summary>
        /// Measures the monitored value against alarm limits read from the event source g, with the
        /// numbering picked by bCycle and the monitoring mode m. In lower/upper mode the upper
        /// limit is tested first, and the lower limit only when the upper is not exceeded; flag
        /// records that the lower side was hit.
        /// </summary>
        public static double GetDifferenceValue_AlarmLimit(bool bCycle, double monitoredValue, InspectraTeachMonitoringMode m, IEventResultGetter g, InspectraEventMode eventMode, bool bPercentage, bool bOnlyExceededLimits)
        {
            if (DoubleEx.IsNaNOrInfinity(monitoredValue))
            {
                return 0.0;
            }

            // num stays 0.0 when no limit is available or none is exceeded.
            double num = 0.0;
            bool flag = false;
            if (bPercentage)
            {
                if (eventMode == InspectraEventMode.LowerUpper)
                {
                    double lowerAlarmLimit = GetLowerAlarmLimit(bCycle, m, g, eventMode);
                    double upperAlarmLimit = GetUpperAlarmLimit(bCycle, m, g, eventMode);
                    if (!DoubleEx.IsNaNOrInfinity(upperAlarmLimit) && monitoredValue > upperAlarmLimit)
                    {
                        num = PercentualDifference.GetPercentualDifference(monitoredValue, upperAlarmLimit);
                    }
                    else if (!DoubleEx.IsNaNOrInfinity(lowerAlarmLimit) && monitoredValue < lowerAlarmLimit)
                    {
                        num = PercentualDifference.GetPercentualDifference(monitoredValue, lowerAlarmLimit);
                        flag = true;
                    }
                }
                else if (eventMode == InspectraEventMode.AlertAlarm)
                {
                    // In percentage mode only LowerUpper and AlertAlarm are handled; any other
                    // mode leaves num at 0.0.
                    double alertAlarmAlarmLimit = GetAlertAlarmAlarmLimit(bCycle, m, g, eventMode);
                    if (!DoubleEx.IsNaNOrInfinity(alertAlarmAlarmLimit))
                    {
                        num = PercentualDifference.GetPercentualDifference(monitoredValue, alertAlarmAlarmLimit);
                    }
                }
            }
            else if (eventMode == InspectraEventMode.LowerUpper)
            {
                double lowerAlarmLimit2 = GetLowerAlarmLimit(bCycle, m, g, eventMode);
                double upperAlarmLimit2 = GetUpperAlarmLimit(bCycle, m, g, eventMode);
                if (!DoubleEx.IsNaNOrInfinity(upperAlarmLimit2) && monitoredValue > upperAlarmLimit2)
                {
                    // Example: upper 10, lower 5; monitored 12 gives 2, and monitored 3 gives -2
                    // and sets flag.
                    num = monitoredValue - upperAlarmLimit2;
                }
                else if (!DoubleEx.IsNaNOrInfinity(lowerAlarmLimit2) && monitoredValue < lowerAlarmLimit2)
                {
                    num = monitoredValue - lowerAlarmLimit2;
                    flag = true;
                }
            }
            else
            {
                // Every non-LowerUpper mode uses the single alert/alarm alarm limit.
                double alertAlarmAlarmLimit2 = GetAlertAlarmAlarmLimit(bCycle, m, g, eventMode);
                if (!DoubleEx.IsNaNOrInfinity(alertAlarmAlarmLimit2))
                {
                    num = monitoredValue - alertAlarmAlarmLimit2;
                }
            }

            // With bOnlyExceededLimits, a lower breach must be negative and any other result
            // positive to be kept; alarm limit 10 with monitored 8 gives -2, which becomes 0.0.
            if (!bOnlyExceededLimits || (flag && num < 0.0) || (!flag && num > 0.0))
            {
                return num;
            }

            return 0.0;
        }

        /// <summary>
        /// Returns NaN rather than 0.0 for a missing event, so callers can tell an absent limit
        /// from a limit of zero.
        /// </summary>
        private static double GetUpperAlarmLimit(ITeachBandresult br, InspectraEventMode mode)
        {
            EventResult eventResult = br.GetEventResult(TeachEventNumbers.GetInstance(br is IncycleBandResult).GetEventNumber(mode, br.MonitoringMode, true));
            return eventResult?.Limit ?? double.NaN;
        }

        private static double GetLowerAlarmLimit(ITeachBandresult br, InspectraEventMode mode)
        {
            EventResult eventResult = br.GetEventResult(TeachEventNumbers.GetInstance(br is IncycleBandResult).GetEventNumber(mode, br.MonitoringMode, false));
            return eventResult?.Limit ?? double.NaN;
        }

        /// <summary>
        /// Same lookup as GetUpperAlarmLimit; the mode passed in decides which event is read.
        /// </summary>
        private static double GetAlertAlarmAlarmLimit(ITeachBandresult br, InspectraEventMode mode)
        {
            EventResult eventResult = br.GetEventResult(TeachEventNumbers.GetInstance(br is IncycleBandResult).GetEventNumber(mode, br.MonitoringMode, true));
            return eventResult?.Limit ?? double.NaN;
        }

        /// <summary>
        /// Overloads that take the cycle flag, monitoring mode and event source separately, for
        /// callers without an ITeachBandresult; they also give NaN for a missing event.
        /// </summary>
        private static double GetUpperAlarmLimit(bool bCycle, InspectraTeachMonitoringMode m, IEventResultGetter g, InspectraEventMode mode)
        {
            EventResult eventResult = g.GetEventResult(TeachEventNumbers.GetInstance(bCycle).GetEventNumber(mode, m, true));
            return eventResult?.Limit ?? double.NaN;
        }

        private static double GetLowerAlarmLimit(bool bCycle, InspectraTeachMonitoringMode m, IEventResultGetter g, InspectraEventMode mode)
        {
            EventResult eventResult = g.GetEventResult(TeachEventNumbers.GetInstance(bCycle).GetEventNumber(mode, m, false));
            return eventResult?.Limit ?? double.NaN;
        }

        private static double GetAlertAlarmAlarmLimit(bool bCycle, InspectraTeachMonitoringMode m, IEventResultGetter g, InspectraEventMode mode)
        {
            EventResult eventResult = g.GetEventResult(TeachEventNumbers.GetInstance(bCycle).GetEventNumber(mode, m, true));
            return eventResult?.Limit ?? double.NaN;
        }
    }
}
