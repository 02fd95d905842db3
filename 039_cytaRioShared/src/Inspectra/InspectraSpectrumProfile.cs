/*
 * Holds the settings of one spectrum calculation profile: a calculation-properties object that
 * most properties read and write through, plus ordered lists of bands, markers and combinations
 * whose Number fields are kept equal to their list positions. Setting sensor type, sensor unit,
 * spectrum type, spectrum method, spectrum unit or multiplication factor starts a chain of Update
 * methods that keep unit, type and factor consistent with each other. Inserting, removing or
 * swapping bands and markers renumbers the lists and then rewrites and recompiles placeholder
 * references in every expression so they follow the moved items. Profiles are saved to XML and
 * loaded either by rebuilding the lists or by updating existing items in place. Static helpers
 * derive frequency resolution and maximum frequency.
 */
namespace cytaRio.Shared.Inspectra 
{
    using qualelia.Utility;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// This is the GUI profile (i.e. setting up of a spectrum)
    /// </summary>
    public class InspectraSpectrumProfile : InspectraProfileBase
    {
        /// <summary>
        /// Shared static input filters for the expression compilers, configured once in the static
        /// constructor; because they are static, a change made through one profile, such as the one
        /// in CreateCompiler, is seen by every profile.
        /// </summary>
        public static ExpressionInputFilter InputFilterBands;
        public static ExpressionInputFilter InputFilterMarkers;
        public static ExpressionInputFilter InputFilterCombinations;
        public static ExpressionInputFilter InputFilterEvents;

        // Constans for number of bands. StandardNumberOfBands is a standard number of Bands (profileBands),
        // where GlobalMaxNumberOfBands is the max number of Bands. CurrentMaximumNumberOfBandsDefault is the default max number of Bands for new profiles.
        public static int StandardNumberOfBands = 1;
        public static int GlobalMaxNumberOfBands = 512;
        /// <summary>
        /// Copied into each new profile's currentMaximumNumberOfBands, and used as the lower bound
        /// of the fallback when a loaded profile has no MaximumNumberOfBands element.
        /// </summary>
        public static int CurrentMaximumNumberOfBandsDefault = 77;

        /// <summary>
        /// Count of empty markers the constructor creates; with this value a new profile starts
        /// without markers.
        /// </summary>
        public static int StandardNumberOfMarkers = 0;
        /// <summary>
        /// Caps the marker list in InsertMarker and CloneMarkers and bounds the marker numbers
        /// accepted by LoadFromXmlWithReuse.
        /// </summary>
        public static int GlobalMaxNumberOfMarkers = 512;

        /// <summary>
        /// Count of empty combinations the constructor creates; with this value a new profile
        /// starts without combinations.
        /// </summary>
        public static int StandardNumberOfCombinations = 0;
        /// <summary>
        /// Caps the combination list in InsertCombination and bounds the combination numbers
        /// accepted by LoadFromXmlWithReuse.
        /// </summary>
        public static int GlobalMaxNumberOfCombinations = 512;

        /// <summary>
        /// Read from the resources once, when the static fields are initialised.
        /// </summary>
        public static string DefaultProfileNameFromTextFile = Properties.Resources.DefaultProfileNameFromTextFile;

        // CalculationProperties
        protected InspectraSpectrumCalculationProperties calculationProperties;

        // Results: Bands, Markers and Combinations
        protected BindingList<CInspectraBand> profileBands;
        /// <summary>
        /// Per-profile cap on the band count: InsertBand refuses to grow past it and both XML
        /// loaders reject band numbers at or above it; SaveToXml writes it as the
        /// MaximumNumberOfBands element.
        /// </summary>
        protected int currentMaximumNumberOfBands;
		protected BindingList<CInspectraMarker> profileMarkers;
		protected BindingList<CInspectraCombination> profileCombinations;

        /// <summary>
        /// The band and marker filters accept all placeholders but no result placeholders, the
        /// combination filter is restricted to placeholders only, and the event filter supports
        /// placeholders without accepting all of them.
        /// </summary>
        static InspectraSpectrumProfile()
        {
            InputFilterBands = new ExpressionInputFilter();
            InputFilterBands.AllPlaceholders = true;
            InputFilterBands.ResultPlaceholdersSupported = false;

            InputFilterMarkers = new ExpressionInputFilter();
            InputFilterMarkers.AllPlaceholders = true;
            InputFilterMarkers.ResultPlaceholdersSupported = false;

            InputFilterCombinations = new ExpressionInputFilter();
            InputFilterCombinations.ConfigureOnlyPlaceholders();

            InputFilterEvents = new ExpressionInputFilter();
            InputFilterEvents.AllPlaceholders = false; ;
            InputFilterEvents.PlaceholdersSupported = true;
        }

        /// <summary>
        /// Only the setter is overridden: it stores the mode and pushes it to every band already in
        /// the list, so bands created later need EventMode set on their own, as the constructor and
        /// both loaders do before adding them.
        /// </summary>
        public override InspectraEventMode EventMode
        {
            set
            {
                eventMode = value;

                foreach (CInspectraBand band in profileBands)
                {
                    band.EventMode = value;
                }
            }
        }

        /// <summary>
        /// A SpectrumTeach profile gets the teach variant of the calculation properties and every
        /// other type the plain variant; the profile's Identifier is copied in and the RMS method
        /// starts as TrueRMS before the lists are built.
        /// </summary>
        protected InspectraSpectrumProfile(ProfileBaseType profileType) : base(profileType)
        {
            if (profileType == ProfileBaseType.SpectrumTeach)
            {
                calculationProperties = new InspectraSpectrumTeachCalculationProperties();
            }
            else
            {
                calculationProperties = new InspectraSpectrumCalculationProperties();
            }
            calculationProperties.Identifier = Identifier;
            calculationProperties.RMSMethod = InspectraRMSMethod.TrueRMS;

            profileBands = new BindingList<CInspectraBand>();
            currentMaximumNumberOfBands = CurrentMaximumNumberOfBandsDefault;
            profileMarkers = new BindingList<CInspectraMarker>();
            profileCombinations = new BindingList<CInspectraCombination>();

            // With StandardNumberOfBands at 1 this creates a single band numbered 0 and turns it
            // into the overall band; MakeOverallBand runs after the Add, so the band is already in
            // the list when it is converted.
            for (int i = 0; i < StandardNumberOfBands; i++)
            {
                var band = new CInspectraBand();
                band.EventMode = EventMode;
                band.BandName = "";
                band.Number = i;

                ProfileBands.Add(band);
                if (i == 0)
                {
                    band.MakeOverallBand();
                }
            }

            for (int i = 0; i < StandardNumberOfMarkers; i++)
            {
                CInspectraMarker marker = new CInspectraMarker();
                marker.MarkerName = "";
                marker.MarkerNumber = i;

                profileMarkers.Add(marker);
            }

            for (int i = 0; i < StandardNumberOfCombinations; i++)
            {
                CInspectraCombination combination = new CInspectraCombination();
				combination.CombinationName = "";
				combination.CombinationNumber = i;

                ProfileCombinations.Add(combination);
            }

            // Runs last so that the default sensor unit is brought into the set allowed for the
            // default sensor type and spectrum type.
            UpdateSensorUnits();
        }

        public InspectraSpectrumProfile()
            : this(ProfileBaseType.Spectrum)
        {
            
        }

        /// <summary>
        /// Keeps the calculation properties' Identifier equal to the profile's whenever the base
        /// class changes the internal id; without this the two would drift apart.
        /// </summary>
        protected override void OnInternalIdChanged()
        {
            base.OnInternalIdChanged();
            calculationProperties.Identifier = Identifier;
        }

        public override bool IsDefaultPlaceholderValueSupported(PlaceholderDefinition pd)
        {
            return true;   // In the spectrum profiles we don't have an 'EnumI' for the 'PlaceholderValueType' so there shouldn't be a comboBox editor for the default value of the placeholders
        }

        /// <summary>
        /// Returns a plain Spectrum profile through the parameterless constructor, never a teach
        /// profile.
        /// </summary>
        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraSpectrumProfile();
        }

        /// <summary>
        /// Only an enum sensor unit is checked: when it is not in the list allowed for the current
        /// sensor type and spectrum type it becomes the first allowed unit, or an empty string unit
        /// when the list is empty. A string sensor unit is left as it is.
        /// </summary>
        public void UpdateSensorUnits()
        {
            if (SensorUnit.IsEnumValue == true)
            {
                List<InspectraUnit> allowedUnits = GetAllowedSensorUnitEnumValues();
                if (allowedUnits.Contains(SensorUnit.EnumValue) == false)
                {
                    // The unit object is changed in place rather than through the SensorUnit
                    // property, so neither UpdateSpectrumUnits nor UpdateMultiplicationFactor runs
                    // from here.
                    if (allowedUnits.Count > 0)
                    {
                        SensorUnit.EnumValue = allowedUnits[0];
                    }
                    else
                    {
                        SensorUnit.StringValue = "";
                    }
                }
            }
        }

