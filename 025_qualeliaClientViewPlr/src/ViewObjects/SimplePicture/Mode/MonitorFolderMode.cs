/*
 * Supplies picture paths from a watched folder. Start registers a file enumerator with
 * FileEnumManager and runs the base UpdateFile on each list change, so FileFound reports the file
 * at the selected index. Stop unsubscribes and unregisters it.
 */
using qualelia.Client.View.Plr.FileEnum;

namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture.Mode
{
    internal class MonitorFolderMode : PathMode
    {
        private IFileEnum fileEnum;
        private readonly FileEnumSettings settings;

        public MonitorFolderMode(string path, string extension)
        {
            // The search pattern is "*" plus the extension, so ".png" gives "*.png", and the list
            // is sorted by write time.
            settings = new FileEnumSettings(path, "*" + extension, true, false, FileEnumSortMode.WriteTime);
        }

        public override void Start()
        {
            Stop();
            fileEnum = FileEnumManager.Instance.CreateFileEnum(settings);
            fileEnum.FileListUpdated += FileEnum_FileListUpdated;
        }

        public override void Stop()
        {
            if (fileEnum == null)
            {
                return;
            }

            fileEnum.FileListUpdated -= FileEnum_FileListUpdated;
            FileEnumManager.Instance.RemoveFileEnum(fileEnum);
            // Clearing the field makes a second Stop return early and makes GetFile return null.
            fileEnum = null;
        }

        /// <summary>
        /// Handles list of matching files
        /// </summary>
        /// <param name="fileEnum">The <see cref="IFileEnum"/></param>
        private void FileEnum_FileListUpdated(IFileEnum fileEnum)
        {
            UpdateFile();
        }

        protected override string GetFile(int selectNewest)
        {
            return fileEnum?.GetFile(selectNewest);
        }
    }
}
