/*
 * Holds the image-trigger archiving settings for one module and the security settings for a Kafka
 * connection, each with XML save and load plus a deep value comparison. ImageTriggerServerConfig
 * owns a list of per-camera settings and a list of trigger channels, and each channel's signal
 * number encodes the camera it belongs to. Before triggers are saved and after they are loaded,
 * UpdateTriggerFileConfigs pushes the server-wide file settings and each camera's directory and
 * quota into every trigger's file configuration. Because of this, the camera list must cover every
 * camera index a trigger uses. The Kafka classes nest SSL and SASL settings under one security
 * object and compare by value through IEquatable.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;
using System.IO;
using qualelia.IoConfiguration;
using System.Linq;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Server-level settings for one module: login data, the shared archive file configuration, one
    /// camera entry per camera index, and the trigger channels. Instances sort by module number.
    /// </summary>
    [Serializable]
    public class ImageTriggerServerConfig : IComparable<ImageTriggerServerConfig>
    {
        protected int moduleNr;
        protected string userName;
        /// <summary>
        /// Kept in plain form in memory. SaveToXml writes it through Crypt.Encrypt, and LoadFromXml
        /// reads it back through Crypt.Decrypt.
        /// </summary>
        protected string password;
        /// <summary>
        /// Raw XML fragment. It is written with WriteRaw and read back from InnerXml, so its text
        /// goes into the document as markup rather than as escaped text.
        /// </summary>
        protected string loginData;

        /// <summary>
        /// Server-wide archive settings. UpdateTriggerFileConfigs copies its directories,
        /// credentials and organisation options into each trigger.
        /// </summary>
        protected ArchiverFileConfiguration fileConf;
        /// <summary>
        /// Position matters: UpdateTriggerFileConfigs looks up cameraConfigs[trigger.CameraIndex],
        /// so entry i must belong to camera i.
        /// </summary>
        protected List<ImageTriggerCameraConfig> cameraConfigs;
        /// <summary>
        /// Sorted by channel Id after LoadFromXml, using
        /// ImageTriggerChannelConfiguration.CompareTo.
        /// </summary>
        protected List<ImageTriggerChannelConfiguration> triggers;

        public List<ImageTriggerChannelConfiguration> Triggers
        {
            get { return triggers; }
        }

        /// <summary>
        /// Defaults with no module: module number 0, base and backup directory C:\ImageData, and 16
        /// cameras named "Camera 0" to "Camera 15".
        /// </summary>
        public ImageTriggerServerConfig() : this(null)
        { }

        public ImageTriggerServerConfig(qualelia.IoConfiguration.CModule module)
        {
            userName = "admin";
            password = "";
            fileConf = new ArchiverFileConfiguration(0);

            if (module != null)
            {
                moduleNr = module.ModuleNr;
                // Base and backup start at the same folder. For example, a module named Press1
                // gives C:\ImageData\Press1 for both.
                fileConf.BaseDirectory = fileConf.BackupDirectory = @"C:\ImageData\" + module.Name;
            }
            else
            {
                moduleNr = 0;
                fileConf.BaseDirectory = fileConf.BackupDirectory = @"C:\ImageData";
            }
            // Camera count is the last analog signal's number plus one, but never below 16. A last
            // SignalNr of 19 gives 20 cameras, and a last SignalNr of 7 gives 16. Only the last
            // array element is read, so Analog is expected to be ordered by SignalNr.
            int numCams = Math.Max(16, 
                (module == null || module.Analog.Length <= 0) ? 16 :
                (int)(module.Analog[module.Analog.Length - 1].Id.SignalNr + 1));   //usually means the max camera is 15, but can be overriden manually
            cameraConfigs = new List<ImageTriggerCameraConfig>();
            for (int i = 0; i < numCams; ++i)
            {
                // Each camera first gets the directory "Camera i". A matching signal name may then
                // replace it.
                cameraConfigs.Add(new ImageTriggerCameraConfig(i));
                if (module != null)
                {
                    // Finds the analog signal whose number equals the camera index. A missing
                    // signal, or one with a null or empty name, leaves the default directory in
                    // place.
                    var signal = module.Analog.FirstOrDefault(s => s.Id.SignalNr == i);
                    if (!string.IsNullOrEmpty(signal?.Name))
                        cameraConfigs[i].Directory = signal.Name;
                }
            }
            triggers = new List<ImageTriggerChannelConfiguration>();
        }

        #region Properties

        public int ModuleNr
        {
            get { return moduleNr; }
            set { moduleNr = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string LoginData
        {
            get { return loginData; }
            set { loginData = value; }
        }

        public ArchiverFileConfiguration FileConfig
        {
            get { return fileConf; }
            set { fileConf = value; }
        }

        public List<ImageTriggerCameraConfig> CameraConfigs
        {
            get { return cameraConfigs; }
        }

        #endregion

        /// <summary>
        /// Deep comparison, field by field. Cameras and triggers are compared pairwise by position,
        /// so the same entries in a different order count as different. Returns false for null.
        /// </summary>
        public virtual bool IsSame(ImageTriggerServerConfig imageTriggerSrvConfig)
        {
            if (imageTriggerSrvConfig == null) return false;

            if (this.userName != imageTriggerSrvConfig.UserName) return false;
            if (this.password != imageTriggerSrvConfig.Password) return false;
            if (this.loginData != imageTriggerSrvConfig.LoginData) return false;
            if (this.moduleNr != imageTriggerSrvConfig.ModuleNr) return false;

            if (!this.fileConf.IsSame(imageTriggerSrvConfig.FileConfig)) return false;

            if (this.cameraConfigs.Count != imageTriggerSrvConfig.CameraConfigs.Count) return false;
            for (int i = 0; i < this.cameraConfigs.Count; ++i)
                if (!this.cameraConfigs[i].IsSame(imageTriggerSrvConfig.CameraConfigs[i])) return false;

            if (this.triggers.Count != imageTriggerSrvConfig.triggers.Count) return false;
            for (int i = 0; i < this.triggers.Count; ++i)
                if (!this.triggers[i].IsSame(imageTriggerSrvConfig.triggers[i])) return false;

            return true;
        }

        /// <summary>
        /// True when at least one active trigger maps to the given camera index. Inactive triggers
        /// are ignored.
        /// </summary>
        public bool HasActiveTriggersForCamera(int cameraIndex)
        {
            foreach (var trigger in triggers)
                if (trigger.Active && trigger.CameraIndex == cameraIndex)
                    return true;
            return false;
        }

        /// <summary>
        /// Builds a semicolon-separated list of the distinct extensions used by active triggers on
        /// one camera, ordered by the default string comparer. For example, triggers using bmp, jpg
        /// and bmp give "bmp;jpg". Returns null, not an empty string, when the camera has no active
        /// trigger.
        /// </summary>
        public string GetFileExtensionsForCamera(int cameraIndex)
        {
            var extensions = new SortedSet<string>();
            foreach (var trigger in triggers)
                if (trigger.Active && trigger.CameraIndex == cameraIndex)
                    extensions.Add(trigger.FileConfig.FileExtension);
            if (extensions.Count == 0)
                return null;
            var sb = new System.Text.StringBuilder();
            foreach (string ext in extensions)
            {
                // The separator goes only between items, so there is no leading or trailing
                // semicolon.
                if (sb.Length > 0)
                    sb.Append(';');
                sb.Append(ext);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes child elements into an element the caller has already opened and will close.
        /// bFull is passed on unchanged to the file, camera and trigger writers.
        /// </summary>
        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.AddElement("ModuleNr", moduleNr);
            xmlOut.AddElement("UserName", UserName);
            xmlOut.AddElement("Password", Crypt.Encrypt(Password));
            // CaptureLoginData is left out when loginData is null or empty. LoadFromXml then sets
            // loginData to null.
            if (!string.IsNullOrEmpty(loginData))
            {
                xmlOut.WriteStartElement("CaptureLoginData");
                xmlOut.WriteRaw(loginData);
                xmlOut.WriteEndElement();
            }

            fileConf.SaveToXml(xmlOut, "FileConfiguration", bFull, FileConfigModeEnum.Server);

            // Each camera goes into its own Camera element in list order. LoadFromXml rebuilds the
            // list in the same order, which keeps a camera's position equal to its index.
            xmlOut.WriteStartElement("Cameras");
            for (int i = 0; i < cameraConfigs.Count; ++i)
            {
                xmlOut.WriteStartElement("Camera");
                cameraConfigs[i].SaveToXml(xmlOut, bFull);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            // Re-derives every trigger's directories and cleanup settings before they are written,
            // so the saved trigger file configurations match the current server and camera
            // settings.
            UpdateTriggerFileConfigs();
            xmlOut.WriteStartElement("Triggers");
            foreach (ImageTriggerChannelConfiguration trigger in triggers)
                trigger.SaveToXml(xmlOut, bFull);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// A null node leaves everything unchanged. Missing Cameras or Triggers elements keep the
        /// current lists, while present ones replace their list completely.
        /// </summary>
        public virtual void LoadFromXml(XmlNode parentNode, int version)
        {
            if (parentNode == null) return;

            moduleNr = parentNode.LoadElementInt("ModuleNr", moduleNr);
            UserName = parentNode.LoadElementString("UserName", UserName);
            Password = Crypt.Decrypt(parentNode.LoadElementString("Password", ""));
            // InnerXml keeps the fragment as markup, matching the WriteRaw call in SaveToXml.
            var cliData = parentNode["CaptureLoginData"];
            if (cliData != null)
                loginData = cliData.InnerXml;
            else
                loginData = null;

            // The server file configuration and cameras are loaded before the triggers, because
            // UpdateTriggerFileConfigs at the end of this method reads both.
            fileConf.LoadFromXml(parentNode["FileConfiguration"], version, FileConfigModeEnum.Server);
            XmlNode camerasNode = parentNode["Cameras"];
            if (camerasNode != null)
            {
                cameraConfigs.Clear();
                foreach (XmlNode node in camerasNode.ChildNodes)
                {
                    // Uses the parameterless constructor, so a camera whose element lacks
                    // Directory gets an empty directory rather than "Camera i".
                    ImageTriggerCameraConfig cc = new ImageTriggerCameraConfig();
                    cc.LoadFromXml(node, version);
                    cameraConfigs.Add(cc);
                }
            }

            XmlNode triggersNode = parentNode["Triggers"];
            if (triggersNode != null)
            {
                triggers.Clear();
                foreach (XmlNode node in triggersNode.ChildNodes)
                {
                    ImageTriggerChannelConfiguration trigger = new ImageTriggerChannelConfiguration();
                    trigger.LoadFromXml(node, version);
                    triggers.Add(trigger);
                }
                // Sorting by Id makes the in-memory order independent of the saved order. The
                // later pairwise comparison in IsSame relies on this order.
                triggers.Sort();
                UpdateTriggerFileConfigs();
            }
        }

        /// <summary>
        /// Applies the converter to the server file configuration and to each trigger's file
        /// configuration. Camera settings are not touched.
        /// </summary>
        public void ConvertTechnostrings(ConvertTechnostringFunc convert)
        {
            fileConf.ConvertTechnostrings(convert);
            foreach (ImageTriggerChannelConfiguration trigger in triggers)
                trigger.FileConfig.ConvertTechnostrings(convert);
        }

        /// <summary>
        /// Derives each trigger's file configuration from the server settings and its camera.
        /// Directories become the server base or backup path plus the camera directory,
        /// organisation settings are copied, and cleanup is forced to quota mode with the camera's
        /// quota. The camera is found by position, so a trigger whose CameraIndex is not below
        /// CameraConfigs.Count makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void UpdateTriggerFileConfigs()
        {
            foreach (var trigger in triggers)
            {
                int camIdx = trigger.CameraIndex;
                var camConfig = cameraConfigs[camIdx];
                try
                {
                    // For example, C:\ImageData\Press1 combined with "Camera 2" gives
                    // C:\ImageData\Press1\Camera 2. If the camera directory is a rooted path,
                    // Path.Combine returns that path alone.
                    trigger.FileConfig.BaseDirectory = Path.Combine(fileConf.BaseDirectory, camConfig.Directory);
                }
                catch (Exception)
                {
                    // When Path.Combine rejects the paths, both the server directory and the
                    // camera directory are cleaned with CPathCleaner and stored back, which
                    // permanently changes them. They are then combined again, and an exception
                    // from this second attempt reaches the caller.
                    fileConf.BaseDirectory = CPathCleaner.CleanDirectory(fileConf.BaseDirectory);
                    camConfig.Directory = CPathCleaner.CleanDirectory(camConfig.Directory);
                    trigger.FileConfig.BaseDirectory = Path.Combine(fileConf.BaseDirectory, camConfig.Directory);
                }
                try
                {
                    trigger.FileConfig.BackupDirectory = Path.Combine(fileConf.BackupDirectory, camConfig.Directory);
                }
                catch (Exception)
                {
                    fileConf.BackupDirectory = CPathCleaner.CleanDirectory(fileConf.BackupDirectory);
                    // The camera directory may already have been cleaned by the base-directory
                    // branch above. Here it is cleaned again before the backup path is combined.
                    camConfig.Directory = CPathCleaner.CleanDirectory(camConfig.Directory);
                    trigger.FileConfig.BackupDirectory = Path.Combine(fileConf.BackupDirectory, camConfig.Directory);
                }

                // Adds a trailing backslash, so ...\Camera 2 becomes ...\Camera 2\. A path that
                // already ends in one is left as it is.
                if (!trigger.FileConfig.BaseDirectory.EndsWith("\\"))
                    trigger.FileConfig.BaseDirectory = trigger.FileConfig.BaseDirectory + "\\";
                if (!trigger.FileConfig.BackupDirectory.EndsWith("\\"))
                    trigger.FileConfig.BackupDirectory = trigger.FileConfig.BackupDirectory + "\\";

                trigger.FileConfig.DriveUserName = fileConf.DriveUserName;
                trigger.FileConfig.DrivePassword = fileConf.DrivePassword;

                trigger.FileConfig.MaxSubdirs = fileConf.MaxSubdirs;
                trigger.FileConfig.SubDirOrg = fileConf.SubDirOrg;
                trigger.FileConfig.StartOfDay = fileConf.StartOfDay;
                trigger.FileConfig.FirstDayOfWeek = fileConf.FirstDayOfWeek;
                trigger.FileConfig.WeekRule = fileConf.WeekRule;
                trigger.FileConfig.SplitSubdirs = fileConf.SplitSubdirs;
                trigger.FileConfig.ResetFileIndexOnNewDir = fileConf.ResetFileIndexOnNewDir;
                trigger.FileConfig.Use4NumberYears = fileConf.Use4NumberYears;
                
                // These four values are forced on every call, overwriting whatever the trigger's
                // saved file configuration held.
                trigger.FileConfig.AutoCleanup = true;
                trigger.FileConfig.CleanupMode = CleanupModeEnum.Quota;
                trigger.FileConfig.Quota = camConfig.Quota;
                trigger.FileConfig.KeepMinFiles = false;
            }
        }

        /// <summary>
        /// Only grows the camera list. It appends cameras from the current count up to the number
        /// the module needs, which is the last analog signal number plus one and at least 16.
        /// Existing entries are never renamed, and entries beyond that number are never removed.
        /// Unlike the constructor, it needs a non-null module.
        /// </summary>
        public void UpdateCameraConfigs(CModule module)
        {
            int numCams = module.Analog.Length == 0 ? 16 :
                Math.Max((int)module.Analog[module.Analog.Length - 1].Id.SignalNr + 1, 16);
            if (cameraConfigs.Count >= numCams)
                return;
            // For example, with 16 cameras and a last SignalNr of 17, this adds cameras 16 and 17.
            // Each new camera is named "Camera 16" and so on unless a matching signal name exists.
            for (int i = cameraConfigs.Count; i < numCams; ++i)
            {
                cameraConfigs.Add(new ImageTriggerCameraConfig(i));
                var signal = module.Analog.FirstOrDefault(s => s.Id.SignalNr == i);
                if (!string.IsNullOrEmpty(signal?.Name))
                    cameraConfigs[i].Directory = signal.Name;
            }
        }

        /// <summary>
        /// Orders configurations by ascending module number. other must not be null.
        /// </summary>
        public int CompareTo(ImageTriggerServerConfig other)
        {
            return this.moduleNr - other.moduleNr;
        }
    }

    /// <summary>
    /// Subdirectory name and cleanup quota for one camera. Its position in the server's camera list
    /// is its camera index.
    /// </summary>
    [Serializable]
    public class ImageTriggerCameraConfig
    {
        protected string directory;
        protected int quota;

        /// <summary>
        /// Used when loading from XML. The directory starts empty and the quota at 1000.
        /// </summary>
        public ImageTriggerCameraConfig()
        {
            directory = "";
            quota = 1000;
        }

        /// <summary>
        /// Index 3 gives the directory "Camera 3".
        /// </summary>
        public ImageTriggerCameraConfig(int index)
        {
            directory = @"Camera " + index;
            quota = 1000;
        }

        public string Directory
        {
            get { return directory; }
            set { directory = value; }
        }

        public int Quota
        {
            get { return quota; }
            set { quota = value; }
        }

        public virtual bool IsSame(ImageTriggerCameraConfig other)
        {
            if (other == null) return false;

            if (this.directory != other.directory) return false;
            if (this.quota != other.quota) return false;

            return true;
        }

        /// <summary>
        /// Builds a new file configuration for the camera as a whole, with the same derived values
        /// UpdateTriggerFileConfigs writes into a trigger, plus the given extensions (for example,
        /// the list from GetFileExtensionsForCamera). Unlike UpdateTriggerFileConfigs, it does not
        /// clean paths on failure, does not add a trailing backslash, and changes neither this
        /// camera nor the server configuration.
        /// </summary>
        public ArchiverFileConfiguration GetFileConfigForCleanup(ArchiverFileConfiguration serverFileConfig, string fileExtensions)
        {
            return new ArchiverFileConfiguration(0)
            {
                BaseDirectory = Path.Combine(serverFileConfig.BaseDirectory, this.Directory),
                BackupDirectory = Path.Combine(serverFileConfig.BackupDirectory, this.Directory),
                DriveUserName = serverFileConfig.DriveUserName,
                DrivePassword = serverFileConfig.DrivePassword,

                MaxSubdirs = serverFileConfig.MaxSubdirs,
                SubDirOrg = serverFileConfig.SubDirOrg,
                StartOfDay = serverFileConfig.StartOfDay,
                FirstDayOfWeek = serverFileConfig.FirstDayOfWeek,
                WeekRule = serverFileConfig.WeekRule,
                SplitSubdirs = serverFileConfig.SplitSubdirs,
                ResetFileIndexOnNewDir = serverFileConfig.ResetFileIndexOnNewDir,
                Use4NumberYears = serverFileConfig.Use4NumberYears,
                
                AutoCleanup = true,
                CleanupMode = CleanupModeEnum.Quota,
                Quota = this.quota,
                KeepMinFiles = false,
                FileExtension = fileExtensions
            };
        }

        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.AddElement("Directory", directory);
            xmlOut.AddElement("Quota", quota);
        }

        /// <summary>
        /// Reads by element name. The node is dereferenced without a null check.
        /// </summary>
        public virtual void LoadFromXml(XmlNode node, int version)
        {
            directory = node.LoadElementString("Directory", directory);
            quota = node.LoadElementInt("Quota", quota);
        }
    } // class ImageTriggerCameraConfig

    /// <summary>
    /// One trigger channel: its identity, trigger condition, timing, retry count and its own file
    /// configuration. The signal number in Id also encodes the camera index.
    /// </summary>
    [Serializable]
    public class ImageTriggerChannelConfiguration : IComparable<ImageTriggerChannelConfiguration>
    {
        protected bool active;
        protected string name;
        /// <summary>
        /// The tens digit of SignalNr above 400 is the camera index. The units digit is kept
        /// unchanged by the CameraIndex setter.
        /// </summary>
        protected SignalId id;

        protected TimeSpan preTriggerTime;
        protected TimeSpan triggerDeadTime;
        protected ImageTriggerConfiguration startTrigger;
        private ArchiverFileConfiguration fileConfig;
        /// <summary>
        /// Runtime-only flag. It is not saved, not compared by IsSame, and reset to false by both
        /// constructors.
        /// </summary>
        protected bool tempDisabled;
        protected int maxRetries;

        public ImageTriggerChannelConfiguration()
        {
            this.active = true;
            this.name = "Image trigger";
            // Signal number 400 maps to camera 0.
            this.id = new SignalId(0, 400, true);

            this.preTriggerTime = TimeSpan.FromSeconds(0);
            this.startTrigger = new ImageTriggerConfiguration();
            this.triggerDeadTime = TimeSpan.FromSeconds(1.0);
            this.maxRetries = 3;

            this.tempDisabled = false;

            this.fileConfig = new ArchiverFileConfiguration(0);
        }

        /// <summary>
        /// Copies another channel under a new signal number. It keeps src's module number and uses
        /// index as the signal number, so index 412 gives camera 1. The start trigger is copied
        /// into a new object. The new file configuration receives only naming fields, and its
        /// directories and cleanup values stay at their defaults until UpdateTriggerFileConfigs
        /// runs.
        /// </summary>
        public ImageTriggerChannelConfiguration(ImageTriggerChannelConfiguration src, int index)
        {
            this.active = src.Active;
            this.name = src.Name;
            this.id = new SignalId((int)src.Id.ModuleNr, index, true);

            this.preTriggerTime = src.PreTriggerTime;
            this.triggerDeadTime = src.TriggerDeadTime;
            this.startTrigger = new ImageTriggerConfiguration(src.StartTrigger);
            this.maxRetries = src.maxRetries;

            this.tempDisabled = false;

            this.fileConfig = new ArchiverFileConfiguration(index);
            this.fileConfig.BaseFileName = src.FileConfig.BaseFileName;
            this.fileConfig.MaxFileNumber = src.FileConfig.MaxFileNumber;
            this.fileConfig.CurrentFileIndex = src.FileConfig.CurrentFileIndex;
            this.fileConfig.resetFileIndex = src.FileConfig.resetFileIndex;
            this.fileConfig.FileNaming = src.FileConfig.FileNaming;
            this.fileConfig.ReuseTechnoFileName = src.FileConfig.ReuseTechnoFileName;
            this.fileConfig.TechnoFileName = src.FileConfig.TechnoFileName;
            this.fileConfig.TrimAll = src.FileConfig.TrimAll;
            this.fileConfig.FileExtension = src.FileConfig.FileExtension;
        }

        #region Properties

        public SignalId Id
        {
            get { return id; }
            set { id = value; }
        }

        public int CameraIndex
        {
            get
            {
                // Integer division drops the units digit: (423 - 400) / 10 = 2.
                return ((int)id.SignalNr - 400) / 10;
            }
            set
            {
                // Clamps to 0..99 and keeps the units digit. With SignalNr 423 and value 5, the
                // result is 3 + 50 + 400 = 453. A value of 150 is clamped to 99, which gives 3 +
                // 990 + 400 = 1393.
                int val = Math.Max(0, Math.Min(99, value));
                id.SignalNr = (uint)((id.SignalNr % 10) + val * 10 + 400);
            }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public bool TempDisabled
        {
            get { return tempDisabled; }
            set { tempDisabled = value; }
        }

        /// <summary>
        /// Null or empty values are ignored and the previous name stays. For this reason, an empty
        /// Name element in XML does not clear the name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                name = value;
            }
        }

        public TimeSpan PreTriggerTime
        {
            get { return preTriggerTime; }
            set { preTriggerTime = value; }
        }

        public TimeSpan TriggerDeadTime
        {
            get { return triggerDeadTime; }
            set { triggerDeadTime = value; }
        }

        public ImageTriggerConfiguration StartTrigger
        {
            get { return startTrigger; }
            set { startTrigger = value; }
        }

        public ArchiverFileConfiguration FileConfig
        {
            get { return fileConfig; }
            set { fileConfig = value; }
        }

        public int MaxRetries
        {
            get { return maxRetries; }
            set { maxRetries = value; }
        }

        #endregion Properties

        /// <summary>
        /// Unlike the server and camera writers, this wraps its output in its own
        /// ImageTriggerChannel element. The pre-trigger and dead times are stored inside
        /// StartTrigger together with the trigger condition.
        /// </summary>
        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            xmlOut.WriteStartElement("ImageTriggerChannel");
            xmlOut.AddElement("Id", Id.ToString());
            xmlOut.AddElement("Name", Name);
            xmlOut.AddElement("Active", Active);

            xmlOut.WriteStartElement("StartTrigger");
            xmlOut.AddElement("PreTriggerTime", preTriggerTime);
            xmlOut.AddElement("TriggerDeadTime", triggerDeadTime);
            xmlOut.AddElement("TriggerSignal", startTrigger.TriggerSignal.ToString());
            // Stored as the enum's integer value. LoadFromXml casts it back.
            xmlOut.AddElement("TriggerType", (int)startTrigger.Type);
            xmlOut.AddElement("TriggerLevel", startTrigger.Level);
            xmlOut.WriteEndElement();

            fileConfig.SaveToXml(xmlOut, "FileConfiguration", bFull, FileConfigModeEnum.Trigger);
            xmlOut.AddElement("MaxRetries", MaxRetries);

            xmlOut.WriteEndElement();
        }  // public virtual void SaveToXml (XmlWriter xmlOut, bool bFull)

        /// <summary>
        /// A node with any other name is skipped and leaves the defaults in place. The server's
        /// LoadFromXml still adds such a default channel (camera 0) to its list.
        /// </summary>
        public virtual void LoadFromXml(XmlNode videoNode, int version)
        {
            // Assume videoNode is correct xml node
            if (videoNode.Name != "ImageTriggerChannel") return;

            Id = SignalId.Parse(videoNode.LoadElementString("Id", Id.ToString()));
            this.Name = videoNode.LoadElementString("Name", Name);
            this.Active = videoNode.LoadElementBool("Active", Active);

            // Without a StartTrigger element, timing and trigger settings keep their current
            // values.
            XmlNode startTriggerN = videoNode["StartTrigger"];
            if (startTriggerN != null)
            {
                this.preTriggerTime = startTriggerN.LoadElementTimeSpan("PreTriggerTime", PreTriggerTime);
                this.triggerDeadTime = startTriggerN.LoadElementTimeSpan("TriggerDeadTime", TriggerDeadTime);
                this.startTrigger.TriggerSignal = SignalId.Parse(startTriggerN.LoadElementString("TriggerSignal",
                    startTrigger.TriggerSignal.ToString()));
                this.startTrigger.Type = (TriggerType)startTriggerN.LoadElementInt("TriggerType", (int)startTrigger.Type);
                this.startTrigger.Level = startTriggerN.LoadElementDouble("TriggerLevel", startTrigger.Level);
            }

            // Any remaining file settings loaded here for directories and cleanup are overwritten
            // later by the server's UpdateTriggerFileConfigs.
            fileConfig.LoadFromXml(videoNode["FileConfiguration"], version, FileConfigModeEnum.Trigger);
            MaxRetries = videoNode.LoadElementInt("MaxRetries", MaxRetries);
        } // public void LoadFromXml(XmlNode node, int version)

        /// <summary>
        /// Compares everything that is saved to XML. TempDisabled is excluded.
        /// </summary>
        public virtual bool IsSame(ImageTriggerChannelConfiguration channel)
        {
            if (channel == null) return false;

            if (this.Id != channel.Id) return false;
            if (this.Name != channel.Name) return false;
            if (this.Active != channel.Active) return false;

            if (preTriggerTime != channel.PreTriggerTime) return false;
            if (triggerDeadTime != channel.TriggerDeadTime) return false;
            if (!this.StartTrigger.IsSame(channel.StartTrigger)) return false;

            if (!this.fileConfig.IsSame(channel.fileConfig)) return false;
            if (this.MaxRetries != channel.MaxRetries) return false;

            return true;
        }

        /// <summary>
        /// Used by triggers.Sort in the server's LoadFromXml, so the channel order follows
        /// SignalId.CompareTo.
        /// </summary>
        public int CompareTo(ImageTriggerChannelConfiguration other)
        {
            return id.CompareTo(other.id);
        }

    } // public class ImageTriggerChannelConfiguration

    /// <summary>
    /// The condition that fires a trigger channel: the watched signal, the trigger type and the
    /// level. Defaults are signal 0, RisingEdge and level 0.
    /// </summary>
    [Serializable]
    public class ImageTriggerConfiguration
    {
        protected SignalId triggerSignal;
        protected TriggerType type;
        protected double level;

        public ImageTriggerConfiguration()
        {
            this.triggerSignal = new SignalId(0, 0, true);
            this.type = TriggerType.RisingEdge;
            this.level = 0f;
        }

        /// <summary>
        /// Field-by-field copy, used by the channel copy constructor.
        /// </summary>
        public ImageTriggerConfiguration(ImageTriggerConfiguration src)
        {
            this.triggerSignal = src.TriggerSignal;
            this.type = src.Type;
            this.level = src.Level;
        }

        #region Properties

        public SignalId TriggerSignal
        {
            get { return triggerSignal; }
            set { triggerSignal = value; }
        }

        public TriggerType Type
        {
            get { return type; }
            set { type = value; }
        }

        public double Level
        {
            get { return level; }
            set { level = value; }
        }

        #endregion Properties

        /// <summary>
        /// Level is compared with exact floating-point equality, so values that differ only by
        /// rounding count as different. config must not be null.
        /// </summary>
        public bool IsSame(ImageTriggerConfiguration config)
        {
            if (this.TriggerSignal != config.TriggerSignal) return false;
            if (this.Type != config.Type) return false;
            if (this.Level != config.Level) return false;
            return true;
        }
    }  // public class ImageTriggerConfiguration

    /// <summary>
    /// Connection security settings: the chosen mode plus SSL and SASL sub-settings. Both
    /// sub-settings are kept and saved whatever the mode.
    /// </summary>
    [Serializable]
    public class KafkaSecurityConfiguration : IEquatable<KafkaSecurityConfiguration>
    {
        public KafkaSecurityType SecurityType;
        public KafkaSslConfiguration SSLConfig;
        public KafkaSaslConfiguration SASLConfig;

        public KafkaSecurityConfiguration()
        {
            SecurityType = KafkaSecurityType.Plaintext;
            SSLConfig = new KafkaSslConfiguration();
            SASLConfig = new KafkaSaslConfiguration();
        }

        /// <summary>
        /// SSL and SASL sections are always written, even when SecurityType does not use them.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.AddElement("SecurityType", (int)SecurityType);
            xmlOut.WriteStartElement("SSL");
            SSLConfig.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("SASL");
            SASLConfig.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// A missing SSL or SASL element keeps the current sub-object unchanged.
        /// </summary>
        public void LoadFromXml(XmlNode xmlNode)
        {
            SecurityType = (KafkaSecurityType)xmlNode.LoadElementInt("SecurityType", (int)SecurityType);
            var sslNode = xmlNode["SSL"];
            if (sslNode != null)
                SSLConfig.LoadFromXml(sslNode);
            var saslNode = xmlNode["SASL"];
            if (saslNode != null)
                SASLConfig.LoadFromXml(saslNode);
        }

        /// <summary>
        /// Compares the SSL and SASL parts even when SecurityType does not use them.
        /// </summary>
        public bool Equals(KafkaSecurityConfiguration other)
        {
            if (other == null) return false;

            if (SecurityType != other.SecurityType) return false;
            if (!SSLConfig.Equals(other.SSLConfig)) return false;
            if (!SASLConfig.Equals(other.SASLConfig)) return false;

            return true;
        }
    }

    [Serializable]
    public class KafkaSaslConfiguration : IEquatable<KafkaSaslConfiguration>
    {
        public KafkaSaslType SaslType;
        public string Username;
        public string Password;

        public KafkaSaslConfiguration()
        {
            SaslType = KafkaSaslType.Plain;
            Username = "";
            Password = "";
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.AddElement("SaslType", (int)SaslType);
            xmlOut.AddElement("Username", Username);
            // Encrypted on write and decrypted in LoadFromXml.
            xmlOut.AddElement("Password", Crypt.Encrypt(Password));
        }

        public void LoadFromXml(XmlNode xmlNode)
        {
            SaslType = (KafkaSaslType)xmlNode.LoadElementInt("SaslType", (int)SaslType);
            Username = xmlNode.LoadElementString("Username", Username);
            // Here null marks a missing element. A missing Password gives an empty string instead
            // of being passed to Crypt.Decrypt.
            var pwdEnc = xmlNode.LoadElementString("Password", null);
            Password = pwdEnc == null ? "" : Crypt.Decrypt(pwdEnc);
        }

        public bool Equals(KafkaSaslConfiguration other)
        {
            if (other == null) return false;

            if (SaslType != other.SaslType) return false;
            // String == is an ordinal, case-sensitive comparison.
            if (Username != other.Username) return false;
            if (Password != other.Password) return false;
            return true;
        }
    }

    /// <summary>
    /// A certificate referenced by thumbprint, together with the checks it must pass. DisplayName
    /// is only set through the copying constructor.
    /// </summary>
    [Serializable]
    public class KafkaSslCertificateInfo : qualelia.Certificates.ICertificateInfo, IEquatable<KafkaSslCertificateInfo>
    {
        protected string thumbprint;
        protected qualelia.Certificates.CertificateRequirement certReq;
        protected string displayName;

        public KafkaSslCertificateInfo(string thumbprint, bool bClientCert)
        {
            this.thumbprint = thumbprint;
            // Every certificate must be Valid and Trusted. A client certificate must also carry a
            // private key.
            certReq = qualelia.Certificates.CertificateRequirement.Valid
                | qualelia.Certificates.CertificateRequirement.Trusted;
            if (bClientCert)
                certReq |= qualelia.Certificates.CertificateRequirement.PrivateKey;
        }

        /// <summary>
        /// Copies the thumbprint and requirements under a new display name. The first constructor
        /// leaves displayName null.
        /// </summary>
        public KafkaSslCertificateInfo(KafkaSslCertificateInfo src, string displayName)
        {
            thumbprint = src.thumbprint;
            certReq = src.certReq;
            this.displayName = displayName;
        }

        public string Thumbprint
        {
            get { return thumbprint; }
            set { this.thumbprint = value; }
        }

        public qualelia.Certificates.CertificateRequirement CertificateRequirements
        {
            get { return this.certReq; }
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        /// <summary>
        /// Thumbprints match ignoring case, and requirements must be identical. DisplayName is
        /// ignored.
        /// </summary>
        public bool Equals(KafkaSslCertificateInfo other)
        {
            if (other == null) return false;
            if (certReq != other.certReq) return false;
            if (string.Compare(thumbprint, other.thumbprint, true) != 0) return false;
            return true;
        }
    }

    [Serializable]
    public class KafkaSslConfiguration : IEquatable<KafkaSslConfiguration>
    {
        public KafkaSslCertificateInfo CACert;
        public KafkaSslCertificateInfo ClientCert;
        public bool EnableVerification;

        public KafkaSslConfiguration()
        {
            // Both thumbprints start empty. The CA slot does not require a private key, but the
            // client slot does.
            CACert = new KafkaSslCertificateInfo("", false);
            ClientCert = new KafkaSslCertificateInfo("", true);
            EnableVerification = true;
        }

        /// <summary>
        /// Only the thumbprints and the flag are saved. Requirements are rebuilt on load from the
        /// slot each thumbprint sits in, and display names are not stored.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.AddElement("CaThumbprint", CACert.Thumbprint);
            xmlOut.AddElement("ClientThumbprint", ClientCert.Thumbprint);
            xmlOut.AddElement("EnableVerification", EnableVerification);
        }

        public void LoadFromXml(XmlNode xmlNode)
        {
            // Replaces both objects, so any display name set earlier is dropped after a load.
            CACert = new KafkaSslCertificateInfo(xmlNode.LoadElementString("CaThumbprint", CACert.Thumbprint), false);
            ClientCert = new KafkaSslCertificateInfo(xmlNode.LoadElementString("ClientThumbprint", ClientCert.Thumbprint), true);
            EnableVerification = xmlNode.LoadElementBool("EnableVerification", EnableVerification);
        }

        public bool Equals(KafkaSslConfiguration other)
        {
            if (other == null) return false;

            if (!CACert.Equals(other.CACert)) return false;
            if (!ClientCert.Equals(other.ClientCert)) return false;
            if (EnableVerification != other.EnableVerification) return false;

            return true;
        }
    }
}
