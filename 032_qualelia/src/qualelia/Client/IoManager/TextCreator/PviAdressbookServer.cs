/*
 * Specializes the base address book server as a singleton that mirrors the server's .adr files
 * into a local "B&R" folder. Synchronization first runs the base step, then reaches the server's
 * file handler through the data linker. It clears local address books when the server has none,
 * keeps the cache when nothing differs, and otherwise downloads through a dialog. Any exception is
 * logged and swallowed. After a successful base Load, config updates are activated on each loaded
 * server address book.
 */
using System;

namespace qualelia.Client.IoManager.TextCreator
{
    using DevExpress.XtraTab;
    using DevExpress.XtraTab.ViewInfo;
    using qualelia.Data;
    using qualelia.IoConfiguration;
    using qualelia.Utility;
    using System.IO;
    using System.Windows.Forms;

    class PviAdressbookServer : PvIAddressbookShieldedServer
    {
        protected static PviAdressbookServer m_instance;

        /// <summary>
        /// Hides the base instance. The first access creates this subclass and also stores it as
        /// the base class's instance, so code that uses the base accessor gets the same object.
        /// </summary>
        public static new PviAdressbookServer instance
        {
            get
            {
                if (PviAdressbookServer.m_instance == null)
                {
                    PviAdressbookServer.m_instance = new PviAdressbookServer();
                    PvIAddressbookShieldedServer.instance = PviAdressbookServer.m_instance;
                }
                return PviAdressbookServer.m_instance;
            }
        }

        protected PviAdressbookServer()
        {
            // The local address book folder is resolved relative to the client path.
            this.adressbooksDir = ClientPath.GetAbsolutePath(@"B&R");
        }

        protected override void SynchronizeAddressbooks()
        {
            try
            {
                base.SynchronizeAddressbooks();
                var srv = qualelia.Data.IoManagerDataLinker.Instance.ServerManager as qualelia.IPdaServerManager2;
                // Returns quietly when the server manager lacks IPdaServerManager2 or provides no
                // file handler, leaving the base sync result in place.
                if (srv == null) return;
                var filesHandler = srv.GetServerSideFileHandler();
                if (filesHandler == null) return;

                //retrieve list
                var files = filesHandler.GetFilesInfo(@"%serverpath%B&R", "*.adr");
                if (files == null || files.Length == 0)
                { //no files available
                    // An empty or missing server list removes every local address book.
                    base.RemoveAllAddressbooks();
                    return;
                }
                if (!HasChanged(files))
                {//identical files, use cache
                    return;
                }

                //update files: new download and new file list creation needed
                DownloadAddressbooks(filesHandler, files);
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error when trying to retrieve PVI addressbooks: {0}", ex);
                //fail silently, cache will be used, if cache is invalid, calling function will
                //check this
            }
        }

        /// <summary>
        /// All existing address books are removed before downloading. Any result other than OK
        /// removes them again, so a cancelled download leaves none.
        /// </summary>
        protected void DownloadAddressbooks(IPdaServerFiles filesHandler, ServerFileInfo[] files)
        {
            //download
            base.RemoveAllAddressbooks();
            using (var dlg = new AddressbookUpdateDlg(files, adressbooksDir, filesHandler))
            {
                if(dlg.ShowDialog() != DialogResult.OK)
                    base.RemoveAllAddressbooks();
            }
        }

        /// <summary>
        /// Reports a change when the cache folder is missing or the .adr count differs. Otherwise
        /// it pairs files by array position and compares UTC write time and size.
        /// </summary>
        protected bool HasChanged(ServerFileInfo[] files)
        {
            if (!Directory.Exists(cacheDir))
                return true;

            //check if there are files not in files[] (updated or new addressbooks)
            var di = new DirectoryInfo(cacheDir);
            var fi = di.GetFiles("*.adr");
            
            if (fi.Length != files.Length)
                return true;
            else
            {
                for (int i = 0; i < fi.Length;i++)
                {
                    if (fi[i].LastWriteTimeUtc != files[i].LastWriteTimeUtc
                        || fi[i].Length != files[i].FileSize)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Config updates are activated only when the base load succeeds, and only on entries that
        /// are PviServerAddressbook.
        /// </summary>
        public override bool Load(bool returnErrors)
        {
            bool res = base.Load(returnErrors);
            if (res)
            {
                foreach (System.Collections.DictionaryEntry entry in qualelia.Data.IoManagerDataLinker.Instance.AdressBooks)
                {
                    PviServerAddressbook pvisab = entry.Value as PviServerAddressbook;
                    if (pvisab != null)
                        pvisab.ActivateConfigUpdate();
                }
            }
            return res;
        }

    }
}
