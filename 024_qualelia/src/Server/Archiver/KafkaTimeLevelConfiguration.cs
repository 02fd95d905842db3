using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Configuration of a Kafka archiver level sending time based data
    /// </summary>
    public class KafkaTimeLevelConfiguration : KafkaLevelConfiguration
    {
        /// <summary>
        /// List of Kafka topics
        /// </summary>
        public List<KafkaTimeTopicConfiguration> Topics;

        /// <summary>Contains recording configuration for this level</summary>
        public DBLevelRecordingConfiguration Recording;

        /// <summary>Returns default configurations</summary>
        public KafkaTimeLevelConfiguration()
        {
            Topics = new List<KafkaTimeTopicConfiguration>();
            Recording = new DBLevelRecordingConfiguration();
        }

        #region IArchiverLevelConfiguration implementations

        /// <summary><see cref="DataStoreType"/> of this level.</summary>
        public override DataStoreType StoreType => DataStoreType.KafkaTime;

        /// <summary>Iterator of all signals</summary>
        public IEnumerable<ArchiverSignal> Signals => Topics.SelectMany(t => t.Signals);

        /// <summary>
        /// Saves the configuration into an xml format.
        /// </summary>
        /// <param name="xmlOut">The output stream</param>
        /// <param name="bFull">If full, saves addition info beside the essential (index for display, read-only etc.)</param>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            // Element order is base fields, then recording, then topics. LoadFromXml finds each
            // part by element name.
            base.SaveToXml(xmlOut, bFull);
            Recording.SaveToXml(xmlOut);
            xmlOut.WriteStartElement("Topics");
            // The Count attribute is written for readers of the file. LoadFromXml does not use it
            // and iterates the child nodes instead.
            xmlOut.WriteAttributeString("Count", Topics.Count.ToString());
            foreach (var t in Topics)
            {
                xmlOut.WriteStartElement("Topic");
                t.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Loads configuration from xml format.
        /// </summary>
        /// <param name="archConfig">Required by the recorder workarounds (BufferConfig). Could brake signal-sharing-related configuration integrity.</param>
        /// <param name="levelNode">The XmlNode containing saved configuration.</param>
        /// <param name="version"></param>
        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // Base settings load first. Recording and topics then read from the same level node.
            base.LoadFromXml(archConfig, levelNode, version);
            Recording.LoadFromXml(levelNode, version);
            var topicsNode = levelNode["Topics"];
            // Without a Topics element, the topic list is left as it is.
            if (topicsNode == null) return;

            // Every child of Topics is loaded as a topic, and topics are appended in file order.
            foreach (XmlNode n in topicsNode.ChildNodes)
            {
                var topic = new KafkaTimeTopicConfiguration();
                topic.LoadFromXml(archConfig, n);
                Topics.Add(topic);
            }
        }

        /// <summary>
        /// Compares this to another <see cref="KafkaTimeLevelConfiguration"/>
        /// </summary>
        /// <param name="level">the other level configuration.</param>
        /// <returns>True, if all members have the same value.</returns>
        public override bool IsSame(KafkaLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;

            // base.IsSame has already checked StoreType. This cast guards against null only for a
            // different subclass reporting the same type.
            var lvl = level as KafkaTimeLevelConfiguration;
            if (lvl == null)
                return false;
            if (!Recording.IsSame(lvl.Recording))
                return false;

            //compare all topics
            if (Topics.Count != lvl.Topics.Count)
                return false;
            for (var i = 0; i < Topics.Count; i++)
                if (!Topics[i].IsSame(lvl.Topics[i]))
                    return false;

            return true;
        }

        /// <summary>Determines if profiles used in this level are completely identical.</summary>
        /// <param name="level">The level to check.</param>
        /// <returns></returns>
        public override bool AreProfilesTheSame(KafkaLevelConfiguration level)
        {
            var lvl = level as KafkaTimeLevelConfiguration;
            if (lvl == null)
                return false;

            // Profiles are compared topic by topic, so a profile moved between topics counts as a
            // difference.
            if (Topics.Count != lvl.Topics.Count)
                return false;

            for (var i = 0; i < Topics.Count; i++)
            {
                if (!Topics[i].AreProfilesTheSame(lvl.Topics[i]))
                    return false;
            }

            return true;
        }

        /// <summary>adds used channels and profiles to given stats object</summary>
        /// <param name="stats"></param>
        public override void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            // Inactive topics inside an active level are filtered out in
            // KafkaTimeTopicConfiguration.UpdateProcessingStats.
            if (!Active)
                return; //level is inactive => don't add to stats
            foreach (var topic in Topics)
            {
                topic.UpdateProcessingStats(stats, ioconfig);
            }
        }

        #endregion
    }
}
