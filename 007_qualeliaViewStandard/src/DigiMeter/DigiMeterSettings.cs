/*
 * Holds the display and channel settings of a meter view and stores them both as profile entries
 * and as XML. The constructor picks a profile section from plrHost and loads from it at once,
 * while Clone copies through the private constructor, which skips that load. Profile storage
 * leaves out the channel ids. The XML form nests everything, including the view's size, under one
 * DigiMeter element and returns that size on load. Both loaders fall back to an older
 * useCustomTitle flag when no titleMode is stored.
 */
using System;
using System.Drawing;
using System.Xml;

using DWG = Dundas.Gauges.WinControl;

using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Standard.DigiMeter
{
	internal class DigiMeterSettings
	{
		/// <summary>
		/// Profile section name, so plr-hosted meters and other meters keep separate entries.
		/// </summary>
		private string section;

		public bool plrHost;
		public Font font;
		public int updateTime;
		/// <summary>
		/// Only the XML form stores these ids; the profile entries do not.
		/// </summary>
		public string channelId, resetId;
		public DWG.NumericIndicatorStyle style;
		public TitleMode titleMode;
		public UserString customTitle;
		public Color back, fore;
		public Color progStart, progStop;
		public Color ledBack, ledDigit, ledDecimal, ledDimDigit;
		public DWG.ShowSign sign;
		public bool leadingZeros, showProgress, showMinMax;
		public int ledDigitCount, ledDecimalCount;
		public UserInteractionSettings userInteractionSettings;

		private DigiMeterSettings() { }
		public DigiMeterSettings(bool plrHost)
		{
			this.plrHost = plrHost;
			section = plrHost ? "DigiMeterPlr" : "DigiMeter";
			customTitle = UserString.FromString(String.Empty);
			channelId = String.Empty;
			resetId = string.Empty;
			userInteractionSettings = new UserInteractionSettings(StandardViewsPlugin.Profiler);
			LoadFromRegistry();
		}
		/// <summary>
		/// Font, custom title and user-interaction settings get new instances; the other fields are
		/// value types or strings.
		/// </summary>
		public DigiMeterSettings Clone()
		{
			return new DigiMeterSettings()
			{
				plrHost = plrHost,
				section = section,
				font = new Font(font, font.Style),
				updateTime = updateTime,
				channelId = channelId,
				resetId = resetId,
				style = style,
				customTitle = customTitle.Clone(),
				titleMode = titleMode,
				back = back,
				fore = fore,
				progStart = progStart,
				progStop = progStop,
				ledBack = ledBack,
				ledDigit = ledDigit,
				ledDecimal = ledDecimal,
				ledDimDigit = ledDimDigit,
				sign = sign,
				leadingZeros = leadingZeros,
				showProgress = showProgress,
				showMinMax = showMinMax,
				ledDigitCount = ledDigitCount,
				ledDecimalCount = ledDecimalCount,
				userInteractionSettings = new UserInteractionSettings(userInteractionSettings)
			};
		}
		private void LoadFromRegistry()
		{
			Profiler p = StandardViewsPlugin.Profiler;
			updateTime = p.ReadProfileInt(section, "updateTime", 250);
			style = (DWG.NumericIndicatorStyle)p.ReadProfileInt(section, "style", 0);
			font = p.ReadProfileFont(section, "font", new Font("Arial", 9));
			// -1 means no titleMode entry was written, so the older useCustomTitle flag chooses
			// between Custom and ShowSignal instead; the title text and dictionary flag are read
			// only when titleMode exists.
			int titleModeReg = p.ReadProfileInt(section, "titleMode", -1);
			if (titleModeReg >= 0)
			{
				titleMode = (TitleMode)titleModeReg;
				customTitle.Content = p.ReadProfileString(section, "titleCustomText", customTitle.Content);
				customTitle.UseDictionary = p.ReadProfileBool(section, "titleUseDictionary", customTitle.UseDictionary);
			}
			else
			{
				if (p.ReadProfileBool(section, "useCustomTitle", false))
					titleMode = TitleMode.Custom;
				else titleMode = TitleMode.ShowSignal;
			}
			back = p.ReadProfileColor(section, "back", Color.LightGray);
			fore = p.ReadProfileColor(section, "fore", Color.Black);
			progStart = p.ReadProfileColor(section, "progStart", Color.DodgerBlue);
			progStop = p.ReadProfileColor(section, "progStop", Color.DeepSkyBlue);
			ledBack = p.ReadProfileColor(section, "ledBack", Color.Black);
			ledDigit = p.ReadProfileColor(section, "ledDigit", Color.Yellow);
			ledDecimal = p.ReadProfileColor(section, "ledDecimal", Color.Orange);
			ledDimDigit = p.ReadProfileColor(section, "ledDimDigit", Color.FromArgb(60, 60, 60));
			sign = (DWG.ShowSign)p.ReadProfileInt(section, "sign", 1);
			leadingZeros = p.ReadProfileBool(section, "leadingZeros", false);
			// Progress bar and min/max default to shown only for plr-hosted meters.
			showProgress = p.ReadProfileBool(section, "showProgress", plrHost);
			showMinMax = p.ReadProfileBool(section, "showMinMax", plrHost);
			ledDigitCount = p.ReadProfileInt(section, "ledDigitCount", 5);
			ledDecimalCount = p.ReadProfileInt(section, "ledDecimalCount", 2);
			userInteractionSettings.LoadFromRegistry();
		}
		public void SaveToRegistry()
		{
			Profiler p = StandardViewsPlugin.Profiler;
			p.WriteProfileInt(section, "updateTime", updateTime);
			p.WriteProfileInt(section, "style", (int)style);
			p.WriteProfileFont(section, "font", font);
			// titleMode is always written, so the next load takes the titleMode branch and never
			// falls back to useCustomTitle.
			p.WriteProfileInt(section, "titleMode", (int)titleMode);
			p.WriteProfileString(section, "titleCustomText", customTitle.Content);
			p.WriteProfileBool(section, "titleUseDictionary", customTitle.UseDictionary);
			p.WriteProfileColor(section, "back", back);
			p.WriteProfileColor(section, "fore", fore);
			p.WriteProfileColor(section, "progStart", progStart);
			p.WriteProfileColor(section, "progStop", progStop);
			p.WriteProfileColor(section, "ledBack", ledBack);
			p.WriteProfileColor(section, "ledDigit", ledDigit);
			p.WriteProfileColor(section, "ledDecimal", ledDecimal);
			p.WriteProfileColor(section, "ledDimDigit", ledDimDigit);
			p.WriteProfileInt(section, "sign", (int)sign);
			p.WriteProfileBool(section, "leadingZeros", leadingZeros);
			p.WriteProfileBool(section, "showProgress", showProgress);
			p.WriteProfileBool(section, "showMinMax", showMinMax);
			p.WriteProfileInt(section, "ledDigitCount", ledDigitCount);
			p.WriteProfileInt(section, "ledDecimalCount", ledDecimalCount);
			userInteractionSettings.SaveToRegistry();
		}

		public Size LoadFromXml(XmlNode xmlIn)
		{
			// Settings live in a DigiMeter child element; without it no field changes and the size
			// returned is Size.Empty.
			xmlIn = xmlIn["DigiMeter"];
			if (xmlIn == null) return Size.Empty;
			font = XmlHelper.LoadElementFont(xmlIn, "font", font);
			// Each missing element defaults to the current field value, so fields absent from the
			// XML keep what they held before.
			updateTime = XmlHelper.LoadElementInt(xmlIn, "updateTime", updateTime);
			// Unlike the other fields, a missing channelId clears the field to empty.
			channelId = XmlHelper.LoadElementString(xmlIn, "channelId", String.Empty);
			style = (DWG.NumericIndicatorStyle)XmlHelper.LoadElementInt(xmlIn, "style", (int)style);
			XmlNode reset = xmlIn["reset"];
			// resetId changes only when a reset element exists, and its channelId then defaults to
			// empty.
			if (reset != null) resetId = XmlHelper.LoadElementString(reset, "channelId", String.Empty);
			back = XmlHelper.LoadElementColor(xmlIn, "back", back);
			fore = XmlHelper.LoadElementColor(xmlIn, "fore", fore);
			progStart = XmlHelper.LoadElementColor(xmlIn, "progStart", progStart);
			progStop = XmlHelper.LoadElementColor(xmlIn, "progStop", progStop);
			ledBack = XmlHelper.LoadElementColor(xmlIn, "ledBack", ledBack);
			ledDigit = XmlHelper.LoadElementColor(xmlIn, "ledDigit", ledDigit);
			ledDecimal = XmlHelper.LoadElementColor(xmlIn, "ledDecimal", ledDecimal);
			ledDimDigit = XmlHelper.LoadElementColor(xmlIn, "ledDimDigit", ledDimDigit);
			sign = (DWG.ShowSign)XmlHelper.LoadElementInt(xmlIn, "sign", (int)sign);
			leadingZeros = XmlHelper.LoadElementBool(xmlIn, "leadingZeros", leadingZeros);
			showProgress = XmlHelper.LoadElementBool(xmlIn, "showProgress", showProgress);
			showMinMax = XmlHelper.LoadElementBool(xmlIn, "showMinMax", showMinMax);
			ledDigitCount = XmlHelper.LoadElementInt(xmlIn, "ledDigitCount", ledDigitCount);
			ledDecimalCount = XmlHelper.LoadElementInt(xmlIn, "ledDecimalCount", ledDecimalCount);
			// The custom title is loaded before titleMode is decided, because the fallback below
			// depends on its text.
			customTitle.LoadFromXml(xmlIn["customTitle"]);
			bool useCustomTitle = XmlHelper.LoadElementBool(xmlIn, "useCustomTitle", false);
			// A titleMode element takes precedence. Otherwise useCustomTitle true gives Custom for
			// blank or whitespace text and UserDefined for any other text, and false gives
			// ShowSignal.
			if (xmlIn["titleMode"] != null)
				titleMode = (TitleMode)XmlHelper.LoadElementInt(xmlIn, "titleMode", (int)titleMode);
			else if (useCustomTitle)
				titleMode = string.IsNullOrWhiteSpace(customTitle.Content) ? TitleMode.Custom : TitleMode.UserDefined;
			else titleMode = TitleMode.ShowSignal;

			userInteractionSettings.LoadFromXml(xmlIn);

			// Without a size element the result is Size.Empty, the same as when the DigiMeter node
			// is missing.
			return XmlHelper.LoadElementSize(xmlIn, "size", Size.Empty);
		}
		public void SaveToXml(XmlTextWriter xmlOut, Size size)
		{
			// Element layout mirrors LoadFromXml: size comes first, reset is a nested element
			// holding its own channelId, and titleMode is written so useCustomTitle is not needed
			// on reload.
			xmlOut.WriteStartElement("DigiMeter");
				XmlHelper.AddElement(xmlOut, "size", size);
				XmlHelper.AddElement(xmlOut, "font", font);
				XmlHelper.AddElement(xmlOut, "style", (int)style);
				XmlHelper.AddElement(xmlOut, "updateTime", updateTime);
				XmlHelper.AddElement(xmlOut, "channelId", channelId);
				xmlOut.WriteStartElement("reset");
					XmlHelper.AddElement(xmlOut, "channelId", resetId);
				xmlOut.WriteEndElement();
				customTitle.SaveToXml(xmlOut, "customTitle");
				XmlHelper.AddElement(xmlOut, "titleMode", (int)titleMode);
				XmlHelper.AddElement(xmlOut, "back", back);
				XmlHelper.AddElement(xmlOut, "fore", fore);
				XmlHelper.AddElement(xmlOut, "progStart", progStart);
				XmlHelper.AddElement(xmlOut, "progStop", progStop);
				XmlHelper.AddElement(xmlOut, "ledBack", ledBack);
				XmlHelper.AddElement(xmlOut, "ledDigit", ledDigit);
				XmlHelper.AddElement(xmlOut, "ledDecimal", ledDecimal);
				XmlHelper.AddElement(xmlOut, "ledDimDigit", ledDimDigit);
				XmlHelper.AddElement(xmlOut, "sign", (int)sign);
				XmlHelper.AddElement(xmlOut, "leadingZeros", leadingZeros);
				XmlHelper.AddElement(xmlOut, "showProgress", showProgress);
				XmlHelper.AddElement(xmlOut, "showMinMax", showMinMax);
				XmlHelper.AddElement(xmlOut, "ledDigitCount", ledDigitCount);
				XmlHelper.AddElement(xmlOut, "ledDecimalCount", ledDecimalCount);
				// Written inside the DigiMeter element, which is the same node LoadFromXml passes
				// to its loader.
				userInteractionSettings.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}
	}
}
