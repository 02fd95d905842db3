using qualelia.Utility;
using System;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.GraphMan.Data;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    public enum LiveDataMode
    {
        /// <summary>
        /// Live mode only shows what has been acquired (otherise empty area)
        /// </summary>
        AcquiredOnly,
        /// <summary>
        /// Live mode always shows the full length of the data file.
        /// </summary>
        Full,
    }

    /// <summary>
    /// Specifies  clear graph mode
    /// </summary>
    public enum ClearGraphMode
    {
        /// <summary>
        /// Do not clear graph.
        /// </summary>
        Never,
        /// <summary>
        /// Signal is not used (only file not found dos not work then any more)
        /// </summary>
        IfFileNotFound,
        /// <summary>
        /// Clear graph via signal
        /// </summary>
        OnSignal,
    }

    /// <summary>
    /// Specifies mirror mode for drag & drop.
    /// </summary>
    public enum SignalMirrorMode
    {
        /// <summary>
        /// Never use mirror
        /// </summary>
        Never = 0,
        /// <summary>
        /// Use signal for mirror
        /// </summary>
        OnSignal = 2,
        /// <summary>
        /// Always use mirror
        /// </summary>
        Always = 1,
    }

    /// <summary>
    /// Specifies the file source mode of offline graph
    /// </summary>
    [Serializable]
    public enum FileSourceMode
    {
        /// <summary>
        /// Only monitors one single file (no file dialog)
        /// </summary>
        MonitorFile,
        /// <summary>
        /// Always monitors only the newest file in a directory
        /// </summary>
        MonitorDirectory,
        /// <summary>
        /// Same as MonitorFile but a file (dialog) is used to open
        /// </summary>
        OpenFile,
        /// <summary>
        /// The file is determined by a technostring
        /// </summary>
        Technostring
    }

    /// <summary>
    /// Configuration for offline manager
    /// </summary>
    [Serializable]
    class OfflineGraphConfig
    {
        #region Properties

        public bool UpdateOnTrigger
        {
            get
            {
                // The trigger is active whenever the ID differs from Util.InvalidId, so setting
                // the ID is the only switch for it.
                return TriggerChannelID != Util.InvalidId;
            }
        }

        /// <summary>
        /// The mode is derived from MirrorChannelID alone: the two sentinel IDs select Always or
        /// Never, and any other value, including Util.InvalidId, counts as OnSignal.
        /// </summary>
        public SignalMirrorMode MirrorMode
        {
            get
            {
                if (MirrorChannelID == MirrorAlwaysID)
                    return SignalMirrorMode.Always;
                if (MirrorChannelID == MirrorNeverID)
                    return SignalMirrorMode.Never;
                return SignalMirrorMode.OnSignal;
            }
        }


        /// <summary>
        /// Same scheme as MirrorMode: two sentinel IDs map to IfFileNotFound and Never, and any
        /// other ID means OnSignal.
        /// </summary>
        public ClearGraphMode ClearGraphMode
        {
            get
            {
                if (ClearGraphChannelID == ClearGraphIfFileNotFoundID)
                    return ClearGraphMode.IfFileNotFound;
                if (ClearGraphChannelID == ClearGraphNeverID)
                    return ClearGraphMode.Never;
                return ClearGraphMode.OnSignal;
            }
        }

        #endregion
        #region Fields

        /// <summary>
        /// Where to get the files from.
        /// </summary>
        public FileSourceMode FileSourceMode;

        /// <summary>
        /// the file to monitor, needs file path as complete string (c.f. FileSourceMode)
        /// </summary>
        public string FileToMonitor;

        /// <summary>
        /// the directory to monitor, needs directory path (c.f. FileSourceMode)
        /// </summary>
        public string DirectoryToMonitor;

        /// <summary>
        /// should subdirs also be monitored (c.f. FileSourceMode)
        /// </summary>
        public bool MonitorSubDirs;

        /// <summary>
        /// the file extension to monitor, needs file extension without # (c.f. FileSourceMode)
        /// </summary>
        public string FileExtension;

        /// <summary>
        /// the password to open the .dat file. Can be empty.
        /// </summary>
        public string FilePassword;

        /// <summary>
        /// setting of a text file. only relevant for not .dat files.
        /// </summary>
        public TextFileSettings TextFileSettings;

        /// <summary>
        /// id of technostring, needs technostring, no fixed id can be used (c.f. FileSourceMode)
        /// </summary>
        public string TechnostringID;

        /// <summary>
        /// the pattern for the technostring.
        /// If empty only the file of technostring will be loaded. Can contain wildcards.
        /// </summary>
        public string Pattern;

        /// <summary>
        /// The timespan to check for new files. Needs to be interesting
        /// for file sources MonitorDirectory and Technostring.
        /// </summary>
        public TimeSpan FileUpdateTime;

        /// <summary>
        /// Signal Type. (length based, ...)
        /// </summary>
        public SignalType SignalType;

        /// <summary>
        /// For length based signaltype this one is the lengthsignal.
        /// </summary>
        public string LengthChannelID;

        const string RegistrySection = "DataSource";

        /// <summary>
        /// Trigger channel ID, if InvalidID then no trigger is used. Can be fixed or not.
        /// </summary>
        public string TriggerChannelID;

        /// <summary>
        /// MirrorNeverID and ClearGraphNeverID are both "~never~". A real channel ID equal to a
        /// sentinel would be read as that mode.
        /// </summary>
        public const string MirrorAlwaysID = "~always~";
        public const string MirrorNeverID = "~never~";
        /// <summary>
        /// Mirror channel ID, if Invalid then no mirror is used. Can be fixed or not, support always and always id
        /// </summary>
        public string MirrorChannelID;
    
        /// <summary>
        /// Should a file error be shown in the view (messagebox)?
        /// </summary>
        public bool ShowFileLoadError;

        /// <summary>
        /// The channel id which drives the cursor in live mode, use InvalidID for none. Can be fixed or not.
        /// </summary>
        public string LivePositionID;

        /// <summary>
        /// Is the live position channel relative or not..
        /// </summary>
        public bool LivePositionIsRelative;

        /// <summary>
        /// LiveDataMode.
        /// </summary>
        public LiveDataMode LiveDataMode;

        /// <summary>
        /// If length based, "length" is used instead of ranges.
        /// </summary>
        public bool LengthBased;

        /// <summary>
        /// Path to a file whose signals determine available signals in offline mode
        /// </summary>
        public string SampleFilePath;

        public InfoBarConfig InfoBarConfig;

        public const string ClearGraphNeverID = "~never~";
        public const string ClearGraphIfFileNotFoundID = "~iffilenotfound~";
        /// <summary>
        /// The channel id to clear the graph, efines ClearGraphMode.
        /// Can be fixed or not.
        /// </summary>
        public string ClearGraphChannelID;

        /// <summary>
        /// In offline mode when the time signal is converted into a length signal (TimeToLength).
        /// </summary>
        public double GeneratedLengthSignalPrecision = 0.01; // in meter
        #endregion

        /// <summary>
        /// Constructor, inits default values
        /// and loads the settings from registry
        /// </summary>
        public OfflineGraphConfig()
        {
            FileSourceMode = FileSourceMode.MonitorDirectory;
            FileToMonitor = string.Empty;
            // Defaults set here are used when the registry and XML hold no value, because the
            // loaders pass the current field as the fallback.
            DirectoryToMonitor = @"c:\dat";
            MonitorSubDirs = false;
            FileExtension = "dat";
            FilePassword = string.Empty;
            TextFileSettings = new TextFileSettings();
            TechnostringID = Util.InvalidId;
            FileUpdateTime = TimeSpan.FromSeconds(1);
            TriggerChannelID = Util.InvalidId;
            MirrorChannelID = MirrorNeverID;
            ShowFileLoadError = false;
            ClearGraphChannelID = ClearGraphNeverID;
            LengthBased = false;
            LivePositionID = Util.InvalidId;
            LivePositionIsRelative = false;
            LiveDataMode = LiveDataMode.Full;
            LengthChannelID = Util.InvalidId;
            SampleFilePath = string.Empty;
            InfoBarConfig = new InfoBarConfig();

            // Must run after the defaults above, which serve as the fallback for every registry
            // key.
            LoadFromRegistry();
        }

        /// <summary>
        /// Save this shit to XML
        /// </summary>
        /// <param name="xmlOut">XML writer</param>
        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("OfflineGraphConfig");

            XmlHelper.AddElement(xmlOut, "FileExtension", FileExtension);
            // The password is encrypted with Crypt before being written; LoadFromXml decrypts it,
            // so both sides must use the same scheme.
            XmlHelper.AddElement(xmlOut, "FilePassword", Crypt.Encrypt(FilePassword));
            XmlHelper.AddElement(xmlOut, "FileSourceMode", (int)FileSourceMode);
            XmlHelper.AddElement(xmlOut, "FileToMonitor", FileToMonitor);
            XmlHelper.AddElement(xmlOut, "DirectoryToMonitor", DirectoryToMonitor);
            XmlHelper.AddElement(xmlOut, "MonitorSubDirs", MonitorSubDirs);
            // The ID is written even when the feature is unused, but its Invalid attribute is then
            // "1".
            SaveChannel(xmlOut, "TechnostringID", TechnostringID, FileSourceMode == FileSourceMode.Technostring);
            XmlHelper.AddElement(xmlOut, "Pattern", Pattern);
            XmlHelper.AddElement(xmlOut, "FileUpdateTime", FileUpdateTime.Ticks);
            TextFileSettings.SaveToXml(xmlOut);
            SaveChannel(xmlOut, "TriggerChannelID", TriggerChannelID, UpdateOnTrigger);
            SaveChannel(xmlOut, "MirrorChannelID", MirrorChannelID, MirrorMode == SignalMirrorMode.OnSignal);
            XmlHelper.AddElement(xmlOut,"ShowFileLoadError", ShowFileLoadError);
            // Passing true marks the channel as used, so only an ID equal to Util.InvalidId is
            // written with Invalid="1".
            SaveChannel(xmlOut, "LivePositionID", LivePositionID, true); // can only be one signal
            XmlHelper.AddElement(xmlOut, "LivePositionIsRelative", LivePositionIsRelative);
            XmlHelper.AddElement(xmlOut, "LiveDataMode", (int)LiveDataMode);
            XmlHelper.AddElement(xmlOut, "LengthBased", LengthBased);
            XmlHelper.AddElement(xmlOut, "SampleFilePath", SampleFilePath);
            InfoBarConfig.SaveToXml(xmlOut);
            // True for every mode but Never, so the sentinel ID for IfFileNotFound is also saved
            // as in use.
            bool bClearGraphSignalInUse = ((ClearGraphMode == ClearGraphMode.IfFileNotFound) ||
                (ClearGraphMode == ClearGraphMode.OnSignal));
            SaveChannel(xmlOut, "ClearGraphChannelID", ClearGraphChannelID, bClearGraphSignalInUse);
            SaveChannel(xmlOut, "LengthChannelID", LengthChannelID, (SignalType == SignalType.TimeToLengthUsingLengthSignal || SignalType == SignalType.TimeToLengthUsingSpeedSignal));
            XmlHelper.AddElement(xmlOut, "SignalType", (int)SignalType);
            XmlHelper.AddElement(xmlOut, "GeneratedLengthSignalPrecision", GeneratedLengthSignalPrecision);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Update from XML
        /// </summary>
        /// <param name="parentNode">XML node</param>
        public void LoadFromXml(XmlNode parentNode)
        {
            // A missing OfflineGraphConfig element leaves every field at its current value.
            var node = parentNode["OfflineGraphConfig"];
            if (node == null) return;
            // bExists is shared by all LoadChannel calls and never read afterwards, so the Invalid
            // flags read from XML have no effect here.
            bool bExists = false;

            FileExtension = XmlHelper.LoadElementString(node, "FileExtension", FileExtension);
            // An absent element decrypts an empty string rather than keeping the current password.
            FilePassword = Crypt.Decrypt(XmlHelper.LoadElementString(node, "FilePassword", string.Empty));
            FileSourceMode = (FileSourceMode)XmlHelper.LoadElementInt(node, "FileSourceMode", (int)FileSourceMode);
            FileToMonitor = XmlHelper.LoadElementString(node, "FileToMonitor", FileToMonitor);
            DirectoryToMonitor = XmlHelper.LoadElementString(node, "DirectoryToMonitor", DirectoryToMonitor);
            MonitorSubDirs = XmlHelper.LoadElementBool(node, "MonitorSubDirs", MonitorSubDirs);
            LoadChannel(node, "TechnostringID", ref TechnostringID, ref bExists);
            Pattern = XmlHelper.LoadElementString(node, "Pattern", Pattern);
            // When Technostring mode has no pattern, it falls back to "{0}". This check uses the
            // FileSourceMode just loaded, so it must follow that line.
            if(FileSourceMode == FileSourceMode.Technostring && string.IsNullOrEmpty(Pattern))
                Pattern = "{0}";
            // Stored in ticks in XML but in seconds in the registry; e.g. 1 s is 10,000,000 ticks.
            FileUpdateTime = TimeSpan.FromTicks(XmlHelper.LoadElementInt64(node, "FileUpdateTime", FileUpdateTime.Ticks));
            TextFileSettings.LoadFromXml(node);
            LoadChannel(node, "TriggerChannelID", ref TriggerChannelID, ref bExists);
            LoadChannel(node, "MirrorChannelID", ref MirrorChannelID, ref bExists);
            ShowFileLoadError = XmlHelper.LoadElementBool(node,"ShowFileLoadError",ShowFileLoadError);
            LoadChannel(node, "LivePositionID", ref LivePositionID, ref bExists);
            LivePositionIsRelative = XmlHelper.LoadElementBool(node, "LivePositionIsRelative", LivePositionIsRelative);
            LiveDataMode = (LiveDataMode)XmlHelper.LoadElementInt(node, "LiveDataMode", (int)LiveDataMode);
            LengthBased = XmlHelper.LoadElementBool(node, "LengthBased", LengthBased);
            SampleFilePath = XmlHelper.LoadElementString(node, "SampleFilePath", SampleFilePath);
            InfoBarConfig.LoadFromXml(node);
            LoadChannel(node, "ClearGraphChannelID", ref ClearGraphChannelID, ref bExists);
            // Files without SignalType derive it from LengthBased (true gives 1, false gives 0),
            // so LengthBased must be loaded first.
            SignalType = (SignalType)XmlHelper.LoadElementInt(node, "SignalType", LengthBased ? 1 : 0);
            LoadChannel(node, "LengthChannelID", ref LengthChannelID, ref bExists);
            GeneratedLengthSignalPrecision = XmlHelper.LoadElementDouble(node, "GeneratedLengthSignalPrecision", GeneratedLengthSignalPrecision);
        }

        /// <summary>
        /// save channel to xml writer.
        /// </summary>
        /// <param name="xmlOut">The XML writer</param>
        /// <param name="name">The node name for the channel (not for the element itself)</param>
        /// <param name="id">The id of the channel to be saved</param>
        /// <param name="bInUse">Is the param which needs the channel used?</param>
        public static void SaveChannel(XmlWriter xmlOut, string name, string id, bool bInUse)
        {
            // Writes an element named after the field, wrapping one DataSourceChannel element with
            // Id and Invalid attributes; LoadChannel reads this same shape.
            xmlOut.WriteStartElement(name);
            xmlOut.WriteStartElement("DataSourceChannel");
            xmlOut.WriteAttributeString("Id", id);
            // Invalid is "0" only if the feature is in use and the ID is real; e.g. an unused
            // trigger with a valid ID still writes "1".
            xmlOut.WriteAttributeString("Invalid", bInUse && id != Util.InvalidId ? "0" : "1");
            xmlOut.WriteEndElement(); // !name DataSourceChannel !id
            xmlOut.WriteEndElement(); // name !DataSourceChannel            
        }

        /// <summary>
        /// Load channel from XML
        /// </summary>
        /// <param name="node">The XML node</param>
        /// <param name="name">Node name for channel</param>
        /// <param name="id">returns the channel id if found</param>
        /// <param name="bInUse">returns if the channel is marked as used or not</param>
        public static void LoadChannel(XmlNode node, string name, ref string id, ref bool bInUse)
        {
            // If the named element or its child is missing, id and bInUse stay unchanged, so the
            // caller's default is kept.
            var nameNode = node[name];
            if (nameNode == null) return;

            XmlElement dataSourceChannel = nameNode["DataSourceChannel"];
            if (dataSourceChannel == null) return;
            // GetAttribute returns an empty string when Id is missing, and that empty string
            // replaces the caller's ID.
            id = dataSourceChannel.GetAttribute("Id");
            // Only the exact value "1" marks a channel as unused; a missing attribute counts as in
            // use.
            bInUse = (dataSourceChannel.GetAttribute("Invalid") != "1");
        }
        #region Registry settings
        /// <summary>
        /// Load settings from persistent registry
        /// </summary>
        public void LoadFromRegistry()
        {
            var prof = new Profiler(@"Software\qualelia\cytaRio\Preferences\OfflineGraphManager");
            TextFileSettings.LoadFromRegistry(prof);
            FileExtension = prof.ReadProfileString(RegistrySection, "FileExtension", FileExtension);
            FilePassword = Crypt.Decrypt(prof.ReadProfileString(RegistrySection, "FilePassword", string.Empty));

            FileSourceMode = (FileSourceMode)prof.ReadProfileInt(RegistrySection, "FileSourceMode", (int)FileSourceMode);
            MonitorSubDirs = prof.ReadProfileBool(RegistrySection, "MonitorSubDirs", MonitorSubDirs);
            FileUpdateTime = TimeSpan.FromSeconds(prof.ReadProfileDouble(RegistrySection, "FileUpdateTime", FileUpdateTime.TotalSeconds));
            // The registry stores the mode, not the channel, so OnSignal is lost here: any value
            // other than Always becomes Never.
            var mode = (SignalMirrorMode)prof.ReadProfileInt(RegistrySection, "MirrorMode", (int)MirrorMode);
            if (mode == SignalMirrorMode.Always)
                MirrorChannelID = MirrorAlwaysID;
            else
                MirrorChannelID = MirrorNeverID;
            // backwards compatible:
            if (prof.ReadProfileInt(RegistrySection, "ClearGraphMode", (int)ClearGraphMode) == (int)ClearGraphMode.Never)
                ClearGraphChannelID = ClearGraphNeverID;
            else ClearGraphChannelID = ClearGraphIfFileNotFoundID;
            ShowFileLoadError = prof.ReadProfileBool(RegistrySection, "ShowFileLoadError", ShowFileLoadError);
            LivePositionIsRelative = prof.ReadProfileBool(RegistrySection, "LivePositionIsRelative", LivePositionIsRelative);
            LiveDataMode = (LiveDataMode)prof.ReadProfileInt(RegistrySection, "LiveDataMode", (int)LiveDataMode);
            LengthBased = prof.ReadProfileBool(RegistrySection, "LengthBased", LengthBased);

            // TechnostringID, the channel IDs, paths and Pattern are not kept in the registry;
            // they come from defaults or XML.
            InfoBarConfig.LoadFromRegistry();
        }

        /// <summary>
        /// Save settings to persistent registry
        /// </summary>
        public void SaveToRegistry()
        {
            var prof = new Profiler(@"Software\qualelia\cytaRio\Preferences\OfflineGraphManager");
            TextFileSettings.SaveToRegistry(prof);
            
            prof.WriteProfileString(RegistrySection, "FileExtension", FileExtension);
            prof.WriteProfileString(RegistrySection, "FilePassword", Crypt.Encrypt(FilePassword));
            prof.WriteProfileInt(RegistrySection, "FileSourceMode", (int)FileSourceMode);
            prof.WriteProfileBool(RegistrySection, "MonitorSubDirs", MonitorSubDirs);
            prof.WriteProfileDouble(RegistrySection, "FileUpdateTime", FileUpdateTime.TotalSeconds);
            // UpdateOnTrigger is written but not read by LoadFromRegistry.
            prof.WriteProfileBool(RegistrySection, "UpdateOnTrigger", UpdateOnTrigger);
            prof.WriteProfileInt(RegistrySection, "MirrorMode", (int)MirrorMode);
            prof.WriteProfileBool(RegistrySection, "ShowFileLoadError", ShowFileLoadError);
            prof.WriteProfileBool(RegistrySection, "LivePositionIsRelative", LivePositionIsRelative);
            prof.WriteProfileInt(RegistrySection, "LiveDataMode", (int)LiveDataMode);
            prof.WriteProfileBool(RegistrySection, "LengthBased", LengthBased);
            prof.WriteProfileInt(RegistrySection, "ClearGraphMode", (int)ClearGraphMode);
        }

        #endregion

        #region Operations

        /// <summary>
        /// Checks if two objects are equal
        /// </summary>
        /// <param name="newConfig">The new object</param>
        /// <returns>True if the objects are equal, false otherwise</returns>
        public bool IsSame(OfflineGraphConfig newConfig)
        {
            if (FileExtension != newConfig.FileExtension)
                return false;
            if (FileSourceMode != newConfig.FileSourceMode)
                return false;
            // The location fields are compared only for the active source mode. OpenFile compares
            // none of them, so for it FileToMonitor changes are not detected.
            if (FileSourceMode == FileSourceMode.MonitorFile)
            {
                if (FileToMonitor != newConfig.FileToMonitor)
                    return false;
            }
            else if (FileSourceMode == FileSourceMode.MonitorDirectory)
            {
                if (DirectoryToMonitor != newConfig.DirectoryToMonitor ||
                    MonitorSubDirs != newConfig.MonitorSubDirs)
                    return false;
            }
            else if (FileSourceMode == FileSourceMode.Technostring)
            {
                if (TechnostringID != newConfig.TechnostringID ||
                    Pattern != newConfig.Pattern)
                    return false;
            }
            if (LengthBased != newConfig.LengthBased)
                return false;

            if (TriggerChannelID != newConfig.TriggerChannelID)
                return false;
         
            if (MirrorChannelID != newConfig.MirrorChannelID)
               return false;

            if (ClearGraphChannelID != newConfig.ClearGraphChannelID)
               return false;

            if (ShowFileLoadError != newConfig.ShowFileLoadError)
                return false;

            if (FileUpdateTime != newConfig.FileUpdateTime)
                return false;

            if (LivePositionID != newConfig.LivePositionID)
                return false;

            // The relative flag and LiveDataMode are only compared when a live position channel is
            // set.
            if (LivePositionID != Util.InvalidId)
            {
                if (newConfig.LivePositionIsRelative != LivePositionIsRelative)
                    return false;
                if (newConfig.LiveDataMode != LiveDataMode)
                    return false;
            }

            // Text file settings count only when the extension is not "dat" (case-insensitive);
            // the extension equality was checked above.
            if (String.Compare(FileExtension, "dat", true) != 0 && !(TextFileSettings.IsSame(newConfig.TextFileSettings)))
                return false;

            if (newConfig.LengthChannelID != LengthChannelID)
                return false;
            if (newConfig.SignalType != SignalType)
                return false;
            // Exact double comparison, so precision values that differ only by rounding count as
            // different.
            if (newConfig.GeneratedLengthSignalPrecision != GeneratedLengthSignalPrecision)
                return false;
            if (newConfig.FilePassword != FilePassword)
                return false;
            return true;
        }

        /// <summary>
        /// Clone this shit :)
        /// </summary>
        /// <returns>new element which is a true copy of this one</returns>
        public OfflineGraphConfig Clone()
        {
            // Returns a deep copy from CloneHelper, which relies on the [Serializable] marking of
            // this class and its member types.
            return (OfflineGraphConfig)CloneHelper.Clone(this);
        }
        #endregion
    }
}
