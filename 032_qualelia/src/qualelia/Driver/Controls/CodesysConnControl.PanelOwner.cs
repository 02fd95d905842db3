// The Codesys connection page's names for classes the I/O manager holds under others: the module it
// edits (a Codesys module of the configuration), its connection panels (ConfigStandardV2/V3, whose
// contract ICodesysConfigControl is the page's ICodesysConfigPanel) and its log (the read-only log box).
global using CodesysModule = qualelia.IoConfiguration.CCodesysModuleConfig;
global using ICodesysConfigPanel = ICodesysConfigControl;
global using CCodesysConfig_V2 = ConfigStandardV2;
global using CCodesysConfig_V3 = ConfigStandardV3;
global using LogTextBox = dorraDor.LogTextBox;

using qualelia.IoConfiguration;

namespace qualelia.Driver.Controls
{
    /// <summary>
    /// The Codesys connection page is the owner (CodesysConfigPanel) its connection panels call: a panel's test and
    /// address book buttons run their command for the page's module (ExecuteCommand), its "copy to
    /// custom" button puts the generated ini file into the custom settings (PutData).
    /// </summary>
    partial class CodesysConnControl : CodesysConfigPanel
    {
        void CodesysConfigPanel.iora(DiagCommandType command, object argument) => ExecuteCommand(command, argument as IQualeliaCallback);

        void CodesysConfigPanel.iomc() => PutData();
    }
}

internal static class CodesysConnControlCalls
{
    extension(ICodesysConfigControl panel)
    {
        /// <summary>The command the page ran for the panel has finished.</summary>
        public void OnCommandFinished() => panel.DiagFinished();

        /// <summary>A link of the page's log was clicked: its actions (the address a scan found) go to the panel.</summary>
        public void ExecuteLinkActions(string[] actions) => panel.SetScanResult(actions);
    }

    extension(iomjl)
    {
        /// <summary>The Codesys address books the I/O manager shares (the diagnose side that looks for new signals).</summary>
        public static IoManagerApp Instance => IoManagerApp.Instance;
    }

    extension(IoManagerApp app)
    {
        /// <summary>The address books are read again (a command created a configuration or started the PLC); force tells the open browsers.</summary>
        public void LookForNewSignals(bool force) => app.RefreshCodesysSymbols(force);
    }

    extension(dorraDor.LogTextBox log)
    {
        /// <summary>Appends a message as a line of its own: errors red, warnings orange, bold when asked.</summary>
        public void AppendMessage(qualelia.qualeliaMessageType type, string message, bool bold)
        {
            log.SelectionStart = log.TextLength;
            log.SelectionLength = 0;
            log.SelectionColor = type == qualelia.qualeliaMessageType.Error ? System.Drawing.Color.Red
                : type == qualelia.qualeliaMessageType.Warning ? System.Drawing.Color.DarkOrange : log.ForeColor;
            log.SelectionFont = new System.Drawing.Font(log.Font, bold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            log.AppendText(message + System.Environment.NewLine);
        }
    }
}
