using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Work that applying settings asks for; ScopeManager.ApplyActions does it once, in order.
	/// </summary>
	internal class ScopeSettingsActions
	{
		public bool doViewLayout;
		public bool doManagerLayout;
		public bool checkMemLength;
		public bool calcCurvePaintData;
		public bool updateOverlays;
		public bool updateOverview;
		public bool updateGrid;
		public bool updateGridData;
		public bool updateGridColumns;
		public bool updateGridValues;
		public bool invalidateView;
		public bool invalidateManager;
		public bool invalidateChart;
	}

	/// <summary>
	/// All settings of a scope view, edited as one copy by the properties pages.
	/// </summary>
	internal class ScopeManagerSettings
	{
		public ScopeGeneralSettings generalSettings;
		public ScopeLayoutSettings layoutSettings;
		public ScopeMarkerSettings markerSettings;
		public UserInteractionSettings userInteractionSettings;
		public PrintSettings printSettings;
		public ResourcesSettings resourcesSettings;
		public List<CurveSettings> curveSettingsList = new List<CurveSettings>();
		public AxisBaseSettings axisBaseSettings;
		public List<AxisValueSettings> axisValueSettingsList = new List<AxisValueSettings>();
		public TriggerSettings triggerSettings;

		/// <summary>
		/// The preferences of new views: the curve list holds the analog (0) and digital (1)
		/// defaults, the value axis list one default axis.
		/// </summary>
		public static ScopeManagerSettings LoadFromRegistry(bool plrHost)
		{
			var s = new ScopeManagerSettings
			{
				generalSettings = ScopeGeneralSettings.LoadFromRegistry(),
				layoutSettings = ScopeLayoutSettings.LoadFromRegistry(),
				markerSettings = ScopeMarkerSettings.LoadFromRegistry(),
				userInteractionSettings = new UserInteractionSettings(ScopeViewPlugin.Profiler),
				printSettings = new PrintSettings(),
				resourcesSettings = ResourcesSettings.LoadFromRegistry(plrHost),
				axisBaseSettings = AxisBaseSettings.LoadFromRegistry(),
				triggerSettings = TriggerSettings.LoadFromRegistry()
			};
			s.curveSettingsList.Add(CurveSettings.LoadAnalogPref());
			s.curveSettingsList.Add(CurveSettings.LoadDigitalPref());
			s.axisValueSettingsList.Add(AxisValueSettings.LoadFromRegistry());
			return s;
		}
	}

	internal class ScopeGeneralSettings
	{
		private const string section = "General";
		public bool showOverview = true;
		public bool showToolbar = true;
		public bool showGridlines = true;

		public static ScopeGeneralSettings LoadFromRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			return new ScopeGeneralSettings
			{
				showOverview = p.ReadProfileBool(section, "showOverview", true),
				showToolbar = p.ReadProfileBool(section, "showToolbar", true),
				showGridlines = p.ReadProfileBool(section, "showGridlines", true)
			};
		}

		public void SaveToRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			p.WriteProfileBool(section, "showOverview", showOverview);
			p.WriteProfileBool(section, "showToolbar", showToolbar);
			p.WriteProfileBool(section, "showGridlines", showGridlines);
		}

		/// <summary>A layout without the element gets the registry defaults.</summary>
		public static ScopeGeneralSettings LoadFromXml(XmlNode node)
		{
			XmlNode n = node?["GeneralSettings"];
			if (n == null)
				return LoadFromRegistry();
			return new ScopeGeneralSettings
			{
				showOverview = XmlHelper.LoadElementBool(n, "showOverview", true),
				showToolbar = XmlHelper.LoadElementBool(n, "showToolbar", true),
				showGridlines = XmlHelper.LoadElementBool(n, "showGridlines", true)
			};
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("GeneralSettings");
			XmlHelper.AddElement(xmlOut, "showOverview", showOverview);
			XmlHelper.AddElement(xmlOut, "showToolbar", showToolbar);
			XmlHelper.AddElement(xmlOut, "showGridlines", showGridlines);
			xmlOut.WriteEndElement();
		}

		public ScopeGeneralSettings Clone()
		{
			return (ScopeGeneralSettings)MemberwiseClone();
		}

		public bool Equals(ScopeGeneralSettings s)
		{
			return s.showOverview == showOverview && s.showToolbar == showToolbar && s.showGridlines == showGridlines;
		}
	}

	/// <summary>
	/// Where the axes sit: the value axes run across the base axis.
	/// </summary>
	internal class ScopeLayoutSettings
	{
		private const string section = "Layout";
		public Alignment baseAxisAlign = Alignment.Horizontal;
		public Position baseAxisPosition = Position.BottomRight;
		public bool baseAxisFlipped;
		public Position valueAxisPosition = Position.TopLeft;
		public bool valueAxisFlipped;

		public Alignment ValueAxisAlign
		{
			get { return baseAxisAlign == Alignment.Horizontal ? Alignment.Vertical : Alignment.Horizontal; }
		}

		public static ScopeLayoutSettings LoadFromRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			return new ScopeLayoutSettings
			{
				baseAxisAlign = (Alignment)p.ReadProfileInt(section, "baseAxisAlign", (int)Alignment.Horizontal),
				baseAxisPosition = (Position)p.ReadProfileInt(section, "baseAxisPosition", (int)Position.BottomRight),
				baseAxisFlipped = p.ReadProfileBool(section, "baseAxisFlipped", false),
				valueAxisPosition = (Position)p.ReadProfileInt(section, "valueAxisPosition", (int)Position.TopLeft),
				valueAxisFlipped = p.ReadProfileBool(section, "valueAxisFlipped", false)
			};
		}

		public void SaveToRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			p.WriteProfileInt(section, "baseAxisAlign", (int)baseAxisAlign);
			p.WriteProfileInt(section, "baseAxisPosition", (int)baseAxisPosition);
			p.WriteProfileBool(section, "baseAxisFlipped", baseAxisFlipped);
			p.WriteProfileInt(section, "valueAxisPosition", (int)valueAxisPosition);
			p.WriteProfileBool(section, "valueAxisFlipped", valueAxisFlipped);
		}

		public static ScopeLayoutSettings LoadFromXml(XmlNode node)
		{
			XmlNode n = node?["LayoutSettings"];
			if (n == null)
				return LoadFromRegistry();
			return new ScopeLayoutSettings
			{
				baseAxisAlign = (Alignment)XmlHelper.LoadElementInt(n, "baseAxisAlign", (int)Alignment.Horizontal),
				baseAxisPosition = (Position)XmlHelper.LoadElementInt(n, "baseAxisPosition", (int)Position.BottomRight),
				baseAxisFlipped = XmlHelper.LoadElementBool(n, "baseAxisFlipped", false),
				valueAxisPosition = (Position)XmlHelper.LoadElementInt(n, "valueAxisPosition", (int)Position.TopLeft),
				valueAxisFlipped = XmlHelper.LoadElementBool(n, "valueAxisFlipped", false)
			};
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("LayoutSettings");
			XmlHelper.AddElement(xmlOut, "baseAxisAlign", (int)baseAxisAlign);
			XmlHelper.AddElement(xmlOut, "baseAxisPosition", (int)baseAxisPosition);
			XmlHelper.AddElement(xmlOut, "baseAxisFlipped", baseAxisFlipped);
			XmlHelper.AddElement(xmlOut, "valueAxisPosition", (int)valueAxisPosition);
			XmlHelper.AddElement(xmlOut, "valueAxisFlipped", valueAxisFlipped);
			xmlOut.WriteEndElement();
		}

		public ScopeLayoutSettings Clone()
		{
			return (ScopeLayoutSettings)MemberwiseClone();
		}
	}

	internal class ScopeMarkerSettings
	{
		private const string section = "Markers";
		public bool showBaseMarkers;
		public bool showValueMarkers;
		// Marker positions as fractions of the chart along the base and the value axis; moved by
		// dragging, kept in the layout only.
		public float fctMarkBase1 = 0.25f, fctMarkBase2 = 0.75f;
		public float fctMarkValue1 = 0.25f, fctMarkValue2 = 0.75f;

		public static ScopeMarkerSettings LoadFromRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			return new ScopeMarkerSettings
			{
				showBaseMarkers = p.ReadProfileBool(section, "showBaseMarkers", false),
				showValueMarkers = p.ReadProfileBool(section, "showValueMarkers", false)
			};
		}

		public void SaveToRegistry()
		{
			Profiler p = ScopeViewPlugin.Profiler;
			p.WriteProfileBool(section, "showBaseMarkers", showBaseMarkers);
			p.WriteProfileBool(section, "showValueMarkers", showValueMarkers);
		}

		public static ScopeMarkerSettings LoadFromXml(XmlNode node)
		{
			XmlNode n = node?["MarkerSettings"];
			if (n == null)
				return LoadFromRegistry();
			return new ScopeMarkerSettings
			{
				showBaseMarkers = XmlHelper.LoadElementBool(n, "showBaseMarkers", false),
				showValueMarkers = XmlHelper.LoadElementBool(n, "showValueMarkers", false),
				fctMarkBase1 = (float)XmlHelper.LoadElementDouble(n, "fctMarkBase1", 0.25),
				fctMarkBase2 = (float)XmlHelper.LoadElementDouble(n, "fctMarkBase2", 0.75),
				fctMarkValue1 = (float)XmlHelper.LoadElementDouble(n, "fctMarkValue1", 0.25),
				fctMarkValue2 = (float)XmlHelper.LoadElementDouble(n, "fctMarkValue2", 0.75)
			};
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("MarkerSettings");
			XmlHelper.AddElement(xmlOut, "showBaseMarkers", showBaseMarkers);
			XmlHelper.AddElement(xmlOut, "showValueMarkers", showValueMarkers);
			XmlHelper.AddElement(xmlOut, "fctMarkBase1", fctMarkBase1);
			XmlHelper.AddElement(xmlOut, "fctMarkBase2", fctMarkBase2);
			XmlHelper.AddElement(xmlOut, "fctMarkValue1", fctMarkValue1);
			XmlHelper.AddElement(xmlOut, "fctMarkValue2", fctMarkValue2);
			xmlOut.WriteEndElement();
		}

		public ScopeMarkerSettings Clone()
		{
			return (ScopeMarkerSettings)MemberwiseClone();
		}

		public bool Equals(ScopeMarkerSettings s)
		{
			return s.showBaseMarkers == showBaseMarkers && s.showValueMarkers == showValueMarkers
				&& s.fctMarkBase1 == fctMarkBase1 && s.fctMarkBase2 == fctMarkBase2
				&& s.fctMarkValue1 == fctMarkValue1 && s.fctMarkValue2 == fctMarkValue2;
		}
	}
}
