/*
 * Holds one archiver level's settings and moves them to and from XML. The constructor sets the
 * defaults, and LoadFromXml then overwrites only what the level element contains, so a level must
 * be built before it is loaded. SaveToXml and LoadFromXml use the same element names for the
 * fields they handle directly, and the start and stop triggers share SaveTrigger and LoadTrigger
 * inside their own "StartTrigger" and "StopTrigger" elements. IsSame walks the same settings field
 * by field to tell whether two levels differ. The static helpers at the end read and write
 * "Signals" elements and turn the text channels of older files into signals.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// A file archiver level: the signals it records with their profiles, when a recording starts
    /// and stops, and where its files go. The measuring locations of the QDR level derive from it.
    /// Saved as an "ArchiverLevelConfiguration" element; LoadFromXml gets that element.
    /// </summary>
    [Serializable]
    public class ArchiverLevelConfiguration : IArchiverLevelConfiguration
    {
        /// <summary>
        /// Fixed at construction and read through Index; it also numbers the file configuration the
        /// constructor creates.
        /// </summary>
        protected int index;
        protected string name;
        protected bool active;
        protected bool locked;
        protected bool tempDisabled;

        /// <summary>The recorded signals.</summary>
        public List<ArchiverSignal> Signals;
        public ArchiverFileConfiguration FileConfig;

        /// <summary>
        /// Both triggers are written and read by SaveTrigger and LoadTrigger, each inside its own
        /// wrapper element, so their trigger fields share element names.
        /// </summary>
        public TriggerConfiguration StartTrigger;
        public TriggerConfiguration StopTrigger;
        public bool UnconditionalStart;
        public bool UnconditionalStop;
        /// <summary>
        /// PreTriggerTime is saved in the "StartTrigger" element, and PostTriggerTime and
        /// MaxRecordTime in "StopTrigger", so each is loaded only when its wrapper element exists.
        /// </summary>
        public TimeSpan PreTriggerTime;
        public TimeSpan PostTriggerTime;
        public TimeSpan MaxRecordTime;
        public TimeSpan StartTriggerDeadTime;
        /// <summary>
        /// Saved as "ReOccurenceHandling"; the constructor sets Ignore.
        /// </summary>
        public TriggerHandlingMode StartTriggerHandlingMode;
        public bool TriggerAtStart;
        /// <summary>While this signal is set, recording pauses; Unassigned for none.</summary>
        public SignalId PauseSignal;
        /// <summary>
        /// Enabling this raises the saved version compatibility number to 7.3.1, see
        /// GetVersionCompatibilityNumber.
        /// </summary>
        public bool ParallelProcessing;
        /// <summary>
        /// Backing field of ExtensionLimit; the constructor and SaveToXml use it directly, while
        /// loading goes through the property so that the cap of 10 applies.
        /// </summary>
        int extensionLimit;
        /// <summary>Keeps the pre-trigger data in memory instead of in a file.</summary>
        public bool PreTriggerInMemory;
        /// <summary>How many files of overlapping recordings may be open at once.</summary>
        public int MaxOverlappedFiles;
        /// <summary>The profile of signals added without one; null for none.</summary>
        public Profile DefaultProfile;
        /// <summary>Writes the text signals' values at the start of each file.</summary>
        public bool StoreTextValueAtStart;
        /// <summary>The video channels recorded with the level.</summary>
        public List<VideoTriggerChannelConfiguration> VideoChannels;
        /// <summary>The image servers whose cameras the level triggers.</summary>
        public ImageTriggerServersConfiguration ImageTriggerConfiguration;
        /// <summary>Seconds between forced writes of the open files; the sign is the on/off state (negative: off, the interval kept).</summary>
        public int FlushInterval;
        public bool AsyncFileAccess;
        /// <summary>The password the level's files are protected with; empty for none.</summary>
        public string Password;

        /// <summary>
        /// Created once by the constructor and never replaced, so loading fills the existing
        /// object; enabling it raises the saved compatibility number to 7.1.0.
        /// </summary>
        public ArchiverStopPreventionConfig StopPrevention { get; private set; }
        public bool IsVersionCompatible { get; set; }

        /// <summary>A level as loading creates it, before LoadFromXml fills it.</summary>
        public ArchiverLevelConfiguration(int index)
        {
            this.index = index;
            // The default name is built from the index: index 2 gives "Level2".
            name = "Level" + index;
            active = true;
            Signals = new List<ArchiverSignal>();
            FileConfig = new ArchiverFileConfiguration(index);
            StartTrigger = new TriggerConfiguration();
            StopTrigger = new TriggerConfiguration();
            // Only the stop trigger's type is changed here; the start trigger keeps
            // TriggerConfiguration's own default.
            StopTrigger.Type = TriggerType.FallingEdge;
            // Both start and stop are unconditional by default, which is what the file name and
            // info field settings below assume.
            UnconditionalStart = true;
            UnconditionalStop = true;
            // as the Files and Info fields pages keep them for a level starting unconditionally: taken at close, reused
            FileConfig.TechnoFileNameAtStart = false;
            FileConfig.ReuseTechnoFileName = true;
            FileConfig.InfoFieldsAtStart = false;
            FileConfig.ReuseInfoFields = true;
            // The remaining defaults are what a level has when its XML lacks the matching element:
            // 10 minutes of record time, 3 extensions, no pause signal, 2 overlapped files.
            MaxRecordTime = TimeSpan.FromMinutes(10);
            StartTriggerHandlingMode = TriggerHandlingMode.Ignore;
            extensionLimit = 3;
            PauseSignal = SignalId.Unassigned;
            StopPrevention = new ArchiverStopPreventionConfig();
            IsVersionCompatible = true;
            MaxOverlappedFiles = 2;
            // Negative keeps flushing off with a 10 second interval remembered, as the
            // FlushInterval field describes.
            FlushInterval = -10;
            // An empty password means SaveToXml writes no "Password" element.
            Password = "";
            VideoChannels = new List<VideoTriggerChannelConfiguration>();
            ImageTriggerConfiguration = new ImageTriggerServersConfiguration();
        }

        /// <summary>A new level of a setup; ioConfig may be null (no I/O configuration known yet).</summary>
        public ArchiverLevelConfiguration(int index, CIoConfig ioConfig, ArchiverConfiguration config) : this(index)
        {
        }

        public int Index { get { return index; } }
        public string Name { get { return name; } set { name = value; } }
        public bool Active { get { return active; } set { active = value; } }
        public bool Locked { get { return locked; } set { locked = value; } }
        /// <summary>Temporarily disabled; never saved.</summary>
        public virtual bool TempDisabled { get { return tempDisabled; } set { tempDisabled = value; } }
        public virtual DataStoreType StoreType { get { return DataStoreType.Normal; } }
        public int SignalCount { get { return Signals.Count; } }

        /// <summary>How often a running recording is extended by a new start trigger; at most 10.</summary>
        public int ExtensionLimit
        {
            get { return extensionLimit; }
            // Only the upper bound is enforced: 15 becomes 10, while 0 or a negative value passes
            // through unchanged.
            set { extensionLimit = Math.Min(value, 10); }
        }

        protected void AddVersionCompatibility(XmlWriter xmlOut)
        {
            // Writes the save-time number, i.e. the one derived from the current settings, not the
            // fixed loading number.
            xmlOut.WriteAttributeString("VersionCompat", GetVersionCompatibilityNumber(false).ToString());
        }

        /// <summary>Loading: the highest number this build reads; saving: the lowest reader the settings need.</summary>
        public virtual int GetVersionCompatibilityNumber(bool bLoading)
        {
            // When loading, the answer does not depend on the settings: it is the fixed number
            // 7.3.1.
            if (bLoading)
                return VersionCompatibility.CreateNumber(7, 3, 1);
            // Starts from 7.0.1 and is updated with 7.1.0 when stop prevention is enabled, then
            // with 7.3.1 when parallel processing is on.
            int number = VersionCompatibility.CreateNumber(7, 0, 1);
            if (StopPrevention.Enabled)
                number = VersionCompatibility.UpdateNumber(number, 7, 1, 0);
            if (ParallelProcessing)
                number = VersionCompatibility.UpdateNumber(number, 7, 3, 1);
            return number;
        }

        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
        {
            xmlOut.WriteStartElement("ArchiverLevelConfiguration");
            // The attribute must come before any child element, because XmlWriter accepts
            // attributes only directly after the start tag.
            if (bAddVersionCompat)
                AddVersionCompatibility(xmlOut);
            xmlOut.AddElement("Name", name);
            xmlOut.AddElement("Active", active);
            xmlOut.AddElement("Locked", locked);

            xmlOut.WriteStartElement("StartTrigger");
            xmlOut.AddElement("Unconditional", UnconditionalStart);
            xmlOut.AddElement("PreTriggerTime", PreTriggerTime);
            xmlOut.AddElement("TriggerAtStart", TriggerAtStart);
            SaveTrigger(xmlOut, StartTrigger);
            xmlOut.AddElementEnum("ReOccurenceHandling", StartTriggerHandlingMode);
            xmlOut.AddElement("ExtensionLimit", extensionLimit);
            xmlOut.AddElement("StartTriggerDeadTime", StartTriggerDeadTime);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("StopTrigger");
            xmlOut.AddElement("Unconditional", UnconditionalStop);
            xmlOut.AddElement("MaximumRecordTime", MaxRecordTime);
            xmlOut.AddElement("PostTriggerTime", PostTriggerTime);
            SaveTrigger(xmlOut, StopTrigger);
            xmlOut.WriteEndElement();

            xmlOut.AddElement("PauseSignal", PauseSignal);
            xmlOut.AddElement("ParallelProcessing", ParallelProcessing);
            xmlOut.AddElement("PreTriggerInMemory", PreTriggerInMemory);
            xmlOut.AddElement("MaxOverlappedFiles", MaxOverlappedFiles);
            // A null profile is saved as an empty name, which LoadFromXml turns back into null.
            xmlOut.AddElement("DefaultProfile", DefaultProfile?.Name ?? "");
            xmlOut.AddElement("StoreTextValueAtStart", StoreTextValueAtStart);
            xmlOut.AddElement("FlushInterval", FlushInterval);
            xmlOut.AddElement("AsyncFileAccess", AsyncFileAccess);
            // Stored encrypted and only when set; LoadFromXml decrypts it again.
            if (!string.IsNullOrEmpty(Password))
                xmlOut.AddElement("Password", Crypt.Encrypt(Password));
            // Always written, even when empty, so a saved level always has a "VideoChannels"
            // element, and loading it clears the list before the children are read.
            xmlOut.WriteStartElement("VideoChannels");
            foreach (VideoTriggerChannelConfiguration video in VideoChannels)
                video.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            // bFull is passed on only to the image trigger and file configurations; the signals
            // come last, after all the settings.
            ImageTriggerConfiguration.SaveToXml(xmlOut, bFull);
            StopPrevention.SaveToXml(xmlOut);
            FileConfig.SaveToXml(xmlOut, "FileConfiguration", bFull);
            SaveSignalsToXml(xmlOut, Signals);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Writes into whatever element the caller has opened; the caller opens and closes
        /// "StartTrigger" or "StopTrigger" around it. The pool signals are written as repeated
        /// "Signal" elements, followed by the external triggers.
        /// </summary>
        static void SaveTrigger(XmlWriter xmlOut, TriggerConfiguration trigger)
        {
            xmlOut.AddElement("TriggerSignal", trigger.TriggerSignal);
            xmlOut.AddElementEnum("TriggerType", trigger.Type);
            xmlOut.AddElement("TriggerLevel", trigger.Level);
            xmlOut.AddElement("TriggerOnFile", trigger.TriggerOnFile);
            xmlOut.AddElement("UsePeriodic", trigger.UsePeriodicTrigger);
            xmlOut.AddElement("PeriodicPeriod", trigger.PeriodicTrigger.PeriodMinutes);
            xmlOut.AddElement("PeriodicStartHours", trigger.PeriodicTrigger.StartHours);
            xmlOut.AddElement("PeriodicStartMinutes", trigger.PeriodicTrigger.StartMinutes);
            xmlOut.AddElement("UseTechno", trigger.UseTechno);
            xmlOut.AddElement("TechnoId", trigger.TechnoId);
            xmlOut.WriteStartElement("TriggerPool");
            xmlOut.AddElement("Use", trigger.UseTriggerPool);
            xmlOut.AddElement("LevelTrigger", trigger.TriggerPool.LevelTrigger);
            foreach (SignalId id in trigger.TriggerPool.Signals)
                xmlOut.AddElement("Signal", id);
            foreach (ExternalTrigger external in trigger.TriggerPool.ExternalTriggers)
                external.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        static void LoadTrigger(XmlNode node, TriggerConfiguration trigger)
        {
            // Each element that is missing keeps the trigger's current value, which is the
            // constructor default on a freshly built level.
            trigger.TriggerSignal = node.LoadElementSignalId("TriggerSignal", trigger.TriggerSignal);
            trigger.Type = node.LoadElementEnum("TriggerType", trigger.Type);
            trigger.Level = node.LoadElementDouble("TriggerLevel", trigger.Level);
            trigger.TriggerOnFile = node.LoadElementBool("TriggerOnFile", trigger.TriggerOnFile);
            trigger.UsePeriodicTrigger = node.LoadElementBool("UsePeriodic", trigger.UsePeriodicTrigger);
            trigger.PeriodicTrigger.PeriodMinutes = node.LoadElementInt("PeriodicPeriod", trigger.PeriodicTrigger.PeriodMinutes);
            trigger.PeriodicTrigger.StartHours = node.LoadElementInt("PeriodicStartHours", trigger.PeriodicTrigger.StartHours);
            trigger.PeriodicTrigger.StartMinutes = node.LoadElementInt("PeriodicStartMinutes", trigger.PeriodicTrigger.StartMinutes);
            trigger.UseTechno = node.LoadElementBool("UseTechno", trigger.UseTechno);
            trigger.TechnoId = node.LoadElementSignalId("TechnoId", trigger.TechnoId);
            XmlNode pool = node["TriggerPool"];
            // Without a "TriggerPool" element the pool is left exactly as it was, lists included.
            if (pool == null)
                return;
            trigger.UseTriggerPool = pool.LoadElementBool("Use", trigger.UseTriggerPool);
            trigger.TriggerPool.LevelTrigger = pool.LoadElementBool("LevelTrigger", trigger.TriggerPool.LevelTrigger);
            // The lists are rebuilt from the file rather than appended to; the "Use" and
            // "LevelTrigger" children fall through the name checks in the loop and are not added.
            trigger.TriggerPool.Signals.Clear();
            trigger.TriggerPool.ExternalTriggers.Clear();
            foreach (XmlNode child in pool.ChildNodes)
            {
                if (child.Name == "Signal")
                    trigger.TriggerPool.Signals.Add(SignalId.Parse(child.InnerText));
                else if (child.Name == "ExternalTrigger")
                    trigger.TriggerPool.ExternalTriggers.Add(ExternalTrigger.LoadFromXml(child));
            }
        }

        /// <summary>Missing elements keep the current values.</summary>
        public virtual void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version, bool bCheckVersionCompatibility)
        {
            // A missing level element is an error rather than a level left at its defaults.
            if (levelNode == null)
                throw new InvalidArchiverConfigurationException("ArchiverLevelConfiguration", "");
            name = levelNode.LoadElementString("Name", name);
            active = levelNode.LoadElementBool("Active", active);
            locked = levelNode.LoadElementBool("Locked", locked);

            XmlNode start = levelNode["StartTrigger"];
            if (start != null)
            {
                UnconditionalStart = start.LoadElementBool("Unconditional", UnconditionalStart);
                PreTriggerTime = start.LoadElementTimeSpan("PreTriggerTime", PreTriggerTime);
                TriggerAtStart = start.LoadElementBool("TriggerAtStart", TriggerAtStart);
                LoadTrigger(start, StartTrigger);
                StartTriggerHandlingMode = start.LoadElementEnum("ReOccurenceHandling", StartTriggerHandlingMode);
                // Goes through the property, so a saved value of 12 is loaded as 10.
                ExtensionLimit = start.LoadElementInt("ExtensionLimit", extensionLimit);
                StartTriggerDeadTime = start.LoadElementTimeSpan("StartTriggerDeadTime", StartTriggerDeadTime);
            }
            XmlNode stop = levelNode["StopTrigger"];
            if (stop != null)
            {
                UnconditionalStop = stop.LoadElementBool("Unconditional", UnconditionalStop);
                MaxRecordTime = stop.LoadElementTimeSpan("MaximumRecordTime", MaxRecordTime);
                PostTriggerTime = stop.LoadElementTimeSpan("PostTriggerTime", PostTriggerTime);
                LoadTrigger(stop, StopTrigger);
            }
            PauseSignal = levelNode.LoadElementSignalId("PauseSignal", PauseSignal);
            ParallelProcessing = levelNode.LoadElementBool("ParallelProcessing", ParallelProcessing);
            PreTriggerInMemory = levelNode.LoadElementBool("PreTriggerInMemory", PreTriggerInMemory);
            MaxOverlappedFiles = levelNode.LoadElementInt("MaxOverlappedFiles", MaxOverlappedFiles);
            // The default here is empty, not the current profile, so a file without
            // "DefaultProfile" leaves the level with no default profile.
            string defaultProfile = levelNode.LoadElementString("DefaultProfile", "");
            DefaultProfile = defaultProfile == "" ? null : archConfig.GetProfile(defaultProfile);
            StoreTextValueAtStart = levelNode.LoadElementBool("StoreTextValueAtStart", StoreTextValueAtStart);
            FlushInterval = levelNode.LoadElementInt("FlushInterval", FlushInterval);
            AsyncFileAccess = levelNode.LoadElementBool("AsyncFileAccess", AsyncFileAccess);
            // Also read with an empty default: a file without "Password" clears any password set
            // before loading.
            string password = levelNode.LoadElementString("Password", "");
            Password = password == "" ? "" : Crypt.Decrypt(password);
            // The list is replaced only when the element exists; otherwise the current channels
            // stay.
            if (levelNode["VideoChannels"] != null)
            {
                VideoChannels.Clear();
                foreach (XmlNode node in levelNode["VideoChannels"].ChildNodes)
                {
                    VideoTriggerChannelConfiguration video = new VideoTriggerChannelConfiguration();
                    video.LoadFromXml(node, version);
                    VideoChannels.Add(video);
                }
                // Sorting puts the channels in a fixed order whatever order the file gives, which
                // matters because IsSame compares the channels by position.
                VideoChannels.Sort();
            }
            if (levelNode["ImageTriggers"] != null)
                ImageTriggerConfiguration.LoadFromXml(levelNode["ImageTriggers"], version);
            // Given the whole level element, unlike the file configuration, which is handed only
            // its own child element.
            StopPrevention.LoadFromXml(levelNode);
            if (levelNode["FileConfiguration"] != null)
                FileConfig.LoadFromXml(levelNode["FileConfiguration"], version);
            // The loaded signals are added to the list, which the constructor leaves empty, so
            // loading twice into one level would add them again.
            LoadSignalsFromXml(levelNode, Signals, archConfig);
        }

        public virtual void ConvertTechnostrings(ConvertTechnostringFunc convert)
        {
            FileConfig.ConvertTechnostrings(convert);
        }

        /// <summary>Compares the saved settings; TempDisabled and IsVersionCompatible are not compared.</summary>
        public virtual bool IsSame(ArchiverLevelConfiguration level)
        {
            if (level == null)
                return false;
            if (name != level.name || active != level.active || locked != level.locked)
                return false;
            // VideoChannels.Count is compared here first, which keeps the index loop below within
            // the bounds of both lists.
            if (UnconditionalStart != level.UnconditionalStart || UnconditionalStop != level.UnconditionalStop
                || PreTriggerTime != level.PreTriggerTime || PostTriggerTime != level.PostTriggerTime
                || MaxRecordTime != level.MaxRecordTime || StartTriggerDeadTime != level.StartTriggerDeadTime
                || StartTriggerHandlingMode != level.StartTriggerHandlingMode || TriggerAtStart != level.TriggerAtStart
                || ExtensionLimit != level.ExtensionLimit || PauseSignal != level.PauseSignal
                || ParallelProcessing != level.ParallelProcessing || PreTriggerInMemory != level.PreTriggerInMemory
                || MaxOverlappedFiles != level.MaxOverlappedFiles || DefaultProfile?.Name != level.DefaultProfile?.Name
                || StoreTextValueAtStart != level.StoreTextValueAtStart || VideoChannels.Count != level.VideoChannels.Count
                || FlushInterval != level.FlushInterval || AsyncFileAccess != level.AsyncFileAccess || Password != level.Password
                || !ImageTriggerConfiguration.IsSame(level.ImageTriggerConfiguration))
                return false;
            for (int i = 0; i < VideoChannels.Count; i++)
                if (!VideoChannels[i].IsSame(level.VideoChannels[i]))
                    return false;
            if (!StartTrigger.IsSame(level.StartTrigger) || !StopTrigger.IsSame(level.StopTrigger))
                return false;
            if (!StopPrevention.IsSame(level.StopPrevention) || !FileConfig.IsSame(level.FileConfig))
                return false;
            // Signals are compared in order, by id and profile name, so the same signals in a
            // different order count as a difference.
            if (Signals.Count != level.Signals.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
            {
                if (Signals[i].SignalId != level.Signals[i].SignalId)
                    return false;
                if (Signals[i].Profile?.Name != level.Signals[i].Profile?.Name)
                    return false;
            }
            return true;
        }

        public virtual void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            // An inactive level adds nothing to the processing statistics.
            if (!Active)
                return;
            stats.UpdateProcessingStats(ioconfig, Signals);
        }

        public override string ToString()
        {
            return name;
        }

        #region signal lists shared by all levels and stores
        /// <summary>Writes the signals as a "Signals" element.</summary>
        public static void SaveSignalsToXml(XmlWriter xmlOut, List<ArchiverSignal> signals)
        {
            xmlOut.WriteStartElement("Signals");
            // The Count attribute is for readers of the file only; LoadSignalsFromXml ignores it
            // and reads every child named "Signal".
            xmlOut.WriteAttributeString("Count", signals.Count.ToString());
            foreach (ArchiverSignal signal in signals)
                signal.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>Adds the signals of the "Signals" element of levelNode to signals.</summary>
        public static void LoadSignalsFromXml(XmlNode levelNode, List<ArchiverSignal> signals, ArchiverConfiguration archConfig)
        {
            XmlNode signalsNode = levelNode["Signals"];
            if (signalsNode == null)
                return;
            // Children with any other name are skipped.
            foreach (XmlNode node in signalsNode.ChildNodes)
                if (node.Name == "Signal")
                    signals.Add(ArchiverSignal.LoadFromXml(node, archConfig));
        }

        /// <summary>
        /// Reads the text channels of older files ("TextChannels", each named by its technostring).
        /// textChannels stays as it is when the file has none.
        /// </summary>
        public static void LoadTextSignalsFromXml(XmlNode levelNode, ref List<ArchiverTextChannel> textChannels, ArchiverConfiguration archConfig)
        {
            XmlNode textNode = levelNode["TextChannels"];
            if (textNode == null)
                return;
            // The list is created only when the file has text channels, so a null list stays null
            // for newer files.
            if (textChannels == null)
                textChannels = new List<ArchiverTextChannel>();
            foreach (XmlNode node in textNode.ChildNodes)
            {
                // A profile that cannot be found by name falls back to the "As is" profile, just
                // as ArchiverSignal.LoadFromXml does.
                Profile profile = archConfig.GetProfile(XmlHelper.LoadAttributeString(node, "Profile", "")) ?? archConfig.GetProfile("As is");
                textChannels.Add(new ArchiverTextChannel(node.InnerText, profile));
            }
        }

        /// <summary>Turns the technostring names into signal ids and adds them to signals; names not found are dropped.</summary>
        public static void ConvertTextChannels(ConvertTechnostringFunc convert, List<ArchiverTextChannel> textChannels, List<ArchiverSignal> signals)
        {
            // The names are passed in channel order, so each returned id is matched to its channel
            // by position.
            List<string> names = new List<string>(textChannels.Count);
            foreach (ArchiverTextChannel channel in textChannels)
                names.Add(channel.Technostring);
            List<SignalId> ids = convert(names, false);
            // Bounded by both counts, so a shorter result drops the remaining channels. For
            // example, channels A, B and C converted to id1, Unassigned and id3 add two signals,
            // with the profiles of A and C.
            for (int i = 0; i < ids.Count && i < textChannels.Count; i++)
            {
                if (ids[i] != SignalId.Unassigned)
                    signals.Add(new ArchiverSignal(ids[i], textChannels[i].Profile));
            }
        }
        #endregion
    }
}
