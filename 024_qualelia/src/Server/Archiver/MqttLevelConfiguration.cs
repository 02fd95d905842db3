/*
 * Holds the settings of one archiver level that publishes signals to an MQTT broker, plus two
 * small serializable types for that level's runtime status and topic-check result. A level owns an
 * ordered list of topic configurations, the broker connection settings, recording and buffer
 * settings, and a few publishing flags; its signals are the union of its topics' signals.
 * SaveToXml and LoadFromXml use the same element names, IsSame compares the same members, and
 * GetVersionCompatibilityNumber derives the lowest program version these settings need. Settings
 * must exist before Name is assigned, because the Name setter may fill in a default client id
 * through them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Certificates;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Certificate data comes only from the connector settings; the level itself has no certifiable
    /// children.
    /// </summary>
    public class MqttLevelConfiguration : IArchiverLevelWithBufferConfiguration, ICertifiable, ICertificateInfoDisplayNode
    {
        /// <summary>
        /// Order matters: IsSame and AreProfilesTheSame compare topics by index, so reordering the
        /// same topics makes two levels differ.
        /// </summary>
        public List<MqttTopicConfiguration> Topics;
        public CMqttConnectorSettings Settings;
        public DBLevelRecordingConfiguration Recording;
        public bool JSONDigitalsAsFloat;

        /// <summary>
        /// When true, GetVersionCompatibilityNumber returns 7.3.0 whatever the other flags are.
        /// </summary>
        public bool SendOnlyChanged;

        public ArchiverDiagCommandType DiagCommand { get; } = ArchiverDiagCommandType.GetMqttBufferSize;

        protected string name;
        public int MaxTelegramsPer10ms;
        public string Identifier;
        protected Guid id;

        public MqttLevelConfiguration()
        {
            Active = true;
            TempDisabled = false;
            Locked = false;

            // Settings is created before Name is assigned below, because the Name setter reads
            // Settings.ClientId; swapping the two lines would dereference null.
            Settings = new CMqttConnectorSettings(this);

            Name = "MqttArchive";
            Identifier = string.Empty;

            // Every new instance gets its own Guid; LoadFromXml replaces it with the stored one
            // when that one parses.
            id = Guid.NewGuid();

            BufferConfig = new ArchiverBufferConfiguration();

            MaxTelegramsPer10ms = 0; //default: disabled
            Topics = new List<MqttTopicConfiguration>();

            Recording = new DBLevelRecordingConfiguration();
            JSONDigitalsAsFloat = false;
            IsVersionCompatible = true;

            SendOnlyChanged = false;
        }

        public ArchiverBufferConfiguration BufferConfig { get; }

        public DataStoreType StoreType => DataStoreType.Mqtt;

        /// <summary>
        /// Returns a topic name with the MQTT wildcards '+' and '#' replaced by '_' that is unique
        /// among this level's topics. referenceItem is left out of the check, so an edited topic
        /// may keep its own name; pass null to check against all topics. On a clash a numeric
        /// suffix starting at 1 is appended: with "temp" and "temp_1" taken, "temp" yields
        /// "temp_2". Matching is ordinal and case-sensitive, and a null name throws on the first
        /// Replace.
        /// </summary>
        public string CheckTopicName(string newTopicName, MqttTopicConfiguration referenceItem)
        {
            List<string> usedTopicNames = new List<string>();
            newTopicName = newTopicName.Replace('+', '_');
            newTopicName = newTopicName.Replace('#', '_');
            foreach (MqttTopicConfiguration item in Topics)
            {
                // ReferenceEquals is used, not IsSame, so a separate topic with equal content
                // still counts as taken.
                if (referenceItem != null && ReferenceEquals(item, referenceItem)) continue;
                usedTopicNames.Add(item.Name);
            }
            if (!usedTopicNames.Contains(newTopicName)) return newTopicName;
            int v = 0;
            string s;
            do
            {
                v++;
                s = newTopicName + "_" + v;
            }
            while (usedTopicNames.Contains(s));
            return s;
        }

        /// <summary>
        /// Replaces '+', '#', '\' and '/' with '_', so no MQTT level separator or wildcard remains:
        /// "a/b#c" becomes "a_b_c". A null title throws.
        /// </summary>
        public static string SanitizeFieldTitle(string fieldTitle)
        {
            return fieldTitle.Replace('+', '_').Replace('#', '_').Replace('\\', '_').Replace('/', '_');
        }

        #region certifiables

        public IEnumerable<ICertifiable> GetCertifiableChildItems()
        {
            return Enumerable.Empty<ICertifiable>();
        }

        public string DisplayName => Name;

        public IEnumerable<ICertificateInfo> GetCertificateInfo()
        {
            // A null Settings yields an empty sequence rather than null.
            return Settings?.GetCertificateInfo() ?? Enumerable.Empty<ICertificateInfo>();
        }
        #endregion


        #region IArchiverLevelConfiguration Members

        public bool Active { get; set; }
        public bool TempDisabled { get; set; }
        public bool Locked { get; set; }

        /// <summary>
        /// Whenever Name is set while Settings.ClientId is null or empty, a default client id for
        /// the current broker address is assigned; an existing id is left untouched.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.IsNullOrEmpty(Settings.ClientId))
                {
                    Settings.ClientId = MqttIdDuplicatesChecker.Instance.GetDefaultClientId(Settings.BrokerIpAddress, true);
                }
                name = value;
            }
        }

        /// <summary>
        /// Flattens the topics' signals in list order; the sequence is lazy, so it reflects Topics
        /// at the time it is enumerated.
        /// </summary>
        public IEnumerable<ArchiverSignal> Signals => Topics.SelectMany(t => t.Signals);

        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Writes child elements into the element the caller has opened; the caller owns the
        /// enclosing tags. bFull is forwarded only to the connector settings.
        /// </summary>
        public void SaveToXml(System.Xml.XmlWriter xmlOut, bool bFull)
        {
            XmlHelper.AddElement(xmlOut, "Id", Id.ToString());
            XmlHelper.AddElement(xmlOut, "Name", Name);
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "TempDisabled", TempDisabled);
            XmlHelper.AddElement(xmlOut, "Locked", Locked);
            XmlHelper.AddElement(xmlOut, "Identifier", Identifier);
            XmlHelper.AddElement(xmlOut, "MaxTelegramsPer10ms", MaxTelegramsPer10ms);
            XmlHelper.AddElement(xmlOut, "JSONDigitalsAsFloat", JSONDigitalsAsFloat);

            XmlHelper.AddElement(xmlOut, "SendOnlyChanged", SendOnlyChanged);

            // The Settings element is written even when Settings is null, as an empty element.
            xmlOut.WriteStartElement("Settings");
            if (Settings != null)
            {
                Settings.SaveToXml(xmlOut, bFull);
            }
            xmlOut.WriteEndElement();

            Recording.SaveToXml(xmlOut);
            BufferConfig.SaveToXml(xmlOut);

            xmlOut.WriteStartElement("Topics");
            // LoadFromXml walks the child nodes and does not read this Count attribute.
            xmlOut.WriteAttributeString("Count", Topics.Count.ToString());
            foreach (MqttTopicConfiguration item in Topics)
            {
                xmlOut.WriteStartElement("Topic");
                item.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Each scalar element falls back to the current value when absent, so constructor defaults
        /// survive in older files. version goes to the buffer and recording loaders and is 21 if
        /// the caller omits it.
        /// </summary>
        public void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // A missing or malformed Id gets a new Guid instead of an error.
            if (!Guid.TryParse(XmlHelper.LoadElementString(levelNode, "Id", ""), out id))
            {
                id = Guid.NewGuid();
            }
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            TempDisabled = XmlHelper.LoadElementBool(levelNode, "TempDisabled", TempDisabled);
            Locked = XmlHelper.LoadElementBool(levelNode, "Locked", Locked);
            Identifier = XmlHelper.LoadElementString(levelNode, "Identifier", Identifier);
            MaxTelegramsPer10ms = XmlHelper.LoadElementInt(levelNode, "MaxTelegramsPer10ms", MaxTelegramsPer10ms);
            JSONDigitalsAsFloat = XmlHelper.LoadElementBool(levelNode, "JSONDigitalsAsFloat", JSONDigitalsAsFloat);

            SendOnlyChanged = XmlHelper.LoadElementBool(levelNode, "SendOnlyChanged", SendOnlyChanged);

            BufferConfig.LoadFromXml(levelNode, version);

            Recording.LoadFromXml(levelNode, version);

            XmlNode topicsNode = levelNode["Topics"];
            // A level without a Topics element returns here, before the Settings and topics below
            // are read.
            if (topicsNode == null) return;

            XmlNode settingsNode = levelNode["Settings"];
            if (settingsNode != null)
            {
                // A new Settings object replaces the current one only when the element exists.
                Settings = new CMqttConnectorSettings(this);
                Settings.LoadFromXml(settingsNode, true, true);
            }

            // Topics are appended to the current list, which is empty on a new level; every child
            // node, whatever its name, is loaded as a topic.
            foreach (XmlNode topicNode in topicsNode.ChildNodes)
            {
                MqttTopicConfiguration c = new MqttTopicConfiguration();
                c.LoadFromXml(archConfig, topicNode);
                Topics.Add(c);
            }
        }

        /// <summary>
        /// Returns false at the first difference and for null. Name and Identifier use
        /// string.Compare, which is culture-sensitive and treats two nulls as equal. Settings must
        /// be non-null on this instance.
        /// </summary>
        public bool IsSame(MqttLevelConfiguration level)
        {
            if (level == null) return false;
            if (StoreType != level.StoreType) return false;

            if (string.Compare(Name, level.Name) != 0) return false;
            if (Active != level.Active) return false;
            if (Locked != level.Locked) return false;
            if (string.Compare(Identifier, level.Identifier) != 0) return false;

            if (!Settings.IsSame(level.Settings)) return false;

            if (!BufferConfig.IsSame(level.BufferConfig)) return false;

            if (MaxTelegramsPer10ms != level.MaxTelegramsPer10ms) return false;
            if (JSONDigitalsAsFloat != level.JSONDigitalsAsFloat) return false;

            if (SendOnlyChanged != level.SendOnlyChanged) return false;

            if (!Recording.IsSame(level.Recording)) return false;

            if (Topics.Count != level.Topics.Count) return false;

            for (int i = 0; i < Topics.Count; ++i)
            {
                if (!Topics[i].IsSame(level.Topics[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// Compares only the topic lists, pair by pair in order, through each topic's profile
        /// comparison; all other level settings are ignored.
        /// </summary>
        public bool AreProfilesTheSame(MqttLevelConfiguration level)
        {
            if (level == null) return false;

            if (Topics.Count != level.Topics.Count) return false;

            for (int i = 0; i < Topics.Count; ++i)
            {
                if (!Topics[i].AreProfilesTheSame(level.Topics[i])) return false;
            }

            return true;
        }

        public void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            // An inactive level contributes nothing to the statistics.
            if (!Active) return;
            foreach (MqttTopicConfiguration item in Topics)
            {
                item.UpdateProcessingStats(stats, ioconfig);
            }
        }

        /// <summary>
        /// Precedence: SendOnlyChanged gives 7.3.0 even when loading; otherwise loading gives
        /// 7.1.5; otherwise saving starts from 7.1.0, which UpdateNumber combines with 7.1.5 when
        /// JSONDigitalsAsFloat is set. A saved level with both flags false reports 7.1.0.
        /// </summary>
        public virtual int GetVersionCompatibilityNumber(bool bLoading)
        {
            if (SendOnlyChanged)
                return VersionCompatibility.CreateNumber(7, 3, 0);
            if (bLoading)
                return VersionCompatibility.CreateNumber(7, 1, 5);

            int number = VersionCompatibility.CreateNumber(7, 1, 0);
            if (JSONDigitalsAsFloat)
                number = VersionCompatibility.UpdateNumber(number, 7, 1, 5);
            return number;
        }

        public bool IsVersionCompatible { get; set; }
        #endregion
    }

    /// <summary>
    /// Serializable snapshot of one MQTT level's runtime state, with no behaviour of its own.
    /// </summary>
    [Serializable]
    public class MqttArchiverLevelStatus
    {
        public MqttArchiverLevelStatus()
        {

        }

        public DataStoreType DataStoreType;

        public bool Active;
        public string Name;
        public bool UnconditionalStart;

        public string BrokerAddress;

        public ArchiverFileStatusEnum RecordingStatus;
        public TimeSpan RecordedTime;
        public bool Connected;
        public float ActWriteSpeed; // data written speed in MB/s
        public string ErrorMsg;    // error message (set if error occurs)
    }

    /// <summary>
    /// Serializable result of a topic check: a status, an error text and an array of topic names.
    /// </summary>
    [Serializable]
    public class MqttTopicsCheckResult
    {
        public MqttTopicsCheckResultStatus Status;
        public string ErrorMsg;
        public string[] MissingTopics;
    }
}
