/*
 * Keeps a local PcLink folder of .dbf address books in step with the copies in the server's PcLink
 * location, and lets the user import a new one. Each call to iomv asks the server for its file
 * list and compares it against an index stored beside the local files, which holds two lines per
 * file. When anything differs, it downloads everything through the iomb dialog. A successful
 * download rewrites the index, so the next call sees the files as current. An import copies a file
 * locally, uploads it through the iomc dialog, and sets a flag that makes the next iomv report a
 * change.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using qualelia.Utility;

namespace qualelia.Manager
{
    public class iomvd : iocarx
    {
        protected static iomvd s_instance;

        /// <summary>
        /// Lazily creates the single instance on first access and also stores it in iocb, so that
        /// reference and this property hold the same object.
        /// </summary>
        public static iomvd Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new iomvd();
                    iocb = s_instance;
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Server-side folder passed both to GetFilesInfo and to uploads; the %serverpath% token is
        /// handed to the server file handler as is.
        /// </summary>
        protected readonly string m_serverLocation = "%serverpath%PcLink";

        protected iomvd()
        {
            iocc = ClientPath.GetAbsolutePath("PcLink");
            // A failure to create the folder is ignored; ReadLocalIndex then fails inside its own
            // catch and returns an empty index.
            if (!Directory.Exists(iocc))
                try
                {
                    Directory.CreateDirectory(iocc);
                }
                catch (Exception) { }
        }

        /// <summary>
        /// Starts true so the first iomv reports a change; ImportAddressbook sets it again through
        /// SetRefreshNeeded.
        /// </summary>
        private bool m_refreshNeeded = true;

        public void SetRefreshNeeded()
        {
            m_refreshNeeded = true;
        }

        public override bool iomv(bool changed)
        {
            // The pending flag is folded in and cleared before the server check, so a refresh
            // request is reported once even if the check finds nothing new.
            changed |= m_refreshNeeded;
            m_refreshNeeded = false;
            changed |= CheckServerAddressbooks();
            return base.iomv(changed);
        }

        /// <summary>
        /// Returns true when the local set was changed, either cleared because the server lists no
        /// address books or re-fetched after a mismatch. Returns false without touching anything
        /// when no server manager or file handler is available, or when every server file is
        /// already recorded.
        /// </summary>
        protected bool CheckServerAddressbooks()
        {
            qualelia.IPdaServerManager2 fc = iomjp.ape.ioma as qualelia.IPdaServerManager2;
            if (fc == null)
                return false;

            IPdaServerFiles id = fc.GetServerSideFileHandler() as IPdaServerFiles;
            if (id == null)
                return false;

            ServerFileInfo[] sfis = id.GetFilesInfo(m_serverLocation, s_addressbookFilter);

            // True means the local copies match the server; any mismatch sets it false, which
            // triggers the download below.
            bool download = true;
            if (sfis == null || sfis.Length == 0)
            {
                DeleteLocalAddressbooks();
                return true;
            }

            try
            {
                IndexEntry[] old = ReadLocalIndex();
                // Example: the server lists a.dbf and b.dbf, and the index holds a.dbf with equal
                // ticks but b.dbf with older ticks. The inner loop breaks on b without setting
                // found, so download becomes false. A count mismatch, including the empty index
                // returned on any problem, skips the comparison.
                if (old.Length == sfis.Length)
                {
                    for (int i = 0; i < sfis.Length; i++)
                    {
                        string name = sfis[i].LocalFileName;
                        bool found = false;
                        for (int j = 0; j < old.Length; j++)
                        {
                            if (old[j].LocalFileName == name)
                            {
                                if (old[j].LastWriteTimeUtc != sfis[i].LastWriteTimeUtc)
                                    break;
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            download = false;
                            break;
                        }
                    }
                }
                else
                    download = false;
            }
            catch (Exception pp)
            {
                // A failure while comparing is shown to the user and treated as out of date, so
                // the files are fetched again.
                iomw(true, pp.Message);
                download = false;
            }

            if (!download)
            {
                DownloadAddressbooks(id, sfis);
            }

            return !download;
        }

        protected class IndexEntry
        {
            public string LocalFileName;
            public DateTime LastWriteTimeUtc;
        }

        /// <summary>
        /// Parses the index written by WriteLocalIndex as alternating name and tick lines, then
        /// checks it against the folder. The number of matching files must equal the number of
        /// entries, and every entry's file name must exist. Any mismatch or exception, such as a
        /// missing index or a last line without a tick line, yields an empty array. With no tick
        /// line, long.Parse gets null and throws. The caller treats the empty array as out of date.
        /// </summary>
        protected IndexEntry[] ReadLocalIndex()
        {
            IndexEntry[] sfis;
            string bounceFile = Path.Combine(iocc, "Addressbooks.idx");
            try
            {
                using (FileStream fs = File.Open(bounceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (StreamReader reader = new StreamReader(fs))
                {
                    ArrayList entries = new ArrayList();
                    string entryName;
                    while ((entryName = reader.ReadLine()) != null)
                    {
                        string ticks = reader.ReadLine();
                        IndexEntry entry = new IndexEntry();
                        entry.LocalFileName = entryName;
                        entry.LastWriteTimeUtc = new DateTime(long.Parse(ticks, CultureInfo.InvariantCulture), DateTimeKind.Utc);
                        entries.Add(entry);
                    }
                    sfis = (IndexEntry[])entries.ToArray(typeof(IndexEntry));

                    ArrayList ar = new ArrayList();
                    // The filter may hold several patterns separated by semicolons; each is
                    // searched separately and the results are concatenated.
                    string[] filters = s_addressbookFilter.Split(new char[] { ';' });
                    for (int i = 0; i < filters.Length; i++)
                    {
                        string[] temp = Directory.GetFiles(iocc, filters[i]);
                        ar.AddRange(temp);
                    }
                    string[] files = (string[])ar.ToArray(typeof(string));
                    // Example: two index entries but three .dbf files on disk return an empty
                    // array, forcing a fresh download.
                    if (files.Length != sfis.Length)
                        return new IndexEntry[0];

                    for (int i = 0; i < files.Length; i++)
                    {
                        files[i] = Path.GetFileName(files[i]);
                    }
                    for (int i = 0; i < sfis.Length; i++)
                    {
                        bool found = false;
                        string local = Path.GetFileName(sfis[i].LocalFileName);
                        for (int j = 0; j < files.Length; j++)
                        {
                            if (local == files[j])
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            return new IndexEntry[0];
                    }
                }
            }
            catch (Exception)
            {
                return new IndexEntry[0];
            }

            return sfis;
        }

        /// <summary>
        /// Stores each file's name and its UTC write time as invariant-culture ticks on separate
        /// lines, the format ReadLocalIndex parses. Write errors are swallowed; a missing index
        /// simply makes the next check download again.
        /// </summary>
        protected void WriteLocalIndex(ServerFileInfo[] files)
        {
            string bounceFile = Path.Combine(iocc, "Addressbooks.idx");
            try
            {
                using (FileStream fs = File.Create(bounceFile))
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        writer.WriteLine(files[i].LocalFileName);
                        writer.WriteLine(files[i].LastWriteTimeUtc.Ticks.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception) { }
        }

        protected void DownloadAddressbooks(IPdaServerFiles fileHandler, ServerFileInfo[] files)
        {
            // Local files are removed first so the folder holds only what this download delivers.
            // On any result other than OK they are removed again and no index is written, so the
            // next check retries.
            DeleteLocalAddressbooks();
            using (iomb form = new iomb(files, iocc, fileHandler))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    DeleteLocalAddressbooks(); //remove all (and make new file later)
                    return;
                }
                WriteLocalIndex(files); // update file
            }
        }

        /// <summary>
        /// Lets the user pick one .dbf, copies it over any existing PcLink\name.dbf, uploads that
        /// copy to the server folder and requests a refresh. If no server manager or file handler
        /// is available, the file stays local only and no refresh is requested. Any exception is
        /// shown as an error.
        /// </summary>
        public void ImportAddressbook(string name)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.AddExtension = true;
                ofd.CheckFileExists = true;
                ofd.DefaultExt = "dbf";
                ofd.Filter = "DBF (*.dbf)|*.dbf";
                ofd.Multiselect = false;
                ofd.Title = iomf.ioma("StrSelectPclinkAddressbook");
                if (ofd.ShowDialog(iomjp.ape) != DialogResult.OK)
                    return;
                string baseDir = ClientPath.GetAbsolutePath(@"PcLink\");
                if(!Directory.Exists(baseDir))
                    Directory.CreateDirectory(baseDir);

                string desFile = Path.Combine(baseDir, name + ".dbf");

                File.Copy(ofd.FileName, desFile, true);
                qualelia.IPdaServerManager2 serverManager = iomjp.ape.ioma as qualelia.IPdaServerManager2;
                if (serverManager == null)
                    return;

                IPdaServerFiles sh = serverManager.GetServerSideFileHandler() as IPdaServerFiles;
                if (sh == null)
                    return;
                UploadFiles(sh, desFile, m_serverLocation);
                SetRefreshNeeded();
            }
            catch (Exception e)
            {
                iomw(true, e.Message);
            }
        }

        /// <summary>
        /// Shows the iomc dialog for a single file; its result is not checked, so the caller
        /// requests a refresh whatever the outcome.
        /// </summary>
        protected void UploadFiles(IPdaServerFiles serverFileHandler, string file, string serverSaveLocation)
        {
            using (iomc form = new iomc(new string[] { file }, serverSaveLocation, serverFileHandler))
                form.ShowDialog();
        }

        /// <summary>
        /// Deletes the files that match the filter, skipping any that cannot be removed. The .idx
        /// index does not match *.dbf and stays. If it lists entries, ReadLocalIndex then rejects
        /// it because its entry count no longer matches the files.
        /// </summary>
        private void DeleteLocalAddressbooks()
        {
            if (!Directory.Exists(iocc))
                return;
            string[] files = Directory.GetFiles(iocc, s_addressbookFilter);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    File.Delete(files[i]);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Only errors reach the user, as a modal box owned by iomjp.ape; other messages are
        /// dropped.
        /// </summary>
        public override void iomw(bool isError, string message)
        {
            if (isError)
                MessageBox.Show(iomjp.ape, message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Used as a local search pattern, as a server-side filter and, split on semicolons, in
        /// ReadLocalIndex.
        /// </summary>
        protected static string s_addressbookFilter = "*.dbf";
    }
}
