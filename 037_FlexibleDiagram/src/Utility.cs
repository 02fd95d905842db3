/*
 * Holds small types shared by the diagram: LegendEntry for one legend row, a text-measuring
 * helper, SettingsActions flags that say what must be redone after a settings change,
 * GeneralSettings with registry and XML persistence, and ManagerSettings grouping all setting
 * objects. GeneralSettings reads its registry section in its constructor. LoadFromXml therefore
 * starts from registry values and overrides them only with elements present in the XML.
 * ManagerSettings.LoadFromRegistry builds each group, and SaveToRegistry writes them back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Xml;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace FlexibleDiagram
{
	#region LegendEntry
	/// <summary>
	/// Info for drawing a node of the legend
	/// </summary>
	class LegendEntry
	{
		/// <summary>
		/// Bracket shape of this row within its axis group.
		/// </summary>
		public LegendNode node;
		public string text;
		/// <summary>
		/// Index into the resource color pool for the entry's text.
		/// </summary>
		public int iColorCurve;
		/// <summary>
		/// A negative value makes PaintNode use the foreground color instead of the pool.
		/// </summary>
		public int iColorAxis;
		public bool active;
		/// <summary>
		/// Position of the item in AcManager.Items; -1 until Legend.Update sets it.
		/// </summary>
		public int itemIndex;
		/// <summary>
		/// Drop marker drawn while a drag hovers this row.
		/// </summary>
		public LegendArrow arrow;

		public LegendEntry()
		{
			this.node = LegendNode.Single;
			this.text = String.Empty;
			this.iColorCurve = 0;
			this.active = false;
			this.itemIndex = -1;
			this.arrow = LegendArrow.None;
		}
	}
	#endregion

	#region Utility methods
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	class Utility
	{
		/// <summary>
		/// With a Graphics, measures through GDI+ MeasureString, rounded to whole pixels; without
		/// one, uses TextRenderer, which measures with GDI. The two can give different sizes for
		/// the same text.
		/// </summary>
		public static Size MeasureText(Graphics gfx, string text, Font font)
		{
			if (gfx != null)
				return Size.Round(gfx.MeasureString(text, font));
			else
				return TextRenderer.MeasureText(text, font);
		}
	}
	#endregion

    #region SettingsActions

    /// <summary>
    /// Flags that settings-change handlers set to tell the caller what to redo, from full relayout
    /// down to repainting the chart.
    /// </summary>
    class SettingsActions
    {
        public bool layout;
        public bool calcPaintData;
        public bool invalidateAxes;
        public bool invalidateChart;

        public SettingsActions(bool initialValue)
        {
            this.layout = initialValue;
            this.calcPaintData = initialValue;
            this.invalidateAxes = initialValue;
            this.invalidateChart = initialValue;
        }

        /// <summary>
        /// Write-only shortcut that sets both repaint flags and leaves layout and paint data
        /// untouched.
        /// </summary>
        public bool InvalidateAll
        {
            set
            {
                this.invalidateAxes = value;
                this.invalidateChart = value;
            }
        }

        /// <summary>
        /// Write-only shortcut that sets all four flags.
        /// </summary>
        public bool FullLayout
        {
            set
            {
                this.layout = value;
                this.calcPaintData = value;
                this.invalidateAxes = value;
                this.invalidateChart = value;
            }
        }
    }

    #endregion

    #region GeneralSettings

    class GeneralSettings
	{
		private const string SECTION = "General";
        public const int MinimumTriggerDistanceTicks = 50000;

		private string section;
		private bool plrHost;
		private bool bPQUView;

		/// <summary>
		/// Used by the constructor and by LoadFromXml when the element is missing.
		/// </summary>
		public static double DefaultHarmonicTableRatio = 0.3;
		public static double MaximumHarmonicTableRatio = 0.7;
		public static double MinimumHarmonicTableRatio = 0.05;

		public double HarmonicTableRatio
		{
			get { return this.harmonicTableRatio; }
			set { this.harmonicTableRatio = value; }
		}
		public bool ShowHarmonicTable
		{
		    get { return this.bShowHarmonicTable; }
		    set { this.bShowHarmonicTable = value; }
		}

	    public bool ShowPhaseAngles
	    {
            get { return this.bShowPhaseAngles;}
            set { this.bShowPhaseAngles = value; }
	    }

		public bool showGrid;
        public bool showLegend, showToolbar, fullLegend;
        private bool bAdvanceTimer;
        private string channelId;
        private TimeSpan updateTime;
		private double harmonicTableRatio;
        private bool bShowHarmonicTable;
        private bool bShowPhaseAngles;

        public bool AdvanceWithTimer
        {
            get { return this.bAdvanceTimer; }
            set { this.bAdvanceTimer = value; }
        }

        public string ChannelID
        {
            get { return this.channelId; }
            set { this.channelId = value; }
        }

        public TimeSpan UpdateTime
        {
            get { return this.updateTime; }
            set { this.updateTime = value; }
        }

        /// <summary>
        /// UpdateTime is given 50 ms first, so the registry read below falls back to it. The
        /// harmonic table ratio is reset to the default after loading, since the registry does not
        /// hold it.
        /// </summary>
        public GeneralSettings(bool plrHost, bool bPQUView)
        {
            this.UpdateTime = TimeSpan.FromMilliseconds(50);

            this.plrHost = plrHost;
            this.bPQUView = bPQUView;
            this.section = Manager.GetRegistrySection(GeneralSettings.SECTION, plrHost, bPQUView);
            this.LoadFromRegistry(plrHost, bPQUView);
			harmonicTableRatio = DefaultHarmonicTableRatio;
        }

        public void LoadFromRegistry(bool plrHost, bool bPQUView)
        {
            qualelia.View.Utility.Profiler p = FlexibleDiagramViewPlugin.Profiler;

			// Each read passes a default used when the key is missing; fullLegend falls back to
			// its current field value.
			showLegend = p.ReadProfileBool(this.section, "showLegend", true);
            showToolbar = p.ReadProfileBool(this.section, "showToolbar", true);
			showGrid = p.ReadProfileBool(this.section, "showGrid", true);
			fullLegend = p.ReadProfileBool(this.section, "FullLegend", fullLegend);
            UpdateTime = TimeSpan.FromMilliseconds(p.ReadProfileInt(this.section, "UpdateTime", (int)UpdateTime.TotalMilliseconds));
            this.ChannelID = p.ReadProfileString(this.section, "ChannelId", string.Empty);
            this.AdvanceWithTimer = p.ReadProfileBool(this.section, "AdvanceTimer", true);
			// Harmonic table flags come from the registry only for the PQU view; otherwise they
			// keep their false defaults.
			if (bPQUView)
				LoadHarmonicTableFromRegistry();
        }

		public void LoadHarmonicTableFromRegistry()
		{
            qualelia.View.Utility.Profiler p = FlexibleDiagramViewPlugin.Profiler;
			ShowHarmonicTable = p.ReadProfileBool(this.section, "showHarmonicTable", false);
			ShowPhaseAngles = p.ReadProfileBool(this.section, "showPhaseAngles", false);
		}

        /// <summary>
        /// bGeneral writes the display and timing keys, and bHarmonicTable writes the harmonic
        /// flags; each group is independent.
        /// </summary>
        public void SaveToRegistry(bool bGeneral, bool bHarmonicTable)
        {
            qualelia.View.Utility.Profiler p = FlexibleDiagramViewPlugin.Profiler;
            if(bGeneral)
            {
                p.WriteProfileBool(this.section, "showLegend", showLegend);
                p.WriteProfileBool(this.section, "showToolbar", showToolbar);
                p.WriteProfileBool(this.section, "showGrid", showGrid);
                p.WriteProfileBool(this.section, "FullLegend", fullLegend);
                p.WriteProfileInt(this.section, "UpdateTime", (int)UpdateTime.TotalMilliseconds);
                p.WriteProfileString(this.section, "ChannelId", ChannelID);
                p.WriteProfileBool(this.section, "AdvanceTimer", AdvanceWithTimer);
            }

            if(bHarmonicTable)
            {
                SaveHarmonicTableToRegistry();
            }
        }

		public void SaveHarmonicTableToRegistry()
		{
            qualelia.View.Utility.Profiler p = FlexibleDiagramViewPlugin.Profiler;
			p.WriteProfileBool(this.section, "showHarmonicTable", bShowHarmonicTable);
			p.WriteProfileBool(this.section, "showPhaseAngles", bShowPhaseAngles);
		}

        /// <summary>
        /// Builds from the registry first, so any element missing from the General node keeps its
        /// registry value. If the node itself is missing, the result is exactly the registry state.
        /// The harmonic ratio and flags fall back to fixed defaults instead.
        /// </summary>
        public static GeneralSettings LoadFromXml(XmlNode node, bool bPlr, bool bPQUView)
        {
            GeneralSettings g = new GeneralSettings(bPlr, bPQUView);

            node = node[SECTION];
            if (node != null)
            {
                g.showLegend = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showLegend", g.showLegend);
                g.showToolbar = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showToolbar", g.showToolbar);
                g.showGrid = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showGrid", g.showGrid);
                g.fullLegend = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "FullLegend", g.fullLegend);
                g.UpdateTime = TimeSpan.FromMilliseconds(qualelia.View.Utility.XmlHelper.LoadElementInt(node, "UpdateTime", (int)g.UpdateTime.TotalMilliseconds));
                g.AdvanceWithTimer = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "AdvanceTimer", g.AdvanceWithTimer);
                // The XML element is named "ChannelID", while the registry key is "ChannelId".
                g.ChannelID = qualelia.View.Utility.XmlHelper.LoadElementString(node, "ChannelID", g.ChannelID);
				g.harmonicTableRatio = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "harmonicTableRatio", 
					GeneralSettings.DefaultHarmonicTableRatio);
				g.ShowHarmonicTable = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showHarmonicTable", false);
				g.ShowPhaseAngles = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showPhaseAngles", false);
            }

            return g;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes the element names that LoadFromXml reads, all inside one General element.
            xmlOut.WriteStartElement(SECTION);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showLegend", this.showLegend);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showToolbar", this.showToolbar);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showGrid", this.showGrid);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "FullLegend", this.fullLegend);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "UpdateTime", this.UpdateTime.TotalMilliseconds);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "AdvanceTimer", this.AdvanceWithTimer);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "ChannelID", this.ChannelID);
			qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "harmonicTableRatio", this.harmonicTableRatio);
			qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showHarmonicTable", bShowHarmonicTable);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showPhaseAngles", bShowPhaseAngles);
            xmlOut.WriteEndElement();
        }

		/// <summary>
		/// The constructor reads the registry again, then every field is overwritten from this
		/// instance, so the copy does not depend on current registry contents.
		/// </summary>
		public GeneralSettings Clone()
		{
			GeneralSettings g = new GeneralSettings(plrHost, bPQUView);
			g.section = section;
			g.showLegend = showLegend;
			g.showToolbar = showToolbar;
			g.showGrid = showGrid;
			g.AdvanceWithTimer = AdvanceWithTimer;
			g.ChannelID = ChannelID;
			g.fullLegend = fullLegend;
            g.UpdateTime = UpdateTime;
            g.HarmonicTableRatio = this.harmonicTableRatio;
            g.ShowHarmonicTable = bShowHarmonicTable;
            g.ShowPhaseAngles = bShowPhaseAngles;
			return g;
		}
	}
    #endregion

    #region Settings (class encapsulating all data and resources of a FlexibleDiagram)
    class ManagerSettings
    {
        public qualelia.View.Utility.UserInteractionSettings userInteractionSettings;
        public PrintSettings printSettings;
        public ResourceSettings resourceSettings;
        public GeneralSettings generalSettings;
        public LayoutSettings layoutSettings;
        public MarkerSettings markerSettings;
        public AcSettings acSettings;
        public AbSettings abSettings;

        /// <summary>
        /// General and layout settings read the registry in their constructors. Print and marker
        /// settings are created with their default constructors.
        /// </summary>
        public static ManagerSettings LoadFromRegistry(bool plrHost, bool bPQUView)
        {
            ManagerSettings s = new ManagerSettings();
            s.userInteractionSettings = new qualelia.View.Utility.UserInteractionSettings(FlexibleDiagramViewPlugin.Profiler);
            s.printSettings = new PrintSettings();
            s.resourceSettings = ResourceSettings.LoadFromRegistry(plrHost, bPQUView);
            s.generalSettings = new GeneralSettings(plrHost, bPQUView);
            s.layoutSettings = new LayoutSettings(plrHost, bPQUView);
            s.markerSettings = new MarkerSettings();
            s.acSettings = AcSettings.LoadFromRegistry();
            s.abSettings = AbSettings.LoadFromRegistry();
            return s;
        }

        public void SaveToRegistry()
        {
            this.userInteractionSettings.SaveToRegistry();
            this.printSettings.SaveToRegistry();
            this.resourceSettings.SaveToRegistry();
            // Writes both the general and the harmonic table groups.
            this.generalSettings.SaveToRegistry(true, true);
            this.layoutSettings.SaveToRegistry();
            this.markerSettings.SaveToRegistry();
            // Only the first entry of each AxisSettingsList is written.
            this.abSettings.AxisSettingsList[0].SaveToRegistry();
            this.acSettings.AxisSettingsList[0].SaveToRegistry();
        }
    }

    #endregion
}
