using qualelia.Logging;

namespace qualelia.Manager
{
    /// <summary>
    /// The I/O manager as the device pages reach it (Manager.Instance): the connected server's diagnose
    /// provider (the main window's), and the connection of the device a page shows, which is logged.
    /// </summary>
    public static class Instance
    {
        public static IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning)
        {
            return iomjp.Instance?.GetDiagnoseProvider(stopIfRunning);
        }

        public static void ConnectionChanged(qualelia.Modules.TcpConnection connection)
        {
            qualeliaLogger.DebugFormat("Device connection shown: {0}", connection);
        }
    }
}
