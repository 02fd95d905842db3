/*
 * Base class for file listers that rescan on a background thread. The constructor starts a
 * below-normal background thread that calls the subclass's Scan, stores the result, raises
 * FileListUpdated, and then waits on an AutoResetEvent. The thread runs again when Rescan sets
 * that event, and ends when Stop sets bShouldStop and wakes it. GetFile reads the latest list by
 * index from any thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using qualelia.Logging;

namespace qualelia.Client.View.Plr.FileEnum
{
    internal abstract class FileEnum : IFileEnum, IDisposable
    {
        public event Action<IFileEnum> FileListUpdated;
        protected FileEnumSettings settings;

        protected abstract List<FileNameTimePair> Scan();

        protected FileEnum(FileEnumSettings settings)
        {
            this.settings = settings;
            // Start is virtual and called from the base constructor, so overrides run, and the
            // thread may already be scanning, before the derived constructor body executes.
            Start();
        }

        public FileEnumSettings Settings => settings;

        public string GetFile(int n)
        {
            // Reads the field once so that a list replaced by the scanner thread cannot change
            // between the bounds check and the indexing. Index 0 is the newest file. Before the
            // first scan, or for an out-of-range index, it returns null.
            var localFiles = files;
            if(localFiles != null && n < localFiles.Count && n >= 0)
                return localFiles[n].FileName;
            else
                return null;
        }

        public void Dispose()
        {
            Stop();
        }

        protected virtual void Start()
        {
            bShouldStop = false;
            scanEvent = new AutoResetEvent(false);
            thread = new Thread(ThreadRun) {
                                               Name = string.Format("Scanner thread on {0}", settings),
                                               IsBackground = true,
                                               Priority = ThreadPriority.BelowNormal
                                           };
            thread.Start();
        }

        /// <summary>
        /// Waits up to five seconds for the thread. The event is disposed only if the thread has
        /// ended, because a thread still running could wait on it. The thread field is cleared
        /// either way, so a second Stop returns at once.
        /// </summary>
        protected virtual void Stop()
        {
            if(thread == null)
                return;

            bShouldStop = true;
            scanEvent.Set();
            if(thread.Join(TimeSpan.FromSeconds(5.0))) {
                scanEvent.Dispose();
                scanEvent = null;
            }

            thread = null;
        }

        protected void Rescan()
        {
            // After a completed Stop the event is null, so Rescan does nothing.
            scanEvent?.Set();
        }

        protected bool ShouldStop()
        {
            return bShouldStop;
        }

        private void ThreadRun()
        {
            try
            {
                while(!bShouldStop)
                {
                    try
                    {
                        // Scan may return null, and this replaces the list, so GetFile then
                        // returns null for every index.
                        files = Scan();
                        FileListUpdated?.Invoke(this);
                    }
                    catch(Exception ex)
                    {
                        qualeliaLogger.DebugFormat("Exception in ThreadRun.Scan {0}", ex);
                    }

                    // An AutoResetEvent merges several Rescan calls made during a scan into a
                    // single extra pass.
                    scanEvent.WaitOne();
                }
            }
            catch(Exception ex)
            {
                qualeliaLogger.DebugFormat("Unexpected error in FileEnum.ThreadRun: {0}", ex);
            }
        }

        /// <summary>
        /// Opens the file for reading while allowing other readers, and closes it at once. Any
        /// exception, such as the file being locked or missing, gives false.
        /// </summary>
        protected bool IsFileOpenable(string fileName)
        {
            try
            {
                using(System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {

                }
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        protected struct FileNameTimePair : IComparable<FileNameTimePair>
        {
            public FileNameTimePair(string fileName, DateTime time)
            {
                FileName = fileName;
                this.time = time;
            }

            public readonly string FileName;
            private readonly DateTime time;

            public int CompareTo(FileNameTimePair other)
            {
                // The comparison is negated so that newer times sort first. Equal times fall back
                // to an ordinal comparison of the names. For example, a file written at 10:00
                // sorts before one written at 09:00.
                var ret = -time.CompareTo(other.time);
                if(ret == 0)
                    return string.Compare(FileName, other.FileName, StringComparison.Ordinal);
                return ret;
            }
        }

        private List<FileNameTimePair> files;
        private Thread thread;
        private AutoResetEvent scanEvent;
        private volatile bool bShouldStop = false;
    }
}
