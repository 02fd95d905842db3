/*
 * Publishes the path of one file from a watched folder to a text channel. ApplySettings builds
 * file-enumeration settings from a FileScannerSettings. It replaces the shared enumerator only
 * when those settings change, and it stores the target channel. UpdateFile asks the enumerator for
 * the file at the current SelectNthNewest index and writes its path through the host's
 * IChannelDataWriter. UpdateFile runs on every settings apply, on every assignment to
 * SelectNthNewest, and whenever the enumerator reports a new file list.
 */
using qualelia.Client.Data;
using qualelia.Client.View.Plr.FileEnum;
using qualelia.Client.View.Plr.ViewObjects.FileScanner;
using qualelia.View.Utility.SettingSupport;
using System;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner.Detail
{
    internal class FileScannerImpl : System.IDisposable
    {
        /// <summary>
        /// Last settings used to build fileEnum; ApplySettings compares new settings against these
        /// to decide whether to rebuild.
        /// </summary>
        private FileEnumSettings currentFileSettings;
        /// <summary>
        /// Null when no folder is configured or after disposal; UpdateFile then writes nothing.
        /// </summary>
        private IFileEnum fileEnum;
        /// <summary>
        /// Obtained once from the host; if the host returns no service this stays null and
        /// UpdateFile writes nothing.
        /// </summary>
        private readonly IChannelDataWriter channelDataWriter;
        private int selectNewest;

        /// <summary>
        /// Every assignment rewrites the channel value, even when the index is unchanged, because
        /// the setter calls UpdateFile unconditionally.
        /// </summary>
        public int SelectNthNewest
        {
            get => this.selectNewest;
            set
            {
                this.selectNewest = value;
                this.UpdateFile();
            }
        }

        /// <summary>
        /// Stays at "unassigned" until ApplySettings copies the configured channel.
        /// </summary>
        private ChannelId targetTextChannel = new ChannelId("unassigned");

        public FileScannerImpl(IViewHost3 viewHost3) => this.channelDataWriter = (IChannelDataWriter) viewHost3.GetService(typeof (IChannelDataWriter));

        public void Dispose() => this.DeleteFileEnum();

        public void ApplySettings(FileScannerSettings settings)
        {
            FileEnumSettings fileEnumSettings = new FileEnumSettings(settings.MonitorFolder.Value, settings.Pattern, settings.IncludeSubFolders, true, (FileEnumSortMode) settings.FileScannerSortMode);
            // If the settings compare equal under FileEnumSettings' != operator, the existing
            // enumerator and its subscription are kept.
            if (fileEnumSettings != this.currentFileSettings)
            {
                // The old enumerator must be detached and released before currentFileSettings is
                // overwritten.
                this.DeleteFileEnum();
                this.currentFileSettings = fileEnumSettings;
                // With an empty folder path no enumerator is created, so fileEnum stays null.
                if (!string.IsNullOrEmpty(fileEnumSettings.Path))
                {
                    this.fileEnum = FileEnumManager.Instance.CreateFileEnum(fileEnumSettings);
                    this.fileEnum.FileListUpdated += new Action<IFileEnum>(this.FileEnum_FileListUpdated);
                }
            }
            this.targetTextChannel = settings.TargetTextChannel;
            // A static SelectNthNewest supplies its index here; a channel-driven value is left to
            // FileScanner.AdvanceTime, which assigns SelectNthNewest.
            if (settings.SelectNthNewest.IsStatic())
                this.selectNewest = (int) settings.SelectNthNewest.DefaultValue;
            this.UpdateFile();
        }

        private void DeleteFileEnum()
        {
            if (this.fileEnum == null)
                return;
            // Unsubscribing first stops the manager-held enumerator from calling back into this
            // object after removal.
            this.fileEnum.FileListUpdated -= new Action<IFileEnum>(this.FileEnum_FileListUpdated);
            FileEnumManager.Instance.RemoveFileEnum(this.fileEnum);
            // Clearing the field makes a second Dispose or DeleteFileEnum a no-op.
            this.fileEnum = (IFileEnum) null;
        }

        private void FileEnum_FileListUpdated(IFileEnum sender) => this.UpdateFile();

        private void UpdateFile()
        {
            // A null result means either there is no enumerator or there is no file at that index;
            // both leave the channel unchanged.
            string file = this.fileEnum?.GetFile(this.selectNewest);
            if (file == null)
                return;
            IChannelDataWriter channelDataWriter = this.channelDataWriter;
            if (channelDataWriter == null)
                return;
            channelDataWriter.WriteTextChannelValue(this.targetTextChannel.Value, file);
        }
    }
}
