/*
 * Describes a channel-driven move of a Plr element: the id of the driving channel plus range
 * settings for the minimum and the maximum, each holding a channel id and a default value. The ids
 * and defaults are written to and read from XML. The bound IChannelInfo2 and the two DynValue
 * objects hold runtime state that is not written out. GetChannels reports which channels the
 * object currently depends on.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.Client.Data;
using qualelia.View.Utility;
using IChannelInfo = qualelia.Client.Data.IChannelInfo;
using IChannelInfo2 = qualelia.Client.Data.IChannelInfo2;

namespace qualelia.Client.View.Plr.QPanelSettings
{
    public class MoveChannel : IDynamicObjectChannel
    {
        #region CTOR

        /// <summary>
        /// Defaults: no channel id, and range settings built from 0 and 100.
        /// </summary>
        public MoveChannel()
            : this(string.Empty, new DynValueSettings(0), new DynValueSettings(100))
        {
        }

        /// <summary>
        /// The settings objects are stored as given; the runtime channel starts unbound and the min
        /// and max DynValues start new.
        /// </summary>
        public MoveChannel(string channelId,DynValueSettings channelMinSettings,DynValueSettings channelMaxSettings)
        {
            this.channelId = channelId;
            this.channelMinSettings = channelMinSettings;
            this.channelMaxSettings = channelMaxSettings;
            channel = null;
            channelMin = new DynValue();
            channelMax = new DynValue();
        }
        #endregion

        #region Properties
        public IChannelInfo2 Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public DynValue ChannelMin
        {
            get { return channelMin; }
            set { channelMin = value; }
        }

        public DynValue ChannelMax
        {
            get { return channelMax; }
            set { channelMax = value; }
        }

        public string ChannelId
        {
            get { return channelId; }
            set { channelId = value; }
        }

        public DynValueSettings ChannelMinSettings
        {
            get { return channelMinSettings; }
            set { channelMinSettings = value; }
        }

        public DynValueSettings ChannelMaxSettings
        {
            get { return channelMaxSettings; }
            set { channelMaxSettings = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes ChannelID, then DynValueMin and DynValueMax child elements, each with ChannelID
        /// and DefaultValue; only the settings are saved, never the bound channel or the DynValue
        /// contents.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut,"ChannelID", channelId);
            xmlOut.WriteStartElement("DynValueMin");
            XmlHelper.AddElement(xmlOut,"ChannelID", channelMinSettings.ChannelId);
            XmlHelper.AddElement(xmlOut,"DefaultValue", channelMinSettings.DefaultValue);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("DynValueMax");
            XmlHelper.AddElement(xmlOut,"ChannelID", channelMaxSettings.ChannelId);
            XmlHelper.AddElement(xmlOut,"DefaultValue", channelMaxSettings.DefaultValue);
            xmlOut.WriteEndElement();

        }

        /// <summary>
        /// Overwrites only the values present: a missing element or child keeps the current id or
        /// default, and a null node changes nothing. Values are assigned into the existing settings
        /// objects.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            if (xmlIn == null) return;

            channelId = XmlHelper.LoadElementString(xmlIn, "ChannelID", channelId);

            XmlElement channelMinSettingsNode = xmlIn["DynValueMin"];
            if (channelMinSettingsNode != null)
            {
                channelMinSettings.ChannelId = XmlHelper.LoadElementString(channelMinSettingsNode, "ChannelID", channelMinSettings.ChannelId);
                channelMinSettings.DefaultValue = XmlHelper.LoadElementDouble(channelMinSettingsNode, "DefaultValue", channelMinSettings.DefaultValue);
            }

            XmlElement channelMaxSettingsNode = xmlIn["DynValueMax"];
            if (channelMaxSettingsNode != null)
            {
                channelMaxSettings.ChannelId = XmlHelper.LoadElementString(channelMaxSettingsNode, "ChannelID", channelMaxSettings.ChannelId);
                channelMaxSettings.DefaultValue = XmlHelper.LoadElementDouble(channelMaxSettingsNode, "DefaultValue", channelMaxSettings.DefaultValue);
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it or removing duplicates. The first id
        /// comes from the bound channel, not from the stored channelId string, so an unbound
        /// instance adds nothing there. Min and max add their DynValue ids only when those ids are
        /// non-empty.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (Channel != null) channels.Add(Channel.Id);
            if (channelMin != null && !string.IsNullOrEmpty(channelMin.ChannelId))
                channels.Add(ChannelMin.ChannelId);
            if (channelMax != null && !string.IsNullOrEmpty(channelMax.ChannelId))
                channels.Add(ChannelMax.ChannelId);
        }
        #endregion

        #region Privates
        private string channelId;
        private DynValueSettings channelMinSettings;
        private DynValueSettings channelMaxSettings;
        private IChannelInfo2 channel;

        /// <summary>
        /// Runtime min and max values, separate from the persisted settings above.
        /// </summary>
        private DynValue channelMin;
        private DynValue channelMax;

        #endregion
    }

}
