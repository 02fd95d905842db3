using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// The audio module page's (iomamc) connection manager: the first-commit AudioDeviceControl under the
/// page's names. ioma is the Connection tab's control; its calls ioma(...) are in iomalyCalls.
/// </summary>
internal class iomaly : AudioDeviceControl
{
    public Control ioma => Control;
}

internal static class iomalyCalls
{
    extension(iomaly manager)
    {
        /// <summary>The page is read-only (or not): the device and channel choices follow.</summary>
        public void ioma(bool readOnly) => manager.SetReadOnly(readOnly);

        /// <summary>The page shows a module: the tab shows its audio settings and asks the server for its devices.</summary>
        public void ioma(iocbj module) => manager.UpdateData(module as IoIpProperty);

        /// <summary>The tab is left or the page applied: the choices go to the module; true when its device or channel count changed.</summary>
        public bool ioma() => manager.UpdateAudio();

        public void ioma(qualelia.IDiagnoseProvider diag, List<qualelia.DiagnoseRequest> requests, ref int requestId) => manager.UpdateData(diag, requests, ref requestId);

        public void ioma(object[] data) => manager.UpdateData(data);
    }
}
