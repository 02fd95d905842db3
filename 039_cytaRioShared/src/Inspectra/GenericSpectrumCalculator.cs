/*
 * Turns a stream of timestamped sample blocks into averaged spectra and into band, marker,
 * combination and limit-event results. AddDoubleAndCalculateIfNecessary splits each block into
 * complete groups and pushes the samples into a ring buffer that holds one FFT window. For each
 * group it keeps, it calls CalculateIfNeeded with the matching RetrievedIdsAndValues, which
 * supplies that group's timestamps and its dynamic settings. CalculateIfNeeded detrends the
 * window, runs the FFT, limits the lines, adds phase, integrates or differentiates, optionally
 * squares, and keeps recent spectra in a second ring for averaging before it builds a normal or
 * dummy result. The calculationsBusy lock guards the buffers during calculation, while the band
 * result getters read, without the lock, whatever the last calculation left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Logging;
using qualelia.FFT.ThreadSafeNative;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Implements IAvailableResults and passes itself to the combination calculator. Its public
    /// Get* methods answer band, marker and speed values for a given number, and return 0 when
    /// idValues is null, the number is unknown or the output is inactive.
    /// </summary>
    public class GenericSpectrumCalculator : IAvailableResults
    {
        /// <summary>
        /// Replaced by UpdateCalculationProperties. It supplies the window length, overlap, line
        /// count, window type and averaging settings that the properties and the FFT path read on
        /// each calculation.
        /// </summary>
        private SpecificCalculationProperties calculationProperties;
        private CalculationsEnabledProperties calculationsEnabledProperties;
        /// <summary>
        /// Set at the end of each CalculateIfNeeded to whether an averaged spectrum exists, and
        /// cleared by ResetInputAndOutput; it is read without taking the lock.
        /// </summary>
        private bool resultAvailable = false;
        /// <summary>
        /// Taken by the data call, the resets, the BandDefinitions setter and the LastInput and
        /// LastFFTResult getters. C# locks are re-entrant per thread, so ResetInputAndOutput can
        /// run from inside a calculation that already holds this lock.
        /// </summary>
        private object calculationsBusy;
        /// <summary>
        /// Only taken inside ResetInputAndOutput, and there only after calculationsBusy, so the two
        /// locks are always acquired in the same order.
        /// </summary>
        private object outputChanging;
        /// <summary>
        /// Built once in the constructor from the definitions and in the same order, so index i
        /// here and index i in bandDefinitions describe the same band; the calculation loops rely
        /// on that pairing, and the marker and combination lists follow the same rule.
        /// </summary>
        private List<InspectraBandResult> bandResults;
        private List<MarkerResult> markerResults;
        private List<CombinationResult> combinationResults;
        /// <summary>
        /// Circular store of time-domain records with one entry per non-skipped group, sized
        /// NumberOfAveragesToUse. nextInputDataIndex is the next slot to write, and inputDataIsFull
        /// turns true after the first wrap.
        /// </summary>
        private CInputWithTimeParameters[] inputData;
        private bool inputDataIsFull;
        private int nextInputDataIndex;
        /// <summary>
        /// Holds the newest NumberOfSamples input values for the next FFT window; it is null until
        /// the first data call and again after HardReset.
        /// </summary>
        private RingBuffer<double> samplesBuffer;
        
        /// <summary>
        /// Holds the last NumberOfAveragesToUse spectra in the order they were added. A null entry
        /// stands for a skipped or withheld group, and with more than one average any null entry
        /// makes the average unavailable.
        /// </summary>
        private RingBuffer<FFTResultWithPhase> fftResultsBuffer;
        /// <summary>
        /// Must stay index-aligned with bandResults, which only the constructor builds.
        /// </summary>
        private List<BandDefinition> bandDefinitions;
        private List<MarkerDefinition> markerDefinitions;
        private List<CombinationDefinition> combinationDefinitions;
        /// <summary>
        /// May be null; combination values are then left as they were before their limit events are
        /// evaluated.
        /// </summary>
        private ICombinationCalculator combinationCalculator;
        /// <summary>
        /// The last value read for the enable id; SkippingRequired compares each new value with it,
        /// starting from 0.
        /// </summary>
        private double enableCalculationPreviousValue = 0;

        /// <summary>
        /// Number of normal results since the last reset, copied into the Counter of every result
        /// that CalculateIfNeeded returns.
        /// </summary>
        private int normalFFTCounter;
        /// <summary>
        /// NaN until RetrieveSpeedValue runs with a speed id configured, and 0 when a group's
        /// values lack that id.
        /// </summary>
        private double speedValue;

        /// <summary>
        /// Reset to 0 at the end of each CalculateIfNeeded; the samples left over after the last
        /// complete group are added afterwards, so the next split starts from them.
        /// </summary>
        private int sampleCounter;//the number of incoming values received since the last calculation
        /// <summary>
        /// FFT wrapper, created or reconfigured by UpdateCalculationProperties and released through
        /// MyDispose.
        /// </summary>
        private ComplexManagedFFTWrapper fftWrapper;
        /// <summary>
        /// Working arrays of NumberOfSamples / 2 entries handed to the FFT wrapper. With 10000 or
        /// more lines they are dropped after every FFT and reallocated before the next one.
        /// </summary>
        double[] iin;
        double[] rin;
        double[] iout;
        double[] rout;
        double[] fftArray;
        TimeParameterProperties timeParameterProperties;
        /// <summary>
        /// Sample spacing; the division by 10,000,000 in FrequencyStep reads it as a count of 100
        /// ns ticks.
        /// </summary>
        int inputTimebase;
        /// <summary>
        /// The latest averaged spectrum, used by the band and marker calculations and copied into
        /// results. It is kept when a new average is unavailable and HoldValuesWhenDisabled is set.
        /// </summary>
        FFTResultWithPhase averagedFftResult;
        string inputId;
        /// <summary>
        /// The id whose value in each group's IdsToValues gives the speed; null or empty means no
        /// speed lookup.
        /// </summary>
        string speedExpressionId;
        /// <summary>
        /// Set by a skipped group and cleared by the next group that is not skipped; its
        /// false-to-true change marks justDisabled in CalculateIfNeeded.
        /// </summary>
        bool disabled;
        /// <summary>
        /// While set, every group takes the skipping path, the same as a change of the enable
        /// value.
        /// </summary>
        bool stallCalculations;
        /// <summary>
        /// Zero or positive means integrate that many times, and negative means differentiate by
        /// its magnitude (see ConvertFFTResult).
        /// </summary>
        int numberOfTimesToIntegrateOrDifferentiate;
        /// <summary>
        /// next expected timestamp
        /// </summary>
        long nextExpectedX;
        /// <summary>
        /// Windows still to be withheld after a skip. It is set to ceil(NumberOfSamples / hop) - 1,
        /// so the first spectrum computed again comes from a window filled only with samples that
        /// arrived after the skip. Example: 1024 samples with a hop of 256 give ceil(4) - 1 = 3
        /// withheld windows, and the fourth window holds 4 × 256 new samples.
        /// </summary>
        int numberToSkip;
        /// <summary>
        /// One-FFT mode: only the first complete group of a call is calculated, and
        /// dataForOneFFTArrived then makes later calls return at once until HardReset clears it.
        /// </summary>
        bool doOnlineOneFFT;
        bool dataForOneFFTArrived;

        /// <summary>
        /// The Update calls come first because they set calculationProperties and create the FFT
        /// wrapper and working arrays; failures are logged and rethrown.
        /// </summary>
        public GenericSpectrumCalculator(GenericSpectrumCalculatorProperties properties, ICombinationCalculator combinationCalculator)
        {
            try
            {
                this.inputTimebase = properties.InputInformation.InputTimebase;
                this.inputId = properties.InputInformation.InputId;
                this.speedExpressionId = properties.InputInformation.SpeedExpressionId;
                UpdateTimeParameterProperties(properties.TimeParameterProperties);
                UpdateCalculationProperties(properties.CalculationProperties);
                UpdateCalculationEnabledProperties(properties.CalculationsEnabledProperties, true);


                
                this.calculationsBusy = new object();
                this.outputChanging = new object();
                // The input ring and the spectrum ring are both sized by NumberOfAveragesToUse.
                this.inputData = new CInputWithTimeParameters[properties.CalculationProperties.NumberOfAveragesToUse];
                this.samplesBuffer = null;
                this.fftResultsBuffer = new RingBuffer<FFTResultWithPhase>(properties.CalculationProperties.NumberOfAveragesToUse);
                this.bandDefinitions = properties.BandDefinitions;
                this.markerDefinitions = properties.MarkerDefinitions;
                this.combinationDefinitions = properties.CombinationDefinitions;

                // -1 marks that no data has arrived yet.
                this.nextExpectedX = -1;
                this.combinationCalculator = combinationCalculator;
                
                // The result lists are built from the definitions just stored, each in definition
                // order.
                InitBandResults();
                InitMarkerResults();
                InitCombinationResults();
                InitSpeedResult();
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Exception in constructor of ReusableSpectrumBandAndEventsCalculator , message = " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Releases what fftWrapper holds, through its Free method.
        /// </summary>
        public void MyDispose(bool disposing)
        {
            if (this.fftWrapper != null)
                this.fftWrapper.Free();
        }

        /// <summary>
        /// Creates one result per band definition in the same order, and uses the teach result type
        /// for bands marked IsTeach.
        /// </summary>
        private void InitBandResults()
        {
            bandResults = new List<InspectraBandResult>();

            foreach (var bandDef in bandDefinitions)
            {
                InspectraBandResult bandResult;
                if (bandDef.IsTeach)
                    bandResult = new InspectraTeachBandResult(bandDef.BandNumber);
                else
                    bandResult = new InspectraBandResult(bandDef.BandNumber);

                // Event results are added in definition order; CalculateDigitalResults pairs them
                // with bandDef.Events by position.
                foreach (var eventDef in bandDef.Events)
                {
                    EventResult eventResult = new EventResult(eventDef.EventNumber, true);
                    bandResult.AddEventResult(eventResult);
                }
                // Active flags are copied so the Get* methods can answer 0 for outputs that are
                // not calculated.
                if (bandDef.PeakActive)
                    bandResult.PeakActive = true;
                if (bandDef.PeakFreqActive)
                    bandResult.PeakFreqActive = true;
                if (bandDef.RMSActive)
                    bandResult.RMSActive = true;
                if (bandDef.CrestActive)
                    bandResult.CrestActive = true;
                if (bandDef.PeakPhaseActive)
                    bandResult.PeakPhaseActive = true;

                bandResults.Add(bandResult);
            }
        }

        /// <summary>
        /// One marker result per definition, in the same order, so RetrieveMarkerFrequencies can
        /// pair them by index.
        /// </summary>
        private void InitMarkerResults()
        {
            markerResults = new List<MarkerResult>();
            foreach (MarkerDefinition markerDef in markerDefinitions)
            {
                MarkerResult markerResult = new MarkerResult(markerDef.MarkerNumber);
                markerResults.Add(markerResult);
            }
        }

        /// <summary>
        /// One combination result per definition, with its events in definition order;
        /// CalculateCombinationResults pairs both lists by index.
        /// </summary>
        private void InitCombinationResults()
        {
            combinationResults = new List<CombinationResult>();
            foreach (var combiDef in combinationDefinitions)
            {
                CombinationResult combiResult = new CombinationResult(combiDef.CombinationNumber);
                foreach (var eventDef in combiDef.Events)
                {
                    EventResult eventResult = new EventResult(eventDef.EventNumber, true);
                    combiResult.AddEventResult(eventResult);
                }

                combinationResults.Add(combiResult);
            }
        }

        /// <summary>
        /// NaN marks that no speed has been read yet.
        /// </summary>
        private void InitSpeedResult()
        {
            speedValue = double.NaN;
        }

        public double GetSpeed()
        {
            return speedValue;
        }

        /// <summary>
        /// -1 before any data; after a call it is X + dataLength × deltaX.
        /// </summary>
        public long NextExpectedX { get { return nextExpectedX; } }

        /// <summary>
        /// Spacing between spectral lines. In time mode the timebase in 100 ns ticks gives the
        /// sample period: 1000 ticks is 0.0001 s, a 10 kHz rate, and 4096 samples then give 10000 /
        /// 4096 ≈ 2.44 Hz. In order mode it is 1 / (OrderResolution × NumberOfSamples), for example
        /// 1 / (0.01 × 1024) ≈ 0.098.
        /// </summary>
        public double FrequencyStep
        {
            get
            {
                if (!OrderEnable)
                {
                    double fs = inputTimebase / 10000000d;
                    double freqStep = (1d / fs) / (double)SamplesPerCalculation;
                    return freqStep;
                }
                else
                {
                    double orderRes = calculationProperties.SpectrumCalculationProperties.OrderResolution;
                    double nbOfSamples = (double)SamplesPerCalculation;
                    double freqStep = 1 / (orderRes * nbOfSamples);
                    return freqStep;
                }
            }
        }

        /// <summary>
        /// Same as FrequencyStep in time mode. In order mode it is multiplied by speedValue, so
        /// CalculateIfNeeded calls RetrieveSpeedValue before ConvertFFTResult reads this step.
        /// </summary>
        public double FrequencyStepForIntegrationAndDifferentiation
        {
            get
            {
                if (!OrderEnable)
                {
                    double fs = inputTimebase / 10000000d;
                    double freqStep = (1d / fs) / (double)SamplesPerCalculation;
                    return freqStep;
                }
                else
                {
                    double freqStep = speedValue / (calculationProperties.SpectrumCalculationProperties.OrderResolution * SamplesPerCalculation);
                    return freqStep;
                }
            }
        }

        /// <summary>
        /// Frequency of the last kept line in time mode, for example (400 - 1) × 2.44 ≈ 973.6 Hz;
        /// in order mode it depends only on OrderResolution.
        /// </summary>
        public double MaxFrequency
        {
            get
            {
                if (!OrderEnable)
                    return (calculationProperties.NumberOfLines - 1) * FrequencyStep;
                else
                {
                    return 0.390625 / calculationProperties.SpectrumCalculationProperties.OrderResolution;
                }
            }
        }

        public bool StallCalculations
        {
            get
            {
                return this.stallCalculations;
            }
            set
            {
                this.stallCalculations = value;
            }
        }

        /// <summary>
        /// Exposes the one-FFT flag; setting it does not clear dataForOneFFTArrived, which only
        /// HardReset does.
        /// </summary>
        public bool DoOnlyOneFFT
        {
            get
            {
                return this.doOnlineOneFFT;
            }
            set
            {
                this.doOnlineOneFFT = value;
            }
        }

        /// <summary>
        /// The setter swaps the list under the calculation lock but leaves bandResults as built, so
        /// a new list must match the old one in band count and order.
        /// </summary>
        public List<BandDefinition> BandDefinitions
        {
            get
            {
                return this.bandDefinitions;
            }
            set
            {
                lock (this.calculationsBusy)
                {
                    this.bandDefinitions = value;
                }
            }
        }

        public bool ResultAvailable
        {
            get { return this.resultAvailable; }
        }

        /// <summary>
        /// Returns the internal ring array itself, in slot order rather than oldest first; the lock
        /// covers only reading the field, not later use of the array.
        /// </summary>
        public CInputWithTimeParameters[] LastInput
        {
            get
            {
                lock (this.calculationsBusy)
                {
                    return this.inputData;
                }
            }
        }

        /// <summary>
        /// Returns the averaged spectrum under the lock; it is null before the first average and
        /// after a reset.
        /// </summary>
        public FFTResultWithPhase LastFFTResult
        {
            get
            {
                lock (this.calculationsBusy)
                {
                    return this.averagedFftResult;
                }
            }
        }

        public InspectraSpectrumType SpectrumType { get { return calculationProperties.SpectrumType; } }
        public InspectraSpectrumMethod SpectrumMethod { get { return calculationProperties.SpectrumMethod; } }

        public InspectraAveragingType AveragingType { get { return calculationProperties.AveragingType; } }

        public int SamplesPerCalculation { get { return calculationProperties.NumberOfSamples; } }
        /// <summary>
        /// Samples that consecutive windows share.
        /// </summary>
        public int NumberOfOverlappingSamples { get { return calculationProperties.NumberOfSamples - SamplesBetweenNewCalculation; } }
        /// <summary>
        /// Hop between windows: NumberOfSamples minus the floored overlap. Example: 1024 samples at
        /// 75 % give 1024 - floor(768) = 256, and at 0 % the hop is the full 1024.
        /// </summary>
        public int SamplesBetweenNewCalculation
        {
            get
            {
                double overlapPerc = calculationProperties.OverlapPercentage;
                return SamplesPerCalculation - (int)(Math.Floor(SamplesPerCalculation * (overlapPerc / 100d)));
            }
        }
        public int NumberOfAverages { get { return calculationProperties.NumberOfAveragesToUse; } }
        public int NumberOfLines { get { return calculationProperties.NumberOfLines; } }
        public bool OrderEnable { get { return calculationProperties.OrderEnable; } }
        /// <summary>
        /// Phase is computed, kept and averaged only when PeakPhaseFreq is among the chosen band
        /// functions.
        /// </summary>
        private bool PhaseNeeded { get { return calculationProperties.SpectrumCalculationProperties.BandFunctions.ChosenFunctions.Contains(InspectraAnalogSignalFunction.PeakPhaseFreq); } }
        /// <summary>
        /// Returns the ring contents oldest first in a new array that holds the same element
        /// references. Example: 4 slots, full, with next index 1 give slots 1, 2, 3, 0; before the
        /// first wrap it returns the first nextInputDataIndex slots. It returns null after logging
        /// if anything throws.
        /// </summary>
        private CInputWithTimeParameters[] GetCurrentInputData()
        {
            //you should take care of synchronization on the outside
            //gets a deep copy of the currently stored input data
            try
            {
                int length = inputDataIsFull ? inputData.Length : nextInputDataIndex;
                CInputWithTimeParameters[] currentInputData = new CInputWithTimeParameters[length];
                if (!inputDataIsFull)
                {
                    Array.Copy(inputData, currentInputData, length);
                }
                else
                {
                    for (int i = 0; i < inputData.Length; i++)
                    {
                        currentInputData[i] = inputData[(nextInputDataIndex + i) % inputData.Length];
                    }
                }
                return currentInputData;
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("InspectraCalculator: Something went wrong when retrieving current input data: " + ex.Message + "   StackTrace = " + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Writes at the next slot and wraps to 0 after the last one, setting the full flag on the
        /// first wrap. With 3 slots the writes go 0, 1, 2, 0, and the flag turns true after the
        /// third write.
        /// </summary>
        private void AddToInput(CInputWithTimeParameters inputWithPar)
        {
            //you should take care of synchronization on the outside
            try
            {
                this.inputData[this.nextInputDataIndex] = inputWithPar;
                this.nextInputDataIndex++;
                if (this.nextInputDataIndex == this.inputData.Length)
                {
                    this.nextInputDataIndex = 0;
                    this.inputDataIsFull = true;
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("ReusableSpectrumBandAndEventsCalculator: Something went wrong in AddToInput: " + ex.Message + "   StackTrace = " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the time-domain record for one window, computing each statistic only when its
        /// flag in timeParameterProperties is on.
        /// </summary>
        private CInputWithTimeParameters GetCurrentInputWithTimeParameters(double[] input)
        {
            CInputWithTimeParameters inputStuff = new CInputWithTimeParameters();
            inputStuff.Input = input;
            if(this.timeParameterProperties.InputSignalAverageActive)
            {
                inputStuff.InputSignalAverageActive = true;
                inputStuff.InputSignalAverage = EasyCalculations.GetAverage(input);
            }
            if(this.timeParameterProperties.InputSignalMaximumActive)
            {
                inputStuff.InputSignalMaximumActive = true;
                inputStuff.InputSignalMaximum = EasyCalculations.GetMaximum(input);
            }
            if (this.timeParameterProperties.InputSignalMinimumActive)
            {
                inputStuff.InputSignalMinimumActive = true;
                inputStuff.InputSignalMinimum = EasyCalculations.GetMinimum(input);
            }
            if (this.timeParameterProperties.InputSignalRMSActive)
            {
                inputStuff.InputSignalRMSActive = true;
                inputStuff.InputSignalRMS = EasyCalculations.GetRMS(input);
            }
            if (this.timeParameterProperties.InputSignalCrestActive)
            {
                inputStuff.InputSignalCrestActive = true;
                inputStuff.InputSignalCrest = EasyCalculations.GetCrest(input);
            }
            if (this.timeParameterProperties.InputSignalPeakToPeakActive)
            {
                inputStuff.InputSignalPeakToPeakActive = true;
                //use maximum and/or minimum values if already available to reduce calculation time
                double maximum = this.timeParameterProperties.InputSignalMaximumActive ? inputStuff.InputSignalMaximum : EasyCalculations.GetMaximum(input);
                double minimum = this.timeParameterProperties.InputSignalMinimumActive ? inputStuff.InputSignalMinimum : EasyCalculations.GetMinimum(input);
                // Example: a maximum of 3.5 and a minimum of -1.5 give 5.0.
                inputStuff.InputSignalPeakToPeak = maximum - minimum;
            }
            return inputStuff;
        }

        /// <summary>
        /// Clears the averaged spectrum, the input ring, the band and combination values with their
        /// limit-event state, the result flag and the normal-result counter. Marker values, the
        /// spectrum ring and the sample ring are left as they are; HardReset clears more.
        /// </summary>
        public void ResetInputAndOutput()
        {
            lock (this.calculationsBusy)
            {
                lock (this.outputChanging)
                {
                    this.averagedFftResult = null;
                    ResetInputData();
                    foreach (var bandResult in this.bandResults)
                    {
                        bandResult.ResetResultValues();
                        bandResult.ResetDigitalLimitAlgorithm();
                    }
                    foreach (var combiResult in this.combinationResults)
                    {
                        combiResult.ResetResultValues();
                        combiResult.ResetDigitalLimitAlgorithm();
                    }

                    this.resultAvailable = false;
                    this.normalFFTCounter = 0;
                }
            }
        }

        /// <summary>
        /// Empties every input slot so GetCurrentInputData starts again from nothing; taking the
        /// lock again is allowed because it is re-entrant.
        /// </summary>
        private void ResetInputData()
        {
            lock (this.calculationsBusy)
            {
                for (int i = 0; i < this.inputData.Length; i++)
                {
                    this.inputData[i] = null;
                }
                this.inputDataIsFull = false;
                this.nextInputDataIndex = 0;
            }
        }

        /// <summary>
        /// Full restart: besides ResetInputAndOutput it clears the sample counter, the expected
        /// timestamp and the spectrum ring, and it drops the sample ring, which the next data call
        /// recreates with the current NumberOfSamples.
        /// </summary>
        public void HardReset()
        {
            lock (this.calculationsBusy)
            {
                ResetInputAndOutput();
                sampleCounter = 0;
                nextExpectedX = -1;
                normalFFTCounter = 0;
                averagedFftResult = null;
                if (fftResultsBuffer != null)
                    fftResultsBuffer.Reset();
                samplesBuffer = null;
            }
            // The one-FFT latch is cleared outside the lock, and only while one-FFT mode is on.
            if (doOnlineOneFFT)
                dataForOneFFTArrived = false;
        }

        //You should take care of synchronization on the outside

        private void UpdateCalculationEnabledProperties(CalculationsEnabledProperties calculationsEnabledProperties, bool construction = false)
        {
            this.calculationsEnabledProperties = calculationsEnabledProperties;
        }

        private void UpdateTimeParameterProperties(TimeParameterProperties timeParameterProperties)
        {
            this.timeParameterProperties = timeParameterProperties;
        }

        /// <summary>
        /// Applies new calculation settings. It maps the window type to the integer code the FFT
        /// wrapper takes, reconfigures or creates the wrapper for the new sample count, and
        /// reallocates the working arrays unless save-memory mode leaves that to each FFT. The
        /// sample, input and spectrum rings are not resized here.
        /// </summary>
        private void UpdateCalculationProperties(SpecificCalculationProperties calculationProperties)
        {
            SpecificCalculationProperties previousCalculationProperties = this.calculationProperties;
            this.calculationProperties = calculationProperties;
            int numberOfSamples = SamplesPerCalculation;
            int numberOfFreqLines = numberOfSamples / 2;
            InspectraWindow windowType = calculationProperties.WindowType;
            bool normalize = calculationProperties.Normalized;
            int mitcWindow = 0;
            // Window values not listed keep code 0, the same as Rectangle.
            switch (windowType)
            {
                case InspectraWindow.Rectangle:
                    mitcWindow = 0;
                    break;
                case InspectraWindow.Bartlett:
                    mitcWindow = 1;
                    break;
                case InspectraWindow.Blackman:
                    mitcWindow = 2;
                    break;
                case InspectraWindow.Hamming:
                    mitcWindow = 3;
                    break;
                case InspectraWindow.Hanning:
                    mitcWindow = 4;
                    break;
                case InspectraWindow.BlackmanHarris:
                    mitcWindow = 5;
                    break;
                case InspectraWindow.Flattop:
                    mitcWindow = 6;
                    break;
            }
            // An existing wrapper is reconfigured in place rather than replaced, so this instance
            // keeps owning it until MyDispose.
            if (this.fftWrapper != null)
                this.fftWrapper.ChangeSettings(normalize ? NormFFT.NormalizeFFT : NormFFT.NoNormalizeFFT, mitcWindow, ExpFFT.CExpFFT, ExpChirpZ.CExpFFT, numberOfSamples);
            else
                this.fftWrapper = new ComplexManagedFFTWrapper(normalize ? NormFFT.NormalizeFFT : NormFFT.NoNormalizeFFT, mitcWindow, ExpFFT.CExpFFT, ExpChirpZ.CExpFFT, numberOfSamples);
            // In save-memory mode the arrays are left for FFTOnly to allocate on demand.
            if (!GetSaveMemory())
                InitArrays(true);

            // The sign and size of this count choose between integration and differentiation in
            // ConvertFFTResult.
            this.numberOfTimesToIntegrateOrDifferentiate = calculationProperties.SpectrumCalculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate();
        }

        /// <summary>
        /// Drops the working arrays so a large window does not keep them alive between FFTs;
        /// InitArrays(false) recreates them.
        /// </summary>
        private void DestroyArrays()
        {
            this.rin = null;
            this.iin = null;
            this.rout = null;
            this.iout = null;
            this.fftArray = null;
        }
        /// <summary>
        /// With regenerateWhenInit true every array is reallocated for the current sample count;
        /// with false only missing arrays are created. Each holds NumberOfSamples / 2 values, for
        /// example 512 for 1024 samples.
        /// </summary>
        private void InitArrays(bool regenerateWhenInit)
        {
            int numberOfSamples = calculationProperties.NumberOfSamples;
            int numberOfFreqLines = numberOfSamples / 2;
            if (regenerateWhenInit || this.rin == null)
            {
                this.rin = new double[numberOfFreqLines];
            }
            if (regenerateWhenInit || this.iin == null)
            {
                this.iin = new double[numberOfFreqLines];
            }
            if (regenerateWhenInit || this.rout == null)
            {
                this.rout = new double[numberOfFreqLines];
            }
            if (regenerateWhenInit || this.iout == null)
            {
                this.iout = new double[numberOfFreqLines];
            }
            if (regenerateWhenInit || this.fftArray == null)
            {
                this.fftArray = new double[this.SamplesPerCalculation / 2];
            }
        }

        /// <summary>
        /// Save-memory mode starts at 10000 lines, which is 20000 samples or more: 16384 samples
        /// (8192 lines) keep the arrays, while 32768 samples (16384 lines) do not.
        /// </summary>
        private bool GetSaveMemory()
        {
            return this.calculationProperties.NumberOfSamples / 2 >= 10000;
        }
        /// <summary>
        /// Plans how many incoming samples complete each calculation group, without touching the
        /// buffer. While the sample ring is not yet full, the first group must fill a whole window;
        /// after that each group needs one hop. Example: 1024 samples, hop 256, an empty ring,
        /// counter 0 and 1600 new samples give groups 1024, 256 and 256, leaving 64 for the next
        /// call. It returns an empty list when no group completes, including for zero samples.
        /// </summary>
        private List<int> SplitSamplesUpInCompleteGroups(int dataLength)
        {
            int remainingSamples = dataLength;
            // A full ring means the first window was already taken, so only hop-sized steps
            // remain.
            bool counterIsReset = this.samplesBuffer.IsFull();
            // Works on a local copy of the counter; the caller updates the real one as it adds
            // samples.
            int scopedCounter = this.sampleCounter;
            List<int> groupedNbOfSamples = new List<int>();

            //here, the remaining data is split up into complete packages
            while (remainingSamples > 0)
            {
                if (counterIsReset)
                {
                    // Samples still missing for the next hop, given those already counted since
                    // the last calculation.
                    int maxToTake = this.SamplesBetweenNewCalculation - scopedCounter;
                    if (remainingSamples >= maxToTake)
                    {
                        remainingSamples -= maxToTake;
                        scopedCounter = 0;
                        groupedNbOfSamples.Add(maxToTake);
                    }
                    else
                        break;
                }
                else
                {
                    // Samples still missing to fill the first window; once that group is taken,
                    // later groups use the hop.
                    int maxToTake = this.SamplesPerCalculation - scopedCounter;
                    if (remainingSamples >= maxToTake)
                    {
                        remainingSamples -= maxToTake;
                        scopedCounter = 0;
                        groupedNbOfSamples.Add(maxToTake);
                        counterIsReset = true;
                    }
                    else
                        break;
                }
            }

            return groupedNbOfSamples;
        }

        public List<InspectraSpectrumResult> AddDoubleAndCalculateIfNecessary(double[] data, long X, int deltaX, List<RetrievedIdsAndValues> idValues)
        {
            // Uses the whole array as the block.
            return AddDoubleAndCalculateIfNecessary(data, data.Length, X, deltaX, idValues);
        }

        /// <summary>
        /// Adds one block of samples and returns one result per completed group, in order. Each
        /// group needs one idValues entry whose SyncStamp equals the timestamp of the group's last
        /// sample, or an exception is thrown. A null data array advances the sample ring through
        /// DummyAdd instead of storing values. Samples after the last complete group stay in the
        /// ring for the next call.
        /// </summary>
        public List<InspectraSpectrumResult> AddDoubleAndCalculateIfNecessary(double[] data, int dataLength, long X, int deltaX, List<RetrievedIdsAndValues> idValues)
        {

            List<InspectraSpectrumResult> result = new List<InspectraSpectrumResult>();
            // In one-FFT mode, once a window has been calculated, each call returns an empty list
            // without touching the buffers.
            if (doOnlineOneFFT && dataForOneFFTArrived)
                return result;

            lock (this.calculationsBusy)
            {
                // Created lazily inside the lock with the sample count in effect at first use.
                // HardReset clears it so the next call recreates it.
                if (this.samplesBuffer == null)
                {
                    this.samplesBuffer = new RingBuffer<double>(this.calculationProperties.NumberOfSamples);
                }
                // Replaces NaN and infinities with 0 in the caller's own array, before any value
                // is buffered.
                this.ValidateData(data);

                // Computed in long to avoid int overflow. Example: X 1000, 100 samples and deltaX
                // 10 give 2000; with no samples it stays X.
                this.nextExpectedX = dataLength == 0 ? X : (X + (long)dataLength * (long)deltaX);
                List<int> groupedNbOfSamples = SplitSamplesUpInCompleteGroups(dataLength);
                // One-FFT mode keeps only the first group; the samples of the dropped groups are
                // buffered below as the remainder.
                if (groupedNbOfSamples.Count > 0 && doOnlineOneFFT)
                {
                    for (int i = groupedNbOfSamples.Count - 1; i >= 1; i--)
                        groupedNbOfSamples.RemoveAt(i);
                    dataForOneFFTArrived = true;
                }
                // The caller must pass exactly one idValues entry per planned group; a mismatch
                // either way throws before any sample is added.
                if (groupedNbOfSamples.Count != idValues.Count)
                {
                    if (groupedNbOfSamples.Count > 0)
                    {
                        qualeliaLogger.DebugFormat("synchronization problem: error count not equal: groupedNbOfSamples = " + groupedNbOfSamples[0]);
                        throw new Exception("synchronization problem: error count not equal: groupedNbOfSamples = " + groupedNbOfSamples[0]);
                    }
                    else
                    {
                        qualeliaLogger.DebugFormat("synchronization problem: error count not equal: idvalues that can not be used");
                        throw new Exception("synchronization problem: error count not equal: idvalues that can not be used");
                    }
                }

                X -= deltaX; //first sample has same X as previous datablock's last sample; this is corrected here
                int index = 0;
                int groupIndex = 0;
                foreach (int groupLenght in groupedNbOfSamples)
                {
                    if (data != null)
                    {
                        for (int i = index; i < index + groupLenght; i++)
                        {
                            this.samplesBuffer.Add(data[i]);
                        }
                    }
                    else
                        this.samplesBuffer.DummyAdd(groupLenght);

                    index += groupLenght;
                    // After this step X is the timestamp of the group's last sample. Example: X
                    // 1000, deltaX 10 and a group of 1024 give 990 + 10240 = 11230, which is 1000
                    // + 1023 × 10.
                    X += (long)groupLenght * (long)deltaX;
                    // CalculateIfNeeded sets the counter back to 0 once the group is processed.
                    this.sampleCounter += groupLenght;
                    RetrievedIdsAndValues idVals = idValues[groupIndex];
                    // The idValues entry must belong to exactly this group's last sample; the
                    // message reports the difference.
                    if (X != idVals.SyncStamp)
                        throw new Exception("Inspectra Expert calculations: incorrect timestamps of the id values (2) diff = " + (X - idVals.SyncStamp));
                    InspectraSpectrumResult specRes = CalculateIfNeeded(idVals);
                    result.Add(specRes);

                    groupIndex++;
                }
                // Leftover samples that do not complete a group are counted and buffered, so the
                // next split continues from them.
                int remainingSamples = (dataLength - index);
                this.sampleCounter += remainingSamples;
                if (data != null)
                {
                    for (int i = index; i < dataLength; i++)
                    {
                        this.samplesBuffer.Add(data[i]); //add the remaining data
                    }
                }
                else
                {
                    // DummyAdd is only called when there is a remainder.
                    if (dataLength - index > 0)
                        this.samplesBuffer.DummyAdd(dataLength - index);
                }
            }
            return result;
        }

        /// <summary>
        /// changes the NaN, PositiveInfinity and NegativeInfinity values in the array to 0
        /// </summary>
        /// <param name="data">the data that maybe contains NaN and/or Infinity values</param>
        private void ValidateData(double[] data)
        {
            // A null array is left alone; the DummyAdd path handles that case.
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (DoubleEx.IsNaNOrInfinity(data[i]))
                        data[i] = 0;
                }
            }
        }

        /// <summary>
        /// Processes one completed group. If the enable value changed or calculations are stalled,
        /// the first such group resets the outputs and arms numberToSkip. Otherwise the window is
        /// copied from the sample ring and its time-domain record stored, and, unless windows are
        /// still being withheld, the spectrum, its average and the band, marker and combination
        /// results are recomputed. A withheld or skipped group pushes null into the spectrum ring.
        /// </summary>
        private InspectraSpectrumResult CalculateIfNeeded(RetrievedIdsAndValues idValues)
        {
            bool justDisabled = false;
            bool skippingRequired = SkippingRequired(idValues) || this.stallCalculations;
            bool invalidFFT = true;
            if (skippingRequired)
            {
                // Only the first group of a run of skips resets; later ones in the run just push
                // null below.
                if (!this.disabled)
                {
                    justDisabled = true;
                    this.disabled = true;
                    ResetInputAndOutput();
                    this.numberToSkip =
                        (int)Math.Ceiling((double)calculationProperties.NumberOfSamples / (double)SamplesBetweenNewCalculation) - 1;

                }
            }
            else
            {
                // A group that is not skipped ends any disabled run.
                this.disabled = false;
                double[] scopedCorrectedSamples;
                int spp = SamplesPerCalculation;
                scopedCorrectedSamples = new double[spp];
                // Copies the whole window out of the ring, so the later steps work on a separate
                // array.
                for (int i = 0; i < spp; i++)
                {
                    try
                    {
                        scopedCorrectedSamples[i] = samplesBuffer.Get(i);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // The time-domain record is stored even for withheld windows, so the input ring
                // gets one entry per non-skipped group.
                CInputWithTimeParameters inputWithTimeParameters = GetCurrentInputWithTimeParameters(scopedCorrectedSamples);
                AddToInput(inputWithTimeParameters);

                // While windows are withheld, invalidFFT stays true and the group is handled like
                // a skip below.
                if (this.numberToSkip > 0)
                {
                    this.numberToSkip--;
                }
                else
                {
                    invalidFFT = false;
                    double normalizationDivider = -1;
                    // normalizationDivider comes from the FFT wrapper and is passed on to the RMS
                    // calculations.
                    ComplexFFTResult fft = CalculateFFT(scopedCorrectedSamples, PhaseNeeded, out normalizationDivider);
                    // Truncation copies the values out of the reusable working arrays before the
                    // next FFT overwrites them.
                    ComplexFFTResult limitedFft = LimitToNumberOfLines(fft, calculationProperties.NumberOfLines);
                    FFTResultWithPhase fftRes = CalculateResultWithPhase(limitedFft);
                    // Speed must be read before ConvertFFTResult, which uses it in the frequency
                    // step in order mode.
                    RetrieveSpeedValue(idValues);
                    ConvertFFTResult(fftRes);
                    fftResultsBuffer.Add(fftRes);

                    FFTResultWithPhase newAveragedFFTResult = CalculateAveragedResult();
                    // A non-null average always replaces the stored one; a null average replaces
                    // it only when HoldValuesWhenDisabled is off.
                    if (newAveragedFFTResult != null || (newAveragedFFTResult == null && !calculationsEnabledProperties.HoldValuesWhenDisabled))
                        this.averagedFftResult = newAveragedFFTResult;

                    // Dynamic band bounds, marker frequencies, limits and reference values come
                    // from this group's values before the results that use them are computed.
                    RetrieveBandBounds(idValues);
                    RetrieveMarkerFrequencies(idValues);
                    RetrieveEventsLimitDeadBandTime(idValues);
                    RetrieveReferenceValues(idValues);

                    // The speed goes onto the record already in the input ring, so the stored
                    // element carries it too.
                    if (this.timeParameterProperties.SpeedSignalActive)
                    {
                        inputWithTimeParameters.SpeedSignalAverageActive = true;
                        inputWithTimeParameters.SpeedSignalAverage = this.speedValue;
                    }

                    // Results are recomputed only with an averaged spectrum; otherwise the band,
                    // marker and combination values keep their previous contents.
                    if (this.averagedFftResult != null)
                    {
                        // A power spectrum was squared in ConvertFFTResult, and the band
                        // calculations must account for that.
                        bool fftIsSquared = (InspectraSpectrumMethod.Power == calculationProperties.SpectrumMethod);
                        this.CalculateBandsResults(idValues.RealX, normalizationDivider, fftIsSquared);
                        this.CalculateMarkersResults();
                        this.CalculateCombinationResults(idValues);
                    }
                }



            }
            // Skipped and withheld groups still refresh the dynamic settings and speed, and their
            // null entry keeps the spectrum ring in time order so averages cannot span the gap.
            if (invalidFFT)
            {
                RetrieveBandBounds(idValues);
                RetrieveMarkerFrequencies(idValues);
                RetrieveEventsLimitDeadBandTime(idValues);
                RetrieveReferenceValues(idValues);
                RetrieveSpeedValue(idValues);
                fftResultsBuffer.Add(null);
            }

            InspectraSpectrumResult newResult = null;
            // Until the spectrum ring holds NumberOfAveragesToUse entries since construction or
            // the last HardReset (null entries included), only dummy results are produced.
            if (this.fftResultsBuffer.IsFull())
            {
                // On the first skipped group without value holding, a normal result is emitted
                // with its contents nulled and IsABringDownResult set.
                if (justDisabled && !calculationsEnabledProperties.HoldValuesWhenDisabled)
                {
                    //also (re)set output
                    newResult = new InspectraNormalSpectrumResult(this.calculationProperties.NumberOfAveragesToUse);
                    FillNormalInspectraCalculationResult(newResult as InspectraNormalSpectrumResult, idValues.RealX,
                        idValues.RealXStart, disabled, true);
                }
                else if (disabled)
                {
                    newResult = new InspectraDummySpectrumResult(this.calculationProperties.NumberOfAveragesToUse);
                    FillDummyInspectraCalculationResult(newResult as InspectraDummySpectrumResult, idValues.RealX,
                        idValues.RealXStart, true);
                }
                else
                {
                    // Only this branch counts as a normal result for the counter.
                    newResult = new InspectraNormalSpectrumResult(this.calculationProperties.NumberOfAveragesToUse);
                    FillNormalInspectraCalculationResult(newResult as InspectraNormalSpectrumResult, idValues.RealX, idValues.RealXStart, false, justDisabled);
                    this.normalFFTCounter++;
                }
            }
            else
            {
                newResult = new InspectraDummySpectrumResult(this.calculationProperties.NumberOfAveragesToUse);
                FillDummyInspectraCalculationResult(newResult as InspectraDummySpectrumResult, idValues.RealX, idValues.RealXStart, disabled);
            }
            // Every returned result carries the count of normal results so far.
            newResult.Counter = this.normalFFTCounter;

            // This group consumed the counted samples.
            this.sampleCounter = 0;
            this.resultAvailable = this.averagedFftResult != null;
            return newResult;
        }

        //returns not-Deep clone
        private CInputWithTimeParameters[] CloneInputDataNotDeep()
        {
            // Copies the slot references in storage order, without unrolling the ring as
            // GetCurrentInputData does.
            CInputWithTimeParameters[] temp = new CInputWithTimeParameters[inputData.Length];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = inputData[i];
            }
            return temp;
        }

        private void FillDummyInspectraCalculationResult(InspectraDummySpectrumResult res, long xEnd, long xStart, bool calcDisabled)
        {
            // A dummy result reports missing output only when values are not held.
            res.NoResultAndNotHoldingValues = !calculationsEnabledProperties.HoldValuesWhenDisabled;
            res.X = xEnd;
            res.XStart = xStart;
            res.Signal = this.inputId;
            res.CalculationsDisabled = calcDisabled;
        }

        /// <summary>
        /// Fills a normal result. When calculations are disabled or no averaged spectrum exists,
        /// every payload is nulled and the speed set to NaN. Otherwise it stores clones of each
        /// band, marker and combination result, both as lists and keyed by number, so later
        /// calculations do not change what was returned.
        /// </summary>
        private void FillNormalInspectraCalculationResult(InspectraNormalSpectrumResult res, long xEnd, long xStart, bool calcDisabled, bool justDisabled)
        {
            if (res != null)
            {
                res.IsABringDownResult = justDisabled;
                res.CalculationsDisabled = calcDisabled;
                res.X = xEnd;
                res.XStart = xStart;
                res.Signal = this.inputId;
                if (calcDisabled || (!calcDisabled && this.averagedFftResult == null))
                {
                    res.NoResultAndNotHoldingValues = !calculationsEnabledProperties.HoldValuesWhenDisabled;
                    res.FeatureResults.BandResults = null;
                    res.FeatureResults.MarkerResults = null;
                    res.FeatureResults.CombinationResults = null;
                    res.ResultArray = null;
                    res.InputData = null;
                    res.SpeedValue = double.NaN;
                }
                else
                {
                    res.NoResultAndNotHoldingValues = false;
                    List<BandResult> bandResObj = new List<BandResult>();
                    foreach (BandResult b in bandResults)
                    {
                        BandResult brCopy = b.Clone();
                        bandResObj.Add(brCopy);
                        res.FeatureResults.BandNumberToBandResult.Add(b.BandNumber, brCopy);
                    }
                    List<MarkerResult> markerResultObj = new List<MarkerResult>();
                    foreach (var markerRes in markerResults)
                    {
                        MarkerResult markerResCopy = markerRes.Clone();
                        markerResultObj.Add(markerResCopy);
                        res.FeatureResults.MarkerNumberToMarkerResult.Add(markerRes.MarkerNumber, markerResCopy);
                    }
                    List<CombinationResult> combiResObj = new List<CombinationResult>();
                    foreach (CombinationResult cr in combinationResults)
                    {
                        CombinationResult brCopy = cr.Clone();
                        combiResObj.Add(brCopy);
                        res.FeatureResults.CombinationNumberToCombinationResult.Add(cr.CombinationNumber, brCopy);
                    }
                    res.FeatureResults.MarkerResults = markerResultObj;
                    res.FeatureResults.BandResults = bandResObj;
                    res.FeatureResults.CombinationResults = combiResObj;
                    // The spectrum array itself is shared with averagedFftResult rather than
                    // cloned.
                    res.ResultArray = this.averagedFftResult.FFTValues;
                    // Input records come from the ring oldest first.
                    res.InputData = this.GetCurrentInputData();
                    res.SpeedValue = this.speedValue;
                }
            }
        }

        /// <summary>
        /// Reads the trend and DC options and passes a copy of the window on, leaving the array
        /// stored in the input record untouched.
        /// </summary>
        private ComplexFFTResult CalculateFFT(double[] input, bool bPhaseNeeded, out double normalizationDivider)
        {
            bool removeLinearTrend = calculationProperties.RemoveLinearTrend;
            bool suppressDC = calculationProperties.SuppressDC;
            double[] inputCopy = new double[input.Length];
            Array.Copy(input, inputCopy, input.Length);
            return MagnitudeFFT(calculationProperties.WindowType, removeLinearTrend, suppressDC, inputCopy, bPhaseNeeded, out normalizationDivider);
        }

        /// <summary>
        /// Removes the trend or DC and converts to float before the FFT; the window function itself
        /// is applied by fftWrapper as configured in UpdateCalculationProperties.
        /// </summary>
        private ComplexFFTResult MagnitudeFFT(
            InspectraWindow window, bool removeLinTrend, bool suppressDC,
            double[] realInputArray, bool bPhaseNeeded, out double normalizationDivider)
        {
            float[] input = RemoveDCOrTrend(realInputArray, removeLinTrend, suppressDC);

            return FFTOnly(input, bPhaseNeeded, out normalizationDivider);
        }


        /// <summary>
        /// Runs the FFT into the class's working arrays and returns a result that points at them,
        /// with real and imaginary parts only when phase is needed. normalizationDivider stays -1
        /// unless the wrapper sets it. A failing FFT is logged, and the result is returned with
        /// whatever the arrays hold.
        /// </summary>
        private ComplexFFTResult FFTOnly(float[] input, bool bPhaseNeeded, out double normalizationDivider)
        {
            normalizationDivider = -1;
            // Recreates any arrays that save-memory mode dropped.
            InitArrays(false);
            ComplexFFTResult fftRes = new ComplexFFTResult();
            fftRes.FFTValues = this.fftArray;
            if (bPhaseNeeded)
            {
                fftRes.RealFFTValues = this.rout;
                fftRes.ImagFFTValues = this.iout;
            }
            try
            {
                fftWrapper.CalculateFFT(input, rin, iin, rout, iout, fftArray, ref normalizationDivider);
                // In save-memory mode the fields are dropped, but fftRes still refers to the
                // arrays until LimitToNumberOfLines copies them.
                if (GetSaveMemory())
                    DestroyArrays();
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex, "Exception in call to FFTOnly");
                if (GetSaveMemory())
                    DestroyArrays();
            }

            return fftRes;
        }

        /// <summary>
        /// Converts the window to float, optionally subtracting a least-squares line and then the
        /// mean; with neither option it is a plain conversion.
        /// </summary>
        private float[] RemoveDCOrTrend(double[] c, bool removeLinTrend, bool suppressDC)
        {
            double vaLeavingResult = 0;
            int nbOfSamples = c.Length;
            float[] resultArray = new float[c.Length];
            if (!removeLinTrend && !suppressDC)
            {
                for (int i = 0; i < nbOfSamples; i++)
                {
                    resultArray[i] = (float)c[i];
                }
                return resultArray;
            }

            //lineair desc for the trend:
            // y = ax + b,
            //in discrete time minus the average for which we will take the middle time value
            // y = a*(n - N/2 + 0.5) + b 
            // *(n - N/2 + 0.5) is called l

            double a = 0;
            // The slope is a = Σ l·y / Σ l². Example: y = 0, 2, 4, 6 gives l = -1.5, -0.5, 0.5,
            // 1.5, Σ l² = 5 and Σ l·y = 10, so a = 2.
            double sumL2 = 0;
            double sumL_ye = 0;
            double sumY = 0;
            if (removeLinTrend)
            {

                for (int i = 0; i < nbOfSamples; i++)
                {
                    sumY += c[i];
                }

                for (int i = 0; i < nbOfSamples; i++)
                {
                    // nbOfSamples / 2 is integer division; for 4 samples l runs from -1.5 to 1.5.
                    double l = i - nbOfSamples / 2 + 0.5;
                    sumL2 += l * l;
                    sumL_ye += l * c[i];
                }

                a = sumL_ye / sumL2;
                // b puts the line through the mean at sample (N - 1) / 2. In the example the mean
                // is 3, b = 3 - 2 × 1.5 = 0, and the residual y - (b + a·i) is 0 at every sample.
                double b = sumY / nbOfSamples - a * ((nbOfSamples - 1) / 2d);


                for (int i = 0; i < nbOfSamples; i++)
                {
                    resultArray[i] = (float)(c[i] - (b + a * i));
                }
            }
            // The mean comes from the detrended values when the trend was removed, otherwise from
            // the raw input, and it is subtracted from that same series.
            if (suppressDC)
            {
                double scopedSum = 0;
                if (removeLinTrend)
                {
                    for (int i = 0; i < nbOfSamples; i++)
                    {
                        scopedSum += resultArray[i];
                    }
                }
                else
                {
                    for (int i = 0; i < nbOfSamples; i++)
                    {
                        scopedSum += c[i];
                    }
                }

                // Example without trend removal: 1, 2, 3 give a mean of 2 and a result of -1, 0,
                // 1.
                vaLeavingResult = scopedSum / nbOfSamples;

                if (removeLinTrend)
                {
                    for (int i = 0; i < nbOfSamples; i++)
                    {
                        resultArray[i] = (float)(resultArray[i] - vaLeavingResult);
                    }
                }
                else
                {
                    for (int i = 0; i < nbOfSamples; i++)
                    {
                        resultArray[i] = (float)(c[i] - vaLeavingResult);
                    }
                }
            }
            return resultArray;
        }
        /// <summary>
        /// Keeps the first numberOfLines values of each array that is present, copying them into
        /// new arrays.
        /// </summary>
        private ComplexFFTResult LimitToNumberOfLines(ComplexFFTResult input, int numberOfLines)
        {
            ComplexFFTResult result = new ComplexFFTResult();
            result.FFTValues = LimitToNumberOfLines(input.FFTValues, numberOfLines);
            if (input.ImagFFTValues != null)
                result.ImagFFTValues = LimitToNumberOfLines(input.ImagFFTValues, numberOfLines);
            if (input.RealFFTValues != null)
                result.RealFFTValues = LimitToNumberOfLines(input.RealFFTValues, numberOfLines);
            return result;
        }

        /// <summary>
        /// Truncates or zero-pads to exactly numberOfLines. Example: 512 values and 400 lines keep
        /// the first 400, while 600 lines give the 512 values followed by 88 zeros.
        /// </summary>
        private double[] LimitToNumberOfLines(double[] input, int numberOfLines)
        {
            double[] result = new double[numberOfLines];
            for (int i = 0; i < input.Length && i < numberOfLines; i++)
            {
                result[i] = input[i];
            }
            return result;
        }

        /// <summary>
        /// Phase per line in degrees, from -180 to 180, computed only when both real and imaginary
        /// parts are present, that is, when phase is needed.
        /// </summary>
        private FFTResultWithPhase CalculateResultWithPhase(ComplexFFTResult r)
        {
            FFTResultWithPhase result = new FFTResultWithPhase();
            result.FFTValues = r.FFTValues;
            if (r.ImagFFTValues != null && r.RealFFTValues != null)
            {
                // Uses the shorter of the two lengths; both come from LimitToNumberOfLines with
                // the same line count.
                int length = Math.Min(r.ImagFFTValues.Length, r.RealFFTValues.Length);
                result.PhaseValues = new double[length];
                for (int i = 0; i < length; i++)
                {
                    result.PhaseValues[i] = Math.Atan2(r.ImagFFTValues[i], r.RealFFTValues[i]) * (180d / Math.PI);
                }
            }
            return result;
        }

        /// <summary>
        /// Modifies the spectrum object: it integrates or differentiates with MultiplicationFactor,
        /// using the time- or order-based frequency step, and then squares power spectra. Squaring
        /// comes last, which is why the band calculations double their integration factor for power
        /// spectra.
        /// </summary>
        private void ConvertFFTResult(FFTResultWithPhase input)
        {

            if (input == null)
                throw new Exception("Input to convert is null");

            double frequencyStep = this.FrequencyStepForIntegrationAndDifferentiation;
            double amplFactor = calculationProperties.MultiplicationFactor;
            // A count of 0 goes through the integration call.
            if (numberOfTimesToIntegrateOrDifferentiate >= 0)
                EasyCalculations.IntegrateInSpectrum(input, frequencyStep, numberOfTimesToIntegrateOrDifferentiate, amplFactor);
            else
                EasyCalculations.DifferentiateInSpectrum(input, frequencyStep, -numberOfTimesToIntegrateOrDifferentiate, amplFactor);

            if (calculationProperties.SpectrumMethod == InspectraSpectrumMethod.Power)
            {
                EasyCalculations.Square(input.FFTValues);
            }
        }

        /// <summary>
        /// For 0 or 1 averages it returns slot 0 as it is. For more, it needs a full ring with no
        /// null entry and otherwise returns null; the magnitudes are then averaged by the
        /// configured type and, when phase is needed, so are the phases.
        /// </summary>
        private FFTResultWithPhase CalculateAveragedResult()
        {
            FFTResultWithPhase first = fftResultsBuffer.Get(0);
            // A null slot 0 means a skipped or withheld group, and there is then no result for any
            // averaging count.
            if (first == null)
                return null;
            FFTResultWithPhase result = null;
            int fftLength = first.FFTValues.Length;
            InspectraAveragingType averagingType = calculationProperties.AveragingType;
            int numberOfAverages = calculationProperties.NumberOfAveragesToUse;
            if (numberOfAverages == 0 || numberOfAverages == 1)
            {
                result = first;
            }
            else
            {
                bool full = fftResultsBuffer.IsFull();
                if (full)
                {
                    for (int i = 0; i < numberOfAverages; i++)
                    {
                        if (fftResultsBuffer.Get(i) == null)
                        {
                            full = false;
                            break;
                        }
                    }
                }
                if (full)
                {
                    double[][] fftValuesToAverage = new double[numberOfAverages][];
                    for (int i = 0; i < numberOfAverages; i++)
                    {
                        fftValuesToAverage[i] = fftResultsBuffer.Get(i)?.FFTValues;
                    }
                    result = new FFTResultWithPhase();
                    result.FFTValues = EasyCalculations.GetAverage(fftValuesToAverage, averagingType);
                    if (PhaseNeeded)
                    {
                        double[][] phaseValuesToAverage = new double[numberOfAverages][];
                        for (int i = 0; i < numberOfAverages; i++)
                        {
                            phaseValuesToAverage[i] = fftResultsBuffer.Get(i)?.PhaseValues;
                        }
                        // Minimum and Peak averaging are not applied to phases, which get a linear
                        // average instead.
                        if (averagingType == InspectraAveragingType.Minimum || averagingType == InspectraAveragingType.Peak)
                            result.PhaseValues = EasyCalculations.GetAverage(phaseValuesToAverage, InspectraAveragingType.Linear);
                        else
                            result.PhaseValues = EasyCalculations.GetAverage(phaseValuesToAverage, averagingType);
                    }
                }
                else
                    return null;
            }
            return result;
        }

        /// <summary>
        /// Evaluates each band on the averaged spectrum with the bounds set by RetrieveBandBounds,
        /// pairing bandResults and bandDefinitions by index. Peak data are computed when any output
        /// depends on them, RMS by the configured method, and the crest from the peak and a
        /// mathematical RMS; the band's limit events are updated last.
        /// </summary>
        private void CalculateBandsResults(long realX, double normalizationDivider, bool fftIsSquared)
        {
            for (int i = 0; i < bandResults.Count; i++)
            {
                BandDefinition bandDef = bandDefinitions[i];

                // ***** Peak *****
                double peak = 0;
                // Squared spectra double the factor: a band factor of 1 becomes 2 for power
                // spectra.
                int integrDiffFactor = bandDef.IntegrDiffFactor * (fftIsSquared ? 2 : 1);
                // Crest and dominant RMS both need the peak, so it is computed for them even when
                // the peak output itself is off.
                if (bandDef.PeakActive || bandDef.PeakFreqActive || bandDef.PeakPhaseActive || bandDef.CrestActive ||
                     (bandDef.RMSActive && this.calculationProperties.RMSMethod == InspectraRMSMethod.DominantRMS))
                {
                    double peakFreq, peakPhase;
                    // PhaseValues is null unless phase is needed.
                    EasyCalculations.GetPeak(averagedFftResult.FFTValues, averagedFftResult.PhaseValues,
                        bandResults[i].Lower, bandResults[i].Upper, this.FrequencyStep, integrDiffFactor,
                        out peak, out peakFreq, out peakPhase);
                    if (bandDef.PeakActive)
                        bandResults[i].Peak = peak;
                    if (bandDef.PeakFreqActive)
                        bandResults[i].PeakFreq = peakFreq;
                    if (bandDef.PeakPhaseActive)
                        bandResults[i].PeakPhase = peakPhase;
                }

                // ***** RMS *****
                double rms = 0d;
                bool averagedFftResultIsPower = (InspectraSpectrumMethod.Power == calculationProperties.SpectrumMethod);
                if (bandDef.RMSActive)
                {
                    rms = CalculateRMS(averagedFftResult.FFTValues,
                        calculationProperties.RMSMethod, bandResults[i], averagedFftResultIsPower, normalizationDivider, peak, integrDiffFactor);
                    bandResults[i].RMS = rms;
                }

                // ***** Crest Factor *****
                if (bandDef.CrestActive)
                {
                    double rmsForCrestCalc;
                    // Crest always uses a mathematical RMS. It reuses the band's RMS when that was
                    // computed this way, and otherwise computes one just for the crest.
                    if (bandDef.RMSActive && this.calculationProperties.RMSMethod == InspectraRMSMethod.Mathematical)
                        rmsForCrestCalc = rms;
                    else
                        rmsForCrestCalc = CalculateRMS(averagedFftResult.FFTValues,
                            InspectraRMSMethod.Mathematical, bandResults[i], averagedFftResultIsPower, normalizationDivider, peak, integrDiffFactor);

                    bandResults[i].Crest = EasyCalculations.GetCrest(peak, rmsForCrestCalc);
                }

                // ***** digital varaibles *****
                CalculateDigitalResults(realX, bandResults[i], bandDef);
            }
        }

        private void CalculateMarkersResults()
        {
            // Reads each marker's value at its frequency from the averaged spectrum, using the
            // line spacing to find the position.
            for (int i = 0; i < markerResults.Count; i++)
            {
                MarkerResult markRes = markerResults[i];
                markRes.Value = EasyCalculations.GetRobustYValue(averagedFftResult.FFTValues, markRes.Freq, FrequencyStep);
            }
        }

        private void CalculateCombinationResults(RetrievedIdsAndValues idValues)
        {
            // The optional combination calculator receives this instance and the group's values to
            // set the combination results; each combination's limit events are then evaluated,
            // pairing results and definitions by index.
            if (combinationCalculator != null)
                combinationCalculator.CalculateCombinationResults(combinationResults, this, idValues);

            for (int i = 0; i < combinationResults.Count; i++)
            {
                CalculateDigitalResults(idValues.RealX, combinationResults[i], combinationDefinitions[i]);
            }
        }

        /// <summary>
        /// Selects the RMS formula: Mathematical and TrueRMS work over the band, and any other
        /// method derives the value from the peak. The initial -1 is overwritten through the out
        /// parameter.
        /// </summary>
        private double CalculateRMS(double[] averagedFftResult, InspectraRMSMethod rmsMethod, InspectraBandResult bandRes,
            bool averagedFftResultIsPower, double normalizationDivider, double peak, int integrDiffFactor)
        {
            double answer = -1;

            if (rmsMethod == InspectraRMSMethod.Mathematical)
                EasyCalculations.GetRMS(averagedFftResult, bandRes.Lower, bandRes.Upper,
                    this.FrequencyStep, integrDiffFactor, out answer);
            else if (rmsMethod == InspectraRMSMethod.TrueRMS)
                EasyCalculations.GetRMSVibrationOverall(averagedFftResult, bandRes.Lower, bandRes.Upper,
                    this.FrequencyStep, averagedFftResultIsPower, calculationProperties.Normalized,
                    normalizationDivider, calculationProperties.WindowType, integrDiffFactor, out answer);
            else
                EasyCalculations.GetRMSDominantPeak(peak, averagedFftResultIsPower, normalizationDivider, out answer);

            return answer;
        }

        private void CalculateDigitalResults(long realX, InspectraBandResult bandResult, BandDefinition bandDef)
        {
            // Updates every limit event of a band from its monitored Peak or RMS, pairing results
            // and definitions by position.
            for (int j = 0; j < bandResult.EventResults.Count; j++)
            {
                EventResult eventResult = bandResult.EventResults[j];
                EventDefinition eventDef = bandDef.Events[j];

                bool newValue;
                long aboveLimitX;
                bool oldValue = eventResult.Value;
                long oldAboveLimitX = eventResult.AboveLimitX;

                // A monitored quantity other than Peak or RMS leaves double.MinValue, which never
                // exceeds a high limit.
                double analogValueEvent = double.MinValue;
                if (eventDef.ToMonitor == InspectraToMonitor.Peak)
                    analogValueEvent = bandResult.Peak;
                else if (eventDef.ToMonitor == InspectraToMonitor.RMS)
                    analogValueEvent = bandResult.RMS;

                //from ms to 100 ns units
                long time = (long)eventResult.Time * 10000;

                // The time is cut to whole milliseconds before scaling: 2.7 ms becomes 2, then
                // 20000 ticks of 100 ns.
                CalculateDigitalValue(realX, analogValueEvent, oldValue,
                    oldAboveLimitX, time, eventResult.DeadBand, eventResult.Limit, eventDef.EventType == BandEventType.LOW,
                    out newValue, out aboveLimitX);
                eventResult.Value = newValue;
                eventResult.AboveLimitX = aboveLimitX;
            }
        }

        private void CalculateDigitalResults(long realX, CombinationResult combiResult, CombinationDefinition combiDef)
        {
            // Works like the band version, except that every event monitors the combination's
            // Value.
            for (int j = 0; j < combiResult.EventResults.Count; j++)
            {
                EventResult eventResult = combiResult.EventResults[j];
                EventDefinition eventDef = combiDef.Events[j];

                bool newValue;
                long aboveLimitX;
                bool oldValue = eventResult.Value;
                long oldAboveLimitX = eventResult.AboveLimitX;
                double analogValueEvent = combiResult.Value;

                //from ms to 100 ns units
                long time = (long)eventResult.Time * 10000;

                CalculateDigitalValue(realX, analogValueEvent, oldValue,
                    oldAboveLimitX, time, eventResult.DeadBand, eventResult.Limit, eventDef.EventType == BandEventType.LOW,
                    out newValue, out aboveLimitX);
                eventResult.Value = newValue;
                eventResult.AboveLimitX = aboveLimitX;
            }
        }

        /// <summary>
        /// Limit-event state machine with delay and hysteresis. Multiplying by -1 for low events
        /// turns "below the limit" into "above", so one set of comparisons serves both types.
        /// oldAboveLimitX &lt; 0 means idle; ≥ 0 with false means waiting out the delay; ≥ 0 with
        /// true means active.
        /// </summary>
        private static void CalculateDigitalValue(long currentX, double analogValue, bool oldDigitalValue,
            long oldAboveLimitX, long time
            , double deadBand, double limit, bool bLowerLimit,
            out bool newDigitalValue, out long newAboveLimitX)
        {
            int lowerLimitVal = bLowerLimit ? -1 : 1;

            // Waiting: it stays waiting while the value is over the limit and turns true once the
            // delay has passed since the crossing, and dropping back resets it to idle. Example: a
            // crossing at X 1,000,000 with a time of 500,000 turns true at X 1,500,000 or later.
            if (oldAboveLimitX >= 0 && !oldDigitalValue)
            {
                if (lowerLimitVal * analogValue > lowerLimitVal * limit)
                {
                    newAboveLimitX = oldAboveLimitX;
                    if ((oldAboveLimitX + time) <= currentX)
                    {
                        newDigitalValue = true;//time reached, event turns high
                        return;
                    }
                    else
                    {
                        newDigitalValue = false;
                        return;
                    }
                }
                else
                {
                    newAboveLimitX = -1;
                    newDigitalValue = false;
                    return;
                }

            }
            else if (oldAboveLimitX >= 0)
            {
                // Active: it stays true until the value falls back past the limit by the dead
                // band. For a high event with limit 10 and dead band 2 it holds while the value is
                // above 8; for a low event with the same numbers, while the value is below 12.
                if (oldDigitalValue)
                {
                    if (lowerLimitVal * analogValue > lowerLimitVal * (limit - (lowerLimitVal * deadBand)))
                    {
                        newAboveLimitX = oldAboveLimitX;
                        newDigitalValue = true;
                        return;
                    }
                    else
                    {
                        newAboveLimitX = -1;
                        newDigitalValue = false;
                        return;
                    }
                }
            }

            //if value is not yet remembered as being above limit
            if (lowerLimitVal * analogValue > lowerLimitVal * limit)
            {
                // A crossing stores its timestamp, and with zero delay the event turns true in the
                // same call.
                newAboveLimitX = currentX;
                newDigitalValue = time == 0;
            }
            else
            {
                newAboveLimitX = -1;
                newDigitalValue = false;
            }
        }
        private void RetrieveBandBounds(RetrievedIdsAndValues idValues)
        {
            // Resolves each band's centre and width, from the group's values when dynamic and from
            // the static numbers otherwise; negative values are clamped to 0 before they are
            // stored in the band result.
            for (int i = 0; i < bandDefinitions.Count; i++)
            {
                double centerFreq = 0.0;
                double deltaFreq = 0.0;
                if (!this.bandDefinitions[i].CenterFreq.IsStatic())
                    centerFreq = idValues.IdsToValues[bandDefinitions[i].CenterFreq.IdAsString];
                else
                    centerFreq = bandDefinitions[i].CenterFreq.StaticValue.NumericValue;
                if (!this.bandDefinitions[i].DeltaFreq.IsStatic())
                    deltaFreq = idValues.IdsToValues[bandDefinitions[i].DeltaFreq.IdAsString];
                else
                    deltaFreq = bandDefinitions[i].DeltaFreq.StaticValue.NumericValue;
                bandResults[i].SetCenter(Math.Max(centerFreq, 0));
                bandResults[i].SetDelta(Math.Max(deltaFreq, 0));
            }
        }

        private void RetrieveMarkerFrequencies(RetrievedIdsAndValues idValues)
        {
            // Marker frequencies are resolved the same way, without clamping.
            for (int i = 0; i < markerDefinitions.Count; i++)
            {
                double centerFreq = 0.0;
                if (!this.markerDefinitions[i].CenterFreq.IsStatic())
                    centerFreq = idValues.IdsToValues[markerDefinitions[i].CenterFreq.IdAsString];
                else
                    centerFreq = markerDefinitions[i].CenterFreq.StaticValue.NumericValue;
                markerResults[i].Freq = centerFreq;
            }
        }

        private void RetrieveReferenceValues(RetrievedIdsAndValues idValues)
        {
            // For teach bands, copies the reference average, minimum and maximum when the group
            // provides them under the teach placeholder ids; a missing id leaves the earlier
            // value.
            for (int i = 0; i < bandDefinitions.Count; i++)
            {
                BandDefinition bandDef = bandDefinitions[i];
                ITeachBandresult bandRes = bandResults[i] as ITeachBandresult;
                if (bandRes != null)
                {
                    double tryResRef;
                    string id = InspectraSpectrumTeachProfile.GetTeachReferencePlaceholder_Avg(bandDef.BandNumber);
                    if (idValues.IdsToValues.TryGetValue(id, out tryResRef))
                        bandRes.ReferenceAvg = tryResRef;

                    id = InspectraSpectrumTeachProfile.GetTeachReferencePlaceholder_Lower(bandDef.BandNumber);
                    if (idValues.IdsToValues.TryGetValue(id, out tryResRef))
                        bandRes.ReferenceMin = tryResRef;

                    id = InspectraSpectrumTeachProfile.GetTeachReferencePlaceholder_Upper(bandDef.BandNumber);
                    if (idValues.IdsToValues.TryGetValue(id, out tryResRef))
                        bandRes.ReferenceMax = tryResRef;
                }
            }
        }

        private void RetrieveEventsLimitDeadBandTime(RetrievedIdsAndValues idValues)
        {
            // Sets the limit, delay time and dead band on each event of every band and
            // combination; event results are found by event number rather than by position.
            for (int i = 0; i < bandDefinitions.Count; i++)
            {

                BandDefinition bandDef = bandDefinitions[i];
                BandResult bandRes = bandResults[i];
                for (int j = 0; j < bandDef.Events.Count; j++)
                {
                    EventDefinition eventDef = bandDef.Events[j];
                    EventResult er = bandRes.GetEventResult(eventDef.EventNumber);

                    double time, deadband, limit;
                    GetLimitTimeDeadBand(eventDef, idValues, out limit, out time, out deadband);
                    er.Time = time;
                    er.Limit = limit;
                    er.DeadBand = deadband;

                }
            }

            for (int i = 0; i < combinationDefinitions.Count; i++)
            {
                CombinationDefinition combiDef = combinationDefinitions[i];
                CombinationResult combiRes = combinationResults[i];
                for (int j = 0; j < combiDef.Events.Count; j++)
                {
                    EventDefinition eventDef = combiDef.Events[j];
                    EventResult er = combiRes.GetEventResult(eventDef.EventNumber);
                    double time, deadband, limit;
                    GetLimitTimeDeadBand(eventDef, idValues, out limit, out time, out deadband);
                    er.Time = time;
                    er.Limit = limit;
                    er.DeadBand = deadband;
                }
            }
        }

        private void GetLimitTimeDeadBand(EventDefinition ed, RetrievedIdsAndValues idValues, out double limit, out double time, out double deadBand)
        {
            // Each of the three values is either dynamic, looked up by id in the group's values,
            // or static.
            time = 0;
            deadBand = 0;
            limit = 0;
            if (!ed.Limit.IsStatic())
                limit = idValues.IdsToValues[ed.Limit.IdAsString];
            else
                limit = ed.Limit.StaticValue.NumericValue;
            if (!ed.Time.IsStatic())
                time = idValues.IdsToValues[ed.Time.IdAsString];
            else
                time = ed.Time.StaticValue.NumericValue;
            if (!ed.DeadBand.IsStatic())
                deadBand = idValues.IdsToValues[ed.DeadBand.IdAsString];
            else
                deadBand = ed.DeadBand.StaticValue.NumericValue;
        }

        private void RetrieveSpeedValue(RetrievedIdsAndValues idValues)
        {
            // speedValue is left unchanged when no speed id is set, and a missing id yields 0.
            if (string.IsNullOrEmpty(this.speedExpressionId))
                return;
            if (!idValues.IdsToValues.TryGetValue(this.speedExpressionId, out this.speedValue))
                speedValue = 0d;
        }

        public double GetBandCenter(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Reads the configured centre for a band number straight from the definitions and
            // idValues, without the clamp at 0 that RetrieveBandBounds applies; it returns 0 for
            // null idValues or an unknown band.
            if (idValues == null)
                return 0;
            BandDefinition bandDef = bandDefinitions.Find(delegate (BandDefinition x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandDef == null)
                return 0;
            double centerFreq = 0.0;
            if (!bandDef.CenterFreq.IsStatic())
                centerFreq = idValues.IdsToValues[bandDef.CenterFreq.IdAsString];
            else
                centerFreq = bandDef.CenterFreq.StaticValue.NumericValue;
            return centerFreq;
        }

        public double GetBandDelta(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Same lookup for the width, also unclamped.
            if (idValues == null)
                return 0;
            BandDefinition bandDef = bandDefinitions.Find(delegate (BandDefinition x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandDef == null)
                return 0;
            double deltaFreq = 0.0;
            if (!bandDef.DeltaFreq.IsStatic())
                deltaFreq = idValues.IdsToValues[bandDef.DeltaFreq.IdAsString];
            else
                deltaFreq = bandDef.DeltaFreq.StaticValue.NumericValue;
            return deltaFreq;
        }

        public double GetBandPeak(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Returns the peak from the last band calculation; idValues is only checked for null,
            // and the answer is 0 when the band is unknown or its peak output is off.
            if (idValues == null)
                return 0;

            InspectraBandResult bandRes = bandResults.Find(delegate (InspectraBandResult x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandRes == null || !bandRes.PeakActive)
                return 0;
            return bandRes.Peak;
        }

        public double GetBandRMS(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Same pattern for the RMS of the last calculation.
            if (idValues == null)
                return 0;

            InspectraBandResult bandRes = bandResults.Find(delegate (InspectraBandResult x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandRes == null || !bandRes.RMSActive)
                return 0;
            return bandRes.RMS;
        }

        public double GetBandPeakFrequency(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Same pattern for the peak frequency.
            if (idValues == null)
                return 0;

            InspectraBandResult bandRes = bandResults.Find(delegate (InspectraBandResult x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandRes == null || !bandRes.PeakFreqActive)
                return 0;
            return bandRes.PeakFreq;
        }
        public double GetBandPeakPhase(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Same pattern for the peak phase, in degrees.
            if (idValues == null)
                return 0;

            InspectraBandResult bandRes = bandResults.Find(delegate (InspectraBandResult x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandRes == null || !bandRes.PeakPhaseActive)
                return 0;
            return bandRes.PeakPhase;
        }

        public double GetBandCrest(RetrievedIdsAndValues idValues, int bandNr)
        {
            // Same pattern for the crest factor.
            if (idValues == null)
                return 0;

            InspectraBandResult bandRes = bandResults.Find(delegate (InspectraBandResult x)
            {
                return x.BandNumber == bandNr;
            });
            if (bandRes == null || !bandRes.CrestActive)
                return 0;
            return bandRes.Crest;
        }

        public double GetMarkerCenter(RetrievedIdsAndValues idValues, int markerNr)
        {
            // Gives the configured marker frequency from the definitions and idValues, not the
            // calculated marker value.
            if (idValues == null)
                return 0;
            MarkerDefinition markerDef = markerDefinitions.Find(delegate (MarkerDefinition x)
            {
                return x.MarkerNumber == markerNr;
            });
            if (markerDef == null)
                return 0;
            double centerFreq = 0.0;
            if (!markerDef.CenterFreq.IsStatic())
                centerFreq = idValues.IdsToValues[markerDef.CenterFreq.IdAsString];
            else
                centerFreq = markerDef.CenterFreq.StaticValue.NumericValue;
            return centerFreq;
        }


        public double GetSpeedValue(RetrievedIdsAndValues idValues)
        {
            // Reads the speed id's value straight from idValues, and returns 0 when no speed id is
            // set.
            if (!string.IsNullOrEmpty(this.speedExpressionId))
                return idValues.IdsToValues[this.speedExpressionId];
            else return 0;
        }

        private bool SkippingRequired(RetrievedIdsAndValues idValues)
        {
            // True only when the enable value differs from the one seen last, so each change skips
            // one group and a steady value does not. Example: values 0, 0, 1, 1, 0 give false,
            // false, true, false, true. The finally block stores the new value after the
            // comparison is made.
            if (this.calculationsEnabledProperties.CalculationsEnabled == DigitalCalculationsDisable.AlwaysEnabled)
                return false;
            double temp = GetCalculationsSpecialIntegral(idValues);
            try
            {
                return temp != this.enableCalculationPreviousValue;
            }
            finally
            {
                this.enableCalculationPreviousValue = temp;
            }
        }

        public double GetCalculationsSpecialIntegral(RetrievedIdsAndValues idValues)
        {
            // 0 when calculations are always enabled; otherwise the value of the configured enable
            // id from the group's values.
            if (this.calculationsEnabledProperties.CalculationsEnabled == DigitalCalculationsDisable.AlwaysEnabled)
                return 0;
            return idValues.IdsToValues[calculationsEnabledProperties.Id];
        }

        public static bool ConvertToBool(double d)
        {
            // The threshold is 0.5: 0.49 gives false and 0.5 gives true.
            return d >= 0.5;
        }
    }
}
