/*
 * Keeps a local cache folder of S7 addressbook (.adr) files in step with a folder on the server,
 * and drives the creating, updating and importing of addressbooks. Refresh first syncs the cache
 * by comparing the server's file list with an index file (Addressbooks.idx), which is written only
 * after a complete download. It then runs the base refresh and has each S7 PC interface view
 * reload its symbol file. Creating, updating and importing all fill one local working folder with
 * .adr/.agl files, either from an external generator process fed with XML CPU descriptions or from
 * files the user picks. DownloadAdbFilesToServerPath then uploads that folder, clears the base
 * cache, refreshes again and reattaches S7 symbols to the configured signals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using qualelia;

using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Utility.Win32;

using ICSharpCode.SharpZipLib.Zip;

namespace qualelia.Plugins
{
    using IoConfig = global::iocagx; // the document type; the DGM200E page imports a namespace qualelia.IoConfig
    internal partial class S7AdbClientBase : S7Client
    {
        /// <summary>
        /// Backing field for the lazily created single instance returned by S7Instance.
        /// </summary>
        protected static S7AdbClientBase ms_instance;

        /// <summary>
        /// Blocks the calling thread until a new message reaches its queue, so the wait loops
        /// around the generator process sleep instead of spinning.
        /// </summary>
        [DllImport("user32.dll")]
        static extern void WaitMessage();
        
        /// <summary>
        /// Creates the instance on first access and also stores the same object in ms_instance3;
        /// later calls return the stored object.
        /// </summary>
        public static S7AdbClientBase S7Instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new S7AdbClientBase();
                    ms_instance3 = ms_instance;
                }
                return ms_instance;
            }
        }

        /// <summary>
        /// One remote folder is used for both directions: Refresh downloads from it, and
        /// DownloadAdbFilesToServerPath uploads to it.
        /// </summary>
        protected readonly string serverPath = @"%serverpath%S7";
        /// <summary>
        /// Reads the saved symbol path, then makes sure the cache folder exists. A failure to
        /// create it is swallowed. The folder is passed to the base class through adbPath.
        /// </summary>
        protected S7AdbClientBase() : base()
        {
            LoadSymbolFilePath();

            // create addressbooks and adb files cache dir
            m_adrCachePath = ClientPath.GetAbsolutePath("S7"); 
            try
            {
                if (!Directory.Exists(m_adrCachePath))
                {
                    Directory.CreateDirectory(m_adrCachePath);
                }
            }
            catch (Exception)
            {
            }

            adbPath = m_adrCachePath;
        }

        protected string m_symbolFilePath;
        protected string m_adrCachePath;
        public string SymbolFilePath
        {
            get { return m_symbolFilePath; }
            set { m_symbolFilePath = value; }
        }
        /// <summary>
        /// Persisted under section S7Config, key S7SymbolSourcePath; LoadSymbolFilePath reads the
        /// same key back.
        /// </summary>
        public void SaveSymbolFilePath()
        {
            Profiler.WriteProfileString("S7Config", "S7SymbolSourcePath", SymbolFilePath);
        }

        /// <summary>
        /// Falls back to an empty string when the profile has no saved value.
        /// </summary>
        public void LoadSymbolFilePath()
        {
            SymbolFilePath = Profiler.ReadProfileString("S7Config", "S7SymbolSourcePath", "");
        }

        /// <summary>
        /// Incremented once per successful Refresh, so a caller can detect a newer refresh by
        /// comparing Counter values.
        /// </summary>
        protected int m_counter = 0;


        public int Counter
        {
            get { return m_counter; }
        }

        /// <summary>
        /// When m_dontrefresh is set, only a call with noForceExport true gets through;
        /// Refresh(false) then returns false and does nothing. Otherwise the cache is synced from
        /// the server first, and the result of that sync is ignored. The base refresh always
        /// receives true, and only a successful base refresh bumps the counter and reloads the
        /// symbol files.
        /// </summary>
        public override bool Refresh(bool noForceExport)
        {
            if (m_dontrefresh && !noForceExport)
                return false;

            // default always download from server path
            DownloadAdbFilesFromPath(serverPath);

            bool ret = base.Refresh(true);
            
            if (ret)
            {
                m_counter++;
                // Only the dictionary values that are S7PcInterfaceModel are refreshed; all other
                // views are skipped.
                IDictionaryEnumerator enumerator = MainForm.Instance.PcInterfaceViews.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    S7PcInterfaceModel s7Interface = enumerator.Value as S7PcInterfaceModel;
                    if (s7Interface != null)
                    {
                        s7Interface.RefreshSymbolFile();
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns true only when the cache already matches the server. It returns false for an
        /// empty path, a missing server manager or file handler, an empty server listing, or a
        /// difference, and only a difference starts a new download. An empty path or an empty
        /// listing wipes the cache.
        /// </summary>
        protected bool DownloadAdbFilesFromPath(string remotePath)
        {
            if (remotePath == "")
            {
                // no remote path specified -> use local cache path
                // => delete all cached files
                DeleteLocalCacheDir();
                return false;
            }

            IPdaServerManager2 serverManager = MainForm.Instance.Manager as IPdaServerManager2;
            if (serverManager == null)
                return false;
            IPdaServerFiles serverFileHandler = serverManager.GetServerSideFileHandler();
            if (serverFileHandler == null)
                return false;
            ServerFileInfo[] fileInfos = serverFileHandler.GetFilesInfo(remotePath, AddressbookFilter);
            if (fileInfos == null || fileInfos.Length == 0)
            {
                DeleteLocalCacheDir();
                return false;
            }

            // check if adb files in cache are the same as on the server
            bool filesAreTheSame = true;
            try
            {
                ServerFileInfo[] cacheInfos = ReadCachedAddressbooksIndex();
                // The cache matches only if both lists have the same count and every server entry
                // has a cached entry with the same LocalFileName and LastWriteTimeUtc. Example:
                // server {a.adr t1, b.adr t2} against cache {a.adr t1, b.adr t3} finds b with a
                // different time, so the result is false.
                if (cacheInfos.Length == fileInfos.Length)
                {
                    for (int i = 0; i < fileInfos.Length; ++i)
                    {
                        string serverName = fileInfos[i].LocalFileName;
                        bool found = false;
                        for (int j = 0; j < cacheInfos.Length; ++j)
                        {
                            if (cacheInfos[j].LocalFileName == serverName)
                            {
                                // A name with a different timestamp leaves the inner loop with
                                // found still false, which the outer loop counts as a difference.
                                if (cacheInfos[j].LastWriteTimeUtc != fileInfos[i].LastWriteTimeUtc)
                                    break;
                                else
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            filesAreTheSame = false;
                            break;
                        }
                    }
                }
                else
                    filesAreTheSame = false;
            }
            catch (Exception ex)
            {
                // An error while comparing shows a message and forces a fresh download instead of
                // trusting the cache.
                LogError(true, ex.Message);
                filesAreTheSame = false;
            }

            // if different -> save new adb files
            if (!filesAreTheSame)
            {
                DownloadNewAddressbooks(serverFileHandler, fileInfos);
            }
            return filesAreTheSame;
        }

        /// <summary>
        /// Deletes the cache folder recursively, including the index, then recreates it empty. Each
        /// step only logs its own failure, so a failed delete can leave old files in place.
        /// </summary>
        protected void DeleteLocalCacheDir()
        {
            try
            {
                Directory.Delete(m_adrCachePath, true);
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Exception, String.Format("Error deleting cached addressbooks in {0} : {1}", m_adrCachePath, ex.Message));
            }

            try
            {
                Directory.CreateDirectory(m_adrCachePath);
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Exception, String.Format("Error creating addressbooks cache path at {0} : {1}", m_adrCachePath, ex.Message));
            }
        }

        /// <summary>
        /// Used both for the server listing and for the cache check, so .agl files take no part in
        /// the cache comparison.
        /// </summary>
        protected static string AddressbookFilter = "*.adr";

        /// <summary>
        /// Returns an empty array when the index is missing or unreadable, when the number of *.adr
        /// files in the cache differs from the index, or when any indexed file name is absent from
        /// the folder. Example: the index lists 3 files but the folder holds 2, so the result is
        /// empty, the counts differ and a download follows.
        /// </summary>
        protected ServerFileInfo[] ReadCachedAddressbooksIndex()
        {
            ServerFileInfo[] serverFileInfos;
            string indexFilePath = Path.Combine(m_adrCachePath, "Addressbooks.idx");
            try
            {
                using (FileStream fs = File.Open(indexFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
                    serverFileInfos = (ServerFileInfo[])serializer.ReadObject(fs);
                    // check if the files still exist
                    string[] fileNames = Directory.GetFiles(m_adrCachePath, AddressbookFilter);
                    if (fileNames.Length != serverFileInfos.Length)
                        return new ServerFileInfo[0];

                    // Reduces the folder paths to bare names so they can be compared with
                    // Path.GetFileName of each indexed LocalFileName.
                    for (int i = 0; i < fileNames.Length; ++i)
                        fileNames[i] = Path.GetFileName(fileNames[i]);

                    for (int i = 0; i < serverFileInfos.Length; ++i)
                    {
                        bool found = false;
                        string fileName = Path.GetFileName(serverFileInfos[i].LocalFileName);
                        for (int j = 0; j < fileNames.Length; ++j)
                        {
                            if (fileName == fileNames[j])
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            return new ServerFileInfo[0];
                    }
                }
            }
            catch (Exception)
            {
                serverFileInfos = new ServerFileInfo[0];
            }

            return serverFileInfos;
        }


        /// <summary>
        /// Overwrites any earlier index. A write failure is ignored, so the next comparison finds
        /// no valid index and downloads again.
        /// </summary>
        protected void WriteCachedAddressbooksIndex(ServerFileInfo[] infos)
        {
            string indexFilePath = Path.Combine(m_adrCachePath, "Addressbooks.idx");
            try
            {
                using (FileStream fs = File.Create(indexFilePath))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
                    serializer.WriteObject(fs, infos);
                }
            }
            catch (Exception)
            {}
        }


        /// <summary>
        /// Empties the cache before downloading. If the progress dialog does not end with OK, the
        /// cache is wiped again and no index is written, so a partial set is never taken as
        /// current.
        /// </summary>
        protected void DownloadNewAddressbooks(IPdaServerFiles serverFileHandler, ServerFileInfo[] fileInfos)
        {
            DeleteLocalCacheDir();

            using (DownloadProgressForm form = new DownloadProgressForm(fileInfos, m_adrCachePath, serverFileHandler))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    DeleteLocalCacheDir();
                    return;
                }
                // we got new addressbooks successfully => save index
                WriteCachedAddressbooksIndex(fileInfos);
            }
        }

        /// <summary>
        /// Returns null if the working folder can't be prepared. Otherwise it uploads whatever
        /// .adr/.agl files are in the folder after the generator runs and returns the generator's
        /// result text ("" if the generator is missing, null if it wrote no result file).
        /// </summary>
        public string CreateAddressbook22()
        {
            string workingDir = CreateLocalTempDir();
            if (workingDir == null)
                return null;
            string result = CreateAddressbook22UsingXPact(workingDir);
            DownloadAdbFilesToServerPath(workingDir);
            return result;
        }

		private string CreateAddressbook22UsingXPact(string workingDir)
		{
            // The generator executable is looked up in the folder of this assembly.
            string addressbookGeneratorPath = Path.Combine(Path.GetDirectoryName(typeof(S7AdbClientBase).Assembly.Location), "S7AddressbookGenerator.exe");
            if (!File.Exists(addressbookGeneratorPath))
            {
                MessageBox.Show("The S7 addressbook generator can't be found at " + addressbookGeneratorPath);
                return "";
            }
            // A leftover result.txt is removed first so text from an earlier run is not read as
            // this run's result.
            string resultFilePath = Path.Combine(workingDir, "result.txt");
            if (File.Exists(resultFilePath))
            {
                try
                {
                    File.Delete(resultFilePath);
                }
                catch (Exception)
                {
                }
            }

			string pdaCpusFilePath = Path.Combine(workingDir, "PdaCpus.txt");

			try
			{
				if (File.Exists(pdaCpusFilePath))
				{
					File.Delete(pdaCpusFilePath);
				}
				// Each entry of pdaCpus is wrapped in PdaCpuInfo and written as XML to
				// PdaCpus.txt. A failure here is swallowed and the generator still starts.
				GeneratePdaAddressbookXml(pdaCpus.Select(cpu => new PdaCpuInfo(cpu)), pdaCpusFilePath);
			}
			catch (Exception)
			{ }


            // The main window handle goes in as an int; the CPU list and the result file are
            // passed as bare file names, and the working folder is passed quoted in /destpath.
            string parameters = string.Format(@"/parenthwnd:{0} /pdacpus:{1} /resultfile:{2} /destpath:""{3}""",
                                              MainForm.Instance.Handle.ToInt32(), Path.GetFileName(pdaCpusFilePath), Path.GetFileName(resultFilePath), workingDir);
            Process p = Process.Start(addressbookGeneratorPath, parameters);
            // Waits for the process to end while still pumping messages: WaitMessage sleeps until
            // a message arrives and DoEvents handles it, so the UI keeps repainting. The main
            // window is then explicitly enabled.
            while (!p.HasExited)
            {
                WaitMessage();
                Application.DoEvents();
            }
            WindowsAPI.EnableWindow(MainForm.Instance.Handle, 1);

            string result = null;
            // The result is read as UTF-8 and the file is then deleted; any failure here leaves
            // the result null.
            if (File.Exists(resultFilePath))
            {
                try
                {
                    result = File.ReadAllText(resultFilePath, Encoding.UTF8);
                    File.Delete(resultFilePath);
                }
                catch (Exception)
                {}
            }

			// Delete PdaCpus.txt
			if (File.Exists(pdaCpusFilePath))
			{
				try
				{
					File.Delete(pdaCpusFilePath);
				}
				catch (Exception)
				{ }
			}

            return result;
        }

		/// <summary>
		/// Works like the create path but for one CPU, using adbcpu.txt and /updateAdb. It returns
		/// false if the generator is missing, a stale input file can't be deleted or the XML can't
		/// be written, and otherwise true only when the generator exits with code 1.
		/// </summary>
		private bool UpdateAddressbook22UsingXPact(PdaCpuInfo cpuInfo, string workingDir)
		{
            string addressbookGeneratorPath = Path.Combine(Path.GetDirectoryName(typeof(S7AdbClientBase).Assembly.Location), "S7AddressbookGenerator.exe");
            if (!File.Exists(addressbookGeneratorPath))
            {
                MessageBox.Show("The S7 addressbook generator can't be found at " + addressbookGeneratorPath);
                return false;
            }

			string cpuInfoFilePath = Path.Combine(workingDir, "adbcpu.txt");

			if (File.Exists(cpuInfoFilePath))
			{
				try
				{
					File.Delete(cpuInfoFilePath);
				}
				catch (Exception)
				{
					return false;
				}
			}

			try
			{
				GeneratePdaAddressbookXml(new[] { cpuInfo }, cpuInfoFilePath);
			}
			catch (Exception)
			{
				return false;
			}

			string parameters = string.Format(@"/parenthwnd:{0} /updateAdb:{1} /destpath:""{2}""",
											  MainForm.Instance.Handle.ToInt32(), Path.GetFileName(cpuInfoFilePath), workingDir);

			Process p = Process.Start(addressbookGeneratorPath, parameters);
			while (!p.HasExited)
			{
				WaitMessage();
				Application.DoEvents();
			}
			WindowsAPI.EnableWindow(MainForm.Instance.Handle, 1);

			// Delete adbCpu.txt

			try
			{
				File.Delete(cpuInfoFilePath);
			}
			catch (Exception)
			{ }

			return p.ExitCode == 1;
		}

		/// <summary>
		/// Writes indented UTF-8 XML with the shape
		/// &lt;S7Cpus&gt;&lt;S7AdbCpu&gt;…fields…&lt;/S7AdbCpu&gt;…&lt;/S7Cpus&gt;, one S7AdbCpu
		/// element per CPU in the given order. The child fields come from PdaCpuInfo.WriteXml.
		/// </summary>
		private void GeneratePdaAddressbookXml(IEnumerable<PdaCpuInfo> pdaCpus, string filePath)
		{
			var xt = new XmlTextWriter(filePath, Encoding.UTF8);
			xt.Formatting = Formatting.Indented;
			xt.WriteStartDocument();
			xt.WriteStartElement("S7Cpus");

			foreach (var cpu in pdaCpus)
			{
				xt.WriteStartElement("S7AdbCpu");
				cpu.WriteXml(xt);
				xt.WriteEndElement();
			}

			xt.WriteEndElement(); // S7Cpus
			xt.WriteEndDocument();
			xt.Flush();
			xt.Close();
		}

		/// <summary>
		/// Chooses a route. A TIA CPU whose GetProjectFilePath is non-empty goes to the TIA dialog.
		/// A TIA CPU with an existing ProjectFile, or a classic CPU with a ProgramName and an
		/// existing ProjectFile, is updated alone by the generator. Any other CPU causes
		/// addressbooks to be regenerated for all CPUs, and the method returns true whatever that
		/// run produced. Exceptions are shown in a message box and give false.
		/// </summary>
		public bool UpdateAddressbook22(S7Cpu cpu)
        {
			try
			{
				PdaCpuInfo cpuInfo = null;

				if (cpu.IsTia)
				{
					// For TIA projects, the project path is a folder, not a file name.
					string projectFile = cpu.GetProjectFilePath();
					if (!string.IsNullOrEmpty(projectFile))
					{
						return UpdateAddressbook22ForTia(projectFile);
					}
					if (File.Exists(cpu.ProjectFile))
					{
						cpuInfo = new PdaCpuInfo(cpu);
					}
				}
				else if (!string.IsNullOrEmpty(cpu.ProgramName) && File.Exists(cpu.ProjectFile))
				{
					cpuInfo = new PdaCpuInfo(cpu);
				}

				if (cpuInfo == null)
				{
					// no project file available : create addressbooks for all cpus
					CreateAddressbook22();
					return true;
				}

				// The working folder is uploaded only after the generator reports success.
				string workingDir = CreateLocalTempDir();
				if (workingDir == null)
					return false;
				
				if (!UpdateAddressbook22UsingXPact(cpuInfo, workingDir))
					return false;

				DownloadAdbFilesToServerPath(workingDir);
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(MainForm.Instance, exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

            return false;
        }


		/// <summary>
		/// Needs an IDiagnoseProvider3 from CreateDiagnoseProvider(true) and returns false without
		/// one. The dialog does the work; after it reports Success, Refresh(true) pulls the changed
		/// files into the cache, and the result of that refresh is not checked.
		/// </summary>
		protected bool UpdateAddressbook22ForTia(string projectFile)
		{
            IDiagnoseProvider3 diagProvider = MainForm.Instance.CreateDiagnoseProvider(true) as IDiagnoseProvider3;
            if (diagProvider == null)
                return false;
            using (var dialog = new S7TiaAddressbookForm(diagProvider, projectFile))
			{
				dialog.ShowDialog(MainForm.Instance);
				if (dialog.Success)
				{
					Refresh(true);

					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Empties the local cache, then uploads the given paths to the server folder through a
        /// progress dialog whose result is ignored. Because the cache is empty afterwards, the next
        /// Refresh has to download the files fresh.
        /// </summary>
        protected void DownloadNewAddressbooks(IPdaServerFiles serverFileHandler, string[] filePaths, string serverPath)
        {
            DeleteLocalCacheDir();

            // show form to show progress
            using (FileDownloadProgressForm form = new FileDownloadProgressForm(filePaths, serverPath, serverFileHandler))
            {
                form.ShowDialog();
            }
        }


        /// <summary>
        /// Imports user-chosen .zip and .adr files into the working folder and uploads them. The
        /// extension must match exactly, so ".ZIP" or other extensions are skipped. After an error
        /// is shown, the upload still runs with whatever files were collected.
        /// </summary>
        public void GenerateAddressbook22()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "zip";
            dlg.Multiselect = true;
            dlg.Filter = S7AdbClientRes.GetString("AddressbookFilesFilter");
            if (dlg.ShowDialog(MainForm.Instance) != DialogResult.OK)
                return;

            string workingDir = CreateLocalTempDir();
            if (workingDir == null)
                return;

            // get files
            try
            {
                foreach (string fileName in dlg.FileNames)
                {
                    string ext = Path.GetExtension(fileName);
                    if (ext == ".zip")
                    {
                        // unpack zip file
                        using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileName)))
                        {
                            ZipEntry theEntry;

                            while ((theEntry = s.GetNextEntry()) != null)
                            {
                                // Folder parts of entry names are dropped, so directory entries
                                // give an empty name and are skipped. Two entries with the same
                                // name in different folders overwrite each other, and the last one
                                // wins.
                                string fName = Path.GetFileName(theEntry.Name);
                                if (fName.Length != 0)
                                {
                                    using (FileStream streamWriter = File.Create(Path.Combine(workingDir, fName)))
                                    {
                                        // Copies the entry in 2048-byte chunks until Read returns
                                        // 0.
                                        int size = 2048;
                                        byte[] data = new byte[2048];
                                        size = s.Read(data, 0, data.Length);
                                        while (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
                                            size = s.Read(data, 0, data.Length);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (ext == ".adr")
                    {
                        string dest = Path.Combine(workingDir, Path.GetFileName(fileName));
                        // The paths are compared as strings so that a file already in the working
                        // folder is not copied onto itself.
                        if (dest != fileName)
                        {
                            File.Copy(fileName, dest, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {   
                MessageBox.Show(MainForm.Instance, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


            DownloadAdbFilesToServerPath(workingDir);


        }

		/// <summary>
		/// Always returns the same fixed folder, not a unique one. It returns null after a message
		/// if the folder can't be created. Leftover .adr and .agl files are deleted so files from
		/// earlier runs are not uploaded, and failures to delete them are ignored.
		/// </summary>
		protected string CreateLocalTempDir()
		{
			string folderName = ClientPath.GetAbsolutePath("S7Adb");
            try
            {
                if (!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error creating temporary directory " + folderName + "\r\n" + ex.Message);
                return null;
            }
            try
            {
                string[] files = Directory.GetFiles(folderName, "*.adr");
                foreach (string file in files)
                {
                    File.Delete(file);
                }
				string[] zipFiles = Directory.GetFiles(folderName, "*.agl");
				foreach (string file in zipFiles)
				{
					File.Delete(file);
				}
			}
            catch (Exception)
            {
            }
            return folderName;
        }

        /// <summary>
        /// Gathers .adr and .agl files. If there are any, it needs the server file handler and a
        /// diagnose provider, and returns early when either is missing, which also skips the cache
        /// clear and refresh. It uploads the files, then sends DIAG_CMD_DEFADBSERVER. With no files
        /// it goes straight to clearing the base cache and refreshing.
        /// </summary>
        protected void DownloadAdbFilesToServerPath(string folderName)
        {
            // upload adb files to server side
            List<string> files = new List<string>();
            files.AddRange(Directory.GetFiles(folderName, "*.adr"));
			files.AddRange(Directory.GetFiles(folderName, "*.agl"));
			string[] names = files.ToArray();

            if(names.Length > 0)
            {
                IPdaServerManager2 s = MainForm.Instance.Manager as IPdaServerManager2;
                if (s == null)
                    return;
                IPdaServerFiles serverFileHandler = s.GetServerSideFileHandler();
                if (serverFileHandler == null)
                    return;

                DownloadNewAddressbooks(serverFileHandler, names, serverPath);

                IDiagnoseProvider2 diagProvider = MainForm.Instance.CreateDiagnoseProvider(false) as IDiagnoseProvider2;
                if (diagProvider == null)
                    return;
                // The command argument carries the device number that BoardConfiguration computes
                // for S7 interface index 0.
                AddressbookArgs args = new AddressbookArgs((int)BoardConfiguration.CalculatePCIFDevNumber(PcInterfaceType.S7, 0)); // index of PCIF
                diagProvider.DoCommand(DiagCommandType.DIAG_CMD_DEFADBSERVER, args);
            }
            base.ClearAddressbookCache();

            // redownload new adb files from server side
            if (Refresh(true))
            {
                AssignS7Symbols(MainForm.Instance.IoConfig);
            }
        }

        /// <summary>
        /// For each S7RequestModule that uses S7 symbols and whose CPUName resolves to a CPU, walks
        /// the analog signals (i = 0) and then the digital signals (i = 1) of every link. Each
        /// S7Signal with a non-empty S7Symbol is reconnected when FindSymbol resolves it; signals
        /// whose symbol is not found are left unchanged.
        /// </summary>
        private void AssignS7Symbols(IoConfig config)
        {
            S7Client client = S7Instance;
            foreach (IoModule module in config.Modules)
            {
                S7RequestModule s7Module = module as S7RequestModule;
                if (s7Module == null || !s7Module.UsesS7Symbols)
                    continue;

                S7Cpu cpu = base.GetCpu(s7Module.CPUName);
                if (cpu == null)
                    continue;

                foreach (IoLink link in module.Links)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        IoSignalBase[] signals = i == 0 ? link.AnalogSignals : link.DigitalSignals;
                        foreach (IoSignalBase signal in signals)
                        {
                            S7Signal s7Signal = signal as S7Signal;
                            if (s7Signal != null && !string.IsNullOrEmpty(s7Signal.S7Symbol))
                            {
                                S7SymbolInfo symbol = client.FindSymbol(s7Signal.S7Symbol, cpu);
                                if (symbol != null)
                                {
                                    s7Signal.SetS7Connector(symbol, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always logs through the base class and adds a message box only when showMessage is true.
        /// </summary>
        public override void LogError(bool showMessage, string message)
        {
            base.LogError(showMessage, message);
            if (showMessage)
            {
                ShowErrorMessage(message);
            }
        }

        /// <summary>
        /// Called from a worker thread, it re-invokes itself on the UI thread through Invoke, so
        /// the caller waits until the box is closed.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            if (MainForm.Instance.InvokeRequired)
            {
                MainForm.Instance.Invoke(new Action<string>(ShowErrorMessage), new object[] { message });
                return;
            }
            MessageBox.Show(MainForm.Instance, message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Holds the fields of a CPU that the generator's XML input needs. Null strings are
        /// replaced by "" so every XML element gets a value.
        /// </summary>
        private class PdaCpuInfo
        {
            public bool IsTia;
            public string ProjectFile;
            public string Program;
            public int CpuNumber;
            public string HwConfigFile;
            private string m_cpuName;

            /// <summary>
            /// A TIA CPU takes TiaProgramName and a CpuNumber of 0; a classic CPU takes ProgramName
            /// and its own CpuNumber.
            /// </summary>
            public PdaCpuInfo(S7Cpu cpu)
            {
                IsTia = cpu.IsTia;
                ProjectFile = cpu.ProjectFile ?? "";
                string program = IsTia ? cpu.TiaProgramName : cpu.ProgramName;
                if (program == null)
                    program = "";
                Program = program;
                CpuName = ((CSymbolObject)cpu).Name;
                CpuNumber = IsTia ? 0 : cpu.CpuNumber;
                HwConfigFile = cpu.HwConfigFile ?? "";
            }

            /// <summary>
            /// A null or empty name is stored as ""; any other name goes through
            /// ReplaceInvalidChars.
            /// </summary>
            public string CpuName
            {
                get { return m_cpuName; }
                set
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        m_cpuName = "";
                        return;
                    }
                    m_cpuName = ReplaceInvalidChars(value);
                }
            }

            /// <summary>
            /// Replaces each listed character, all of which Windows rejects in file names, with
            /// '_'. Example: "PLC:1/A" becomes "PLC_1_A".
            /// </summary>
            private string ReplaceInvalidChars(string name)
            {
                string result = name;
                char[] invalidChars = new char[] { '\\', '/', '?', '*', ':', '\0', '"', '<', '>', '|' };
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    result = result.Replace(invalidChars[i], '_');
                }
                return result;
            }

            public override string ToString()
            {
                return CpuName;
            }

            /// <summary>
            /// Writes five child elements into the S7AdbCpu element the caller opened, with IsTia
            /// as "1" or "0".
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteElementString("IsTia", IsTia ? "1" : "0");
                writer.WriteElementString("ProjectFile", ProjectFile);
                writer.WriteElementString("Program", Program);
                writer.WriteElementString("CpuName", CpuName);
                writer.WriteElementString("HwConfigFile", HwConfigFile);
            }
        }
    }

    
}
