/*
 * Holds the FFT-specific settings of one spectrum curve on top of the shared curve settings, and
 * moves them between this object, the FFT view's profile, XML view files and server-side spectrum
 * calculations. Most numeric FFT parameters live in one owned CalcSettings instance, which TbData,
 * Factor and NbDifferentiateOrIntegrate read and write directly, while unit, sensor and averaging
 * choices are plain fields. Setting SensorType or SpectrumType through their setters recomputes
 * the integration count, so loaders that assign those fields directly call UpdateIntegrationNumber
 * themselves. Server loading resolves a calculation by id through a host service, applies its
 * properties to this curve and then synchronizes the bands. XML loading branches on the stored
 * Version and on whether the host offers IProtectedSaveAndLoad, and saving takes the same branch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.FFT.Managed;
using qualelia.View.Utility;
using qualelia.Client;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Extension of <see cref="CurveSettings"/>, contains extra FFT parameters
    /// </summary>
    public class FFTCurveSettings : CurveSettings
    {
        /// <summary>
        /// Band function given to every new instance by the constructor and used as the fallback
        /// when the profile or an XML node has no BandCurveFunction value; because the field is
        /// static and not readonly, assigning it changes the default for all instances created and
        /// loaded afterwards.
        /// </summary>
        static public InspectraAnalogSignalFunction BandFunctionFFTDefault = InspectraAnalogSignalFunction.Peak;

        /// <summary>
        /// Integer sentinel that LoadFromServer compares with the band curve function passed in, by
        /// casting the enum to int.
        /// </summary>
        private const int MonitoredFunctionValue = 10000;

        /// <summary>
        /// Builds a curve in FFT view mode with its own fresh CalcSettings, applies spectrum
        /// calculation properties to it, and only then sets the advance unit to rpm, all bins on
        /// and the default band function, so these three assignments take effect after the applied
        /// properties.
        /// </summary>
        public FFTCurveSettings(Guid id) : base(FFTView.ViewMode.FFT, id)
        {
            calcSettings = new CalcSettings();
            Curve.ApplySpectrumCalculationProperties(new SpectrumCalculationProperties(bUseAllBins), this);
            advanceUnit = InspectraUnit.uRpm;
            bUseAllBins = true;
            bandCurveFunction = BandFunctionFFTDefault;
        }

        /// <summary>
        /// Owned by this curve: Clone and CopyTo give the copy its own clone of this object instead
        /// of sharing the reference, so changing one curve's FFT parameters never alters another's.
        /// </summary>
        private CalcSettings calcSettings;

        /// <summary>
        /// Calculation parameters
        /// </summary>
        public CalcSettings CalcSettings
        {
            get
            {
                return calcSettings;
            }
        }

        /// <summary>
        /// Unit of the horizontal axis; OrderMode reads it on every call to classify the axis, and
        /// LoadFromRegistry chooses its default from the order type.
        /// </summary>
        private InspectraUnit advanceUnit;

        /// <summary>
        /// The unit of the horizontal axis (rpm, sec...)
        /// </summary>
        public InspectraUnit AdvanceUnit
        {
            get
            {
                return advanceUnit;
            }
            set
            {
                advanceUnit = value;
            }
        }

        /// <summary>
        /// Created non-null in the field initializer, so LoadFromXmlOld can assign
        /// SensorUnit.EnumValue without creating the object first; Clone gives the copy its own
        /// clone of it.
        /// </summary>
        protected EnumOrString<InspectraUnit> sensorUnit = new EnumOrString<InspectraUnit>();

        public override EnumOrString<InspectraUnit> SensorUnit
        {
            get
            {
                return sensorUnit;
            }
            set
            {
                sensorUnit = value;
            }
        }

        /// <summary>
        /// The timebase of the Data channel in sec
        /// </summary>
        public override int TbData
        {
            // Stored in calcSettings rather than in a field of this class, so it is copied along
            // with the calcSettings clone in Clone and CopyTo.
            get
            {
                return calcSettings.TbData;
            }
            set
            {
                calcSettings.TbData = value;
            }
        }

        public InspectraOrderMode OrderMode
        {
            // Computed on each read from AdvanceUnit: the eight units listed give Speed and every
            // other unit gives Frequency. Example: uRpm or ukmPerH yields Speed, while any unit
            // outside the list yields Frequency, so a new speed-like unit must be added here to be
            // treated as Speed.
            get
            {
                if (AdvanceUnit == InspectraUnit.umS2        || AdvanceUnit == InspectraUnit.umPerS   || AdvanceUnit == InspectraUnit.uRpm ||
                    AdvanceUnit == InspectraUnit.ukmPerH     || AdvanceUnit == InspectraUnit.unslash   || AdvanceUnit == InspectraUnit.umPerMin ||
                    AdvanceUnit == InspectraUnit.ukmPerHz    || AdvanceUnit == InspectraUnit.umPerRev)
                {
                    return InspectraOrderMode.Speed;
                }
                else
                {
                    return InspectraOrderMode.Frequency;
                }
            }
        }

        /// <summary>
        /// see also <see cref="CurveSettings.ValueLength"/>
        /// </summary>
        /// <value>length of the value array</value>
        public override int ValueLength
        {
            // Number of spectrum values derived from the data resolution, truncated toward zero:
            // ResData divided by 2 when all bins are used, otherwise divided by 2.56. Example:
            // ResData 1024 gives 512 with UseAllBins and 400 without (1024 / 2.56 = 400); ResData
            // 1000 gives 500 and 390 (390.6 truncated).
            get
            {
                if (UseAllBins)
                    return (int)((double)calcSettings.ResData / 2);
                else
                    return (int)((double)calcSettings.ResData / 2.56);
            }
        }


        /// <summary>
        /// Passes the stored AdvanceUnit, the unit of the advance signal and the input mode mapped
        /// through ConvertToInspectraInputMode to SpectrumCalculationProperties, so the result
        /// follows the current advance unit.
        /// </summary>
        public string GetLengthFrequencyUnit(FFTInputMode inputMode, string advanceSignalUnit)
        {
            return SpectrumCalculationProperties.GetLengthFrequencyUnit(AdvanceUnit, advanceSignalUnit, ConvertToInspectraInputMode(inputMode));
        }

        /// <summary>
        /// Same inputs and same input-mode mapping as GetLengthFrequencyUnit, but asks
        /// SpectrumCalculationProperties for the length unit instead.
        /// </summary>
        public string GetLengthUnit(FFTInputMode inputMode, string advanceSignalUnit)
        {
            return SpectrumCalculationProperties.GetLengthUnit(AdvanceUnit, advanceSignalUnit, ConvertToInspectraInputMode(inputMode));
        }

        public override void UpdateTimebases(IViewHost3 host)
        {
            // The base class updates its timebases first; afterwards the advance channel's
            // timebase is looked up on the host, and a zero or negative result falls back to
            // DefaultTimebase rather than being stored in TbAdvance.
            base.UpdateTimebases(host);
            int tbAdvance = GetTimebase(advanceId, host);
            calcSettings.TbAdvance = tbAdvance > 0 ? tbAdvance : DefaultTimebase;
        }

        /// <summary>
        /// Convert <see cref="FFTInputMode"/> to <see cref="InspectraInputMode"/>
        /// </summary>
        /// <param name="fftInputMode">belneRa input mode</param>
        /// <returns>Inspectra input mode</returns>
        public static InspectraInputMode ConvertToInspectraInputMode(FFTInputMode fftInputMode)
        {
            // Time and Angle map to their namesakes; every other FFTInputMode value falls through
            // to Length.
            if (fftInputMode == FFTInputMode.Time)
                return InspectraInputMode.Time;
            else if (fftInputMode == FFTInputMode.Angle)
                return InspectraInputMode.Angle;
            else
                return InspectraInputMode.Length;
        }

        /// <summary>
        /// Used for integration or differentiation
        /// </summary>
        public int NbDifferentiateOrIntegrate
        {
            get
            {
                // Reads and writes calcSettings.IntegrationNumber directly; any value set here is
                // overwritten the next time SensorType or SpectrumType is assigned through its
                // setter.
                return calcSettings.IntegrationNumber;
            }
            set
            {
                calcSettings.IntegrationNumber = value;
            }
        }

        /// <summary>
        /// Used to solve a bug in belneRa.dll < 6.2.8: the value of the calcSettings.factor was not taken into account.
        /// </summary>
        public double Factor
        {
            get
            {
                // Kept in calcSettings; LoadFromRegistry and LoadFromXmlOld default it to 1 when
                // the stored value is missing.
                return calcSettings.Factor;
            }
            set
            {
                calcSettings.Factor = value;
            }
        }

        /// <summary>
        /// Starts empty; server loading copies the calculation's preprocessing profile into it, and
        /// SaveToXmlInternal always writes it as its own element.
        /// </summary>
        private string preprocessingProfile = "";

        public string PreprocessingProfile
        {
            get
            {
                return preprocessingProfile;
            }
            set
            {
                preprocessingProfile = value;
            }
        }

        /// <summary>
        /// The id of the advance signal
        /// </summary>
        public string AdvanceId
        {
            get
            {
                // Set to an empty string by server loading when the calculation has order analysis
                // disabled, and written as the Id attribute of the Channel element when saving to
                // XML.
                return advanceId;
            }
            set
            {
                advanceId = value;
            }
        }

        // fields for averaging window
        private string advanceId;
        /// <summary>
        /// The averaging flag and count default to false and 3 in LoadFromRegistry, while
        /// LoadFromXmlOld keeps the current values when the elements are missing.
        /// </summary>
        private bool enableAveraging;
        private int averageCount;

        public bool EnableAveraging
        {
            get { return enableAveraging; }
            set { enableAveraging = value; }
        }

        /// <summary>
        /// The number of averages
        /// </summary>
        public int AverageCount
        {
            get { return averageCount; }
            set { averageCount = value; }
        }

        // Values from 7.6 on 
        // to support of new functionalities of belneRa time histories like multiple
        // evaluations or spectrum for time histories

        private InspectraSensorType sensorType;
        private InspectraSpectrumType spectrumType;
        private InspectraUnit spectrumUnit;
        /// <summary>
        /// Chooses the divisor in ValueLength: 2 when true, 2.56 when false.
        /// </summary>
        private bool bUseAllBins;
        private InspectraEvaluationAveragingType evaluationAveragingType;
        private int expressionTimebase;
        private bool bAverageSignals;
        private bool bRemoveLinearTrend;
        private InspectraRMSMethod bRMSMethod;
        private InspectraUnit lengthSignalUnit;
        private InspectraUnit speedSignalUnit;
        private int numberOfLinesSnapshots;
        private int orderPulsesPerRevolution;

        /// <summary>
        /// Sensor type of data channel, acceleration, velocity or displacement
        /// </summary>
        public InspectraSensorType SensorType
        {
            get
            {
                return sensorType;
            }
            set
            {
                // Recomputes the integration count from the new sensor type and the current
                // spectrum type; when both are being changed, the count is correct only after the
                // second assignment.
                sensorType = value;
                UpdateIntegrationNumber();
            }
        }

        /// <summary>
        /// Spectrum type amplitude spectrum or power spectrum
        /// </summary>
        public InspectraSpectrumType SpectrumType
        {
            get
            {
                return spectrumType;
            }
            set
            {
                // Same recomputation as the SensorType setter, so setting the two types in either
                // order gives the same final integration count.
                spectrumType = value;
                UpdateIntegrationNumber();
            }
        }

        /// <summary>
        /// Spectrum unit : for example mm/s for linear amplitude spectrum
        /// </summary>
        public InspectraUnit SpectrumUnit
        {
            get
            {
                return spectrumUnit;
            }
            set
            {
                spectrumUnit = value;
            }
        }

        /// <summary>
        /// Whether the data for each angle or time increment is used or just half
        /// </summary>
        public bool UseAllBins
        {
            get
            {
                // Affects ValueLength immediately; LoadFromRegistry defaults it to true when the
                // profile has no useAllBins entry.
                return bUseAllBins;
            }
            set
            {
                bUseAllBins = value;
            }
        }

        /// <summary>
        /// The Averaging type none,
        /// linear average of spectra(Power spectra of all time increments averaged),
        /// linear spectrum of averaged time series,
        /// peak hold (maximum of all the spectra)
        /// </summary>
        public InspectraEvaluationAveragingType EvaluationAveragingType
        {
            get
            {
                return evaluationAveragingType;
            }
            set
            {
                evaluationAveragingType = value;
            }
        }

        /// <summary>
        /// The timebase of the channel in sec, The timebase of the bigger of the two signals created in the evaluation expression
        /// </summary>
        public int ExpressionTimebase
        {
            get
            {
                return expressionTimebase;
            }
            set
            {
                expressionTimebase = value;
            }
        }

        /// <summary>
        /// Determines whether the signals are to be averaged, if false they will be added,
        /// Speed will still be added
        /// </summary>
        public bool AverageSignals
        {
            get
            {
                return bAverageSignals;
            }
            set
            {
                bAverageSignals = value;
            }
        }

        /// <summary>
        /// Determines whether the tread is to be removed
        /// during signal evaluation 
        /// </summary>
        public bool RemoveLinearTrend
        {
            get
            {
                return bRemoveLinearTrend;
            }
            set
            {
                bRemoveLinearTrend = value;
            }
        }

        /// <summary>
        /// Determines whether peak or RMS method for spectra on evaluation is used
        /// 7.6
        /// </summary>
        public InspectraRMSMethod RMSMethod
        {
            get { return bRMSMethod; }
            set { bRMSMethod = value; }
        }

        /// <summary>
        /// The length signal unit; -> left axis of spectrogram
        ///Normal values: mm (part unit mm), m
        /// </summary>
        public InspectraUnit LengthSignalUnit
        {
            // LoadFromRegistry uses this unit, default um, as the fallback advance unit when the
            // order type is Time.
            get { return lengthSignalUnit; }
            set { lengthSignalUnit = value; }
        }

        /// <summary>
        /// The speed signal unit; -> right axis of spectrogram
        /// Is acceleration means that the speed is calculated by the integration of the acceleration signal
        /// Normal values: m/s, km/h, rpm (part unit mm), IsAcceleration
        /// </summary>
        public InspectraUnit SpeedSignalUnit
        {
            // LoadFromRegistry uses this unit, default umS2, as the fallback advance unit for any
            // order type other than Time.
            get { return speedSignalUnit; }
            set { speedSignalUnit = value; }
        }

        /// <summary>
        /// Usually defines the number of lines for the spectra created from the spectrogram lines, 
        /// e.g. Number of lines in the bitmap, Number of perpendicular cutting spectrum
        /// </summary>
        public int NumberOfLinesSnapshots
        {
            get { return numberOfLinesSnapshots; }
            set { numberOfLinesSnapshots = value; }
        }

        /// <summary>
        /// The order is calculated with nbOrderPulsesPerRev as reference value, i.E. speedRpm = (60 / nbOrderPulsesPerRev) / timeMean
        /// </summary>
        public int OrderPulsesPerRevolution
        {
            get { return orderPulsesPerRevolution; }
            set { orderPulsesPerRevolution = value; }
        }

        private void UpdateIntegrationNumber()
        {
            // Derives how many times the signal is integrated or differentiated from the current
            // spectrum type and sensor type, and writes it into calcSettings, replacing any value
            // set through NbDifferentiateOrIntegrate.
            calcSettings.IntegrationNumber = SpectrumCalculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate(spectrumType, sensorType);
        }


        public static FFTCurveSettings LoadFromRegistry(FFTInputMode mode, int colorIndex, string dataId, string advanceId, bool hidden, Guid id)
        {
            // Rebuilds a curve from the FFT view's main profile: the common values come first,
            // then each FFT value is read with either the current setting or a fixed constant as
            // default when its key is missing. sensorType and spectrumType are assigned to their
            // fields, bypassing the setters, so the integration count is recomputed once at the
            // end.
            FFTCurveSettings s = new FFTCurveSettings(id);
            CurveSettings.LoadFromRegistryCommon(s, colorIndex, dataId, hidden, id);

            // Every read here uses the same section as LoadBandCurveFunctionFromRegistry and
            // SaveToRegistry, so all three agree on where each key is stored.
            Profiler profiler = (Profiler)ViewPlugin.GetMainProfile(FFTView.ViewMode.FFT);
            s.bandCurveFunction = (InspectraAnalogSignalFunction)profiler.ReadProfileInt(section, "BandCurveFunction", (int)BandFunctionFFTDefault);

            s.advanceId = advanceId;
            // The input mode and the advance id come from the caller, not from the profile;
            // SaveToRegistry does not write them.
            s.calcSettings.InputMode = mode;
            s.calcSettings.ResData = profiler.ReadProfileInt(section, "resData", s.calcSettings.ResData);
            s.calcSettings.ResLength = profiler.ReadProfileDouble(section, "resLength", s.calcSettings.ResLength);
            s.calcSettings.StartLength = profiler.ReadProfileDouble(section, "startLength", s.calcSettings.StartLength);
            s.calcSettings.Window = (FFTWindow)profiler.ReadProfileInt(section, "window", (int)s.calcSettings.Window);
            s.calcSettings.Component = (FFTComponent)profiler.ReadProfileInt(section, "component", (int)s.calcSettings.Component);
            // A stored Decibel component is read back as Amplitude, so this loader never leaves
            // Decibel in calcSettings.
            if (s.calcSettings.Component == FFTComponent.Decibel) s.calcSettings.Component = FFTComponent.Amplitude;
            s.calcSettings.ValueMode = (FFTValueMode)profiler.ReadProfileInt(section, "valueMode", (int)s.calcSettings.ValueMode);
            s.calcSettings.SurpressDc = profiler.ReadProfileBool(section, "surpressDc", s.calcSettings.SurpressDc);
            s.calcSettings.Overlap = profiler.ReadProfileDouble(section, "overlap", s.calcSettings.Overlap);
            s.calcSettings.AveragingType = (AveragingType)profiler.ReadProfileInt(section, "averagingType", (int)s.calcSettings.AveragingType);
            s.enableAveraging = profiler.ReadProfileBool(section, "averaging", false);
            // Default of 3 averages when the key is missing; enableAveraging defaults to false, so
            // the count has no effect until averaging is enabled.
            s.averageCount = profiler.ReadProfileInt(section, "averageCount", 3);
            s.calcSettings.Factor = profiler.ReadProfileDouble(section, "factor", 1);
            s.sensorType = (InspectraSensorType)profiler.ReadProfileInt(section, "sensorType", (int)InspectraSensorType.Acceleration);
            s.spectrumType = (InspectraSpectrumType)profiler.ReadProfileInt(section, "spectrumType", (int)InspectraSpectrumType.Lin);
            s.spectrumUnit = (InspectraUnit)profiler.ReadProfileInt(section, "spectrumUnit", (int)InspectraUnit.uforce);
            s.speedSignalUnit = (InspectraUnit)profiler.ReadProfileInt(section, "speedSignalUnit", (int)InspectraUnit.umS2);
            s.lengthSignalUnit = (InspectraUnit)profiler.ReadProfileInt(section, "lengthSignalUnit", (int)InspectraUnit.um);
            // The order type is read before the advance unit because the advance unit's default
            // depends on it: Time selects lengthSignalUnit, any other order type selects
            // speedSignalUnit, and both of those were just read above.
            s.calcSettings.OrderType = (FFTOrderType)profiler.ReadProfileInt(section, "orderType", (int)FFTOrderType.Time);
            s.advanceUnit = (InspectraUnit)profiler.ReadProfileInt(section, "advanceUnit", (int)(s.calcSettings.OrderType == FFTOrderType.Time ? s.lengthSignalUnit : s.speedSignalUnit));
            s.bUseAllBins = profiler.ReadProfileBool(section, "useAllBins", true);
            s.bRemoveLinearTrend = profiler.ReadProfileBool(section, "removeLinearTrend", false);
            s.UpdateIntegrationNumber();
            return s;
        }

        public static InspectraAnalogSignalFunction LoadBandCurveFunctionFromRegistry()
        {
            Profiler profiler = (Profiler)ViewPlugin.GetMainProfile(FFTView.ViewMode.FFT);
            return (InspectraAnalogSignalFunction)profiler.ReadProfileInt(section, "BandCurveFunction", (int)BandFunctionFFTDefault);
        }

        public static FFTCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, string dataId, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction,
            int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id, List<ViewBandMetadata> l, DifferenceConfig dc)
        {
            // Creates a fresh object with the given band metadata list (the list reference itself
            // is stored, not copied) and a clone of the difference config, then fills it from the
            // server; returns null rather than a partly loaded object when the load fails.
            FFTCurveSettings cs = new FFTCurveSettings(id);
            cs.bandMetadata = l;
            cs.BandFunctionDifferenceConfig = dc.Clone();

            if (LoadFromServer(cs, host, colorGetter, dataId, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id))
                return cs;
            else
                return null;
        }

        /// <summary>
        /// Loads regression signal from inspectra client
        /// </summary>
        public static bool LoadFromServer(FFTCurveSettings cs, IViewHost3 host, GetColorOfBand colorGetter, string dataId, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction,
            int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id)
        {
            // Looks up the spectrum calculation by id; a result of another type becomes null
            // through the as cast, and such a result or a calculation bound to a different input
            // channel ends the load with false before anything on cs is changed.
            IInspectraInfoProvider provider = (IInspectraInfoProvider)(host.GetService(typeof(IInspectraInfoProvider)));
            SpectrumCalculationInformation cal = provider.GetInspectraInfo(inspectraId) as SpectrumCalculationInformation;

            if (cal == null || !cal.InputChannel.Equals(dataId))
                return false;
            
            SpectrumCalculationProperties props = cal.CalculationProperties;
            if ((int)bandCurveFunction == MonitoredFunctionValue || cs.BandFunctionDifferenceConfig.Enable)
            {
                ITeachProperties teachProps = props as ITeachProperties;
                if (teachProps != null)
                    bandCurveFunction = MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(teachProps.MonitoringMode, cal.ProfileType);
                if ((int)bandCurveFunction == MonitoredFunctionValue)
                    bandCurveFunction = LoadBandCurveFunctionFromRegistry();
            }

            cs.dataId = dataId;
            // The advance channel is taken from the calculation only when order analysis is
            // enabled in its properties; otherwise the curve gets an empty advance id.
            cs.advanceId = cal.CalculationProperties.OrderEnable ? cal.OrderChannel : string.Empty;
            cs.inspectraId = inspectraId;
            cs.colorIndex = colorIndex;
            // The server's calculation properties are applied after the ids are set and before the
            // display values below, so the caller's style, fill, visibility and id are assigned
            // after it.
            Curve.ApplySpectrumCalculationProperties(props, cs);

            cs.curveStyle = curveStyle;
            cs.fillStyle = fillStyle;
            cs.improveVisibilityOfCurvesIfNoFill = improveVisibilityOfCurvesIfNoFill;
            cs.hidden = hidden;
            cs.curveId = id;

            cs.preprocessingProfile = cal.PreprocessingProfile;

            // Band synchronization runs last, once the curve's ids, properties and preprocessing
            // profile match the server calculation.
            SyncBandsWithServer(cs, colorGetter, cal);

            return true;
        }

        public static FFTCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, XmlNode node)
        {
            // Reads the calculation id and the display and band-difference options from an XML
            // node, loads the curve from the server with an empty band list, and restores the
            // bands stored in the same node only when that load returned an object.
            string inspId = null;
            // The id is the text of the first child of the Inspectra element; without that element
            // inspId stays null.
            if (node.SelectSingleNode("child::Inspectra") != null && node.SelectSingleNode("child::Inspectra").ChildNodes != null)
                inspId = node.SelectSingleNode("child::Inspectra").ChildNodes[0].InnerText;
            InspectraAnalogSignalFunction func = (InspectraAnalogSignalFunction)(XmlHelper.LoadElementInt(node, "bandCurveFunction", (int)BandFunctionFFTDefault));
            int colorIndex = XmlHelper.LoadElementInt(node, "colorIndex");
            CurveStyle curveStyle = (CurveStyle)XmlHelper.LoadElementInt(node, "style");
            FillStyle fillStyle = (FillStyle)XmlHelper.LoadElementInt(node, "fill");
            bool improveVisibilityOfCurvesIfNoFill = XmlHelper.LoadElementBool(node, "improveVisibilityOfCurvesIfNoFill", false);
            DifferenceConfig dc = new DifferenceConfig()
            {
                Enable = XmlHelper.LoadElementBool(node, "EnableBandDifference", false),
                EnablePercentage = XmlHelper.LoadElementBool(node, "EnableBandDifferencePercentage", false),
                EnableAbsoluteValues = XmlHelper.LoadElementBool(node, "EnableBandDifferenceAbsoluteValues", false),
                Reference = (DifferenceReference)XmlHelper.LoadElementInt(node, "BandDifferenceReference", (int)DifferenceReference.FirstSelectedSpectrum),
                OnlyExceededLimits = XmlHelper.LoadElementBool(node, "OnlyExceededLimits", false),
            };
            bool hidden = XmlHelper.LoadElementBool(node, "hidden", false);
            Guid id;
            // TryParse leaves id as Guid.Empty when the element is missing or is not a valid GUID,
            // so the curve is then loaded with an empty id.
            Guid.TryParse(XmlHelper.LoadElementString(node, "id", ""), out id);

            // Uses the overload that takes the data channel from the server calculation, since the
            // node carries no data id.
            FFTCurveSettings settings = LoadFromServer(host, colorGetter, inspId, func, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id, new List<ViewBandMetadata>(), dc);

            if (settings != null)
                LoadEncryptedBands(host, settings, node);

            return settings;
        }

        public static FFTCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction, int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id, List<ViewBandMetadata> spectrumBandMetadataList, DifferenceConfig dc)
        {
            // Same steps as the overload with a data id: a fresh object, the given band list and a
            // cloned difference config, and null on failure; only the data channel is taken from
            // the calculation instead.
            FFTCurveSettings settings = new FFTCurveSettings(id);
            settings.bandMetadata = spectrumBandMetadataList;
            settings.BandFunctionDifferenceConfig = dc.Clone();

            if (LoadFromServer(settings, host, colorGetter, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id))
                return settings;
            else
                return null;
        }

        /// <summary>
        /// Loads regression signal from inspectra client
        /// </summary>
        public static bool LoadFromServer(FFTCurveSettings cs, IViewHost3 host, GetColorOfBand colorGetter, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction, int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id)
        {
            // Returns false when the host offers no info provider or has no spectrum calculation
            // for the id.
            IInspectraInfoProvider provider = (IInspectraInfoProvider)(host.GetService(typeof(IInspectraInfoProvider)));
            if (provider is null) 
                return false;

            SpectrumCalculationInformation cal = provider.GetInspectraInfo(inspectraId) as SpectrumCalculationInformation;

            if (cal == null) 
                return false;

            // Taking the data id from the calculation means the channel comparison in the
            // delegated overload compares the calculation's input channel with itself.
            string dataId = cal.InputChannel;

            // An empty calculation id or a calculation without an input channel ends the load
            // before anything on cs is changed.
            if (string.IsNullOrEmpty(inspectraId) || string.IsNullOrEmpty(dataId)) 
                return false;

            // The delegated overload fetches the calculation from the provider a second time and
            // performs the actual assignment to cs.
            bool ok = LoadFromServer(cs, host, colorGetter, dataId, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id);
            if (ok)
                return true;

            return false;
        }

        public override void SaveToRegistry()
        {
            // Writes the common values through the base class, then the FFT values under the same
            // keys and section that LoadFromRegistry reads; input mode and advance id are not
            // written because LoadFromRegistry receives them as arguments.
            base.SaveToRegistry();

            Profiler.WriteProfileInt(section, "BandCurveFunction", (int)bandCurveFunction);
            Profiler.WriteProfileInt(section, "resData", calcSettings.ResData);
            Profiler.WriteProfileDouble(section, "resLength", calcSettings.ResLength);
            Profiler.WriteProfileDouble(section, "startLength", calcSettings.StartLength);
            Profiler.WriteProfileInt(section, "window", (int)calcSettings.Window);
            Profiler.WriteProfileInt(section, "component", (int)calcSettings.Component);
            Profiler.WriteProfileInt(section, "valueMode", (int)calcSettings.ValueMode);
            Profiler.WriteProfileBool(section, "surpressDc", calcSettings.SurpressDc);
            Profiler.WriteProfileDouble(section, "overlap", calcSettings.Overlap);
            Profiler.WriteProfileInt(section, "averagingType", (int)calcSettings.AveragingType);
            Profiler.WriteProfileBool(section, "averaging", enableAveraging);
            Profiler.WriteProfileInt(section, "averageCount", averageCount);
            Profiler.WriteProfileDouble(section, "factor", calcSettings.Factor);
            Profiler.WriteProfileInt(section, "sensorType", (int)sensorType);
            Profiler.WriteProfileInt(section, "spectrumType", (int)spectrumType);
            Profiler.WriteProfileInt(section, "spectrumUnit", (int)spectrumUnit);
            Profiler.WriteProfileBool(section, "removeLinearTrend", bRemoveLinearTrend);
            Profiler.WriteProfileBool(section, "useAllBins", bUseAllBins);
            Profiler.WriteProfileInt(section, "advanceUnit", (int)advanceUnit);
            Profiler.WriteProfileInt(section, "speedSignalUnit", (int)speedSignalUnit);
            Profiler.WriteProfileInt(section, "lengthSignalUnit", (int)lengthSignalUnit);
            Profiler.WriteProfileInt(section, "orderType", (int)calcSettings.OrderType);
        }

        public override void LoadFromXmlNonStatic(IViewHost3 host, XmlNode node, bool loadDataId)
        {
            // Loads into this existing instance through the static loader, so instance and static
            // loading share one code path.
            FFTCurveSettings.LoadFromXml(host, this, node, loadDataId);
        }

        public static FFTCurveSettings LoadFromXml(IViewHost3 host, XmlNode node, bool loadDataId)
        {
            // Starts from a fresh object with a newly generated id before the node's values are
            // read into it.
            FFTCurveSettings settings = new FFTCurveSettings(Guid.NewGuid());
            LoadFromXml(host, settings, node, loadDataId);
            return settings;
        }

        /// <summary>
        /// <see cref="CurveSettings.LoadFromXmlCommon(IViewHost3, CurveSettings, XmlNode, bool)"/>
        ///
        /// Like <see cref="LoadFromXml(IViewHost3, XmlNode, bool)"/>, but uses a 
        /// <see cref="FFTCurveSettings"/> object provided as parameter 
        /// </summary>
        public static FFTCurveSettings LoadFromXml(IViewHost3 host, FFTCurveSettings settings, XmlNode node, bool loadDataId)
        {
            // Common values first, then the advance channel id from the Id attribute of the
            // Channel element that SaveToXmlInternal writes.
            CurveSettings.LoadFromXmlCommon(host, settings, node, loadDataId);
            settings.advanceId = node.SelectSingleNode("child::Channel").Attributes["Id"].InnerText;
            
            // A Version above 1 (a missing element counts as 1) means the FFT settings are stored
            // as a spectrum calculation profile: read from Profile when the host offers
            // IProtectedSaveAndLoad, otherwise from SpectrumProfile; version 1 nodes hold
            // individual values read by LoadFromXmlOld. SaveToXmlInternal takes the same branch,
            // so each element is found only when the service's presence is the same at load as at
            // save.
            if (XmlHelper.LoadElementInt(node, "Version", 1) > 1)
            {
                IProtectedSaveAndLoad ps = host.GetService(typeof(IProtectedSaveAndLoad)) as IProtectedSaveAndLoad;
                if (ps != null)
                {
                    string profileString = XmlHelper.LoadElementString(node, "Profile", string.Empty);
                    // When the protected profile does not come back as
                    // SpectrumCalculationProperties, nothing is applied, but the bands are still
                    // loaded from the node.
                    SpectrumCalculationProperties scp = ps.LoadProtectedSpectrumCalculationProperties(profileString) as SpectrumCalculationProperties;
                    if (scp != null) Curve.ApplySpectrumCalculationProperties(scp, settings);
                    LoadEncryptedBands(host, settings, node);
                }
                else
                {
                    string profileString = XmlHelper.LoadElementString(node, "SpectrumProfile", string.Empty);

                    // An empty or missing SpectrumProfile leaves the values set by the constructor
                    // and LoadFromXmlCommon unchanged.
                    if (!string.IsNullOrEmpty(profileString))
                    {
                        XmlDocument xmlDmpSpecProps = new XmlDocument();

                        // The element's text is parsed as its own XML document; its first child
                        // node is read into a plain properties object, which is then applied to
                        // the curve.
                        xmlDmpSpecProps.LoadXml(profileString);
                        XmlNodeList lstNodes = xmlDmpSpecProps.ChildNodes;
                        if (lstNodes.Count > 0)
                        {
                            XmlNode xmlProps = lstNodes[0];
                            InspectraSpectrumCalculationPropertiesBase props = new InspectraSpectrumCalculationPropertiesBase();
                            props.LoadFromXml(xmlProps);

                            Curve.ApplySpectrumCalculationProperties(props, settings);
                            // The plain path stores no bands when saving, so band metadata is
                            // cleared after the properties are applied.
                            settings.bandMetadata.Clear();
                        }
                    }
                }
            }
            else
                LoadFromXmlOld(host, settings, node, loadDataId);

            return settings;
        }

        private static FFTCurveSettings LoadFromXmlOld(IViewHost3 host, FFTCurveSettings settings, XmlNode node, bool loadDataId)
        {
            // Reads the version 1 layout with one element per value; averaging keeps the current
            // values when absent, while most calcSettings values are read with no explicit
            // default.
            settings.enableAveraging = XmlHelper.LoadElementBool(node, "averaging", settings.enableAveraging);
            settings.averageCount = XmlHelper.LoadElementInt(node, "averageCount", settings.averageCount);
            settings.calcSettings.ResData = XmlHelper.LoadElementInt(node, "resData");
            settings.calcSettings.ResLength = XmlHelper.LoadElementDouble(node, "resLength");
            settings.calcSettings.Window = (FFTWindow)XmlHelper.LoadElementInt(node, "window");
            settings.calcSettings.Component = (FFTComponent)XmlHelper.LoadElementInt(node, "component");
            // As in LoadFromRegistry, a stored Decibel component is turned into Amplitude.
            if (settings.calcSettings.Component == FFTComponent.Decibel) settings.calcSettings.Component = FFTComponent.Amplitude;
            settings.calcSettings.ValueMode = (FFTValueMode)XmlHelper.LoadElementInt(node, "valueMode");
            settings.calcSettings.SurpressDc = XmlHelper.LoadElementBool(node, "surpressDc");
            settings.calcSettings.Overlap = XmlHelper.LoadElementDouble(node, "overlap");
            settings.calcSettings.AveragingType = (AveragingType)XmlHelper.LoadElementInt(node, "averagingType");
            settings.Factor = XmlHelper.LoadElementDouble(node, "factor", 1);
            // SensorType and SpectrumType below go through their setters, which recompute the
            // integration count, so the nbDiffOrInt value read here is replaced before the method
            // returns.
            settings.NbDifferentiateOrIntegrate = XmlHelper.LoadElementInt(node, "nbDiffOrInt", 0);
            settings.SensorType = (InspectraSensorType)XmlHelper.LoadElementInt(node, "sensorType", (int)InspectraSensorType.Acceleration);
            settings.SpectrumType = (InspectraSpectrumType)XmlHelper.LoadElementInt(node, "spectrumType", (int)InspectraSpectrumType.Lin);
            // Only the enum part of the SensorUnit object created in the field initializer is set
            // here.
            settings.SensorUnit.EnumValue = (InspectraUnit)XmlHelper.LoadElementInt(node, "sensorUnit", (int)InspectraUnit.uforce);
            settings.SpectrumUnit = (InspectraUnit)XmlHelper.LoadElementInt(node, "spectrumUnit", (int)InspectraUnit.uforce);
            settings.preprocessingProfile = XmlHelper.LoadElementString(node, "preprocessingProfile", "");
            
            settings.calcSettings.StartLength = XmlHelper.LoadElementDouble(node, "startLength", 0);
            
            // Without an advanceUnit element the axis defaults to rpm, which OrderMode classifies
            // as Speed.
            settings.advanceUnit = (InspectraUnit)XmlHelper.LoadElementInt(node, "advanceUnit", (int)InspectraUnit.uRpm);
            settings.calcSettings.OrderType = (FFTOrderType)XmlHelper.LoadElementInt(node, "orderType", (int)FFTOrderType.Time);

            // Cleared first so that, after the loop, the list holds exactly the
            // SpectrumBandMetadata children of this node, in document order.
            settings.BandMetadata.Clear();
            foreach (XmlNode bandMetadataNode in node.SelectNodes("child::SpectrumBandMetadata"))
            {
                ViewBandMetadata bandMetadata = new ViewBandMetadata();
                ViewBandMetadata.LoadFromXml(bandMetadata, bandMetadataNode);
                settings.BandMetadata.Add(bandMetadata);
            }

            return settings;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut, IViewHost3 viewHost3)
        {
            // Writes the base values, the band function, a Channel element with the advance id,
            // and the preprocessing profile, then the spectrum calculation properties derived from
            // this curve: protected together with the band list when the host offers
            // IProtectedSaveAndLoad, or as plain XML without bands otherwise.
            base.SaveToXmlInternal(xmlOut, viewHost3);

            XmlHelper.AddElement(xmlOut, "bandCurveFunction", (int)bandCurveFunction);

            xmlOut.WriteStartElement("Channel");
            xmlOut.WriteAttributeString("Id", advanceId);
            // Active encodes the input mode: "0" for Time and "1" for every other input mode.
            xmlOut.WriteAttributeString("Active", calcSettings.InputMode == FFTInputMode.Time ? "0" : "1");
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "preprocessingProfile", preprocessingProfile);

            SpectrumCalculationProperties specProps = Curve.GetSpectrumCalculationProperties(this);
            // When no calculation properties can be derived from the curve, neither a profile nor
            // bands are written.
            if (specProps != null)
            {
                IProtectedSaveAndLoad ps = viewHost3.GetService(typeof(IProtectedSaveAndLoad)) as IProtectedSaveAndLoad;
                if (ps != null)
                {
                    string specPropsString = ps.GetProtectedSpectrumCalculationProperties(specProps);

                    // The bands are first serialized into a separate indented Bands document held
                    // in memory, then passed as one string through the protection service and
                    // stored as the text of the outer Bands element.
                    StringWriter stringWriter = new StringWriter();
                    System.Xml.XmlTextWriter bandOut = new XmlTextWriter(stringWriter);
                    bandOut.Formatting = Formatting.Indented;
                    bandOut.WriteStartElement("Bands");
                    foreach(ViewBandMetadata metadata in bandMetadata)
                        metadata.SaveToXml(bandOut);
                    bandOut.WriteEndElement();
                    // Closing the band writer flushes it, so the StringWriter holds the complete
                    // Bands document before ToString reads it.
                    bandOut.Close();
                    string metadataString = stringWriter.ToString();
                    string metadataStringValue = ps.GetProtectedString(metadataString);

                    XmlHelper.AddElement(xmlOut, "Profile", specPropsString);
                    XmlHelper.AddElement(xmlOut, "Bands", metadataStringValue);
                }
                else
                {
                    // The properties are copied into the base properties type that the loader
                    // constructs, wrapped in a root element, and the outer XML is written as text
                    // of SpectrumProfile, where the writer escapes the markup.
                    InspectraSpectrumCalculationPropertiesBase specPropsSave = new InspectraSpectrumCalculationPropertiesBase();
                    specProps.CopyEverythingTo(specPropsSave);

                    XmlDocument xml = new XmlDocument();
                    XmlElement elmPropssSpectrum = specPropsSave.SaveToXml(xml);
                    XmlElement elmSpectrum = xml.CreateElement("root");
                    elmSpectrum.AppendChild(elmPropssSpectrum);
                    xmlOut.WriteStartElement("SpectrumProfile");
                    xmlOut.WriteString(elmSpectrum.OuterXml);
                    xmlOut.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// <see cref="CurveSettings.Clone"/>
        /// </summary>
        /// <returns></returns>
        public override CurveSettings Clone()
        {
            // Produces an independent copy with the same curve id: calcSettings and sensorUnit are
            // cloned, the remaining FFT fields are copied by value, and CloneCommon handles the
            // base class fields.
            FFTCurveSettings s = new FFTCurveSettings(curveId);
            CloneCommon(s);
            s.advanceId = advanceId;
            s.calcSettings = calcSettings.Clone();
            s.enableAveraging = enableAveraging;
            s.averageCount = averageCount;
            s.preprocessingProfile = preprocessingProfile;
            s.advanceUnit = advanceUnit;
            s.sensorUnit = sensorUnit.Clone();
            s.sensorType = sensorType;
            s.spectrumType = spectrumType;
            s.spectrumUnit = spectrumUnit;
            s.bUseAllBins = bUseAllBins;
            s.evaluationAveragingType = evaluationAveragingType;
            s.expressionTimebase = expressionTimebase;
            s.bAverageSignals = bAverageSignals;
            s.bRemoveLinearTrend = bRemoveLinearTrend;
            s.bRMSMethod = bRMSMethod;
            s.lengthSignalUnit = lengthSignalUnit;
            s.speedSignalUnit = speedSignalUnit;
            s.numberOfLinesSnapshots = numberOfLinesSnapshots;
            s.orderPulsesPerRevolution = orderPulsesPerRevolution;
            return s;
        }

        public override void CopyTo(CurveSettings s)
        {
            // Copies the base part first; when the target is not an FFTCurveSettings, only that
            // base part is copied and the method returns.
            base.CopyTo(s);
            FFTCurveSettings settings = s as FFTCurveSettings;
            if (settings == null) return;
            settings.advanceId = advanceId;
            // The target receives its own clone of calcSettings, so later changes to either
            // curve's FFT parameters stay separate.
            settings.calcSettings = calcSettings.Clone();
            settings.enableAveraging = enableAveraging;
            settings.averageCount = averageCount;
            settings.preprocessingProfile = preprocessingProfile;
            settings.advanceUnit = advanceUnit;
            settings.sensorType = sensorType;
            settings.spectrumType = spectrumType;
            settings.spectrumUnit = spectrumUnit;
            settings.bUseAllBins = bUseAllBins;
            settings.evaluationAveragingType = evaluationAveragingType;
            settings.expressionTimebase = expressionTimebase;
            settings.bAverageSignals = bAverageSignals;
            settings.bRemoveLinearTrend = bRemoveLinearTrend;
            settings.bRMSMethod = bRMSMethod;
            settings.lengthSignalUnit = lengthSignalUnit;
            settings.speedSignalUnit = speedSignalUnit;
            settings.numberOfLinesSnapshots = numberOfLinesSnapshots;
            settings.orderPulsesPerRevolution = orderPulsesPerRevolution;
        }

        public override string GetDescription(IChannelIdParser idParser, bool? bandSpectrum = null)
        {
            return FFTCurveSettings.GetDescription(idParser, this, bandSpectrum);
        }

        public static string GetDescription(IChannelIdParser idParser, FFTCurveSettings settings, bool? bandSpectrum)
        {
            string desc;
            // Builds a prefix from the kind of curve and appends the signal text. With no
            // bandSpectrum value the prefix is empty; for band spectra the band function selects a
            // short tag; otherwise the FFT component selects a localized resource. Example:
            // bandSpectrum true with PeakFrequency gives "{band:pf}" followed by the signal text.
            if (!bandSpectrum.HasValue)
                desc = "";
            else if (bandSpectrum.Value)
            {
                switch (settings.bandCurveFunction)
                {
                    case InspectraAnalogSignalFunction.Peak:
                        desc = "{band:peak}";
                        break;
                    case InspectraAnalogSignalFunction.PeakFrequency:
                        desc = "{band:pf}";
                        break;
                    case InspectraAnalogSignalFunction.RMSFreq:
                        desc = "{band:rms}";
                        break;
                    case InspectraAnalogSignalFunction.PeakPhaseFreq:
                        desc = "{band:phase}";
                        break;
                    case InspectraAnalogSignalFunction.Crest:
                        desc = "{band:crest}";
                        break;
                    default:
                        // Band functions without a short tag use their enum name inside the tag,
                        // so a newly added enum value still gets a prefix.
                        desc = "{band:" + settings.bandCurveFunction.ToString() + "}";
                        break;
                }
            }
            else if (settings.calcSettings.Component == FFTComponent.Amplitude)
                desc = "{orig:" + Properties.Resources.ComponentAmplitude + "}";
            else if (settings.calcSettings.Component == FFTComponent.Decibel)
                desc = "{orig:" + Properties.Resources.ComponentDecibel + "}";
            else
                desc = "{orig:" + Properties.Resources.ComponentPower + "}"; 
            desc += GetSignalText(idParser, settings);

            return desc;
        }

        /// <summary>
        /// Convert <see cref="InspectraWindow"/> to <see cref="FFTWindow"/>
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static FFTWindow ConvertToFFTWindowType(InspectraWindow window)
        {
            // Maps each named window to its FFT counterpart, with Hann going to HanningNew and I_A
            // to Hanning; any other value becomes Rechteck.
            switch (window)
            {
                case InspectraWindow.Hann:
                    return FFTWindow.HanningNew;
                case InspectraWindow.Hamming:
                    return FFTWindow.Hamming;
                case InspectraWindow.Triangle:
                    return FFTWindow.Triangle;
                case InspectraWindow.I_A:
                    return FFTWindow.Hanning;
                case InspectraWindow.Flat_Top:
                    return FFTWindow.Flat_Top;
                case InspectraWindow.Tukey:
                    return FFTWindow.Tukey;
                default:
                    return FFTWindow.Rechteck;
            }
        }

        /// <summary>
        /// Convert <see cref="FFTWindow"/> to <see cref="InspectraWindow"/>
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static InspectraWindow ConvertFromFFTWindowType(FFTWindow window)
        {
            // Reverse of ConvertToFFTWindowType for the six named windows; Rechteck and any other
            // value become Unknown, so a round trip returns Unknown instead of an unlisted
            // original value.
            switch (window)
            {
                case FFTWindow.HanningNew:
                    return InspectraWindow.Hann;
                case FFTWindow.Hamming:
                    return InspectraWindow.Hamming;
                case FFTWindow.Triangle:
                    return InspectraWindow.Triangle;
                case FFTWindow.Hanning:
                    return InspectraWindow.I_A;
                case FFTWindow.Flat_Top:
                    return InspectraWindow.Flat_Top;
                case FFTWindow.Tukey:
                    return InspectraWindow.Tukey;
                default:
                    return InspectraWindow.Unknown;
            }
        }

        /// <summary>
        /// Convert <see cref="InspectraAveragingType"/> to <see cref="AveragingType"/>
        /// </summary>
        public static AveragingType ConvertToAveragingType(InspectraAveragingType inspectraAveragingType)
        {
            // Known types map one-to-one and anything else falls back to Linear, so this direction
            // never yields a "none" averaging type.
            switch (inspectraAveragingType)
            {
                case InspectraAveragingType.RMS:
                    return AveragingType.RMS;
                case InspectraAveragingType.Linear:
                    return AveragingType.Linear;
                case InspectraAveragingType.Possibility:
                    return AveragingType.Possibility;
                default:
                    return AveragingType.Linear;
            }
        }

        /// <summary>
        /// Convert <see cref="AveragingType"/> to <see cref="InspectraAveragingType"/>
        /// </summary>
        public static InspectraAveragingType ConvertFromAveragingType(AveragingType averagingType, int numberOfAverages)
        {
            // Zero averages means no averaging whatever the type; otherwise the type maps
            // one-to-one and unlisted types give None. Example: RMS with 0 averages gives None,
            // RMS with 4 averages gives RMS.
            if (numberOfAverages == 0)
                return InspectraAveragingType.None;
            switch (averagingType)
            {
                case AveragingType.RMS:
                    return InspectraAveragingType.RMS;
                case AveragingType.Linear:
                    return InspectraAveragingType.Linear;
                case AveragingType.Possibility:
                    return InspectraAveragingType.Possibility;
                default:
                    return InspectraAveragingType.None;
            }
        }

        /// <summary>
        /// Convert <see cref="InspectraSpectrumMethod"/> to <see cref="FFTComponent"/>
        /// </summary>
        /// <param name="inspectraSpectrumMethod"></param>
        public static FFTComponent ConvertToFFTComponent(InspectraSpectrumMethod inspectraSpectrumMethod)
        {
            // Only Magnitude and Power are mapped; any other method throws a plain Exception
            // without a message.
            switch (inspectraSpectrumMethod)
            {
                case InspectraSpectrumMethod.Magnitude:
                    return FFTComponent.Amplitude;
                case InspectraSpectrumMethod.Power:
                    return FFTComponent.Power;
                default:
                    throw new Exception();
            }
        }
    }
}
