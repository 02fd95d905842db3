namespace qualelia.ServerConfig
{
    /// <summary>
    /// A connection of the DPMS device page to one slave: while the page has one, a diagnostics answer is the slave's
    /// payload alone (DpmsDeviceControl.OnDataReceived). No file opens one, so the page's field stays null.
    /// </summary>
    internal class SlaveConnection
    {
    }
}
