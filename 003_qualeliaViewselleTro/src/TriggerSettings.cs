/*
 * Holds which trigger type is active together with the fixed trigger's settings, and loads, saves
 * and copies them as one unit. The registry "Trigger" section and the TriggerSettings XML element
 * each store activeType, with the nested part passed on to FixedTriggerSettings.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	class TriggerSettings
	{
		// Andere Trigger kommen hier dazu
		public const int TriggerTypeCount = 1;

		private const string section = "Trigger";

		public TriggerType activeType;
		public FixedTriggerSettings fixedTriggerSettings;

		private TriggerSettings()
		{
		}

		public static TriggerSettings LoadFromRegistry()
		{
			var profiler = ScopeViewPlugin.Profiler;
			return new TriggerSettings()
			{
				activeType = (TriggerType)profiler.ReadProfileInt(section, "activeType", (int)TriggerType.Fixed),
				fixedTriggerSettings = FixedTriggerSettings.LoadFromRegistry()
			};
		}

		public void SaveToRegistry()
		{
			ScopeViewPlugin.Profiler.WriteProfileInt(section, "activeType", (int)activeType);
			fixedTriggerSettings.SaveTorRegistry();
		}

		/// <summary>
		/// The registry falls back to Fixed but XML to enum value 0; the fixed part is read from
		/// inside the same TriggerSettings element.
		/// </summary>
		public static TriggerSettings LoadFromXml(XmlNode node)
		{
			node = node["TriggerSettings"];

			return new TriggerSettings()
			{
				activeType = (TriggerType)XmlHelper.LoadElementInt(node, "activeType", 0),
				fixedTriggerSettings = FixedTriggerSettings.LoadFromXml(node)
			};
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("TriggerSettings");
			XmlHelper.AddElement(xmlOut, "activeType", (int)activeType);
			fixedTriggerSettings.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		public TriggerSettings Clone()
		{
			var clone = new TriggerSettings();
			clone.activeType = activeType;
			// The nested settings are cloned too, so changing the copy leaves the original intact.
			clone.fixedTriggerSettings = fixedTriggerSettings.Clone();
			return clone;
		}
	}
}
