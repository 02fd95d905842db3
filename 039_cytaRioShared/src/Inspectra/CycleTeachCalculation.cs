/*
 * Extends the cycle calculation with teach-mode band monitoring. Each band has a CycleBandValues
 * entry whose limits and references come from InjectLimit and InjectReference. After the base
 * calculation, CalculateBandResultsForSignals copies the monitored function's value into each
 * entry. It then keeps only the bands whose second event is triggered, ranks them by absolute
 * percentual difference and stores the top band results in BandResultsForSignals. Conflicting
 * conditions reported through UpdateCondition make the calculation invalid and block learning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.Inspectra
{
    public class CycleTeachCalculation: CycleCalculation
    {

        public CycleTeachCalculation(CycleExpertSettings settings, RepetitiveParameterValues values)
            : base(settings, values)
        {
            foreach (FunctionAndNumber item in CycleSettings.List)
            {
                // There is one entry per distinct band number, since repeated bands in List
                // overwrite the same key.
                monitoredBandValues[item.Number] = new CycleBandValues();
            }
            // Has one slot per signal band, capped by the number of bands that actually exist.
            bandResultsForSignals = new IncycleTeachBandResult[Math.Min(CycleTeachSettings.NumberOfBands, CycleTeachSettings.NrBandsForSignals)];
        }
        public CycleTeachSettings CycleTeachSettings { get { return settings as CycleTeachSettings; } }

        protected readonly IncycleTeachBandResult[] bandResultsForSignals;
        public IncycleTeachBandResult[] BandResultsForSignals
        {
            get { return bandResultsForSignals; }
        }

        protected readonly Dictionary<int, CycleBandValues> monitoredBandValues = new Dictionary<int, CycleBandValues>();

        protected override IncycleBandResult ConstructBandResult(int bandNumber)
        {
            return new IncycleTeachBandResult(bandNumber, GetReferenceValues(bandNumber));
        }

        /// <summary>
        /// A band without a monitored entry gets a fresh TeachReferenceValues(true) instead of
        /// null.
        /// </summary>
        private TeachReferenceValues GetReferenceValues(int bandNumber)
        {
            CycleBandValues values;
            if (monitoredBandValues.TryGetValue(bandNumber, out values))
            {
                return values.ReferenceValues;
            }
            else
            {
                return new TeachReferenceValues(true);
            }
        }

        /// <summary>
        /// A negative event number means that event is not configured and adds nothing. The limit
        /// is picked by the parity of the event number, and Value records whether the band's value
        /// crosses that limit.
        /// </summary>
        protected override void AddEventResults(BandResult br)
        {
            base.AddEventResults(br);

            CycleBandValues values;
            if (!monitoredBandValues.TryGetValue(br.BandNumber, out values))
            {
                return;
            }

            int eventNrLow = CycleTeachSettings.EventNumber1;
            int eventNrHigh = CycleTeachSettings.EventNumber2;

            if (eventNrLow >= 0)
            {
                EventResult evRes = new EventResult(eventNrLow, true);
                evRes.Limit = values.GetLimit(eventNrLow);
                evRes.Value = values.GetEventValue(eventNrLow);
                br.AddEventResult(evRes);
            }
            if (eventNrHigh >= 0)
            {
                EventResult evRes = new EventResult(eventNrHigh, true);
                evRes.Limit = values.GetLimit(eventNrHigh);
                evRes.Value = values.GetEventValue(eventNrHigh);
                br.AddEventResult(evRes);
            }
        }


        /// <summary>
        /// Uses the same parity rule as CycleBandValues.GetLimit: even events set Limit1 and odd
        /// events set Limit2. Band numbers without an entry are ignored.
        /// </summary>
        public void InjectLimit(int bandNr, int eventNumber, double limit)
        {
            CycleBandValues values;
            if (monitoredBandValues.TryGetValue(bandNr, out values))
            {
                if (eventNumber % 2 == 0)
                { // event number even -> Limit1
                    values.Limit1 = limit;
                }
                else
                { // event number odd -> Limit2
                    values.Limit2 = limit;
                }
            }
        }

        public void InjectReference(int bandNr, TeachReferenceValues v)
        {
            CycleBandValues values;
            if (monitoredBandValues.TryGetValue(bandNr, out values))
            {
                values.ReferenceValues = v;
            }
        }

        protected override void CalculateValues()
        {
            // The band values in allValues must be computed before they can be copied into the
            // monitored entries.
            base.CalculateValues();
            CalculateBandResultsForSignals();
        }

        protected void CalculateBandResultsForSignals()
        {
            // Get monitored function and values for all bands and save them in the limits
            InspectraAnalogSignalFunction monitoredFunction = CycleTeachSettings.MonitoredFunction;
            for (int iBand = 0; iBand < NumberOfBands; iBand++)
            {
                // The monitored function is always present in each band's functions because
                // CycleTeachSettings.GetFunctions adds it.
                monitoredBandValues[iBand].Value = allValues[new FunctionAndNumber(monitoredFunction, iBand)];
            }

            // Sort bands in dictionary by percentual difference
            InspectraEventMode eventMode = CycleTeachSettings.EventMode;
            List < KeyValuePair<int, CycleBandValues>> l = new List<KeyValuePair<int, CycleBandValues>>(monitoredBandValues);
            l.RemoveAll(x => !x.Value.GetEventValue(CycleTeachSettings.EventNumber2)); // exclude NextToAlarm (CriticalH) and NextToAlert (CriticalL)
            if (eventMode == InspectraEventMode.LowerUpper)
            {
                // The parameters are swapped, so the comparison sorts in descending order and the
                // largest absolute percentual difference comes first.
                l.Sort((y, x) => 
                {
                    double percDiffAbsX, percDiffAbsY;
                    percDiffAbsX = Math.Abs(PercentualDifference.GetBiggestPercentualDifferenceLowerUpper(x.Value.Value, x.Value.Limit1, x.Value.Limit2));
                    percDiffAbsY = Math.Abs(PercentualDifference.GetBiggestPercentualDifferenceLowerUpper(y.Value.Value, y.Value.Limit1, y.Value.Limit2));
                    return percDiffAbsX.CompareTo(percDiffAbsY);
                });
            }
            else
            {
                l.Sort((y, x) => {
                    double percDiffAbsX, percDiffAbsY;
                    percDiffAbsX = Math.Abs(PercentualDifference.GetPercentualDifferenceAlertAlarm(x.Value.Value, x.Value.Limit2));
                    percDiffAbsY = Math.Abs(PercentualDifference.GetPercentualDifferenceAlertAlarm(y.Value.Value, y.Value.Limit2));
                    // We want to compare in first instance the Alarm difference, but if that one is zero, the alert difference of X and Y should determine the order.
                    if (percDiffAbsX != percDiffAbsY)
                    {
                        return Math.Abs(percDiffAbsX).CompareTo(Math.Abs(percDiffAbsY));
                    }
                    percDiffAbsX = Math.Abs(PercentualDifference.GetPercentualDifferenceAlertAlarm(x.Value.Value, x.Value.Limit1));
                    percDiffAbsY = Math.Abs(PercentualDifference.GetPercentualDifferenceAlertAlarm(y.Value.Value, y.Value.Limit1));
                    return Math.Abs(percDiffAbsX).CompareTo(Math.Abs(percDiffAbsY));
                });
            }

            // Determine best bands to be used for signals
            List<int> bandNumbers = new List<int>();
            // Takes the most critical bands, at most NrBandsForSignals; slots past the found count
            // are cleared.
            for (int i = 0; i < Math.Min(l.Count, CycleTeachSettings.NrBandsForSignals); i++)
            {
                // l is already sorted, so index 0 is the most critical band.
                bandNumbers.Add(l[i].Key);
            }

            // Calculate band, alert and alarm results
            SortedDictionary<int, BandResult> bandResultDictionary = GetBandAndEventResults(bandNumbers);

            // Save them as signals
            for (int i = 0; i < bandNumbers.Count; i++)
            {
                // Slot order follows the ranking. Slots past the number of bands found are cleared
                // below, so stale results from an earlier calculation do not remain.
                bandResultsForSignals[i] = bandResultDictionary[bandNumbers[i]] as IncycleTeachBandResult;
            }
            for (int i = bandNumbers.Count; i < bandResultsForSignals.Length; i++)
            {
                bandResultsForSignals[i] = null;
            }
        }

        /// <summary>
        /// -1 means no condition has been reported yet. int.MaxValue marks a conflict and is
        /// sticky. Example: 3 then 3 keeps 3, but 3 then 5 gives MaxValue, which every later call
        /// keeps.
        /// </summary>
        private int condition = -1;
        private bool bLearningAllowed = false;

        public void UpdateCondition(int newCondition)
        {
            if (condition >= 0 && condition != newCondition)
            {
                condition = int.MaxValue;
            }
            else
            {
                condition = newCondition;
            }
        }

        public void UpdateLearningAllowed(bool bLearningAllowed)
        {
            this.bLearningAllowed = bLearningAllowed;
        }

        /// <summary>
        /// Learning requires both the external flag and a condition that has not conflicted.
        /// </summary>
        public bool LearningAllowed
        {
            get
            {
                return bLearningAllowed && condition != Int32.MaxValue;
            }
        }

        public int Condition
        {
            get { return condition; }
        }

        public bool ValidCondition
        {
            get
            {
                return condition != Int32.MaxValue;
            }
        }

        /// <summary>
        /// A condition conflict alone is enough to make the calculation invalid, and GenerateResult
        /// turns that into an Invalid result type.
        /// </summary>
        public override bool Invalid
        {
            get
            {
                if (base.Invalid)
                {
                    return true;
                }
                return !ValidCondition;
            }
        }
    }
}