        /// <summary>
        /// Derives the spectrum unit from the sensor unit, the number of integrations or
        /// differentiations, whether the method is Power, and the multiplication factor. A
        /// non-empty string sensor unit yields a string spectrum unit, an empty one yields an empty
        /// string unit, and an enum sensor unit keeps the current spectrum unit when it is already
        /// linked to it correctly, otherwise a new enum or string unit is chosen.
        /// </summary>
        public void UpdateSpectrumUnits()
        {
            bool isPower = this.SpectrumMethod == InspectraSpectrumMethod.Power;

            if ((SensorUnit.IsStringValue == true) && (!String.IsNullOrEmpty(SensorUnit.StringValue)))
            {
                string SpecUnit = "";

                string myString = SensorUnit.StringValue;
                bool isP = this.SpectrumMethod == InspectraSpectrumMethod.Power;

                int nrTimesIntOrDiff = GetNumberOfTimesToIntegrateOrDifferentiate();
                SpecUnit = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(myString, nrTimesIntOrDiff, isP, this.MultiplicationFactor);

                // Assigned through the SpectrumUnit property, so UpdateMultiplicationFactor also
                // runs after this.
                this.SpectrumUnit = new EnumOrString<InspectraUnit>(SpecUnit);
            }
            else if ((SensorUnit.IsStringValue == true) && (String.IsNullOrEmpty(SensorUnit.StringValue)))
            {
                this.SpectrumUnit = new EnumOrString<InspectraUnit>("");    
            }
            else if (SensorUnit.IsEnumValue == true)
            {
                int nrTimesDiffOrInt = GetNumberOfTimesToIntegrateOrDifferentiate();
                
                int valuesConnectedViaDiffOrIntegration;
                // True only when the current spectrum unit is an enum, its power-ness matches the
                // Power method flag, and ConnectedThroughDiffOrInt links it to the sensor unit in
                // exactly the number of steps this profile applies; in that case the current unit
                // is kept unchanged.
                bool isConnected = 
                    SpectrumUnit.IsStringValue == false && 
                    isPower == SpectrumCalculationProperties.IsPowerUnit(SpectrumUnit.EnumValue) && 
                    SpectrumCalculationProperties.ConnectedThroughDiffOrInt( 
                        SensorUnit.EnumValue, 
                        SpectrumUnit.EnumValue, 
                        out valuesConnectedViaDiffOrIntegration ) == true && 
                    valuesConnectedViaDiffOrIntegration == nrTimesDiffOrInt;

                if (!isConnected)
                {
                    // bepaal eform die past bij sensor met int/diff van dit profiel
                    // bepaal factor, indien 1 dan enum eenheid opslaan, anders string eenheid uitrekenen en opslaan als string
                    InspectraUnit spectrumBasedOnIntAndDiff = InspectraUnit.mils;
                    bool eOk;

                    // Gets the enum unit reached from the sensor unit after the profile's
                    // integrations or differentiations; when this or the factor calculation below
                    // fails, an exception is thrown because no unit can be chosen.
                    eOk = SpectrumCalculationProperties.GetUnitAfterDiffOrInt(SensorUnit.EnumValue, nrTimesDiffOrInt, out spectrumBasedOnIntAndDiff, isPower);
                    if (! eOk)
                    {
                        // unable to determine spectrum unit
                        throw new System.Exception("Very complex error in the inspectra module updateSpectrumUnits");
                    }

                    double factor = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, spectrumBasedOnIntAndDiff, out eOk);
                    if (!eOk)
                    {
                        throw new System.Exception("Very complex error in the inspectra module updateSpectrumUnits 2");
                    }

                    // When the factor between the sensor unit and that unit equals the current
                    // factor, the enum unit is stored directly. Both members are set on the
                    // existing unit object, so unlike assigning SpectrumUnit this does not trigger
                    // UpdateMultiplicationFactor.
                    if (factor == MultiplicationFactor)
                    {
                        // if everything is correct we can just save it
                        this.SpectrumUnit.StringValue = null;
                        this.SpectrumUnit.EnumValue = spectrumBasedOnIntAndDiff;
                    }
                    else
                    {
                        // if the factor is not 1 compute a new updatedSpectrumUnit
                        // if it's factor 1 then we are back to the 'old case' again, where we can save the spectrumUnit as enumvalue
                        // if it's different we save the spectrumUnit as a stringValue
                        InspectraUnit factor1unit = InspectraUnit.mils;

                        // check if between the sensor unit and the spectrum unit there's a factor of 1
                        // factor1unit needs to be a unit that belongs to an sensor unit,
                        // factor1unit need to be based on intAndDiff, but 'isPower' needs to be set as well
                        if (SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(SensorUnit.EnumValue, MultiplicationFactor, nrTimesDiffOrInt, out factor1unit) == true)
                        {
                            // found sensor unit applies to factor 1 for the given integration/differentiation
                            this.SpectrumUnit.StringValue = null;

                            // In power mode the power counterpart of the found unit is stored
                            // rather than the unit itself.
                            if (isPower)
                            {
                                this.SpectrumUnit.EnumValue = SpectrumCalculationProperties.GetPowerBelongingUnit(factor1unit);
                            }
                            else
                            {
                                this.SpectrumUnit.EnumValue = factor1unit;
                            }
                        }
                        else
                        {
                            // no sensor unit with factor 1 found, we have to compute a new string result
                            this.SpectrumUnit.StringValue = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(SensorUnit.ToString(), nrTimesDiffOrInt, isPower, MultiplicationFactor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no sensor type or Other, the spectrum types Acceleration, Velocity and NotSet fall
        /// back to NoIntegration. With any other sensor type, an integration or differentiation
        /// mode or NoIntegration is replaced by the spectrum type named after the sensor's own
        /// quantity, but only for Displacement, Velocity and Acceleration sensors; other
        /// combinations are left alone.
        /// </summary>
        public void UpdateSpectrumType()
        {
            if (SensorType == InspectraSensorType.NotSet || SensorType == InspectraSensorType.Other)
            {
                if (SpectrumType == InspectraSpectrumType.Acceleration ||
                    SpectrumType == InspectraSpectrumType.Velocity ||
                    SpectrumType == InspectraSpectrumType.NotSet)
                {
                    // Assigned through the SpectrumType property, so UpdateMultiplicationFactor
                    // and UpdateSpectrumUnits run again with the new type; the same holds for the
                    // three assignments below.
                    SpectrumType = InspectraSpectrumType.NoIntegration;
                }
            }
            else
            {
                if (SpectrumType == InspectraSpectrumType.DoubleDifferentiation ||
                    SpectrumType == InspectraSpectrumType.SingleDifferentiation ||
                    SpectrumType == InspectraSpectrumType.DoubleIntegration ||
                    SpectrumType == InspectraSpectrumType.SingleIntegration ||
                    SpectrumType == InspectraSpectrumType.NoIntegration)
                {
                    if (SensorType == InspectraSensorType.Displacement)
                    {
                        SpectrumType = InspectraSpectrumType.Displacement;
                    }
                    else if (SensorType == InspectraSensorType.Velocity)
                    {
                        SpectrumType = InspectraSpectrumType.Velocity;
                    }
                    else if (SensorType == InspectraSensorType.Acceleration)
                    {
                        SpectrumType = InspectraSpectrumType.Acceleration;
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates only when both sensor and spectrum units are enums; a failed calculation
        /// keeps the old factor. The result goes through the MultiplicationFactor property, so
        /// UpdateSpectrumUnitBasedOnFactor runs next and may pick a different spectrum unit for it.
        /// </summary>
        public void UpdateMultiplicationFactor()
        {
            if ((SensorUnit.IsEnumValue == true) && (SpectrumUnit.IsEnumValue == true))
            {
                bool eOk = false;
                double factor = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out eOk);
                if (eOk == true)
                {
                    this.MultiplicationFactor = factor;
                }
            }
        }

        /// <summary>
        /// Chooses a spectrum unit that fits the current multiplication factor: an enum unit when
        /// the sensor unit is an enum and a matching unit exists, otherwise a text unit built from
        /// the sensor unit's text.
        /// </summary>
        public void UpdateSpectrumUnitBasedOnFactor()
        {
            int nrTimesDiffOrInt = GetNumberOfTimesToIntegrateOrDifferentiate();
            bool isPower = this.SpectrumMethod == InspectraSpectrumMethod.Power;

            if (this.SensorUnit.IsEnumValue)
            {
                // check if between the sensor unit and the spectrum unit there's a factor of 1
                // factor1unit needs to be a unit that belongs to an sensor unit,
                // factor1unit need to be based on intAndDiff, but 'isPower' needs to be set as well
                InspectraUnit factor1unit = InspectraUnit.mils;
                if (SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(SensorUnit.EnumValue, MultiplicationFactor, nrTimesDiffOrInt, out factor1unit))
                {
                    // found sensor unit applies to factor 1 for the given integration/differentiation
                    this.SpectrumUnit.EnumValue = isPower ? SpectrumCalculationProperties.GetPowerBelongingUnit(factor1unit) : factor1unit;
                    this.SpectrumUnit.StringValue = null;

                    bool dummy;
                    // Writes the calculation properties directly instead of through the
                    // MultiplicationFactor property, whose setter would call this method again;
                    // the success flag is ignored, so the stored factor is whatever the call
                    // returns.
                    calculationProperties.MultiplicationFactor = SpectrumCalculationProperties.CalculateMultiplicationFactor(this.SensorUnit.EnumValue, this.SpectrumUnit.EnumValue, out dummy);

                    return;
                }
            }

            // we have to determine a new string representation
            string newSpectrumUnit = "";

            // An enum sensor unit is turned into text with GetStringByEnum, so both kinds of
            // sensor unit can feed SensorUnitToSpectrumUnit.
            string sensorUnitString = this.SensorUnit.IsStringValue ? this.SensorUnit.StringValue : EnumUtilityShared.GetStringByEnum(this.SensorUnit.EnumValue);
            bool IsPower = this.SpectrumMethod == InspectraSpectrumMethod.Power;
            newSpectrumUnit = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(sensorUnitString, nrTimesDiffOrInt, IsPower, this.MultiplicationFactor);

            // Replaces the unit object through the property, which also runs
            // UpdateMultiplicationFactor.
            this.SpectrumUnit = new EnumOrString<InspectraUnit>(newSpectrumUnit);
        }

        public List<object> GetAllowedSpectrumTypeEnumValues()
        {
            // wordt gebruikt om te bepalen of integratie/differentiatie optie beschikbaar is
            return SpectrumCalculationProperties.GetAllowedSpectrumTypeEnumValues(SensorUnit, SensorType);
        }

        public List<InspectraUnit> GetAllowedSpectrumUnitEnumValues()
        {
            return SpectrumCalculationProperties.GetAllowedSpectrumUnitEnumValues(SensorUnit, SensorType, SpectrumType, SpectrumMethod);
        }

        public List<InspectraUnit> GetAllowedSensorUnitEnumValues()
        {
            return SpectrumCalculationProperties.GetAllowedSensorUnitEnumValues(SensorType, SpectrumType);
        }

        /**
         *  The unit is the unit of the measuring data, where the spectrum unit is the unit of the result.
         *  This function determines depending on the specifications whether an integration or a differentiation is needed.
         */
        public int GetNumberOfTimesToIntegrateOrDifferentiate()
        {
            return calculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate();
        }

        /// <summary>
        /// Setting it runs UpdateSensorUnits to fit the sensor unit to the new type, then
        /// UpdateSpectrumUnits, then UpdateSpectrumType; the last may change SpectrumType, whose
        /// own setter recomputes factor and spectrum unit once more.
        /// </summary>
        public InspectraSensorType SensorType
        {
            get
            {
                return calculationProperties.SensorType;
            }
            set
            {
                calculationProperties.SensorType = value;
                UpdateSensorUnits();
                UpdateSpectrumUnits();
                UpdateSpectrumType();               
            }
        }

        /// <summary>
        /// After storing the type the setter recomputes the factor first and the spectrum unit
        /// second, so UpdateSpectrumUnits works with a factor already updated for the new type.
        /// </summary>
        public InspectraSpectrumType SpectrumType
        {
            get
            {
                return calculationProperties.SpectrumType;
            }
            set
            {
                calculationProperties.SpectrumType = value;
                UpdateMultiplicationFactor();
                UpdateSpectrumUnits();
            }
        }

        /// <summary>
        /// The setter picks a spectrum unit that matches the new factor, turning it into a text
        /// unit when no enum unit fits.
        /// </summary>
        public double MultiplicationFactor
        {
            get
            {
                return calculationProperties.MultiplicationFactor;
            }
            set
            {
                calculationProperties.MultiplicationFactor = value;
                UpdateSpectrumUnitBasedOnFactor();
            }
        }

        /// <summary>
        /// The setter recomputes the factor for the new unit, but only when both units are enums.
        /// </summary>
        public EnumOrString<InspectraUnit> SpectrumUnit
        {
            get
            {
                return calculationProperties.SpectrumUnit;
            }
            set
            {
                calculationProperties.SpectrumUnit = value;
                UpdateMultiplicationFactor();
            }
        }

        /// <summary>
        /// The setter rederives the spectrum unit from the new sensor unit and then recomputes the
        /// factor.
        /// </summary>
        public override EnumOrString<InspectraUnit> SensorUnit
        {
            get
            {
                return calculationProperties.SensorUnit;
            }
            set
            {
                calculationProperties.SensorUnit = value;
                UpdateSpectrumUnits();
                UpdateMultiplicationFactor();
            }
        }

        public int NumberOfLines
        {
            get
            {
                return calculationProperties.NumberOfLines;
            }
            set
            {
                calculationProperties.NumberOfLines = value;
            }
        }

        public int NumberOfLinesSnapshots
        {
            get
            {
                return calculationProperties.NumberOfLinesSnapshots;
            }
            set
            {
                calculationProperties.NumberOfLinesSnapshots = value;
            }
        }

        public int NumberOfSamples
        {
            get
            {
                return calculationProperties.NumberOfSamples;
            }
            set
            {
                calculationProperties.NumberOfSamples = value;
            }
        }

        public int NumberOfSamplesSnapshots
        {
            get
            {
                return calculationProperties.NumberOfSamplesSnapshots;
            }
        }

        public double OverlapPercentage
        {
            get
            {
                return calculationProperties.OverlapPercentage;
            }
            set
            {
                calculationProperties.OverlapPercentage = value;
            }
        }

        public bool RemoveLinearTrend
        {
            get
            {
                return calculationProperties.RemoveLinearTrend;
            }
            set
            {
                calculationProperties.RemoveLinearTrend = value;
            }
        }

        public bool SuppressDC
        {
            get
            {
                return calculationProperties.SuppressDC;
            }
            set
            {
                calculationProperties.SuppressDC = value;
            }
        }

        public InspectraWindow WindowType
        {
            get
            {
                return calculationProperties.WindowType;
            }
            set
            {
                calculationProperties.WindowType = value;
            }
        }

        public InspectraRMSMethod RMSMethod
        {
            get
            {
                return calculationProperties.RMSMethod;
            }
            set
            {
                calculationProperties.RMSMethod = value;
            }
        }

        /// <summary>
        /// Switching to or from the Power method changes which spectrum unit fits, so the setter
        /// reruns UpdateSpectrumUnits.
        /// </summary>
        public InspectraSpectrumMethod SpectrumMethod
        {
            get
            {
                return calculationProperties.SpectrumMethod;
            }
            set
            {
                calculationProperties.SpectrumMethod = value;
                UpdateSpectrumUnits();
            }
        }

        public bool Normalized
        {
            get
            {
                return calculationProperties.Normalized;
            }
            set
            {
                calculationProperties.Normalized = value;
            }
        }

        /// <summary>
        /// Any averaging other than NoAveraging needs at least two averages, so a count below 2 is
        /// raised to 2 before the type is stored; setting any such type while NumberOfAverages is 1
        /// makes it 2, whereas NoAveraging leaves 1 in place.
        /// </summary>
        public InspectraAveragingType AveragingType
        {
            get
            {
                return calculationProperties.AveragingType;
            }
            set
            {
                if (value != InspectraAveragingType.NoAveraging && NumberOfAverages < 2)
                {
                     NumberOfAverages = 2;
                }
                calculationProperties.AveragingType = value;
            }
        }

        public int NumberOfAverages
        {
            get
            {
                return calculationProperties.NumberOfAverages;
            }
            set
            {
                calculationProperties.NumberOfAverages = value;
            }
        }

        public int NumberOfAveragesToUse
        {
            get
            {
                return calculationProperties.NumberOfAveragesToUse;
            }
        }

        public InspectraEvaluationAveragingType EvaluationAveragingType
        {
            get
            {
                return calculationProperties.EvaluationAveragingType;
            }
            set
            {
                calculationProperties.EvaluationAveragingType = value;
            }
        }

        public bool AverageSignals
        {
            get
            {
                return calculationProperties.AverageSignals;
            }
            set
            {
                calculationProperties.AverageSignals = value;
            }
        }

        public int ExpressionTimebase
        {
            get
            {
                return calculationProperties.ExpressionTimebase;
            }
            set
            {
                calculationProperties.ExpressionTimebase = value;
            }
        }

        public bool OrderEnable
        {
            get
            {
                return calculationProperties.OrderEnable;
            }
            set
            {
                calculationProperties.OrderEnable = value;
            }
        }

        public InspectraSpeedType SpeedType
        {
            get
            {
                return calculationProperties.SpeedType;
            }
            set
            {
                calculationProperties.SpeedType = value;
            }
        }

        public InspectraUnit SpeedSignalUnit
        {
            get
            {
                return calculationProperties.SpeedSignalUnit;
            }
            set
            {
                calculationProperties.SpeedSignalUnit = value;
            }
        }

        public InspectraUnit LengthSignalUnit
        {
            get
            {
                return calculationProperties.LengthSignalUnit;
            }
            set
            {
                calculationProperties.LengthSignalUnit = value;
            }
        }

        public double OrderResolution
        {
            get
            {
                return calculationProperties.OrderResolution;
            }
            set
            {
                calculationProperties.OrderResolution = value;
            }
        }

        public double OrderSamplesPerRevolution
        {
            get
            {
                return calculationProperties.OrderSamplesPerRevolution;
            }
            set
            {
                calculationProperties.OrderSamplesPerRevolution = value;
            }
        }

        public int OrderPulsesPerRevolution
        {
            get
            {
                return calculationProperties.OrderPulsesPerRevolution;
            }
            set
            {
                calculationProperties.OrderPulsesPerRevolution = value;
            }
        }

        public InspectraOrderMode OrderMode
        {
            get
            {
                return calculationProperties.OrderMode;
            }
            set
            {
                calculationProperties.OrderMode = value;
            }
        }

        public double StartLength
        {
            get
            {
                return calculationProperties.StartLength;
            }
            set
            {
                calculationProperties.StartLength = value;
            }
        }

        public bool UseAllBins
        {
            get
            {
                return calculationProperties.UseAllBins;
            }
            set
            {
                calculationProperties.UseAllBins = value;
            }
        }

        // Results: Bands, Markers and Combinations
		public BindingList<CInspectraBand> ProfileBands
		{
			get
			{
				return profileBands;
			}
            // Replaces the list object itself; the new list's bands are not renumbered or given
            // this profile's event mode.
            set
            {
                profileBands = value;
            }
		}

        /// <summary>
        /// Builds a new list on each call, so adding or removing entries in it leaves the profile
        /// unchanged, though the band objects themselves are shared.
        /// </summary>
        public List<CInspectraBand> ProfileBandsList
        {
            get
            {
                return new List<CInspectraBand>(profileBands);
            }
        }

        /// <summary>
        /// No check against the current band count is made when setting it; InsertBand and the
        /// loaders use it as the limit.
        /// </summary>
        public int CurrentMaximumNumberOfBands
        {
            get
            {
                return currentMaximumNumberOfBands;
            }
            set
            {
                currentMaximumNumberOfBands = value;
            }
        }

		public BindingList<CInspectraMarker> ProfileMarkers
		{
			get
			{
				return profileMarkers;
			}
            set
            {
                profileMarkers = value;
            }
		}

		public BindingList<CInspectraCombination> ProfileCombinations
		{
			get
			{
				return profileCombinations;
			}
            set
            {
                profileCombinations = value;
            }
		}

        // Accessor functions for these properties, since direct access to the variables is encapsulated to much easier work with
        #region Accessors
        public InspectraSpectrumCalculationProperties CalculationProperties
        {
            get { return calculationProperties; }
        }
        #endregion
        /// <summary>
        /// Set new calculation properties, for example after loading a profile from the database
        /// </summary>
        /// <param name="prop"></param>
        public void OverruleCalculationProperties(InspectraSpectrumCalculationProperties prop)
        {
            // Replaces the object that every delegating property reads and writes; its Identifier
            // is overwritten with this profile's so the two stay matched.
            calculationProperties = prop;
            calculationProperties.Identifier = Identifier;
        }

        /// <summary>
        /// Becomes true as soon as one used band or one used combination has at least one used band
        /// event; markers are not checked and unused items are skipped.
        /// </summary>
        public bool HasUsedEvents
        {
            get
            {
                foreach (CInspectraBand band in profileBands)
                {
                    if (band.IsUsed == true)
                    {
                        if (band.GetUsedBandEvents().Count > 0)
                        {
                            return true;
                        }
                    }
                }
                foreach (CInspectraCombination combination in profileCombinations)
                {
                    if (combination.IsUsed == true)
                    {
                        if (combination.GetUsedBandEvents().Count > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Keeps the list order and leaves out every band whose IsUsed is false; GetUsedMarkers and
        /// GetUsedCombinations below work the same way.
        /// </summary>
        public List<CInspectraBand> GetUsedBands()
        {
            List<CInspectraBand> usedBands = new List<CInspectraBand>();
            foreach (CInspectraBand band in profileBands)
            {
                if (band.IsUsed)
                {
                    usedBands.Add(band);
                }
            }

            return usedBands;
        }

        public List<CInspectraMarker> GetUsedMarkers()
        {
            var list = new List<CInspectraMarker>();
            foreach (var marker in profileMarkers)
            {
                if (marker.IsUsed)
                {
                    list.Add(marker);
                }
            }

            return list;
        }

        public List<CInspectraCombination> GetUsedCombinations()
        {
            List<CInspectraCombination> usedCombinations = new List<CInspectraCombination>();
            foreach (CInspectraCombination combination in profileCombinations)
            {
                if (combination.IsUsed)
                {
                    usedCombinations.Add(combination);
                }
            }

            return usedCombinations;
        }

        /// <summary>
        /// Clone all bands from the source profile to the target profile.
        /// </summary>
        /// <param name="sourceProfile"></param>
        /// <param name="targetProfile"></param>
        public static void CloneBands(InspectraSpectrumProfile sourceProfile, InspectraSpectrumProfile targetProfile)
        {
            // The target list is emptied and refilled with clones, so the target ends with the
            // source's count and order and shares no band objects with it.
            BindingList<CInspectraBand> fromBands = sourceProfile.ProfileBands;
            BindingList<CInspectraBand> toBands = targetProfile.ProfileBands;

            toBands.Clear();
            foreach (CInspectraBand b1 in fromBands)
            {
                toBands.Add(b1.Clone());
            }
        }

        /// <summary>
        /// Clone all markers from the source profile to the target profile
        /// </summary>
        /// <param name="sourceProfile"></param>
        /// <param name="targetProfile"></param>
        public static void CloneMarkers(InspectraSpectrumProfile sourceProfile, InspectraSpectrumProfile targetProfile)
        {
            // Copies marker data by saving each source marker to XML and loading it into the
            // target marker at the same index, reusing existing target objects and appending new
            // ones where the target is shorter. At most GlobalMaxNumberOfMarkers are copied;
            // surplus target markers are then removed from the end, so a source of 3 and a target
            // of 5 leaves the first 3 updated and 2 removed.
            BindingList<CInspectraMarker> fromMarkers = sourceProfile.ProfileMarkers;
            BindingList<CInspectraMarker> toMarkers = targetProfile.ProfileMarkers;

            int fromCount = fromMarkers.Count;
            if (fromCount > GlobalMaxNumberOfMarkers)
            {
                fromCount = GlobalMaxNumberOfMarkers;
            }

            // One scratch document serves every SaveToXml call in the loop; this code does not
            // append the returned nodes to it.
            XmlDocument doc = new XmlDocument();
            // synchronize
            for (int i = 0; i < fromCount; i++)
            {
                if ( i >= toMarkers.Count)
                {
                    toMarkers.Add(new CInspectraMarker());
                }

                var node = fromMarkers[i].SaveToXml(doc);
                toMarkers[i].LoadFromXml(node);
            }

            int deleteCount = toMarkers.Count - fromMarkers.Count;
            for ( int i = 0; i < deleteCount; i++)
            {
                toMarkers.RemoveAt(toMarkers.Count - 1);
            }
        }

        /// <summary>
        /// Same as the two-argument form with includeSnapshotSettings set to true.
        /// </summary>
        public bool HasEqualCalculationProperties(object obj)
        {
            return ( HasEqualCalculationProperties( obj, true ) ) ;
        }

        /// <summary>
        /// Returns false for null and for any object that is not a spectrum profile; otherwise the
        /// result comes from EqualsNotOverride on the two calculation-property objects.
        /// </summary>
        public bool HasEqualCalculationProperties(object obj, bool includeSnapshotSettings)
        {
            if (obj == null)
            {
                return (false);
            }
            InspectraSpectrumProfile p = obj as InspectraSpectrumProfile;
            if (p == null)
            {
                return (false);
            }

            return (this.CalculationProperties.EqualsNotOverride(p.CalculationProperties));
        }

        /// <summary>
        /// Bands are compared position by position with Equals after a count check, so the same
        /// bands in another order count as different.
        /// </summary>
        public bool HasEqualBands(object obj)
        {
            if (obj == null)
            {
                return (false);
            }
            InspectraSpectrumProfile p = obj as InspectraSpectrumProfile;
            if (p == null)
            {
                return (false);
            }

            if (profileBands.Count != p.ProfileBands.Count)
            {
                return (false);
            }

            for (int i = 0; i < ProfileBands.Count; i++)
            {
                if (!ProfileBands[i].Equals(p.ProfileBands[i]))
                {
                    return (false);
                }
            }

            return (true);
        }
        
        /// <summary>
        /// Works like HasEqualBands, but each marker is compared with EqualsNotOverride instead of
        /// Equals.
        /// </summary>
        public bool HasEqualMarkers(object obj)
        {
            if (obj == null)
            {
                return (false);
            }
            InspectraSpectrumProfile p = obj as InspectraSpectrumProfile;
            if (p == null)
            {
                return (false);
            }

            if (profileMarkers.Count != p.ProfileMarkers.Count)
            {
                return (false);
            }

            for (int i = 0; i < ProfileMarkers.Count; i++)
            {
                if (!ProfileMarkers[i].EqualsNotOverride(p.ProfileMarkers[i]))
                {
                    return (false);
                }
            }

            return (true);
        }

        /// <summary>
        /// Works like HasEqualMarkers for the combination lists, again order-sensitive and with
        /// EqualsNotOverride.
        /// </summary>
        public bool HasEqualCombinations(object obj)
        {
            if (obj == null)
            {
                return (false);
            }
            InspectraSpectrumProfile p = obj as InspectraSpectrumProfile;
            if (p == null)
            {
                return (false);
            }

            if (profileCombinations.Count != p.ProfileCombinations.Count)
            {
                return (false);
            }

            for (int i = 0; i < ProfileCombinations.Count; i++)
            {
                if (!ProfileCombinations[i].EqualsNotOverride(p.ProfileCombinations[i]))
                {
                    return (false);
                }
            }

            return (true);
        }

        /// <summary>
        /// Accepts 200 or more lines when either lines * 2.56 or the line count itself has a whole
        /// base-2 logarithm. 300 fails both, since 768 and 300 are not powers of two; 400 passes
        /// when 400 * 2.56 comes out as 1024, which is 2^10; 512 passes on the second test as 2^9.
        /// </summary>
        public static bool IsValidNumberOfLines(int numberOfLines)
        {
            if (numberOfLines < 200)
            {
                return false;
            }

            double log2 = System.Math.Log(numberOfLines * 2.56,2);
            // The cast drops any fractional part, so the comparison is unequal exactly when the
            // logarithm is not a whole number.
            if ((int)log2 != log2)
            {
                log2 = System.Math.Log(numberOfLines, 2);
                if ((int)log2 != log2)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsValidExpressionTimebase(int expressionTimebase)
        {
            // Accepts values from 10,000 to 10,000,000, both ends included.
            return (expressionTimebase >= 10000 && expressionTimebase <= 10000000);
        }

        /// <summary>
        /// Collects the placeholder strings found in bands, then markers, then combinations, taking
        /// all items or only used ones according to onlyUsed. Each string is added once, in
        /// first-seen order; band and marker placeholders are dropped unless
        /// includeBandAndMarkerPlaceholders is set, and the fmax and speed names, matched without
        /// regard to case, are dropped unless includeFmax or bIncludeSpeed is set.
        /// </summary>
        public List<string> GetUsedPlaceholderStrings(CExpressionCompilerBase expressionCompiler, bool onlyUsed, bool includeBandAndMarkerPlaceholders, bool includeFmax, bool bIncludeSpeed)
        {
            List<string> usedPlaceholderStrings = new List<string>();
            
            // Bands
            List<CInspectraBand> listBands = onlyUsed ? GetUsedBands() : new List<CInspectraBand>(profileBands);
            foreach (CInspectraBand b in listBands)
            {
                foreach (string s in b.GetPresentPlaceholderStrings(expressionCompiler, onlyUsed))
                {
                    // List.Contains compares with case, so two strings differing only in case both
                    // get through; the later filters use case-insensitive comparison.
                    if (!usedPlaceholderStrings.Contains(s))
                    {
                        if (includeBandAndMarkerPlaceholders == true || MarkerPlaceholderDefinition.IsMarkerPlaceholder(s, this) == false)
                        {
                            if (includeBandAndMarkerPlaceholders == true || BandPlaceholderDefinition.IsBandPlaceholder(s, this, false) == false)
                            {
                                if (includeFmax == true || string.Compare(s, PlaceholderDefinition.FMaxPlaceholderName, true) != 0)
                                {
                                    if (bIncludeSpeed == true || string.Compare(s, PlaceholderDefinition.SpeedPlaceholderName, true) != 0)
                                    {
                                        usedPlaceholderStrings.Add(s);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Markers
            List<CInspectraMarker> listMarkers = onlyUsed ? GetUsedMarkers() : new List<CInspectraMarker>(profileMarkers);
            foreach (CInspectraMarker m in listMarkers)
            {
                foreach (string s in m.GetPresentPlaceholderStrings(expressionCompiler, onlyUsed))
                {
                    if (!usedPlaceholderStrings.Contains(s))
                    {
                        if (includeBandAndMarkerPlaceholders == true || MarkerPlaceholderDefinition.IsMarkerPlaceholder(s, this) == false)
                        {
                            if (includeBandAndMarkerPlaceholders == true || BandPlaceholderDefinition.IsBandPlaceholder(s, this, false) == false)
                            {
                                if (includeFmax == true || string.Compare(s, PlaceholderDefinition.FMaxPlaceholderName,true) != 0)
                                {
                                    if (bIncludeSpeed == true || string.Compare(s, PlaceholderDefinition.SpeedPlaceholderName,true) != 0)
                                    {
                                        usedPlaceholderStrings.Add(s);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Combinations
            List<CInspectraCombination> listCombinations = onlyUsed ? GetUsedCombinations() : new List<CInspectraCombination>(profileCombinations);
            foreach (CInspectraCombination c in listCombinations)
            {
                foreach (string s in c.GetPresentPlaceholderStrings(expressionCompiler, onlyUsed))
                {
                    if (!usedPlaceholderStrings.Contains(s))
                    {
                        if (includeBandAndMarkerPlaceholders == true || MarkerPlaceholderDefinition.IsMarkerPlaceholder(s, this) == false)
                        {
                            if (includeBandAndMarkerPlaceholders == true || BandPlaceholderDefinition.IsBandPlaceholder(s, null, false) == false)  // all placeholders when searching for all combinations
                            {
                                if (includeFmax == true || string.Compare(s, PlaceholderDefinition.FMaxPlaceholderName,true) != 0)
                                {
                                    if (bIncludeSpeed == true || string.Compare(s, PlaceholderDefinition.SpeedPlaceholderName,true) != 0)
                                    {
                                        usedPlaceholderStrings.Add(s);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return usedPlaceholderStrings;
        }

        /// <summary>
        /// Removes every placeholder definition whose string matches no entry of the list, ignoring
        /// case; walking from the end keeps RemoveAt from shifting definitions not yet checked. An
        /// empty list removes all definitions.
        /// </summary>
        public void PrunePlaceholders(List<string> usedPlaceholderStrings)
        {
            for (int i = placeholders.Count - 1; i >= 0; i--)
            {
                bool keep = false;
                foreach (string s in usedPlaceholderStrings)
                {
                    if (string.Compare(s, placeholders[i].PlaceholderString, true) == 0)
                    {
                        keep = true;
                        break;
                    }
                }
                if (!keep)
                {
                    placeholders.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// Dry run of PrunePlaceholders: returns the strings that would be removed, in reverse
        /// order of the definitions, and changes nothing.
        /// </summary>
        public List<string> GetPlaceholdersToRemoveWhenPruning(List<string> usedPlaceholderStrings)
        {
            List<string> removedPlaceholders = new List<string>();
            for (int i = placeholders.Count - 1; i >= 0; i--)
            {
                bool keep = false;
                foreach (string s in usedPlaceholderStrings)
                {
                    if (string.Compare(s, placeholders[i].PlaceholderString, true) == 0)
                    {
                        keep = true;
                        break;
                    }
                }
                if (!keep)
                {
                    removedPlaceholders.Add(placeholders[i].PlaceholderString);
                }
            }
            return removedPlaceholders;     
        }

        /// <summary>
        /// Uses the shared static band filter, so setting AllPlaceholders here writes to the
        /// instance every profile uses. The compiler's Profile stays set to this profile after the
        /// method returns.
        /// </summary>
        private CExpressionCompilerBase CreateCompiler(IConfig config)
        {
            var compiler = config.CreateCompiler(true);
            compiler.InputFilter = InputFilterBands;
            compiler.InputFilter.AllPlaceholders = true;
            compiler.Profile = this;

            return compiler;
        }

        /// <summary>
        /// Gathers placeholders from all bands, markers and combinations, used or not, leaving out
        /// band, marker, fmax and speed placeholders, and drops every definition none of them
        /// references.
        /// </summary>
        public void PrunePlaceholders(IConfig config)
        {
            var compiler = CreateCompiler(config);

            var usedPlaceholderStrings = GetUsedPlaceholderStrings(compiler, false, false, false, false);
            PrunePlaceholders(usedPlaceholderStrings);
        }

        /// <summary>
        /// Adds a definition with a numeric default value for each string that no existing
        /// definition matches, ignoring case. The Placeholders list is rebuilt only when at least
        /// one definition was added, and the return value says whether that happened.
        /// </summary>
        public bool AddNewPlaceholdersToProfile(List<string> usedPlaceholderStrings)
        {
            List<PlaceholderDefinition> oldPlaceholders = this.Placeholders;
            // A separate copy, so clearing Placeholders below cannot empty the list that is then
            // added back.
            List<PlaceholderDefinition> newPlaceholders = new List<PlaceholderDefinition>(oldPlaceholders);
            foreach (string s in usedPlaceholderStrings)
            {
                bool keep = false;
                foreach (PlaceholderDefinition pd in oldPlaceholders)
                {
                    if (string.Compare(pd.PlaceholderString, s, true) == 0)
                    {
                        keep = true;
                        break;
                    }
                }
                if (!keep)
                {
                    PlaceholderDefinition newPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Any_DefaultValueNumeric);
                    newPlaceholder.PlaceholderString = s;
                    newPlaceholders.Add(newPlaceholder);
                }
            }
            if (oldPlaceholders.Count < newPlaceholders.Count)
            {
                this.Placeholders.Clear();
                this.Placeholders.AddRange(newPlaceholders);
                return true;
            }

            return false;
        }

        /// <summary>
        /// When new definitions were added, every used item is recompiled with the same compiler so
        /// its expressions see them; when none were added nothing is compiled.
        /// </summary>
        public void AddNewPlaceholdersToProfile(IConfig config)
        {
            var compiler = CreateCompiler(config);

            var usedPlaceholderStrings = GetUsedPlaceholderStrings(compiler, false, false, false, false);
            if (AddNewPlaceholdersToProfile(usedPlaceholderStrings))
            {
                Compile(compiler);
            }
        }

        /// <summary>
        /// Matches bands by their Number field rather than list index, and keeps scanning when a
        /// matching band lacks the event; returns null when no band with that number holds it.
        /// </summary>
        public ExpressionInfo GetLimitExpressionInfo(int bandNumber, int eventNumber)
        {
            CBandEvent bandEvent = null;
            foreach (CInspectraBand band in profileBands)
            {
                if (band.Number == bandNumber)
                {
                    bandEvent = band.GetBandEvent(eventNumber);
                    if (bandEvent != null)
                    {
                        break;
                    }
                }
            }

            if (bandEvent == null)
            {
                return null;
            }

            return bandEvent.LimitExpressionInfo;
        }

        /// <summary>
        /// Unused bands, markers and combinations are not compiled. The compiler's Profile points
        /// at this profile for the run and is reset to null at the end.
        /// </summary>
        public void Compile(CExpressionCompilerBase compiler)
        {
            compiler.Profile = this;

            foreach (CInspectraBand band in profileBands)
            {
                if (band.IsUsed)
                {
                    band.Compile(compiler);
                }
            }

            foreach (CInspectraMarker marker in profileMarkers)
            {
                if (marker.IsUsed)
                {
                    marker.Compile(compiler);
                }
            }

            foreach (CInspectraCombination combination in profileCombinations)
            {
                if (combination.IsUsed)
                {
                    combination.Compile(compiler);
                }
            }
            compiler.Profile = null;
        }

        public int GetNumberOfBands()
        {
            return profileBands.Count;
        }

        /// <summary>
        /// Indexes by list position, which the insert, remove and switch methods keep equal to the
        /// band number; returns null outside 0 to count - 1.
        /// </summary>
        public CInspectraBand GetBand(int bandNumber)
        {
            if (bandNumber >= 0 && bandNumber < profileBands.Count)
            {
                return profileBands[bandNumber];
            }
            return null;
        }

        public int GetNumberOfMarkers()
        {
            return profileMarkers.Count;
        }

        /// <summary>
        /// Same position lookup as GetBand, for markers.
        /// </summary>
        public CInspectraMarker GetMarker(int markerNumber)
        {
            if (markerNumber >= 0 && markerNumber < profileMarkers.Count)
            {
                return profileMarkers[markerNumber];
            }
            return null;
        }

        public int GetNumberOfCombinations()
        {
            return profileCombinations.Count;
        }

        /// <summary>
        /// Same position lookup as GetBand, for combinations.
        /// </summary>
        public CInspectraCombination GetCombination(int combinationNumber)
        {
            if (combinationNumber >= 0 && combinationNumber < profileCombinations.Count)
            {
                return profileCombinations[combinationNumber];
            }
            return null;
        }

        /// <summary>
        /// Appends to the caller's list in the order bands, markers, combinations; the list is not
        /// cleared first.
        /// </summary>
        public void GetAllExpressionInfos(List<ExpressionInfo> expressionInfos)
        {
            foreach (CInspectraBand band in profileBands)
            {
                band.GetAllExpressionInfos(expressionInfos);
            }
            foreach (CInspectraMarker marker in profileMarkers)
            {
                marker.GetAllExpressionInfos(expressionInfos);
            }
            foreach (CInspectraCombination combination in profileCombinations)
            {
                combination.GetAllExpressionInfos(expressionInfos);
            }
        }

        /// <summary>
        /// Does nothing when either number is out of range. Swaps the two markers' numbers and list
        /// positions, then rewrites placeholders so expressions still point at the same markers;
        /// SwitchMarkerPlaceholders runs after the swap, so it reads names from the new positions.
        /// </summary>
        public void SwitchMarkers(IConfig config, int markerNumber1, int markerNumber2)
        {
            CInspectraMarker marker1 = GetMarker(markerNumber1);
            CInspectraMarker marker2 = GetMarker(markerNumber2);
            if (marker1 == null || marker2 == null)
            {
                return;
            }
            marker1.MarkerNumber = markerNumber2;
            marker2.MarkerNumber = markerNumber1;
            profileMarkers[markerNumber2] = marker1;
            profileMarkers[markerNumber1] = marker2;

            SwitchMarkerPlaceholders(config, markerNumber1, markerNumber2);
        }

        /// <summary>
        /// The number is used directly as the list index. Markers after the removed one get their
        /// new index as number, so removing 2 from markers 0 to 4 turns 3 and 4 into 2 and 3.
        /// </summary>
        public void RemoveMarker(int markerNumber, bool updatePlaceholders, IConfig config)
        {
            profileMarkers.RemoveAt(markerNumber);
            if (markerNumber < profileMarkers.Count)
            {
                for (int i = markerNumber; i < profileMarkers.Count; i++)
                {
                    profileMarkers[i].MarkerNumber = i;
                }
            }

            // Placeholders that resolve to marker numbers from markerNumber + 1 upward are lowered
            // by one.
            if (updatePlaceholders)
            {
                DecreaseMarkerNumberOfPlaceholders(config, markerNumber + 1, 1);
            }
        }

        /// <summary>
        /// Fails when the list already holds GlobalMaxNumberOfMarkers or when MarkerNumber lies
        /// beyond the end; a number equal to the count appends. The new marker goes in at its own
        /// MarkerNumber and every later marker's number rises by one, so inserting number 1 into 0
        /// to 2 turns the old 1 and 2 into 2 and 3.
        /// </summary>
        public bool InsertMarker(CInspectraMarker newMarker, bool updatePlaceholders, IConfig config)
        {
            if (profileMarkers.Count >= GlobalMaxNumberOfMarkers)
            {
                return false;
            }
            if (newMarker.MarkerNumber > profileMarkers.Count)
            {
                return false;
            }

            profileMarkers.Insert(newMarker.MarkerNumber, newMarker);
            for (int i = newMarker.MarkerNumber + 1; i < profileMarkers.Count; i++)
            {
                profileMarkers[i].MarkerNumber += 1;
            }

            // Placeholders resolving to numbers from MarkerNumber + 1 upward are raised by one.
            if (updatePlaceholders)
            {
                IncreaseMarkerNumberOfPlaceholders(config, newMarker.MarkerNumber + 1, 1);
            }

            return true;
        }

        /// <summary>
        /// Band counterpart of SwitchMarkers: swaps numbers and positions, then rewrites band
        /// placeholders; nothing happens when either number is out of range.
        /// </summary>
        public void SwitchBands(IConfig config, int bandNumber1, int bandNumber2)
        {
            CInspectraBand band1 = GetBand(bandNumber1);
            CInspectraBand band2 = GetBand(bandNumber2);
            if (band1 == null || band2 == null)
            {
                return;
            }
            band1.Number = bandNumber2;
            band2.Number = bandNumber1;
            profileBands[bandNumber2] = band1;
            profileBands[bandNumber1] = band2;

            SwitchBandPlaceholders(config, bandNumber1, bandNumber2);
        }

        /// <summary>
        /// Removes by list index and renumbers the later bands to their new positions; placeholders
        /// from bandNumber + 1 upward are lowered by one when requested.
        /// </summary>
        public void RemoveBand(int bandNumber, bool updatePlaceholders, IConfig config)
        {
            profileBands.RemoveAt(bandNumber);
            if (bandNumber < profileBands.Count)
            {
                for (int i = bandNumber; i < profileBands.Count; i++)
                {
                    profileBands[i].Number = i;
                }
            }

            if (updatePlaceholders)
            {
                DecreaseBandNumberOfPlaceholders(config, bandNumber + 1, 1);
            }
        }

        /// <summary>
        /// The limit here is this profile's CurrentMaximumNumberOfBands rather than a global
        /// constant. As with markers, a Number equal to the count appends, and later bands' numbers
        /// rise by one.
        /// </summary>
        public bool InsertBand(CInspectraBand newBand, bool updatePlaceholders, IConfig config)
        {
            if (profileBands.Count >= CurrentMaximumNumberOfBands)
            {
                return false;
            }
            if (newBand.Number > profileBands.Count)
            {
                return false;
            }

            profileBands.Insert(newBand.Number, newBand);
            for (int i = newBand.Number + 1; i < profileBands.Count; i++)
            {
                profileBands[i].Number += 1;
            }

            if (updatePlaceholders)
            {
                IncreaseBandNumberOfPlaceholders(config, newBand.Number + 1, 1);
            }

            return true;
        }

        /// <summary>
        /// Swaps numbers and positions only; no expression text is rewritten for combinations.
        /// </summary>
        public void SwitchCombinations(IConfig config, int combinationNumber1, int combinationNumber2)
        {
            CInspectraCombination combination1 = GetCombination(combinationNumber1);
            CInspectraCombination combination2 = GetCombination(combinationNumber2);
            if (combination1 == null || combination2 == null)
            {
                return;
            }
            combination1.CombinationNumber = combinationNumber2;
            combination2.CombinationNumber = combinationNumber1;
            profileCombinations[combinationNumber2] = combination1;
            profileCombinations[combinationNumber1] = combination2;
        }

        /// <summary>
        /// Renumbers the later combinations to their new positions and touches no placeholders.
        /// </summary>
        public void RemoveCombination(int combinationNumber, IConfig config)
        {
            profileCombinations.RemoveAt(combinationNumber);
            if (combinationNumber < profileCombinations.Count)
            {
                for (int i = combinationNumber; i < profileCombinations.Count; i++)
                {
                    profileCombinations[i].CombinationNumber = i;
                }
            }
        }

        /// <summary>
        /// Same checks and renumbering as InsertMarker, capped by GlobalMaxNumberOfCombinations and
        /// without placeholder updates.
        /// </summary>
        public bool InsertCombination(CInspectraCombination newCombination, IConfig config)
        {
            if (profileCombinations.Count >= GlobalMaxNumberOfCombinations)
            {
                return false;
            }
            if (newCombination.CombinationNumber > profileCombinations.Count)
            {
                return false;
            }

            profileCombinations.Insert(newCombination.CombinationNumber, newCombination);

            for (int i = newCombination.CombinationNumber + 1; i < profileCombinations.Count; i++)
            {
                profileCombinations[i].CombinationNumber += 1;
            }

            return true;
        }

        /// <summary>
        /// These four wrappers only choose the direction passed to ChangeBandNumberOfPlaceholders
        /// or ChangeMarkerNumberOfPlaceholders.
        /// </summary>
        public void IncreaseBandNumberOfPlaceholders(IConfig config, int bandNumberFrom, int numberToIncrease)
        {
            ChangeBandNumberOfPlaceholders(config, bandNumberFrom, numberToIncrease, true);
        }

        public void DecreaseBandNumberOfPlaceholders(IConfig config, int bandNumberFrom, int numberToDecrease)
        {
            ChangeBandNumberOfPlaceholders(config, bandNumberFrom, numberToDecrease, false);
        }

        public void IncreaseMarkerNumberOfPlaceholders(IConfig config, int markerNumberFrom, int numberToIncrease)
        {
            ChangeMarkerNumberOfPlaceholders(config, markerNumberFrom, numberToIncrease, true);
        }

        public void DecreaseMarkerNumberOfPlaceholders(IConfig config, int markerNumberFrom, int numberToDecrease)
        {
            ChangeMarkerNumberOfPlaceholders(config, markerNumberFrom, numberToDecrease, false);
        }
        
        /// <summary>
        /// Snapshot mode uses the snapshot sample count; the value itself comes from the numeric
        /// overload.
        /// </summary>
        public static double GetMaxFrequency( InspectraSpectrumProfile profile, int inputTimebase, bool bSnapshotMode )
        {
            int numberOfSamples;

            if (bSnapshotMode)
            {
                numberOfSamples = profile.NumberOfSamplesSnapshots;
            }
            else
            {
                numberOfSamples = profile.NumberOfSamples;
            }

            return (GetMaxFrequency(numberOfSamples, profile.OrderEnable, profile.OrderResolution, inputTimebase));
        }

        public static double GetMaxFrequency(int numberOfSamples, bool bOrder, double orderResolution, int inputTimebase)
        {
            // Multiplies the resolution by samples / 2.56 - 1: 1024 samples with order analysis
            // off and timebase 1000 give 10,000,000 / 1000 / 1024 = 9.765625 per line, times 399
            // is about 3896.5.
            return (GetFrequencyResolution(numberOfSamples, bOrder, orderResolution, inputTimebase) * (((double)numberOfSamples / 2.56) - 1D));
        }

        /// <summary>
        /// Same sample-count choice as GetMaxFrequency, feeding the numeric overload.
        /// </summary>
        public static double GetFrequencyResolution( InspectraSpectrumProfile profile, int inputTimebase, bool bSnapshotMode )
        {
            int numberOfSamples;

            if (bSnapshotMode)
            {
                numberOfSamples = profile.NumberOfSamplesSnapshots;
            }
            else
            {
                numberOfSamples = profile.NumberOfSamples;
            }

            return (GetFrequencyResolution(numberOfSamples, profile.OrderEnable, profile.OrderResolution, inputTimebase));
        }

        public static double GetFrequencyResolution(int numberOfSamples, bool bOrder, double orderResolution, int inputTimebase)
        {
            double frequencyResolution;
            // Without order analysis the result is 10,000,000 / inputTimebase / numberOfSamples;
            // with it, 1 / numberOfSamples / orderResolution. A zero divisor yields infinity,
            // since the division is done in double.
            if (!bOrder)
            {
                frequencyResolution = 10000000.0 / inputTimebase / numberOfSamples;
            }
            else
            {
                frequencyResolution = 1.0 / numberOfSamples / orderResolution;
            }

            return (frequencyResolution);
        }

        /// <summary>
        /// Passes the same old-to-new name map to every band, marker and combination, used or not.
        /// </summary>
        public override void PerformPlaceholderNameChangesInProfile(Dictionary<string, string> nameChanges)
        {
            foreach (CInspectraBand band in profileBands)
            {
                band.PerformPlaceholderNameChanges(nameChanges);
            }

            foreach (CInspectraMarker marker in profileMarkers)
            {
                marker.PerformPlaceholderNameChanges(nameChanges);
            }

            foreach (CInspectraCombination combination in profileCombinations)
            {
                combination.PerformPlaceholderNameChanges(nameChanges);
            }
        }

        /// <summary>
        /// Stops at the first item that needs a change; false means no band, marker or combination
        /// does.
        /// </summary>
        public override bool PlaceholderNameChangesRequired(Dictionary<string, string> placeholderNameChanges)
        {
            foreach (CInspectraBand band in profileBands)
            {
                if (band.PlaceholderNameChangesRequired(placeholderNameChanges))
                {
                    return (true);
                }
            }

            foreach (CInspectraMarker marker in profileMarkers)
            {
                if (marker.PlaceholderNameChangesRequired(placeholderNameChanges))
                {
                    return (true);
                }
            }

            foreach (CInspectraCombination combination in profileCombinations)
            {
                if (combination.PlaceholderNameChangesRequired(placeholderNameChanges))
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Only ever sets flags to true, so the caller's initial values are the starting state and
        /// a flag already true stays true; a single profile with bands among many is enough to set
        /// bBandsRequired.
        /// </summary>
        public static void GetRequiredExportKeywords(List<InspectraSpectrumProfile> profiles, ref bool bBandsRequired, ref bool bMarkersRequired, ref bool bPlaceholdersRequired)
        {
            foreach (InspectraSpectrumProfile profile in profiles)
            {
                if (profile.ProfileBands.Count > 0)
                {
                    bBandsRequired = true;
                }
                if (profile.ProfileMarkers.Count > 0)
                {
                    bMarkersRequired = true;
                }
                if (profile.Placeholders.Count > 0)
                {
                    bPlaceholdersRequired = true;
                }
            }
        }

        // L a d e n / o p s l a a n -------------------------------
        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            // The base element gets, in this order, the calculation properties, a
            // MaximumNumberOfBands element, and Bands, Markers and Combinations containers; the
            // containers are written even when empty.
            XmlElement profileNode = base.SaveToXml(doc, bHash);
            // CalculationProperties
            profileNode.AppendChild(calculationProperties.SaveToXml(doc, bHash));
            // Results:
            XmlElement bandsElement = doc.CreateElement("Bands");
            XmlElement markersElement = doc.CreateElement("Markers");
            XmlElement combinationsElement = doc.CreateElement("Combinations");

            qualelia.Utility.XmlHelper.AddElement(profileNode, "MaximumNumberOfBands", currentMaximumNumberOfBands);

            foreach (CInspectraBand band in ProfileBands)
            {
                bandsElement.AppendChild(band.SaveToXml(doc));
            }
            foreach (CInspectraMarker marker in ProfileMarkers)
            {
                markersElement.AppendChild(marker.SaveToXml(doc));
            }
            foreach (CInspectraCombination combination in ProfileCombinations)
            {
                combinationsElement.AppendChild(combination.SaveToXml(doc));
            }
            profileNode.AppendChild(bandsElement);
            profileNode.AppendChild(markersElement);
            profileNode.AppendChild(combinationsElement);

            return profileNode;
        }

        public override void LoadFromXmlWithReuse(XmlNode profileNode)
        {
            // Updates the existing band, marker and combination objects in place, matched by
            // number used as list index, instead of rebuilding the lists. Any exception inside,
            // including the invalid-file ones thrown here, is caught and logged at debug level, so
            // the caller sees a normal return and the profile may be only partly loaded.
            try
            {
                base.LoadFromXmlWithReuse(profileNode);
                // Results:
                XmlElement bandsElement = profileNode["Bands"];
                XmlNode markersElement = profileNode["Markers"];
                XmlNode combinationsElement = profileNode["Combinations"];

                if (bandsElement == null)
                {
                    throw new AlviTroException("InvalidIoConfigFile");
                }
                int highestBandNr = -1;
                // A missing element falls back to the larger of the default and the current band
                // count, so a profile with 80 bands keeps a limit of 80.
                currentMaximumNumberOfBands = qualelia.Utility.XmlHelper.LoadElementInt(profileNode, "MaximumNumberOfBands", Math.Max(CurrentMaximumNumberOfBandsDefault, ProfileBands.Count));
                foreach (XmlNode bandNode in bandsElement.ChildNodes)
                {
                    if (!bandNode.Name.Equals("Band"))
                    {
                        continue;
                    }
                    int bandNr = qualelia.Utility.XmlHelper.LoadElementInt(bandNode, "BandNumber");
                    if (bandNr < 0 || bandNr >= currentMaximumNumberOfBands)
                    {
                        throw (new AlviTroException("InvalidIoConfigFile"));
                    }
                    highestBandNr = Math.Max(bandNr, highestBandNr);

                    bool reuse = false;
                    // An existing band at that index is reloaded in place; otherwise a new band is
                    // appended, which puts it at index bandNr only when numbers arrive in
                    // ascending order without gaps.
                    CInspectraBand band = GetBand(bandNr);
                 
                    if (band == null)
                    {
                        band = new CInspectraBand();
                        band.EventMode = EventMode;
                        reuse = false;
                    }
                    else
                    {
                        reuse = true;
                    }

                    band.LoadFromXml(bandNode);

                    if (!reuse)
                    {
                        ProfileBands.Add(band);
                    }
                }
                // Removes bands past the highest number read: 5 bands with highest 2 give i = 2
                // and leave bands 0 to 2. With no Band nodes the highest stays -1 and every band
                // is removed.
                for (int i = profileBands.Count - highestBandNr - 1; i > 0 && profileBands.Count > 0; i--)
                {
                    profileBands.RemoveAt(profileBands.Count - 1);
                }

                // A missing Markers element leaves the marker list untouched; the same holds for
                // combinations below.
                if (markersElement != null)
                {
                    int highestMarkerNr = -1;
                    foreach (XmlNode markerNode in markersElement.ChildNodes)
                    {
                        if (!markerNode.Name.Equals("Marker"))
                        {
                            continue;
                        }
                        int markerNr = qualelia.Utility.XmlHelper.LoadElementInt(markerNode, "MarkerNumber");
                        // Marker numbers must lie in 0 to GlobalMaxNumberOfMarkers - 1, whereas
                        // bands use the per-profile limit.
                        if (markerNr < 0 || markerNr >= GlobalMaxNumberOfMarkers)
                        {
                            throw (new AlviTroException("InvalidIoConfigFile"));
                        }
                        highestMarkerNr = Math.Max(markerNr, highestMarkerNr);

                        bool reuse = false;
                        CInspectraMarker marker = GetMarker(markerNr);
                        if (marker == null)
                        {
                            marker = new CInspectraMarker();
                            reuse = false;
                        }
                        else
                        {
                            reuse = true;
                        }

                        marker.LoadFromXml(markerNode);

                        if (!reuse)
                        {
                            profileMarkers.Add(marker);
                        }
                    }
                    // Same trimming as for bands: markers beyond the highest number read are
                    // removed from the end.
                    for (int i = profileMarkers.Count - highestMarkerNr - 1; i > 0 && profileMarkers.Count > 0; i--)
                    {
                        profileMarkers.RemoveAt(profileMarkers.Count - 1);
                    }
                }

                if (combinationsElement != null)
                {
                    int highestCombinNr = -1;
                    foreach (XmlNode combinationNode in combinationsElement.ChildNodes)
                    {
                        if (!combinationNode.Name.Equals("Combination"))
                        {
                            continue;
                        }
                        int combinNr = qualelia.Utility.XmlHelper.LoadElementInt(combinationNode, "CombinationNumber");
                        if (combinNr < 0 || combinNr >= GlobalMaxNumberOfCombinations)
                        {
                            throw (new AlviTroException("InvalidIoConfigFile"));
                        }
                        highestCombinNr = Math.Max(combinNr, highestCombinNr);

                        bool reuse = false;
                        CInspectraCombination combination = GetCombination(combinNr);
                        if (combination == null)
                        {
                            combination = new CInspectraCombination();
                            reuse = false;
                        }
                        else
                        {
                            reuse = true;
                        }

                        combination.LoadFromXml(combinationNode);

                        if (!reuse)
                        {
                            profileCombinations.Add(combination);
                        }
                    }
                    // Same trimming for combinations beyond the highest number read.
                    for (int i = profileCombinations.Count - highestCombinNr - 1; i > 0 && profileCombinations.Count > 0; i--)
                    {
                        profileCombinations.RemoveAt(profileCombinations.Count - 1);
                    }
                }

                // CalculationProperties
                calculationProperties.LoadFromXml(profileNode);
            }
            catch (Exception e)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Load xml with reuse exception, stack trace = " + e.StackTrace);
            }
        }

        public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
        {
            // Rebuilds bands, markers and combinations from scratch. Band numbers must run 0, 1, 2
            // in document order and stay below the band limit, or the load throws; markers and
            // combinations are taken in document order without checking their numbers.
            base.LoadFromXml(profileNode, bCreateNewInternalId);
            // Results:
            XmlElement bandsElement = profileNode["Bands"];
            XmlNode markersElement = profileNode["Markers"];
            XmlNode combinationsElement = profileNode["Combinations"];

            if (bandsElement == null)
            {
                throw new AlviTroException("InvalidIoConfigFile");
            }

            // Read before the list is cleared, so the fallback still uses the old band count.
            currentMaximumNumberOfBands = qualelia.Utility.XmlHelper.LoadElementInt(profileNode, "MaximumNumberOfBands", Math.Max(CurrentMaximumNumberOfBandsDefault, ProfileBands.Count));

            ProfileBands.Clear();
            foreach (XmlNode bandNode in bandsElement.ChildNodes)
            {
                if (!bandNode.Name.Equals("Band"))
                {
                    continue;
                }
                int bandNr = qualelia.Utility.XmlHelper.LoadElementInt(bandNode, "BandNumber");
                if (bandNr < 0 || bandNr > currentMaximumNumberOfBands - 1)
                {
                    throw (new AlviTroException("InvalidIoConfigFile"));
                }
                // Each band's number must equal the count loaded so far, which forces gapless
                // ascending order: a document whose first band is numbered 1 throws at once.
                if (bandNr != ProfileBands.Count)
                {
                    throw (new AlviTroException("InvalidIoConfigFile"));
                }

                // A non-negative Function element picks the function band type, otherwise a
                // non-negative Position element picks the position band type, otherwise the plain
                // band; Function wins when both are present.
                int function = qualelia.Utility.XmlHelper.LoadElementInt(bandNode, "Function", -1);
                int position = qualelia.Utility.XmlHelper.LoadElementInt(bandNode, "Position", -1);
                CInspectraBand band;
                if (function >= 0)
                {
                    band = new CInspectraBandWithFunction();
                }
                else if (position >= 0)
                {
                    band = new CInspectraBandWithPosition();
                }
                else
                {
                    band = new CInspectraBand();
                }

                if (band != null)
                {
                    // Set before LoadFromXml, so the band loads with the profile's mode already in
                    // place.
                    band.EventMode = EventMode;
                }
                band.LoadFromXml(bandNode);
                ProfileBands.Add(band);
            }

            profileMarkers.Clear();
            if (markersElement != null)
            {
                foreach (XmlNode markerNode in markersElement.ChildNodes)
                {
                    if (!markerNode.Name.Equals("Marker"))
                    {
                        continue;
                    }
                    CInspectraMarker marker = new CInspectraMarker();
                    marker.LoadFromXml(markerNode);
                    profileMarkers.Add(marker);
                }
            }

            profileCombinations.Clear();
            if (combinationsElement != null)
            {
                foreach (XmlNode combinationNode in combinationsElement.ChildNodes)
                {
                    if (!combinationNode.Name.Equals("Combination"))
                    {
                        continue;
                    }
                    CInspectraCombination combination = new CInspectraCombination();
                    combination.LoadFromXml(combinationNode);
                    profileCombinations.Add(combination);
                }
            }

            // CalculationProperties
            calculationProperties.LoadFromXml(profileNode);
            // Calculation properties load last; their identifier is overwritten with the profile's
            // only when a new internal id was created.
            if (bCreateNewInternalId)
                calculationProperties.Identifier = Identifier;
        }
        // -------------------------

        private void SwitchBandPlaceholders(IConfig config, int bandNumber1, int bandNumber2)                        // switch placeholders such as ${B:mean:2}  to : ${B:mean,2} when switching band2 and band3
        {
            // Collects every expression of bands, markers and combinations and, for each that
            // compiled, finds placeholders that resolve to one of the two bands and rewrites their
            // number or name to the other band's. Expressions without a compiled form are skipped
            // without being compiled first.
            var expressionInfos = new List<ExpressionInfo>();
            this.GetAllExpressionInfos(expressionInfos);
            var compiler = config.CreateCompiler(true);
            compiler.Profile = this;

            CInspectraBand band1 = GetBand(bandNumber1);
            CInspectraBand band2 = GetBand(bandNumber2);
            if (band1 == null || band2 == null)
            {
                return;
            }
            // Names are read after SwitchBands has swapped the list positions, so they belong to
            // the bands now at those indices.
            string bandName1 = band1.BandName;
            string bandName2 = band2.BandName;

            foreach (ExpressionInfo ei in expressionInfos)
            {
                if (ei.CompiledExpression != null) // == null if expression not valid!!
                {
                    HashSet<string> placeholderStrings = new HashSet<string>();
                    ei.CompiledExpression.GetPlaceholders(placeholderStrings);
                    var replacements = new Dictionary<string, string>();
                    bool change = false;
                    foreach (string placeholderString in placeholderStrings)
                    {
                        CInspectraBand bandForPlaceholder = null;
                        SpecialPlaceholderType specialPlaceholderType = SpecialPlaceholderType.Center;
                        string modifiedPlaceholderString = null;
                        bool messedUp = false;
                        // A placeholder is rewritten only when it resolves to a band, is not
                        // flagged messedUp, and either has an expression or is of a special type
                        // that needs none.
                        ExpressionInfo expressionInfo = BandPlaceholderDefinition.ParseIdToExpressionInfo(placeholderString, this, ref bandForPlaceholder, ref specialPlaceholderType, ref messedUp);
                        if (bandForPlaceholder != null && 
                            (expressionInfo != null || SpecialPlaceholderDefinition.RequiresExpression(specialPlaceholderType) == false) && 
                            messedUp == false)
                        {
                            if (bandForPlaceholder.Number == bandNumber1)
                            {
                                modifiedPlaceholderString = BandPlaceholderDefinition.ReplaceBandNumberOrNameInBandPlaceholder(placeholderString, bandName2, bandNumber2, messedUp);
                            }
                            else if (bandForPlaceholder.Number == bandNumber2)
                            {
                                modifiedPlaceholderString = BandPlaceholderDefinition.ReplaceBandNumberOrNameInBandPlaceholder(placeholderString, bandName1, bandNumber1, messedUp);
                            }
                        }
                        if (modifiedPlaceholderString != null)
                        {
                            // Both forms are converted with GetPlaceholderStringWithBrackets
                            // before going into the map, so keys and values have the same shape.
                            string oldS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeholderString);
                            string newS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(modifiedPlaceholderString);
                            replacements[oldS] = newS;
                            change = true;
                        }
                    }
                    // All changes for one expression go through a single ReplacePlaceholders call,
                    // and the expression is recompiled only when something changed.
                    if (change == true)
                    {
                        ei.Expression = PlaceholderDefinition.ReplacePlaceholders(ei.Expression, replacements);
                        compiler.CompileExpression(ei, false, true);
                    }
                }
            }
        }

        private void SwitchMarkerPlaceholders(IConfig config, int markerNumber1, int markerNumber2)                        // switch placeholders such as ${M:2}  to : ${M,2} when switching marker2 and marker3
        {
            // Marker counterpart of SwitchBandPlaceholders; here a placeholder is rewritten only
            // when it resolves to a marker with an expression, with no exception for special
            // types.
            var expressionInfos = new List<ExpressionInfo>();
            this.GetAllExpressionInfos(expressionInfos);
            var compiler = config.CreateCompiler(true);
            compiler.Profile = this;

            CInspectraMarker marker1 = GetMarker(markerNumber1);
            CInspectraMarker marker2 = GetMarker(markerNumber2);
            if (marker1 == null || marker2 == null)
            {
                return;
            }
            string markerName1 = marker1.MarkerName;
            string markerName2 = marker2.MarkerName;

            foreach (ExpressionInfo ei in expressionInfos)
            {
                if (ei.CompiledExpression != null) // == null if expression not valid!!
                {
                    HashSet<string> placeholderStrings = new HashSet<string>();
                    ei.CompiledExpression.GetPlaceholders(placeholderStrings);
                    var replacements = new Dictionary<string, string>();
                    bool change = false;
                    foreach (string placeholderString in placeholderStrings)
                    {
                        CInspectraMarker markerForPlaceholder = null;
                        SpecialPlaceholderType specialPlaceholderType = SpecialPlaceholderType.Center;
                        string modifiedPlaceholderString = null;
                        bool messedUp = false;
                        ExpressionInfo expressionInfo = MarkerPlaceholderDefinition.ParseIdToExpressionInfo(placeholderString, this, ref markerForPlaceholder, ref specialPlaceholderType, ref messedUp);
                        if (expressionInfo != null && markerForPlaceholder != null && messedUp == false)
                        {
                            if (markerForPlaceholder.MarkerNumber == markerNumber1)
                            {
                                modifiedPlaceholderString = MarkerPlaceholderDefinition.ReplaceMarkerNumberOrNameInMarkerPlaceholder(placeholderString, markerName2, markerNumber2, messedUp);
                            }
                            else if (markerForPlaceholder.MarkerNumber == markerNumber2)
                            {
                                modifiedPlaceholderString = MarkerPlaceholderDefinition.ReplaceMarkerNumberOrNameInMarkerPlaceholder(placeholderString, markerName1, markerNumber1, messedUp);
                            }
                        }
                        if (modifiedPlaceholderString != null)
                        {
                            string oldS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeholderString);
                            string newS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(modifiedPlaceholderString);
                            replacements[oldS] = newS;
                            change = true;
                        }
                    }
                    if (change == true)
                    {
                        ei.Expression = PlaceholderDefinition.ReplacePlaceholders(ei.Expression, replacements);
                        compiler.CompileExpression(ei, false, true);
                    }
                }
            }
        }

        private void ChangeBandNumberOfPlaceholders(IConfig config, int bandNumberFrom, int numberToChange, bool increaseTrueDecreaseFalse)        // +1 for increase; -1 for decrease
        {
            // Shifts numbers for every placeholder resolving to a band numbered bandNumberFrom or
            // higher by sign * numberToChange: from 4 with a decrease of 1, a placeholder for band
            // 5 becomes band 4 and one for band 3 is kept. The new placeholder is built with an
            // empty name and the new number.
            var expressionInfos = new List<ExpressionInfo>();
            this.GetAllExpressionInfos(expressionInfos);
            var compiler = config.CreateCompiler(true);
            compiler.Profile = this;

            int sign = increaseTrueDecreaseFalse ? 1 : -1;

            foreach (ExpressionInfo ei in expressionInfos)
            {
                // Each expression is compiled first so CompiledExpression reflects the current
                // text before its placeholders are read; expressions that still fail to compile
                // are skipped.
                compiler.CompileExpression(ei, false, true);
                if (ei.CompiledExpression != null) // == null if expression not valid!!
                {
                    HashSet<string> placeholderStrings = new HashSet<string>();
                    ei.CompiledExpression.GetPlaceholders(placeholderStrings);
                    var replacements = new Dictionary<string, string>();
                    bool change = false;
                    foreach (string placeholderString in placeholderStrings)
                    {
                        CInspectraBand bandForPlaceholder = null;
                        SpecialPlaceholderType specialPlaceholderType = SpecialPlaceholderType.Center;
                        string modifiedPlaceholderString = null;
                        bool messedUp = false;
                        ExpressionInfo expressionInfo = BandPlaceholderDefinition.ParseIdToExpressionInfo(placeholderString, this, ref bandForPlaceholder, ref specialPlaceholderType, ref messedUp);
                        if (bandForPlaceholder != null && 
                            (expressionInfo != null || SpecialPlaceholderDefinition.RequiresExpression(specialPlaceholderType) == false) &&
                            messedUp == false)
                        {
                            if (bandForPlaceholder.Number >= bandNumberFrom)
                            {
                                int newBandNumber = bandForPlaceholder.Number + sign * numberToChange;
                                modifiedPlaceholderString = BandPlaceholderDefinition.ReplaceBandNumberOrNameInBandPlaceholder(placeholderString, String.Empty, newBandNumber, false);
                            }
                        }
                        if (modifiedPlaceholderString != null)
                        {
                            string oldS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeholderString);
                            string newS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(modifiedPlaceholderString);
                            replacements[oldS] = newS;
                            change = true;
                        }
                    }
                    if (change == true)
                    {
                        ei.Expression = PlaceholderDefinition.ReplacePlaceholders(ei.Expression, replacements);
                        compiler.CompileExpression(ei, false, true);
                    }
                }
            }
        }

        private void ChangeMarkerNumberOfPlaceholders(IConfig config, int markerNumberFrom, int numberToChange, bool increaseTrueDecreaseFalse)        // +1 for increase; -1 for decrease
        {
            // Marker counterpart of ChangeBandNumberOfPlaceholders with the same threshold and
            // shift: InsertMarker at number 1 calls it with a start of 2 and +1, so a placeholder
            // for marker 2 becomes marker 3.
            var expressionInfos = new List<ExpressionInfo>();
            this.GetAllExpressionInfos(expressionInfos);
            var compiler = config.CreateCompiler(true);
            compiler.Profile = this;

            int sign = increaseTrueDecreaseFalse ? 1 : -1;

            foreach (ExpressionInfo ei in expressionInfos)
            {
                compiler.CompileExpression(ei, false, true);
                if (ei.CompiledExpression != null) // == null if expression not valid!!
                {
                    HashSet<string> placeholderStrings = new HashSet<string>();
                    ei.CompiledExpression.GetPlaceholders(placeholderStrings);
                    var replacements = new Dictionary<string, string>();
                    bool change = false;
                    foreach (string placeholderString in placeholderStrings)
                    {
                        CInspectraMarker markerForPlaceholder = null;
                        SpecialPlaceholderType specialPlaceholderType = SpecialPlaceholderType.Center;
                        string modifiedPlaceholderString = null;
                        bool messedUp = false;
                        ExpressionInfo expressionInfo = MarkerPlaceholderDefinition.ParseIdToExpressionInfo(placeholderString, this, ref markerForPlaceholder, ref specialPlaceholderType, ref messedUp);
                        if (markerForPlaceholder != null && 
                            (expressionInfo != null || SpecialPlaceholderDefinition.RequiresExpression(specialPlaceholderType) == false) &&
                            messedUp == false)
                        {
                            if (markerForPlaceholder.MarkerNumber >= markerNumberFrom)
                            {
                                int newMarkerNumber = markerForPlaceholder.MarkerNumber + sign * numberToChange;
                                modifiedPlaceholderString = MarkerPlaceholderDefinition.ReplaceMarkerNumberOrNameInMarkerPlaceholder(placeholderString, String.Empty, newMarkerNumber, false);
                            }
                        }
                        if (modifiedPlaceholderString != null)
                        {
                            string oldS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeholderString);
                            string newS = PlaceholderDefinition.GetPlaceholderStringWithBrackets(modifiedPlaceholderString);
                            replacements[oldS] = newS;
                            change = true;
                        }
                    }
                    if (change == true)
                    {
                        ei.Expression = PlaceholderDefinition.ReplacePlaceholders(ei.Expression, replacements);
                        compiler.CompileExpression(ei, false, true);
                    }
                }
            }
        }
    }
}
