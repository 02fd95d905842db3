using qualelia;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The connection to the server as the Sinamics interface page and the generic profile editor reach it: the
    /// diagnose provider, the protection of the profiles and the server's files of the open main window (iomjp.Instance).
    /// </summary>
    public class ServerConnection
    {
        public static ServerConnection Instance { get; } = new ServerConnection();

        /// <summary>
        /// The diagnose provider of the window's server, null when it is not connected. The window
        /// connects on its own, so nothing is started (autoStart), and a running acquisition is not stopped.
        /// </summary>
        public IDiagnoseProvider GetDiagnoseProvider(bool autoStart)
        {
            return iomjp.Instance?.GetDiagnoseProvider(false);
        }

        /// <summary>The protection the server keeps for its profiles: that of the open main window's configuration (null when none is open).</summary>
        public cytaRio.Shared.IProtectionManager ProtectionManager => iomjp.Instance?.IoConfig;

        /// <summary>Shows a file of the server (%serverpath% names the server's folder).</summary>
        public void OpenServerFile(string pathName, string fileName)
        {
            iomjp.Instance?.OpenServerFile(pathName, fileName);
        }
    }
}
