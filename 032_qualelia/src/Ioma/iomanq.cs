using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;

namespace Ioma
{
    /// <summary>
    /// This singleton class is used to download the remote .adr files to the client.
    /// The files are put up in ClientPath\OpcUA.
    /// </summary>
    internal class iomanq : iocaoi
    {
        protected static iomanq m_instance;
        public static iomanq ioma
        {
            get
            {
                // Lazy creation with no locking, so the first access is expected to come from a
                // single thread.
                if (m_instance == null)
                {
                    m_instance = new iomanq();
                    // The new instance is also registered in the base class's static iocd, so code
                    // going through iocaoi reaches this subclass.
                    iocaoi.iocd = m_instance;
                }
                return m_instance;
            }
        }

        protected iomanq() : base()
        {
            iocg = qualelia.Utility.ClientPath.GetAbsolutePath("OpcUA");
        }


        protected override void iolx()
        {
            try
            {
                base.iolx();
                qualelia.IPdaServerManager2 server_manager = iomjp.ape.ioma as qualelia.IPdaServerManager2;
                // Without a server manager or file handler the check stops here and the local
                // copies are left as they are.
                if (server_manager == null)
                    return;

                qualelia.IPdaServerFiles server_fileinfo = server_manager.GetServerSideFileHandler();
                if (server_fileinfo == null)
                    return;

                qualelia.ServerFileInfo[] files = server_fileinfo.GetFilesInfo("%serverpath%OpcUA", "*.adr");
                if (files == null || files.Length == 0)
                {
                    // no .adr files on server ... clear
                    base.ioca();
                    return;
                }

                if (IsFileFilterDifferent(files))
                {
                    // start the download process
                    DownloadFiles(server_fileinfo, files);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged at debug level and swallowed, so a failed check
                // leaves the local files unchanged.
                qualelia.Logging.qualeliaLogger.DebugFormat("Error when trying to retrieve OPC UA addressbooks: {0}", ex);
            }
        }

        protected void DownloadFiles(qualelia.IPdaServerFiles server_fileinfo, qualelia.ServerFileInfo[] files)
        {
            // The local copies are cleared first, so the dialog downloads into an empty folder.
            base.ioca();
            using (iomb dialog = new iomb(files, iocg, server_fileinfo))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // files need to be deleted, because otherwise they will be handled as valid
                    base.ioca();
                }
            }
        }

        /// <summary>
        /// checks if the local file filter differs from the remote server ones:
        /// different files present on server? Filesizes or timestamps differ?
        /// </summary>
        /// <returns>does the file filter differ?</returns>
        protected bool IsFileFilterDifferent(qualelia.ServerFileInfo[] remote_files)
        {
            if (!System.IO.Directory.Exists(iocj))
            {
                // no client directory >> rebuild file filter always
                return true;
            }

            DirectoryInfo cdir = new DirectoryInfo(iocj);
            FileInfo[] local_files = cdir.GetFiles("*.adr");

            // A different number of .adr files is enough to force a download.
            if (remote_files.Length != local_files.Length)
                return true;

            // Local and remote files are paired by index, so a match depends on both arrays
            // listing the files in the same order.
            for (int i = 0; i < local_files.Length; i++)
            {
                // Times are compared in UTC so that time zone differences between client and
                // server do not count as a change.
                if (local_files[i].LastWriteTimeUtc != remote_files[i].LastWriteTimeUtc
                    || local_files[i].Length != remote_files[i].FileSize)
                {
                    return true;
                }
            }

            return false;
        }

        public override bool iolw(bool isAnalysis)
        {
            bool e_ff = base.iolw(isAnalysis);

            // Modules are only updated when the base refresh reports success.
            if (e_ff)
            {
                IDictionaryEnumerator id = iomjp.ape.iomt.GetEnumerator();
                while (id.MoveNext())
                {
                    // Entries that are not iomanm are skipped.
                    iomanm module = id.Value as iomanm;
                    if (module != null)
                    {
                        module.iook();
                    }
                }
            }

            return e_ff;
        }
    }
}
