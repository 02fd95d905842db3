using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class SpectrumCalculationProperties
    {
        #region Fields

        protected InspectraSensorType sensorType;
        protected EnumOrString<InspectraUnit> sensorUnit;
        protected InspectraSpectrumType spectrumType;
        protected EnumOrString<InspectraUnit> spectrumUnit;
        protected double multiplicationFactor;

        protected int numberOfLines;
        protected bool bUseAllBins;
        protected int numberOfLinesSnapshots;

        protected double overlapPercentage;
        protected bool removeLinearTrend;
        protected bool suppressDC;
        protected InspectraWindow windowType;

        protected InspectraSpectrumMethod spectrumMethod;
        protected InspectraAveragingType averagingType;
        protected int numberOfAverages;
        protected bool normalized;
        protected InspectraRMSMethod rmsMethod;

        protected InspectraEvaluationAveragingType evaluationAveragingType;
        protected int expressionTimebase;
        protected bool averageSignals;


        protected SpectrumBandFunctionList bandFunctions;
        protected InspectraSpeedType speedType;
        protected InspectraUnit speedSignalUnit;
        protected InspectraUnit lengthSignalUnit;

        private OrderCalculationProperties orderCalculationProperties;        

        private static Dictionary<InspectraUnit, UnitGroup> equivalentUnitsDict;
        #endregion

        static SpectrumCalculationProperties()
        {
            if (equivalentUnitsDict == null)
            {
                InitFactors();
            }            
        }

        #region Constructor

        /// <summary>
        /// Constructor for a new SpectrumCalculationProperties. Default settings are set.
        /// </summary>
        /// <param name="bUseAllBins">Indication if the ALL BINS output is used default values.</param>
        public SpectrumCalculationProperties(bool bUseAllBins)
        {
            this.bandFunctions = new SpectrumBandFunctionList();
            this.bUseAllBins = bUseAllBins; 
            // The default line counts keep a 1024-sample block in both modes (512 * 2 and 400 *
            // 2.56).
            this.numberOfLines = bUseAllBins ? 512 : 400;
            this.numberOfLinesSnapshots = 200 * 1024;
            this.orderCalculationProperties = new OrderCalculationProperties();
            this.sensorType = InspectraSensorType.NotSpecified;
            this.sensorUnit = new EnumOrString<InspectraUnit>(InspectraUnit.UnitOfInputSignal);
            this.spectrumType = InspectraSpectrumType.NoIntegration;
            // This goes through the property setter, whereas every other field is assigned
            // directly.
            SpectrumUnit = new EnumOrString<InspectraUnit>(InspectraUnit.UnitOfInputSignal);
            this.overlapPercentage = 0;
            this.removeLinearTrend = false;
            this.windowType = InspectraWindow.Rectangle;
            this.spectrumMethod = InspectraSpectrumMethod.Magnitude;
            this.averagingType = InspectraAveragingType.None;
            this.numberOfAverages = 0;
            this.multiplicationFactor = 1;
            this.rmsMethod = InspectraRMSMethod.TrueRMS;
            this.evaluationAveragingType = InspectraEvaluationAveragingType.SampledOnceAtEnd;
            // Default timebase for expressions; the value is kept as is.
            this.expressionTimebase = 1000000;
            this.averageSignals = true;
            this.speedType = InspectraSpeedType.SpeedAnalog;
            this.speedSignalUnit = InspectraUnit.UnitOfOrderSignal;
            this.lengthSignalUnit = InspectraUnit.UnitOfLengthSignal;

        }

        /// <summary>
        /// Implementation of equals that does not override Equals.
        /// </summary>
        /// <param name="scp">object to compare</param>
        /// <returns>true if the two objects have the same values.</returns>
        public virtual bool EqualsNotOverride(SpectrumCalculationProperties scp)
        {
            // Every field takes part in the comparison except bUseAllBins via UseAllBins on the
            // other side; scp must not be null, and the unit, order and band function members of
            // both objects must be non-null.
            return ((scp.sensorType == this.sensorType) &&
                (scp.sensorUnit.EqualsNotOverride(this.sensorUnit)) &&
                (scp.spectrumType == this.spectrumType) &&
                (scp.spectrumUnit.EqualsNotOverride(this.spectrumUnit)) &&
                (scp.multiplicationFactor == this.multiplicationFactor) &&


                     (scp.numberOfLines == this.numberOfLines) &&
                     (scp.numberOfLinesSnapshots == this.numberOfLinesSnapshots) &&
                     (scp.overlapPercentage == this.overlapPercentage) &&
                     (scp.removeLinearTrend == this.removeLinearTrend) &&
                     (scp.suppressDC == this.suppressDC) &&
                     (scp.windowType == this.windowType) &&
                     (scp.spectrumMethod == this.spectrumMethod) &&
                     (scp.averagingType == this.averagingType) &&
                     (scp.numberOfAverages == this.numberOfAverages) &&
                (scp.normalized == this.normalized) &&
                (scp.rmsMethod == this.rmsMethod) &&
                (scp.evaluationAveragingType == this.evaluationAveragingType) &&
                (scp.expressionTimebase == this.expressionTimebase) &&
                (scp.averageSignals == this.averageSignals) &&
                (scp.speedType == this.speedType) &&
                (scp.speedSignalUnit == this.speedSignalUnit) &&
                (scp.orderCalculationProperties.EqualsNotOverride(this.orderCalculationProperties)) &&
                (scp.UseAllBins == this.bUseAllBins) &&
                (scp.lengthSignalUnit == this.lengthSignalUnit) &&
                (scp.bandFunctions.EqualsNotOverride(this.bandFunctions)));
        }
        #endregion

        #region Public properties
        public SpectrumBandFunctionList BandFunctions
        {
            get => bandFunctions;
            set => bandFunctions = value;
        }

        public OrderCalculationProperties OrderCalculationProperties => orderCalculationProperties;

        public InspectraSpeedType SpeedType
        {
            get => speedType;
            set => speedType = value;
        }

        public InspectraUnit SpeedSignalUnit
        {
            get => speedSignalUnit;
            set => speedSignalUnit = value;
        }

        public InspectraEvaluationAveragingType EvaluationAveragingType
        {
            get => evaluationAveragingType;
            set => evaluationAveragingType = value;
        }

        public bool AverageSignals
        {
            get => averageSignals;
            set => averageSignals = value;
        }

        public InspectraRMSMethod RMSMethod
        {

            get => rmsMethod;
            set => rmsMethod = value;
        }

        public InspectraSensorType SensorType
        {
            get => sensorType;
            set => sensorType = value;
        }

        public EnumOrString<InspectraUnit> SensorUnit
        {
            get => sensorUnit;
            set => this.sensorUnit = value;
        }

        public InspectraSpectrumType SpectrumType
        {
            get => spectrumType;
            set => spectrumType = value;
        }

        public EnumOrString<InspectraUnit> SpectrumUnit
        {
            get => spectrumUnit;
            set => this.spectrumUnit = value;
        }

        public int NumberOfLines
        {
            get => numberOfLines;
            set
            {
                // A value is treated as an all-bins line count only when it is an exact power of
                // two, e.g. 512 sets UseAllBins true and 400 sets it false; setting this property
                // therefore also switches the sample ratio used by NumberOfSamples.
                double zeMath = Math.Log(value, 2);
                bool heeck = (zeMath == (int) zeMath);
                this.bUseAllBins = heeck;
                this.numberOfLines = value;
            }
        }
 
        public int NumberOfLinesSnapshots
        {
            get => numberOfLinesSnapshots;
            set => numberOfLinesSnapshots = value;
        }


        /// <summary>
        /// Gets or sets the amount of time samples needed for one block.
        /// </summary>
        public int NumberOfSamples
        {
            // With all bins a block holds two samples per line, otherwise 2.56 samples per line,
            // e.g. 512 lines give 1024 samples, while 400 lines give 1024 samples too.
            get => bUseAllBins ? numberOfLines * 2 : (int)(numberOfLines * 2.56);
            set
            {
                // The inverse of the getter truncates, so a sample count that is not a multiple of
                // the ratio loses lines, e.g. 1000 samples give 390 lines without all bins.
                // UseAllBins is left unchanged here, unlike the NumberOfLines setter.
                if (this.bUseAllBins)
                    numberOfLines = value / 2;
                else
                    numberOfLines = (int)(value / 2.56);
            }
        }

        /// <summary>
        /// Gets the amount of time samples needed for one snapshot block.
        /// </summary>
        public int NumberOfSamplesSnapshots => (int)(numberOfLinesSnapshots * 2.56);

        /// <summary>
        /// Gets or sets if all bins are used, adapting the number of lines accordingly.
        /// </summary>
        public bool UseAllBins
        {
            get => bUseAllBins;
            set
            {
                // Without this early return, setting the same value twice would rescale the number
                // of lines twice.
                if (value == bUseAllBins)
                    return;
                // The factor 1.28 is 2.56 / 2, so the sample count stays roughly the same when
                // switching, e.g. 400 lines become 512 and 512 lines become 400. Casting to int
                // truncates, so repeated toggling can drift downwards.
                if (value)
                    numberOfLines = (int)(numberOfLines * 1.28);
                else
                    numberOfLines = (int)(numberOfLines / 1.28);
                // The flag is stored after rescaling because the branch above depends on the old
                // value.
                this.bUseAllBins = value;
            }
        }

        public double OverlapPercentage
        {
            get => overlapPercentage;
            set => overlapPercentage = value;
        }

        public double MultiplicationFactor
        {
            get => multiplicationFactor;
            set => multiplicationFactor = value;
        }

        public bool RemoveLinearTrend
        {
            get => removeLinearTrend;
            set => removeLinearTrend = value;
        }

        public bool SuppressDC
        {
            get => suppressDC;
            set => suppressDC = value;
        }

        public InspectraWindow WindowType
        {
            get => windowType;
            set => windowType = value;
        }

        public InspectraSpectrumMethod SpectrumMethod
        {
            get => spectrumMethod;
            set => spectrumMethod = value;
        }

        public bool Normalized
        {
            get => normalized;
            set => normalized = value;
        }

        public InspectraAveragingType AveragingType
        {
            get => averagingType;
            set => averagingType = value;
        }

        public int NumberOfAverages
        {
            get => numberOfAverages;
            set => numberOfAverages = value;
        }

        /// <summary>
        /// Without averaging one block is used, whatever NumberOfAverages holds.
        /// </summary>
        public int NumberOfAveragesToUse => AveragingType == InspectraAveragingType.None ? 1 : NumberOfAverages;

        public int ExpressionTimebase
        {
            get => expressionTimebase;
            set => expressionTimebase = value;
        }

        /// <summary>
        /// The order settings below are stored in the owned OrderCalculationProperties instance and
        /// are not duplicated in this class.
        /// </summary>
        public bool OrderEnable
        {
            get => orderCalculationProperties.OrderEnable;
            set => orderCalculationProperties.OrderEnable = value;
        }

        public double OrderResolution
        {
            get => orderCalculationProperties.OrderResolution;
            set => orderCalculationProperties.OrderResolution = value;
        }

        public double OrderSamplesPerRevolution
        {
            get => orderCalculationProperties.OrderSamplesPerRevolution;
            set => orderCalculationProperties.OrderSamplesPerRevolution = value;
        }

        public int OrderPulsesPerRevolution
        {
            get => orderCalculationProperties.OrderPulsesPerRevolution;
            set => orderCalculationProperties.OrderPulsesPerRevolution = value;
        }

        public InspectraUnit LengthSignalUnit
        {
            get => lengthSignalUnit;
            set => lengthSignalUnit = value;
        }

        /// <summary>
        /// Defines the start length of measurements that express the orders as function of length- instead of time-variables.
        /// </summary>
        public double StartLength
        {
            get => orderCalculationProperties.StartLength;
            set => orderCalculationProperties.StartLength = value;
        }

        /// <summary>
        /// Defines the mode in which orders ca be set.
        /// </summary>
        public InspectraOrderMode OrderMode
        {
            get => orderCalculationProperties.OrderMode;
            set => orderCalculationProperties.OrderMode = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies all properties to another calculationsproperties
        /// </summary>
        /// <param name="scp">The calc props to copy these properties to</param>
        public virtual void CopyEverythingTo(SpectrumCalculationProperties scp)
        {
            scp.sensorType = this.sensorType;
            // Units and band functions are cloned so the copy does not share mutable objects with
            // the source; order properties are copied into the target's existing instance.
            scp.sensorUnit = this.sensorUnit.Clone();
            scp.spectrumType = this.spectrumType;
            scp.spectrumUnit = this.spectrumUnit.Clone();
            scp.multiplicationFactor = this.multiplicationFactor;

            scp.numberOfLines = this.numberOfLines;
            scp.numberOfLinesSnapshots = this.numberOfLinesSnapshots;
            scp.overlapPercentage = this.overlapPercentage;
            scp.removeLinearTrend = this.removeLinearTrend;
            scp.suppressDC = this.suppressDC;
            scp.windowType = this.windowType;
            scp.spectrumMethod = this.spectrumMethod;
            scp.averagingType = this.averagingType;
            scp.numberOfAverages = this.numberOfAverages;
            scp.normalized = this.normalized;
            scp.rmsMethod = this.rmsMethod;
            scp.evaluationAveragingType = this.evaluationAveragingType;
            scp.expressionTimebase = this.expressionTimebase;
            scp.averageSignals = this.averageSignals;
            scp.speedType = this.speedType;
            scp.speedSignalUnit = this.speedSignalUnit;
            // bUseAllBins is copied as a field so that numberOfLines is not rescaled by the
            // UseAllBins setter.
            scp.bUseAllBins = this.bUseAllBins;
            scp.lengthSignalUnit = this.lengthSignalUnit;
            scp.bandFunctions = this.bandFunctions.Clone() as SpectrumBandFunctionList;
            orderCalculationProperties.CopyEverythingTo(scp.orderCalculationProperties);

        }

        /// <summary>
        /// Creates a new SpectrumCalculationProperties, containing the same
        /// attributes as the called SpectrumCalculationProperties.
        /// </summary>
        /// <returns>A clone of the SpectrumCalculationProperties.</returns>
        public virtual SpectrumCalculationProperties Clone()
        {
            // The constructor argument only sets defaults; CopyEverythingTo then overwrites every
            // field.
            SpectrumCalculationProperties scp = new SpectrumCalculationProperties(bUseAllBins);
            CopyEverythingTo(scp);
            return scp;
        }

        /// <summary>Gets the string representation of the unit of the frequency axis.</summary>
        /// <param name="bNoSwitchToDefaultUnit">Is specking needed if the SpeedSignalUnit is Unit of Order signal.</param>
        /// <returns>The string representation of the unit of the frequency axis.</returns>
        /// <remarks>The frequency axis can be defined by user interface settings that are defined via enumeration types. 
        /// This method allows to get the string representation of the frequency axis unit by taking into account Unitless 
        /// value and bin resolution based on real speed value settings.</remarks>
        public string GetFrequencyAxisUnit(bool bNoSwitchToDefaultUnit)
        {
            bool dummy1;
            bool dummy2;
            bool dummy3;
            // An empty order signal unit string is passed, so when SpeedSignalUnit is
            // UnitOfOrderSignal the parse fails and the result depends only on
            // bNoSwitchToDefaultUnit.
            return GetFrequencyAxisUnit(string.Empty, bNoSwitchToDefaultUnit, out dummy1, out dummy2, out dummy3);
        }

        /// <summary>Gets the string representation of the unit of the frequency axis.</summary>
        /// <param name="unitStringOfOrderSignal">The string representation of the unit of the corresponding order signal</param>
        /// <param name="bNoSwitchToDefaultUnit">Is specking needed if the SpeedSignalUnit is Unit of Order signal.</param>
        /// <param name="bUnitNotParsable">Indicates if the unit of the corresponding order signal is not parsable to an inspectra unit</param>
        /// <param name="bInvalidUnit">Indicates if the unit of the corresponding order signal is impossible to handle in conjunction with the settings in the qualeliaAnalyzer-Inspectra settings.</param>
        /// <param name="bOk">Indicates if in all cases this method could gain a plausible unit that could be represented in the corresponding spectrum.</param>
        /// <remarks>The frequency axis can be defined by user interface settings that are defined via enumeration types. 
        /// This method allows to get the string representation of the frequency axis unit by taking into account Unitless 
        /// value and bin resolution based on real speed value settings.</remarks>
        public string GetFrequencyAxisUnit(string unitStringOfOrderSignal, bool bNoSwitchToDefaultUnit, out bool bUnitNotParsable, out bool bInvalidUnit, out bool bOk)
        {
            bUnitNotParsable = false;
            bInvalidUnit = false;
            bOk = true;
            // Without order tracking the axis is always in hertz and all flags keep their success
            // values.
            if (!(orderCalculationProperties.OrderEnable))
                return Resources.Hz;

            InspectraUnit unit = this.SpeedSignalUnit;
            if (SpeedSignalUnit == InspectraUnit.UnitOfOrderSignal)
            {
                // When the speed unit must come from the order signal, the string has to parse to
                // a unit valid for the current speed type; an unparsable string resets unit so the
                // fallback below handles it.
                if (TryParseUnit(unitStringOfOrderSignal, true, out unit) == false)
                {
                    unit = InspectraUnit.UnitOfOrderSignal;
                    bUnitNotParsable = true;
                    bInvalidUnit = true;
                    bOk = false;
                }
                else if (IsValidRealSpeedUnit(unit, this.speedType) == false)
                {
                    // A parsed but invalid unit is reset so the fallback below handles it.
                    unit = InspectraUnit.UnitOfOrderSignal;
                    bUnitNotParsable = false;
                    bInvalidUnit = true;
                    bOk = false;
                }
            }
            else if (string.IsNullOrEmpty(unitStringOfOrderSignal) == false)
            {
                InspectraUnit xmlUnit;
                if (TryParseUnit(unitStringOfOrderSignal, true, out xmlUnit) == false)
                {
                    bUnitNotParsable = true;
                    bInvalidUnit = true;
                }
                else if (IsValidRealSpeedUnit(xmlUnit, this.speedType) == false)
                {
                    bUnitNotParsable = false;
                    bInvalidUnit = true;
                }
            }

            if (unit == InspectraUnit.UnitOfOrderSignal)
            {
                // Callers that must not fall back get an empty string and bOk false instead of a
                // default unit.
                if (bNoSwitchToDefaultUnit)
                {
                    bOk = false;
                    return string.Empty;
                }
                else
                {
                    bOk = true;
                    unit = GetDefaultRealSpeedUnit(this.SpeedType);
                }
            }

            // The frequency axis is expressed with the speed input mode, e.g. mmPerSec gives the
            // reciprocal of mm.
            return GetLengthFrequencyUnit(unit, string.Empty, InspectraInputMode.Speed);
        }

        /// <summary>Gets the corresponding inspectraunit out of the AdvanceSignalUnit string</summary>
        /// <param name="advanceSignalUnit">String that represents the unit according to which the orders or frequency axis must be expressed.</param>
        /// <param name="inputMode">Indicates if ADVANCE speed or length signal is used.</param>
        /// <param name="parsedAdvanceUnit">The parsed AdvanceSignalUnit. This value can have a value because the function does not depend on Unitless or UnitOfOrderSignal value.</param>
        /// <returns>Indicates if the target unit could be found.</returns>
        public static bool ParseAdvanceSignalUnit(string advanceSignalUnit, InspectraInputMode inputMode, out InspectraUnit parsedAdvanceUnit)
        {
            // Custom doubles as the "not found" marker, so the return value is true only when one
            // of the checked units was parsed.
            parsedAdvanceUnit = InspectraUnit.Custom;

            if (inputMode == InspectraInputMode.NotSpecified || advanceSignalUnit == null)
                return false;

            InspectraUnit advanceUnit;
            if (GetUnit(advanceSignalUnit, out advanceUnit))
            {
                if (inputMode == InspectraInputMode.Speed)
                {
                    // Speed units are validated as for analog speed, regardless of the instance
                    // speed type.
                    if (IsValidRealSpeedUnit(advanceUnit, InspectraSpeedType.SpeedAnalog))
                    {
                        parsedAdvanceUnit = advanceUnit;
                    }
                }
                else if (inputMode == InspectraInputMode.Length)
                {
                    if (IsValidRealLengthUnit(advanceUnit))
                    {
                        parsedAdvanceUnit = advanceUnit;
                    }
                }
            }

            return (parsedAdvanceUnit != InspectraUnit.Custom);
        }

        /// <summary>
        /// Gets the length-frequency unit as a function of the order unit. 
        /// If the order unit is the unit of the order signal, the non-empty and
        /// non-null AdvanceSignalUnit is taken for calculating its reciproce.
        /// </summary>
        /// <param name="advanceUnit">The reconstituted AdvanceSignalUnit</param>
        /// <param name="advanceSignalUnit">The AdvanceSignalUnit that is not directly linked to an inspectra unit.</param>
        /// <param name="inputMode">Indicates if ADVANCE speed or length signal is used.</param>
        /// <returns>The length-frequency unit as a function of the order unit</returns>
        /// <remarks>This function does not depend of Unitless or UnitOfOrderSignal value.</remarks>
        public static string GetLengthFrequencyUnit(InspectraUnit advanceUnit, string advanceSignalUnit, InspectraInputMode inputMode)
        {
            if (inputMode == InspectraInputMode.NotSpecified)
                return string.Empty;

            // Placeholder units are replaced by the parsed advance unit when possible; an empty
            // speed string falls back to hertz.
            if ((advanceUnit == InspectraUnit.UnitOfOrderSignal && inputMode == InspectraInputMode.Speed) ||
                (advanceUnit == InspectraUnit.UnitOfLengthSignal && inputMode == InspectraInputMode.Length))
            {
                InspectraUnit parsedAdvanceUnit;
                if (ParseAdvanceSignalUnit(advanceSignalUnit, inputMode, out parsedAdvanceUnit))
                {
                    advanceUnit = parsedAdvanceUnit;
                }
                else if (string.IsNullOrEmpty(advanceSignalUnit) && inputMode == InspectraInputMode.Speed)
                {
                    advanceUnit = InspectraUnit.hz;
                }
            }

            // This string is not used in this method.
            string advanceUnitString = ToStringOfUnit(advanceUnit);
            const string orderUnitUnitlessString = "Order";

            if (advanceUnit == InspectraUnit.UnitOfOrderSignal || advanceUnit == InspectraUnit.UnitOfLengthSignal)
            {
                if (inputMode == InspectraInputMode.Speed && advanceUnit == InspectraUnit.UnitOfOrderSignal)
                {
                    // An unparsable speed unit string is shown as a reciprocal of that unit times
                    // seconds, e.g. "1/(x * s)" for string x.
                    if (!string.IsNullOrEmpty(advanceSignalUnit))
                        return "1/" + "(" + advanceSignalUnit + " * " + Resources.SecondAbbreviation + ")";
                }
                else if (inputMode == InspectraInputMode.Length && advanceUnit == InspectraUnit.UnitOfLengthSignal )
                {
                    if (!string.IsNullOrEmpty(advanceSignalUnit))
                        return "1/" + advanceSignalUnit;
                }
            }
            else
            {
                if (inputMode == InspectraInputMode.Speed)
                {
                    // Velocity units map to the reciprocal of the matching length, since orders
                    // then count per distance travelled.
                    if (advanceUnit == InspectraUnit.inPerSec)
                        return "1/" + ToStringOfUnit(InspectraUnit.inch);
                    else if (advanceUnit == InspectraUnit.milsPerSec)
                        return "1/" + ToStringOfUnit(InspectraUnit.mils);
                    else if (advanceUnit == InspectraUnit.micrometerPerSec)
                        return "1/" + ToStringOfUnit(InspectraUnit.micrometer);
                    else if (advanceUnit == InspectraUnit.mmPerSec)
                        return "1/" + ToStringOfUnit(InspectraUnit.mm);
                    else if (advanceUnit == InspectraUnit.mPerSec)
                        return "1/" + ToStringOfUnit(InspectraUnit.m);
                    else if (advanceUnit == InspectraUnit.hz) {/*Do nothing*/}
                    else
                        return orderUnitUnitlessString;
                }
                else if (inputMode == InspectraInputMode.Length)
                {
                    // A parsed length unit reaches this branch, but only the raw string is used;
                    // with an empty string the order label is returned.
                    if (!string.IsNullOrEmpty(advanceSignalUnit))
                        return "1/" + advanceSignalUnit;
                    return orderUnitUnitlessString;
                }
            }

            return orderUnitUnitlessString;
        }

        /// <summary>
        /// Gets the length unit as a function of the order unit.
        /// If the order unit is the unit of the order signal, the non-empty and
        /// non-null AdvanceSignalUnit is taken.
        /// </summary>
        /// <param name="advanceUnit">The reconstituted AdvanceSignalUnit</param>
        /// <param name="advanceSignalUnit">The AdvanceSignalUnit that is not directly linked to an inspectra unit.</param>
        /// <param name="inputMode">Indicates if ADVANCE speed or length signal is used.</param>
        /// <returns>The length unit as a function of the order unit</returns>
        /// <remarks>This function does not depend of Unitless or UnitOfOrderSignal value.</remarks>
        public static string GetLengthUnit(InspectraUnit advanceUnit, string advanceSignalUnit, InspectraInputMode inputMode)
        {
            if (inputMode == InspectraInputMode.NotSpecified)
                return string.Empty;

            if ((advanceUnit == InspectraUnit.UnitOfOrderSignal && inputMode == InspectraInputMode.Speed) ||
                (advanceUnit == InspectraUnit.UnitOfLengthSignal && inputMode == InspectraInputMode.Length))
            {
                InspectraUnit parsedAdvanceUnit;
                if (ParseAdvanceSignalUnit(advanceSignalUnit, inputMode, out parsedAdvanceUnit))
                {
                    advanceUnit = parsedAdvanceUnit;
                }
                else if (string.IsNullOrEmpty(advanceSignalUnit) && inputMode == InspectraInputMode.Speed)
                {
                    advanceUnit = InspectraUnit.hz;
                }
            }

            string advanceUnitString = ToStringOfUnit(advanceUnit);


            if (advanceUnit == InspectraUnit.UnitOfOrderSignal || advanceUnit == InspectraUnit.UnitOfLengthSignal)
            {
                if (inputMode == InspectraInputMode.Speed && advanceUnit == InspectraUnit.UnitOfOrderSignal)
                {
                    if (!string.IsNullOrEmpty(advanceSignalUnit))
                        return advanceSignalUnit + " * " + Resources.SecondAbbreviation;
                    // With no order signal unit the length axis is in seconds.
                    return Resources.SecondAbbreviation;
                }
                else if (inputMode == InspectraInputMode.Length && advanceUnit == InspectraUnit.UnitOfLengthSignal )
                {
                    // This can return null or an empty string when advanceSignalUnit is.
                    return advanceSignalUnit;
                }
            }
            else
            {
                if (inputMode == InspectraInputMode.Speed)
                {
                    if (advanceUnit == InspectraUnit.inPerSec)
                        return ToStringOfUnit(InspectraUnit.inch);
                    else if (advanceUnit == InspectraUnit.milsPerSec)
                        return ToStringOfUnit(InspectraUnit.mils);
                    else if (advanceUnit == InspectraUnit.micrometerPerSec)
                        return ToStringOfUnit(InspectraUnit.micrometer);
                    else if (advanceUnit == InspectraUnit.mmPerSec)
                        return ToStringOfUnit(InspectraUnit.mm);
                    else if (advanceUnit == InspectraUnit.mPerSec)
                        return ToStringOfUnit(InspectraUnit.m);
                    else if (advanceUnit == InspectraUnit.hz || advanceUnit == InspectraUnit.rpm)
                        return "rev";
                }
                else if (inputMode == InspectraInputMode.Length)
                {
                    return advanceUnitString;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts an InspectraUnit type to the correct string, based on the 
        /// Description-attribute of the type.
        /// </summary>
        /// <param name="unit">An InspectraUnit.</param>
        /// <returns>The string-description corresponding to the unit type.</returns>
        public static string ToStringOfUnit(InspectraUnit unit)
        {
            return EnumUtilityShared.GetStringByEnum(unit);
        }

        /// <summary>
        /// Tests if the unit dependends on the input signal
        /// </summary>
        /// <param name="unit">The unit to test</param>
        /// <returns>true if the unit is a UnitOfInputSignal Unit</returns>
        public static bool UnitDependsOnInputSignal(InspectraUnit unit)
        {
            // Both plain and squared input-signal units count, so power spectra are recognised
            // too.
            return unit == InspectraUnit.UnitOfInputSignalPerSec2
                || unit == InspectraUnit.UnitOfInputSignalPerSec
                || unit == InspectraUnit.UnitOfInputSignal
                || unit == InspectraUnit.UnitOfInputSignalSec
                || unit == InspectraUnit.UnitOfInputSignalSec2
                || unit == InspectraUnit.UnitOfInputSignalPerSec2Squared
                || unit == InspectraUnit.UnitOfInputSignalPerSecSquared
                || unit == InspectraUnit.UnitOfInputSignalSquared
                || unit == InspectraUnit.UnitOfInputSignalSecSquared
                || unit == InspectraUnit.UnitOfInputSignalSec2Squared
                ;
        }

        /// <summary>
        /// Gets the allowed units for the spectrum unit, taking into account
        /// the selected sensor unit, number of integrations or differentiations.
        /// This also takes into account if the spectrumMethod is Power or not.
        /// </summary>
        /// <param name="sensorUnit">The sensor unit, used to get the unit
        /// spectrum unit values from.</param>
        /// <param name="sensorType">The type of the sensor.</param>
        /// <param name="spectrumType">The type of the spectrum. Decide the 
        /// number of differentiations and integrations for the unit.</param>		
        /// <param name="spectrumMethod">The calculation method for the
        /// spectrum.</param>
        /// <returns>Inspectra units in Power, Magnitude depending on the 
        /// method and sensorUnit and spectrumType differences.</returns>
        public static List<InspectraUnit> GetAllowedSpectrumUnitEnumValues(
            InspectraUnit sensorUnit,
            InspectraSensorType sensorType,
            InspectraSpectrumType spectrumType,
            InspectraSpectrumMethod spectrumMethod)
        {
            return GetAllowedSpectrumUnitEnumValues(
                new EnumOrString<InspectraUnit>(sensorUnit),
                sensorType,
                spectrumType,
                spectrumMethod);
        }

        /// <summary>
        /// Gets the allowed units for the spectrum unit, taking into account
        /// the selected sensor unit, number of integrations or differentiations.
        /// This also takes into account if the spectrumMethod is Power or not.
        /// </summary>
        /// <param name="sensorUnit">The sensor unit, used to get the unit
        /// spectrum unit values from.</param>
        /// <param name="sensorType">The type of the sensor.</param>
        /// <param name="spectrumType">The type of the spectrum. Decide the 
        /// number of differentiations and integrations for the unit.</param>		
        /// <param name="spectrumMethod">The calculation method for the
        /// spectrum.</param>
        /// <returns>Inspectra units in either Power or Magnitude depending on the 
        /// method and sensorUnit and spectrumType differences.</returns>
        public static List<InspectraUnit> GetAllowedSpectrumUnitEnumValues(
            EnumOrString<InspectraUnit> sensorUnit,
            InspectraSensorType sensorType,
            InspectraSpectrumType spectrumType,
            InspectraSpectrumMethod spectrumMethod)
        {
            List<InspectraUnit> returnValue = new List<InspectraUnit>();

            // The level difference is computed before the string check but is only needed for enum
            // units.
            int differenceDiffOrInt = GetNumberOfTimesToIntegrateOrDifferentiate(spectrumType, sensorType);
            // A sensor unit given as free text has no known group, so no spectrum unit is offered.
            if (sensorUnit.IsStringValue)
                return returnValue;
            returnValue = GetUnitWithIntOrDiffDifference(sensorUnit.EnumValue, differenceDiffOrInt);

            if (spectrumMethod == InspectraSpectrumMethod.Power)
            {
                // In power mode every allowed unit is replaced in place by its squared
                // counterpart.
                for (int i = 0; i < returnValue.Count; i++)
                {
                    returnValue[i] = GetPowerBelongingUnit(returnValue[i]);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Get the list of allowed spectrum types.
        /// </summary>
        /// <param name="sensorType">The sensor type for which the list
        /// of allowed spectrum types need to be given.</param>
        /// <returns>A list of allowed spectrum types for the given SensorType.
        /// </returns>
        public static List<object> GetAllowedSpectrumTypeEnumValues(InspectraUnit sensorUnit, InspectraSensorType sensorType)
        {
            return GetAllowedSpectrumTypeEnumValues(
                new EnumOrString<InspectraUnit>(sensorUnit),
                sensorType);
        }

        /// <summary>
        /// Get the list of allowed spectrum types.
        /// </summary>
        /// <param name="sensorUnit">The sensor unit, used to get the unit
        /// spectrum type values from.</param>
        /// <param name="sensorType">The sensor type for which the list
        /// of allowed spectrum types need to be given.</param>
        /// <returns>A list of allowed spectrum types for the given SensorType.
        /// </returns>
        public static List<object> GetAllowedSpectrumTypeEnumValues(
            EnumOrString<InspectraUnit> sensorUnit, InspectraSensorType sensorType)
        {
            List<object> returnValue = new List<object>();

            // For unspecified or other sensors, only the integration or differentiation steps that
            // land on an existing unit level are offered; a free-text sensor unit gets all of them
            // because it cannot be checked.
            if (sensorType == InspectraSensorType.NotSpecified || sensorType == InspectraSensorType.Other)
            {                
                returnValue.Add(InspectraSpectrumType.NoIntegration);

                if (sensorUnit.IsStringValue || GetUnitWithIntOrDiffDifference(sensorUnit.EnumValue, -1).Count > 0)
                    returnValue.Add(InspectraSpectrumType.SingleDifferentiation);

                if (sensorUnit.IsStringValue || GetUnitWithIntOrDiffDifference(sensorUnit.EnumValue, -2).Count > 0)
                    returnValue.Add(InspectraSpectrumType.DoubleDifferentiation);

                if (sensorUnit.IsStringValue || GetUnitWithIntOrDiffDifference(sensorUnit.EnumValue, 1).Count > 0)
                    returnValue.Add(InspectraSpectrumType.SingleIntegration);

                if (sensorUnit.IsStringValue || GetUnitWithIntOrDiffDifference(sensorUnit.EnumValue, 2).Count > 0)
                    returnValue.Add(InspectraSpectrumType.DoubleIntegration);
            }
            else
            {
                // Physical sensor types offer the three physical spectrum types; the unit
                // conversion is derived from the pair later.
                returnValue.Add(InspectraSpectrumType.Displacement);
                returnValue.Add(InspectraSpectrumType.Velocity);
                returnValue.Add(InspectraSpectrumType.Acceleration);
            }
            
            return returnValue;
        }

        /// <summary>
        /// Gets the allowed units for the sensor unit, taking into account
        /// the sensor type and the number of integrations or differentiations.
        /// </summary>
        /// <param name="sensorType">The type of the sensor.</param>
        /// <param name="spectrumType">The type of the spectrum. Decide the 
        /// number of differentiations and integrations for the unit.</param>		
        /// <returns>The allowed sensor units.</returns>
        public static List<InspectraUnit> GetAllowedSensorUnitEnumValues(InspectraSensorType sensorType, InspectraSpectrumType spectrumType)
        {
            List<InspectraUnit> returnValue = new List<InspectraUnit>();

            int differenceDiffOrInt = GetNumberOfTimesToIntegrateOrDifferentiate(spectrumType, sensorType);
            // With no sensor type, a unit family is offered only if the requested step keeps it
            // inside the displacement levels, e.g. acceleration units for 0 to 2 integrations.
            if (sensorType == InspectraSensorType.Acceleration ||
                (sensorType == InspectraSensorType.NotSpecified && (differenceDiffOrInt >= 0 && differenceDiffOrInt <= 2)))
            {
                returnValue.Add(InspectraUnit.micrometerPerSec2);
                returnValue.Add(InspectraUnit.mmPerSec2);
                returnValue.Add(InspectraUnit.meterPerSec2);
                returnValue.Add(InspectraUnit.inchPerSec2);
                returnValue.Add(InspectraUnit.milsPerSec2);
                returnValue.Add(InspectraUnit.g);
            }
            if (sensorType == InspectraSensorType.Velocity ||
                (sensorType == InspectraSensorType.NotSpecified && (differenceDiffOrInt >= -1 && differenceDiffOrInt <= 1)))
            {
                returnValue.Add(InspectraUnit.micrometerPerSec);
                returnValue.Add(InspectraUnit.mmPerSec);
                returnValue.Add(InspectraUnit.mPerSec);
                returnValue.Add(InspectraUnit.inPerSec);
                returnValue.Add(InspectraUnit.milsPerSec);
            }
            if (sensorType == InspectraSensorType.Displacement || 
                sensorType == InspectraSensorType.NotSpecified)
            {
                returnValue.Add(InspectraUnit.micrometer);
                returnValue.Add(InspectraUnit.mm);
                returnValue.Add(InspectraUnit.m);
                returnValue.Add(InspectraUnit.inch);
                returnValue.Add(InspectraUnit.mils);
            }
            // Pascal has a single level, so it is offered only when no integration or
            // differentiation is requested.
            if (sensorType == InspectraSensorType.Other || sensorType == InspectraSensorType.NotSpecified)
            {
                if (differenceDiffOrInt == 0)
                    returnValue.Add(InspectraUnit.pa);
            }

            // UnitOfInputSignal is always allowed, whatever the types.
            returnValue.Add(InspectraUnit.UnitOfInputSignal);

            return returnValue;
        }

        /// <summary>
        /// Gets the number of integrations or differentiations on the spectrum type
        /// and sensor type.
        /// </summary>
        /// <returns>A (negative) number, indicating the number of integrations
        /// or derivations neccesary to go from the sensor to the spectum.</returns>
        public int GetNumberOfTimesToIntegrateOrDifferentiate()
        {
            return GetNumberOfTimesToIntegrateOrDifferentiate(this.SpectrumType, this.SensorType);
        }

        /// <summary>
        /// Gets the number of integrations or differentiations on the spectrum type
        /// and sensor type.
        /// </summary>
        /// <param name="spectrumType">The spectrum type.</param>
        /// <param name="sensorType">The sensor type.</param>
        /// <returns>A (negative) number, indicating the number of integrations
        /// or derivations neccesary to go from the sensor to the spectum.</returns>
        public static int GetNumberOfTimesToIntegrateOrDifferentiate(InspectraSpectrumType spectrumType, InspectraSensorType sensorType)
        {
            // Positive results mean integration and negative ones differentiation, e.g. a velocity
            // sensor with an acceleration spectrum gives -1.
            if (spectrumType == InspectraSpectrumType.Acceleration)
            {
                if (sensorType == InspectraSensorType.Acceleration)
                    return 0;
                else if (sensorType == InspectraSensorType.Velocity)
                    return -1;
                else if (sensorType == InspectraSensorType.Displacement)
                    return -2;
            }
            else if (spectrumType == InspectraSpectrumType.Velocity)
            {
                if (sensorType == InspectraSensorType.Acceleration)
                    return 1;
                else if (sensorType == InspectraSensorType.Velocity)
                    return 0;
                else if (sensorType == InspectraSensorType.Displacement)
                    return -1;
            }
            else if (spectrumType == InspectraSpectrumType.Displacement)
            {
                // Any sensor type other than acceleration or velocity is treated as displacement
                // here.
                if (sensorType == InspectraSensorType.Acceleration)
                    return 2;
                else if (sensorType == InspectraSensorType.Velocity)
                    return 1;
                else
                    return 0;
            }
            else if (spectrumType == InspectraSpectrumType.SingleDifferentiation)
            {
                return -1;
            }
            else if (spectrumType == InspectraSpectrumType.DoubleDifferentiation)
            {
                return -2;
            }
            else if (spectrumType == InspectraSpectrumType.SingleIntegration)
            {
                return 1;
            }
            else if (spectrumType == InspectraSpectrumType.DoubleIntegration)
            {
                return 2;
            }
            // Combinations not listed, including NoIntegration, need no conversion.
            return 0;
        }

        #region Units

        /// <summary>
        /// Calculates the multiplication factor between two units, if this is possible.
        /// </summary>
        /// <param name="input">The original unit.</param>
        /// <param name="output">The new unit.</param>
        /// <param name="ok">If there were any exceptions.</param>
        /// <returns>The multiplicationfactor between original and new.</returns>
        public static double CalculateMultiplicationFactor(InspectraUnit input, InspectraUnit output, out bool ok)
        {
            // Power units are reduced to their plain form first, so the factor is the same for mm
            // and mm².
            input = ConvertToNonPowerUnit(input);
            output = ConvertToNonPowerUnit(output);
            UnitGroup originalUnitGroup = GetUnitGroup(input);
            UnitGroup newUnitGroup = GetUnitGroup(output);

            // Units outside any group give 1 with ok false, while units in different groups give
            // -1 with ok false; callers must check ok.
            if (originalUnitGroup == null || newUnitGroup == null)
            {
                ok = false;
                return 1;
            }


            // output is already non-power here, so this conversion changes nothing.
            InspectraUnit normalisedOutput = ConvertToNonPowerUnit(output);
            if (originalUnitGroup != newUnitGroup)
            {
                ok = false;
                return -1;
            }
            ok = true;
            return originalUnitGroup.GetMultiplicationFactor(input, normalisedOutput);
        }

        /// <summary>
        /// Attribute method to know if the unit used, is a power unit
        /// </summary>
        /// <param name="unit">The unit to know if it is a power unit or not.</param>
        /// <returns>True if it is a power unit, else false.</returns>
        public static bool IsPowerUnit(InspectraUnit unit)
        {
            UnitGroup result;
            // Any unit not registered in the dictionary counts as a power unit, including hertz or
            // Custom.
            return !equivalentUnitsDict.TryGetValue(unit, out result);
        }

        /// <summary>
        /// Get the unit corresponding to the string-description of that unit.
        /// </summary>
        /// <param name="stringValue">A string-description for an InspectraUnit.</param>
        /// <param name="result">An InspectraUnit.</param>
        /// <returns>True if the string was found to be a string corresponding
        /// to the string-description of that unit.</returns>
        public static bool GetUnit(string stringValue, out InspectraUnit result)
        {
            return GetUnit(stringValue, false, out result);
        }

        /// <summary>
        /// Get the unit corresponding to the string-description of that unit.
        /// </summary>
        /// <param name="stringValue">A string-description for an InspectraUnit.</param>
        /// <param name="bAllowSmallDifferences">Only white space is not taken into account</param>
        /// <param name="result">An InspectraUnit.</param>
        /// <returns>True if the string was found to be a string corresponding
        /// to the string-description of that unit.</returns>
        public static bool GetUnit(string stringValue, bool bAllowSmallDifferences, out InspectraUnit result)
        {
            // Only the tolerant comparison uses the normalised value; the exact match compares the
            // raw string. stringValue must not be null.
            string dedicatedValue = stringValue.Replace(" ", "");
            dedicatedValue = dedicatedValue.ToLowerInvariant();
            // g is the default result on failure, so callers must rely on the return value and not
            // on result.
            result = InspectraUnit.g;

            // The first enum field whose description matches wins, so duplicate descriptions
            // resolve to the earlier field.
            foreach (FieldInfo fi in typeof(InspectraUnit).GetFields())
            {

                // Get all InspectraUnits and return a match.
                DescriptionAttribute nma = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
                if (nma != null)
                {
                    string unitStringDescription = EnumUtilityShared.GetStringById(nma.Description);
                    bool bNames = (stringValue == unitStringDescription);
                    if (!bNames && bAllowSmallDifferences)
                    {
                        string dedicatedString = unitStringDescription.Replace(" ", "");
                        dedicatedString = dedicatedString.ToLowerInvariant();
                        bNames = (dedicatedValue == dedicatedString);
                    }
                    if (bNames)
                    {
                        result = (InspectraUnit)fi.GetValue(typeof(InspectraUnit));
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Indicated if conversion to and from the non-power units is possible,
        /// returns the power unit.
        /// </summary>
        /// <param name="unit">Unit to check if conversion is possible.</param>
        /// <returns>The power unit corresponding to the original unit.</returns>
        public static InspectraUnit GetPowerBelongingUnit(InspectraUnit unit)
        {
            // Most entries map both ways between a plain unit and its squared form; any unit not
            // listed returns Custom.
            switch (unit)
            {
                case InspectraUnit.g:						return InspectraUnit.gSquared;
                case InspectraUnit.gSquared:				return InspectraUnit.g;
                case InspectraUnit.inch:					return InspectraUnit.inchSquared;
                case InspectraUnit.inchPerSec2:				return InspectraUnit.inchPerSec2Squared;
                case InspectraUnit.inchPerSec2Squared:		return InspectraUnit.inchPerSec2;
                case InspectraUnit.inchSec:					return InspectraUnit.inchSecSquared;
                case InspectraUnit.inchSec2:				return InspectraUnit.inchSec2Squared;
                case InspectraUnit.inchSec2Squared:			return InspectraUnit.inchSec2;
                case InspectraUnit.inchSecSquared:			return InspectraUnit.inchSec;
                case InspectraUnit.inchSquared:				return InspectraUnit.inch;
                case InspectraUnit.inPerSec:				return InspectraUnit.inPerSecSquared;
                case InspectraUnit.inPerSecSquared:			return InspectraUnit.inPerSec;
                case InspectraUnit.UnitOfInputSignalPerSec:	return InspectraUnit.UnitOfInputSignalPerSecSquared;
                case InspectraUnit.UnitOfInputSignalPerSec2: return InspectraUnit.UnitOfInputSignalPerSec2Squared;
                case InspectraUnit.UnitOfInputSignalPerSec2Squared:
                                                        return InspectraUnit.UnitOfInputSignalPerSec2;
                case InspectraUnit.UnitOfInputSignalPerSecSquared:
                                                        return InspectraUnit.UnitOfInputSignalPerSec;
                case InspectraUnit.UnitOfInputSignalSec:	return InspectraUnit.UnitOfInputSignalSecSquared;
                case InspectraUnit.UnitOfInputSignalSec2:	return InspectraUnit.UnitOfInputSignalSec2Squared;
                case InspectraUnit.UnitOfInputSignalSec2Squared:
                                                        return InspectraUnit.UnitOfInputSignalSec2;
                case InspectraUnit.UnitOfInputSignalSecSquared:
                                                        return InspectraUnit.UnitOfInputSignalSec;
                case InspectraUnit.UnitOfInputSignalSquared:return InspectraUnit.UnitOfInputSignal;
                case InspectraUnit.UnitOfInputSignal:		return InspectraUnit.UnitOfInputSignalSquared;
                case InspectraUnit.mils:					return InspectraUnit.milsSquared;
                case InspectraUnit.milsPerSec:				return InspectraUnit.milsPerSecSquared;
                case InspectraUnit.milsPerSec2:				return InspectraUnit.milsPerSec2Squared;
                case InspectraUnit.milsPerSec2Squared:		return InspectraUnit.milsPerSec2;
                case InspectraUnit.milsPerSecSquared:		return InspectraUnit.milsPerSec;
                case InspectraUnit.milsSec:					return InspectraUnit.milsSecSquared;
                case InspectraUnit.milsSec2:				return InspectraUnit.milsSec2Squared;
                case InspectraUnit.milsSec2Squared:			return InspectraUnit.milsSec2;
                case InspectraUnit.milsSecSquared:			return InspectraUnit.milsSec;
                case InspectraUnit.milsSquared:				return InspectraUnit.mils;
                case InspectraUnit.mm:						return InspectraUnit.mmSquared;
                case InspectraUnit.mmPerSec:				return InspectraUnit.mmPerSecSquared;
                case InspectraUnit.mmPerSec2:				return InspectraUnit.mmPerSec2Squared;
                case InspectraUnit.mmSec:					return InspectraUnit.mmSecSquared;
                case InspectraUnit.mmSec2:					return InspectraUnit.mmSec2Squared;
                case InspectraUnit.mmPerSec2Squared:		return InspectraUnit.mmPerSec2;
                case InspectraUnit.mmPerSecSquared:			return InspectraUnit.mmPerSec;
                case InspectraUnit.mmSec2Squared:			return InspectraUnit.mmSec2;
                case InspectraUnit.mmSecSquared:			return InspectraUnit.mmSec;
                case InspectraUnit.mmSquared:				return InspectraUnit.mm;
                case InspectraUnit.micrometer:				return InspectraUnit.micrometerSquared;
                case InspectraUnit.micrometerPerSec:		return InspectraUnit.micrometerPerSecSquared;
                case InspectraUnit.micrometerPerSec2:		return InspectraUnit.micrometerPerSec2Squared;
                case InspectraUnit.micrometerSec:			return InspectraUnit.micrometerSecSquared;
                case InspectraUnit.micrometerSec2:			return InspectraUnit.micrometerSec2Squared;
                case InspectraUnit.micrometerSquared:		return InspectraUnit.micrometer;
                case InspectraUnit.micrometerPerSecSquared:	return InspectraUnit.micrometerPerSec;
                case InspectraUnit.micrometerPerSec2Squared:return InspectraUnit.micrometerPerSec2;
                case InspectraUnit.micrometerSecSquared:	return InspectraUnit.micrometerSec;
                case InspectraUnit.micrometerSec2Squared:	return InspectraUnit.micrometerSec2;
                case InspectraUnit.m:						return InspectraUnit.meterSquared;
                case InspectraUnit.mPerSec:					return InspectraUnit.meterPerSecSquared;
                case InspectraUnit.meterPerSec2:			return InspectraUnit.meterPerSec2Squared;
                case InspectraUnit.meterSec:				return InspectraUnit.meterSecSquared;
                case InspectraUnit.meterSec2:				return InspectraUnit.meterSec2Squared;
                case InspectraUnit.meterSquared:			return InspectraUnit.m;
                case InspectraUnit.meterPerSecSquared:		return InspectraUnit.mPerSec;
                case InspectraUnit.meterPerSec2Squared:		return InspectraUnit.meterPerSec2;
                case InspectraUnit.meterSecSquared:			return InspectraUnit.meterSec;
                case InspectraUnit.meterSec2Squared:		return InspectraUnit.meterSec2;
                case InspectraUnit.pa:						return InspectraUnit.paSquared;
                case InspectraUnit.paSquared:				return InspectraUnit.pa;
            }
            return InspectraUnit.Custom;
        }

        /// <summary>
        /// Gets the corresponding unit that is not a power, when the unit is not already not a power.
        /// If the unit is not a power unit, no conversion is done.
        /// </summary>
        /// <param name="unit">The unit to convert.</param>
        /// <returns>The corresponding unit that is not a power.</returns>
        public static InspectraUnit ConvertToNonPowerUnit(InspectraUnit unit)
        {
            UnitGroup result;
            // Registered units are the non-power ones, so they are returned unchanged and anything
            // else is mapped through the power table.
            if (equivalentUnitsDict.TryGetValue(unit, out result))
                return unit;
            else
                return GetPowerBelongingUnit(unit);
        }

        /// <summary>
        /// Gets the corresponding unit that has the same unit as the current one,
        /// but the location within the UnitGroup depends on the diffOrInt value. 
        /// (Uses the logic of unit circle, so always gives something when the unit is valid).
        /// </summary>
        /// <param name="unit">The current unit.</param>
        /// <param name="diffOrInt">The amount of level difference up or down in the
        /// current group of units.</param>
        /// <param name="output">The new unit found.</param>
        /// <param name="squared">Yes if the new unit needs to a power unit.</param>
        /// <returns>True if the unit is a valid InspectraUnit.</returns>
        public static bool GetUnitAfterDiffOrInt(
            InspectraUnit unit, 
            int diffOrInt, 
            out InspectraUnit output, 
            bool squared)
        {
            if (!GetUnitAfterDiffOrInt(unit, diffOrInt, out output))
                return false;
            // The plain unit is converted first so the squared flag gives a definite result
            // whatever the found unit was.
            if (squared)
                output = GetPowerBelongingUnit(ConvertToNonPowerUnit(output));
            else
                output = ConvertToNonPowerUnit(output);
            return true;
        }

        /// <summary>
        /// Gets the corresponding unit that has the same unit as the current one,
        /// but the location within the UnitGroup depends on the diffOrInt value. 
        /// (Uses the logic of unit circle, so always gives something when the unit is valid).
        /// </summary>
        /// <param name="unit">The current unit.</param>
        /// <param name="diffOrInt">The amount of level difference up or down in the
        /// current group of units.</param>
        /// <param name="output">The new unit found.</param>
        /// <returns>True if the unit is a valid InspectraUnit.</returns>
        public static bool GetUnitAfterDiffOrInt(InspectraUnit unit, int diffOrInt, out InspectraUnit output)
        {
            output = InspectraUnit.g;
            InspectraUnit input = ConvertToNonPowerUnit(unit);
            // A power input is searched on its plain form and squared again at the end.
            bool weRequireAPowerUnit = (input != unit);
            unit = input;

            UnitGroup unitGroup = GetUnitGroup(unit);
            if (unitGroup == null)
            {
                return false;
            }

            MiniUnitGroup miniUnitGroup = unitGroup.GetMiniUnitGroup(unit);

            // The input's own family is tried first, so mm stays in millimetre units when
            // possible.
            bool bFoundUnit = miniUnitGroup.GetUnitAfterDiffOrIntLevel(unit, diffOrInt, out output);
            if (!bFoundUnit)
            {
                // Otherwise the first unit at the target level in any family of the group is
                // taken, e.g. g, which has only level -2.
                double currentLevel = miniUnitGroup.GetIntegrationDifferentiationLevel(unit);
                foreach (MiniUnitGroup mg in unitGroup.MiniUnitGroups)
                {
                    foreach (InspectraUnit u in mg.Units)
                    {
                        if (mg.GetIntegrationDifferentiationLevel(u) == currentLevel + diffOrInt)
                        {
                            output = u;
                            bFoundUnit = true;
                            break;
                        }
                    }
                    if (bFoundUnit)
                        break;
                }
            }
            if (!bFoundUnit)
                return false;

            if (weRequireAPowerUnit)
                output = GetPowerBelongingUnit(output);
            return true;
        }

        /// <summary>
        /// Gets the unit group the unit belongs to.
        /// </summary>
        /// <param name="unit">The current unit.</param>
        /// <returns>The unit group containing the unit.</returns>
        public static UnitGroup GetUnitGroup(InspectraUnit unit)
        {
            // The static constructor has already filled the dictionary, so this check is only a
            // guard.
            if (equivalentUnitsDict == null)
            {
                InitFactors();
            }

            UnitGroup result;
            if (equivalentUnitsDict.TryGetValue(unit, out result))
            {
                return result;
            }
            else if (equivalentUnitsDict.TryGetValue(GetPowerBelongingUnit(unit), out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets all units that have the same unit as the current one,
        /// but the location within the UnitGroup depends on the diffOrInt value.
        /// </summary>
        /// <param name="unit">The current unit.</param>
        /// <param name="diffOrInt">The amount of level difference up or down in the
        /// current group of units.</param>
        /// <returns>A list containing all units that fulfill the description above.</returns>
        public static List<InspectraUnit> GetUnitWithIntOrDiffDifference(InspectraUnit unit, int diffOrInt)
        {
            List<InspectraUnit> result = new List<InspectraUnit>();
            UnitGroup unitGroup;
            // Only plain registered units are handled; a power unit returns an empty list.
            if (!equivalentUnitsDict.TryGetValue(unit, out unitGroup))
                return result;
            // The list holds units from all families at the target level, e.g. g with mm/s² for
            // displacement minus two.
            int currentLevel = unitGroup.GetMiniUnitGroup(unit).GetIntegrationDifferentiationLevel(unit) + diffOrInt;
            foreach (MiniUnitGroup mg in unitGroup.MiniUnitGroups)
            {
                foreach (InspectraUnit u in mg.Units)
                {
                    if (mg.GetIntegrationDifferentiationLevel(u) == currentLevel)
                        result.Add(u);
                }
            }
            return result;
        }

        /// <summary>
        /// Indicates if there is an indication of amount of levels of Differentiation or Integration
        /// belonging to converting from the input to the output unit.
        /// </summary>
        /// <param name="inUnit">The original unit.</param>
        /// <param name="outUnit">The unit to convert to.</param>
        /// <param name="nbDiffOrInt">A number resulting from the inUnit and outUnit. Positive numbers resemble the levels of differentiation and negative numbers resemble the levels of integration.</param>
        /// <returns>True if there is an indication of Differentiation or Integration between the unit values.</returns>
        public static bool ConnectedThroughDiffOrInt(InspectraUnit inUnit, InspectraUnit outUnit, out int nbDiffOrInt)
        {
            nbDiffOrInt = 0;
            inUnit = ConvertToNonPowerUnit(inUnit);
            outUnit = ConvertToNonPowerUnit(outUnit);
            if (equivalentUnitsDict == null)
            {
                InitFactors();
            }
            UnitGroup inGroup = GetUnitGroup(inUnit);
            UnitGroup outGroup = GetUnitGroup(outUnit);
            MiniUnitGroup mgIn = null;
            MiniUnitGroup mgOut = null;

            // Units in different groups or without a group return false with nbDiffOrInt left at
            // 0.
            if (inGroup != outGroup || inGroup == null || outGroup == null)
            {
                return false;
            }
            else
            {
                mgIn = inGroup.GetMiniUnitGroup(inUnit);
                mgOut = outGroup.GetMiniUnitGroup(outUnit);

                int levelIn = mgIn.GetIntegrationDifferentiationLevel(inUnit);
                int levelOut = mgOut.GetIntegrationDifferentiationLevel(outUnit);
                // The result is the output level minus the input level, e.g. mm to mm/s gives -1.
                nbDiffOrInt = levelOut - levelIn;
                return true;
            }
        }

        /// <summary>
        /// Gets all the smallest changes from the SensorUnit to the 
        /// SpectrumUnit in string notation, so this can be used for 
        /// advanced displays.
        /// </summary>
        /// <param name="sensorUnit">The sensor unit as string.</param>
        /// <param name="numberOfDifferentiateOrIntegrate">Number to indicate 
        /// the amount of differentiation and integration needed between 
        /// SensorUnit and SpectrumUnit. Positive value = integration, Negative
        /// value = differentiation, zero = no conversion.</param>
        /// <param name="squareTrue">Is the SpectrumUnit a square unit?</param>
        /// <param name="multiplicationFactor">How much is SpectrumUnit bigger
        /// than the SensorUnit?</param>
        /// <returns>The string which changes the SensorUnit into the SpectrumUnit.</returns>
        public static string SensorUnitToSpectrumUnit(
            string sensorUnit, 
            int numberOfDifferentiateOrIntegrate,
            bool squareTrue,
            double multiplicationFactor)
        {
            if (string.IsNullOrEmpty(sensorUnit))
                return "";

            string result = sensorUnit;
            // The label shows the inverse of the factor, rounded to four decimals; a factor of 1
            // shows no number. A factor of 0 gives an infinite value.
            double actualFactor = 1 / multiplicationFactor;
            string mFactorString = multiplicationFactor == 1 ? "" : Math.Round(actualFactor, 4).ToString() + " ";

            if (numberOfDifferentiateOrIntegrate != 0)
            {
                string secondString = Resources.SecondAbbreviation;
                if (numberOfDifferentiateOrIntegrate > 0)
                {
                    // Only one or two steps are written; larger counts leave the unit text
                    // unchanged.
                    if (Math.Abs(numberOfDifferentiateOrIntegrate) == 1)
                        result = result + "*" + secondString;
                    else if (Math.Abs(numberOfDifferentiateOrIntegrate) == 2)
                        result = result + "*" + secondString + "²";
                }
                else if (numberOfDifferentiateOrIntegrate < 0)
                {
                    if (Math.Abs(numberOfDifferentiateOrIntegrate) == 1)
                        result = result + "/" + secondString;
                    else if (Math.Abs(numberOfDifferentiateOrIntegrate) == 2)
                        result = result + "/" + secondString + "²";
                }

                if (!squareTrue)
                    return mFactorString  + result;
                else
                    return "(" + mFactorString + result + ")²";
            }
            else
            {
                if (squareTrue)
                {
                    if (multiplicationFactor == 1)
                        return result + "²";
                    else
                        return "(" + mFactorString + result + ")²";
                }
                else
                {
                    return mFactorString + result;
                }
            }
        }

        /// <summary>
        /// Get the unit that is a factor 'factor' larger or smaller than the input unit,
        /// and only in the same unit group.
        /// </summary>
        /// <param name="input">The input unit.</param>
        /// <param name="factor">The factor between original unit and output unit.</param>
        /// <param name="nbDiffOrInt">The number of levels the unit needs to go forwards
        /// or backwards to convert to the input unit.</param>
        /// <param name="output">The resulting output.</param>
        /// <returns>True if the output unit could be found, otherwise false.</returns>
        public static bool GetUnitWithFactorBetweenUnitEqualTo(
            InspectraUnit input, double factor, int nbDiffOrInt, out InspectraUnit output)
        {
            output = InspectraUnit.g;
            UnitGroup unitGroup = GetUnitGroup(input);
            if (unitGroup == null)
            {
                output = InspectraUnit.Custom;
                return false;
            }

            // The tolerance is passed as is to the group lookup.
            int allowedRoundOff = 5;

            InspectraUnit normalisedInput = ConvertToNonPowerUnit(input);
            bool weRequireAPowerUnit = (normalisedInput != input);
            input = normalisedInput;

            MiniUnitGroup inputMUG = unitGroup.GetMiniUnitGroup(input);
            // The requested factor is taken relative to the factor of the input family, e.g. 1 /
            // 25.4 from millimetres selects the inch family.
            double mult = factor * unitGroup.GetFactor(inputMUG);
            MiniUnitGroup miniUnitGroup = unitGroup.GetMiniUnitGroupWithFactor(
                mult, 
                allowedRoundOff);

            bool bFoundUnit = false;
            // The result of this second call is not used.
            unitGroup.GetMiniUnitGroupWithFactor(
                mult, 
                allowedRoundOff);
            if (miniUnitGroup != null)
            {
                int nbDifOrInt = inputMUG.GetIntegrationDifferentiationLevel(input) + nbDiffOrInt;
                // All units at the level are visited, so the last match is returned.
                foreach (InspectraUnit u in miniUnitGroup.Units)
                {
                    if (miniUnitGroup.GetIntegrationDifferentiationLevel(u) == nbDifOrInt)
                    {
                        output = u;
                        bFoundUnit = true;
                    }
                }
            }

            if (bFoundUnit)
            {
                if (weRequireAPowerUnit)
                    output = GetPowerBelongingUnit(output);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Initializes all of the factors between the possible unit
        /// groups.
        /// Needs to be called when adding new InspectraUnits.
        /// </summary>
        private static void InitFactors()
        {
            // Every plain unit is registered exactly once; Dictionary.Add throws on a duplicate,
            // so a unit may belong to only one list. Power units must stay unregistered because
            // IsPowerUnit and ConvertToNonPowerUnit depend on that.
            equivalentUnitsDict = new Dictionary<InspectraUnit, UnitGroup>();
            {
                List<InspectraUnit> miniList1;
                MiniUnitGroup miniGroup1, miniGroup2;
                {
                    List<InspectraUnit> unitList = new List<InspectraUnit>
                    {{ InspectraUnit.UnitOfInputSignal },
                    { InspectraUnit.UnitOfInputSignalPerSec },
                    { InspectraUnit.UnitOfInputSignalPerSec2 },
                    { InspectraUnit.UnitOfInputSignalSec },
                    { InspectraUnit.UnitOfInputSignalSec2 }};

                    // Levels are given in the same order as the units: the signal itself is 0,
                    // per-second forms are negative and second forms positive.
                    List<int> intDiffList = new List<int>
                    {0, -1, -2, 1, 2};

                    MiniUnitGroup unitsOfInputSignalGroup = new MiniUnitGroup(unitList, intDiffList);

                    List<MiniUnitGroup> groupList = new List<MiniUnitGroup> { unitsOfInputSignalGroup };

                    List<double> factors = new List<double> { 1 };

                    UnitGroup inputSignalGroup = new UnitGroup(groupList, factors, unitsOfInputSignalGroup);
                    foreach (InspectraUnit u in unitList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                }
                {
                    List<InspectraUnit> mmList = new List<InspectraUnit>
                    {{ InspectraUnit.mmPerSec2 },
                    { InspectraUnit.mmPerSec },
                    { InspectraUnit.mm },
                    { InspectraUnit.mmSec},
                    { InspectraUnit.mmSec2}};
                    miniList1 = mmList;
                    List<int> intDiffList = new List<int> { -2, -1, 0, 1, 2 };

                    miniGroup1 = new MiniUnitGroup(mmList, intDiffList);

                    List<InspectraUnit> inList = new List<InspectraUnit>
                    {{ InspectraUnit.inchPerSec2},
                    { InspectraUnit.inPerSec },
                    { InspectraUnit.inch },
                    { InspectraUnit.inchSec },
                    { InspectraUnit.inchSec2}};

                    List<int> diffList = new List<int> { -2, -1, 0, 1, 2 };

                    miniGroup2 = new MiniUnitGroup(inList, diffList);

                    List<InspectraUnit> milsList = new List<InspectraUnit> {
                            { InspectraUnit.milsPerSec2 },
                            { InspectraUnit.milsPerSec },
                            { InspectraUnit.mils},
                            { InspectraUnit.milsSec },
                            { InspectraUnit.milsSec2}
                            };

                    List<int> diffintList1 = new List<int> { -2, -1, 0, 1, 2 };

                    MiniUnitGroup miniGroup3 = new MiniUnitGroup(milsList, diffintList1);

                    List<InspectraUnit> gList = new List<InspectraUnit> { { InspectraUnit.g } };

                    // g sits on the acceleration level only, so it connects to the other families
                    // through level -2.
                    List<int> diffintList2 = new List<int> { -2 };

                    MiniUnitGroup miniGroup4 = new MiniUnitGroup(gList, diffintList2);


                    List<InspectraUnit> meterList = new List<InspectraUnit> {
                            { InspectraUnit.meterPerSec2},
                            { InspectraUnit.mPerSec },
                            { InspectraUnit.m },
                            { InspectraUnit.meterSec},
                            { InspectraUnit.meterSec2}
                            };

                    List<int> diffintList3 = new List<int> { -2, -1, 0, 1, 2 };

                    MiniUnitGroup miniGroup5 = new MiniUnitGroup(meterList, diffintList3);

                    List<InspectraUnit> micrometerList = new List<InspectraUnit> {
                            { InspectraUnit.micrometerPerSec2 },
                            { InspectraUnit.micrometerPerSec },
                            { InspectraUnit.micrometer},
                            { InspectraUnit.micrometerSec },
                            { InspectraUnit.micrometerSec2}
                            };

                    List<int> diffintList4 = new List<int> { -2, -1, 0, 1, 2 };

                    MiniUnitGroup miniGroup6 = new MiniUnitGroup(micrometerList, diffintList4);


                    List<MiniUnitGroup> groupList = new List<MiniUnitGroup>();
                    groupList.Add(miniGroup1);
                    groupList.Add(miniGroup2);
                    groupList.Add(miniGroup3);
                    groupList.Add(miniGroup4);
                    groupList.Add(miniGroup5);
                    groupList.Add(miniGroup6);

                    // Factors follow the order of groupList relative to millimetres, e.g. 1 / 25.4
                    // for inch, 1000 / 25.4 for mils, 1 / 1000 for metre and 1000 for micrometre;
                    // reordering either list breaks the pairing.
                    List<double> factors = new List<double> { 1, 1 / 25.4, 1000 / 25.4, 1 / 9806.65, 1 / 1000.0, 1000 };

                    UnitGroup inputSignalGroup = new UnitGroup(groupList, factors, miniGroup1);
                    foreach (InspectraUnit u in miniList1)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                    foreach (InspectraUnit u in inList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                    foreach (InspectraUnit u in milsList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                    foreach (InspectraUnit u in gList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                    foreach (InspectraUnit u in meterList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                    foreach (InspectraUnit u in micrometerList)
                    {
                        equivalentUnitsDict.Add(u, inputSignalGroup);
                    }
                }
                {
                    List<InspectraUnit> unitList = new List<InspectraUnit> {
                            { InspectraUnit.pa },
                        };

                    MiniUnitGroup paGroup = new MiniUnitGroup(unitList, new List<int>{ 0 });

                    UnitGroup paUnitGroup = new UnitGroup(new List<MiniUnitGroup> { paGroup }, new List<double> { 1 }, paGroup);
                    foreach (InspectraUnit u in unitList)
                    {
                        equivalentUnitsDict.Add(u, paUnitGroup);
                    }

                }
            }
        }

        /// <summary>
        /// Try to parse a string into an InspectraUnit.
        /// </summary>
        /// <param name="unitString">The label corresponding to the unit.</param>
        /// <param name="unit">The InspectraUnit this conversion resulted in.</param>
        /// <returns>True if the parsing succeeded.</returns>
        public static bool TryParseUnit(string unitString, bool bAllowSmallDifferences, out InspectraUnit unit)
        {
            // This initial value is always overwritten by GetUnit, which leaves g on failure.
            unit = InspectraUnit.Custom;
            if (GetUnit(unitString, bAllowSmallDifferences, out unit))
            {
                return true;
            }

            return false;
        }

        public static bool IsValidRealSpeedUnit(InspectraUnit unit, InspectraSpeedType speedType)
        {
            if (speedType == InspectraSpeedType.SpeedAnalog)
            {
                return unit == InspectraUnit.hz ||
                    unit == InspectraUnit.rpm ||
                    unit == InspectraUnit.mmPerSec ||
                    unit == InspectraUnit.mPerSec ||
                    unit == InspectraUnit.milsPerSec ||
                    unit == InspectraUnit.inPerSec;
            }
            // Non-analog speed types accept only Unitless.
            return unit == InspectraUnit.Unitless;
        }

        public static bool IsValidRealLengthUnit(InspectraUnit unit)
        {
            return unit == InspectraUnit.mm ||
                unit == InspectraUnit.m ||
                unit == InspectraUnit.mils ||
                unit == InspectraUnit.inch;
        }

        /// <summary>
        /// Analog speed defaults to hertz, every other type to Unitless, matching
        /// IsValidRealSpeedUnit.
        /// </summary>
        public static InspectraUnit GetDefaultRealSpeedUnit(InspectraSpeedType orderType)
        {
            if (orderType == InspectraSpeedType.SpeedAnalog)
                return InspectraUnit.hz;
            else
                return InspectraUnit.Unitless;
        }
        #endregion Units

        #endregion

    }
}
