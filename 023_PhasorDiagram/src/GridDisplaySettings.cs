/*
 * Holds the display options for a grid view: whether the phasor, power and symmetry graphs are
 * shown, colors for three phases plus N and for P, Q and S, and one GraphGroupDisplaySettings per
 * graph group. The constructor loads everything from the profile section chosen by bPLR.
 * LoadFromRegistry also creates the three group settings, and each of them loads its own section.
 * SaveToXml writes one DisplaySettings element containing the flags, the nested group elements and
 * the colors. LoadFromXml reads that element back and keeps the current value for anything
 * missing. Clone makes a deep copy and EqualsNotOverride compares two instances field by field, so
 * a caller can edit a copy and tell whether it changed.
 */
using System.Xml;
using System.Drawing;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace PhasorDiagram
{
	/// <summary>
	/// Grid display settings
	/// </summary>
	internal class GridDisplaySettings
	{
		/// <summary>
		/// Fallback colors that LoadFromRegistry uses when the profile has no entry. The phase set
		/// and the power set share their first three values: Phase1 with P, Phase2 with Q, and
		/// Phase3 with S.
		/// </summary>
		public static Color Phase1ColorDefault = Color.FromArgb(-11184641);
		public static Color Phase2ColorDefault = Color.FromArgb(-16733696);
		public static Color Phase3ColorDefault = Color.Red;
		public static Color PhaseNColorDefault = Color.FromArgb(-16777046);

		public static Color PColorDefault = Color.FromArgb(-11184641);
		public static Color QColorDefault = Color.FromArgb(-16733696);
		public static Color SColorDefault = Color.Red;

		/// <summary>
		/// Visibility of the three graph groups. Each defaults to true when neither the profile nor
		/// the XML holds a value.
		/// </summary>
		protected bool bShowPQUPhasor;
		protected bool bShowPQUPower;
		protected bool bShowPQUSymmetry;

		/// <summary>
		/// Created in LoadFromRegistry, so they are non-null after construction. Clone,
		/// EqualsNotOverride, SaveToXml and SaveToRegistry dereference them without any null check.
		/// </summary>
		protected GraphGroupDisplaySettings visualPhasorSettings;
		protected GraphGroupDisplaySettings visualPowerSettings;
		protected GraphGroupDisplaySettings visualUnbalanceSettings;

		public Color Phase1Color;
		public Color Phase2Color;
		public Color Phase3Color;
		public Color PhaseNColor;

		public Color PColor;
		public Color QColor;
		public Color SColor;

		/// <summary>
		/// Passed on to each group setting, and used by GetSection to choose the profile section.
		/// </summary>
		public bool bPLR;

		public GridDisplaySettings(bool bPLR)
		{
			this.bPLR = bPLR;
			LoadFromRegistry();
		}

		#region properties

		public bool ShowPQUPhasor
		{
			get { return bShowPQUPhasor; }
			set { bShowPQUPhasor = value; }
		}

		public bool ShowPQUPower
		{
			get { return bShowPQUPower; }
			set { bShowPQUPower = value; }
		}

		public bool ShowPQUSymmetry
		{
			get { return bShowPQUSymmetry; }
			set { bShowPQUSymmetry = value; }
		}

		public GraphGroupDisplaySettings VisualPhasorSettings
		{
			get { return visualPhasorSettings; }
			set { visualPhasorSettings = value; }
		}

		public GraphGroupDisplaySettings VisualPowerSettings
		{
			get { return visualPowerSettings; }
			set { visualPowerSettings = value; }
		}

		public GraphGroupDisplaySettings VisualUnbalanceSettings
		{
			get { return visualUnbalanceSettings; }
			set { visualUnbalanceSettings = value; }
		}

		#endregion


		public GridDisplaySettings Clone()
		{
			// The constructor reads the profile and creates fresh group settings. Every field is
			// then overwritten from this instance, and the group settings are cloned, so editing
			// the copy leaves this one unchanged.
			GridDisplaySettings settings = new GridDisplaySettings(this.bPLR);

			settings.bShowPQUPhasor = bShowPQUPhasor;
			settings.bShowPQUPower = bShowPQUPower;
			settings.bShowPQUSymmetry = bShowPQUSymmetry;
			settings.visualPhasorSettings = visualPhasorSettings.Clone();
			settings.visualPowerSettings = visualPowerSettings.Clone();
			settings.visualUnbalanceSettings = visualUnbalanceSettings.Clone();
			settings.Phase1Color = Phase1Color;
			settings.Phase2Color = Phase2Color;
			settings.Phase3Color = Phase3Color;
			settings.PhaseNColor = PhaseNColor;
			settings.PColor = PColor;
			settings.QColor = QColor;
			settings.SColor = SColor;

			return settings;
		}

        public bool EqualsNotOverride(GridDisplaySettings other)
        {
            // Stops at the first difference. The group settings are compared through their own
            // EqualsNotOverride, and bPLR is not compared. other must be non-null.
            return (this.bShowPQUPhasor == other.bShowPQUPhasor) &&
                (this.bShowPQUPower == other.bShowPQUPower) &&
                (this.bShowPQUSymmetry == other.bShowPQUSymmetry) &&
                visualPhasorSettings.EqualsNotOverride(other.visualPhasorSettings) &&
                visualPowerSettings.EqualsNotOverride(other.visualPowerSettings) &&
                visualUnbalanceSettings.EqualsNotOverride(other.visualUnbalanceSettings) &&
                (this.Phase1Color == other.Phase1Color) &&
                (this.Phase2Color == other.Phase2Color) &&
                (this.Phase3Color == other.Phase3Color) &&
                (this.PhaseNColor == other.PhaseNColor) &&
                (this.PColor == other.PColor) &&
                (this.QColor == other.QColor) &&
                (this.SColor == other.SColor);
        }

		#region persist 

		/// <summary>
		/// Profile section for non-PLR hosts; GetSection returns GridDisplaySettingsPLR instead
		/// when bPLR is set. The local variable of the same name in LoadFromRegistry and
		/// SaveToRegistry hides this constant.
		/// </summary>
		private const string section = "GridDisplaySettings";
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			// LoadFromXml looks up the nested group elements by name rather than by position.
			xmlOut.WriteStartElement("DisplaySettings");

			// ShowPhasor
			XmlHelper.AddElement(xmlOut, "showPhasor", this.bShowPQUPhasor);

			// ShowPower
			XmlHelper.AddElement(xmlOut, "showPower", this.bShowPQUPower);

			// ShowSymmetry
			XmlHelper.AddElement(xmlOut, "showSymmetry", this.bShowPQUSymmetry);

			// GraphGroupDisplays
			this.visualPhasorSettings.SaveToXml(xmlOut);
			// Each group writes its own child element inside DisplaySettings, named after its
			// GraphGroup.
			this.visualPowerSettings.SaveToXml(xmlOut);
			this.visualUnbalanceSettings.SaveToXml(xmlOut);


			// PhasorColors
			XmlHelper.AddElement(xmlOut, "Phase1Color", this.Phase1Color);
			XmlHelper.AddElement(xmlOut, "Phase2Color", this.Phase2Color);
			XmlHelper.AddElement(xmlOut, "Phase3Color", this.Phase3Color);
			XmlHelper.AddElement(xmlOut, "PhaseNColor", this.PhaseNColor);

			// PowerColors
			XmlHelper.AddElement(xmlOut, "PColor", this.PColor);
			XmlHelper.AddElement(xmlOut, "QColor", this.QColor);
			XmlHelper.AddElement(xmlOut, "SColor", this.SColor);


			xmlOut.WriteEndElement();
		}

		public void LoadFromXml(XmlNode node)
		{
			// The argument is the parent node. If it has no DisplaySettings child, nothing changes
			// and the values loaded from the profile remain.
			node = node["DisplaySettings"];

			if (node == null)
				return;

			// ShowPhasors
			this.bShowPQUPhasor = XmlHelper.LoadElementBool(node, "showPhasor", true);

			// ShowPower
			this.bShowPQUPower = XmlHelper.LoadElementBool(node, "showPower", true);

			// ShowSymmetry
			this.bShowPQUSymmetry = XmlHelper.LoadElementBool(node, "showSymmetry", true);


			// GraphGroupDisplaySettings
			if (node["VisualPhasorGroupSettings"] != null)
				this.visualPhasorSettings.LoadFromXml(node);

			// Each group is loaded only if its element exists.
			// GraphGroupDisplaySettings.LoadFromXml receives this DisplaySettings node and finds
			// its own child element again.
			if (node["VisualPowerGroupSettings"] != null)
				this.visualPowerSettings.LoadFromXml(node);

			if (node["VisualUnbalanceGroupSettings"] != null)
				this.visualUnbalanceSettings.LoadFromXml(node);

			// PhasorColors
			this.Phase1Color = XmlHelper.LoadElementColor(node, "Phase1Color", Phase1Color);
			// As with Phase1Color, each color falls back to its current value rather than the
			// static default, so a file without a color keeps the one read from the profile.
			this.Phase2Color = XmlHelper.LoadElementColor(node, "Phase2Color", Phase2Color);
			this.Phase3Color = XmlHelper.LoadElementColor(node, "Phase3Color", Phase3Color);
			this.PhaseNColor = XmlHelper.LoadElementColor(node, "PhaseNColor", PhaseNColor);

			// PowerColors
			this.PColor = XmlHelper.LoadElementColor(node, "PColor", PColor);
			this.QColor = XmlHelper.LoadElementColor(node, "QColor", QColor);
			this.SColor = XmlHelper.LoadElementColor(node, "SColor", SColor);
		}

		public void LoadFromRegistry()
		{
			Profiler profiler = PhasorViewPlugin.Profiler;
			// Flags and colors are assigned first. The group settings are then replaced by new
			// instances, so group objects obtained earlier from the properties are no longer the
			// ones held here.
			string section = GetSection();

			// ShowPhasor, ShowPower, ShowSymmetry
			ShowPQUPhasor = profiler.ReadProfileBool(section, "showPhasor", true);
			ShowPQUPower = profiler.ReadProfileBool(section, "showPower", true);
			ShowPQUSymmetry = profiler.ReadProfileBool(section, "showSymmetry", true);

			// PhasorColors
			Phase1Color = profiler.ReadProfileColor(section, "Phase1Color", Phase1ColorDefault);
			Phase2Color = profiler.ReadProfileColor(section, "Phase2Color", Phase2ColorDefault);
			Phase3Color = profiler.ReadProfileColor(section, "Phase3Color", Phase3ColorDefault);
			PhaseNColor = profiler.ReadProfileColor(section, "PhaseNColor", PhaseNColorDefault);

			// PowerColors
			PColor = profiler.ReadProfileColor(section, "PColor", PColorDefault);
			QColor = profiler.ReadProfileColor(section, "QColor", QColorDefault);
			SColor = profiler.ReadProfileColor(section, "SColor", SColorDefault);

			// GraphGroupDisplaySettings
			VisualPhasorSettings = new GraphGroupDisplaySettings(GraphGroup.Phasors, this.bPLR);
			// Each new group object reads its own section in its constructor, e.g.
			// GraphGroupDisplayPowerPLR when bPLR is set.
			VisualPowerSettings = new GraphGroupDisplaySettings(GraphGroup.Power, this.bPLR);
			VisualUnbalanceSettings = new GraphGroupDisplaySettings(GraphGroup.Symmetry, this.bPLR);
		}

		private string GetSection()
		{
			// Example: bPLR true gives GridDisplaySettingsPLR, and false gives
			// GridDisplaySettings.
			if (this.bPLR)
				return "GridDisplaySettingsPLR";
			else
				return section;
		}

		public void SaveToRegistry()
		{
			Profiler profiler = PhasorViewPlugin.Profiler;
			// Writes to the same section that LoadFromRegistry reads.
			string section = GetSection();

			// ShowPhasor, ShowPower, ShowSymmetry
			profiler.WriteProfileBool(section, "showPhasor", ShowPQUPhasor);
			profiler.WriteProfileBool(section, "showPower", ShowPQUPower);
			profiler.WriteProfileBool(section, "showSymmetry", ShowPQUSymmetry);

			// PhasorColors
			profiler.WriteProfileColor(section, "Phase1Color", Phase1Color);
			profiler.WriteProfileColor(section, "Phase2Color", Phase2Color);
			profiler.WriteProfileColor(section, "Phase3Color", Phase3Color);
			profiler.WriteProfileColor(section, "PhaseNColor", PhaseNColor);

			// PowerColors
			profiler.WriteProfileColor(section, "PColor", PColor);
			profiler.WriteProfileColor(section, "QColor", QColor);
			profiler.WriteProfileColor(section, "SColor", SColor);

			// GraphGroupDisplaySettings
			VisualPhasorSettings.SaveToRegistry();
			// Each group writes to its own section, so these calls are what persist the pen width
			// and arrow size of each group.
			VisualPowerSettings.SaveToRegistry();
			VisualUnbalanceSettings.SaveToRegistry();

		}


		#endregion

	}
}
