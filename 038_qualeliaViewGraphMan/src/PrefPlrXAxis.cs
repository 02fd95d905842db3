/*
 * Configures the X axis of a plot that runs either over time or over length: two ranges as
 * PrefDynamicValue objects, pause and length channel ids, scrolling, length stepping and date
 * display. The constructor sets the defaults, and the profile and XML methods read and write every
 * field, each load falling back on the current value where a key or element is absent. The two
 * ranges are stored in their own subsections or child elements through PrefDynamicValue's methods.
 * Mode decides which range and channel the XML marks as in use.
 */
using System;
using System.Xml;

using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public class PrefPlrXAxis
	{
		#region fields
		public PlrXAxisMode Mode;
		public PrefDynamicValue TimeRange;
		public bool UsePauseChannel;
		public string PauseChannelId;
		public bool Scrolling;
		public PrefDynamicValue LengthRange;
		public string LengthUnit;
		public string LengthChannelId;
		public float DiffLengthReset;
		public PlrLengthScrollMode LengthScrollMode;
		public float LengthIncrement;
		public float LengthResolution;
        public bool ShowDate;
        public bool TwoDigitYears;

		/// <summary>
		/// Profile section root; the nested ranges use it with a suffix.
		/// </summary>
		protected string section;
		#endregion

		#region construction
		/// <summary>
		/// Defaults are Time mode, time range 40, length range 1000 in "m", no pause or length
		/// channel, scrolling on, reset difference and increment 10, and resolution 0.1. ShowDate
		/// and TwoDigitYears stay false.
		/// </summary>
		public PrefPlrXAxis(string section)
		{
			this.section = section;
			Mode = PlrXAxisMode.Time;
			TimeRange = new PrefDynamicValue(40);
			PauseChannelId = qualelia.View.GraphMan.Utility.Util.InvalidId;
			UsePauseChannel = false;
            Scrolling = true;
			LengthRange = new PrefDynamicValue(1000);
			LengthUnit = "m";
			LengthChannelId = qualelia.View.GraphMan.Utility.Util.InvalidId;
			DiffLengthReset = 10;
			LengthScrollMode = PlrLengthScrollMode.Scroll;
			LengthIncrement = 10;
			LengthResolution = 0.1f;
		}
		#endregion

		public PrefPlrXAxis Clone()
		{
			return (PrefPlrXAxis)qualelia.View.GraphMan.Utility.CloneHelper.Clone(this);
		}

		#region registry i/o
		public void LoadFromRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;

			Mode = (PlrXAxisMode)profiler.ReadProfileInt(section, "Mode", (int)Mode);
			// Each range gets its own subsection; for example, section "X" stores the time range
			// under "X\TimeRange".
			TimeRange.LoadFromRegistry(section + "\\TimeRange");
            // Scrolling falls back to true, not to its current value, when its key is missing.
            Scrolling = profiler.ReadProfileBool(section, "Scrolling", true);
			UsePauseChannel = profiler.ReadProfileBool(section, "UsePauseChannel", this.UsePauseChannel);
			PauseChannelId = profiler.ReadProfileString(section, "PauseChannelId", PauseChannelId);
			LengthRange.LoadFromRegistry(section + "\\LengthRange");
			LengthChannelId = profiler.ReadProfileString(section, "LengthChannelId", LengthChannelId);
			LengthUnit = profiler.ReadProfileString(section, "LengthUnit", LengthUnit);
			// Float fields are kept as doubles in the profile and narrowed back to float on load.
			DiffLengthReset = (float)profiler.ReadProfileDouble(section, "DiffLengthReset", DiffLengthReset);
			LengthScrollMode = (PlrLengthScrollMode)profiler.ReadProfileInt(section, "LengthScrollMode", (int)LengthScrollMode);
			LengthIncrement = (float)profiler.ReadProfileDouble(section, "LengthIncrement", LengthIncrement);
			LengthResolution = (float)profiler.ReadProfileDouble(section, "LengthResolution", LengthResolution);
            ShowDate = profiler.ReadProfileBool(section, "ShowDate", ShowDate);
            TwoDigitYears = profiler.ReadProfileBool(section, "TwoDigitYears", TwoDigitYears);
		}

		public void SaveToRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;

			profiler.WriteProfileInt(section, "Mode", (int)Mode);
			TimeRange.SaveToRegistry(section + "\\TimeRange");
            profiler.WriteProfileBool(section, "Scrolling", Scrolling);
			profiler.WriteProfileBool(section, "UsePauseChannel", UsePauseChannel);
			profiler.WriteProfileString(section, "PauseChannelId", PauseChannelId);
			LengthRange.SaveToRegistry(section + "\\LengthRange");
			profiler.WriteProfileString(section, "LengthChannelId", LengthChannelId);
			profiler.WriteProfileString(section, "LengthUnit", LengthUnit);
			profiler.WriteProfileDouble(section, "DiffLengthReset", DiffLengthReset);
			profiler.WriteProfileInt(section, "LengthScrollMode", (int)LengthScrollMode);
			profiler.WriteProfileDouble(section, "LengthIncrement", LengthIncrement);
			profiler.WriteProfileDouble(section, "LengthResolution", LengthResolution);
            profiler.WriteProfileBool(section, "ShowDate", ShowDate);
            profiler.WriteProfileBool(section, "TwoDigitYears", TwoDigitYears);
		}
		#endregion

		#region xml i/o
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("PlrXAxisConfig");

			XmlHelper.AddElement(xmlOut, "Mode", (int)Mode);
			// A range is flagged in use only in its own mode: TimeRange in Time mode, LengthRange
			// and LengthChannel in Length mode. The pause channel follows UsePauseChannel instead.
			TimeRange.SaveToXml(xmlOut, "TimeRange", Mode == PlrXAxisMode.Time);
            XmlHelper.AddElement(xmlOut, "Scrolling", Scrolling);
			qualelia.View.GraphMan.Utility.Util.SaveChannel(xmlOut, "PauseChannel", PauseChannelId, UsePauseChannel);


			LengthRange.SaveToXml(xmlOut, "LengthRange", Mode == PlrXAxisMode.Length);
			qualelia.View.GraphMan.Utility.Util.SaveChannel(xmlOut, "LengthChannel", LengthChannelId, Mode == PlrXAxisMode.Length);
			XmlHelper.AddElement(xmlOut, "LengthUnit", LengthUnit);
			XmlHelper.AddElement(xmlOut, "DiffLengthReset", DiffLengthReset);
			XmlHelper.AddElement(xmlOut, "LengthScrollMode", (int)LengthScrollMode);
			XmlHelper.AddElement(xmlOut, "LengthIncrement", LengthIncrement);
			XmlHelper.AddElement(xmlOut, "LengthResolution", LengthResolution);
            XmlHelper.AddElement(xmlOut, "ShowDate", ShowDate);
            XmlHelper.AddElement(xmlOut, "TwoDigitYears", TwoDigitYears);

			xmlOut.WriteEndElement();
		}

		public void LoadFromXml(XmlNode node)
		{
			// Without a PlrXAxisConfig element, nothing changes.
			XmlNode out_node = node["PlrXAxisConfig"];
			if (out_node == null)
				return;

			// Mode is read first because the length-channel flag below is derived from it.
			Mode = (PlrXAxisMode)XmlHelper.LoadElementInt(out_node, "Mode", (int)Mode);
			TimeRange.LoadFromXml(out_node, "TimeRange");
            Scrolling = XmlHelper.LoadElementBool(out_node, "Scrolling", Scrolling);
			qualelia.View.GraphMan.Utility.Util.LoadChannel(out_node, "PauseChannel", ref this.PauseChannelId, ref this.UsePauseChannel);
			LengthRange.LoadFromXml(out_node, "LengthRange");
			// use_length_ch is a local, so whatever LoadChannel writes to it is dropped and only
			// LengthChannelId is kept. The pause channel, by contrast, updates both its id and
			// UsePauseChannel.
			bool use_length_ch = Mode == PlrXAxisMode.Length;
			qualelia.View.GraphMan.Utility.Util.LoadChannel(out_node, "LengthChannel", ref this.LengthChannelId, ref use_length_ch);
			LengthUnit = XmlHelper.LoadElementString(out_node, "LengthUnit", LengthUnit);
			DiffLengthReset = (float)XmlHelper.LoadElementDouble(out_node, "DiffLengthReset", DiffLengthReset);
			LengthScrollMode = (PlrLengthScrollMode)XmlHelper.LoadElementInt(out_node, "LengthScrollMode", (int)LengthScrollMode);
			LengthIncrement = (float)XmlHelper.LoadElementDouble(out_node, "LengthIncrement", LengthIncrement);
			LengthResolution = (float)XmlHelper.LoadElementDouble(out_node, "LengthResolution", LengthResolution);
            ShowDate = XmlHelper.LoadElementBool(out_node, "ShowDate", ShowDate);
            TwoDigitYears = XmlHelper.LoadElementBool(out_node, "TwoDigitYears", TwoDigitYears);
		}
		#endregion
	}
}
