using System;
using qualelia.View.Utility;
using qualelia.Client.View;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.selleTro.Properties;

namespace qualelia.View.selleTro
{
#if COPY // other versions of two enums of ScopeEnums.cs, which is built
	enum FixedTriggerMode
	{
		[EnumText(typeof(Resources), "TmLevelAutomatic")]
		LevelAutomatic,
		[EnumText(typeof(Resources), "TmLevelFreeRun")]
		LevelFreeRun,
		[EnumText(typeof(Resources), "TmLevel")]
		Level
	}

	enum TriggerSlope
	{
		[EnumText(typeof(Resources), "TmRising")]
		Rising,
		[EnumText(typeof(Resources), "TmFalling")]
		Falling,
		[EnumText(typeof(Resources), "TmBoth")]
		Both
	}
#endif

	class FixedTriggerSettings
	{
		private static string section = "FixedTrigger";

		public float fctBase;
		public double value;
		public FixedTriggerMode mode;
		public TriggerSlope slope;
		public long autoInterval;
		public long holdoff;
		public int curveIndex;

		/// <summary>
		/// Stored in ticks, exposed in milliseconds: 1000 ms is 10,000,000 ticks; the getter
		/// truncates toward zero.
		/// </summary>
		public int AutoIntervalMs { get { return (int)(autoInterval / TimeSpan.TicksPerMillisecond); } set { autoInterval = value * TimeSpan.TicksPerMillisecond; } }
		public int HoldoffMs { get { return (int)(holdoff / TimeSpan.TicksPerMillisecond); } set { holdoff = value * TimeSpan.TicksPerMillisecond; } }


		private FixedTriggerSettings() { }

		public static FixedTriggerSettings LoadFromRegistry()
		{
			var profiler = ScopeViewPlugin.Profiler;
			return new FixedTriggerSettings()
			{
				fctBase = (float)profiler.ReadProfileDouble(section, "fctBase", 0.5),
				value = profiler.ReadProfileDouble(section, "value", 0.0),
				mode = (FixedTriggerMode)profiler.ReadProfileInt(section, "mode", (int)FixedTriggerMode.Normal),
				slope = (TriggerSlope)profiler.ReadProfileInt(section, "slope", (int)TriggerSlope.Rising),
				AutoIntervalMs = profiler.ReadProfileInt(section, "AutoIntervalMs", 1000),
				HoldoffMs = profiler.ReadProfileInt(section, "HoldoffMs", 5),
				curveIndex = -1
			};
		}

		public void SaveTorRegistry()
		{
			var profiler = ScopeViewPlugin.Profiler;
			// fctBase is kept within 0.1 to 0.9 in the registry; XML saves it unclamped.
			profiler.WriteProfileDouble(section, "fctBase", (fctBase < 0.1) ? 0.1 : (fctBase > 0.9) ? 0.9 : fctBase);
			profiler.WriteProfileDouble(section, "value", value);
			profiler.WriteProfileInt(section, "mode", (int)mode);
			profiler.WriteProfileInt(section, "slope", (int)slope);
			profiler.WriteProfileInt(section, "AutoIntervalMs", AutoIntervalMs);
			profiler.WriteProfileInt(section, "HoldoffMs", HoldoffMs);
		}

		public static FixedTriggerSettings LoadFromXml(XmlNode node)
		{
			node = node["FixedTriggerSettings"];
			return new FixedTriggerSettings()
			{
				fctBase = (float)XmlHelper.LoadElementDouble(node, "fctBase", 0.5),
				value = XmlHelper.LoadElementDouble(node, "value", 0),
				mode = (FixedTriggerMode)XmlHelper.LoadElementInt(node, "mode", (int)FixedTriggerMode.Normal),
				slope = (TriggerSlope)XmlHelper.LoadElementInt(node, "slope", (int)TriggerSlope.Rising),
				AutoIntervalMs = XmlHelper.LoadElementInt(node, "AutoIntervalMs", 1000),
				HoldoffMs = XmlHelper.LoadElementInt(node, "HoldoffMs", 5),
				curveIndex = XmlHelper.LoadElementInt(node, "curveIndex", -1)
			};
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("FixedTriggerSettings");
			XmlHelper.AddElement(xmlOut, "fctBase", fctBase);
			XmlHelper.AddElement(xmlOut, "value", value);
			XmlHelper.AddElement(xmlOut, "mode", (int)mode);
			XmlHelper.AddElement(xmlOut, "slope", (int)slope);
			XmlHelper.AddElement(xmlOut, "AutoIntervalMs", AutoIntervalMs);
			XmlHelper.AddElement(xmlOut, "HoldoffMs", HoldoffMs);
			XmlHelper.AddElement(xmlOut, "curveIndex", curveIndex);
			xmlOut.WriteEndElement();
		}

		public FixedTriggerSettings Clone()
		{
			var clone = new FixedTriggerSettings();

			clone.mode = mode;
			clone.slope = slope;
			clone.value = value;
			clone.fctBase = fctBase;
			clone.holdoff = holdoff;
			clone.curveIndex = curveIndex;
			clone.autoInterval = autoInterval;

			return clone;
		}

		/// <summary>
		/// Compares every field that Clone copies; s must not be null.
		/// </summary>
		public bool Equals(FixedTriggerSettings s)
		{
			return s.mode == mode && s.slope == slope && s.value == value
				&& s.fctBase == fctBase && s.holdoff == holdoff && s.curveIndex == curveIndex
				&& s.autoInterval == autoInterval;
		}
	}
}
