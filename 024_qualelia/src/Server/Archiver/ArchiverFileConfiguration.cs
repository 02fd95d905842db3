/*
 * Holds the settings that decide how one archiver level names, places, cleans up and
 * post-processes its data files, and moves those settings to and from XML. The constructor fills
 * defaults, with directories that depend on the level index. SaveToXml and LoadFromXml then write
 * or read one element whose children are grouped by FileConfigModeEnum: Trigger covers naming,
 * Server covers directories and calendar rules, and Full covers both plus cleanup and
 * post-processing. Loading branches on a stored version number to accept older layouts, and values
 * from layouts before version 20 are kept as plain strings until ConvertTechnostrings turns them
 * into SignalIds.
 */
using System;
using System.Xml;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;

using qualelia.Utility;
using qualelia.Logging;


namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Mutable settings object; apart from the Add* flag properties, every property simply reads or
    /// writes its backing field with no checks.
    /// </summary>
    public class ArchiverFileConfiguration
    {
        private string baseFileName;

        public string BaseFileName
        {
            get { return baseFileName; }
            set { baseFileName = value; }
        }
        private string fileExtension;
        public string FileExtension
        {
            get { return fileExtension; }
            set { fileExtension = value; }
        }
        /// <summary>
        /// Running file index that is saved and loaded with the rest; IsSame compares it only when
        /// either side has resetFileIndex set.
        /// </summary>
        private int currentFileIndex;
        /// <summary>
        /// Written to XML only when SaveToXml is called with bFull; files of version 2 or later
        /// read it back as false when the element is absent.
        /// </summary>
        public bool resetFileIndex;

        private bool resetFileIndexOnNewDir;

        private bool technoFileNameAtStart;
        private bool reuseTechnoFileName;
        /// <summary>
        /// Starts Unassigned; files from version 20 on set it directly from TechnoFileNameId.
        /// </summary>
        private SignalId technoFileName = SignalId.Unassigned;
        /// <summary>
        /// Legacy name string read from files before version 20; it stays here until
        /// ConvertTechnostrings maps it to technoFileName and clears it.
        /// </summary>
        private string oldTechnoFileName = null;

        

        /// <summary>
        /// Bit flags saying which parts make up a file name; the Add* properties switch single
        /// bits, and XML stores the whole value as an int.
        /// </summary>
        private FileNamingEnum fileNaming;
        private bool trimAll;


        private string baseDirectory;
        public string BaseDirectory
        {
            get { return baseDirectory; }
            set { baseDirectory = value; }
        }
        private string backupDirectory;
        public string BackupDirectory
        {
            get { return backupDirectory; }
            set { backupDirectory = value; }
        }

        private int maxFileNumber;
        public int MaxFileNumber
        {
            get { return maxFileNumber; }
            set { maxFileNumber = value; }
        }
        private int maxSubdirs;
        public int MaxSubdirs
        {
            get { return maxSubdirs; }
            set { maxSubdirs = value; }
        }
        private SubdirectoryOrganization subDir;

        private TimeSpan startOfDay = TimeSpan.FromMinutes(0); // to be backwards compatible
        private DayOfWeek firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek; // the default for the culture
        private CalendarWeekRule weekRule = CalendarWeekRule.FirstFourDayWeek; // default for culture as well, but we decided to hardcode it in the passed version, otherwise the file organization might change without the users knowing


        public SubdirectoryOrganization SubDirOrg
        {
            get { return subDir; }
            set { subDir = value; }
        }
        private bool splitSubdirs;

        private bool use4NumberYears;
        private bool bStartOnBackupPath;
        private string postProcCmd;
        private string postProcUser;
        private string postProcPass;
        private bool autoCleanup;
        public bool AutoCleanup
        {
            get { return autoCleanup; }
            set { autoCleanup = value; }
        }
        private CleanupModeEnum cleanupMode;
        public CleanupModeEnum CleanupMode
        {
            get { return cleanupMode; }
            set { cleanupMode = value; }
        }
        private int minFreespace;
        public int MinFreespace
        {
            get { return minFreespace; }
            set { minFreespace = value; }
        }
        private int quota;
        public int Quota
        {
            get { return quota; }
            set { quota = value; }
        }
        private bool keepMinFiles;
        public bool KeepMinFiles
        {
            get { return keepMinFiles; }
            set { keepMinFiles = value; }
        }
        private int minFiles;
        public int MinFiles
        {
            get { return minFiles; }
            set { minFiles = value; }
        }
        public string PostProcCmd
        {
            get { return postProcCmd; }
            set { postProcCmd = value; }
        }
        public string PostProcUser
        {
            get { return postProcUser; }
            set { postProcUser = value; }
        }
        public string PostProcPass
        {
            get { return postProcPass; }
            set { postProcPass = value; }
        }
        private int maxFiles;
        public int MaxFiles
        {
            get { return maxFiles; }
            set { maxFiles = value; }
        }

        /// <summary>
        /// Order matters: IsSame compares the lists position by position.
        /// </summary>
        private List<SignalId> infoFields;
        /// <summary>
        /// Legacy info-field strings from files before version 20, consumed and cleared by
        /// ConvertTechnostrings; null means nothing is waiting for conversion.
        /// </summary>
        private ArrayList oldInfoFields;

        private bool infoFieldsAtStart;
        private bool reuseInfoFields;
        private bool bReplaceColon;
        private string replaceTextColon;
        private bool bReplacePoint;
        private string replaceTextPoint;

        public bool TechnoFileNameAtStart
        { get { return technoFileNameAtStart; } set { technoFileNameAtStart = value; } }
        public bool ReuseTechnoFileName
        { get { return reuseTechnoFileName; } set { reuseTechnoFileName = value; } }
        public SignalId TechnoFileName
        { get { return technoFileName; } set { technoFileName = value; } }

        public List<SignalId> InfoFields
        { get { return infoFields; } set { infoFields = value; } }
        public bool InfoFieldsAtStart
        { get { return infoFieldsAtStart; } set { infoFieldsAtStart = value; } }
        public bool ReuseInfoFields
        { get { return reuseInfoFields; } set { reuseInfoFields = value; } }
        public bool ReplaceColon
        { get { return bReplaceColon; } set { bReplaceColon = value; } }
        public string ReplaceTextColon
        { get { return replaceTextColon; } set { replaceTextColon = value; } }
        public bool ReplacePoint
        { get { return bReplacePoint; } set { bReplacePoint = value; } }
        public string ReplaceTextPoint
        { get { return replaceTextPoint; } set { replaceTextPoint = value; } }

        /// <summary>
        /// Saved and loaded only in Full mode, and read from XML only for version 6 and later.
        /// </summary>
        private bool useSystemTime;

        public int CurrentFileIndex
        {
            get { return currentFileIndex; }
            set { currentFileIndex = value; }
        }
        private string driveUserName;
        public string DriveUserName
        {
            get { return driveUserName; }
            set { driveUserName = value; }
        }
        private string drivePassword;
        public string DrivePassword
        {
            get { return drivePassword; }
            set { drivePassword = value; }
        }

        public FileNamingEnum FileNaming
        {
            get { return fileNaming; }
            set { fileNaming = value; }
        }

        /// <summary>
        /// Each Add* setter ORs its bit in or masks it out with the complement, leaving the other
        /// bits alone; each getter is true when that bit is set. Example: with Base|Date, AddBase =
        /// false leaves Date.
        /// </summary>
        public bool AddBase
        { set { if (value) fileNaming |= FileNamingEnum.Base; else fileNaming &= ~FileNamingEnum.Base; } 
            get { return (fileNaming & FileNamingEnum.Base) == FileNamingEnum.Base; }}
        public bool AddIndex
        { set { if (value) fileNaming |= FileNamingEnum.Index; else fileNaming &= ~FileNamingEnum.Index; }
            get { return (fileNaming & FileNamingEnum.Index) == FileNamingEnum.Index; } }
        public bool AddTechno
        { set { if (value) fileNaming |= FileNamingEnum.Techno; else fileNaming &= ~FileNamingEnum.Techno; }
            get { return (fileNaming & FileNamingEnum.Techno) == FileNamingEnum.Techno; } }
        public bool AddDate
        { set { if (value) fileNaming |= FileNamingEnum.Date; else fileNaming &= ~FileNamingEnum.Date; }
            get { return (fileNaming & FileNamingEnum.Date) == FileNamingEnum.Date; } }
        public bool AddTrigger
        { set { if (value) fileNaming |= FileNamingEnum.Trigger; else fileNaming &= ~FileNamingEnum.Trigger; }
            get { return (fileNaming & FileNamingEnum.Trigger) == FileNamingEnum.Trigger; } }

        /// <summary>
        /// Stored in XML as total minutes, so 6 hours 30 minutes is written as 390.
        /// </summary>
        public TimeSpan StartOfDay
        {
            get { return startOfDay; }
            set { startOfDay = value; }
        }
        public DayOfWeek FirstDayOfWeek
        {
            get { return firstDayOfWeek; }
            set { firstDayOfWeek = value; }
        }
        public CalendarWeekRule WeekRule
        {
            get { return weekRule; }
            set { weekRule = value; }
        }

        public bool ResetFileIndexOnNewDir
        {
            get { return resetFileIndexOnNewDir; }
            set { resetFileIndexOnNewDir = value; }
        }

        public bool SplitSubdirs
        {
            get { return splitSubdirs; }
            set { splitSubdirs = value; }
        }

        public bool TrimAll
        {
            get { return trimAll; }
            set { trimAll = value; }
        }

        public bool Use4NumberYears
        {
            get { return use4NumberYears; }
            set { use4NumberYears = value; }
        }

        public bool StartOnBackupPath
        {
            get { return bStartOnBackupPath; }
            set { bStartOnBackupPath = value; }
        }


        /// <summary>
        /// Sets every field to a default so that LoadFromXml, which mostly falls back to current
        /// values, leaves these defaults for settings missing from the XML.
        /// </summary>
        public ArchiverFileConfiguration(int index)
        {
            fileNaming = FileNamingEnum.Default;

            baseFileName = "pda";
            fileExtension = "dat";
            // Level 0 uses C:\dat for both directories; any other index gets its own subfolder, so
            // index 2 yields C:\dat\level2.
            if (index == 0)
            {
                baseDirectory = "C:\\dat";
                backupDirectory = "C:\\dat";
            }
            else
            {
                baseDirectory = "C:\\dat\\level" + index.ToString();
                backupDirectory = "C:\\dat\\level" + index.ToString();
            }
            maxFileNumber = 1000;
            maxSubdirs = 31;
            currentFileIndex = 0;
            resetFileIndex = false;
            driveUserName = "";
            drivePassword = "";

            subDir = SubdirectoryOrganization.None;
            autoCleanup = false;
            cleanupMode = CleanupModeEnum.Quota;
            minFreespace = 100;
            quota = 1000;
            keepMinFiles = false;
            minFiles = 100;
            maxFiles = 1000;

            postProcCmd = "";
            postProcUser = "";
            postProcPass = "";
            trimAll = false;

            // Null, so ConvertTechnostrings does nothing for an instance that did not load a
            // pre-20 layout.
            oldTechnoFileName = null;
            technoFileName = SignalId.Unassigned;
            technoFileNameAtStart = true;
            reuseTechnoFileName = false;
            infoFields = new List<SignalId>();

            infoFieldsAtStart = true;
            reuseInfoFields = false;
            bReplaceColon = true;
            replaceTextColon = "_";
            bReplacePoint = false;
            replaceTextPoint = "_";

            useSystemTime = false;
            resetFileIndexOnNewDir = false;
            splitSubdirs = false;

            use4NumberYears = false;
            bStartOnBackupPath = false;
        }

        /// <summary>
        /// Returns false at the first differing setting and true only when every compared setting
        /// matches; fileConfig must not be null.
        /// </summary>
        public bool IsSame(ArchiverFileConfiguration fileConfig)
        {
            if (BaseFileName != fileConfig.BaseFileName)
                return false;
            if (FileExtension != fileConfig.FileExtension)
                return false;
            if (BaseDirectory != fileConfig.BaseDirectory)
                return false;
            if (BackupDirectory != fileConfig.BackupDirectory)
                return false;
            if (MaxFileNumber != fileConfig.MaxFileNumber)
                return false;
            if (MaxSubdirs != fileConfig.MaxSubdirs)
                return false;
            if (SubDirOrg != fileConfig.SubDirOrg)
                return false;
            if (AutoCleanup != fileConfig.AutoCleanup)
                return false;
            if (CleanupMode != fileConfig.CleanupMode)
                return false;
            if (MinFreespace != fileConfig.MinFreespace)
                return false;
            if (MinFiles != fileConfig.MinFiles)
                return false;
            if (Quota != fileConfig.Quota)
                return false;
            if (KeepMinFiles != fileConfig.KeepMinFiles)
                return false;
            if (MinFiles != fileConfig.MinFiles)
                return false;
            if (MaxFiles != fileConfig.MaxFiles)
                return false;
            if (PostProcCmd != fileConfig.PostProcCmd)
                return false;
            if (PostProcUser != fileConfig.PostProcUser)
                return false;
            if (PostProcPass != fileConfig.PostProcPass)
                return false;

            if (TrimAll != fileConfig.TrimAll)
                return false;

            if (FileNaming != fileConfig.FileNaming)
                return false;
            if (TechnoFileName != fileConfig.TechnoFileName)
                return false;
            if (TechnoFileNameAtStart != fileConfig.TechnoFileNameAtStart)
                return false;
            if (ReuseTechnoFileName != fileConfig.ReuseTechnoFileName)
                return false;
            if (InfoFieldsAtStart != fileConfig.InfoFieldsAtStart)
                return false;
            if (ReuseInfoFields != fileConfig.ReuseInfoFields)
                return false;

            // The count check runs first, so the loop never indexes past the end of the other
            // list.
            if (InfoFields.Count != fileConfig.InfoFields.Count)
                return false;
            for (int i = 0; i < InfoFields.Count; i++)
                if (InfoFields[i] != fileConfig.InfoFields[i])
                    return false;


            if (ReplaceColon != fileConfig.ReplaceColon)
                return false;
            if (ReplaceTextColon != fileConfig.ReplaceTextColon)
                return false;
            if (ReplacePoint != fileConfig.ReplacePoint)
                return false;
            if (ReplaceTextPoint != fileConfig.ReplaceTextPoint)
                return false;

            // The file index counts as a difference only when either side asks for the index to be
            // reset; otherwise two configurations that differ only in their running index are
            // treated as equal.
            if (resetFileIndex || fileConfig.resetFileIndex)
            {
                if (currentFileIndex != fileConfig.currentFileIndex)
                    return false;
            }                        
            if (driveUserName != fileConfig.driveUserName)
                return false;
            if (drivePassword != fileConfig.drivePassword)
                return false;

            if (this.startOfDay != fileConfig.startOfDay)
                return false;
            if (this.firstDayOfWeek != fileConfig.firstDayOfWeek)
                return false;
            if (this.weekRule != fileConfig.weekRule)
                return false;
            if (this.resetFileIndexOnNewDir != fileConfig.resetFileIndexOnNewDir)
                return false;
            if (this.splitSubdirs != fileConfig.splitSubdirs)
                return false;
            if (this.use4NumberYears != fileConfig.use4NumberYears)
                return false;
            return true;
        }
        
        /// <summary>
        /// Wraps the settings in an element named nodeName; bFull decides only whether
        /// ResetFileIndex is written, and mode picks which groups of child elements are emitted.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut, string nodeName, bool bFull, FileConfigModeEnum mode = FileConfigModeEnum.Full)
        {
            xmlOut.WriteStartElement(nodeName);
            SaveToXmlInternal(xmlOut, bFull, mode);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Overridable so derived classes can write extra child elements inside the same element;
        /// the three mode blocks are independent, and Full passes all of them.
        /// </summary>
        protected virtual void SaveToXmlInternal(XmlWriter xmlOut, bool bFull, FileConfigModeEnum mode)
        {
            if (mode == FileConfigModeEnum.Full || mode == FileConfigModeEnum.Trigger)
            {
                xmlOut.WriteElementString("BaseFileName", BaseFileName);
                xmlOut.WriteElementString("MaxFileNumber", MaxFileNumber.ToString());
                xmlOut.WriteElementString("CurrentFileIndex", CurrentFileIndex.ToString());
                // Left out unless bFull, so a reload of such output sets resetFileIndex to false
                // for version 2 and later.
                if (bFull) xmlOut.WriteElementString("ResetFileIndex", resetFileIndex ? "1" : "0");
                xmlOut.WriteElementString("FileNaming", ((int)fileNaming).ToString());
                xmlOut.WriteElementString("ReuseTechnoFileName", ReuseTechnoFileName ? "1" : "0");
                // The SignalId goes through XmlHelper as TechnoFileNameId, the element that
                // loading reads only for version 20 and later.
                XmlHelper.AddElement(xmlOut, "TechnoFileNameId", TechnoFileName);
                xmlOut.WriteElementString("TrimAll", trimAll ? "1" : "0");
                xmlOut.WriteElementString("FileExtension", FileExtension);
            }


            if (mode == FileConfigModeEnum.Full || mode == FileConfigModeEnum.Server)
            {
                xmlOut.WriteElementString("BaseDirectory", BaseDirectory);
                xmlOut.WriteElementString("DriveUserName", DriveUserName);
                // Passwords pass through Crypt.Encrypt here and Crypt.Decrypt in
                // LoadFromXmlInternal, so the two must stay paired.
                xmlOut.WriteElementString("DrivePassword", Crypt.Encrypt(DrivePassword));

                xmlOut.WriteElementString("BackupDirectory", BackupDirectory);
                xmlOut.WriteElementString("MaxSubDirs", MaxSubdirs.ToString());
                xmlOut.WriteElementString("SubDirOrganization", ((int)SubDirOrg).ToString());
                // Written as total minutes and read back with TimeSpan.FromMinutes.
                xmlOut.WriteElementString("StartOfDay", startOfDay.TotalMinutes.ToString());
                xmlOut.WriteElementString("FirstDayOfWeek", ((int)firstDayOfWeek).ToString());
                xmlOut.WriteElementString("WeekRule", ((int)weekRule).ToString());
                xmlOut.WriteElementString("SplitSubdirs", splitSubdirs ? "1" : "0");
                xmlOut.WriteElementString("ResetFileIndexOnNewDir", resetFileIndexOnNewDir ? "1" : "0");
                xmlOut.WriteElementString("Use4NumberYears", use4NumberYears ? "1" : "0");
            }

            if (mode == FileConfigModeEnum.Full)
            {
                xmlOut.WriteElementString("MinimumFreeSpace", MinFreespace.ToString());
                xmlOut.WriteElementString("KeepMinimumFiles", KeepMinFiles ? "1" : "0");
                xmlOut.WriteElementString("MinimumNumberOfFiles", MinFiles.ToString());
                // The three post-processing elements appear only when a command is set; if they
                // are absent, loading keeps the current values.
                if (!string.IsNullOrEmpty(PostProcCmd))
                {
                    xmlOut.WriteElementString("PostProcessingCommand", PostProcCmd);
                    xmlOut.WriteElementString("PostProcessingUser", PostProcUser);
                    xmlOut.WriteElementString("PostProcessingPass", Crypt.Encrypt(PostProcPass));
                }

                xmlOut.WriteElementString("TechnoFileNameAtStart", TechnoFileNameAtStart ? "1" : "0");
                xmlOut.WriteElementString("InfoFieldsAtStart", InfoFieldsAtStart ? "1" : "0");
                xmlOut.WriteElementString("ReuseInfoFields", ReuseInfoFields ? "1" : "0");
                XmlHelper.AddElement(xmlOut, "InfoFieldIds", InfoFields);
                XmlHelper.AddElement(xmlOut, "ReplaceColon", ReplaceColon);
                XmlHelper.AddElement(xmlOut, "ReplaceTextColon", ReplaceTextColon);
                XmlHelper.AddElement(xmlOut, "ReplacePoint", ReplacePoint);
                XmlHelper.AddElement(xmlOut, "ReplaceTextPoint", ReplaceTextPoint);

                xmlOut.WriteElementString("UseSystemTime", useSystemTime ? "1" : "0");
                xmlOut.WriteElementString("MaxFiles", maxFiles.ToString());
                xmlOut.WriteElementString("Quota", Quota.ToString());
                xmlOut.WriteElementString("AutoCleanup", AutoCleanup ? "1" : "0");
                xmlOut.WriteElementString("CleanupMode", ((int)CleanupMode).ToString());
            }

        }
        /// <summary>
        /// fileNode is the element that holds the settings, not its parent, and version is the
        /// layout number of the stored data, used to choose between current and legacy elements.
        /// </summary>
        public void LoadFromXml(XmlNode fileNode, int version, FileConfigModeEnum mode = FileConfigModeEnum.Full)
        {
            LoadFromXmlInternal(fileNode, version, mode);
        }

        /// <summary>
        /// For most elements the current value serves as the fallback when the element is absent,
        /// so a partial node changes only what it contains; StartOfDay, ResetFileIndex and the
        /// replace settings for versions before 21 are exceptions that reset to fixed values.
        /// </summary>
        protected virtual void LoadFromXmlInternal(XmlNode fileNode, int version, FileConfigModeEnum mode)
        {
            if (mode == FileConfigModeEnum.Full || mode == FileConfigModeEnum.Trigger)
            {
                BaseFileName = XmlHelper.LoadElementString(fileNode, "BaseFileName", BaseFileName);
                MaxFileNumber = XmlHelper.LoadElementInt(fileNode, "MaxFileNumber", MaxFileNumber);
                // Versions 0 and 1 carry no file index or reset flag, so both keep their current
                // values.
                if (version > 1)
                {
                    CurrentFileIndex = XmlHelper.LoadElementInt(fileNode, "CurrentFileIndex", CurrentFileIndex);
                    resetFileIndex = XmlHelper.LoadElementBool(fileNode, "ResetFileIndex", false);
                }

                // From version 10 the flags are stored as one int; older files are rebuilt from
                // separate booleans below.
                if (version > 9)
                {
                    fileNaming = (FileNamingEnum)XmlHelper.LoadElementInt(fileNode, "FileNaming", (int)fileNaming);
                }
                else
                {
                    // The reset runs before AddTechno is read as a fallback, so that fallback
                    // reflects FileNamingEnum.Default and not the previous value.
                    // UseTechnoFileName replaces the whole flag set with Techno.
                    fileNaming = FileNamingEnum.Default;
                    if (XmlHelper.LoadElementBool(fileNode, "UseTechnoFileName", AddTechno))
                        fileNaming = FileNamingEnum.Techno;
                    if (version > 8)
                    {
                        // From version 9 UseTimeAsName replaces all flags with Date, overriding a
                        // Techno result from the step above.
                        if (XmlHelper.LoadElementBool(fileNode, "UseTimeAsName", false))
                            fileNaming = FileNamingEnum.Date;
                    }

                    if (version > 4)
                    {
                        // From version 5 TimePart adds Date to whatever flags are set so far; for
                        // example, UseTechnoFileName = 1 and TimePart = 1 in a version 6 file give
                        // Techno|Date.
                        if (XmlHelper.LoadElementBool(fileNode, "TimePart", AddDate))
                            AddDate = true;
                    }
                }

                ReuseTechnoFileName = XmlHelper.LoadElementBool(fileNode, "ReuseTechnoFileName", ReuseTechnoFileName);
                // Files before version 20 store the name as a string, which is kept in
                // oldTechnoFileName for ConvertTechnostrings.
                if (version > 19)
                {
                    TechnoFileName = XmlHelper.LoadElementSignalId(fileNode, "TechnoFileNameId", TechnoFileName);
                }
                else
                {
                    oldTechnoFileName = XmlHelper.LoadElementString(fileNode, "TechnoFileName", null);
                }
                TrimAll = XmlHelper.LoadElementBool(fileNode, "TrimAll", TrimAll);
                FileExtension = XmlHelper.LoadElementString(fileNode, "FileExtension", FileExtension);
            }

            if (mode == FileConfigModeEnum.Full || mode == FileConfigModeEnum.Server)
            {
                BaseDirectory = XmlHelper.LoadElementString(fileNode, "BaseDirectory", BaseDirectory);
                if (version > 1)
                {
                    DriveUserName = XmlHelper.LoadElementString(fileNode, "DriveUserName", DriveUserName);
                    // The password is decrypted from the element text without a fallback value
                    // from this object.
                    DrivePassword = Crypt.Decrypt(XmlHelper.LoadElementString(fileNode, "DrivePassword"));
                }
                BackupDirectory = XmlHelper.LoadElementString(fileNode, "BackupDirectory", BackupDirectory);

                maxSubdirs = XmlHelper.LoadElementInt(fileNode, "MaxSubDirs", maxSubdirs);
                // Files before version 7 store the organization as an enum member name parsed with
                // Enum.Parse, with the current name as the fallback; Enum.Parse throws on a name
                // that is not a member. Later files store the int value.
                if (version < 7)
                {
                    string oldSub = XmlHelper.LoadElementString(fileNode, "SubDirOrganization", SubDirOrg.ToString());
                    SubDirOrg = (SubdirectoryOrganization)Enum.Parse(typeof(SubdirectoryOrganization), oldSub);
                }
                else
                {
                    SubDirOrg = (SubdirectoryOrganization)XmlHelper.LoadElementInt(fileNode, "SubDirOrganization", (int)SubDirOrg);
                }
                // StartOfDay falls back to 0 minutes, not the current value, so a version 8 or
                // later file without the element resets it to midnight.
                if (version > 7)
                {
                    startOfDay = TimeSpan.FromMinutes(XmlHelper.LoadElementDouble(fileNode, "StartOfDay", 0));
                    firstDayOfWeek = (DayOfWeek)XmlHelper.LoadElementInt(fileNode, "FirstDayOfWeek", (int)firstDayOfWeek);
                    weekRule = (CalendarWeekRule)XmlHelper.LoadElementInt(fileNode, "WeekRule", (int)weekRule);
                }
                if (version > 9)
                {
                    splitSubdirs = XmlHelper.LoadElementBool(fileNode, "SplitSubdirs", splitSubdirs);
                    resetFileIndexOnNewDir = XmlHelper.LoadElementBool(fileNode, "ResetFileIndexOnNewDir", resetFileIndexOnNewDir);
                }
                // Read for every version, with the current value as the fallback.
                Use4NumberYears = XmlHelper.LoadElementBool(fileNode, "Use4NumberYears", Use4NumberYears);
            }

            if (mode == FileConfigModeEnum.Full)
            {
                minFreespace = XmlHelper.LoadElementInt(fileNode, "MinimumFreeSpace", minFreespace);
                keepMinFiles = XmlHelper.LoadElementBool(fileNode, "KeepMinimumFiles", keepMinFiles);
                MinFiles = XmlHelper.LoadElementInt(fileNode, "MinimumNumberOfFiles", MinFiles);
                PostProcCmd = XmlHelper.LoadElementString(fileNode, "PostProcessingCommand", PostProcCmd);
                PostProcUser = XmlHelper.LoadElementString(fileNode, "PostProcessingUser", PostProcUser);
                // The fallback is the current password encrypted, so an absent element decrypts
                // back to the current value, as long as Encrypt and Decrypt round-trip.
                PostProcPass = Crypt.Decrypt(XmlHelper.LoadElementString(fileNode, "PostProcessingPass", Crypt.Encrypt(PostProcPass)));

                TechnoFileNameAtStart = XmlHelper.LoadElementBool(fileNode, "TechnoFileNameAtStart", TechnoFileNameAtStart);
                InfoFieldsAtStart = XmlHelper.LoadElementBool(fileNode, "InfoFieldsAtStart", InfoFieldsAtStart);
                ReuseInfoFields = XmlHelper.LoadElementBool(fileNode, "ReuseInfoFields", ReuseInfoFields);
                // From version 20 the list comes straight from InfoFieldIds, and any legacy list
                // is dropped; older files keep each child's InnerText in oldInfoFields for later
                // conversion.
                if (version > 19)
                {
                    infoFields = XmlHelper.LoadElementSignalIdList(fileNode, "InfoFieldIds");
                    oldInfoFields = null;
                }
                else
                {
                    // An absent InfoFields element leaves oldInfoFields as it was, which is null
                    // for a freshly constructed instance.
                    XmlNode infoFieldsNode = fileNode["InfoFields"];
                    if (infoFieldsNode != null)
                    {
                        oldInfoFields = new ArrayList();
                        foreach (XmlNode f in infoFieldsNode.ChildNodes)
                        {
                            oldInfoFields.Add(f.InnerText);
                        }
                    }
                }

                // Versions before 21 have no replace settings, so the constructor defaults are
                // forced whatever the current values are.
                if (version > 20)
                {
                    ReplaceColon = XmlHelper.LoadElementBool(fileNode, "ReplaceColon", ReplaceColon);
                    ReplaceTextColon = XmlHelper.LoadElementString(fileNode, "ReplaceTextColon", ReplaceTextColon);
                    ReplacePoint = XmlHelper.LoadElementBool(fileNode, "ReplacePoint", ReplacePoint);
                    ReplaceTextPoint = XmlHelper.LoadElementString(fileNode, "ReplaceTextPoint", ReplaceTextPoint);
                }
                else
                {
                    ReplaceColon = true; //file delimiter
                    ReplaceTextColon = "_";
                    ReplacePoint = false; //decimal delimiter
                    ReplaceTextPoint = "_";
                }
                if (version > 5)
                {
                    useSystemTime = XmlHelper.LoadElementBool(fileNode, "UseSystemTime", useSystemTime);
                }

                Quota = XmlHelper.LoadElementInt(fileNode, "Quota", Quota);
                AutoCleanup = XmlHelper.LoadElementBool(fileNode, "AutoCleanup", AutoCleanup);
                // Before version 10 the mode comes from UseDiskQuota: true or absent gives Quota,
                // false gives MaxFilesAndQuota, and maxFiles keeps its current value.
                if (version > 9)
                {
                    CleanupMode = (CleanupModeEnum)XmlHelper.LoadElementInt(fileNode, "CleanupMode", (int)CleanupMode);
                    maxFiles = XmlHelper.LoadElementInt(fileNode, "MaxFiles", maxFiles);
                }
                else
                {
                    // default
                    CleanupMode = XmlHelper.LoadElementBool(fileNode, "UseDiskQuota", true) ? CleanupModeEnum.Quota : CleanupModeEnum.MaxFilesAndQuota;
                }
            }

        }

        /// <summary>
        /// Call after LoadFromXml for layouts before version 20: it turns the stored strings into
        /// SignalIds through the given delegate and clears them, so a second call does nothing.
        /// </summary>
        public void ConvertTechnostrings(IoConfiguration.ConvertTechnostringFunc convert)
        {
            if (oldInfoFields != null && oldInfoFields.Count > 0)
            {
                // The delegate receives the strings in their XML order, with true as its second
                // argument here and false for the single techno name below.
                infoFields = convert(oldInfoFields.Cast<string>(), true);
                oldInfoFields = null;
            }
            if (!string.IsNullOrEmpty(oldTechnoFileName))
            {
                // The single name goes in through ToEnumerable, and only the first result is kept,
                // so the delegate must return at least one element.
                technoFileName = convert(oldTechnoFileName.ToEnumerable(), false)[0];
                oldTechnoFileName = null;
            }
        }
    }
}
