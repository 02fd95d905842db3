// The download dialog of the address book managers is the I/O manager's server file download iomb.
global using AdrFileDownloadProgress = iomb;

using System.Collections;
using System.IO;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Base of the address book managers (TwinCATSymbolFileManager): the client folder m_clientdir
    /// holds the local copies (*.adr) of the server's address books; DownloadFiles brings them up
    /// to date (DoDownloadFiles, once unless forced); s_instance: the manager in use.
    /// </summary>
    internal abstract class AdrFileManager
    {
        protected static AdrFileManager s_instance;
        protected string m_clientdir = "";
        bool downloaded;

        public string ClientDir { get { return m_clientdir; } }

        /// <summary>Fetches the server's books; the base makes the client folder.</summary>
        protected virtual void DoDownloadFiles()
        {
            Directory.CreateDirectory(m_clientdir);
        }

        /// <summary>Deletes the local copies, so they are not taken as valid books.</summary>
        protected void CleanupLocalFiles()
        {
            if (!Directory.Exists(m_clientdir))
                return;
            foreach (string file in Directory.GetFiles(m_clientdir, "*.adr"))
                File.Delete(file);
        }

        /// <summary>Brings the local copies up to date (only once unless forced); true when it did.</summary>
        public virtual bool DownloadFiles(bool force)
        {
            if (downloaded && !force)
                return false;
            DoDownloadFiles();
            downloaded = true;
            return true;
        }
    }

    /// <summary>
    /// The I/O manager window's connection: its server (pda_server), the cache of its pages (ParameterCache),
    /// its diagnose provider, whether the server runs on this computer, and the window itself (owner of
    /// dialogs, its cursor).
    /// </summary>
    internal static class PortCommunication
    {
        public static PortServer PEServer { get; } = new PortServer();

        internal class PortServer : System.Windows.Forms.IWin32Window
        {
            public IPdaServerManager pda_server { get { return iomjp.ape?.ioma; } }
            public IDictionary ParameterCache { get { return iomjp.ape?.iomt ?? new Hashtable(); } }

            public IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning) { return iomjp.ape?.iomhb(stopIfRunning); }

            /// <summary>The server runs on this computer (iomjp.iomht).</summary>
            public bool NotConnectedToPeRemote() { return iomjp.ape == null || iomjp.ape.iomht(); }

            public System.IntPtr Handle { get { return iomjp.ape?.Handle ?? System.IntPtr.Zero; } }

            public System.Windows.Forms.Cursor Cursor
            {
                get { return iomjp.ape?.Cursor ?? System.Windows.Forms.Cursors.Default; }
                set { if (iomjp.ape != null) iomjp.ape.Cursor = value; }
            }
        }
    }

    /// <summary>A page that lists the symbols of the TwinCAT address books: it shows them anew after a download.</summary>
    internal interface TwinCATGridControl
    {
        void UpdateSymbolComboBoxes();
    }
}
