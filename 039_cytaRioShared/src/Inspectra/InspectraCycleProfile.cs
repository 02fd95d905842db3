/*
 * Holds the settings for cycle-based Inspectra profiles and for their teach variants, and stores
 * them in profile XML. InspectraCycleProfile passes most of its settings through to one
 * calculation-properties object that it owns, and copies its own Identifier into that object
 * whenever the object is created or replaced or the id changes. The teach property classes extend
 * the cycle and spectrum calculation properties with learning and monitoring settings. Each one
 * layers equality, copying, saving and loading on top of its base class: the base step runs first
 * and the teach fields follow. InspectraCycleTeachProfile views the shared calculation properties
 * as the teach type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraCycleProfile : InspectraProfileBase
    {
        /// <summary>
        /// Holds all the calculation settings that the pass-through properties below read and
        /// write; the teach profile relies on this being the teach subtype.
        /// </summary>
        protected InspectraCycleCalculationProperties calculationProperties;

        /// <summary>
        /// Used by subclasses such as InspectraCycleTeachProfile: whatever profile type is passed
        /// in, the calculation properties start as the teach subtype, so TeachCalculationProperties
        /// can cast them.
        /// </summary>
        public InspectraCycleProfile(ProfileBaseType t) : base(t)
        {
            calculationProperties = new InspectraCycleTeachCalculationProperties();
            calculationProperties.Identifier = Identifier;
        }
        
        public InspectraCycleProfile() : base(ProfileBaseType.Cycle)
        {
            calculationProperties = new InspectraCycleCalculationProperties();
            calculationProperties.Identifier = Identifier;
        }

        /// <summary>
        /// The unit is kept in the calculation properties, not in the profile, so a replaced
        /// properties object brings its own unit with it.
        /// </summary>
        public override EnumOrString<InspectraUnit> SensorUnit
        {
            get { return calculationProperties.SensorUnit; }
            set { calculationProperties.SensorUnit = value; }
        }

        /// <summary>
        /// Keeps the calculation properties tagged with the profile's current Identifier after the
        /// base has handled the id change.
        /// </summary>
        protected override void OnInternalIdChanged()
        {
            base.OnInternalIdChanged();
            calculationProperties.Identifier = Identifier;
        }

        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraCycleProfile();
        }

        /// <summary>
        /// Setting a new object also stamps it with this profile's Identifier, so properties taken
        /// from elsewhere become bound to this profile.
        /// </summary>
        public InspectraCycleCalculationProperties CalculationProperties
        {
            get { return calculationProperties; }
            set
            {
                calculationProperties = value; 
                calculationProperties.Identifier = Identifier;
            }
        }

        public int NrSamplesPerSubCycle
        {
            get { return calculationProperties.NrSamplesPerSubCycle; }
            set { calculationProperties.NrSamplesPerSubCycle = value; }
        }
       
        /// <summary>
        /// This is the only pass-through setting that refreshes the placeholders after a change;
        /// the others just forward the value.
        /// </summary>
        public int NrCyclesPerCalculation
        {
            get => calculationProperties.NrCyclesPerCalculation;
            set
            {
                calculationProperties.NrCyclesPerCalculation = value;
                UpdatePlaceholders();
            }
        }

        public InspectraAveragingType AveragingType
        {
            get => calculationProperties.AveragingType;
            set => calculationProperties.AveragingType = value;
        }

        public bool UseSubCycles
        {
            get { return calculationProperties.UseSubCycles; }
            set { calculationProperties.UseSubCycles = value; }
        }

        /// <summary>
        /// number of sub cycles + the main cycle = number of cycles.
        /// </summary>
        public int NrSubCycles
        {
            get { return calculationProperties.NrSubCycles; }
            set { calculationProperties.NrSubCycles = value; }
        }

        public InspectraTriggerMode TriggerMode
        {
            get { return calculationProperties.TriggerMode; }
            set { calculationProperties.TriggerMode = value; }
        }

        /// <summary>
        /// True when the configured fixed band count does not exceed GetMaxNumberOfBands(), for
        /// example 50 bands or fewer when RealNrSamplesPerCycle is 101.
        /// </summary>
        public bool ValidFixedNumberOfBands
        {
            get { return CalculationProperties.FixedNumberOfBands <= GetMaxNumberOfBands(); }
        }
        
        /// <summary>
        /// At most half the samples per cycle, rounded down: 101 samples give 101/2 = 50.5, floored
        /// to 50 bands, and 64 samples give 32.
        /// </summary>
        public static int GetMaxNumberOfBands(int realNrSamplesPerCycle)
        {
            return (int)Math.Floor((double)realNrSamplesPerCycle / 2);
        }

        /// <summary>
        /// Uses the real samples-per-cycle value from the current calculation properties, not
        /// NrSamplesPerSubCycle.
        /// </summary>
        public virtual int GetMaxNumberOfBands()
        {
            return GetMaxNumberOfBands(calculationProperties.RealNrSamplesPerCycle);
        }

        /// <summary>
        /// Swaps in the given properties object as it is; unlike the CalculationProperties setter,
        /// it does not write this profile's Identifier into it.
        /// </summary>
        public void OverruleCalculationProperties(InspectraCycleCalculationProperties prop)
        {
            calculationProperties = prop;
        }

        /// <summary>
        /// The calculation properties are written as a child element placed after everything the
        /// base profile writes.
        /// </summary>
        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            XmlElement node = base.SaveToXml(doc, bHash);

            node.AppendChild(calculationProperties.SaveToXml(doc, bHash));

            return node;
        }

        /// <summary>
        /// The base profile loads first, then the calculation properties read their own values from
        /// the same profile node. The Identifier is copied again only when a new internal id was
        /// requested, so an id loaded from the file is otherwise kept.
        /// </summary>
        public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
        {
            base.LoadFromXml(profileNode, bCreateNewInternalId);

            calculationProperties.LoadFromXml(profileNode);
            if (bCreateNewInternalId)
                calculationProperties.Identifier = Identifier;
        }

        /// <summary>
        /// Reuse loading here is the same as a normal load that keeps the stored internal id.
        /// </summary>
        public override void LoadFromXmlWithReuse(XmlNode profileNode)
        {
            LoadFromXml(profileNode, false);
        }
    }

    /// <summary>
    /// Cycle calculation properties plus the teach settings: monitoring mode, learning averaging
    /// type, learning mode and a fixed average count. Each setting starts at the default constant
    /// declared below.
    /// </summary>
    [Serializable()]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class InspectraCycleTeachCalculationProperties : InspectraCycleCalculationProperties, ITeachProperties
    {
        public const InspectraAveragingType LearningAveragingTypeDefault = InspectraAveragingType.Linear;
        public const InspectraTeachLearningMode LearningModeDefault = InspectraTeachLearningMode.LearningDuringHighSignal;
        public const int FixedNrAveragesDefault = 5;
        public const InspectraTeachMonitoringMode MonitoringModeDefault = InspectraTeachMonitoringMode.PeakOrMaximum;

        public InspectraTeachMonitoringMode monitoringMode;
        public InspectraTeachMonitoringMode MonitoringMode { get { return monitoringMode; } set { monitoringMode = value; } }
        public InspectraAveragingType LearningAveragingType = LearningAveragingTypeDefault;
        public InspectraTeachLearningMode LearningMode = LearningModeDefault;
        public int FixedNrAverages = FixedNrAveragesDefault;

        /// <summary>
        /// Returns false for any object that is not this teach type, even when all base fields
        /// match. Otherwise the base fields are compared first, then the four teach fields.
        /// </summary>
        public override bool EqualsNotOverride(CycleCalculationProperties p)
        {
            InspectraCycleTeachCalculationProperties st = p as InspectraCycleTeachCalculationProperties;
            if(st == null){ return false; }
            
            if (!base.EqualsNotOverride(p)) { return false;}

            if (st.MonitoringMode != MonitoringMode) { return false; }

            if (st.LearningAveragingType != LearningAveragingType) { return false; }

            if (st.LearningMode != LearningMode) { return false; }

            if (st.FixedNrAverages != FixedNrAverages) { return false; }

            return true;
        }

        /// <summary>
        /// Builds a new teach instance so the copy keeps the subtype, then fills it through the
        /// single-argument CopyEverythingTo overload.
        /// </summary>
        public override CycleCalculationProperties Clone()
        {
            InspectraCycleTeachCalculationProperties scp = new InspectraCycleTeachCalculationProperties();
            CopyEverythingTo(scp);
            return scp;
        }

        /// <summary>
        /// The identifier is copied only when no new id is asked for: Clone(true) leaves the copy's
        /// id as the new instance sets it.
        /// </summary>
        public override CycleCalculationProperties Clone(bool bCreateNewId)
        {
            InspectraCycleTeachCalculationProperties scp = new InspectraCycleTeachCalculationProperties();
            CopyEverythingTo(scp, !bCreateNewId);
            return scp;
        }

        /// <summary>
        /// The base fields are always copied. The teach fields are copied only when the target is
        /// also a teach instance, so copying into a plain cycle properties object quietly drops
        /// them.
        /// </summary>
        public override void CopyEverythingTo(CycleCalculationProperties scp, bool bCopyId)
        {
            base.CopyEverythingTo(scp, bCopyId);

            InspectraCycleTeachCalculationProperties st = scp as InspectraCycleTeachCalculationProperties;
            if (st == null) { return; }

            st.MonitoringMode = MonitoringMode;
            st.LearningAveragingType = LearningAveragingType;
            st.LearningMode = LearningMode;
            st.FixedNrAverages = FixedNrAverages;
        }

        /// <summary>
        /// The enum settings are stored as their integer values, added to the element that the base
        /// call returns.
        /// </summary>
        public override XmlElement SaveToXml(System.Xml.XmlDocument pDoc, bool bHash)
        {
            XmlElement node = base.SaveToXml(pDoc, bHash);
            
            XmlHelper.AddElement(node, "MonitoringMode", (int)MonitoringMode);
            XmlHelper.AddElement(node, "LearningAveragingType", (int)LearningAveragingType);
            XmlHelper.AddElement(node, "LearningMode", (int)LearningMode);
            XmlHelper.AddElement(node, "FixedNrAverages", FixedNrAverages);

            return node;
        }

        /// <summary>
        /// Reads the teach values from the CalculationProperties child of the profile node and
        /// throws AlviTroException when that child is missing. An absent element keeps the current
        /// MonitoringMode, while the other settings fall back to Linear, LearningDuringHighSignal
        /// and 5.
        /// </summary>
        public override void LoadFromXml(XmlNode profileNode)
        {
            base.LoadFromXml(profileNode);
            
            XmlNode pCalcProperties = profileNode["CalculationProperties"];
            if (pCalcProperties == null)
            {
                throw new AlviTroException("InvalidIoConfigFile");
            }

            MonitoringMode = (InspectraTeachMonitoringMode) XmlHelper.LoadElementInt(pCalcProperties, "MonitoringMode", (int)MonitoringMode);
            LearningAveragingType = (InspectraAveragingType)XmlHelper.LoadElementInt(pCalcProperties, "LearningAveragingType", (int)InspectraAveragingType.Linear); 
            LearningMode = (InspectraTeachLearningMode)XmlHelper.LoadElementInt(pCalcProperties, "LearningMode", (int)InspectraTeachLearningMode.LearningDuringHighSignal);
            FixedNrAverages = XmlHelper.LoadElementInt(pCalcProperties, "FixedNrAverages", FixedNrAveragesDefault);
        }
    }

    /// <summary>
    /// Spectrum calculation properties plus the teach settings, which also include a band count, a
    /// custom maximum frequency and a flag for using all teach frequencies.
    /// </summary>
    [Serializable()]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class InspectraSpectrumTeachCalculationProperties : InspectraSpectrumCalculationProperties, ITeachProperties
    {
        public const int MaximumNumberOfBands = 800;
        public const int NrBandsDefault = 16;
        public const double CustomMaxFrequencyDefault = 32;
        public const bool UseAllTeachFrequenciesDefault = true;
        public const InspectraAveragingType LearningAveragingTypeDefault = InspectraAveragingType.Linear;
        public const InspectraTeachLearningMode LearningModeDefault = InspectraTeachLearningMode.LearningDuringHighSignal;
        public const int FixedNrAveragesDefault = 5;
        public const InspectraTeachMonitoringMode MonitoringModeDefault = InspectraTeachMonitoringMode.PeakOrMaximum;

        public InspectraTeachMonitoringMode monitoringMode;
        public InspectraTeachMonitoringMode MonitoringMode { get { return monitoringMode; } set { monitoringMode = value; } }
        public int NumberOfBands = NrBandsDefault;
        public double CustomMaxFrequency = CustomMaxFrequencyDefault;
        public bool UseAllTeachFrequencies = UseAllTeachFrequenciesDefault;
        public InspectraAveragingType LearningAveragingType = LearningAveragingTypeDefault;
        public InspectraTeachLearningMode LearningMode = LearningModeDefault;
        public int FixedNrAverages = FixedNrAveragesDefault;
        
        /// <summary>
        /// Only another spectrum teach instance can be equal: the base fields must match first,
        /// then all seven teach fields.
        /// </summary>
        public override bool EqualsNotOverride(SpectrumCalculationProperties p)
        {
            InspectraSpectrumTeachCalculationProperties st = p as InspectraSpectrumTeachCalculationProperties;
            if (st == null) { return false; }
            
            if (!base.EqualsNotOverride(p)) { return false; }
            
            if (st.NumberOfBands != NumberOfBands) { return false; }
            if (st.CustomMaxFrequency != CustomMaxFrequency) { return false; }
            if (st.UseAllTeachFrequencies != UseAllTeachFrequencies) { return false; }

            if (st.MonitoringMode != MonitoringMode) { return false; }

            if (st.LearningAveragingType != LearningAveragingType) { return false; }

            if (st.LearningMode != LearningMode) { return false; }

            if (st.FixedNrAverages != FixedNrAverages) { return false; }

            return true;
        }

        /// <summary>
        /// Creates a spectrum teach instance so the teach fields survive the copy.
        /// </summary>
        public override SpectrumCalculationProperties Clone()
        {
            InspectraSpectrumTeachCalculationProperties scp = new InspectraSpectrumTeachCalculationProperties();
            CopyEverythingTo(scp);
            return scp;
        }

        /// <summary>
        /// Passing true gives the clone a fresh identity, because the id is then not copied from
        /// this instance.
        /// </summary>
        public override SpectrumCalculationProperties Clone(bool bCreateNewId)
        {
            InspectraSpectrumTeachCalculationProperties scp = new InspectraSpectrumTeachCalculationProperties();
            CopyEverythingTo(scp, !bCreateNewId);
            return scp;
        }

        /// <summary>
        /// The teach fields reach the target only when it is a spectrum teach instance; otherwise
        /// only the base copy happens.
        /// </summary>
        public override void CopyEverythingTo(SpectrumCalculationProperties scp, bool bCopyId)
        {
            base.CopyEverythingTo(scp, bCopyId);

            InspectraSpectrumTeachCalculationProperties st = scp as InspectraSpectrumTeachCalculationProperties;
            if(st == null){ return; }

            st.NumberOfBands = NumberOfBands;
            st.CustomMaxFrequency = CustomMaxFrequency;
            st.UseAllTeachFrequencies = UseAllTeachFrequencies;
            st.MonitoringMode = MonitoringMode;
            st.LearningAveragingType = LearningAveragingType;
            st.LearningMode = LearningMode;
            st.FixedNrAverages = FixedNrAverages;
        }

        /// <summary>
        /// UseAllTeachFrequencies is written only when it is true. Its absence therefore means
        /// false, and LoadFromXml reads it with a default of false, so both values survive a save
        /// and load.
        /// </summary>
        public override XmlElement SaveToXml(XmlDocument pDoc, bool bHash)
        {
            XmlElement node = base.SaveToXml(pDoc, bHash);
            
            XmlHelper.AddElement(node, "NrBands", NumberOfBands);
            XmlHelper.AddElement(node, "CustomMaxFrequency", CustomMaxFrequency);
            XmlHelper.AddElement(node, "MonitoringMode", (int)MonitoringMode);
            XmlHelper.AddElement(node, "LearningAveragingType", (int)LearningAveragingType);
            XmlHelper.AddElement(node, "LearningMode", (int)LearningMode);
            XmlHelper.AddElement(node, "FixedNrAverages", FixedNrAverages);
            if (UseAllTeachFrequencies)
            {
                XmlHelper.AddElement(node, "UseAllTeachFrequencies", UseAllTeachFrequencies);
            }
            return node;
        }

        /// <summary>
        /// Throws AlviTroException when the CalculationProperties child is missing. An element that
        /// is absent keeps the current value for NrBands, CustomMaxFrequency and MonitoringMode.
        /// UseAllTeachFrequencies becomes false when absent, not its true default.
        /// </summary>
        public override void LoadFromXml(System.Xml.XmlNode profileNode)
        {
            base.LoadFromXml(profileNode);
            
            XmlNode pCalcProperties = profileNode["CalculationProperties"];
            if (pCalcProperties == null)
            {
                throw new AlviTroException("InvalidIoConfigFile");
            }
            NumberOfBands = XmlHelper.LoadElementInt(pCalcProperties, "NrBands", NumberOfBands);
            CustomMaxFrequency = XmlHelper.LoadElementDouble(pCalcProperties, "CustomMaxFrequency", CustomMaxFrequency);
            UseAllTeachFrequencies = XmlHelper.LoadElementBool(pCalcProperties, "UseAllTeachFrequencies", false);
            MonitoringMode = (InspectraTeachMonitoringMode)XmlHelper.LoadElementInt(pCalcProperties, "MonitoringMode", (int)MonitoringMode);
            LearningAveragingType = (InspectraAveragingType)XmlHelper.LoadElementInt(pCalcProperties, "LearningAveragingType", (int)InspectraAveragingType.Linear);
            LearningMode = (InspectraTeachLearningMode)XmlHelper.LoadElementInt(pCalcProperties, "LearningMode", (int)InspectraTeachLearningMode.LearningDuringHighSignal);
            FixedNrAverages = XmlHelper.LoadElementInt(pCalcProperties, "FixedNrAverages", FixedNrAveragesDefault);

        }
    }

    /// <summary>
    /// A cycle profile whose calculation properties are created as the teach subtype, shown through
    /// typed pass-through properties.
    /// </summary>
    public class InspectraCycleTeachProfile : InspectraCycleProfile, ITeachProfile
    {
        public InspectraCycleTeachProfile() : base(ProfileBaseType.CycleTeach)
        {}
        
        /// <summary>
        /// Returns null if the calculation properties have been replaced by a non-teach object; all
        /// the accessors below require the teach subtype.
        /// </summary>
        public InspectraCycleTeachCalculationProperties TeachCalculationProperties => calculationProperties as InspectraCycleTeachCalculationProperties;
        
        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraCycleTeachProfile();
        }

        /// <summary>
        /// The teach band count maps onto the base FixedNumberOfBands, the value that
        /// ValidFixedNumberOfBands checks.
        /// </summary>
        public int NumberOfBands
        {
            get { return TeachCalculationProperties.FixedNumberOfBands; }
            set { TeachCalculationProperties.FixedNumberOfBands = value; }
        }
        public InspectraAveragingType LearningAveragingType
        {
            get { return TeachCalculationProperties.LearningAveragingType; }
            set { TeachCalculationProperties.LearningAveragingType = value; }
        }
        public int FixedNrAverages
        {
            get { return TeachCalculationProperties.FixedNrAverages; }
            set { TeachCalculationProperties.FixedNrAverages = value; }
        }
        public InspectraTeachLearningMode LearningMode
        {
            get { return TeachCalculationProperties.LearningMode; }
            set { TeachCalculationProperties.LearningMode = value; }
        }
        public InspectraTeachMonitoringMode MonitoringMode
        {
            get { return TeachCalculationProperties.MonitoringMode; }
            set { TeachCalculationProperties.MonitoringMode = value; }
        }

        /// <summary>
        /// Cycle teach profiles always report a cycle envelope source.
        /// </summary>
        public EnvelopeSource Source
        {
            get
            {
                return EnvelopeSource.Cycle;
            }
        }

        /// <summary>
        /// Returns a new list of seven monitoring modes, each paired with its display string from
        /// EnumUtilityShared, in a fixed order starting with Minimum and ending with Change.
        /// </summary>
        public IEnumerable<KeyValuePair<InspectraTeachMonitoringMode, string>> GetMonitoringModes()
        {
            return new List<KeyValuePair<InspectraTeachMonitoringMode, string>>()
            {
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.Minimum,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.Minimum)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.PeakOrMaximum,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.PeakOrMaximum)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.RMS,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.RMS)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.Average,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.Average)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.StandardDeviation,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.StandardDeviation)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.MinMaxRange,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.MinMaxRange)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(
                    InspectraTeachMonitoringMode.Change,
                    EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.Change))
            };
        }
    }
}
