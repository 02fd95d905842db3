/*
 * Describes one MQTT topic of the archiver: whether it is active, which signals it publishes with
 * their profiles, and how messages are encoded, identified, delivered and triggered. SaveToXml and
 * LoadFromXml write and read these settings as flat elements. Enums are stored as integers, and
 * the trigger signal is stored only in the trigger send modes. IsSame, AreProfilesTheSame and
 * CountSignals let callers compare two topics and count their analog and digital signals.
 */
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace qualelia.Server.Archiver
{
    public class MqttTopicConfiguration
    {
        public bool Active;
        public string Name;
        public List<ArchiverSignal> Signals;

        public MetaDataOptions MetaData;
        public IDValueType IDType;
        public MqttQos QoS;
        public MqttSendMode SendMode;
        public bool SendRetain;
        public MqttEncodingType Encoding;
        public ArchiverSignal TriggerSignal;

        /// <summary>
        /// A new topic is active, cyclic and text-encoded with signal ids, at QoS 0 without retain.
        /// It has no trigger signal.
        /// </summary>
        public MqttTopicConfiguration()
        {
            Active = true;
            Name = "Topic";
            Signals = new List<ArchiverSignal>();

            Encoding = MqttEncodingType.ValueText;
            MetaData = MetaDataOptions.None;
            IDType = IDValueType.SignalId;
            QoS = MqttQos.AtMostOnce0;
            SendMode = MqttSendMode.Cyclic;
            SendRetain = false;
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "Name", Name);
            // Enums are written as their integer values, so renumbering an enum changes how
            // existing files load.
            XmlHelper.AddElement(xmlOut, "Encoding", (int)Encoding);
            XmlHelper.AddElement(xmlOut, "IDType", (int)IDType);
            XmlHelper.AddElement(xmlOut, "MetaData", (int)MetaData);
            XmlHelper.AddElement(xmlOut, "QoS", (int)QoS);
            XmlHelper.AddElement(xmlOut, "SendMode", (int)SendMode);
            XmlHelper.AddElement(xmlOut, "SendRetain", SendRetain);
            // Trigger elements are written only in the trigger send modes, and only when
            // TriggerSignal is set.
            if ((SendMode == MqttSendMode.OnTriggerFalling || SendMode == MqttSendMode.OnTriggerRising) && TriggerSignal != null)
            {
                XmlHelper.AddElement(xmlOut, "TriggerId", TriggerSignal.SignalId.ToString());
                XmlHelper.AddElement(xmlOut, "TriggerProfile", TriggerSignal.Profile.Name);
            }
            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
        }

        public void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode)
        {
            // Each setting falls back to its current value, so a missing element keeps the
            // constructor default. Integers are cast to the enums without a range check.
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);
            Encoding = (MqttEncodingType)XmlHelper.LoadElementInt(levelNode, "Encoding", (int)Encoding);
            IDType = (IDValueType)XmlHelper.LoadElementInt(levelNode, "IDType", (int)IDType);
            MetaData = (MetaDataOptions)XmlHelper.LoadElementInt(levelNode, "MetaData", (int)MetaData);
            QoS = (MqttQos)XmlHelper.LoadElementInt(levelNode, "QoS", (int)QoS);
            SendMode = (MqttSendMode)XmlHelper.LoadElementInt(levelNode, "SendMode", (int)SendMode);
            SendRetain = XmlHelper.LoadElementBool(levelNode, "SendRetain", SendRetain);
            QoS = (MqttQos)XmlHelper.LoadElementInt(levelNode, "QoS", (int)QoS);

            // The trigger is cleared first. It is rebuilt only in a trigger send mode, with a
            // non-empty profile name that archConfig resolves; an unknown profile leaves the topic
            // without a trigger.
            TriggerSignal = null;
            if (SendMode == MqttSendMode.OnTriggerFalling || SendMode == MqttSendMode.OnTriggerRising)
            {
                SignalId id = SignalId.Parse(XmlHelper.LoadElementString(levelNode, "TriggerId"));
                string profileName = XmlHelper.LoadElementString(levelNode, "TriggerProfile", null);
                if (!string.IsNullOrEmpty(profileName))
                {
                    Profile profile = archConfig.GetProfile(profileName);
                    if (profile != null)
                    {
                        TriggerSignal = new ArchiverSignal(id, profile);
                    }
                }
            }
            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);
        }

        /// <summary>
        /// Trigger signals are compared through the null-conditional operator. Two topics without a
        /// trigger match, while one with a trigger and one without differ. Signals must match
        /// position by position on id and profile name only.
        /// </summary>
        public bool IsSame(MqttTopicConfiguration topic)
        {
            if (topic == null)
                return false;
            if (Active != topic.Active)
                return false;
            if (Name != topic.Name)
                return false;
            if (Encoding != topic.Encoding)
                return false;
            if (IDType != topic.IDType)
                return false;
            if (MetaData != topic.MetaData)
                return false;
            if (QoS != topic.QoS)
                return false;
            if (SendMode != topic.SendMode)
                return false;
            if (SendRetain != topic.SendRetain)
                return false;
            if(TriggerSignal?.SignalId != topic.TriggerSignal?.SignalId)
                return false;
            if (TriggerSignal?.Profile.Name != topic.TriggerSignal?.Profile.Name)
                return false;

            if (Signals.Count != topic.Signals.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
            {
                var sig1 = Signals[i]; var sig2 = topic.Signals[i];
                if (sig1.SignalId != sig2.SignalId)
                    return false;
                if (sig1.Profile.Name != sig2.Profile.Name)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The profiles of both topics are sorted by name and compared pairwise, so their order in
        /// Signals does not matter. Only profiles referenced by Signals count, not the trigger's
        /// profile.
        /// </summary>
        public bool AreProfilesTheSame(MqttTopicConfiguration topic)
        {
            List<Profile> profiles = GetUsedProfiles();
            List<Profile> profiles2 = topic.GetUsedProfiles();
            if (profiles.Count != profiles2.Count)
                return false;
            profiles.Sort((Profile p1, Profile p2) => { return p1.Name.CompareTo(p2.Name); });
            profiles2.Sort((Profile p1, Profile p2) => { return p1.Name.CompareTo(p2.Name); });
            for (int i = 0; i < profiles.Count; i++)
            {
                if (!profiles[i].IsSame(profiles2[i]))
                    return false;
            }
            return true;
        }
        public List<Profile> GetUsedProfiles()
        {
            HashSet<Profile> profiles = new HashSet<Profile>();
            ArchiverConfiguration.AddUsedProfiles(profiles, Signals);
            return profiles.ToList();
        }

        /// <summary>
        /// Splits Signals by the SignalId.Digital flag. Three digital and two analog signals give
        /// dig 3 and an 2; an empty list gives 0 and 0.
        /// </summary>
        public void CountSignals(out int an, out int dig)
        {
            an = 0;
            dig = 0;
            foreach (ArchiverSignal signal in Signals)
            {
                if (signal.SignalId.Digital)
                    dig++;
                else
                    an++;
            }
        }

        /// <summary>
        /// An inactive topic contributes nothing to the stats.
        /// </summary>
        public void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!this.Active) return;
            stats.UpdateProcessingStats(ioconfig, Signals);
        }
    }
}
