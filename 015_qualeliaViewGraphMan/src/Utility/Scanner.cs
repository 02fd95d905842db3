/*
 * Base class for file scanners that run on one background thread. Start launches the thread, which
 * calls Scan once and then blocks on an auto-reset event. Rescan sets that event to trigger
 * another pass. Stop raises a flag, wakes the thread and waits for it to end. An exception from
 * Scan is logged and does not end the loop. Subclasses report results through OnFileFound and
 * OnFileNotFound, which run on the scanner thread. They can poll ShouldStop to cut a long scan
 * short.
 */
using System;
using System.Threading;

namespace qualelia.View.GraphMan.Utility
{
    internal abstract class Scanner
    {
        public delegate void FileFoundEvent(string fileName);

        public delegate void FileNotFoundEvent(string searchPath);

        private readonly AutoResetEvent scanEvent = new AutoResetEvent(false);
        private Thread thread;
        private volatile bool shouldStop;

        public event FileFoundEvent FileFound;
        public event FileNotFoundEvent FileNotFound;

        protected abstract void Scan();

        public virtual void SetTextChannelValue(string textChannelValue)
        {
        }

        public void Dispose()
        {
            Stop();
        }

        public void Rescan()
        {
            scanEvent.Set();
        }

        public void Start()
        {
            // The thread field is never cleared, so a second Start throws even after Stop.
            if (thread != null)
                throw new Exception("FileScanner already started");

            shouldStop = false;
            thread = new Thread(ThreadStart)
            {
                IsBackground = true,
                Name = "Offline trend graph Scanner"
            };

            thread.Start();
        }

        public void Stop()
        {
            // A repeated Stop returns at once.
            if (shouldStop)
                return;

            shouldStop = true;
            scanEvent.Set();
            int timeout = 30*1000;
            // Waits at most 30 s; if Scan is still busy, Stop returns while the background thread
            // keeps running.
            thread.Join(timeout);
        }

        private void ThreadStart()
        {
            while (!shouldStop)
            {
                try
                {
                    Scan();
                }
                catch (Exception ex)
                {
                    qualelia.Logging.qualeliaLogger.DebugFormat(@"Exception in scanner {0}", ex.Message);
                }

                // Because the event auto-resets, several Rescan calls made during one pass cause
                // only one further pass.
                scanEvent.WaitOne();
            }
        }

        protected void OnFileFound(string fileName)
        {
            // Handlers run on the scanner thread, not on the caller's thread.
            if (FileFound != null)
                FileFound(fileName);
        }

        protected void OnFileNotFound(string searchPath)
        {
            if (FileNotFound != null)
                FileNotFound(searchPath);
        }

        protected bool ShouldStop()
        {
            return shouldStop;
        }
    }
}
