/*
 * Registers the file scanner as a base view of type "FileScanner" backed by a FileScanner. By
 * default the view is hidden through a condition built from an empty signal, no users and
 * PropertyCondition.False. The enabled condition is left at its default.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.Client.View.Plr.ViewObjects.Shared;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    internal class FileScannerView : BaseView, IHasPlrDefaults
    {
        public FileScannerView(IViewHost3 viewHost3)
            : base("FileScanner", viewHost3, (ViewDetails) new qualelia.Client.View.Plr.ViewObjects.FileScanner.FileScanner(viewHost3))
        {
        }

        public SignalOrUserCondition GetDefaultVisibility() => new SignalOrUserCondition(string.Empty, new List<UserInfo>(), PropertyCondition.False);

        public SignalOrUserCondition GetDefaultEnabled() => new SignalOrUserCondition();
    }
}
