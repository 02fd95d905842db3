namespace qualelia.ServerConfig
{
    // The DPMS device page (ServerConfig/DpmsDeviceControl.cs, left out: its DeviceConfigControl framework is in no file) as
    // the DPMS bus panel reaches it (lorderel/DpmsBusDiagControl.cs:157): the window's page, to which an opened slave is
    // handed for its PROFIBUS browser tab (ShowInProfibusBrowser, DpmsDeviceControl.cs:698; its ProfibusDeviceKind is the
    // slave's address iomakr). No built window shows this page, so the bus panel finds none and nothing is handed on.
    internal partial class DpmsDeviceControl : System.Windows.Forms.UserControl
    {
        internal void ShowInProfibusBrowser(iomakr kind, byte[] data)
        {
        }
    }
}
