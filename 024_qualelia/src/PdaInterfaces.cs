/*
 * Serializable exception and record types: exceptions for login, access, version and
 * client-license failures, and records for validation messages, connected clients, license state,
 * server versions, files, directory entries and project contents. The exceptions that carry extra
 * fields write them after base.GetObjectData and read them back in the protected constructor under
 * the same keys. ClientInfo, LicenseInfo and PdaServerVersionInfo instead pass their whole
 * declared field set through SerializationHelper, so a field added to one of them is written and
 * read without further code. File-based records read size, timestamp or version from the local
 * file system when constructed.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Net;

namespace qualelia
{
    #region Exceptions
    [Serializable]
    public class QualeliaLoginException : Exception
    {
        public QualeliaLoginException(string msg) : base(msg) { }

        protected QualeliaLoginException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class QualeliaAccessDeniedException : Exception
    {
        public QualeliaAccessDeniedException(string msg) : base(msg) { }

        protected QualeliaAccessDeniedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class QualeliaIncompatibleVersionException : Exception
    {
        /// <summary>
        /// Stored under the key "VersionStr" rather than under the field name, so the constructor
        /// and GetObjectData below must use the same key.
        /// </summary>
        public string Version;

        public QualeliaIncompatibleVersionException(string msg, string version)
            : base(msg)
        {
            this.Version = version;
        }

        protected QualeliaIncompatibleVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the key that GetObjectData writes; GetString throws if the stream lacks it.
            Version = info.GetString("VersionStr");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call comes first so the message and stack data are stored along with the
            // extra entry.
            base.GetObjectData(info, context);
            info.AddValue("VersionStr", Version);
        }
    }

    [Serializable]
    public class QualeliaNoMoreClientLicenseException : Exception
    {
        public ClientInfo[] Clients;
        public bool IsPasswordProtected;

        public QualeliaNoMoreClientLicenseException(string msg, ClientInfo[] clients, bool isPasswordProtected)
            : base(msg)
        {
            Clients = clients;
            IsPasswordProtected = isPasswordProtected;
        }

        protected QualeliaNoMoreClientLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The as-cast gives null instead of throwing when the stored value is not a ClientInfo
            // array.
            Clients = info.GetValue("Clients", typeof(ClientInfo[])) as ClientInfo[];
            // The key "Password" holds IsPasswordProtected; both key names here must match those
            // in GetObjectData.
            IsPasswordProtected = info.GetBoolean("Password");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Clients", Clients);
            info.AddValue("Password", IsPasswordProtected);
        }
    }
    #endregion


    #region custom classes
    [Serializable]
    public class ValidationMessage
    {
        public int level;
        public qualeliaMessageType type;
        public string message;
        public int imageIndex;
        public bool overwrite;					//if true then the previous message is overwritten by this message
        public int subTreeId;
        public int parentSubTreeId;

        /// <summary>
        /// The constructors chain to the full form, defaulting to no overwrite and sub-tree id 0;
        /// parentSubTreeId always starts at 0 and is assigned afterwards when a parent exists.
        /// </summary>
        public ValidationMessage(int level, qualeliaMessageType type, string msg, int index)
            : this(level, type, msg, index, false, 0)
        { }

        public ValidationMessage(int level, qualeliaMessageType type, string msg, int index, bool overwrite)
            : this(level, type, msg, index, overwrite, 0)
        { }

        public ValidationMessage(int level, qualeliaMessageType type, string msg, int index, bool overwrite, int subTreeId)
        {
            this.level = level;
            this.type = type;
            this.message = msg;
            this.imageIndex = index;
            this.overwrite = overwrite;
            this.subTreeId = subTreeId;
            this.parentSubTreeId = 0;
        }
    }

    [Serializable]
    public class ClientInfo : ISerializable
    {
        public string ClientName;
        public string UserName;
        public DateTime ConnectionTime;
        public SignalId[] RequestedSignals;//signal id's that are used on this client, can be null if "none" or unknown!
        public bool LiteMode;
        public int[] AcquiredLicenses;// list of license types packed with types_add * (client_number - 1)
        public string IPAddress;
        public bool LocalClient;
        public string ClientVersion;
        public bool MainSecure;
        public bool DataSecure;

        public ClientInfo() { }

        /// <summary>
        /// Sends every field declared on ClientInfo, public or private, with a version entry of 1;
        /// because the helper looks only at fields declared on the passed type, a subclass's own
        /// fields are not covered by this call.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Serialize(this, typeof(ClientInfo), info);
        }

        /// <summary>
        /// Entries missing from the stream leave their fields at default values, because the helper
        /// ignores read failures, so a stream written before a field was added still loads.
        /// </summary>
        protected ClientInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Deserialize(this, typeof(ClientInfo), info);
        }
    }

    [Serializable]
    public class LicenseInfo : ISerializable
    {
        public bool LicenseOk;
        public bool DongleFound;
        public string HWid;
        public string Customer;
        public string SerialNr;
        public int DaysRemaining;		//in full days
        public int DemoDaysRemaining;	//in full days
        public byte[] Options;			//from the HDTM
        public byte[] DemoOptions;		//from the HDTM
        public int ActiveClients;		//amount of clients logged on because LicenseCheck information can change with clientLogons.
        public DateTime QdrDongleReplaceTime;//time when the Quadro dongle was become bad and will be replaced, DateTime.MinValue means no dongle problem
        public string DongleType;

        // EUP relevant information
        public int EupDays;
        public int EupBuildDays;
        public int EupTrialDays;
        public bool EupTrialActivated;

        /// <summary>
        /// Counts EupDays whole days from a fixed UTC epoch, and a negative count yields
        /// DateTime.MinValue. Example: EupDays 10 gives the epoch plus ten days.
        /// </summary>
        public DateTime EupDate { get { return (EupDays >= 0) ? (new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc) + TimeSpan.FromDays(EupDays)) : DateTime.MinValue; } }
        /// <summary>
        /// Uses the same epoch without a negative check, so a negative EupBuildDays yields a date
        /// before the epoch.
        /// </summary>
        public DateTime EupBuildDate { get { return new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc) + TimeSpan.FromDays(EupBuildDays); } }
        /// <summary>
        /// True only when a dongle is present, EupDays is below EupBuildDays, EupTrialDays is not
        /// negative and the trial is switched on. Example: EupDays 100, EupBuildDays 120,
        /// EupTrialDays 0, activated, dongle found gives true; with EupDays 120 it gives false.
        /// </summary>
        public bool IsEupTrialActive { get { return DongleFound && (EupDays < EupBuildDays) && (EupTrialDays >= 0) && EupTrialActivated; } }
        /// <summary>
        /// 65534 and below count as inside the region; 65535 and above do not.
        /// </summary>
        public bool InEupRegion { get { return EupDays < 65535; } }


        public LicenseInfo()
        {
            // The same value as default(DateTime), so an object deserialized without this entry
            // reads the same as a fresh one.
            QdrDongleReplaceTime = DateTime.MinValue;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Serialize(this, typeof(LicenseInfo), info);
        }

        protected LicenseInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Deserialize(this, typeof(LicenseInfo), info);
        }
    }

    [Serializable]
    public class PdaServerVersionInfo : ISerializable
    {
        [Serializable]
        public struct LoadedDll
        {
            public string Name; //does not include extension ".dll"
            public string Version;
        }

        public string MainVersion;
        public string DongleVersion;
        public string DriverVersion;
        public LoadedDll[] Dlls;

        public PdaServerVersionInfo()
        {
            Dlls = new LoadedDll[0]; //is initialized to null by default, but should be empty array
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Serialize(this, typeof(PdaServerVersionInfo), info);
        }

        /// <summary>
        /// Only the parameterless constructor sets Dlls to an empty array, so if the stream lacks
        /// the entry the field stays null here.
        /// </summary>
        protected PdaServerVersionInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Deserialize(this, typeof(PdaServerVersionInfo), info);
        }
    }


    [Serializable]
    public class ServerFileInfo
    {
        public string LocalFileName;
        public string UNCFileName;
        public DateTime LastWriteTimeUtc;
        public long FileSize;

        public ServerFileInfo(string fileName)
        {
            LocalFileName = fileName;
            // The UNC form is computed once at construction and is not refreshed if shares change
            // later.
            UNCFileName = qualelia.Utility.Shares.PathToUnc(fileName, true);
            // Reads the live file; FileInfo.Length throws FileNotFoundException when the file does
            // not exist, so construction fails for a missing path.
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
            LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
            FileSize = fileInfo.Length;
        }

        /// <summary>
        /// Takes the timestamp and size from the caller instead of reading the file's metadata.
        /// </summary>
        public ServerFileInfo(string fileName, DateTime lastWrite, long size)
        {
            LocalFileName = fileName;
            UNCFileName = qualelia.Utility.Shares.PathToUnc(fileName, true);
            LastWriteTimeUtc = lastWrite;
            FileSize = size;
        }
    }

    // A Filesystemenry contains the name of a file or a directory
    // For the names the servers view of the file system is used
    [Serializable]
    public class FileSystemEntry
    {
        public FileSystemEntry(string name, bool isFile)
        {
            Name = name;
            IsFile = isFile;
        }
        public string Name;
        public bool IsFile;
    }


    [Serializable]
    public class PdaProjectInformation
    {
        public System.Collections.Generic.List<string> Users;
        public bool UserManagementIncluded;
        public bool SACIncluded;
        public List<ProjectServerPluginInfo> ServerPlugins;
        public List<string> RetentiveModules;
        public List<ProjectAddressBookInfo> AddressBooks;

        /// <summary>
        /// Every list starts null, because this constructor creates none of them.
        /// </summary>
        public PdaProjectInformation()
        {
        }
    }

    [Serializable]
    public class ProjectAddressBookInfo
    {
        public string Name;
        public AddressBookFileInfo ProjectFile;
        public AddressBookFileInfo LoadedFile;

        /// <summary>
        /// Both file records start null.
        /// </summary>
        public ProjectAddressBookInfo()
        {
        }
    }

    [Serializable]
    public class AddressBookFileInfo
    {
        public long Size;
        public DateTime Created;

        public AddressBookFileInfo(long size, DateTime time)
        {
            this.Size = size;
            this.Created = time;
        }
    }

    [Serializable]
    public class ProjectServerPluginInfo
    {
        public string Name;
        public PluginFileInfo ProjectFile;
        public PluginFileInfo LoadedFile;

        public ProjectServerPluginInfo()
        {
        }
    }

    [Serializable]
    public class PluginFileInfo
    {
        public int Size;
        public string Version;

        /// <summary>
        /// Reads the size and version from the file on disk; Length throws if the file is missing.
        /// </summary>
        public PluginFileInfo(string fileName)
        {
            System.IO.FileInfo info = new System.IO.FileInfo(fileName);
            Size = (int)info.Length;
            // A missing FileVersion becomes an empty string, so Version is never null.
            Version = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName)?.FileVersion ?? "";
        }
    }

    [Serializable]
    public class PdaProjectSettings
    {
        public string LastSavedFile;

        public PdaProjectSettings()
        {
            LastSavedFile = null;
        }

        /// <summary>
        /// The parameterless form leaves LastSavedFile null; this form stores the given name
        /// unchanged.
        /// </summary>
        public PdaProjectSettings(string lastSavedFile)
        {
            LastSavedFile = lastSavedFile;
        }
    }

    [Serializable]
    public class PdaProjectOptions
    {
        public bool UserLayouts, UserManagement, SAC, ServerPlugins, LoadRetentiveValues, AddressBooks;
        public PdaProjectSettings ProjectSettings;

        public string[] AddressBooksToLoad;

        public List<string> UserLayoutsToLoad;

        /// <summary>
        /// The constructor sets nothing, so every flag starts false and ProjectSettings,
        /// AddressBooksToLoad and UserLayoutsToLoad start null.
        /// </summary>
        public PdaProjectOptions() { }
    }

    
    #endregion
}
