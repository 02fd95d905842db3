using System;
using System.IO;
using System.Linq;

namespace qualelia.Views.WebBrowser
{
    delegate void FileMarkedHandler();

    /// <summary>
    /// Watches the monitored folder of a browser view and marks the newest file as the one to load;
    /// FileMarked is raised on the watcher's thread whenever another file is marked.
    /// </summary>
    class FileMonitor
    {
        readonly BrowserRefresher refresher;
        FileSystemWatcher watcher;
        volatile string fileToLoad = string.Empty;

        public FileMonitor(BrowserRefresher refresher)
        {
            this.refresher = refresher;
        }

        public event FileMarkedHandler FileMarked;

        /// <summary>Full path of the marked file, empty while the folder holds none.</summary>
        public string FileToLoad => fileToLoad;

        public void ApplyConfiguration(BrowserMonitorSettings settings)
        {
            Stop();
            string dir = settings.MonitoredDirectory;
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return;
            bool sub = settings.MonitoredSubDirectories;
            try
            {
                fileToLoad = new DirectoryInfo(dir).EnumerateFiles("*", sub ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                    .OrderByDescending(f => f.LastWriteTimeUtc).Select(f => f.FullName).FirstOrDefault() ?? string.Empty;
                watcher = new FileSystemWatcher(dir) { IncludeSubdirectories = sub, NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size };
                watcher.Created += OnFileEvent;
                watcher.Changed += OnFileEvent;
                watcher.Renamed += OnFileEvent;
                watcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("{0}: folder {1} not monitored: {2}", refresher.View.ViewName, dir, ex.Message);
            }
        }

        void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            if (!File.Exists(e.FullPath)) return;
            fileToLoad = e.FullPath;
            FileMarked?.Invoke();
        }

        public void Stop()
        {
            if (watcher == null) return;
            watcher.EnableRaisingEvents = false;
            watcher.Dispose();
            watcher = null;
        }
    }
}
