/*
 * Describes a folder to watch whose path may be fixed text or come from a channel. Assigning
 * Directory recomputes Mode from whether a channel id is set. The constructors then assign Mode
 * explicitly, so within a constructor the passed mode overrides the derived one.
 */
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    internal class MonitoredFolder
    {
        /// <summary>
        /// Must be non-null whenever UpdateMode runs, because it reads ChannelId.
        /// </summary>
        private DynValueTextSettings directory;

        public DynValueTextSettings Directory
        {
            get => this.directory;
            set
            {
                this.directory = value;
                this.UpdateMode();
            }
        }

        public bool UseSubDirectories { get; set; }

        public MonitoredFolderMode Mode { get; set; }

        public MonitoredFolder()
            : this(new DynValueTextSettings(0.0, string.Empty), MonitoredFolderMode.Static, false)
        {
        }

        public MonitoredFolder(
            DynValueTextSettings directory,
            MonitoredFolderMode mode,
            bool useSubDirectories)
        {
            // Directory is set before Mode, so the mode argument replaces the one UpdateMode just
            // derived.
            this.Directory = directory;
            this.Mode = mode;
            this.UseSubDirectories = useSubDirectories;
        }

        public MonitoredFolder(MonitoredFolder monitoredFolder)
        {
            // The copy shares the same DynValueTextSettings instance, so later edits to that
            // object affect both folders.
            this.Directory = monitoredFolder.Directory;
            this.Mode = monitoredFolder.Mode;
            this.UseSubDirectories = monitoredFolder.UseSubDirectories;
        }

        /// <summary>
        /// An empty or null channel id gives Static, and any other channel id gives Dynamic.
        /// </summary>
        public void UpdateMode()
        {
            if (string.IsNullOrEmpty(this.directory.ChannelId))
                this.Mode = MonitoredFolderMode.Static;
            else
                this.Mode = MonitoredFolderMode.Dynamic;
        }
    }
}
