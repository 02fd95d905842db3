/*
 * Holds the settings of a database level that records signals on a fixed timebase into one table,
 * extending the shared database level logic with its own fields. LoadFromXml fills the fields and
 * keeps loaded text channels aside until ConvertTechnostrings folds them into Signals and drops
 * them; until then SaveExtraInfoForCompress writes the profiles of both lists. IsSame and
 * AreProfilesTheSame compare two levels, and UpdateProcessingStats pushes the level timebase into
 * the signal profiles before counting their load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The configuration for the database logging (for DatastoreType DB_TIME)
    /// </summary>
    public class DBTimeLevelConfiguration : DBLevelConfiguration
    {
        /// <summary>
        /// These values are the fallbacks LoadFromXml uses when a node lacks an element: table
        /// name, a one-second timebase, batches of 100 rows, an empty signal list and no text
        /// channels.
        /// </summary>
        public DBTimeLevelConfiguration()
        {
            TableName    = "qualelia";
            Timebase     = TimeSpan.FromSeconds(1);
            BatchSize    = 100;
            Recording    = new DBLevelRecordingConfiguration();
            Signals      = new List<ArchiverSignal>();
            textChannels = null;
        }

        /// <summary>
        /// The used data store type
        /// </summary>
        public override DataStoreType StoreType { get { return DataStoreType.DbTime; } }
        /// <summary>
        /// Controls saving recording start/stops
        /// </summary>
        public DBLevelRecordingConfiguration Recording;
        /// <summary>
        /// A list with all signals to record.
        /// </summary>
        public List<ArchiverSignal> Signals;
        /// <summary>
        /// Technostring channels of dig512 signals, used during loading only.
        /// </summary>
        protected List<ArchiverTextChannel> textChannels;
        /// <summary>
        /// The name of the table to record to
        /// </summary>
        public string TableName;
        /// <summary>
        /// The base time span of the table
        /// </summary>
        public TimeSpan Timebase;
        /// <summary>
        /// The size of batches for database write
        /// </summary>
        public int BatchSize;

        /// <summary>
        /// Saves this configuration to the xmlfile (into the levels node)
        /// </summary>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            base.SaveToXml(xmlOut, bFull);
            XmlHelper.AddElement(xmlOut, "TableName", TableName);
            // Stored as ticks, so one second is written as 10000000 and restored exactly by
            // TimeSpan.FromTicks.
            XmlHelper.AddElement(xmlOut, "Timebase", Timebase.Ticks);
            XmlHelper.AddElement(xmlOut, "BatchSize", BatchSize);
            Recording.SaveToXml(xmlOut);
            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
        }

        /// <summary>
        /// loads this config from the given xml node
        /// </summary>
        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            // The base load runs first. Each element here falls back to the current value, so a
            // missing TableName keeps the constructor default.
            base.LoadFromXml(archConfig, levelNode, version);
            TableName = XmlHelper.LoadElementString(levelNode, "TableName", TableName);
            Timebase = TimeSpan.FromTicks(XmlHelper.LoadElementInt64(levelNode, "Timebase", Timebase.Ticks));
            BatchSize = XmlHelper.LoadElementInt(levelNode, "BatchSize", BatchSize);
            Recording.LoadFromXml(levelNode, version);
            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);
            // Passed by ref so the helper can set the list, which starts out null; it holds
            // technostrings until ConvertTechnostrings resolves them.
            ArchiverLevelConfiguration.LoadTextSignalsFromXml(levelNode, ref textChannels, archConfig);
        }

        protected override void SaveExtraInfoForCompress(XmlWriter xmlOut)
        {
            base.SaveExtraInfoForCompress(xmlOut);

            // Collects each profile used by a signal or by a text channel not yet converted. The
            // set keeps one entry per equal profile, so a profile shared by 20 signals is written
            // once.
            var allProfiles = new HashSet<Profile>();
            foreach (ArchiverSignal signal in Signals)
                allProfiles.Add(signal.Profile);

            if (textChannels != null)
            {
                foreach (ArchiverTextChannel texts in textChannels)
                    allProfiles.Add(texts.Profile);
            }

            ArchiverConfiguration.SaveProfiles(xmlOut, allProfiles.ToList());
        }

        protected override void LoadExtraInfoForCompress(ArchiverConfiguration archConfig, XmlNode rootNode, int version)
        {
            base.LoadExtraInfoForCompress(archConfig, rootNode, version);

            bool errorOccurred;
            archConfig.Profiles = ArchiverConfiguration.LoadProfiles(rootNode, out errorOccurred);
            if (!errorOccurred)
                archConfig.IsVersionCompatible = errorOccurred;
        }

        public override void ConvertTechnostrings(IoConfiguration.ConvertTechnostringFunc convert)
        {
            //convert table texts
            if (textChannels != null)
            {
                // Runs only while LoadFromXml's text channels are still held; the list is cleared
                // just below, after which SaveExtraInfoForCompress no longer adds their profiles.
                ArchiverLevelConfiguration.ConvertTextChannels(convert, textChannels, Signals);
                textChannels = null; //to not convert twice
            }
        }

        /// <summary>
        /// Checks the base fields first, then the DB time fields, then the signals pairwise in list
        /// order. Only signal ids and profile names are compared, so the same signals in another
        /// order count as different.
        /// </summary>
        public override bool IsSame(DBLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;

            if (!(level is DBTimeLevelConfiguration db))
                return false;

            if (TableName != db.TableName)
                return false;
            if (Timebase != db.Timebase)
                return false;
            if (BatchSize != db.BatchSize)
                return false;

            if (!Recording.IsSame(db.Recording))
                return false;

            if (Signals.Count != db.Signals.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
            {
                ArchiverSignal s1 = Signals[i];
                ArchiverSignal s2 = db.Signals[i];
                if (s1.SignalId != s2.SignalId)
                    return false;
                if (s1.Profile.Name != s2.Profile.Name)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the full profile settings regardless of signal order: both profile lists are
        /// sorted by name, then checked pair by pair with Profile.IsSame. A level of another type
        /// never matches.
        /// </summary>
        public override bool AreProfilesTheSame(DBLevelConfiguration level)
        {
            if (!(level is DBTimeLevelConfiguration db))
                return false;

            List<Profile> ourProfiles   = GetUsedProfiles();
            List<Profile> theirProfiles = db.GetUsedProfiles();
            if (ourProfiles.Count != theirProfiles.Count)
                return false;
            ourProfiles.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
            theirProfiles.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
            for (int i = 0; i < ourProfiles.Count; ++i)
            {
                if (!ourProfiles[i].IsSame(theirProfiles[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a new list built from a set, so each profile appears once however many signals
        /// share it; only Signals is scanned, not text channels.
        /// </summary>
        protected List<Profile> GetUsedProfiles()
        {
            var profileSet = new HashSet<Profile>();
            ArchiverConfiguration.AddUsedProfiles(profileSet, Signals);
            return profileSet.ToList();
        }

        /// <summary>
        /// Builds a display string in the form DbName\TableName at DbAddress (type). HDB gets a
        /// fixed display name; every other type shows its enum name.
        /// </summary>
        public override string GetStoreAddress()
        {
            string sDbType;
            switch (DbType)
            {
                case DBType.HDB:
                    sDbType = "SAP HANA";
                    break;
                default:
                    sDbType = DbType.ToString();
                    break;

            }
            return $"{DbName}\\{TableName} at {DbAddress} ({sDbType})";
        }

        /// <summary>
        /// An inactive level contributes nothing to the statistics.
        /// </summary>
        public override void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!Active)
                return;

            DBTimeProfile currentProfile = null;
            foreach (ArchiverSignal signal in Signals)
            {
                // Consecutive signals sharing one profile set its timebase only once; profiles
                // that are not DBTimeProfile are left unchanged.
                if (signal.Profile != currentProfile)
                {
                    // The profile timebase is an int of ticks. One second gives 10000000, while a
                    // level timebase above int.MaxValue ticks (about 214.7 s) is clamped to
                    // int.MaxValue.
                    currentProfile = signal.Profile as DBTimeProfile;
                    if (currentProfile != null)
                        currentProfile.Timebase = (int)Math.Min(int.MaxValue, Timebase.Ticks);
                }
            }
            // Runs after the loop, so the statistics read profiles that already carry the level
            // timebase.
            stats.UpdateProcessingStats(ioconfig, Signals);
        }
    }
}
