/*
 * Supplies picture paths from a dynamic file pattern. Start registers a pattern enumerator with
 * the shared FileEnumManager and subscribes to its list updates. Each update runs the base
 * UpdateFile, which asks for the file at the selected index and raises FileFound. Stop must undo
 * both steps. Text channel values are passed to the enumerator while it runs.
 */
using qualelia.Client.View.Plr.FileEnum;

namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture.Mode
{
    internal class DynamicMode : PathMode
    {
        private FileEnumDynamicPattern fileEnum;
        private readonly FileEnumDynamicPatternSettings settings;

        public DynamicMode(string pattern, string patternSource)
        {
            settings = new FileEnumDynamicPatternSettings(pattern, patternSource);
        }

        public override void Start()
        {
            // Calling Stop first means a repeated Start cannot leave an earlier enumerator
            // registered and subscribed.
            Stop();
            fileEnum = FileEnumManager.Instance.CreateFileEnum(settings) as FileEnumDynamicPattern;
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
            // Returns null before Start or after Stop, because the field is cleared.
            return fileEnum?.GetFile(selectNewest);
        }

        public override void SetTextChannelValue(string textChannelValue)
        {
            fileEnum?.UpdateDynamicText(textChannelValue);
        }
    }
}
