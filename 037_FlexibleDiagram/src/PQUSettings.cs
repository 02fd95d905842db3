/*
 * Holds the power-quality options for one diagram: the measured input, aggregation interval,
 * harmonic type and mode, limit display, an identifier and a flag. The constructor fills in
 * defaults. LoadFromXml builds an instance from child elements of an XML node, falling back per
 * element to those same defaults. SaveToXml writes the same seven element names back, so the two
 * methods stay paired. HarmonicTypeAndFunction derives one combined value from two stored fields,
 * and Clone copies every stored value into a new instance.
 */
using System;
using System.Xml;
using qualelia.View.Utility;
using cytaRio.Shared.PQU;

namespace FlexibleDiagram
{
    public class PQUSettings
    {
        private LimitType limitType;

        public LimitType LimitType
        {
            get { return limitType; }
            set { limitType = value; }
        }

        private PQUInput input;

        public PQUInput Input
        {
            get { return input; }
            set { input = value; }
        }

        private PQUAggregationIntervalType aggregationIntervalType;

        public PQUAggregationIntervalType AggregationIntervalType
        {
            get { return aggregationIntervalType; }
            set { aggregationIntervalType = value; }
        }

        private PQUHarmonicType harmonicType;

        public PQUHarmonicType HarmonicType
        {
            get { return harmonicType; }
            set { harmonicType = value; }
        }

        private bool bHarmonics;

        public bool Harmonics
        {
            get { return bHarmonics; }
            set { bHarmonics = value; }
        }

        /// <summary>
        /// Combined from harmonicType and bHarmonics, and any type other than Cigre takes the
        /// Standard branch. For example, Standard with Harmonics false yields
        /// Standard_Interharmonics, and Cigre with Harmonics true yields Cigre_Harmonics.
        /// </summary>
        public PQUHarmonicTypeAndFunction HarmonicTypeAndFunction
        {
            get
            {
                if (harmonicType == PQUHarmonicType.Cigre)
                {
                    if (bHarmonics)
                        return PQUHarmonicTypeAndFunction.Cigre_Harmonics;
                    else
                        return PQUHarmonicTypeAndFunction.Cigre_Interharmonics;
                }
                else
                {
                    if (bHarmonics)
                        return PQUHarmonicTypeAndFunction.Standard_Harmonics;
                    else
                        return PQUHarmonicTypeAndFunction.Standard_Interharmonics;
                }
            }
        }

        private string id;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private bool bPQU;

        public bool IsPQU
        {
            get { return bPQU; }
            set { bPQU = value; }
        }


        /// <summary>
        /// limitType is not assigned here, so a new instance keeps the enum's default value until
        /// LoadFromXml or the setter changes it.
        /// </summary>
        public PQUSettings()
        {
            input = PQUSettings.DefaultInput;
            harmonicType = PQUSettings.DefaultHarmonicType;
            aggregationIntervalType = PQUSettings.DefaultAggregationIntervalType;
            bPQU = false;
            bHarmonics = true;
            id = string.Empty;
        }

        //standardwaarden bij constructor oproepen
        static private PQUInput DefaultInput = PQUInput.Voltage;
        static private PQUHarmonicType DefaultHarmonicType = PQUHarmonicType.Standard;
        static private PQUAggregationIntervalType DefaultAggregationIntervalType = PQUAggregationIntervalType.Day_10Min;

        /// <summary>
        /// Starts from a constructor-built instance, so any element the helper does not find falls
        /// back to the given default. Every exception is caught and dropped. Values assigned before
        /// the failing element are kept, the rest stay as the constructor set them, and an instance
        /// is always returned.
        /// </summary>
        public static PQUSettings LoadFromXml(XmlNode node)
        {
            PQUSettings pquSettings = new PQUSettings();
            try
            {
                pquSettings.Input = (PQUInput)XmlHelper.LoadElementInt(node, "PQUInput", (int)DefaultInput);
                pquSettings.AggregationIntervalType = (PQUAggregationIntervalType)XmlHelper.LoadElementInt(node, "PQUAggregationIntervalType", (int)DefaultAggregationIntervalType);
                pquSettings.HarmonicType = (PQUHarmonicType)XmlHelper.LoadElementInt(node, "PQUHarmonicType", (int)DefaultHarmonicType);
                pquSettings.Harmonics = XmlHelper.LoadElementBool(node, "PQUHarmonics", true);
                pquSettings.IsPQU = XmlHelper.LoadElementBool(node, "IsPQU", false);
                // Stored under the element name ShowLimits, and a missing element gives No_Limits.
                pquSettings.LimitType = (LimitType) XmlHelper.LoadElementInt(node, "ShowLimits", (int) LimitType.No_Limits);
                pquSettings.Id = XmlHelper.LoadElementString(node, "PQUId", string.Empty);
            }
            catch (Exception)
            {
            }
            return pquSettings;
        }

        /// <summary>
        /// Writes only child elements into whatever element the caller has opened. The names must
        /// match those read in LoadFromXml, or the values fall back to defaults on the next load.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "PQUInput", (int)Input);
            XmlHelper.AddElement(xmlOut, "PQUAggregationIntervalType", (int)AggregationIntervalType);
            XmlHelper.AddElement(xmlOut, "PQUHarmonicType", (int)HarmonicType);
            XmlHelper.AddElement(xmlOut, "PQUHarmonics", bHarmonics);
            XmlHelper.AddElement(xmlOut, "PQUId", id);
            XmlHelper.AddElement(xmlOut, "IsPQU", bPQU);
            XmlHelper.AddElement(xmlOut, "ShowLimits", (int)limitType);
        }

        /// <summary>
        /// Builds through the default constructor, then the initializer overwrites all seven stored
        /// values. The copy shares no mutable state with this instance, since the fields are enums,
        /// bools and an immutable string.
        /// </summary>
        public PQUSettings Clone()
        {
            PQUSettings result =  new PQUSettings()
            {
                Input = this.Input,
                Id = this.Id,
                AggregationIntervalType = this.AggregationIntervalType,
                HarmonicType = this.HarmonicType,
                Harmonics = this.Harmonics,
                IsPQU = this.IsPQU,
                LimitType = this.LimitType
            };
 
            return result;
        }
    }
}
