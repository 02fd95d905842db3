using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using qualelia.Logging;

namespace qualelia.Client.View.Plr.FileEnum
{
    internal class FileMonitor : IDisposable
    {
        FileSystemWatcher fileSystemWatcher;
        private Timer delayTimer;
        private Stopwatch timeSinceLastDelayedEvent; // Used to decrease the time for the next timer event if the latest event is a long time ago

        public delegate void ChangedEvent();

        public event ChangedEvent Changed;

        /// <summary>
        /// If the path does not exist or setup throws, the watcher stays null and the monitor never
        /// fires.
        /// </summary>
        public FileMonitor(string path, bool includeSubFolders)
        {
            try
            {
                if(!Directory.Exists(path)) return;
                timeSinceLastDelayedEvent = new System.Diagnostics.Stopwatch();
                delayTimer = new Timer(OnDelayTimer);
                fileSystemWatcher = new FileSystemWatcher(path);
                fileSystemWatcher.IncludeSubdirectories = includeSubFolders;
                fileSystemWatcher.Changed += fileSystemWatcher_Changed;
                fileSystemWatcher.Deleted += fileSystemWatcher_Changed;
            }
            catch (Exception){}
        }

        public void Start()
        {
            if (fileSystemWatcher != null)
                fileSystemWatcher.EnableRaisingEvents = true;
        }

        public void Stop()
        {
            if (fileSystemWatcher != null)
                fileSystemWatcher.EnableRaisingEvents = false;

            // If the path was missing the stopwatch is null here, so it is only stopped when it
            // exists.
            timeSinceLastDelayedEvent?.Stop();
        }

        public void Dispose()
        {
            if (fileSystemWatcher != null)
            {
                Stop();
                fileSystemWatcher.Dispose();
                fileSystemWatcher = null;
            }

            if (delayTimer != null)
            {
                delayTimer.Dispose();
                delayTimer = null;
            }
        }

        /// <summary>
        /// Each event pushes the one-shot timer back, so a burst of changes raises Changed once.
        /// Normally that is 100 ms after the last event, but the first event after more than 2 s of
        /// quiet fires at 0 ms.
        /// </summary>
        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                int timeToWait = 100; // Max wait time from event to update. Clients will by default respond faster, within several ms.

                if(!timeSinceLastDelayedEvent.IsRunning)
                {
                    timeSinceLastDelayedEvent.Restart();
                }
                else if(timeSinceLastDelayedEvent.ElapsedMilliseconds > 2000) // Set wait time to 0 if there was not activity for a longer period of time
                {
                    timeToWait = 0; //This allows for immediate updates in the Open composite view after actions happen, without sacrificing cpu bandwidth constantly
                    timeSinceLastDelayedEvent.Restart();
                }

                delayTimer.Change(timeToWait, Timeout.Infinite);
            }
            catch(Exception ex)
            {
                qualeliaLogger.DebugFormat("Unexcepted error in fileSystemWatcher_Changed: {0}", ex);
                // don't do anything
            }
        }

        private void OnDelayTimer(object state)
        {
            // Stopping the stopwatch makes the next event restart timing while still waiting the
            // 100 ms.
            timeSinceLastDelayedEvent.Stop();
            Changed?.Invoke();
        }
    }
}
