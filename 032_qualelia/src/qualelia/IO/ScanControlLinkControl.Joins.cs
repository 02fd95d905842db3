// The scanCONTROL module page (qualelia/Plugins/ScanControlModuleControl.cs) shows its scanner's link on the
// connection page ScanControlConnectionControl: that is the link page ScanControlLinkControl (its callback
// ScanControlSecondaryCallBack hands on the same reports, found scanners and end of a command that the link page's
// OnReport, AddDevice and HandleCommand take); the link page makes that callback as CallbackDialog.
global using ScanControlConnectionControl = qualelia.IO.ScanControlLinkControl;
global using CallbackDialog = qualelia.Plugins.ScanControlSecondaryCallBack;
// The link page reads its texts as Local.
global using Local = ResourceHelper;
// The module page names the module kind without its namespace.
global using CScanControlModule = qualelia.IoConfiguration.CScanControlModule;

using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IO
{
    public partial class ScanControlLinkControl
    {
        /// <summary>The control the module page puts on its connection tab.</summary>
        public Control PageView => this;

        /// <summary>Shows the link settings of the module (none: the page stays as it is).</summary>
        public void SetModule(CScanControlModule module)
        {
            if (module != null)
                SetConfig(module.LinkInfo);
        }

        /// <summary>Writes the page into the module's link settings.</summary>
        public void UpdateConfiguration() => SaveConfig();

        /// <summary>The page follows the read-only state the module page gives.</summary>
        public void EnableControls(bool readOnly) => SetReadOnly(readOnly);

        public void DiagCommandFinished(DiagCommandType command) => HandleCommand(command);

        /// <summary>A report of a running command: a modal one in a message box, the others in the log.</summary>
        public void ShowMessage(qualeliaMessageType type, string message, bool modal)
        {
            if (modal && !InvokeRequired)
                MessageBox.Show(this, message, "scanCONTROL", MessageBoxButtons.OK, type == qualeliaMessageType.Error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
            else
                OnReport(type, message, true);
        }

        public void ObjectFound(string name, object found) => AddDevice(name, found);
    }
}
