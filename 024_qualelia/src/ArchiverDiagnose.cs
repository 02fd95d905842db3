/*
 * Serializable data objects that carry archiver diagnostics: a request naming what to diagnose,
 * manual trigger entries, per-store performance figures, buffer fill levels, and a list of topic
 * names with an error text. Requests are built through one of three constructors that set
 * RequestType and optionally DataStoreId; the other types are plain field holders.
 * ArchiverPerformanceDiag collects one StorePerformanceDiag per store in its Stores list, next to
 * its own thread load figures and processing stats.
 */
using System;
using System.Runtime.InteropServices;
using qualelia.Server.Archiver;
using System.Collections.Generic;

namespace qualelia
{
    /// <summary>
    /// Fields that the chosen constructor leaves unset keep their defaults: zero for Id, Offset and
    /// Size, and Guid.Empty for DataStoreId.
    /// </summary>
    [Serializable]
    public class ArchiverDiagnoseRequest
    {
        public ArchiverDiagnoseRequestType RequestType;
        public Int32 Id;
        public Int32 Offset;
        public Int32 Size;
        public Guid DataStoreId;

        /// <summary>
        /// Leaves every field at its default, including the zero value of the enum for RequestType.
        /// </summary>
        public ArchiverDiagnoseRequest()
        {
        }

        public ArchiverDiagnoseRequest(ArchiverDiagnoseRequestType type)
        {
            RequestType = type;
        }

        public ArchiverDiagnoseRequest(ArchiverDiagnoseRequestType type, Guid dataStoreId)
        {
            RequestType = type;
            DataStoreId = dataStoreId;
        }
    }

    [Serializable]
    public class ArchiverManualTriggerDiag
    {
        public String Name;
        public bool AllowStart;     // mag hij starten?
        public bool AllowStop;      // mag hij stoppen?
        public int LevelIndex;      // Wat is het index-nummer van de item, eigenlijk pos in de lijst

        public ArchiverManualTriggerDiag(String name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns only Name, so the entry shows as its name wherever it is turned into a string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    
    [Serializable]
    public class ArchiverPerformanceDiag
    {
        public Int32 Status; // damage state

        public Single AcqThreadLoadAct;
        public Single AcqThreadLoadAvg;
        public Single AcqThreadLoadMax;

        public List<StorePerformanceDiag> Stores;

        public ArchiverProcessingStats ProcessingStats;

        /// <summary>
        /// Stores starts as an empty list, so callers can add store entries without a null check.
        /// </summary>
        public ArchiverPerformanceDiag()
        {
            Stores = new List<StorePerformanceDiag>();
        }
    }

    [Serializable]
    public class StorePerformanceDiag
    {
        public DataStoreType StoreType;
        public string Name = "";
        public string Disk;
        public string ThreadName;
        
        public float WriterThreadLoadAct = 0.0f;
        public float WriterThreadLoadAvg = 0.0f;
        public float WriterThreadLoadMax = 0.0f;

        public float AcqThreadLoadAct = 0.0f;
        public float AcqThreadLoadAvg = 0.0f;
        public float AcqThreadLoadMax = 0.0f;

        public Single WriteSpeedAct = 0.0f;
        public Single WriteSpeedAvg = 0.0f;
        public Single WriteSpeedMax = 0.0f;
        
        public Single BufferSizeAct = 0.0f;
        public Single BufferSizeAvg = 0.0f;
        public Single BufferSizeMax = 0.0f;

        public bool HasSecondLevelBuffer = false;
        public Single SecondLevelBufferSizeAct = 0.0f;
        public Single SecondLevelBufferSizeAvg = 0.0f;
        public Single SecondLevelBufferSizeMax = 0.0f;

        /// <summary>
        /// Name and Disk come from the caller, ThreadName starts empty, and every load, speed and
        /// buffer figure starts at zero.
        /// </summary>
        public StorePerformanceDiag(DataStoreType type, string name, string disk)
        {
            StoreType = type;
            Name = name;
            Disk = disk;
            ThreadName = "";
        }
    }

    [Serializable]
    public class DBStoreBufferSize
    {
        public Double SizeInMB;
        public TimeSpan EstimatedTime;
        public Double SecondLevelSizeInGB;
        public TimeSpan EstimatedSecondLevelTime;
        public Double MemoryFillLevel;
        public Double FileFillLevel;
        public Double FileAllocatedSize;
        public DateTime LastMemoryItemRemoved;
        public DateTime LastFileItemRemoved;
    }

    [Serializable]
    public class KafkaTopicsCollection
    {
        public string ErrorMsg;
        public string[] Topics;
    }
}
