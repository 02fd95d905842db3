namespace qualelia.ServerConfig
{
    // The DPMS device page (ServerConfig/DpmsDeviceControl.cs) sends its diagnostics tab's command: the user sent a
    // telegram there (DpmsDiagnosticsControl.Command), and the page asks its host for the data of the shown tab, whose
    // answer (command, response header, payload) the host hands to OnDataReceived.
    internal partial class DpmsDeviceControl
    {
        private void OnDiagnosticsRequest(object sender, System.EventArgs e)
        {
            this.RequestData();
        }
    }
}
