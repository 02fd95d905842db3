using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The Connection tab of a TwinCAT module page: its page (ConnectionPage) shows the module's connection (SetValues),
/// locks it for a read-only module (EnableData), writes what was edited into the module when the page stops following
/// the module (PauseUpdating: the page is left or the symbol picker opens) and runs a command on the connection
/// (ResetDiagInfo, e.g. the picker's update of the address book).
/// </summary>
internal abstract class TwinCATConnectionControl
{
    public abstract Control ConnectionPage { get; }
    public abstract void SetValues(iocalv module);
    public abstract void EnableData(bool readOnly);
    public abstract void PauseUpdating();
    public abstract void ResetDiagInfo(DiagCommandType command, IQualeliaCallback callback);
}
