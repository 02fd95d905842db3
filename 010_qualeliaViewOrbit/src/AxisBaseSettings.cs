/*
 * Holds the display settings of one base axis of the orbit view: notation, position, label and
 * axis visibility, flip, a manual value range, a scaling mode and a list of ticks. The constructor
 * first reads the stored defaults from the profile through LoadFromRegistry, then sets a manual
 * range of -10 to 10 and, for the main axis, seeds one tick at position 0. LoadFromXml starts from
 * those constructor values and overrides only the elements present in the node, while SaveToXml
 * writes them under the element names LoadFromXml reads. Clone and EqualsNotOverride let callers
 * copy and compare settings field by field.
 */
using System;
using System.Xml;
using qualelia.View.Orbit.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Orbit
{
    internal class AxisBaseSettings : RegistrySettings
    {

        /// <summary>
        /// Public and static, so changing it affects the default tick names of every axis from then
        /// on.
        /// </summary>
        public static string LabelPrefix = "tick";
	    /// <summary>
	    /// With the default prefix, GetDefaultTickName(3) returns "tick 3".
	    /// </summary>
	    public static string GetDefaultTickName(int nr)
	    {
	        return LabelPrefix + " " + nr;
	    }

	    /// <summary>
	    /// LoadFromRegistry and SaveToRegistry use this one section for every axis, so all axis
	    /// numbers read and write the same stored values.
	    /// </summary>
	    private const string section = "AxisBase";

        /// <summary>
        /// These are exposed through DEFmin and DEFmax; the constructor sets the manual range to
        /// -10 and 10 instead.
        /// </summary>
        public const double DEF_MIN = -1000000;
        public const double DEF_MAX = +1000000;

        private double manualMin;
        private double manualMax;

        public string name;
        private DoubleTickList tickList;

        public bool bShowLabel;
        public bool bShowAxis;

        private ScalingMode scalingMode;
	    public ScalingMode ScalingMode
	    {
	        get => scalingMode;
	        set => scalingMode = value;
	    }

	    public bool Flipped;

        private Notation notation;

        private bool bMainAxis;
	    public bool MainAxis
	    {
	        get => bMainAxis;
	        set => bMainAxis = value;
	    }
        
        private Position position;

	    public bool ShowAxis => bShowAxis;

	    public double ManualMin
	    {
	        get => manualMin;
	        set => manualMin = value;
	    }

	    public double DEFmin => DEF_MIN;

	    public double DEFmax => DEF_MAX;

	    public double ManualMax
        {
            get => manualMax;
            set => manualMax = value;
        }
        
	    public DoubleTickList TickList
        {
            get => tickList;
            set => tickList = value;
        }

	    public UserString Label { get; set; } = UserString.FromString("");

	    public Position Position
	    {
	        get => position;
	        set => position = value;
	    }

	    /// <summary>
	    /// LoadFromRegistry must run first because it creates the tick list that the main-axis
	    /// branch below adds to.
	    /// </summary>
	    public AxisBaseSettings(int number, OrbitView.ViewMode mode, bool bMainAxis) : base(mode)
        {
            LoadFromRegistry(number);
            manualMin = -10.0;
            manualMax = 10.0;
            
            name = Resources.BaseSmallCapital + " " + number;

            this.bMainAxis = bMainAxis;
            // A main axis starts with a single tick at relative position 0.0 and an empty label;
            // other axes start with no ticks.
            if(bMainAxis)tickList.ticks.Add(new DoubleTick(0, 0.0, ""));
        }

        /// <summary>
        /// The copy starts from a constructor call with number 0, which reloads the profile
        /// defaults and a default name; the initializer then overwrites those values and replaces
        /// the seeded tick list with tickList.Clone().
        /// </summary>
        public AxisBaseSettings Clone()
        {
            
            // Clone copies the display fields, the manual range, the scaling mode and the ticks.
            return new AxisBaseSettings(0, Mode, bMainAxis) 
            {
                name = name,
                tickList = tickList.Clone(),
                bShowAxis = bShowAxis,
                bShowLabel = bShowLabel,
                notation = notation,
                position = position,
                Flipped = Flipped,
                Label = Label,
                MainAxis = MainAxis,
                ManualMin = manualMin,
                ManualMax = manualMax,
                ScalingMode = scalingMode
            };
        }
        

        public override String ToString()
        {
            return name;
        }

        // =========================================
        //  Load / Save from registry
        // =========================================

        public void LoadFromRegistry(int number)
        {
            // A fresh empty list on each call, so reloading discards any ticks added before.
            tickList = new DoubleTickList();

            // Each value falls back to the default given here: prefix notation, bottom position,
            // label and axis shown, not flipped.
            notation = (Notation)Profiler.ReadProfileInt(section, "notation", (int) Notation.Prefix);
            position = (Position)Profiler.ReadProfileInt(section, "position", (int) Position.BottomShow);
            bShowLabel = Profiler.ReadProfileBool(section, "showName", true);
            bShowAxis = Profiler.ReadProfileBool(section, "showAxis", true);

            Flipped = Profiler.ReadProfileBool(section, "Flipped", false);
        }

        /// <summary>
        /// Writes only the five values LoadFromRegistry reads back; the name, label, manual range
        /// and ticks are not stored in the profile.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler.WriteProfileInt(section, "notation", (int) notation);
            Profiler.WriteProfileInt(section, "position", (int) position);
            Profiler.WriteProfileBool(section, "showName", bShowLabel);
            Profiler.WriteProfileBool(section, "showAxis", bShowAxis);

            Profiler.WriteProfileBool(section, "Flipped", Flipped);
        }

        // =========================================
        //  Load / Save from XML
        // =========================================

        public static AxisBaseSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode, int number)
        {
            // Read before construction because the constructor needs it to decide whether to seed
            // the zero tick.
            bool bMainAxis = XmlHelper.LoadElementBool(node, "OrbitAxis", false);

            // Each element below falls back to the value the constructor produced, so a node
            // without that element keeps it.
            var settings = new AxisBaseSettings(number, mode, bMainAxis);

            settings.notation = (Notation)XmlHelper.LoadElementInt(node, "notation", (int) settings.notation);
            settings.position = (Position)XmlHelper.LoadElementInt(node, "position", (int) settings.position);

            // Without a label element, Label keeps the empty string it was initialized with.
            XmlElement labelNode = node["label"];
            if (labelNode != null)
            {
                settings.Label.LoadFromXml(labelNode);
            }
            settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
            settings.bShowLabel = XmlHelper.LoadElementBool(node, "showName", settings.bShowLabel);
            settings.bShowAxis = XmlHelper.LoadElementBool(node, "showAxis", settings.bShowAxis);

            settings.manualMin = XmlHelper.LoadElementDouble(node, "manualMin", settings.manualMin);
            settings.manualMax = XmlHelper.LoadElementDouble(node, "manualMax", settings.manualMax);

            settings.Flipped = XmlHelper.LoadElementBool(node, "Flipped", settings.Flipped);

            // A missing TickList element keeps the ticks from the constructor. Otherwise the ticks
            // from the constructor are replaced by the saved ones.
            XmlNode list = node["TickList"];
            if (list == null) return settings;
            // Only direct Tick children are taken, in document order, and that order is the tick
            // order TicksEqualNotOverride compares.
            XmlNodeList nodes = list.SelectNodes("child::Tick");

            // An empty TickList element therefore leaves even a main axis with no ticks.
            settings.tickList.ticks.Clear();
            foreach (XmlNode n in nodes)
            {
                double pos = XmlHelper.LoadElementDouble(n, "position", 0);
                UserString label = new UserString("", false);
                label.LoadFromXml(n["label"]);
                DoubleTick tick = new DoubleTick(0, pos, label);
                
                settings.tickList.ticks.Add(tick);
            }

            return settings;
        }

        /// <summary>
        /// Each tick is written with its label and relative position, the two fields LoadFromXml
        /// reads back per Tick; the scaling mode is not written.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "OrbitAxis", bMainAxis);

            XmlHelper.AddElement(xmlOut, "notation", (int) notation);
            XmlHelper.AddElement(xmlOut, "position", (int) position);

            XmlHelper.AddElement(xmlOut, "name", name);
            Label.SaveToXml(xmlOut, "label");
            XmlHelper.AddElement(xmlOut, "showName", bShowLabel);
            XmlHelper.AddElement(xmlOut, "showAxis", bShowAxis);

            XmlHelper.AddElement(xmlOut, "manualMax", manualMax);
            XmlHelper.AddElement(xmlOut, "manualMin", manualMin);
            XmlHelper.AddElement(xmlOut, "Flipped", Flipped);
            xmlOut.WriteStartElement("TickList");
            {
                foreach (DoubleTick tick in tickList.ticks)
                {
                    xmlOut.WriteStartElement("Tick");
                    tick.Label.SaveToXml(xmlOut, "label");
                    XmlHelper.AddElement(xmlOut, "position", tick.RelativePosition);
                    xmlOut.WriteEndElement();
                }
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Compares the ticks first, then the scalar fields one by one, and returns at the first
        /// difference; position, scaling mode and Label are not compared.
        /// </summary>
        public bool EqualsNotOverride(AxisBaseSettings other)
        {
            if (!TicksEqualNotOverride(other)) return false;
            if (notation != other.notation) return false;
            if (name != other.name) return false;
            if (bShowLabel != other.bShowLabel) return false;
            if (bShowAxis != other.bShowAxis) return false;
            if (manualMax != other.manualMax) return false;
            if (manualMin != other.manualMin) return false;
            if (Flipped != other.Flipped) return false;
            if (MainAxis != other.MainAxis) return false;
            return true;
        }

        /// <summary>
        /// Ticks are matched pairwise by index, so the same ticks in a different order count as
        /// different; lists of different length fail before any tick is examined.
        /// </summary>
        public bool TicksEqualNotOverride(AxisBaseSettings other)
        {
            if (tickList.ticks.Count != other.tickList.ticks.Count) return false;
            for (int i = 0; i < tickList.ticks.Count; i ++)
            {
                DoubleTick tick1 = tickList.ticks[i];
                DoubleTick tick2 = other.TickList.ticks[i];
                if (tick1.Label != tick2.Label) return false;
                if (tick1.RelativePosition != tick2.RelativePosition) return false;
            }
            return true;
        }
    }
}
