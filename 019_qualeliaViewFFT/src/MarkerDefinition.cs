/*
 * Holds the settings of one spectrum marker: a main frequency with its factor and order unit, how
 * many harmonic lines to draw below and above it, the sidebands, display state, and an optional
 * link to a curve or module. LoadFromXml starts from the constructor's defaults and overwrites
 * each value found under the given node. SaveToXml writes the same seventeen values back inside a
 * MarkerDefinition element, and Clone and EqualsNotOverride cover that same set. Markers sort by
 * MarkerNumber. GetHarmonics and GetHarmonicValues turn Mode and the two harmonic counts into line
 * factors.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;
using qualelia.View.FFT.Properties;
using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Plain holder for an id, a color, a number and a collapsed flag; the constructor only copies
    /// its four arguments into the public fields.
    /// </summary>
    public class IdAndNumberAndColor
    {
        public Guid Id;
        public Color Color;
        public int Number;
        public bool Collapsed;

        public IdAndNumberAndColor(Guid id, Color color, int number, bool collapsed)
        {
            Id = id;
            Color = color;
            Number = number;
            Collapsed = collapsed;
        }
    }

    /// <summary>
    /// Sorting uses only MarkerNumber, so two markers with the same number compare as equal
    /// whatever their other settings.
    /// </summary>
    public class MarkerDefinition : IComparable<MarkerDefinition>
    {
        private Color color;
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        bool active;
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        private DynValueSettings freq;
        /// <summary>
        /// Main frequency
        /// </summary>
        public DynValueSettings Freq
        {
            get { return freq; }
            set { freq = value; }
        }
        private double factor;
        public double Factor
        {
            get { return factor; }
            set { factor = value; }
        }
        private OrderUnit orderUnit;
        public OrderUnit OrderUnit
        {
            get { return orderUnit; }
            set { orderUnit = value; }
        }
        /// <summary>
        /// Number of lines below the main one; zero or a negative value gives no lines there, since
        /// the harmonic loops count from this value down to 1.
        /// </summary>
        private int harmonicBelow;

        public int HarmonicBelow
        {
            get { return harmonicBelow; }
            set { harmonicBelow = value; }
        }
        private int harmonicAbove;

        public int HarmonicAbove
        {
            get { return harmonicAbove; }
            set { harmonicAbove = value; }
        }
        private int sidebandCount;

        public int SidebandCount
        {
            get { return sidebandCount; }
            set { sidebandCount = value; }
        }
        private DynValueSettings sidebandOffset;

        /// <summary>
        /// Offset for the sidebands
        /// </summary>
        public DynValueSettings SidebandOffset
        {
            get { return sidebandOffset; }
            set { sidebandOffset = value; }
        }
        private OrderUnit sidebandUnit;

        public OrderUnit SidebandUnit
        {
            get { return sidebandUnit; }
            set { sidebandUnit = value; }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private MarkerHarmonicsMode mode;

        public MarkerHarmonicsMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        private int markerNumber;

        public int MarkerNumber
        {
            get { return markerNumber; }
            set { markerNumber = value; }
        }
        private Guid curveGuid;

        public Guid CurveGuid
        {
            get { return curveGuid; }
            set { curveGuid = value; }
        }

        private string inspectraModuleId;
        public string InspectraModuleId
        {
            get { return inspectraModuleId; }
            set { inspectraModuleId = value; }
        }
        private bool collapsed;
        public bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value; }
        }
        private bool order;
        private bool rpm;
        /// <summary>
        /// Flag to indicate a order line has to be displayed instead of frequency line
        /// </summary>
        public bool Order
        {
            get { return order; }
            set { order = value; }
        }
        /// <summary>
        /// Flag to indicate ot it is a RPM line 
        /// </summary>
        public bool RPM
        {
            get { return rpm; }
            set { rpm = value; }
        }

        /// <summary>
        /// The constructor gives every new instance a fresh Guid; LoadFromXml replaces it only when
        /// a parsable id is stored, and Clone copies it, so a clone keeps the original's identity.
        /// </summary>
        public Guid Id;

        /// <summary>
        /// Frequency and sideband offset start as NaN, units as Auto, and Mode as Both.
        /// MarkerNumber -1 and an empty CurveGuid and module id mean the marker is tied to nothing.
        /// Factor and the harmonic and sideband counts keep their zero defaults.
        /// </summary>
        public MarkerDefinition()
        {
            Freq = new DynValueSettings(Double.NaN);
            Id = System.Guid.NewGuid();

            OrderUnit = OrderUnit.Auto;

            SidebandUnit = OrderUnit.Auto;

            Name = "";

            SidebandOffset = new DynValueSettings(Double.NaN);
            mode = MarkerHarmonicsMode.Both;
            collapsed = false;
            markerNumber = -1;
            curveGuid = Guid.Empty;
            inspectraModuleId = String.Empty;
        }

        /// <summary>
        /// A null node returns a marker with plain constructor defaults. Any missing element falls
        /// back to the default given in its call, which is not always the constructor's value.
        /// </summary>
        static public MarkerDefinition LoadFromXml(XmlNode markerDefinitionNode)
        {
            MarkerDefinition newMd = new MarkerDefinition();

            if (markerDefinitionNode != null)
            {
                // An empty or unparsable id leaves the Guid made by the constructor in place, so
                // such a marker gets a new identity on each load.
                string idStr = markerDefinitionNode.LoadElementString("id", "");
                Guid id;
                if (!String.IsNullOrEmpty(idStr) && Guid.TryParse(idStr, out id))
                    newMd.Id = id;

                // Freq reads from the marker node itself, not from a child node, because SaveToXml
                // writes Freq's elements straight into the MarkerDefinition element.
                newMd.Freq.LoadFromXml(markerDefinitionNode);
                // When the element is missing, Factor becomes NaN here, not the constructor's 0.
                newMd.Factor = markerDefinitionNode.LoadElementDouble("factor", Double.NaN);
                newMd.HarmonicBelow = markerDefinitionNode.LoadElementInt("harmonicBelow", newMd.HarmonicBelow);
                newMd.HarmonicAbove = markerDefinitionNode.LoadElementInt("harmonicAbove", newMd.HarmonicAbove);
                newMd.SidebandCount = markerDefinitionNode.LoadElementInt("sidebandCount", newMd.SidebandCount);


                // The stored integer is cast straight to the enum, matching the (int)Mode written
                // by SaveToXml.
                newMd.Mode = (MarkerHarmonicsMode)markerDefinitionNode.LoadElementInt("markerHarmonicsMode", (int)newMd.Mode);

                newMd.Active = markerDefinitionNode.LoadElementBool("active", false);

                newMd.Color = markerDefinitionNode.LoadElementColor("color", Color.Black);

                newMd.MarkerNumber = markerDefinitionNode.LoadElementInt("markerNumber", -1);
                newMd.Collapsed = markerDefinitionNode.LoadElementBool("collapsed", false);

                newMd.inspectraModuleId = markerDefinitionNode.LoadElementString("inspectraModuleId", String.Empty);
                {
                    Guid curveId;
                    // A missing or empty curveGuid fails TryParse and leaves Guid.Empty, which
                    // IsNonLinkedInspectraMarker reads as no curve.
                    if (Guid.TryParse(markerDefinitionNode.LoadElementString("curveGuid", String.Empty), out curveId))
                        newMd.CurveGuid = curveId;
                    else
                        newMd.CurveGuid = Guid.Empty;
                }

                // Two stored forms are accepted: a plain numeric sidebandOffset element, or the
                // nested SidebandOffsetDynValueSetting child that SaveToXml writes. The -1
                // fallback marks the plain element as absent, and a negative stored value is
                // treated the same way.
                double xmlSidebandOffset = markerDefinitionNode.LoadElementDouble("sidebandOffset", -1.0);
                bool hasOffset = false;
                if (xmlSidebandOffset >= 0.0)
                {
                    newMd.SidebandOffset = new DynValueSettings(xmlSidebandOffset);
                    hasOffset = true;
                }
                else
                {
                    // The child axis finds only a direct child of the marker node, which is where
                    // SaveToXml puts the wrapper.
                    var sidebandOffsetNode = markerDefinitionNode.SelectSingleNode("child::SidebandOffsetDynValueSetting");
                    if (sidebandOffsetNode != null)
                    {
                        hasOffset = true;
                        // Loads into the NaN-initialised settings object created by the
                        // constructor.
                        newMd.SidebandOffset.LoadFromXml(sidebandOffsetNode);
                    }
                }

                // With neither form present, the offset becomes 0.0 and not the constructor's NaN.
                if (!hasOffset)
                    newMd.SidebandOffset = new DynValueSettings(0.0);

                // When the element is absent, the integer 2 is cast to OrderUnit instead of
                // keeping the value set by the constructor; the same holds for sidebandUnit below.
                newMd.OrderUnit = (OrderUnit)markerDefinitionNode.LoadElementInt("orderUnit", 2);

                newMd.SidebandUnit = (OrderUnit)markerDefinitionNode.LoadElementInt("sidebandUnit", 2);

                newMd.Name = markerDefinitionNode.LoadElementString("name", "");
            }

            return newMd;
        }
        /// <summary>
        /// Writes one MarkerDefinition element; the element names here must match the names
        /// LoadFromXml reads.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("MarkerDefinition");

            xmlOut.AddElement("id", Id.ToString());

            Freq.SaveToXml(xmlOut);
            xmlOut.AddElement("factor", Factor);
            xmlOut.AddElement("harmonicBelow", HarmonicBelow);
            xmlOut.AddElement("harmonicAbove", HarmonicAbove);
            xmlOut.AddElement("sidebandCount", SidebandCount);

            xmlOut.AddElement("markerHarmonicsMode", (int)Mode);
            xmlOut.AddElement("active", Active);
            xmlOut.AddElement("color", Color);

            xmlOut.AddElement("markerNumber", MarkerNumber);
            xmlOut.AddElement("collapsed", Collapsed);
            xmlOut.AddElement("curveGuid", CurveGuid.ToString());

            xmlOut.AddElement("inspectraModuleId", InspectraModuleId);
            // This wrapper's name must match the XPath in LoadFromXml, or a reload falls back to a
            // 0.0 offset.
            xmlOut.WriteStartElement("SidebandOffsetDynValueSetting");
            SidebandOffset.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.AddElement("name", Name);

            xmlOut.AddElement("orderUnit", (int)OrderUnit);

            xmlOut.AddElement("sidebandUnit", (int)SidebandUnit);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Freq and SidebandOffset go through DynValueSettings.Clone; everything else is assigned
        /// directly. Because Id is copied too, a fresh clone passes EqualsNotOverride against its
        /// source unless Factor is NaN.
        /// </summary>
        public MarkerDefinition Clone()
        {
            return new MarkerDefinition()
            {
                Freq = Freq.Clone(),
                Factor = Factor,
                OrderUnit = OrderUnit,
                Mode = Mode,
                SidebandOffset = SidebandOffset.Clone(),
                HarmonicBelow = HarmonicBelow,
                HarmonicAbove = HarmonicAbove,
                SidebandCount = SidebandCount,
                SidebandUnit = SidebandUnit,
                Name = Name,
                Id = Id,
                Active = Active,
                Color = Color,
                MarkerNumber = MarkerNumber,
                Collapsed = Collapsed,
                CurveGuid = CurveGuid,
                InspectraModuleId = InspectraModuleId
            };
        }

        /// <summary>
        /// The two checks cannot both be true: linked needs a module id, and non-linked needs none,
        /// plus a real curve Guid and a MarkerNumber of at least 0.
        /// </summary>
        public bool IsLinkedInspectraMarker() { return !String.IsNullOrEmpty(InspectraModuleId); }
        public bool IsNonLinkedInspectraMarker() { return String.IsNullOrEmpty(InspectraModuleId) && CurveGuid != Guid.Empty && MarkerNumber >= 0; }

        /// <summary>
        /// Maps the two checks above to resource strings, and gives an empty string for a marker
        /// that is neither.
        /// </summary>
        public string InspectraLinkedType
        {
            get
            {
                if (IsLinkedInspectraMarker())
                    return Resources.Linked;
                else if (IsNonLinkedInspectraMarker())
                    return Resources.Normal;
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// Compares all seventeen persisted values one by one and stops at the first difference; a
        /// null argument throws NullReferenceException. Factor uses !=, so two markers whose Factor
        /// is NaN, as after loading without a factor element, count as different.
        /// </summary>
        public bool EqualsNotOverride(MarkerDefinition other)
        {
            if (this.Freq.EqualsNotOverride(other.Freq) == false)
                return false;
            if (this.Factor != other.Factor)
                return false;
            if (this.OrderUnit != other.OrderUnit)
                return false;
            if (this.SidebandUnit != other.SidebandUnit)
                return false;
            if (this.Mode != other.Mode)
                return false;
            if (this.SidebandOffset.EqualsNotOverride(other.SidebandOffset) == false)
                return false;
            if (this.HarmonicBelow != other.HarmonicBelow)
                return false;
            if (this.HarmonicAbove != other.HarmonicAbove)
                return false;
            if (this.SidebandCount != other.SidebandCount)
                return false;
            if (this.Name != other.Name)
                return false;
            if (!this.Id.Equals(other.Id))
                return false;
            if (this.Active != other.Active)
                return false;
            if (!this.Color.Equals(other.Color))
                return false;
            if (this.MarkerNumber != other.MarkerNumber)
                return false;
            if (this.Collapsed != other.Collapsed)
                return false;
            if (!this.CurveGuid.Equals(other.CurveGuid))
                return false;
            if (InspectraModuleId != other.InspectraModuleId)
                return false;
            return true;
        }

        //sorting
        #region IComparable<MarkerDefinition> Members

        public int CompareTo(MarkerDefinition other)
        {
            // Unassigned markers with MarkerNumber -1 sort before numbered ones; a null argument
            // throws.
            return MarkerNumber.CompareTo(other.MarkerNumber);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Anything that is not a MarkerDefinition, including null, returns 1, which puts this
        /// marker after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is MarkerDefinition))
                return 1;
            return CompareTo((MarkerDefinition)obj);
        }

        #endregion

        #region harmonics

        /// <summary>
        /// Returns signed factors: negative ones for lines below, 0 for the main line, and positive
        /// ones for lines above. Example with below 2 and above 3: Both gives -3, -2, 0, 2, 3, 4;
        /// Odd gives 2i+1, so above is 3, 5, 7; Even gives 2i, so above is 2, 4, 6.
        /// </summary>
        public List<int> GetHarmonics()
        {
            List<int> ret = new List<int>();

            int mult = 1;
            if (Mode != MarkerHarmonicsMode.Both)
                mult = 2; //if only even or odd

            int offset = 0;
            if (this.Mode == MarkerHarmonicsMode.Even)
                offset = 1;//if even then the first line will be 1x 

            #region negative factors
            for (int i = this.harmonicBelow; i >= 1; i--)
            {
                int factor = mult * i + 1 - offset;
                ret.Add(-factor);//negative factors
            }
            #endregion 
            ret.Add(0);//center one
            #region positive factors
            for (int i = 1; i <= this.harmonicAbove; i++)
            {
                int factor = mult * i + 1 - offset;
                ret.Add(factor);//positive factors
            }
            #endregion


            return ret;
        }
        /// <summary>
        /// Returns pairs of a line value and its factor. Lines below divide the main value and
        /// lines above multiply it, and both carry the positive factor. The smallest factor is 2,
        /// so there is never a division by zero. Example: 100 in Both mode, with below 1, above 2
        /// and the main tick included, gives (100,1), (50,2), (200,2), (300,3).
        /// </summary>
        public List<Tuple<double, int>> GetHarmonicValues(double mainTickValue, bool includeMainTickItself)
        {
            List<Tuple<double, int>> ret = new List<Tuple<double, int>>();

            int mult = 1;
            if (Mode != MarkerHarmonicsMode.Both)
                mult = 2; //if only even or odd

            int offset = 0;
            if (this.Mode == MarkerHarmonicsMode.Even)
                offset = 1;//if even then the first line will be 1x 
            if (includeMainTickItself)
            {
                // Unlike GetHarmonics, the main line appears only when asked for, and it is paired
                // with factor 1, not 0.
                ret.Add(new Tuple<double, int>(mainTickValue, 1));
            }
            #region negative factors
            for (int i = this.harmonicBelow; i >= 1; i--)
            {
                int factor = mult * i + 1 - offset;
                Tuple<double, int> tup = new Tuple<double, int>(mainTickValue / factor, factor);
                ret.Add(tup);//negative factors
            }
            #endregion 
            #region positive factors
            for (int i = 1; i <= this.harmonicAbove; i++)
            {
                int factor = mult * i + 1 - offset;
                Tuple<double, int> tup = new Tuple<double, int>(mainTickValue * factor, factor);
                ret.Add(tup);//positive factors
            }
            #endregion


            return ret;
        }
        #endregion
    }
}
