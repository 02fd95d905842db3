/*
 * Serializable diagnostics for Inspectra snapshot writing and calculation threads. Snapshot state
 * nests from InspectraSnapshotDiagnose through one entry per module down to one entry per
 * submodule, each holding file counters, the last files written and the progress of buffer jobs.
 * Thread state is reported as one module object per module, each pointing at a thread object that
 * can be sorted by ThreadNumber. All of these module objects are gathered in
 * InspectraThreadsDiagnoseObject together with DiagnoseIntervalTicks.
 */
using System;

namespace qualelia
{
    [Serializable]
    public class InspectraSubModuleSnapshotDiagnose
    {
        public Int32 ModuleNumber;
        public Int32 SubModuleIndex;
        public Int32 NbFilesWrittenBackupDir;
        public Int32 NbFilesWritenBaseDir;
        public Int32 NbFilesWrittenFailed;
        public Int32 NbFilesWrittenPeriodic;
        public Int32 NbFilesWrittenExternalTrigger;
        public Int64 LastFileTime;
        public SnapshotFileLocation LastFileLocationSpectrum;
        public SnapshotFileLocation LastFileLocationTime;
        public Boolean LastPeriodic;
        public String LastFileUncSpectrum;
        public String LastFileUncTime;
        public SnapshotBufferProgress[] BufferProcesses;
        public int QueuedBufferProcesses;

        /// <summary>
        /// Counts the last-file locations that are set. It gives 0 when both are None, 1 when only
        /// the spectrum file or only the time file has a location, and 2 when both do.
        /// </summary>
        public int NbFiles
        {
            get
            {
                int nb = 0;
                if (LastFileLocationSpectrum != SnapshotFileLocation.None)
                    nb++;
                if (LastFileLocationTime != SnapshotFileLocation.None)
                    nb++;
                return nb;
            }
        }

    }

    [Serializable]
    public class SnapshotBufferProgress
    {
        public Double Percentage;
        public Boolean Periodic;
        public Int32 JobNumber;
    }

    [Serializable]
    public class InspectraModuleSnapshotDiagnose
    {
        public Int32 ModuleNumber;
        /// <summary>
        /// Null until assigned. Like InspectraSnapshotDiagnose, this class has no constructor that
        /// creates its list.
        /// </summary>
        public System.Collections.Generic.List<InspectraSubModuleSnapshotDiagnose> SubModuleDiagnoseObjects;
        public Int32 SnapshotsInterrupted;
    }

    [Serializable]
    public class InspectraSnapshotDiagnose
    {
        public System.Collections.Generic.List<InspectraModuleSnapshotDiagnose> ModuleDiagnoseObjects;
        public Int32 InputBufferSizeBytes;
        public Int32 InputBufferSizeBytesMax;
        public Boolean ServerIsRunning;
        public Boolean SnapshotWritingStopped;
    }

    [Serializable]
    public class OneInspectraThreadDiagnoseObject : IComparable, IComparable<OneInspectraThreadDiagnoseObject>
    {
        public Double PercentSpent;
        public Double PercentSpentMax;
        public Int32 NbJobsQueued;
        public Int32 NbJobsQueuedMax;
        public Int32 NbJobsSkipped;
        public InspectraThreadStatus Status;
        public Int32 ThreadNumber;// this is NOT the .NET thread ID

        /// <summary>
        /// Ordering uses ThreadNumber only, so sorting a list of these puts threads in number order
        /// regardless of load or status.
        /// </summary>
        public Int32 CompareTo(OneInspectraThreadDiagnoseObject other)
        {
            return ThreadNumber.CompareTo(other.ThreadNumber);
        }

        /// <summary>
        /// The non-generic form casts with as and passes the result to the typed CompareTo.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            OneInspectraThreadDiagnoseObject other = obj as OneInspectraThreadDiagnoseObject;
            return CompareTo(other);
        }
    }
    [Serializable]
    public class OneInspectraModuleDiagnoseObject
    {
        /// <summary>
        /// Parameters come in a different order than the fields are declared: the thread object is
        /// first and the module number is second.
        /// </summary>
        public OneInspectraModuleDiagnoseObject(OneInspectraThreadDiagnoseObject threadDiagnoseObject,
            Int32 moduleNumber,
            Int32 nbJobsQueued,
            Int32 nbJobsQueuedMax,
            Int32 nbJobsDone,
            Double nbBinsPerSecond,
            Double percentSpent,
            Double percentSpentMax,
            Int32 nbJobsSkipped)
        {
            ModuleNumber = moduleNumber;
            ThreadDiagnoseObject = threadDiagnoseObject;
            NbJobsQueued = nbJobsQueued;
            NbJobsQueuedMax = nbJobsQueuedMax;
            NbJobsDone = nbJobsDone;
            NbBinsPerSecond = nbBinsPerSecond;
            PercentSpent = percentSpent;
            PercentSpentMax = percentSpentMax;
            NbJobsSkipped = nbJobsSkipped;
        }

        public OneInspectraThreadDiagnoseObject ThreadDiagnoseObject;
        public Int32 NbJobsQueued;
        public Int32 NbJobsQueuedMax;
        public Int32 NbJobsDone;
        public Double NbBinsPerSecond;
        public Double PercentSpent;
        public Double PercentSpentMax;
        public Int32 ModuleNumber;
        public Int32 NbJobsSkipped;
    }

    [Serializable]
    public class InspectraThreadsDiagnoseObject
    {
        public System.Collections.Generic.List<OneInspectraModuleDiagnoseObject> ModuleDiagnoseObjects;
        public Int64 DiagnoseIntervalTicks;
        /// <summary>
        /// Starts with an empty module list, so entries can be added straight away.
        /// </summary>
        public InspectraThreadsDiagnoseObject()
        {
            ModuleDiagnoseObjects = new System.Collections.Generic.List<OneInspectraModuleDiagnoseObject>();
        }
    }
}
