/*
 * Runs a spectrum calculation for one spectrum input over an X range. ApplyConfiguration must run
 * first: it loads the spectrum profile, resolves the enable, main and speed signals into
 * iterators, copies the band, marker and combination definitions, and reports unresolved signals
 * as validation messages. Calculate then reads main-signal samples, either directly or resampled
 * against speed through a ReusableOrderCalculator, builds one timestamp per frame, and fills each
 * frame with the values of speed and of every non-static frequency or limit id. It passes all of
 * this to a GenericSpectrumCalculator, whose results GetResults copies out, while the two small
 * iterator classes adapt channel iterators to the order calculator's speed and input interfaces.
 */
using System.Collections.Generic;
using qualelia;
using qualelia.Expressions.Data;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class SpectrumCalculator
    {
        /// <summary>
        /// Resolves signal ids to data iterators; used when configuring and again for every frame
        /// in GetValue.
        /// </summary>
        protected ISignalSearcher signalSearcher;
        protected IProfileGetter profileGetter;
        /// <summary>
        /// Calculate and the speed properties read this directly, so they depend on
        /// ApplyConfiguration having found a spectrum profile.
        /// </summary>
        protected InspectraSpectrumProfile spectrumProfile;
        protected InputSettingsSpectrum inputSettings;
        protected List<BandDefinition> bandDefinitions;
        protected List<CombinationDefinition> combinationDefinitions;
        protected List<MarkerDefinition> markerDefinitions;

        /// <summary>
        /// Each is null when its id could not be resolved; Calculate and FillIds branch on itMain
        /// and itAdvance being null.
        /// </summary>
        protected IChannelDataIterator itEnable, itMain, itAdvance;

        /// <summary>
        /// Id of a speed expression from the profile definitions; when non-empty its value is
        /// sampled for every frame.
        /// </summary>
        protected string speedExpressionId;
        /// <summary>
        /// Wrap itAdvance and itMain; created only when order mode is on and both signals were
        /// resolved.
        /// </summary>
        OrderSignalIterator orderSpeedIterator;
        OrderInputIterator orderVibrationIterator;
        
        protected bool bCalculationsEnabled;
        protected bool bHoldingLastResult;

        public SpectrumCalculator(
            ISignalSearcher signalSearcher,
            IProfileGetter profileGetter
            )
        {
            this.signalSearcher = signalSearcher;
            this.profileGetter = profileGetter;
        }

        /// <summary>
        /// Messages are collected rather than stopping at the first problem; only a missing
        /// spectrum profile or null settings returns early with Valid set false, before any signal
        /// is searched.
        /// </summary>
        public Validation ApplyConfiguration(InputSettingsSpectrum ips, ProfileDefinitions profileDefinitions, string profileName)
        {
            Validation v = new Validation();
            this.inputSettings = ips;            
            spectrumProfile = profileGetter.GetProfile(profileName, ProfileBaseType.Spectrum) as InspectraSpectrumProfile;

            if (spectrumProfile == null || inputSettings == null)
            {
                v.Valid = false;
                return v;
            }

            // search the required signals enable, main, advance
            this.itEnable = signalSearcher.Search(inputSettings.EnableCalculations);
            this.itMain = signalSearcher.Search(inputSettings.MainId);
            this.itAdvance = signalSearcher.Search(inputSettings.Speed);

            speedExpressionId = profileDefinitions.SpeedExpressionId;

            this.bCalculationsEnabled = false;
            this.bHoldingLastResult = false;

            this.bandDefinitions = profileDefinitions.BandDefinitions;
            this.markerDefinitions = profileDefinitions.MarkerDefinitions;
            this.combinationDefinitions = profileDefinitions.CombinationDefinitions;

            // A missing main signal is always reported.
            if (itMain == null)
            {
                // Signal not found
                v.AddValidationMessage(string.Format(Properties.Resources.MessageInvalidSignal, Properties.Resources.Input));
            }
            // A missing speed signal is reported when a real id was chosen or the speed expression
            // needs it; an unassigned speed that no expression uses passes silently.
            if (itAdvance == null)
            {
                if (inputSettings != null)
                {
                    // only if an empty signal was selected should it be reported    
                    // but not for profiles used within calculated signals
                    if (inputSettings.Speed != SpecialSignalValues.UnassignedId.ToString() || profileDefinitions.SpeedUsedInExpression)
                    {
                        v.AddValidationMessage(string.Format(Properties.Resources.MessageInvalidSignal, Properties.Resources.Speed));
                    }
                }
            }
            // A missing enable signal is tolerated only when enable is set to the Always id.
            if (itEnable == null)
            {
                if (inputSettings != null)
                {
                    // only if an empty signal was selected should it be reported
                    if (inputSettings.EnableCalculations != SpecialSignalValues.AlwaysId.ToString())
                    {
                        v.AddValidationMessage(string.Format(Properties.Resources.MessageInvalidSignal, Properties.Resources.EnableCalculations));
                    }
                }
            }

            // Order mode cannot work without speed, so this adds a further message on top of any
            // speed message above.
            if (itAdvance == null)
            {
                if (spectrumProfile.OrderEnable)
                {
                    v.AddValidationMessage(Resources.MessageSpeedSignalNotCorrectlyConfigured);
                }
            }
            else if (itAdvance != null && itMain != null)
            {
                if (spectrumProfile.OrderEnable)
                {
                    // Speed sampled more coarsely than the main signal is reported, yet the order
                    // iterators are still created.
                    if (itAdvance.xBase > itMain.xBase)
                    {
                        v.AddValidationMessage(Resources.MessageInvalidSpeedTimebase);
                    }

                    this.orderSpeedIterator = new OrderSignalIterator(this.itAdvance);
                    this.orderVibrationIterator = new OrderInputIterator(this.itMain);
                }
            }

            return v;
        }

        InspectraSpeedType SpeedType
        {
            get { return spectrumProfile.CalculationProperties.SpeedType; }
        }

        InspectraUnit SpeedSignalUnit
        {
            get { return spectrumProfile.CalculationProperties.SpeedSignalUnit; }
        }

        /// <summary>
        /// Replaces the stored results for the range from startX to endX; every early return leaves
        /// the previous results in place.
        /// </summary>
        public void Calculate(long startX, long endX, ICombinationCalculator combinationCalc)
        {
            TimeRange tr = new TimeRange(startX, endX);
            GenericSpectrumCalculatorProperties props = new GenericSpectrumCalculatorProperties();

            props.CalculationProperties = new SpecificCalculationProperties(spectrumProfile.CalculationProperties, false);
            // Enable is forced to Always, so no enable signal gates the generic calculation.
            props.CalculationsEnabledProperties = new CalculationsEnabledProperties() { CalculationsEnabled = CalculationsEnabled.ALWAYS };

            // input
            props.InputInformation = new InputInformation();
            props.InputInformation.InputId = inputSettings.MainId;
            // A timebase of 0 and an empty order id mark missing signals; a missing main signal
            // returns below anyway.
            props.InputInformation.InputTimebase = (itMain != null) ? itMain.xBase : 0;
            props.InputInformation.SpeedExpressionId = this.speedExpressionId ?? string.Empty;
            props.InputInformation.OrderId = (itAdvance != null) ? inputSettings.Speed : string.Empty;
           
            // time parameters
            props.TimeParameterProperties = new TimeParameterProperties(true, itAdvance != null);

            // bands
            props.BandDefinitions = bandDefinitions;

            // markers
            props.MarkerDefinitions = markerDefinitions;

            // combinations
            props.CombinationDefinitions = combinationDefinitions;

            // Frame length and overlap in samples, from the profile; their difference is the hop
            // between frames.
            int nrOverlappingSamples = props.CalculationProperties.NumberOfOverlappingSampling;
            int nrSamples = props.CalculationProperties.NumberOfSamples;

            GenericSpectrumCalculator generic =
                new GenericSpectrumCalculator(props, combinationCalc);

            List<SynchrTimestamp> orderCalcsXValues;

            // Filled by whichever branch runs: the order branch sets startXInput by reference, the
            // direct branch sets both from startX and the main timebase.
            long startXInput = 0;
            int framesizeInputdata = 0;

            if (itMain == null)
                return;

            double[] mainValues;
            // Order mode resamples the main signal against the speed signal; without a speed
            // iterator there is nothing to calculate.
            if (spectrumProfile.OrderEnable)
            {
                if (itAdvance == null)
                    return;

                double startLengthOrderCalc = 0.0;
                OrderCalculationProperties rocp = new OrderCalculationProperties()
                {
                    OrderEnable = false,
                    StartLength = startLengthOrderCalc,
                    OrderMode = spectrumProfile.CalculationProperties.OrderMode,
                    OrderResolution = spectrumProfile.CalculationProperties.OrderResolution,
                    OrderSamplesPerRevolution = spectrumProfile.CalculationProperties.OrderSamplesPerRevolution,
                    OrderPulsesPerRevolution = spectrumProfile.CalculationProperties.OrderPulsesPerRevolution
                };

                ReusableOrderCalculator roc = new ReusableOrderCalculator(
                    rocp,
                    this.SpeedType, this.SpeedSignalUnit,
                    orderSpeedIterator,
                    nrSamples, nrOverlappingSamples);

                roc.RegisterOrderStart(string.Empty, startX, endX);

                mainValues = roc.ApplyOrderCalculations(
                    startX,
                    orderVibrationIterator,
                    ref startXInput);

                // Order-calculated values are passed on with a frame size of 1 rather than the
                // main timebase, and the frame timestamps come from the order calculator.
                framesizeInputdata = 1;
                orderCalcsXValues = roc.GetRequiredXValues((long)startX);
            }
            else
            {
                // Integer division: startX 0, endX 1000 and timebase 10 give 100 samples; a range
                // shorter than one sample returns.
                int nrSamplesToCalculate = (int)((endX - startX) / itMain.xBase);
                if (nrSamplesToCalculate <= 0)
                    return;

                itMain.GotoX(startX);
                mainValues = new double[nrSamplesToCalculate];
                for (int i = 0; i < nrSamplesToCalculate; ++i)
                {
                    // A short buffer ends the read early, and the unread tail of mainValues stays
                    // 0.0.
                    if (itMain.IsEob())
                        break;
                    mainValues[i] = itMain.CurrentDouble;
                    itMain.Next();
                }

                startXInput = startX;
                framesizeInputdata = itMain.xBase;

                orderCalcsXValues = new List<SynchrTimestamp>();

                // With 1024 samples, 512 overlapping, timebase 10 and startX 0, frames step by
                // 5120; the first frame ends at 10230, the X of its last sample, the second at
                // 15350, and with endX 20000 the next end, 20470, is not added.
                long timeDistance = (long)(nrSamples - nrOverlappingSamples) * (long)framesizeInputdata;
                long endCurrentFrameX = startXInput + (long)nrSamples * (long)framesizeInputdata - framesizeInputdata;
                long startCurrentFrameX = startXInput;

                while (endCurrentFrameX < endX)
                {
                    // Each timestamp takes the frame's last-sample X first and its first-sample X
                    // second.
                    orderCalcsXValues.Add(new SynchrTimestamp(endCurrentFrameX, startCurrentFrameX));
                    endCurrentFrameX = endCurrentFrameX + timeDistance;
                    startCurrentFrameX = startCurrentFrameX + timeDistance;
                }
            }
            
            // One RetrievedIdsAndValues per frame, filled with signal values by FillIds before the
            // generic calculation uses them.
            List<RetrievedIdsAndValues> idValues = orderCalcsXValues.ConvertAll(
                delegate(SynchrTimestamp x)
                { return new RetrievedIdsAndValues(x); });

            // In Average mode each id is read as the mean of ten points across the frame instead
            // of one value at the frame's RealX.
            bool bAverage = (props.CalculationProperties.EvaluationAveragingType == InspectraEvaluationAveragingType.Average);

            FillIds(idValues, bAverage);

            List<InspectraSpectrumResult> results = generic.AddDoubleAndCalculateIfNecessary(
                mainValues,
                startXInput, framesizeInputdata,
                idValues
                );

            this.results = results;
        }

        /// <summary>
        /// For every frame, records the value of speed, of the speed expression and of each band,
        /// event, marker and combination parameter that is a signal id rather than a static number,
        /// keyed by that id. Static values are left out, and an id that cannot be resolved is
        /// stored as 0.0.
        /// </summary>
        void FillIds(List<RetrievedIdsAndValues> idValues, bool bAverage)
        {
            foreach (RetrievedIdsAndValues value in idValues)
            {
                if (itAdvance != null)
                {
                    value.IdsToValues.Add(inputSettings.Speed, GetValue(value, itAdvance, bAverage));
                }
                if (!string.IsNullOrEmpty(speedExpressionId))
                {
                    value.IdsToValues.Add(speedExpressionId, GetValue(value, speedExpressionId, bAverage));
                }
                foreach (BandDefinition band in bandDefinitions)
                {
                    if (!band.CenterFreq.IsStatic())
                    {
                        value.IdsToValues.Add(band.CenterFreq.IdAsString, GetValue(value, band.CenterFreq.IdAsString, bAverage));
                    }
                    if (!band.DeltaFreq.IsStatic())
                    {
                        value.IdsToValues.Add(band.DeltaFreq.IdAsString, GetValue(value, band.DeltaFreq.IdAsString, bAverage));
                    }
                    foreach (EventDefinition ev in band.Events)
                    {
                        if (!ev.Limit.IsStatic())
                        {
                            value.IdsToValues.Add(ev.Limit.IdAsString, GetValue(value, ev.Limit.IdAsString, bAverage));
                        }
                        if (!ev.DeadBand.IsStatic())
                        {
                            value.IdsToValues.Add(ev.DeadBand.IdAsString, GetValue(value, ev.DeadBand.IdAsString, bAverage));
                        }
                        if (!ev.Time.IsStatic())
                        {
                            value.IdsToValues.Add(ev.Time.IdAsString, GetValue(value, ev.Time.IdAsString, bAverage));
                        }
                    }
                }
                foreach (MarkerDefinition mar in markerDefinitions)
                {
                    if (!mar.CenterFreq.IsStatic())
                    {
                        value.IdsToValues.Add(mar.CenterFreq.IdAsString, GetValue(value, mar.CenterFreq.IdAsString, bAverage));
                    }
                }
                foreach (CombinationDefinition combi in combinationDefinitions)
                {
                    foreach (EventDefinition ev in combi.Events)
                    {
                        if (!ev.Limit.IsStatic())
                        {
                            value.IdsToValues.Add(ev.Limit.IdAsString, GetValue(value, ev.Limit.IdAsString, bAverage));
                        }
                        if (!ev.DeadBand.IsStatic())
                        {
                            value.IdsToValues.Add(ev.DeadBand.IdAsString, GetValue(value, ev.DeadBand.IdAsString, bAverage));
                        }
                        if (!ev.Time.IsStatic())
                        {
                            value.IdsToValues.Add(ev.Time.IdAsString, GetValue(value, ev.Time.IdAsString, bAverage));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null iterator yields 0.0. In average mode the frame span is split into ten steps read
        /// upward from RealXStart: RealXStart 0 and RealX 10230 give a step of 1023 and reads at 0,
        /// 1023 and so on up to 9207, so RealX itself is not read. Every read repositions the
        /// iterator.
        /// </summary>
        double GetValue(RetrievedIdsAndValues v,  IChannelDataIterator it, bool bAverage)
        {
            if (it != null)
            {
                // average of 10 points
                if (bAverage)
                {
                    double avg = 0.0;
                    long stepper = (v.RealX - v.RealXStart) / 10;
                    for (int i = 0; i < 10; ++i)
                    {
                        it.GotoX(v.RealXStart + stepper * i);
                        avg = avg + it.CurrentDouble;
                    }
                    return avg / 10.0;
                }
                else
                {
                    it.GotoX(v.RealX);
                    return it.CurrentDouble;
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Empty ids and ids the searcher cannot resolve both give 0.0; the id is searched again
        /// for every frame.
        /// </summary>
        double GetValue(RetrievedIdsAndValues v, string id, bool bAverage)
        {
            if (string.IsNullOrEmpty(id))
                return 0.0;
            IChannelDataIterator it = signalSearcher.Search(id);
            return GetValue(v, it, bAverage);
        }

        /// <summary>
        /// A static value returns its number directly; otherwise the id is resolved as in the
        /// string overload.
        /// </summary>
        double GetValue(RetrievedIdsAndValues v, StaticOrStringValue sdv, bool bAverage)
        {
            if (sdv.IsStatic())
                return sdv.StaticValue.NumericValue;
            IChannelDataIterator it = signalSearcher.Search(sdv.IdAsString);
            return GetValue(v, it, bAverage);
        }

        /// <summary>
        /// Empty until a Calculate call reaches its end, so GetResults before that returns an empty
        /// list.
        /// </summary>
        List<InspectraSpectrumResult> results = new List<InspectraSpectrumResult>();

        public List<InspectraSpectrumResult> GetResults()
        {
            // Returns a new list so callers cannot add or remove stored results; the result
            // objects themselves are shared.
            return new List<InspectraSpectrumResult>(results);
        }
    }

    /// <summary>
    /// Adapts the speed iterator for order calculation. The Next methods advance before reading,
    /// and RangeBegin and RangeEnd move the iterator to find the ends, so reading them changes its
    /// position.
    /// </summary>
    class OrderSignalIterator : IOrderSignalIterator
    {
        IChannelDataIterator itSpeed;

        internal OrderSignalIterator(IChannelDataIterator itSpeed)
        {
            this.itSpeed = itSpeed;
        }

        public int Timebase
        {
            get { return itSpeed.xBase; }
        }
        public double NextAnalogValue()
        {
            itSpeed.Next();
            return itSpeed.CurrentDouble;
        }
        public bool NextDigitalValue()
        {
            itSpeed.Next();
            return itSpeed.CurrentBool;       
        }
        public long RangeBegin
        {
            get
            {
                itSpeed.GotoX(0);
                return itSpeed.CurrentX;
            }
        }
        public long RangeEnd
        {
            get
            {
                itSpeed.GotoX(int.MaxValue);
                return itSpeed.CurrentX;
            }
        }
        public double GetAnalogOrderValue(long x)
        {
            // Without an iterator the value reads as 0.0, and the digital variant below reads
            // false.
            if (itSpeed != null)
            {
                itSpeed.GotoX(x);
                return itSpeed.CurrentDouble;
            }
            return 0.0;
        }
        public bool GetDigitalOrderValue(long x)
        {
            if (itSpeed != null)
            {
                itSpeed.GotoX(x);
                return itSpeed.CurrentBool;
            }
            return false;
        }
    }

    /// <summary>
    /// Adapts the main iterator for order calculation, with the same position side effects in Next
    /// and in the range properties.
    /// </summary>
    class OrderInputIterator : IOrderInputIterator
    {
        IChannelDataIterator itMain;

        internal OrderInputIterator(IChannelDataIterator itMain)
        {
            this.itMain = itMain;
        }

        public int Timebase
        {
            get { return itMain.xBase; }
        }
        public long RangeBegin
        {
            get
            {
                itMain.GotoX(0);
                return itMain.CurrentX;
            }
        }
        public long RangeEnd
        {
            get
            {
                itMain.GotoX(int.MaxValue);
                return itMain.CurrentX;
            }
        }
        public double Next()
        {
            itMain.Next();
            return itMain.CurrentDouble;
        }
        public double GetValue(long x)
        {
            // A target ahead of the current position is reached with NextX; a target at or behind
            // it is reached with GotoX.
            if (x > itMain.CurrentX)
                itMain.NextX(x);
            else
                itMain.GotoX(x);
            return itMain.CurrentDouble;
        }
    }
}
