/*
 * Keeps one shared handler that mirrors the server's .adr addressbooks into a local Codesys
 * folder. ReadAdresses gets the server file list and clears the local folder when the list is
 * empty. Otherwise CheckLocalDir compares the local and server files, and any mismatch makes
 * DownloadUpdatedAddressbooks wipe the folder and download everything through a progress dialog.
 * UpdateClientData also closes the symbol selection window on every Codesys module page whenever
 * the base update returns true.
 */
using System;
using System.Windows.Forms;
using System.IO;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Client;

namespace qualelia.Client
{
    internal class PluginHandlerUsingAddressbooks : PluginHandlerBase
    {
        protected static PluginHandlerUsingAddressbooks m_pluginCodesysHandler;
        /// <summary>
        /// The instance is created on the first get and is also stored in the base m_pluginHandler,
        /// so base-class code works with the same object. Every later get returns that stored
        /// instance.
        /// </summary>
        public static PluginHandlerUsingAddressbooks NewInstance
        {
            get
            {
                if (m_pluginCodesysHandler==null)
                {
                    m_pluginCodesysHandler = new PluginHandlerUsingAddressbooks();
                    m_pluginHandler = m_pluginCodesysHandler;
                }
                    
                return m_pluginCodesysHandler;
            }
        }
        protected PluginHandlerUsingAddressbooks()
        {
            m_pluginPath = ClientPath.GetAbsolutePath("Codesys");
        }
        //reads the addressbooks from the server
        protected override void ReadAdresses()
        {
            try
            {
                base.ReadAdresses();
                IPdaServerManager2 psm = GlobalPurple.apt.m_Com as IPdaServerManager2;
                if (psm == null)
                    return;
                IPdaServerFiles fileHandler = psm.GetServerSideFileHandler();
                if (fileHandler == null)
                    return;
                // An empty or null list means the server has no addressbooks, so local copies are
                // removed and nothing is downloaded.
                ServerFileInfo[] addrFiles = fileHandler.GetFilesInfo(@"%serverpath%Codesys\Addressbooks", "*.adr");
                if (addrFiles == null || addrFiles.Length == 0)
                {
                    base.DeleteLocalAddressFolder();
                    return;
                }
                bool needUpdate = CheckLocalDir(addrFiles);
                if(needUpdate)
                    DownloadUpdatedAddressbooks(fileHandler, addrFiles);
            }
            catch (Exception ex)
            {
                // Any failure while listing, comparing or downloading is logged at debug level
                // only and is not rethrown to the caller.
                qualeliaLogger.DebugFormat("Error when trying to retrieve codesys addressbooks: {0}", ex);
            }
        }

        //download updated addressbooks from server
        protected void DownloadUpdatedAddressbooks(IPdaServerFiles fileHandler, ServerFileInfo[] addrFiles)
        {
            // Clearing first means the folder never holds a mix of old files and newly downloaded
            // ones.
            DeleteLocalAddressFolder();     //first delete old files
            using (DownloadFileProgressDialog notifier = new DownloadFileProgressDialog(addrFiles, m_pluginPath, fileHandler))
            {
                // Any result other than OK, such as a cancel, deletes whatever was downloaded so
                // far.
                if (notifier.ShowDialog() != DialogResult.OK)
                    DeleteLocalAddressFolder();     //delete local files only                    
            }
        }

        //compare local files to server files
        protected bool CheckLocalDir(ServerFileInfo[] addrFiles)
        {
            if (!Directory.Exists(m_localAddressFolder))
                return true;
            DirectoryInfo di = new DirectoryInfo(m_localAddressFolder);
            FileInfo[] localFiles = di.GetFiles("*.adr");
            // A differing count forces an update; for example, 3 local files against 2 on the
            // server returns true.
            if (localFiles.Length != addrFiles.Length)
                return true;
            for (int index = 0; index < localFiles.Length; index++)
            {
                // Files are paired by array position, so this relies on the local and server
                // listings being in the same order. A different order reports an update even when
                // the contents match.
                if ((File.GetLastWriteTimeUtc(localFiles[index].FullName) != addrFiles[index].LastWriteTimeUtc)
                   || (localFiles[index].Length != addrFiles[index].FileSize))
                    return true;
            }
            return false;
        }

        public override bool UpdateClientData(bool onOk)
        {
            // The selection windows are closed only when the base reports true; the same value is
            // passed back so callers can react too.
            bool returnValue = base.UpdateClientData(onOk);
            if (returnValue)
            {
                foreach (object iconf in GlobalPurple.apt.PluginDialogPages.Values)
                {
                    CodesysAnalyzerModuleControl cmc = iconf as CodesysAnalyzerModuleControl;
                    if (cmc != null)
                        cmc.CloseSelectionWindow();
                }
            }
            return returnValue;
        }
    }
}
