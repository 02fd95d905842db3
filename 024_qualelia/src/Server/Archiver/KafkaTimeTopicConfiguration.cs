using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>Configuration of a Kafka Time topic</summary>
    [Serializable]
    public class KafkaTimeTopicConfiguration
    {
        /// <summary>defines if this topic is active or not</summary>
        public bool Active;

        /// <summary>Name of the Kafka topic</summary>
        public string Name;

        /// <summary>Signal and profile list</summary>
        public List<ArchiverSignal> Signals;

        /// <summary>The type of encoding used when sending data to the topic</summary>
        public KafkaEncodingType Encoding;

        /// <summary>Optionally add signal metadata to the message</summary>
        public MetaDataOptions MetaData;

        /// <summary>Format of the signal identifier used in messages</summary>
        public string IDFormat;

        /// <summary>Format of the message keys</summary>
        public string KeyFormat;

        /// <summary> constructor sets default values</summary>
        public KafkaTimeTopicConfiguration()
        {
            // These defaults also act as the fallbacks in LoadFromXml, which passes each current
            // value to XmlHelper as the value to use when an element is missing.
            Active = true;
            Name = "Topic";
            Signals = new List<ArchiverSignal>();
            Encoding = KafkaEncodingType.JSON_Grouped;
            MetaData = MetaDataOptions.None;
            IDFormat = "$signalid";
            KeyFormat = "";
        }

        /// <summary>used to save settings</summary>
        /// <param name="xmlOut"></param>
        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "Name", Name);
            // Enums are stored as their integer values, so renumbering KafkaEncodingType or
            // MetaDataOptions members changes what saved files mean.
            XmlHelper.AddElement(xmlOut, "Encoding", (int) Encoding);
            XmlHelper.AddElement(xmlOut, "MetaData", (int) MetaData);
            XmlHelper.AddElement(xmlOut, "IDFormat", IDFormat);
            XmlHelper.AddElement(xmlOut, "KeyFormat", KeyFormat);

            // The signals are written into the same element as the scalar settings, and
            // LoadSignalsFromXml reads them back from that same node.
            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
        }

        /// <summary>used to load settings</summary>
        /// <param name="levelNode"></param>
        /// <param name="archConfig"></param>
        public void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode)
        {
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);
            Encoding = (KafkaEncodingType) XmlHelper.LoadElementInt(levelNode, "Encoding", (int) Encoding);
            MetaData = (MetaDataOptions) XmlHelper.LoadElementInt(levelNode, "MetaData", (int) MetaData);
            // Older files carry IDType instead of IDFormat. A value of 1 maps to "$signalname" and
            // any other positive value maps to "$signalid". With 0 or no element, IDFormat is read
            // instead.
            int iddidc = XmlHelper.LoadElementInt(levelNode, "IDType", 0);
            if (iddidc > 0)
            {
                //old configuration
                IDFormat = iddidc == 1 ? "$signalname" : "$signalid";
            }
            else
                IDFormat = XmlHelper.LoadElementString(levelNode, "IDFormat", IDFormat);
            KeyFormat = XmlHelper.LoadElementString(levelNode, "KeyFormat", KeyFormat);

            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);
        }

        /// <summary>detects if all the settings are the same</summary>
        /// <param name="topic"></param>
        /// <returns></returns>
        public bool IsSame(KafkaTimeTopicConfiguration topic)
        {
            if (topic == null)
                return false;
            if (Active != topic.Active)
                return false;
            if (Name != topic.Name)
                return false;
            if (Encoding != topic.Encoding)
                return false;
            if (MetaData != topic.MetaData)
                return false;
            if (IDFormat != topic.IDFormat)
                return false;
            if (KeyFormat != topic.KeyFormat)
                return false;

            // Signals are compared by position, so the same signals in a different order count as
            // different. Profiles are matched by name only here, and AreProfilesTheSame compares
            // their content.
            if (Signals.Count != topic.Signals.Count)
                return false;
            for (var j = 0; j < Signals.Count; j++)
            {
                var s1 = Signals[j];
                var s2 = topic.Signals[j];
                if (s1.SignalId != s2.SignalId)
                    return false;
                if (s1.Profile.Name != s2.Profile.Name)
                    return false;
            }
            return true;
        }

        /// <summary>detects if the contained profiles are identical in content</summary>
        /// <param name="topic"></param>
        /// <returns></returns>
        public bool AreProfilesTheSame(KafkaTimeTopicConfiguration topic)
        {
            // Each list holds every used profile once, so equal counts followed by a pairwise walk
            // compare the two sets.
            var profiles = GetUsedProfiles();
            var topicProfiles = topic.GetUsedProfiles();

            if (profiles.Count != topicProfiles.Count)
                return false;

            // Sorting both lists by name makes the pairwise comparison independent of the order in
            // which profiles were collected.
            profiles.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
            topicProfiles.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));

            for (var i = 0; i < profiles.Count; ++i)
                if (!profiles[i].IsSame(topicProfiles[i]))
                    return false;

            return true;
        }

        /// <summary>gets profiles used in this topic</summary>
        /// <returns>list with used profiles, each profile only once</returns>
        public List<Profile> GetUsedProfiles()
        {
            // The HashSet drops duplicates, so a profile shared by several signals appears only
            // once.
            var liUsedProfiles = new HashSet<Profile>();
            ArchiverConfiguration.AddUsedProfiles(liUsedProfiles, Signals);

            return liUsedProfiles.ToList();
        }

        /// <summary>gets number of active digital and analog signals for this level</summary>
        public void CountSignals(out int an, out int dig)
        {
            // Every signal is counted, whether or not the topic is Active.
            an = 0;
            dig = 0;
            foreach (var s in Signals)
            {
                if (s.SignalId.Digital)
                    dig++;
                else
                    an++;
            }
        }

        /// <summary>adds used channels and profiles to given stats object</summary>
        /// <param name="stats"></param>
        public void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!Active)
                return; //topic is inactive => don't add to stats
            stats.UpdateProcessingStats(ioconfig, Signals);
        }
    }
}
