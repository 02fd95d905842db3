using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>The Connection tab of the TwinCAT Xplorer module page: the TwinCAT connection page (TwinCATConnControl) on the module's ADS connection.</summary>
internal class TwinCATXplorerConnectionControl : TwinCATConnectionControl
{
    readonly TwinCATConnControl page = new TwinCATConnControl();

    public override Control ConnectionPage => page;

    public override void SetValues(iocalv module)
    {
        if (module is iocbih twinCat)
            page.SetData(new CTwinCATConnection(twinCat));
    }

    public override void EnableData(bool readOnly) => page.SetReadOnly(readOnly);

    public override void PauseUpdating() => page.GetData();

    public override void ResetDiagInfo(DiagCommandType command, IQualeliaCallback callback) => page.DoAction(command, callback);
}
