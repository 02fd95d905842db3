/*
 * Holds all display settings of a label view object and moves them between two stores: the
 * profiler-backed registry section "LabelView", which holds user defaults, and a "LabelViewObject"
 * XML element, which holds a saved layout. The constructor first seeds built-in defaults, then
 * calls LoadFromRegistry so that registry values override them. LoadFromXml later overrides only
 * the fields present in the XML, using the current values as fallbacks. The nested number
 * formatter, user interaction and print settings load and save themselves inside the same calls.
 * Mode, static text, info type, channel id and time format travel only through XML, never through
 * the registry.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.Label {
	class LabelViewObjectSettings {
		#region members
		/// <summary>
		/// Persisted as whole milliseconds; the int cast on save drops any fractional part.
		/// </summary>
		public TimeSpan UpdateTime;
		public Color ForeColor;
		public Color BackColor;
		public Font Font;
		public ContentAlignment TextAlign;

		public LabelMode Mode;

		/// <summary>
		/// The constructor replaces this with the display-name resource, so the empty initializer
		/// is only the value before the constructor body runs.
		/// </summary>
		public UserString StaticText = UserString.FromString(string.Empty);
		public SystemInfo InfoType;
		public string DynamicTextId;

		public string TimeFormat;

		public NumberFormatter numberFormatter;
		public UserInteractionSettings userInteractionSettings;
		public PrintSettings printSettings;

		/// <summary>
		/// The constructor does not set this, so the registry fallback on first load is the enum's
		/// zero value.
		/// </summary>
		public UnitType unitType;
		public UserString customUnit;

		public bool UseTransparentBackground;
		public bool UseAutoUpdateBackground;
		public int AutoUpdateInterval;

		public bool ShowBorderInDesignMode;
		/// <summary>
		/// Zero means no border is drawn unless ShowBorderInDesignMode is set.
		/// </summary>
		public int BorderSize;
		public Color BorderColor;
		#endregion

		public LabelViewObjectSettings() {
			StaticText = UserString.FromString(Resources.Label_DisplayName);
			DynamicTextId = string.Empty;
			Mode = LabelMode.Static;
			InfoType = SystemInfo.CPULoad;
			// The format follows the current culture, e.g. en-US gives "M/d/yyyy h:mm:ss tt".
			DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
			TimeFormat = formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;

			// These objects must exist before LoadFromRegistry runs, because it calls into
			// numberFormatter, customUnit, userInteractionSettings and printSettings.
			userInteractionSettings = new UserInteractionSettings(PlrViewPlugin.Profiler);
			printSettings = new PrintSettings();

			numberFormatter = new NumberFormatter(1, 2, " ");
			customUnit = UserString.FromString(string.Empty);
			LoadFromRegistry();
		}
		#region Load & Save
		const string RegistrySection = "LabelView";
		/// <summary>
		/// As an instance field initializer, this is already set when the constructor calls
		/// LoadFromRegistry.
		/// </summary>
		readonly Color DefaultBorderColor = Color.FromArgb(173, 173, 173);

		public void LoadFromRegistry() {
			Profiler profiler = PlrViewPlugin.Profiler;
			// A missing key gives 500 ms.
			UpdateTime = TimeSpan.FromMilliseconds(profiler.ReadProfileInt(RegistrySection, "UpdateTime", 500));
			ForeColor = profiler.ReadProfileColor(RegistrySection, "ForeColor", Color.White);
			BackColor = profiler.ReadProfileColor(RegistrySection, "BackColor", Color.Black);
			Font = profiler.ReadProfileFont(RegistrySection, "Font", Control.DefaultFont);
			TextAlign = (ContentAlignment) profiler.ReadProfileInt(RegistrySection, "TextAlign", (int) ContentAlignment.TopLeft);
			numberFormatter.LoadFromRegistry(profiler, RegistrySection);
			unitType = (UnitType) profiler.ReadProfileInt(RegistrySection, "unitType", (int) unitType);
			// customUnit is changed in place; when the key is missing, its dictionary flag keeps
			// its current value.
			customUnit.Content = profiler.ReadProfileString(RegistrySection, "customUnit", string.Empty);
			customUnit.UseDictionary = profiler.ReadProfileBool(RegistrySection, "customUnitUseDictionary", customUnit.UseDictionary);
			UseTransparentBackground = profiler.ReadProfileBool(RegistrySection, "UseTransparentBackground", false);
			UseAutoUpdateBackground = profiler.ReadProfileBool(RegistrySection, "UseAutoUpdateBackground", false);
			AutoUpdateInterval = profiler.ReadProfileInt(RegistrySection, "AutoUpdateInterval", 100);

			ShowBorderInDesignMode = profiler.ReadProfileBool(RegistrySection, "ShowBorderInDesignMode", false);
			BorderSize = profiler.ReadProfileInt(RegistrySection, "BorderSize", 0);
			BorderColor = profiler.ReadProfileColor(RegistrySection, "BorderColor", DefaultBorderColor);

			userInteractionSettings.LoadFromRegistry();
			printSettings.LoadFromRegistry();
		}

		public void SaveToRegistry() {
			Profiler profiler = PlrViewPlugin.Profiler;

			// Truncates to whole milliseconds, matching the int read in LoadFromRegistry.
			profiler.WriteProfileInt(RegistrySection, "UpdateTime", (int) UpdateTime.TotalMilliseconds);
			profiler.WriteProfileColor(RegistrySection, "ForeColor", ForeColor);
			profiler.WriteProfileColor(RegistrySection, "BackColor", BackColor);
			profiler.WriteProfileFont(RegistrySection, "Font", Font);
			profiler.WriteProfileInt(RegistrySection, "TextAlign", (int) TextAlign);
			numberFormatter.SaveToRegistry(profiler, RegistrySection);
			profiler.WriteProfileInt(RegistrySection, "unitType", (int) unitType);
			profiler.WriteProfileString(RegistrySection, "customUnit", customUnit.Content);
			profiler.WriteProfileBool(RegistrySection, "customUnitUseDictionary", customUnit.UseDictionary);
			profiler.WriteProfileBool(RegistrySection, "UseTransparentBackground", UseTransparentBackground);
			profiler.WriteProfileBool(RegistrySection, "UseAutoUpdateBackground", UseAutoUpdateBackground);
			profiler.WriteProfileInt(RegistrySection, "AutoUpdateInterval", AutoUpdateInterval);
			profiler.WriteProfileBool(RegistrySection, "ShowBorderInDesignMode", ShowBorderInDesignMode);
			profiler.WriteProfileInt(RegistrySection, "BorderSize", BorderSize);
			profiler.WriteProfileColor(RegistrySection, "BorderColor", BorderColor);

			userInteractionSettings.SaveToRegistry();
			printSettings.SaveToRegistry();
		}

		public void LoadFromXml(XmlNode xmlIn) {
			XmlNode xmlLabelNode = xmlIn["LabelViewObject"];

			// Each value falls back to the current field, so a missing element keeps the registry
			// or constructor value.
			UpdateTime = TimeSpan.FromMilliseconds(XmlHelper.LoadElementInt(xmlLabelNode, "UpdateTime", (int) UpdateTime.TotalMilliseconds));
			ForeColor = XmlHelper.LoadElementColor(xmlLabelNode, "ForeColor", ForeColor);
			BackColor = XmlHelper.LoadElementColor(xmlLabelNode, "BackColor", BackColor);
			Font = XmlHelper.LoadElementFont(xmlLabelNode, "Font", Font);
			TextAlign = (ContentAlignment) XmlHelper.LoadElementInt(xmlLabelNode, "TextAlign", (int) TextAlign);

			// Unlike most fields, InfoType falls back to CPULoad rather than to its current value.
			InfoType = (SystemInfo) XmlHelper.LoadElementInt(xmlLabelNode, "InfoType", (int) SystemInfo.CPULoad);
			XmlElement xmlStaticText = xmlLabelNode["StaticText"];
			if(xmlStaticText != null)
				StaticText.LoadFromXml(xmlStaticText);
			// The dynamic text id is stored under the element name "ChannelID".
			DynamicTextId = XmlHelper.LoadElementString(xmlLabelNode, "ChannelID", DynamicTextId);

			numberFormatter.LoadFromXml(xmlLabelNode);
			unitType = (UnitType) XmlHelper.LoadElementInt(xmlLabelNode, "unitType", (int) unitType);
			// The custom unit may be a full user string inside the label node; if not, it falls
			// back to a plain string with the dictionary turned off.
			if(xmlLabelNode["customUnit"] != null)
				customUnit.LoadFromXml(xmlLabelNode["customUnit"]);
			else
				customUnit = new UserString(XmlHelper.LoadElementString(xmlLabelNode, "customUnit", string.Empty), false);

			TimeFormat = XmlHelper.LoadElementString(xmlLabelNode, "TimeFormat", TimeFormat);

			// -1 means there is no LabelMode element, so the older boolean pair decides the mode.
			// UseStaticText wins over UseTimeText, and both false gives Dynamic. With both
			// elements missing, the default true gives Static.
			int loadedMode = XmlHelper.LoadElementInt(xmlLabelNode, "LabelMode", -1);
			if(loadedMode == -1) {
				bool useStatic = XmlHelper.LoadElementBool(xmlLabelNode, "UseStaticText", true);
				bool useTime = XmlHelper.LoadElementBool(xmlLabelNode, "UseTimeText", false);
				if(useStatic)
					Mode = LabelMode.Static;
				else if(useTime)
					Mode = LabelMode.Time;
				else
					Mode = LabelMode.Dynamic;
			} else {
				Mode = (LabelMode) loadedMode;
			}

			UseTransparentBackground = XmlHelper.LoadElementBool(xmlLabelNode, "UseTransparentBackground", UseTransparentBackground);
			UseAutoUpdateBackground = XmlHelper.LoadElementBool(xmlLabelNode, "UseAutoUpdateBackground", UseAutoUpdateBackground);
			AutoUpdateInterval = XmlHelper.LoadElementInt(xmlLabelNode, "AutoUpdateInterval", AutoUpdateInterval);

			ShowBorderInDesignMode = XmlHelper.LoadElementBool(xmlLabelNode, "ShowBorderInDesignMode", ShowBorderInDesignMode);
			BorderSize = XmlHelper.LoadElementInt(xmlLabelNode, "BorderSize", BorderSize);
			BorderColor = XmlHelper.LoadElementColor(xmlLabelNode, "BorderColor", BorderColor);

			userInteractionSettings.LoadFromXml(xmlLabelNode);
			printSettings.LoadFromXml(xmlLabelNode);
		}

		/// <summary>
		/// LoadFromXml looks elements up by name, so the write order here is free as long as the
		/// names match.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut) {
			xmlOut.WriteStartElement("LabelViewObject");

			XmlHelper.AddElement(xmlOut, "UpdateTime", (int) UpdateTime.TotalMilliseconds);
			XmlHelper.AddElement(xmlOut, "ForeColor", ForeColor);
			XmlHelper.AddElement(xmlOut, "BackColor", BackColor);
			XmlHelper.AddElement(xmlOut, "Font", Font);
			XmlHelper.AddElement(xmlOut, "TextAlign", (int) TextAlign);

			XmlHelper.AddElement(xmlOut, "InfoType", (int) InfoType);
			// LabelMode is always written, so XML saved here never takes the legacy boolean branch
			// on reload.
			XmlHelper.AddElement(xmlOut, "LabelMode", (int) Mode);
			StaticText.SaveToXml(xmlOut, "StaticText");
			xmlOut.WriteStartElement("ChannelID");
			// The attribute is "1" for every mode except Dynamic; DynamicTextId is written
			// whatever the mode.
			xmlOut.WriteAttributeString("Invalid", Mode != LabelMode.Dynamic ? "1" : "0");
			xmlOut.WriteValue(DynamicTextId);
			xmlOut.WriteEndElement();

			numberFormatter.SaveToXml(xmlOut);
			XmlHelper.AddElement(xmlOut, "unitType", (int) unitType);
			// Written as a full user string, so a reload takes the customUnit.LoadFromXml branch.
			customUnit.SaveToXml(xmlOut, "customUnit");

			XmlHelper.AddElement(xmlOut, "TimeFormat", TimeFormat);

			XmlHelper.AddElement(xmlOut, "UseTransparentBackground", UseTransparentBackground);
			XmlHelper.AddElement(xmlOut, "UseAutoUpdateBackground", UseAutoUpdateBackground);
			XmlHelper.AddElement(xmlOut, "AutoUpdateInterval", AutoUpdateInterval);

			XmlHelper.AddElement(xmlOut, "ShowBorderInDesignMode", ShowBorderInDesignMode);
			XmlHelper.AddElement(xmlOut, "BorderSize", BorderSize);
			XmlHelper.AddElement(xmlOut, "BorderColor", BorderColor);

			userInteractionSettings.SaveToXml(xmlOut);
			printSettings.SaveToXml(xmlOut);

			// Closed only after the nested settings have written their children, so they sit
			// inside LabelViewObject, where LoadFromXml passes xmlLabelNode to them.
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Keeps exactly two print colors in a list indexed by (int)ColorPurpose. That indexing
		/// holds only while the enum values match the add order in LoadFromRegistry: Background
		/// first, then Foreground.
		/// </summary>
		internal class PrintSettings : PrintColorSettings {
			/// <summary>
			/// Registry subsection "LabelView\Printing".
			/// </summary>
			const string Section = RegistrySection + "\\Printing";
			
			public PrintSettings() {
				LoadFromRegistry();
			}

			public Color BackColor => printColors[(int) ColorPurpose.Background].Color;
			public Color ForeColor => printColors[(int) ColorPurpose.Foreground].Color;

			/// <summary>
			/// Declared with new, so a call through a base-class reference reaches the base method,
			/// not this one. Each call rebuilds the list and sets defaults back to true, which
			/// discards colors loaded from XML.
			/// </summary>
			public new void LoadFromRegistry() {
				defaults = true;
				printColors = new System.Collections.Generic.List<PrintColor>(2);
				Profiler profiler = PlrViewPlugin.Profiler;

				printColors.Add(new PrintColor(Resources.Background, ColorPurpose.Background,
					profiler.ReadProfileColor(Section, ColorPurpose.Background.ToString(), Color.White)));
				printColors.Add(new PrintColor(Resources.Foreground, ColorPurpose.Foreground,
					profiler.ReadProfileColor(Section, ColorPurpose.Foreground.ToString(), Color.Black)));
			}

			/// <summary>
			/// Writes one value per color, keyed by its purpose name, which is the same key
			/// LoadFromRegistry reads.
			/// </summary>
			public override void SaveToRegistry() {
				foreach(PrintColor color in printColors)
					PlrViewPlugin.Profiler.WriteProfileColor(Section, color.Purpose.ToString(), color.Color);
			}

			/// <summary>
			/// Without a Printing element, the registry colors stay and defaults stays true. A
			/// NullReferenceException during the load is swallowed, leaving whatever colors were
			/// already set.
			/// </summary>
			public new void LoadFromXml(XmlNode xmlIn) {
				try {
					xmlIn = xmlIn["Printing"];
					if(xmlIn == null)
						return;
					defaults = false;
					printColors[(int) ColorPurpose.Background].Color =
					    XmlHelper.LoadElementColor(xmlIn, ColorPurpose.Background.ToString(), Color.White);
					printColors[(int) ColorPurpose.Foreground].Color =
					    XmlHelper.LoadElementColor(xmlIn, ColorPurpose.Foreground.ToString(), Color.Black);
				} catch(NullReferenceException) {
				}
			}

			/// <summary>
			/// Element names are the purpose names, matching the lookups in LoadFromXml.
			/// </summary>
			public void SaveToXml(XmlTextWriter xmlOut) {
				xmlOut.WriteStartElement("Printing");
				XmlHelper.AddElement(xmlOut, ColorPurpose.Background.ToString(), BackColor);
				XmlHelper.AddElement(xmlOut, ColorPurpose.Foreground.ToString(), ForeColor);
				xmlOut.WriteEndElement();
			}
		}
		#endregion
	}
}
