using qualelia.Utility;
using System;
using System.Collections.Generic;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Snapshot of the whole archiver's state. The Serializable mark lets the runtime's binary
    /// serializer copy it.
    /// </summary>
    [Serializable]
    public class ArchStatus
    {
        /// <summary>
        /// Is the Archiver active
        /// </summary>
        public bool Running;

        /// <summary>
        /// 0 if not being controlled
        /// else the number corresponding to the start bit in DWORD
        /// </summary>
        public int MultiStationMode;

        /// <summary>
        /// one entry per level
        /// </summary>
        public ArchiverLevelStatus[] Levels;
        /// <summary>
        /// status of the QDR level, null if qdr not present in configuration
        /// </summary>
        public ArchiverQdrStatus QdrLevel;

        /// <summary>
        /// If a HDArchiverLevel is present in configuration this is not null
        /// </summary>
        public HDArchiverLevelStatus[] HDLevels;
        /// <summary>
        /// If a DBArchiverLevel is present in configuration this is not null
        /// </summary>
        public DBArchiverLevelStatus[] DBLevels;

        /// <summary>
        /// No null rule is documented for these arrays, so treat null as possible.
        /// </summary>
        public KafkaArchiverLevelStatus[] KafkaLevels;

        public MindSphereArchiverLevelStatus[] MindSphereLevels;
        public MqttArchiverLevelStatus[] MqttLevels;
    }

    /// <summary>
    /// Status of one processing level. Files holds one entry per archive file it reports.
    /// </summary>
    [Serializable]
    public class ArchiverLevelStatus
    {
        public bool Active;

        /// <summary>
        /// The human readable name of the processing level, may contain spaces for the user to read
        /// </summary>
        public string Name;
        public bool UnconditionalStart;
        public bool UnconditionalStop;

        public ArchiverFileStatus[] Files;
    }

    [Serializable]
    public class ArchiverFileStatus
    {
        /// <summary>
        /// the full path to the archive file
        /// </summary>
        public string FileName;
        public ArchiverFileStatusEnum Status;
        /// <summary>
        /// overall recorded time for current file
        /// </summary>
        public TimeSpan RecordedTime;
    }

    /// <summary>
    /// Pairs a product name with its last file. In these types it appears only in
    /// ArchiverQdrStatus.
    /// </summary>
    [Serializable]
    public class ArchiverProductFileStatus
    {
        public string Name;
        public string LastFile;
    }

    [Serializable]
    public class ArchiverQdrStatus
    {
        public bool Active;
        public bool Synchronized;
        public ArchiverMLStatus[] MLs;
        /// <summary>
        /// M (meters) or I (inches)
        /// </summary>
        public string UnitOfLength;

        public ArchiverProductFileStatus[] ProductFiles;
    }

    [Serializable]
    public class ArchiverMLStatus
    {
        /// <summary>
        /// the full path to the archive file
        /// </summary>
        public string FileName;
        public ArchiverFileStatusEnum Status;
        /// <summary>
        /// overall recorded time for current file
        /// </summary>
        public TimeSpan RecordedTime;
        /// <summary>
        /// Coil ID or -1 (if no coilidsource monitored).
        /// Valid for Recording and ClosingFile
        /// </summary>
        public float CoilID;
        /// <summary>
        /// Length in meter with two digit precision between the 2 leading edge sensors
        /// </summary>
        public float Length;
        /// <summary>
        /// Pass is 0 before a first pass is completed, 1 after a first pass, etc.
        /// </summary>
        public int Pass;
    }

    [Serializable]
    public class HDArchiverLevelStatus
    {
        /// <summary>
        /// Is the processing level recording
        /// </summary>
        public bool Active;
        /// <summary>
        /// The human readable name of the processing level, may contain spaces for the user to read
        /// </summary>
        public string Name;
        public HDArchiverLevelStatusEnum Status;
        /// <summary>
        /// Throughput is held as text, so it cannot be summed or compared numerically.
        /// </summary>
        public string Throughput;

        public DataStoreType DataStoreType;
    }

    /// <summary>
    /// Mls is created empty in the constructor, so a fresh instance never has a null list.
    /// </summary>
    [Serializable]
    public class HDLengthLevelStatus : HDArchiverLevelStatus
    {
        public List<HDMeasuringLocationStatus> Mls;

        public HDLengthLevelStatus():base()
        {
            Mls = new List<HDMeasuringLocationStatus>();
        }
    }

    [Serializable]
    public class HDMeasuringLocationStatus
    {
        public string Name;
        public string CoilId;
        public string Length;

        /// <summary>
        /// There is no parameterless constructor. CoilId and Length remain null until assigned.
        /// </summary>
        public HDMeasuringLocationStatus(string name)
        {
            Name = name;
        }
    }

}
