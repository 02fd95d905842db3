/*
 * Keeps one shared manager that mirrors the server's Logix address book files (*.adr) into a local
 * folder. iokp compares the server listing with the local copies and opens a fetch dialog only
 * when they differ. Any failure is logged at debug level and swallowed. When the base update
 * succeeds, ioko calls iook on each iomafi value held in iomjp.ape.iomt.
 */
using System;
using System.Linq;
using qualelia;
using qualelia.Client;
using System.IO;
using System.Windows.Forms;
using qualelia.Utility;


namespace qualelia.Client.IoManager
{
    internal class LogixAddressBookManager : iocaix
    {
        #region Static Reference

        /// <summary>
        /// Created lazily by ioma. The constructor is protected, so other code obtains the instance
        /// through that property.
        /// </summary>
        protected static LogixAddressBookManager instance = null;

        public static LogixAddressBookManager ioma
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogixAddressBookManager();
                    // Also stored as the base type's static ioca, so code that holds only the base
                    // type reaches this same instance.
                    iocaix.ioca = instance;
                }
                return instance;
            }
        }

        #endregion Static Reference

        #region Constructor

        protected LogixAddressBookManager()
        {
            // iocd is the local target folder handed to the fetch dialog.
            iocd = ClientPath.GetAbsolutePath("Logix");
        }

        #endregion Constructor

        #region Methods

        protected override void iokp()
        {
            try
            {
                base.iokp();
                // With no server manager or file handler there is nothing to sync, and the method
                // returns without touching local files.
                IPdaServerManager2 serverManager = iomjp.ape.ioma as IPdaServerManager2;
                if (serverManager == null)
                {
                    return;
                }
                IPdaServerFiles fileHandler = serverManager.GetServerSideFileHandler();
                if (fileHandler == null)
                {
                    return;
                }
                ServerFileInfo[] filesInfo = fileHandler.GetFilesInfo("%serverpath%Logix", "*.adr");
                if (filesInfo == null || filesInfo.Length == 0)
                {
                    // When the server has no address books, ioca() is called and nothing is
                    // fetched.
                    this.ioca();
                    return;
                }
                if (this.IsUpdateRequired(filesInfo))
                {
                    this.FetchFiles(fileHandler, filesInfo);
                }
            }
            catch (Exception ex)
            {
                // Errors only reach the debug log; callers never see an exception from here.
                qualelia.Logging.qualeliaLogger.DebugFormat("Error when trying to retrieve Logix addressbooks: {0}", ex);
            }
        }

        protected void FetchFiles(IPdaServerFiles fileHandler, ServerFileInfo[] filesInfo)
        {
            // ioca() is called before the dialog opens, and again if the dialog does not return
            // OK.
            this.ioca();
            using (iomb fileFetchForm = new iomb(filesInfo, this.iocd, fileHandler))
            {
                if (fileFetchForm.ShowDialog() != DialogResult.OK)
                {
                    this.ioca();
                }
            }
        }

        /// <summary>
        /// Checks whether the locally cached files differ from the files on the server.
        /// </summary>
        protected bool IsUpdateRequired(ServerFileInfo[] filesInfo)
        {
            if (!Directory.Exists(iocg))
                return true;

            DirectoryInfo di = new DirectoryInfo(iocg);
            FileInfo[] files = di.GetFiles("*.adr");

            // Example: 2 local files against 3 on the server returns true here without further
            // checks. With equal counts, files are paired by index, and each pair must match both
            // UTC write time and byte size.
            if (files.Length != filesInfo.Length)
                return true;

            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].LastWriteTimeUtc != filesInfo[i].LastWriteTimeUtc ||
                    files[i].Length != filesInfo[i].FileSize)
                    return true;
            }

            return false;
        }

        public override bool ioko(bool forceUpdate)
        {
            bool result = base.ioko(forceUpdate);
            if (result)
            {
                // iomt is enumerated as a non-generic dictionary, and entries whose value is not
                // an iomafi are skipped.
                System.Collections.IDictionaryEnumerator enumerator = iomjp.ape.iomt.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    iomafi item = enumerator.Value as iomafi;
                    if (item != null)
                    {
                        item.iook();
                    }
                }
            }
            return result;
        }
        #endregion Methods
    }
}
