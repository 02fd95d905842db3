/*
 * Holds the settings of a cycle-based calculation: samples per sub-cycle, cycles per calculation,
 * averaging and trigger mode, optional sub-cycles, sensor unit, and the band layout with its
 * chosen band functions. The abstract base supplies defaults, field-by-field comparison and
 * copying, and derived sizes. It also has static helpers that split a range of bins into equal
 * fixed bands. InspectraCycleCalculationProperties adds a name, an unlock flag and a Guid
 * identifier, and saves all settings to a CalculationProperties XML element and loads them back.
 * Its cloning goes through CopyEverythingTo, so the identifier can be copied or left out.
 */
using System;
using System.Reflection;
using System.Xml;
using qualelia.Utility;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public abstract class CycleCalculationProperties
    {
        public const int DefaultNrSamplesPerSubCycle = 100;
        public const int MaxNrSamplesPerSubCycle = 10000;
        /// <summary>
        /// Samples in one sub-cycle; with sub-cycles switched off this is the whole cycle, as
        /// RealNrSamplesPerCycle shows.
        /// </summary>
        protected int nrSamplesPerSubCycle;
        public const int DefaultNrCyclesPerCalculation = 10;
        public const int MaxNrCyclesPerCalculation = 500;
        protected int nrCyclesPerCalculation;
        public const InspectraAveragingType DefaultAveragingType = InspectraAveragingType.Linear;
        protected InspectraAveragingType averagingType;
        public const bool DefaultUseSubCycles = false;
        protected bool bUseSubCycles;
        public const int DefaultNrSubCycles = 1;
        public const int MaxNrSubSubCycles = 100;
        /// <summary>
        /// Only takes effect while bUseSubCycles is true; RealNrSubCycles reports 1 otherwise.
        /// </summary>
        protected int nrSubCycles;
        public const InspectraTriggerMode DefaultTriggerMode = InspectraTriggerMode.SingleTrigger;
        protected InspectraTriggerMode triggerMode;
        protected EnumOrString<InspectraUnit> sensorUnit;

        //Frequency band configuration
        protected CycleBandFunctionList bandFunctions;

        /// <summary>
        /// Only used while bandConfigurationType is Fixed; GetNumberOfBands returns 0 for any other
        /// configuration.
        /// </summary>
        protected int numberOfFixedBands;
        public const int DefaultNumberOfFixedBands = 5;
        public const int MaxNumberOfFixedBands = 256;

        protected IncycleBandConfigurationType bandConfigurationType;
        public const IncycleBandConfigurationType DefaultConfigurationType = IncycleBandConfigurationType.Fixed;

        /// <summary>
        /// Every setting starts from its Default constant; averaging and trigger mode are assigned
        /// the same enum values those constants hold.
        /// </summary>
        public CycleCalculationProperties()
        {
            this.nrSamplesPerSubCycle = DefaultNrSamplesPerSubCycle;
            this.nrCyclesPerCalculation = DefaultNrCyclesPerCalculation;
            this.averagingType = InspectraAveragingType.Linear;
            this.bUseSubCycles = DefaultUseSubCycles;
            this.nrSubCycles = DefaultNrSubCycles;
            this.triggerMode = InspectraTriggerMode.SingleTrigger;
            this.numberOfFixedBands = DefaultNumberOfFixedBands;
            this.bandConfigurationType = IncycleBandConfigurationType.Fixed;
            this.sensorUnit = new EnumOrString<InspectraUnit>(InspectraUnit.UnitOfInputSignal);
            this.bandFunctions = new CycleBandFunctionList();
        }

        public abstract CycleCalculationProperties Clone();

        /// <summary>
        /// Compares every base field and compares the sensor unit and band functions through their
        /// own EqualsNotOverride; ocp must not be null. The derived class does not override this,
        /// so Name and Identifier play no part in equality.
        /// </summary>
        public virtual bool EqualsNotOverride(CycleCalculationProperties ocp)
        {
            return ocp.nrSamplesPerSubCycle == this.nrSamplesPerSubCycle &&
                ocp.nrCyclesPerCalculation == this.nrCyclesPerCalculation &&
                ocp.averagingType == this.averagingType &&
                ocp.bUseSubCycles == this.bUseSubCycles &&
                ocp.nrSubCycles == this.nrSubCycles &&
                ocp.triggerMode == this.triggerMode &&
                ocp.SensorUnit.EqualsNotOverride(this.sensorUnit) &&
                ocp.numberOfFixedBands == this.numberOfFixedBands &&
                ocp.bandConfigurationType == this.bandConfigurationType &&
                ocp.bandFunctions.EqualsNotOverride(this.bandFunctions);
        }

        /// <summary>
        /// Value fields are assigned directly, while sensorUnit and bandFunctions receive clones,
        /// so the target gets its own band function list rather than sharing this one.
        /// </summary>
        public virtual void CopyEverythingTo(CycleCalculationProperties ocp)
        {
            ocp.nrSamplesPerSubCycle = this.nrSamplesPerSubCycle;
            ocp.nrCyclesPerCalculation = this.nrCyclesPerCalculation;
            ocp.averagingType = this.averagingType;
            ocp.bUseSubCycles = this.bUseSubCycles;
            ocp.nrSubCycles = this.nrSubCycles;
            ocp.triggerMode = this.triggerMode;
            ocp.sensorUnit = this.sensorUnit.Clone();
            ocp.numberOfFixedBands = this.numberOfFixedBands;
            ocp.bandConfigurationType = this.bandConfigurationType;
            ocp.bandFunctions = this.bandFunctions.Clone() as CycleBandFunctionList;
        }


        public int NrSamplesPerSubCycle
        {
            get { return nrSamplesPerSubCycle; }
            set { nrSamplesPerSubCycle = value; }
        }

        public int NrCyclesPerCalculation
        {
            get { return nrCyclesPerCalculation; }
            set { nrCyclesPerCalculation = value; }
        }

        public InspectraAveragingType AveragingType
        {
            get { return averagingType; }
            set { averagingType = value; }
        }

        public bool UseSubCycles
        {
            get { return bUseSubCycles; }
            set { bUseSubCycles = value; }
        }

        public int NrSubCycles
        {
            get { return nrSubCycles; }
            set { nrSubCycles = value; }
        }

        /// <summary>
        /// The sub-cycle count that actually applies: NrSubCycles when sub-cycles are on, otherwise
        /// 1 whatever NrSubCycles holds.
        /// </summary>
        public int RealNrSubCycles
        {
            get
            {
                if (bUseSubCycles)
                {
                    return NrSubCycles;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Total samples per cycle: with sub-cycles on, 4 sub-cycles of 100 samples give 400; with
        /// them off the result is 100 even if NrSubCycles is 4.
        /// </summary>
        public int RealNrSamplesPerCycle
        {
            get
            {
                if (bUseSubCycles)
                {
                    return NrSubCycles * nrSamplesPerSubCycle;
                }
                else
                {
                    return nrSamplesPerSubCycle;
                }
            }
        }

        public InspectraTriggerMode TriggerMode
        {
            get
            {
                return triggerMode;
            }
            set
            {
                triggerMode = value;
            }
        }

        public EnumOrString<InspectraUnit> SensorUnit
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

        public IncycleBandConfigurationType BandConfigurationType
        {
            get
            {
                return bandConfigurationType;
            }
            set
            {
                bandConfigurationType = value;
            }
        }

        public int FixedNumberOfBands
        {
            get
            {
                return numberOfFixedBands;
            }
            set
            {
                numberOfFixedBands = value;
            }
        }

        /// <summary>
        /// Only the Fixed configuration has a band count stored here; any other configuration type
        /// gives 0.
        /// </summary>
        public int GetNumberOfBands()
        {
            if (BandConfigurationType == IncycleBandConfigurationType.Fixed)
                return numberOfFixedBands;
            else
                return 0;
        }

        public CycleBandFunctionList BandFunctions
        {
            get { return bandFunctions; }
            set { bandFunctions = value; }
        }




        /// <summary>
        /// Maps band bandNr out of nrBands equal bands over nrSamples bins to an inclusive index
        /// range. The range runs from ceil(begin) to the last integer strictly below end, where
        /// begin and end are the values GetBeginForFixedBands and GetEndForFixedBands return. For
        /// 10 samples in 4 bands this gives 0-2, 3-4, 5-7 and 8-9, so neighbouring bands neither
        /// overlap nor leave gaps.
        /// </summary>
        public static void GetIndicesForFixedBands(int bandNr, int nrBands, int nrSamples, out int firstIndex, out int lastIndex)
        {
            firstIndex = (int)Math.Ceiling(nrSamples * (double)bandNr / nrBands);
            double lastIndexPre = nrSamples * (bandNr + 1) / (double)nrBands;
            int lastIndexFloor = (int)Math.Floor(lastIndexPre);
            // An end that falls exactly on an integer belongs to the next band, hence the minus
            // one: band 1 of 4 over 10 samples ends at 5.0, so its last index is 4.
            if (lastIndexPre == lastIndexFloor)
                lastIndex = lastIndexFloor - 1;
            else
                lastIndex = lastIndexFloor;

            // Clamping keeps both indices inside the sample range and never lets lastIndex fall
            // below firstIndex. With more bands than samples, ranges repeat: 2 samples in 4 bands
            // give 0-0, 1-1, 1-1, 1-1, where band 1 first computes a last index of 0 and is raised
            // to 1.
            firstIndex = Math.Min(firstIndex, nrSamples - 1);
            lastIndex = Math.Max(firstIndex, Math.Min(lastIndex, nrSamples - 1));
        }

        /// <summary>
        /// this returns the center frequency of a band in frequency bins
        /// </summary>
        public static double GetCenterForFixedBands(int bandNr, int nrBands, int nrSamples)
        {
            // delta is half a band width, so 2 * delta is the width and the center lies half a
            // width past the band's begin; 1000 samples in 5 bands give a width of 200 and a
            // center of 100 for band 0.
            double delta = GetDeltaForFixedBands(nrBands, nrSamples);
            return (0.5 + bandNr) * (2 * delta);
        }

        /// <summary>
        /// Half the width of one band in bins: 1000 samples in 5 bands give 100.
        /// </summary>
        public static double GetDeltaForFixedBands(int nrBands, int nrSamples)
        {
            return ((double)nrSamples / (double)nrBands / (double)2);
        }

        /// <summary>
        /// Band bandNr begins bandNr widths from zero; band 4 of 5 over 1000 samples begins at 800.
        /// </summary>
        public static double GetBeginForFixedBands(int bandNr, int nrBands, int nrSamples)
        {
            double delta = GetDeltaForFixedBands(nrBands, nrSamples);
            return bandNr * (2 * delta);
        }

        /// <summary>
        /// Each band ends where the next one begins, and the last band ends at nrSamples, e.g. band
        /// 4 of 5 over 1000 samples ends at 1000.
        /// </summary>
        public static double GetEndForFixedBands(int bandNr, int nrBands, int nrSamples)
        {
            double delta = GetDeltaForFixedBands(nrBands, nrSamples);
            return (bandNr + 1) * (2 * delta);
        }
    }

    [Serializable]
    [Obfuscation]
    public class InspectraCycleCalculationProperties : CycleCalculationProperties, IProtectableElement
    {
        protected string name;
        protected bool bUnlocked;

        /// <summary>
        /// Saved as InternalId and exposed as Identifier; Clone(bool) decides whether a copy
        /// receives it.
        /// </summary>
        protected Guid internalId;

        public InspectraCycleCalculationProperties() :
            base()
        {
        }

        /// <summary>
        /// Builds a CalculationProperties element with pDoc and returns it without attaching it, so
        /// the caller appends it where needed; the element names written here are the ones
        /// LoadFromXml looks up.
        /// </summary>
        public virtual XmlElement SaveToXml(XmlDocument pDoc, bool bHash)
        {
            XmlElement calculationPropertiesEl = pDoc.CreateElement("CalculationProperties");
            XmlHelper.AddElement(calculationPropertiesEl, "NrSamplesPerSubCycle", NrSamplesPerSubCycle);
            XmlHelper.AddElement(calculationPropertiesEl, "NrCyclesPerCalculation", NrCyclesPerCalculation);
            XmlHelper.AddElement(calculationPropertiesEl, "AveragingType", (int)AveragingType);
            XmlHelper.AddElement(calculationPropertiesEl, "UseSubCycles", bUseSubCycles);
            XmlHelper.AddElement(calculationPropertiesEl, "NrSubCycles", nrSubCycles);
            XmlHelper.AddElement(calculationPropertiesEl, "TriggerMode", (int)triggerMode);
            // The sensor unit writes its own child element named sensorUnit, which LoadFromXml
            // hands back to the same kind of object.
            calculationPropertiesEl.AppendChild(sensorUnit.SaveToXml(calculationPropertiesEl.OwnerDocument, "sensorUnit"));

            XmlHelper.AddElement(calculationPropertiesEl, "FixedNumberOfBands", numberOfFixedBands);
            XmlHelper.AddElement(calculationPropertiesEl, "BandConfigurationType", (int)bandConfigurationType);

            // Band functions go into a ChosenFunctions child with one Function element per choice.
            bandFunctions.SaveToXml(calculationPropertiesEl, "ChosenFunctions");

            XmlHelper.AddElement(calculationPropertiesEl, "Name", name);
            // The id is written inside CalculationProperties, where LoadFromXml reads it.
            XmlHelper.AddElement(calculationPropertiesEl, "InternalId", internalId.ToString()); //IDENTIFIER
            return calculationPropertiesEl;
        }

        /// <summary>
        /// Takes the parent node, not the element SaveToXml returns: it looks up the
        /// CalculationProperties child and throws AlviTroException when that child is missing.
        /// </summary>
        public virtual void LoadFromXml(XmlNode profileNode)
        {
            XmlNode calculationPropertiesEl = profileNode["CalculationProperties"];
            if (calculationPropertiesEl == null)
            {
                throw new AlviTroException("InvalidIoConfigFile");
            }

            // Each read passes a fallback value; for this setting it is the current value, while
            // the other settings fall back to their Default constants.
            this.NrSamplesPerSubCycle = XmlHelper.LoadElementInt(calculationPropertiesEl, "NrSamplesPerSubCycle", NrSamplesPerSubCycle);
            this.NrCyclesPerCalculation = XmlHelper.LoadElementInt(calculationPropertiesEl, "NrCyclesPerCalculation", InspectraCycleCalculationProperties.DefaultNrCyclesPerCalculation);
            this.AveragingType = (InspectraAveragingType)XmlHelper.LoadElementInt(calculationPropertiesEl, "AveragingType", (int)InspectraCycleCalculationProperties.DefaultAveragingType);
            this.UseSubCycles = XmlHelper.LoadElementBool(calculationPropertiesEl, "UseSubCycles", InspectraCycleCalculationProperties.DefaultUseSubCycles);
            this.NrSubCycles = XmlHelper.LoadElementInt(calculationPropertiesEl, "NrSubCycles", InspectraCycleCalculationProperties.DefaultNrSubCycles);
            this.TriggerMode = (InspectraTriggerMode)XmlHelper.LoadElementInt(calculationPropertiesEl, "TriggerMode", (int)InspectraCycleCalculationProperties.DefaultTriggerMode);
            // sensorUnit is loaded in place into the object this instance already holds, and
            // bandFunctions below works the same way.
            this.sensorUnit.LoadFromXml(calculationPropertiesEl, "sensorUnit");

            this.numberOfFixedBands = XmlHelper.LoadElementInt(calculationPropertiesEl, "FixedNumberOfBands", InspectraCycleCalculationProperties.DefaultNumberOfFixedBands);
            this.bandConfigurationType = (IncycleBandConfigurationType)XmlHelper.LoadElementInt(calculationPropertiesEl, "BandConfigurationType", (int)InspectraCycleCalculationProperties.DefaultConfigurationType);

            // A missing ChosenFunctions element leaves the current band functions unchanged.
            this.bandFunctions.LoadFromXml(calculationPropertiesEl, "ChosenFunctions");

            this.Name = XmlHelper.LoadElementString(calculationPropertiesEl, "Name", string.Empty);

            // The id is read from CalculationProperties first, then from an InternalId directly
            // under profileNode; when neither parses as a Guid a new one is generated, so every
            // loaded instance ends up with an identifier.
            if (!Guid.TryParse(XmlHelper.LoadElementString(calculationPropertiesEl, "InternalId", XmlHelper.LoadElementString(profileNode, "InternalId", string.Empty)), out internalId)) //IDENTIFIER
            {
                internalId = Guid.NewGuid();
            }
        }

        public override CycleCalculationProperties Clone()
        {
            // Full copy through the overriding CopyEverythingTo, so the clone keeps this object's
            // Identifier.
            InspectraCycleCalculationProperties res = new InspectraCycleCalculationProperties();
            this.CopyEverythingTo(res);
            return res;
        }

        /// <summary>
        /// With bCreateNewId true the identifier is not copied; the name and all settings still
        /// are.
        /// </summary>
        public virtual CycleCalculationProperties Clone(bool bCreateNewId)
        {
            InspectraCycleCalculationProperties res = new InspectraCycleCalculationProperties();
            this.CopyEverythingTo(res, !bCreateNewId);
            return res;
        }

        /// <summary>
        /// Overridden so that callers of the one-argument form, Clone() among them, also copy the
        /// id.
        /// </summary>
        public override void CopyEverythingTo(CycleCalculationProperties ocp)
        {
            this.CopyEverythingTo(ocp, true);
        }

        public virtual void CopyEverythingTo(CycleCalculationProperties ocp, bool bCopyId)
        {
            // The base. prefix is needed: an unqualified CopyEverythingTo(ocp) would dispatch to
            // the override above and call back here endlessly.
            base.CopyEverythingTo(ocp);
            // Name and id are copied only when the target is this derived type; any other
            // CycleCalculationProperties subclass gets just the base fields. bUnlocked is never
            // copied, so a clone starts with Unlocked false.
            if (ocp is InspectraCycleCalculationProperties)
            {
                InspectraCycleCalculationProperties oicp = ocp as InspectraCycleCalculationProperties;
                oicp.Name = this.name;
                if (bCopyId)
                {
                    oicp.internalId = this.internalId;
                }
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Unlocked
        {
            get
            {
                return this.bUnlocked;
            }
            set
            {
                this.bUnlocked = value;
            }
        }

        public ProtectionElementType ProtectionType
        {
            get { return ProtectionElementType._InspectraCycleCalculationConfiguration_; }
        }

        public Guid Identifier //IDENTIFIER
        {
            get
            {
                return this.internalId;
            }
            set
            {
                this.internalId = value;
            }
        }
    }
}
