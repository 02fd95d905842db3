/*
 * Holds the settings for an archiver level that sends signal data to MindSphere: a credential
 * block, the level with its signal lists, a plain data holder and a status record.
 * MindSphereLevelConfiguration owns a MindSphereSpecificConfiguration in DbExtra and writes it
 * into a Connection element. On load it reads the credentials back from that element, or from the
 * level element itself when Connection is absent. The level keeps two signal collections. Signals
 * holds the archived signals with their profiles. MindSphereSignals is keyed by name for STRING
 * signals and by signal id otherwise, and the SyncSignalLists overloads rebuild it while carrying
 * over registered MindSphere ids.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;
using System.Security;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Connection credentials for one level. Every string starts empty except ClientId, and the
    /// IsNullOrEmpty checks in IsSameForArchiver treat an unset token the same as an empty one.
    /// </summary>
    [Serializable]
    public class MindSphereSpecificConfiguration : IDbSpecificConfiguration
    {


        #region constructor
        public MindSphereSpecificConfiguration() {
            ClientId = "qualelia";
            ClientSecret = string.Empty;
            PublicKey = string.Empty;
            PrivateKey = string.Empty;
            AccessByRSA = false;
            RAT = string.Empty;
            NoSSLCheck = false;
            RegistrationUri = string.Empty;
            InitialAccessToken = string.Empty;
            Tenant = string.Empty;
        }
        #endregion

        public string ClientId;
        public string ClientSecret;
        public string PublicKey;
        public string PrivateKey;
        public bool AccessByRSA;
        public string RAT;
        public bool NoSSLCheck;
        public string RegistrationUri;
        public string InitialAccessToken;
        public string Tenant;


        /// <summary>
        /// Writes the fields as sibling elements without a wrapper.
        /// MindSphereLevelConfiguration.SaveToXml opens and closes the surrounding Connection
        /// element.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "ClientId", ClientId);
            XmlHelper.AddElement(xmlOut, "ClientSecret", ClientSecret);
            XmlHelper.AddElement(xmlOut, "PublicKey", PublicKey);
            XmlHelper.AddElement(xmlOut, "PrivateKey", PrivateKey);
            XmlHelper.AddElement(xmlOut, "AccessByRSA", AccessByRSA);
            XmlHelper.AddElement(xmlOut, "RAT", RAT);
            XmlHelper.AddElement(xmlOut, "RegistrationUri", RegistrationUri);
            XmlHelper.AddElement(xmlOut, "InitialAccessToken", InitialAccessToken);
            XmlHelper.AddElement(xmlOut, "NoSSLCheck", NoSSLCheck);
        }

        /// <summary>
        /// Reads the same element names SaveToXml writes. No fallbacks are passed, so every field
        /// is overwritten by what the helpers return. Returns this instance typed as the interface.
        /// </summary>
        public IDbSpecificConfiguration LoadFromXml(XmlNode connNode)
        {
            ClientId = XmlHelper.LoadElementString(connNode, "ClientId");
            ClientSecret = XmlHelper.LoadElementString(connNode, "ClientSecret");
            PublicKey = XmlHelper.LoadElementString(connNode, "PublicKey");
            PrivateKey = XmlHelper.LoadElementString(connNode, "PrivateKey");
            AccessByRSA = XmlHelper.LoadElementBool(connNode, "AccessByRSA");
            RAT = XmlHelper.LoadElementString(connNode, "RAT");
            RegistrationUri = XmlHelper.LoadElementString(connNode, "RegistrationUri");
            InitialAccessToken = XmlHelper.LoadElementString(connNode, "InitialAccessToken");
            NoSSLCheck = XmlHelper.LoadElementBool(connNode, "NoSSLCheck");
            return this;
        }

        /// <summary>
        /// Decides whether a credential change matters to the archiver. With AccessByRSA set, only
        /// the key pair is compared; otherwise only ClientSecret. InitialAccessToken counts as a
        /// difference only when both sides are non-empty and unequal. A RAT on one side together
        /// with an InitialAccessToken on the other also counts as different: this.RAT "r" with the
        /// other's token "t" gives false, while two RATs and no tokens pass. RegistrationUri is not
        /// compared.
        /// </summary>
        public bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            var dbExtraInfluxDB = dbExtra as MindSphereSpecificConfiguration;
            if (this.ClientId != dbExtraInfluxDB.ClientId)
                return false;
            if (this.AccessByRSA != dbExtraInfluxDB.AccessByRSA)
                return false;
            if (this.AccessByRSA)
            {
                if (this.PublicKey != dbExtraInfluxDB.PublicKey)
                    return false;
                if (this.PrivateKey != dbExtraInfluxDB.PrivateKey)
                    return false;
            }
            else
                if (this.ClientSecret != dbExtraInfluxDB.ClientSecret)
                return false;
            if (!string.IsNullOrEmpty(this.InitialAccessToken) && (!string.IsNullOrEmpty(dbExtraInfluxDB.InitialAccessToken) && this.InitialAccessToken != dbExtraInfluxDB.InitialAccessToken))
                return false;
            if (this.NoSSLCheck != dbExtraInfluxDB.NoSSLCheck)
                return false;
            // The RATs are used to setup so it's OK ! if they are not empty and the other some || others not empty and this one is not ;
            if (!string.IsNullOrEmpty(this.RAT) && !string.IsNullOrEmpty(dbExtraInfluxDB.InitialAccessToken) || !string.IsNullOrEmpty(dbExtraInfluxDB.RAT) && !string.IsNullOrEmpty(this.InitialAccessToken))
                return false;
            return true;
        }

        /// <summary>
        /// Both overloads return an empty string whatever the arguments.
        /// </summary>
        public string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            return String.Empty;
        }
        public string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            return String.Empty;
        }

        /// <summary>
        /// Get-only with no initializer and not set in the constructor, so it reads 0.
        /// </summary>
        public int ConnectionTimeout { get; }
    }

    /// <summary>
    /// Plain serializable holder of a level's connection and signal fields, with no behavior of its
    /// own.
    /// </summary>
    [Serializable]
    public class MindSphereBaseConfiguration
    {
        public MindSphereSpecificConfiguration DbExtra;
        public string DbAddress;
        public int Port;
        public string Name;
        public string ConfigurationId;
        public string ConfigurationDescription;
        public Double MaxBufferSizeInMB;

        public Dictionary<string, ArchiverMindSphereSignal> MindSphereSignals;

        public MindSphereBaseConfiguration() { }
    }


    // Initialize defaults when creating new configuration.
    public class MindSphereLevelConfiguration : DBLevelConfiguration
    {
        #region constructor
        /// <summary>
        /// A new level starts active and unlocked, with an empty credential block, no signals, port
        /// 443 and batches of 150. LoadFromXml falls back to this BatchSize when the element is
        /// missing.
        /// </summary>
        public MindSphereLevelConfiguration()
        {
            Active = true;
            TempDisabled = false;
            Locked = false;
            Name = "MindSphere";
            DbType = DBType.MindSphere;
            DbAddress = "https://southgate.eu-central-rc.mindsphere.io";
            Port = 443;
            DbName = "cytaRio V0.0.1";
            DbUser = "tenant";
            DbPassword = String.Empty;
            DbExtra = new MindSphereSpecificConfiguration();
            ConfigurationId = string.Empty;
            ConfigurationDescription = string.Empty;

            Signals = new List<ArchiverSignal>();
            MindSphereSignals = new Dictionary<string, ArchiverMindSphereSignal>();

            BatchSize = 150;
            Recording = new DBLevelRecordingConfiguration();
        }

        public override DataStoreType StoreType => DataStoreType.MindSphereTime;

        #endregion

        #region properties
        public int Port;
        public string ConfigurationId;
        public string ConfigurationDescription;
        public List<ArchiverSignal> Signals;
        public Dictionary<string, ArchiverMindSphereSignal> MindSphereSignals;

        public int BatchSize;
        public DBLevelRecordingConfiguration Recording;

        #endregion

        public override ArchiverDiagCommandType DiagCommand => ArchiverDiagCommandType.GetMindSphereBufferSize;

        #region methods
        /// <summary>
        /// Writing order is: base fields, address and configuration fields, the Connection element
        /// holding DbExtra, batch size, recording settings, Signals, then MindSphereSignals with a
        /// Count attribute.
        /// </summary>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            base.SaveToXml(xmlOut, bFull);

            XmlHelper.AddElement(xmlOut, "DbAddress", DbAddress);
            XmlHelper.AddElement(xmlOut, "Port", Port);
            XmlHelper.AddElement(xmlOut, "ConfigurationId", ConfigurationId);
            XmlHelper.AddElement(xmlOut, "ConfigurationDescription", ConfigurationDescription);
            xmlOut.WriteStartElement("Connection");
            DbExtra.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            XmlHelper.AddElement(xmlOut, "BatchSize", BatchSize);

            this.Recording.SaveToXml(xmlOut);

            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
            
            xmlOut.WriteStartElement("MindSphereSignals");
            xmlOut.WriteAttributeString("Count", MindSphereSignals.Count.ToString());
            // Only the values are written. The dictionary keys are rebuilt on load from each
            // signal's data type, name and id.
            foreach (var signal in MindSphereSignals.Values)
            {
                signal.Save(xmlOut);
            }
            xmlOut.WriteEndElement();
        }
        /// <summary>
        /// DbExtra cast to the MindSphere credential type, or null when it holds another type.
        /// </summary>
        public MindSphereSpecificConfiguration MindSphereExtra => (DbExtra as MindSphereSpecificConfiguration);

        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // Base fields are read first. A Connection child holds the credentials in the current
            // layout; without one, the same element names are read directly from the level node.
            base.LoadFromXml(archConfig, levelNode, version);
            var connNode = levelNode["Connection"];
            if (connNode != null)
                DbExtra.LoadFromXml(connNode);
            else
            {
                // old style
                var MindSphereExtra = (DbExtra as MindSphereSpecificConfiguration);
                MindSphereExtra.ClientId = XmlHelper.LoadElementString(levelNode, "ClientId");
                MindSphereExtra.ClientSecret = XmlHelper.LoadElementString(levelNode, "ClientSecret");
                MindSphereExtra.PublicKey = XmlHelper.LoadElementString(levelNode, "PublicKey");
                MindSphereExtra.PrivateKey = XmlHelper.LoadElementString(levelNode, "PrivateKey");
                MindSphereExtra.AccessByRSA = XmlHelper.LoadElementBool(levelNode, "AccessByRSA");
                MindSphereExtra.RAT = XmlHelper.LoadElementString(levelNode, "RAT");
                MindSphereExtra.RegistrationUri = XmlHelper.LoadElementString(levelNode, "RegistrationUri");
                MindSphereExtra.InitialAccessToken = XmlHelper.LoadElementString(levelNode, "InitialAccessToken");
                MindSphereExtra.NoSSLCheck = XmlHelper.LoadElementBool(levelNode, "NoSSLCheck");
            }
            DbAddress = XmlHelper.LoadElementString(levelNode, "DbAddress");
            // Unlike BatchSize below, these calls pass no fallback, so the constructor defaults
            // are not what keeps a missing element's value.
            Port = XmlHelper.LoadElementInt(levelNode, "Port");
            ConfigurationId = XmlHelper.LoadElementString(levelNode, "ConfigurationId");
            ConfigurationDescription = XmlHelper.LoadElementString(levelNode, "ConfigurationDescription");
            BatchSize = XmlHelper.LoadElementInt(levelNode, "BatchSize", this.BatchSize);

            this.Recording.LoadFromXml(levelNode, version);

            // profiles were already loaded
            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);

            // The dictionary is cleared even when the MindSphereSignals element is missing, which
            // leaves it empty. Each entry is keyed by Name when its data type is STRING and by
            // SignalId.ToString() otherwise, the same rule SyncSignalLists uses. A later node with
            // an equal key replaces an earlier one.
            XmlNode MindSphereSignalsNode = levelNode["MindSphereSignals"];
            MindSphereSignals.Clear();
            if (MindSphereSignalsNode != null)
            {
                foreach (var node in MindSphereSignalsNode.ChildNodes)
                {
                    ArchiverMindSphereSignal signal = ArchiverMindSphereSignal.Load(node as XmlNode, 0);
                    if (signal.MindSphereDataType == "STRING")
                        MindSphereSignals[signal.Name] = signal;
                    else
                        MindSphereSignals[signal.SignalId.ToString()] = signal;

                }
            }
        }

        protected override void SaveExtraInfoForCompress(XmlWriter xmlOut)
        {
            base.SaveExtraInfoForCompress(xmlOut);
            // The HashSet stores each Profile instance once, so ten signals sharing two profile
            // instances write two profile entries.
            HashSet<Profile> profiles = new HashSet<Profile>();
            foreach (var signal in this.Signals)
            {
                profiles.Add(signal.Profile);
            }
            ArchiverConfiguration.SaveProfiles(xmlOut, profiles.ToList());
        }

        protected override void LoadExtraInfoForCompress(ArchiverConfiguration archConfig, XmlNode rootNode, int version)
        {
            base.LoadExtraInfoForCompress(archConfig, rootNode, version);
            //add profiles
            bool bLostProfiles;
            // Replaces the archive configuration's whole profile list with the profiles stored
            // alongside the compressed data.
            archConfig.Profiles = ArchiverConfiguration.LoadProfiles(rootNode, out bLostProfiles);
            if (!bLostProfiles)
                archConfig.IsVersionCompatible = bLostProfiles;
        }

        /// <summary>
        /// Rebuilds MindSphereSignals from Signals and the IO configuration. Signals not found in
        /// the IO configuration are dropped. A signal keeps its registered MindSphereId when its key
        /// (name for STRING signals, id otherwise) was already present.
        /// </summary>
        public void SyncSignalLists(CIoConfig ioConfig)
        {
            Dictionary<string, ArchiverMindSphereSignal> newDic = new Dictionary<string, ArchiverMindSphereSignal>();
            foreach (ArchiverSignal signal in this.Signals)
            {
                CSignal servsig = ioConfig.Search(signal.SignalId);
                if (servsig != null)
                {
                    // A signal with no name in the IO configuration uses its id string as its
                    // name, and one with no unit is sent with the unit "raw".
                    var mindSphereName = String.IsNullOrEmpty(servsig.Name) ? signal.SignalId.IdString : servsig.Name;
                    var unit = String.IsNullOrEmpty(servsig.Unit) ? "raw" : servsig.Unit;
                    ArchiverMindSphereSignal InfoBigDataSignal = new ArchiverMindSphereSignal(signal.SignalId, signal.Profile, mindSphereName, servsig.DataType, unit, servsig.Comment1);
                    // The key follows the same rule as LoadFromXml. A registered MindSphereId is
                    // copied only when the old dictionary has the same key, so renaming a STRING
                    // signal loses its registration.
                    var key = InfoBigDataSignal.MindSphereDataType == "STRING" ? InfoBigDataSignal.Name : InfoBigDataSignal.SignalId.ToString();
                    if (this.MindSphereSignals.ContainsKey(key))
                        InfoBigDataSignal.MindSphereId = this.MindSphereSignals[key].MindSphereId;

                    newDic[key] = InfoBigDataSignal;
                }
            }

            // The old dictionary is emptied before being replaced, so any other holder of that
            // instance also sees it empty.
            this.MindSphereSignals.Clear();
            this.MindSphereSignals = newDic;
        }

        /// <summary>
        /// Merges the per-time dictionaries into one and ignores their int keys. When a key appears
        /// in several of them, the last one enumerated wins. An entry takes over the old
        /// MindSphereId only if its data type and unit are unchanged. For example, old "p1" DOUBLE
        /// in bar with id "m7" and new "p1" DOUBLE in bar gets "m7", while a new "p1" in mbar keeps
        /// its own id.
        /// </summary>
        public void SyncSignalLists(Dictionary<int, Dictionary<string, ArchiverMindSphereSignal>> newDicByTime)
        {
            var allEasyRecordedSignals = new Dictionary<string, ArchiverMindSphereSignal>();

            foreach (var dic in newDicByTime.Values)
            {
                // Keys are copied into a list before iterating. An exception for one key skips
                // that key, and processing continues with the next.
                foreach (var keysignal in new List<string>(dic.Keys))
                {
                    try
                    {
                        ArchiverMindSphereSignal signal = null;
                        dic.TryGetValue(keysignal, out signal);
                        ArchiverMindSphereSignal oldsignal = null;
                        this.MindSphereSignals.TryGetValue(keysignal, out oldsignal);
                        if (signal != null && oldsignal != null
                            && signal.MindSphereDataType == oldsignal.MindSphereDataType && signal.Unit == oldsignal.Unit)
                        {
                            signal.MindSphereId = oldsignal.MindSphereId; // assign the MindSphere ID in the mindsphere
                        }

                        if (signal != null)
                            allEasyRecordedSignals[keysignal] = signal;
                    }
                    catch (Exception)
                    {
                    }

                }
            }

            this.MindSphereSignals.Clear();
            this.MindSphereSignals = allEasyRecordedSignals;
        }

        /// <summary>
        /// Checks run in this order: base, type, credentials via IsSameForArchiver, then identity,
        /// batch and recording settings. Signals are compared by position, so the same signals in
        /// another order count as different. MindSphereSignals are matched by key, so their order
        /// does not matter. A null entry on either side makes the levels differ.
        /// </summary>
        public override bool IsSame(DBLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;
            var MindSphereLevel = level as MindSphereLevelConfiguration;
            if (MindSphereLevel == null)
                return false;
            if (!DbExtra.IsSameForArchiver(MindSphereLevel.DbExtra))
                return false;
            if (this.ConfigurationId != MindSphereLevel.ConfigurationId)
                return false;
            if (this.Name != MindSphereLevel.Name)
                return false;
            if (ConfigurationDescription != MindSphereLevel.ConfigurationDescription)
                return false;
            if (this.BatchSize != MindSphereLevel.BatchSize)
                return false;
            if (!this.Recording.IsSame(MindSphereLevel.Recording))
                return false;

            if (this.Signals.Count != MindSphereLevel.Signals.Count)
                return false;
            for (int i = 0; i < this.Signals.Count; i++)
            {
                var sig1 = this.Signals[i]; var sig2 = MindSphereLevel.Signals[i];
                if (sig1 == null || sig2 == null)
                    return false;
                if (sig1.CompareTo(sig2) != 0)
                    return false;
            }

            if (this.MindSphereSignals.Count != MindSphereLevel.MindSphereSignals.Count)
                return false;
            foreach (var key in this.MindSphereSignals.Keys)
            {
                if (!MindSphereLevel.MindSphereSignals.ContainsKey(key))
                    return false;
                var sig1 = this.MindSphereSignals[key]; var sig2 = MindSphereLevel.MindSphereSignals[key];
                if (sig1 == null || sig2 == null)
                    return false;
                if (sig1.CompareTo(sig2) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Both profile lists are sorted by name and compared pairwise with Profile.IsSame. Levels
        /// whose signals reference profiles B, A and A, B therefore match when each same-named pair
        /// is equal.
        /// </summary>
        public override bool AreProfilesTheSame(DBLevelConfiguration level)
        {
            var MindSphereLevel = level as MindSphereLevelConfiguration;
            if (MindSphereLevel == null)
                return false;
            var profiles = GetUsedProfiles();
            var profiles2 = MindSphereLevel.GetUsedProfiles();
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

        /// <summary>
        /// Collects the distinct profiles used by Signals; MindSphereSignals contributes none.
        /// </summary>
        protected List<Profile> GetUsedProfiles()
        {
            HashSet<Profile> profiles = new HashSet<Profile>();
            ArchiverConfiguration.AddUsedProfiles(profiles, Signals);
            return profiles.ToList();
        }

        /// <summary>
        /// An inactive level adds nothing to the stats.
        /// </summary>
        public override void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!this.Active) return;
            stats.UpdateProcessingStats(ioconfig, Signals);
        }

        /// <summary>
        /// True when the level has no ConfigurationId or when any MindSphere signal lacks a
        /// MindSphereId. A level with a ConfigurationId and no signals returns false.
        /// </summary>
        public bool HasUnregisteredSignals()
        {
            if (string.IsNullOrEmpty(ConfigurationId))
                return true;
            foreach (var signal in MindSphereSignals.Values)
            {
                if (string.IsNullOrEmpty(signal.MindSphereId))
                    return true;
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Serializable status snapshot of one level for reporting, with no logic.
    /// </summary>
    [Serializable]
    public class MindSphereArchiverLevelStatus
    {
        public MindSphereArchiverLevelStatus()
        {
        }

        public DataStoreType DataStoreType;
        public bool Active;
        public string Name;
        public string ConfigurationId;
        public string DbAddress;
        public DBType DbType;
        public bool UnconditionalStart;
        public string ClusterAddress;
        public ArchiverFileStatusEnum RecordingStatus;
        public TimeSpan RecordedTime;
        public bool Connected;
        public float ActWriteSpeed;
        public string ErrorMsg;
    }
}
