/*
 * Turns the raw cycles gathered for one calculation into a resampled signal of
 * NumberOfSamplesPerCycle points, then derives whole-cycle statistics and per-band values from it.
 * StartRawRotation appends RawCycle_CycleExpert objects to rawCycles. One of the three resampling
 * overrides (linear averaging, minimum hold or peak hold) fills resampledSignal, and
 * CalculateValues reads it, so resampling has to run first. GetValue answers band-independent
 * functions (negative Number) from the statistic fields and band functions from allValues.
 * GetResult builds an InspectraCycleResult from those fields on its first call and caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.Inspectra
{
    public class CycleCalculation : RepetitiveCalculation
    {
        /// <summary>
        /// Keyed by function and band number. The constructor seeds every pair from settings.List
        /// with 0, so CanGetValue reports them as available even before any calculation has run.
        /// </summary>
        protected Dictionary<FunctionAndNumber, double> allValues = new Dictionary<FunctionAndNumber, double>();
        protected double Minimum;
        protected double Maximum;
        protected double Average;
        protected double RMS;
        protected double Std;
        protected double MinimumPosition;
        protected double MaximumPosition;
        protected double Change;
        protected double MinMaxRange;
        /// <summary>
        /// Starts as an empty array, so the statistics methods see length 0 until a resampling
        /// override replaces it. Each override allocates a new array rather than writing into the
        /// old one.
        /// </summary>
        protected double[] resampledSignal;

        public CycleCalculation(CycleSettingsBase settings, RepetitiveParameterValues values)
            : base(settings, values)
        {
            resampledSignal = new double[0];

            foreach (FunctionAndNumber item in settings.List)
            {
                // Pre-fills one entry per function and band pair. CalculateListValues later only
                // overwrites these keys and never adds new ones.
                allValues[item] = 0;
            }
        }

        /// <summary>
        /// Sums the duration of every raw cycle, then scales the total to one full cycle. Example:
        /// 2 cycles per calculation with 3 sub cycles each gives 6 raw cycles; a total of 600
        /// becomes 600 * 3 / 6 = 300. Multiplying before the integer division keeps the precision.
        /// </summary>
        public override long Duration
        {
            get
            {
                long duration = 0;
                foreach (RawCycle rawCycle in rawCycles)
                {
                    duration += rawCycle.EndTime - rawCycle.StartTime;
                }
                return duration * CycleSettings.NumberOfSubCyclesPerCycle / NrRawCyclesPerCalculation;
            }
        }

        /// <summary>
        /// Each cycle is recorded as NumberOfSubCyclesPerCycle separate raw cycles. For example, 2
        /// cycles of 3 sub cycles each need 6 raw cycles.
        /// </summary>
        public override int NrRawCyclesPerCalculation
        {
            get
            {
                return (CycleSettings).NrCyclesPerCalculation * CycleSettings.NumberOfSubCyclesPerCycle;
            }
        }

        public int NumberOfSamplesPerCycle { get { return CycleSettings.NumberOfSamplesPerCycle; } }

        public CycleSettingsBase CycleSettings { get { return settings as CycleSettingsBase; } }


        /// <summary>
        /// This is 0 whenever the settings are not CycleExpertSettings, and 0 makes AddOther skip
        /// band results entirely.
        /// </summary>
        public int NumberOfBands
        {
            get
            {
                CycleExpertSettings cycleExpertSettings = CycleSettings as CycleExpertSettings;
                if (cycleExpertSettings != null)
                {
                    return cycleExpertSettings.NumberOfBands;
                }
                return 0;
            }
        }

        /// <summary>
        /// The resampling methods cast every entry of rawCycles to RawCycle_CycleExpert, so raw
        /// cycles must be created here to have that type.
        /// </summary>
        public override RawCycle StartRawRotation(long startTime, double cycleCounter)
        {
            RawCycle_CycleExpert newRawRotation = new RawCycle_CycleExpert(this, startTime, cycleCounter);
            rawCycles.Add(newRawRotation);
            return newRawRotation;
        }

        /// <summary>
        /// The order matters. CalculateMinMax reads Maximum and Minimum, so it must follow
        /// CalculateMinAndMax. CalculateStd reads Average, so it must follow CalculateAverage.
        /// </summary>
        protected override void CalculateValues()
        {
            CalculateMinAndMax();
            CalculateAverage();
            CalculateRMS();
            CalculateMinMax();

            CalculateMinimumPosition();
            CalculateMaximumPosition();
            CalculateChange();

            CalculateStd();

            CalculateListValues();
        }

        protected void CalculateMinAndMax()
        {
            // These extremes make the first sample replace both. On an empty signal, Maximum stays
            // at double.MinValue and Minimum at double.MaxValue.
            Maximum = double.MinValue;
            Minimum = double.MaxValue;
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                Maximum = Math.Max(resampledSignal[i], Maximum);
                Minimum = Math.Min(resampledSignal[i], Minimum);
            }
        }

        protected void CalculateAverage()
        {
            // An empty signal returns early and leaves Average at its previous value, which starts
            // at the default 0.
            if (resampledSignal.Length == 0)
            {
                return;
            }
            Average = 0;
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                Average += resampledSignal[i];
            }
            Average /= resampledSignal.Length;
        }

        protected void CalculateRMS()
        {
            if (resampledSignal.Length == 0)
            {
                return;
            }
            // The root of the mean square. Example: [3, 4] gives sqrt((9 + 16) / 2) ≈ 3.54.
            RMS = 0;
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                RMS += resampledSignal[i] * resampledSignal[i];
            }
            RMS = Math.Sqrt(RMS / resampledSignal.Length);
        }

        /// <summary>
        /// Sample standard deviation with an n - 1 denominator, using the Average computed earlier.
        /// Example: [1, 3] has average 2, squared deviations summing to 2, and a result of sqrt(2 /
        /// 1) ≈ 1.41.
        /// </summary>
        protected void CalculateStd()
        {
            Std = 0;

            // With fewer than two samples the n - 1 denominator would be zero or negative, so Std
            // stays 0.
            if (resampledSignal.Length < 2)
            {
                return;
            }

            for (int i = 0; i < resampledSignal.Length; i++)
            {
                Std += Math.Pow(resampledSignal[i] - Average, 2);
            }
            Std = Math.Sqrt(Std / (resampledSignal.Length - 1));
        }

        /// <summary>
        /// Reports a 1-based position. The strict comparison keeps the first occurrence of the
        /// minimum. Example: [5, 2, 2] gives 2.
        /// </summary>
        protected void CalculateMinimumPosition()
        {
            if (resampledSignal.Length == 0)
            {
                return;
            }
            MinimumPosition = -1;
            double TempMin = double.MaxValue;
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                if (resampledSignal[i] < TempMin)
                {
                    TempMin = resampledSignal[i];
                    MinimumPosition = i + 1;
                }
            }
        }

        /// <summary>
        /// Same scheme as the minimum position: 1-based, first occurrence wins. Example: [1, 9, 9]
        /// gives 2.
        /// </summary>
        protected void CalculateMaximumPosition()
        {
            if (resampledSignal.Length == 0)
            {
                return;
            }
            MaximumPosition = -1;
            double TempMax = double.MinValue;
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                if (resampledSignal[i] > TempMax)
                {
                    TempMax = resampledSignal[i];
                    MaximumPosition = i + 1;
                }
            }
        }

        /// <summary>
        /// This relies on CalculateMinAndMax having run first in CalculateValues.
        /// </summary>
        protected void CalculateMinMax()
        {
            MinMaxRange = Maximum - Minimum;
        }

        /// <summary>
        /// The difference between the last and first resampled sample. Example: [3, 8, 7] gives 4.
        /// </summary>
        protected void CalculateChange()
        {
            if (resampledSignal.Length == 0)
            {
                return;
            }
            Change = resampledSignal[resampledSignal.Length - 1] - resampledSignal[0];
        }

        /// <summary>
        /// For each function and band pair, CycleCalculationProperties supplies the inclusive
        /// sample range of the band. The value computed over that range overwrites the pair's entry
        /// in allValues.
        /// </summary>
        protected virtual void CalculateListValues()
        {
            foreach (FunctionAndNumber item in CycleSettings.List)
            {
                int firstIndex;
                int lastIndex;
                CycleCalculationProperties.GetIndicesForFixedBands(item.Number, NumberOfBands, NumberOfSamplesPerCycle, out firstIndex, out lastIndex);
                double value = CalculateBandValue(firstIndex, lastIndex, item.Function);
                allValues[item] = value;
            }
        }

        /// <summary>
        /// Computes one function over the inclusive range firstIndex..lastIndex. An empty range, a
        /// range starting below 0 or one extending past the signal's end returns 0. So does any
        /// function not handled below, such as CycleDuration.
        /// </summary>
        private double CalculateBandValue(int firstIndex, int lastIndex, InspectraAnalogSignalFunction f)
        {
            double result = 0;
            if (firstIndex > lastIndex)
            {
                return result;
            }
            if (firstIndex < 0)
            {
                return result;
            }
            if (lastIndex > resampledSignal.Length - 1)
            {
                return result;
            }

            // The inclusive count. For example, indices 10..19 give 10 elements.
            int nrElements = lastIndex - firstIndex + 1;

            if (f == InspectraAnalogSignalFunction.CycleMinimum)
            {
                result = Double.MaxValue;
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    result = Math.Min(result, resampledSignal[i]);
                }
            }
            else if (f == InspectraAnalogSignalFunction.CycleMaximum)
            {
                result = Double.MinValue;
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    result = Math.Max(result, resampledSignal[i]);
                }
            }
            else if (f == InspectraAnalogSignalFunction.CycleMinimumPosition)
            {
                // Positions are 1-based indices into the whole signal, not offsets within the
                // band. Example: for band 10..19 with its minimum at index 12, the result is 13.
                result = -1;
                double TempMin = double.MaxValue;
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    if (resampledSignal[i] < TempMin)
                    {
                        TempMin = resampledSignal[i];
                        result = i + 1;
                    }
                }
            }
            else if (f == InspectraAnalogSignalFunction.CycleMaximumPosition)
            {
                result = 1;
                double TempMax = double.MinValue;
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    if (resampledSignal[i] > TempMax)
                    {
                        TempMax = resampledSignal[i];
                        result = i + 1;
                    }
                }
            }
            else if (f == InspectraAnalogSignalFunction.CycleMinMaxRange)
            {
                // The range of values within the band only, computed in a single pass.
                double max1 = Double.MinValue;
                double min1 = Double.MaxValue;
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    min1 = Math.Min(min1, resampledSignal[i]);
                    max1 = Math.Max(max1, resampledSignal[i]);
                }
                result = max1 - min1;
            }
            else if (f == InspectraAnalogSignalFunction.CycleAverage)
            {
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    result += resampledSignal[i];
                }
                result /= nrElements;
            }
            else if (f == InspectraAnalogSignalFunction.CycleStandardDeviation)
            {
                // Calculate Mean
                if (nrElements > 1) 
                { 
                    double average = 0;
                    for (int i = firstIndex; i <= lastIndex; i++)
                    {
                        average += resampledSignal[i];
                    }
                    average /= (lastIndex - firstIndex + 1);

                    // calculate std
                    for (int i = firstIndex; i <= lastIndex; i++)
                    {
                        result += Math.Pow(resampledSignal[i] - average, 2);
                    }
                    result = Math.Sqrt(result / (nrElements - 1));
                }
            }
            else if (f == InspectraAnalogSignalFunction.CycleRMS)
            {
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    result += Math.Pow(resampledSignal[i], 2);
                }
                result = Math.Sqrt(result / nrElements);
            }
            else if (f == InspectraAnalogSignalFunction.CycleChange)
            {

                // The last sample of the band minus its first sample.
                result = resampledSignal[lastIndex] - resampledSignal[firstIndex];
            }
            return result;
        }

        /// <summary>
        /// A negative Number marks a band-independent function, and only the eleven functions
        /// listed here qualify. A non-negative Number is available exactly when allValues holds the
        /// pair, which means it came from settings.List.
        /// </summary>
        public override bool CanGetValue(FunctionAndNumber fn)
        {
            if (fn.Number < 0)
            { // band indep functions: e.g. minimum cycle
                InspectraAnalogSignalFunction function = fn.Function;
                if (function == InspectraAnalogSignalFunction.CycleMinimum) return true;
                if (function == InspectraAnalogSignalFunction.CycleMaximum) return true;
                if (function == InspectraAnalogSignalFunction.CycleMinimumPosition) return true;
                if (function == InspectraAnalogSignalFunction.CycleMaximumPosition) return true;
                if (function == InspectraAnalogSignalFunction.CycleChange) return true;
                if (function == InspectraAnalogSignalFunction.CycleMinMaxRange) return true;
                if (function == InspectraAnalogSignalFunction.CycleAverage) return true;
                if (function == InspectraAnalogSignalFunction.CycleRMS) return true;
                if (function == InspectraAnalogSignalFunction.CycleStandardDeviation) return true;
                if (function == InspectraAnalogSignalFunction.CycleDuration) return true;
                if (function == InspectraAnalogSignalFunction.CycleCounter) return true;
            }
            else
            {
                if (allValues.ContainsKey(fn)) return true;
            }
            return false;
        }

        /// <summary>
        /// Band-independent values come from the statistic fields. CycleDuration and CycleCounter
        /// come from the base class.
        /// </summary>
        public override double GetValue(FunctionAndNumber fn)
        {
            if (fn.Number < 0)
            { // band indep functions: e.g. minimum cycle
                InspectraAnalogSignalFunction function = fn.Function;
                if (function == InspectraAnalogSignalFunction.CycleMinimum) return Minimum;
                if (function == InspectraAnalogSignalFunction.CycleMaximum) return Maximum;
                if (function == InspectraAnalogSignalFunction.CycleAverage) return Average;
                if (function == InspectraAnalogSignalFunction.CycleRMS) return RMS;
                if (function == InspectraAnalogSignalFunction.CycleChange) return Change;
                if (function == InspectraAnalogSignalFunction.CycleMinMaxRange) return MinMaxRange;
                if (function == InspectraAnalogSignalFunction.CycleStandardDeviation) return Std;
                if (function == InspectraAnalogSignalFunction.CycleMinimumPosition) return MinimumPosition;
                if (function == InspectraAnalogSignalFunction.CycleMaximumPosition) return MaximumPosition;
                if (function == InspectraAnalogSignalFunction.CycleDuration) return DurationInSeconds;
                if (function == InspectraAnalogSignalFunction.CycleCounter) return CycleCounter;
            }
            else
            {
                double resultValue;
                if (allValues.TryGetValue(fn, out resultValue))
                {
                    return resultValue;
                }
            }

            // Unknown pairs return 0, which looks the same as a genuine 0. Callers use CanGetValue
            // to tell the two apart.
            return 0d;
        }

        public InspectraCycleResult GetCycleResult()
        {
            return GetResult() as InspectraCycleResult;
        }

        /// <summary>
        /// Filled on the first GetResult call and never cleared in this class. Calls after that
        /// return the same object even if values are recalculated.
        /// </summary>
        private InspectraCycleResult cachedResult;

        /// <summary>
        /// Result of this calculation of values
        /// </summary>
        /// <returns>The calculated result</returns>
        public override InspectraRepetitiveResult GetResult()
        {
            if (cachedResult == null)
            {
                cachedResult = GenerateResult();
            }
            return cachedResult;
        }

        /// <summary>
        /// Returns null while there is no current raw cycle, so GetCycleResult can return null as
        /// well.
        /// </summary>
        private InspectraCycleResult GenerateResult()
        {
            double[] resampledSignal = this.resampledSignal;
            if (CurrentRawCycle == null)
            {
                return null;
            }

            InspectraCycleResult result = ConstructResult();
            // An invalid calculation still yields a full result. Only ResultType marks it as
            // invalid.
            if (Invalid)
            {
                result.ResultType = RepetitiveResultType.Invalid;
            }
            else
            {
                result.ResultType = RepetitiveResultType.Normal;
            }
            result.Duration = DurationInSeconds;
            result.Counter = CurrentRawCycle.CycleCounter;
            result.Unit = settings.Unit;
            // The result holds a reference to the current array, not a copy.
            result.ResampledValues = resampledSignal;
            result.Minimum = Minimum;
            result.Maximum = Maximum;
            result.RMS = RMS;
            result.Average = Average;
            result.Std = Std;
            result.MinimumPosition = MinimumPosition;
            result.MaximumPosition = MaximumPosition;
            result.Change = Change;
            result.MinMaxRange = MinMaxRange;

            // Band results are added after the scalar fields, through the overridable hook.
            AddOther(result);

            result.X = EndTime;
            result.XStart = StartTime;

            return result;
        }

        protected virtual InspectraCycleResult ConstructResult()
        {
            return new InspectraCycleResult();
        }

        /// <summary>
        /// Each band result is stored twice: once by band number in the dictionary and once in the
        /// list. The list follows ascending band numbers because the source is a SortedDictionary.
        /// </summary>
        protected virtual void AddOther(InspectraCycleResult result)
        {
            if (NumberOfBands == 0)
            {
                return;
            }

            foreach (KeyValuePair<int, BandResult> item in GetBandAndEventResults())
            {
                result.FeatureResults.BandNumberToBandResult[item.Key] = item.Value;
                result.FeatureResults.BandResults.Add(item.Value);
            }
        }

        /// <summary>
        /// Groups the entries of allValues by band number. The first entry seen for a band creates
        /// its BandResult and adds event results once; later entries for that band only set further
        /// function values. A null bandNumbers includes every band.
        /// </summary>
        protected SortedDictionary<int, BandResult> GetBandAndEventResults(List<int> bandNumbers = null)
        {
            // Sorted dictionary to have bands sorted
            SortedDictionary<int, BandResult> results = new SortedDictionary<int, BandResult>();

            foreach (KeyValuePair<FunctionAndNumber, double> item in allValues)
            {
                int bandNumber = item.Key.Number;
                if (bandNumbers == null || bandNumbers.Contains(bandNumber))
                {
                    BandResult br = null;
                    if (!results.TryGetValue(bandNumber, out br))
                    {
                        br = CreateBandResult(bandNumber);
                        br.SetValue(item.Key.Function, item.Value);
                        AddEventResults(br);

                        results.Add(bandNumber, br);
                    }
                    else
                    {
                        br.SetValue(item.Key.Function, item.Value);
                    }
                }
            }
            return results;
        }

        protected virtual IncycleBandResult ConstructBandResult(int bandNumber)
        {
            return new IncycleBandResult(bandNumber);
        }

        /// <summary>
        /// Center and delta come from the fixed-band geometry of the expert settings, so every band
        /// of a calculation shares one delta.
        /// </summary>
        private IncycleBandResult CreateBandResult(int bandNumber)
        {
            CycleExpertSettings cycleSettings = CycleSettings as CycleExpertSettings;
            if (cycleSettings == null)
            {
                return null;
            }

            IncycleBandResult br = ConstructBandResult(bandNumber);
            double center = CycleCalculationProperties.GetCenterForFixedBands(br.BandNumber, cycleSettings.NumberOfBands, cycleSettings.NumberOfSamplesPerCycle);
            br.SetCenter(center);
            double delta = CycleCalculationProperties.GetDeltaForFixedBands(cycleSettings.NumberOfBands, cycleSettings.NumberOfSamplesPerCycle);
            br.SetDelta(delta);
            return br;
        }

        /// <summary>
        /// An empty hook. CycleTeachCalculation overrides it to attach limit events.
        /// </summary>
        protected virtual void AddEventResults(BandResult br)
        {
        }

        /// <summary>
        /// Raw cycles are interleaved by sub cycle: with S sub cycles per cycle, slot r takes raw
        /// cycles r, r + S, r + 2S and so on. Each raw cycle is resampled to
        /// NumberOfSamplesPerSubCycle points and added into its slot's segment. Example: S = 2 with
        /// 4 raw cycles gives raw cycles 0 and 2 to segment 0 and raw cycles 1 and 3 to segment 1.
        /// </summary>
        protected override void CalculateResampledValuesLinearAveraging()
        {
            resampledSignal = new double[settings.NumberOfSamplesPerCycle];
            for (int iRotation = 0; iRotation < CycleSettings.NumberOfSubCyclesPerCycle; iRotation++)
            {
                int startIndex = iRotation * CycleSettings.NumberOfSamplesPerSubCycle;
                for (int iCycle = iRotation; iCycle < rawCycles.Count; iCycle += CycleSettings.NumberOfSubCyclesPerCycle)
                {
                    List<double> rawValues = (rawCycles[iCycle] as RawCycle_CycleExpert).RawValues;
                    if (rawValues.Count == 0)
                    {
                        continue;
                    }
                    // The step between output samples, measured in raw samples. Example: 250 raw
                    // values and 100 outputs give a step of 2.5, so output 3 sits at 7.5, halfway
                    // between raw[7] and raw[8].
                    double nrRawvaluesForOneOutputSample = (double)rawValues.Count / CycleSettings.NumberOfSamplesPerSubCycle;
                    for (int i = 0; i < CycleSettings.NumberOfSamplesPerSubCycle; i++)
                    {
                        double currentIndex = nrRawvaluesForOneOutputSample * i;

                        int firstIndex = (int)Math.Floor(currentIndex);
                        int secondIndex = (int)Math.Ceiling(currentIndex);

                        // Ceiling can reach Count when there are fewer raw values than outputs.
                        // Example: 3 raw values and 4 outputs give a step of 0.75. Output 3 sits
                        // at 2.25, whose ceiling of 3 is clamped to 2, so the result is raw[2].
                        if (secondIndex >= rawValues.Count)
                        {
                            secondIndex = rawValues.Count - 1;
                        }

                        double firstValue = rawValues[firstIndex];
                        double secondValue = rawValues[secondIndex];

                        double weightSecondValue = currentIndex - firstIndex;

                        double interpolatedValue = firstValue + (secondValue - firstValue) * weightSecondValue;

                        resampledSignal[startIndex + i] += interpolatedValue;
                    }
                }
            }

            // Divides by the configured number of cycles, not by how many raw cycles actually
            // contributed. NaN sums are replaced with 0.
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                if (!double.IsNaN(resampledSignal[i]))
                {
                    resampledSignal[i] = resampledSignal[i] / CycleSettings.NrCyclesPerCalculation;
                }
                else
                {
                    resampledSignal[i] = 0;
                }
            }
        }

        protected override void CalculateResampledValuesMinimumHold()
        {
            // Every slot starts at double.MaxValue so that the first interpolated value wins.
            // Slots that no non-empty raw cycle reaches keep double.MaxValue, because this path
            // has no final pass.
            resampledSignal = new double[settings.NumberOfSamplesPerCycle];
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                resampledSignal[i] = Double.MaxValue;
            }

            for (int iRotation = 0; iRotation < CycleSettings.NumberOfSubCyclesPerCycle; iRotation++)
            {
                int startIndex = iRotation * CycleSettings.NumberOfSamplesPerSubCycle;
                for (int iCycle = iRotation; iCycle < rawCycles.Count; iCycle += CycleSettings.NumberOfSubCyclesPerCycle)
                {
                    List<double> rawValues = (rawCycles[iCycle] as RawCycle_CycleExpert).RawValues;
                    if (rawValues.Count == 0)
                    {
                        continue;
                    }
                    double nrRawvaluesForOneOutputSample = (double)rawValues.Count / CycleSettings.NumberOfSamplesPerSubCycle;
                    for (int i = 0; i < CycleSettings.NumberOfSamplesPerSubCycle; i++)
                    {
                        double currentIndex = nrRawvaluesForOneOutputSample * i;

                        int firstIndex = (int)Math.Floor(currentIndex);
                        int secondIndex = (int)Math.Ceiling(currentIndex);

                        if (secondIndex >= rawValues.Count)
                        {
                            secondIndex = rawValues.Count - 1;
                        }

                        double firstValue = rawValues[firstIndex];
                        double secondValue = rawValues[secondIndex];

                        double weightSecondValue = currentIndex - firstIndex;

                        double interpolatedValue = firstValue + (secondValue - firstValue) * weightSecondValue;

                        resampledSignal[startIndex + i] = Math.Min(resampledSignal[startIndex + i], interpolatedValue);
                    }
                }
            }
        }

        protected override void CalculateResampledValuesPeakHold()
        {
            // The mirror of minimum hold: slots start at double.MinValue and keep the largest
            // interpolated value across the raw cycles of their sub cycle.
            resampledSignal = new double[settings.NumberOfSamplesPerCycle];
            for (int i = 0; i < resampledSignal.Length; i++)
            {
                resampledSignal[i] = Double.MinValue;
            }

            for (int iRotation = 0; iRotation < CycleSettings.NumberOfSubCyclesPerCycle; iRotation++)
            {
                int startIndex = iRotation * CycleSettings.NumberOfSamplesPerSubCycle;
                for (int iCycle = iRotation; iCycle < rawCycles.Count; iCycle += CycleSettings.NumberOfSubCyclesPerCycle)
                {
                    List<double> rawValues = (rawCycles[iCycle] as RawCycle_CycleExpert).RawValues;
                    if (rawValues.Count == 0)
                    {
                        continue;
                    }
                    double nrRawvaluesForOneOutputSample = (double)rawValues.Count / CycleSettings.NumberOfSamplesPerSubCycle;
                    for (int i = 0; i < CycleSettings.NumberOfSamplesPerSubCycle; i++)
                    {
                        double currentIndex = nrRawvaluesForOneOutputSample * i;

                        int firstIndex = (int)Math.Floor(currentIndex);
                        int secondIndex = (int)Math.Ceiling(currentIndex);

                        if (secondIndex >= rawValues.Count)
                        {
                            secondIndex = rawValues.Count - 1;
                        }

                        double firstValue = rawValues[firstIndex];
                        double secondValue = rawValues[secondIndex];

                        double weightSecondValue = currentIndex - firstIndex;

                        double interpolatedValue = firstValue + (secondValue - firstValue) * weightSecondValue;

                        resampledSignal[startIndex + i] = Math.Max(resampledSignal[startIndex + i], interpolatedValue);
                    }
                }
            }
        }
    }
}
