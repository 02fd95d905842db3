/*
 * Maps a file scanner view's settings to properties: folder, target channel, subfolder flag,
 * pattern, nth-newest selection and sort mode. Save writes the edited values back into the same
 * settings object.
 */
using System.Collections.Generic;
using System.Text;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.FileScanner;
using qualelia.Client.View.Plr.ViewObjects.Shared;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class FileScanner : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public FileScanner(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The view must be a BaseView whose GetSettings returns FileScannerSettings, or the
            // casts throw.
            var settings = (FileScannerSettings)((BaseView)view).GetSettings();

            return new List<Property>
                {
                    Properties.MonitorFolder.Instantiate(settings.MonitorFolder),
                    Properties.TargetTextChannel.Instantiate(settings.TargetTextChannel),
                    Properties.IncludeSubFolders.Instantiate(settings.IncludeSubFolders),
                    Properties.Pattern.Instantiate(settings.Pattern),
                    Properties.SelectNthNewest.Instantiate(settings.SelectNthNewest),                    
                    Properties.FileScannerSortMode.Instantiate(settings.FileScannerSortMode)
                };
        }

        public void Save(IList<Property> values)
        {
            var settings = (FileScannerSettings)((BaseView)view).GetSettings();
            var pc = new PropertyCollection(values);
            
            // The Path object itself is stored here, not its Value string as in Picture.
            settings.MonitorFolder = pc.GetPath(Properties.MonitorFolder);
            settings.TargetTextChannel = pc.GetChannelId(Properties.TargetTextChannel);
            settings.IncludeSubFolders = pc.GetBool(Properties.IncludeSubFolders);
            settings.Pattern = pc.GetString(Properties.Pattern);
            // SelectNthNewest is kept as dynamic-value settings rather than a plain number.
            settings.SelectNthNewest = pc.GetDynValueSettings(Properties.SelectNthNewest);
            // GetEnum's result only becomes a sort mode through this cast.
            settings.FileScannerSortMode = (FileScannerSortMode)pc.GetEnum(Properties.FileScannerSortMode);
        }
    }
}
