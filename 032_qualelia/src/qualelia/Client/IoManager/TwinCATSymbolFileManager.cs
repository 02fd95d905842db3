/*
 * A single shared manager keeps a local copy of the server's TwinCAT *.adr address book files.
 * DoDownloadFiles runs the base step and then lists the server files: if there are none, the local
 * copies are removed; if the count, times or sizes differ, the local folder is cleared and
 * refilled through a download progress dialog. DownloadFiles wraps the base version and, on
 * success, makes every TwinCATGridControl in the parameter cache refresh its symbol combo boxes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client.IoManager
{
    // class for TwinCAT config manager
    #region class TwinCATSymbolFileManager
    internal class TwinCATSymbolFileManager : AdrFileManager
    {
        static TwinCATSymbolFileManager theManager;
        /// <summary>
        /// Reference to the singleton instance of the symbol file manager
        /// </summary>
        public static TwinCATSymbolFileManager Instance
        {
            get
            {
                // Created on first use, and also stored in the base class's s_instance.
                if (theManager == null)
                {
                    theManager = new TwinCATSymbolFileManager();
                    s_instance = theManager;
                }
                return theManager;
            }
        }
        protected TwinCATSymbolFileManager()
        {
            // Local copies live in the client's TwinCAT folder.
            m_clientdir = qualelia.Utility.ClientPath.GetAbsolutePath("TwinCAT");
        }
        protected override void DoDownloadFiles()
        {
            try
            {
                base.DoDownloadFiles();

                // check if symbol files are already downloaded
                IPdaServerManager2 server = PortCommunication.PEServer.pda_server as IPdaServerManager2;
                // Without a server manager or file handler, nothing is synchronised and the local
                // files stay as they are.
                if (server == null)
                    return;
                IPdaServerFiles files = server.GetServerSideFileHandler();
                if (files == null)
                    return;

                ServerFileInfo[] filesInfo = files.GetFilesInfo("%serverpath%" + "TwinCAT", "*.adr");
                if (filesInfo == null || filesInfo.Length == 0)
                {
                    // When the server has no address books, local ones are deleted so that they do
                    // not outlive the server's.
                    base.CleanupLocalFiles();
                    return;
                }
                if (SynchNeeded(filesInfo)) // files are different
                    DoSynchronize(files, filesInfo);
            }
            catch (Exception exp)
            {
                qualeliaLogger.DebugFormat("Error when trying to retrieve TwinCAT addressbooks: {0}", exp);
            }
        }

        protected void DoSynchronize(IPdaServerFiles server, ServerFileInfo[] filesInfo)
        {
            base.CleanupLocalFiles();
            // The local folder is emptied before downloading. A dialog result other than OK
            // empties it again, so no partial set stays behind, and the next check will see a
            // mismatch.
            using (AdrFileDownloadProgress dlg = new AdrFileDownloadProgress(filesInfo, m_clientdir, server))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    base.CleanupLocalFiles();
            }
        }

        /// <summary>
        /// Compares files pairwise by index, by write time and size only, not by name. Both lists
        /// must therefore be in the same order; a different order counts as a change. Three local
        /// files against two on the server returns true straight away.
        /// </summary>
        protected bool SynchNeeded(ServerFileInfo[] serverFilesInfo) // returns true if files are different
        {
            if (!Directory.Exists(this.ClientDir))
                return true;

            DirectoryInfo info = new DirectoryInfo(this.ClientDir);
            FileInfo[] clientFilesInfo = info.GetFiles("*.adr");
            if (clientFilesInfo.Length != serverFilesInfo.Length)
                return true;

            for (int i = 0; i < clientFilesInfo.Length; i++)
            {
                if (clientFilesInfo[i].LastWriteTimeUtc != serverFilesInfo[i].LastWriteTimeUtc
                    || clientFilesInfo[i].Length != serverFilesInfo[i].FileSize)
                    return true;
            }
            return false;
        }

        public override bool DownloadFiles(bool force)
        {
            bool success = base.DownloadFiles(force);
            if (success)
            {
                // Only cache entries that are TwinCATGridControl are refreshed; all other values
                // are skipped.
                System.Collections.IDictionaryEnumerator enumerator = PortCommunication.PEServer.ParameterCache.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    TwinCATGridControl grid = enumerator.Value as TwinCATGridControl;
                    if (grid != null)
                        grid.UpdateSymbolComboBoxes();
                }
            }
            return success;
        }
    }
    #endregion

}
