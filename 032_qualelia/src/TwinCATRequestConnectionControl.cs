using System;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The Connection tab of the TwinCAT request module page: the TwinCAT request connection page (iomzh) on the request
/// module (iocbhq). RequestData: the page renamed the module after the controller's instance name (iomzh.ioma), so
/// the module page shows the module anew.
/// </summary>
internal class TwinCATRequestConnectionControl : TwinCATConnectionControl
{
    readonly iomzh page = new iomzh();

    public TwinCATRequestConnectionControl()
    {
        page.ioma += (sender, e) => RequestData?.Invoke(this, e);
    }

    public event EventHandler RequestData;

    public override Control ConnectionPage => page;

    public override void SetValues(iocalv module)
    {
        if (module is iocbhq)
            page.iorc(module);
    }

    public override void EnableData(bool readOnly) => page.iore(readOnly);

    public override void PauseUpdating() => page.iord();

    public override void ResetDiagInfo(DiagCommandType command, IQualeliaCallback callback) => page.iorf(command, callback);
}
