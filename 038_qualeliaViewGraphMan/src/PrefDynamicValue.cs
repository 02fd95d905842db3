/*
 * Describes a value that is either a fixed default number or read from a channel; ChannelId equal
 * to Util.InvalidId means there is no channel, which is what UseChannel tests. It converts to and
 * from DynValueSettings and persists both fields to the profile and to XML, under a section or
 * element name chosen by the owner.
 */
using System;
using System.Xml;

using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public class PrefDynamicValue
	{
		public string ChannelId;
		public double DefaultValue;

		public PrefDynamicValue(double defaultVal)
		{
			ChannelId = qualelia.View.GraphMan.Utility.Util.InvalidId;
			DefaultValue = defaultVal;
		}

		public PrefDynamicValue(DynValueSettings settings)
		{
			DefaultValue = settings.DefaultValue;
			// Static settings map to the invalid id, so UseChannel is false on the result;
			// otherwise the settings' channel id is kept.
			ChannelId = settings.IsStatic() ? qualelia.View.GraphMan.Utility.Util.InvalidId : settings.ChannelId;
		}

		public virtual bool UseChannel
		{
			get
			{
				return ChannelId != qualelia.View.GraphMan.Utility.Util.InvalidId;
			}
		}

		#region conversion

        public DynValueSettings ToDynValueSettings()
        {
            DynValueSettings settings = new DynValueSettings(DefaultValue);
            // Without a channel, only the default value goes into the new settings.
            if (UseChannel)
            {
                settings.ChannelId = ChannelId;
            }
            return settings;
        }

		#endregion

		#region registry i/o
		public void LoadFromRegistry(string section)
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
			
			// The current fields serve as fallbacks, so absent keys leave them unchanged.
			ChannelId = profiler.ReadProfileString(section, "ChannelId", this.ChannelId);
			DefaultValue = profiler.ReadProfileDouble(section, "Value", this.DefaultValue);
		}

		public void SaveToRegistry(string section)
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;

			profiler.WriteProfileString(section, "ChannelId", ChannelId);
			profiler.WriteProfileDouble(section, "Value", DefaultValue);
		}
		#endregion
		
		#region xml i/o
		public void SaveToXml(XmlTextWriter xmlOut, string name, bool bInUse)
		{
			xmlOut.WriteStartElement(name);

				xmlOut.WriteStartElement("Channel");
					xmlOut.WriteAttributeString("Id", ChannelId);
					// The Id attribute is always written. Invalid is "0" only when the caller
					// marks the value as in use and a channel is set; for example, bInUse false
					// gives "1" even with a valid id.
					xmlOut.WriteAttributeString("Invalid", bInUse && UseChannel ? "0" : "1");
				xmlOut.WriteEndElement();

				XmlHelper.AddElement(xmlOut, "DefaultValue", DefaultValue);

			xmlOut.WriteEndElement();
		}

		public void LoadFromXml(XmlNode node, string name)
		{
			XmlNode out_node = node[name];
			// A missing element leaves both fields untouched. The Invalid attribute is not read
			// back, so a saved Id is restored as it stands even when it was flagged.
			if (out_node == null)
				return;

			if (out_node["Channel"] != null)
				ChannelId = out_node["Channel"].GetAttribute("Id");

			DefaultValue = XmlHelper.LoadElementDouble(out_node, "DefaultValue", DefaultValue);
		}
		#endregion

		public PrefDynamicValue Clone()
		{
			return (PrefDynamicValue)qualelia.View.GraphMan.Utility.CloneHelper.Clone(this);
		}
	}
}
