/*
 * Holds the display and scaling options of one value axis and moves them between the registry, XML
 * project data and new instances. A new instance takes its defaults from one registry section
 * shared by all axes, then has its name, fixed min and max and dynamic zero label reset.
 * LoadFromXml builds on such an instance and overrides each field found in the node. Naming
 * helpers produce a default name not yet used in a list of axes. Enum options are stored as
 * integers in both the registry and XML, so renumbering an enum changes what saved data means.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Data.Definitions;
using qualelia.View.Utility;
using qualelia.Logging;

namespace qualelia.View.Orbit
{
	/// <summary>
	/// Settings for axiss.
	/// </summary>
	internal class AxisValueSettings : RegistrySettings
    {
        #region constants

        /// <summary>
        /// A single registry section serves every axis, so SaveToRegistry from any instance
        /// overwrites the defaults that all later instances load.
        /// </summary>
        private const string section = "AxisValue"; 
		/// <summary>
		/// DEF_MIN and DEF_MAX are the initial fixed range and the default values of dynamicMin and
		/// dynamicMax when no stored value exists.
		/// </summary>
		private const double DEF_MIN = -1.0;
		private const double DEF_MAX = 1.0;

        /// <summary>
        /// Default for minCirclePercentage: 0 in Orbit mode and 33 in every other mode, chosen by
        /// GetMinCirclePercentageDefault.
        /// </summary>
        public const double minCirclePercentageDefault_Cycle = 33.0;
        public const double minCirclePercentageDefault_Orbit = 0.0;

        #endregion

        #region public Fields

        public Notation notation;
		public Position prefPosition;

        public DynValueSettings dynamicZeroLabel;

		public ScalingMode mode;
		/// <summary>
		/// The constructor always resets min and max to DEF_MIN and DEF_MAX; the registry does not
		/// hold them.
		/// </summary>
		public double min;				// constant min
		public double max;

        // dynamic scaling: channels + default value
        public DynValueSettings dynamicMin;
        public DynValueSettings dynamicMax;

        public double minCirclePercentage;

        public bool bShowMinMax;

        public string name;

        public bool bLabelZero;

        /// <summary>
        /// -1 stays in place when neither the registry nor the XML has the key, because the current
        /// value is the fallback.
        /// </summary>
        public int decimalPlaces = -1;

        public bool Flipped = false;

        public bool ShowAxis = true;

        public bool MainAxis;

        #endregion

        #region private Fields

        AxisValueLabelType labelType;
        AxisValueColorStyle colorStyle;

        #endregion

        #region constructor

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AxisValueSettings"/>.
        /// </summary>
        public AxisValueSettings(int number, bool bMainAxis, OrbitView.ViewMode mode)
            : this(CreateName(number), bMainAxis, mode)
        { }

        /// <summary>
        /// Initialized before the constructor body runs; LoadFromXml fills this same object in
        /// place.
        /// </summary>
        UserStrings.UI.UserString customLabel = UserStrings.UI.UserString.FromString("");

        /// <summary>
        /// Order matters here. dynamicMin and dynamicMax must exist before LoadFromRegistry sets
        /// their ChannelId and DefaultValue. name is assigned after loading, so the parameter wins
        /// over the registry name. dynamicZeroLabel is created last and is not read from the
        /// registry.
        /// </summary>
        public AxisValueSettings(string name, bool bMainAxis, OrbitView.ViewMode mode)
            : base(mode)
        {
            MainAxis = bMainAxis;

            dynamicMin = new DynValueSettings(DEF_MIN);
            dynamicMax = new DynValueSettings(DEF_MAX);

            LoadFromRegistry();
            this.name = name;
            min = DEF_MIN;
            max = DEF_MAX;
            dynamicZeroLabel = new DynValueSettings(0.0);
        }

        #endregion constructor

        private double MinCirclePercentageDefault
        {
            get { return GetMinCirclePercentageDefault(Mode); }
        }

        /// <summary>
        /// Any mode other than Orbit gets the Cycle default.
        /// </summary>
        public static double GetMinCirclePercentageDefault(OrbitView.ViewMode m)
        {
            if (m == OrbitView.ViewMode.Orbit)
                return minCirclePercentageDefault_Orbit;
            return minCirclePercentageDefault_Cycle;
        }

        #region static creation and checking

        /// <summary>
        /// Creates the name.
        /// </summary>
        /// <param name="axisValueSettings">The axis value settings.</param>
        /// <returns></returns>
        public static string CreateName(List<AxisValueSettings> axisValueSettings)
        {
            string name = string.Empty;
            // Starts at Count + 1 and counts up until a name is unused. Example: two axes numbered
            // 1 and 3 make it try 3, which is taken, then 4. An empty list yields number 1.
            int number = axisValueSettings.Count + 1;

            while(string.IsNullOrEmpty(name) || NameExists(axisValueSettings, name))
            {
                name = CreateName(number);
                number++;
            }

            return name;
        }

        /// <summary>
        /// Creates the name.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        public static string CreateName(int number)
        {
            // The resource prefix, a space and the number; for example, 2 gives "<prefix> 2".
            return Properties.Resources.ValueSmallCapital + @" " + number.ToString();
        }

        /// <summary>
        /// Names the exists.
        /// </summary>
        /// <param name="axisValueSettings">The axis value settings.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static bool NameExists(List<AxisValueSettings> axisValueSettings, string name)
        {
            foreach (AxisValueSettings axisValueSetting in axisValueSettings)
            {
                // Plain string equality, so the match is exact and case-sensitive.
                if (axisValueSetting.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Properties

        public AxisValueColorStyle ColorStyle
        {
            get { return colorStyle; }
            set { colorStyle = value; }
        }
        
        public AxisValueLabelType LabelType
        {
            get { return labelType; }
            set { labelType = value; }
        }

        public UserStrings.UI.UserString CustomLabel
        {
            get { return customLabel; }
            set { customLabel = value; }
        }

        private int customColorIndex = 0;

        public int CustomColorIndex
        {
            get { return customColorIndex; }
            set { customColorIndex = value; }
        }

        #endregion

        public override string ToString()
        {
            return name;
        }

        #region Registry

        public void LoadFromRegistry()
		{
			// Fallbacks when a key is missing: notation Intelligent, position None and scaling
			// mode Dynamic.
			notation = (Notation)Profiler.ReadProfileInt(section, "notation", (int)Notation.Intelligent);
			prefPosition = (Position)Profiler.ReadProfileInt(section, "position", (int)Position.None);
			mode = (ScalingMode)Profiler.ReadProfileInt(section, "mode", (int)ScalingMode.Dynamic);
            dynamicMin.ChannelId = Profiler.ReadProfileString(section, "dynamicMinChannelID", "");
            dynamicMin.DefaultValue = Profiler.ReadProfileDouble(section, "dynamicMinDefaultValue", DEF_MIN);
            dynamicMax.ChannelId = Profiler.ReadProfileString(section, "dynamicMaxChannelID", "");
            dynamicMax.DefaultValue = Profiler.ReadProfileDouble(section, "dynamicMaxDefaultValue", DEF_MAX);
            

            // The registry key is zeroCirclePercentage, and its fallback depends on Mode through
            // MinCirclePercentageDefault.
            minCirclePercentage = Profiler.ReadProfileDouble(section, "zeroCirclePercentage", MinCirclePercentageDefault);
            bShowMinMax = Profiler.ReadProfileBool(section, "showMinMax", false);
            // The constructor overwrites this value with its name argument right after loading.
            name = Profiler.ReadProfileString(section, "name", Properties.Resources.DefaultValueAxis);
            bLabelZero = Profiler.ReadProfileBool(section, "bLabelZero", false);
            decimalPlaces = Profiler.ReadProfileInt(section, "decimalPlaces", decimalPlaces);
            // A true DisplayUnit key forces the Unit label type, and the LabelType key is then not
            // read.
            if (Profiler.ReadProfileBool(section, "DisplayUnit", false))
                LabelType = AxisValueLabelType.Unit;
            else
                LabelType = (AxisValueLabelType)Profiler.ReadProfileInt(section, "LabelType", (int)AxisValueLabelType.Name);
            colorStyle = (AxisValueColorStyle)Profiler.ReadProfileInt(section, "colorStyle", (int)AxisValueColorStyle.Color);
            customColorIndex = Profiler.ReadProfileInt(section, "customColorIndex", customColorIndex);
            Flipped = Profiler.ReadProfileBool(section, "Flipped", false);
            ShowAxis = Profiler.ReadProfileBool(section, "ShowAxis", true);
        }

		public void SaveToRegistry()
		{
			// The key names here must match those read by LoadFromRegistry.
			Profiler.WriteProfileInt(section, "notation", (int)notation);
            Profiler.WriteProfileInt(section, "position", (int)prefPosition);
			Profiler.WriteProfileInt(section, "mode", (int)mode);
			Profiler.WriteProfileString(section, "name", name);
			Profiler.WriteProfileBool(section, "bLabelZero", bLabelZero);
			Profiler.WriteProfileInt(section, "decimalPlaces", decimalPlaces);
            Profiler.WriteProfileInt(section, "LabelType", (int)labelType);
            Profiler.WriteProfileInt(section, "colorStyle", (int)colorStyle);
            Profiler.WriteProfileInt(section, "customColorIndex", customColorIndex);
            Profiler.WriteProfileBool(section, "Flipped", Flipped);
            Profiler.WriteProfileBool(section, "ShowAxis", ShowAxis);
            Profiler.WriteProfileString(section, "dynamicMinChannelID", dynamicMin.ChannelId);
            Profiler.WriteProfileDouble(section, "dynamicMinDefaultValue", dynamicMin.DefaultValue);
            Profiler.WriteProfileString(section, "dynamicMaxChannelID", dynamicMax.ChannelId);
            Profiler.WriteProfileDouble(section, "dynamicMaxDefaultValue", dynamicMax.DefaultValue);
            Profiler.WriteProfileDouble(section, "zeroCirclePercentage", minCirclePercentage);
            Profiler.WriteProfileBool(section, "showMinMax", bShowMinMax);
		}

		#endregion

		#region XML

		/// <summary>
		/// Starts from an instance built by the number constructor, with registry defaults and a
		/// numbered name. Each XML element then overrides a field, using the current value as its
		/// fallback, so missing elements keep the registry values.
		/// </summary>
		public static AxisValueSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode, int number)
        {
            // Becomes MainAxis; it is false when the OrbitAxis element is absent.
            bool orbitAxis = XmlHelper.LoadElementBool(node, "OrbitAxis", false);
            var settings = new AxisValueSettings(number, orbitAxis, mode);
            settings.notation = (Notation)XmlHelper.LoadElementInt(node, "notation", (int)settings.notation);
            settings.prefPosition = (Position)XmlHelper.LoadElementInt(node, "position", (int)settings.prefPosition);
            settings.mode = (ScalingMode)XmlHelper.LoadElementInt(node, "mode", (int)settings.mode);
            settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
            settings.bLabelZero = XmlHelper.LoadElementBool(node, "bLabelZero", settings.bLabelZero);
            // Each dynamic value is loaded only when its element exists. Otherwise it keeps the
            // constructor defaults: 0.0 for the zero label, and DEF_MIN or DEF_MAX with the
            // registry channel for the range.
            if (node["dynamicZeroLabel"] != null)
                settings.dynamicZeroLabel.LoadFromXml(node["dynamicZeroLabel"]);
            if (node["dynamicMin"] != null)
                settings.dynamicMin.LoadFromXml(node["dynamicMin"]);
            if (node["dynamicMax"] != null)
                settings.dynamicMax.LoadFromXml(node["dynamicMax"]);
            // zeroCirclePercentage falls back to the mode default and showMinMax to false, not to
            // the values loaded from the registry.
            settings.minCirclePercentage = XmlHelper.LoadElementDouble(node, "zeroCirclePercentage", AxisValueSettings.GetMinCirclePercentageDefault(mode));
            settings.bShowMinMax = XmlHelper.LoadElementBool(node, "showMinMax", false);
            settings.decimalPlaces = XmlHelper.LoadElementInt(node, "decimalPlaces", settings.decimalPlaces);
            settings.labelType = (AxisValueLabelType)XmlHelper.LoadElementInt(node, "LabelType", (int)settings.LabelType);
            XmlElement customLabelElement = node["CustomLabel"];
            if (customLabelElement != null) settings.CustomLabel.LoadFromXml(customLabelElement);
            settings.ColorStyle = (AxisValueColorStyle)XmlHelper.LoadElementInt(node, "colorStyle", (int)settings.ColorStyle);
            settings.CustomColorIndex = XmlHelper.LoadElementInt(node, "customColorIndex", settings.CustomColorIndex);
            settings.Flipped = XmlHelper.LoadElementBool(node, "Flipped", settings.Flipped);
            settings.ShowAxis = XmlHelper.LoadElementBool(node, "ShowAxis", settings.ShowAxis);
            return settings;
        }

		/// <summary>
		/// Writes elements into the writer's current element, so the caller must open and close the
		/// enclosing element. Element names must match those LoadFromXml reads.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
            XmlHelper.AddElement(xmlOut, "OrbitAxis", MainAxis);
            XmlHelper.AddElement(xmlOut, "notation", (int)notation);
            XmlHelper.AddElement(xmlOut, "position", (int)prefPosition);
            XmlHelper.AddElement(xmlOut, "mode", (int)mode);
            XmlHelper.AddElement(xmlOut, "min", min);
            XmlHelper.AddElement(xmlOut, "max", max);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "bLabelZero", bLabelZero);
			// Each dynamic value is written inside its own wrapper element, under the name
			// LoadFromXml looks up.
			xmlOut.WriteStartElement("dynamicZeroLabel");
			dynamicZeroLabel.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
			xmlOut.WriteStartElement("dynamicMin");
			dynamicMin.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
			xmlOut.WriteStartElement("dynamicMax");
			dynamicMax.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            XmlHelper.AddElement(xmlOut, "zeroCirclePercentage", minCirclePercentage);
            XmlHelper.AddElement(xmlOut, "showMinMax", bShowMinMax);
            XmlHelper.AddElement(xmlOut, "decimalPlaces", decimalPlaces);
            XmlHelper.AddElement(xmlOut, "LabelType", (int)labelType);
            customLabel.SaveToXml(xmlOut, "CustomLabel");
            XmlHelper.AddElement(xmlOut, "colorStyle", (int)colorStyle);
            XmlHelper.AddElement(xmlOut, "customColorIndex", customColorIndex);
            XmlHelper.AddElement(xmlOut, "Flipped", Flipped);
            XmlHelper.AddElement(xmlOut, "ShowAxis", ShowAxis);
		}

		#endregion
	}
}
