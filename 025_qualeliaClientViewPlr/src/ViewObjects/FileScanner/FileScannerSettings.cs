/*
 * Holds the file scanner's configuration and exposes its fields to a property visitor for loading,
 * saving and binding. A new instance starts from per-user defaults read through
 * PlrViewPlugin.Profiler. SaveToRegistry writes those same defaults back. Only IncludeSubFolders,
 * Pattern and the sort mode are kept in the profile. The monitored folder, target channel and
 * SelectNthNewest keep their initial values until a visitor or caller sets them.
 */
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    public class FileScannerSettings : Settings
    {
        /// <summary>
        /// Section name for the profile keys; the string literals in LoadFromRegistry and
        /// SaveToRegistry must match it and each other.
        /// </summary>
        private const string RegistrySection = "FileScanner";
        private bool includeSubFolders;
        private Path monitorFolder = new Path(string.Empty);
        private string pattern = "*";
        /// <summary>
        /// Starts as a value of 0.0, so with no other source the worker selects index 0.
        /// </summary>
        private DynValueSettings selectNthNewest = new DynValueSettings(0.0);

        public ChannelId TargetTextChannel { get; set; } = new ChannelId("unassigned");

        /// <summary>
        /// Every new instance, including one created only to be filled by a visitor, first takes
        /// the stored profile defaults.
        /// </summary>
        public FileScannerSettings() => this.LoadFromRegistry();

        public Path MonitorFolder
        {
            get => this.monitorFolder;
            set => this.monitorFolder = value;
        }

        public bool IncludeSubFolders
        {
            get => this.includeSubFolders;
            set => this.includeSubFolders = value;
        }

        public string Pattern
        {
            get => this.pattern;
            set => this.pattern = value;
        }

        public DynValueSettings SelectNthNewest
        {
            get => this.selectNthNewest;
            set => this.selectNthNewest = value;
        }

        public FileScannerSortMode FileScannerSortMode { get; set; }

        /// <summary>
        /// Each field is visited under its property name; the same names are used by the settings
        /// control's bindings.
        /// </summary>
        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(PropertyModel.Core.Properties.MonitorFolder.Name, ref this.monitorFolder);
            visitor.VisitSubSettings(PropertyModel.Core.Properties.TargetTextChannel.Name, (Settings) this.TargetTextChannel);
            visitor.Visit(PropertyModel.Core.Properties.IncludeSubFolders.Name, ref this.includeSubFolders);
            visitor.Visit(PropertyModel.Core.Properties.Pattern.Name, ref this.pattern);
            visitor.Visit(PropertyModel.Core.Properties.SelectNthNewest.Name, ref this.selectNthNewest);
            // VisitEnum returns the possibly updated value, so it is cast back and reassigned,
            // unlike the ref-based visits above.
            this.FileScannerSortMode = (FileScannerSortMode) visitor.VisitEnum(PropertyModel.Core.Properties.FileScannerSortMode.Name, (System.Enum) this.FileScannerSortMode, typeof (FileScannerSortMode));
        }

        /// <summary>
        /// A missing profile entry falls back to no subfolders, pattern "*" and sort-mode value 1.
        /// </summary>
        private void LoadFromRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            this.includeSubFolders = profiler.ReadProfileBool("FileScanner", "IncludeSubFolders", false);
            // nameof(Pattern) yields "Pattern", the same key SaveToRegistry writes.
            this.pattern = profiler.ReadProfileString("FileScanner", nameof (Pattern), "*");
            this.FileScannerSortMode = (FileScannerSortMode) profiler.ReadProfileInt("FileScanner", "SortMode", 1);
        }

        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileBool("FileScanner", "IncludeSubFolders", this.IncludeSubFolders);
            profiler.WriteProfileString("FileScanner", "Pattern", this.Pattern);
            profiler.WriteProfileInt("FileScanner", "SortMode", (int) this.FileScannerSortMode);
        }
    }
}
