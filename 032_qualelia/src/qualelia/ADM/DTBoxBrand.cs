/*
 * Keeps a local folder of addressbook (*.adr) files mirrored from a server folder, through a
 * single shared instance that also registers itself as ioccq.iocb. A refresh via iodx first
 * compares the server listing with a serialized index of the last completed download, downloading
 * everything again only when they differ. It then refreshes the base cache, raises revision and
 * calls iook on each iomajq value in iomjp.ape.iomt. Addressbooks are created through a dialog
 * plus a diagnose command, or uploaded from *.adr and *.zip files through a temp folder. After an
 * upload the server is told to reload, and a forced refresh follows.
 */
using System;
using System.Windows.Forms;
using System.IO;

using qualelia;
using qualelia.Utility;
using qualelia.Logging;

using System.Collections;
using System.Collections.Generic;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace qualelia.ADM
{
	class DTBoxBrand : ioccq
	{
		public static DTBoxBrand Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DTBoxBrand();
					// Registered on first access so the base class can reach this instance.
					ioccq.iocb = instance;
				}
				return instance;
			}
		}

		// This contructor is protected because is Singleton
		protected DTBoxBrand() : base()
		{
			// Creation errors are swallowed here; ClearCache recreates the folder later and logs
			// any failure then.
			ioce = ClientPath.GetAbsolutePath("DTBox");
			try
			{
				if (!Directory.Exists(ioce))
				{
					Directory.CreateDirectory(ioce);
				}
			}
			catch (Exception)
			{
			}
		}

		public int Revision
		{
			get { return revision; }
		}

		/// <summary>
		/// Without forceRefresh, returns false at once when iocd is set. Returns the base refresh
		/// result, not the download result.
		/// </summary>
		public override bool iodx(bool forceRefresh)
		{
			if (iocd && !forceRefresh)
				return false;

			// download from server to cache, only if new files are available
			CacheAddressbooks(serverCachePath);

			// update the cache
			bool refreshed = base.iodx(true);

			if (refreshed)
			{
				// notify all listeners that addressbooks have been refreshed (change revision)
				++revision;

				// Every listener gets iook on each refresh that changed something, so readers can
				// compare Revision to detect the change.
				IDictionaryEnumerator cu = iomjp.ape.iomt.GetEnumerator();
				while (cu.MoveNext())
				{
					iomajq ep = cu.Value as iomajq;
					if (ep != null)
						ep.iook();
				}
			}

			return refreshed;
		}

		// cache addressbooks locally
		protected bool CacheAddressbooks(string srvpath)
		{
			// Returns true only when the cache already matched the server. It returns false after
			// starting a download, and also on an empty path or empty listing; those last two
			// clear the cache.
			if (srvpath == "")
			{
				ClearCache();
				return false;
			}
			
			IPdaServerManager2 spsm = iomjp.ape.ioma as IPdaServerManager2;
			if (spsm == null)
				return false;

			IPdaServerFiles serverFiles = spsm.GetServerSideFileHandler();
			if (serverFiles == null)
				return false;

			ServerFileInfo[] newfiles = serverFiles.GetFilesInfo(srvpath, AddressbookPattern);
			if (newfiles == null || newfiles.Length == 0)
			{
				ClearCache();
				return false;
			}

			// if the file names and time stamps are the same, then do not download.
			// this is to avoid downloading all addressbooks when just opening the dialog to publish a file
			bool upToDate = true;
			try
			{
				// An unreadable or inconsistent index comes back as an empty array. Since newfiles
				// is non-empty here, the counts then differ and a download follows.
				ServerFileInfo[] oldfiles = ReadCacheIndex();
				if (oldfiles.Length == newfiles.Length)
				{
					for (int i = 0; i < newfiles.Length; ++i)
					{
						string fileName = newfiles[i].LocalFileName;
						bool found = false;
						for (int n = 0; n < oldfiles.Length; ++n)
						{
							if (oldfiles[n].LocalFileName == fileName)
							{
								if (oldfiles[n].LastWriteTimeUtc == newfiles[i].LastWriteTimeUtc)
									found = true;
								break;
							}
						}

						if (!found)
						{
							upToDate = false;
							break;
						}
					}
				}
				else
				{
					upToDate = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				upToDate = false;
			}

			if (!upToDate)
				Download(serverFiles, newfiles);

			return upToDate;
		}

		protected void ClearCache()
		{
			try
			{
				// Deletes the whole folder, index included, then recreates it. The two steps are
				// tried and logged separately.
				Directory.Delete(ioce, true);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, string.Format("Error deleting cached addressbooks in {0} : {1}", ioce, ex.Message));
			}

			try
			{
				Directory.CreateDirectory(ioce);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, string.Format("Error creating addressbooks cache path at {0} : {1}", ioce, ex.Message));
			}
		}

		/// <summary>
		/// Yields an empty array if the index is missing, fails to deserialize, or no longer
		/// matches the *.adr files on disk by count and by name. The index itself is not matched by
		/// the pattern, so it is never counted.
		/// </summary>
		protected ServerFileInfo[] ReadCacheIndex()
		{
			ServerFileInfo[] files;
			string oldServerFilesPath = Path.Combine(ioce, "Addressbooks.idx");
			try
			{
				using (FileStream fs = File.Open(oldServerFilesPath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new CacheIndexBinder();
					files = (ServerFileInfo[])formatter.Deserialize(fs);

					// check if all files in the index are there
					string[] fNames = Directory.GetFiles(ioce, AddressbookPattern);
					if (fNames.Length != files.Length)
						return new ServerFileInfo[0];
					for (int i = 0; i < fNames.Length; ++i)
						fNames[i] = Path.GetFileName(fNames[i]);
					for (int n = 0; n < files.Length; ++n)
					{
						bool found = false;
						string f = Path.GetFileName(files[n].LocalFileName);
						for (int i = 0; i < fNames.Length; ++i)
						{
							if (f == fNames[i])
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
				files = new ServerFileInfo[0];
			}

			return files;
		}

		// restricts the index file to the types it is expected to contain
		private sealed class CacheIndexBinder : SerializationBinder
		{
			/// <summary>
			/// Arrays are checked by element type. Any other type throws, and ReadCacheIndex turns
			/// that into an empty result.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				Type element = (type != null && type.IsArray) ? type.GetElementType() : type;
				if (element != null && (element.Assembly == typeof(ServerFileInfo).Assembly || element.IsPrimitive || element.IsEnum
					|| element == typeof(string) || element == typeof(DateTime)))
					return type;
				throw new SerializationException("Unexpected type in addressbook index: " + typeName);
			}
		}

		/// <summary>
		/// Overwrites any previous index. A failed write is ignored, so the next ReadCacheIndex
		/// finds no index and forces a full download.
		/// </summary>
		protected void WriteCacheIndex(ServerFileInfo[] files)
		{
			string oldServerFilesPath = Path.Combine(ioce, "Addressbooks.idx");
			try
			{
				using (FileStream fs = File.Create(oldServerFilesPath))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(fs, files);
				}
			}
			catch (Exception)
			{
			}
		}

		protected void Download(IPdaServerFiles serv, ServerFileInfo[] files)
		{
			// Clearing both before and after a cancelled dialog leaves no partial set behind. The
			// index is written only after OK, so it describes completed downloads only.
			ClearCache();
			using (iomb dlg = new iomb(files, ioce, serv))
			{
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					ClearCache();
					return;
				}
				WriteCacheIndex(files);
			}
		}

		// opens dialog to create new DTBox addressbook
		public string CreateAddressbook()
		{
			// The empty name and null files become the dialog's initial values.
			return CreateAddressbook("", null, null);
		}

		public string CreateAddressbook(string name, NetworkFile soln, NetworkFile[] libs)
		{
			using (iomajn dlg = new iomajn())
			{
				dlg.Name = name;
				dlg.Solution = soln;
				dlg.Libraries = libs;

				if (DialogResult.OK != dlg.ShowDialog())
					return null;

				// Values edited in the dialog replace the arguments.
				name = dlg.Name;
				soln = dlg.Solution;
				libs = dlg.Libraries;
			}

			// check whether addressbook already existing. tell user, ask if it is ok.
			if (iocf.ContainsKey(name))
			{
				// Answering No cancels and returns null; Yes rebuilds an addressbook under the
				// same name.
				if (DialogResult.No == MessageBox.Show(qualelia.ADM.iomf.ioma("CreateDTBoxAdbAlreadyExists"),
					qualelia.ADM.iomf.ioma("CreateDTBoxAddressBookCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
					return null;
			}

			return BuildAddressbook(name, soln, libs);
		}

		/// <summary>
		/// Returns the created addressbook name, or null on any failure; each failure except a
		/// missing solution path or diagnose provider shows a message first.
		/// </summary>
		public string BuildAddressbook(string name, NetworkFile soln, NetworkFile[] libs)
		{
			if (soln == null || String.IsNullOrEmpty(soln.Path))
				return null;

			try
			{
				IDiagnoseProvider3 idp = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
				if (idp == null)
					return null;

				qualelia.IoConfiguration.DTBoxCreateAdbArgs cmdArgs = new qualelia.IoConfiguration.DTBoxCreateAdbArgs();
				cmdArgs.Name = name;
				cmdArgs.Solution = soln;
				cmdArgs.Libraries = libs;

				qualelia.IoConfiguration.DTBoxCreateAdbResult res = null;
				using (new WaitCursor())
					res = idp.DoCommandEx(DiagCommandType.DTBoxCreateAddressBook, cmdArgs) as qualelia.IoConfiguration.DTBoxCreateAdbResult;

				if (res == null || !res.Success)
				{
					string err;
					if (res == null)
						err = iomf.ioma("strUnknown");
					else
						err = iocbq.ioca(res.ErrorMsg);
					MessageBox.Show(iomf.ioma("CreateDTBoxAddressBookFailed", err),
						iomf.ioma("CreateDTBoxAddressBookCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					// The new name is passed to the base class before the forced refresh, so
					// listeners are notified with it in place.
					base.ioca(res.AdbName);
					iodx(true);

					return res.AdbName;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(iomf.ioma("CreateDTBoxAddressBookFailed", ex.Message),
					iomf.ioma("CreateDTBoxAddressBookCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		protected void Upload(IPdaServerFiles serv, string[] files, string localdir)
		{
			// Clears the local cache so the next refresh finds no index and downloads the uploaded
			// set again. The dialog's result is not checked.
			ClearCache();
			using (iomc dlg = new iomc(files, localdir, serv))
			{
				dlg.ShowDialog();
			}
		}

		public bool CreateFromSymbol(qualelia.ADM.ioccs sym)
		{
			if (String.IsNullOrEmpty(sym.Name))
			{
				MessageBox.Show(iomjp.ape,
					qualelia.ADM.iomf.ioma("DTBoxInvalidSolutionFile"),
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			try
			{
				// With no solution file on disk, the prefilled create dialog is shown instead, and
				// true is returned whatever that dialog yields.
				if (sym.ioci == null || !File.Exists(sym.ioci.Path))
				{
					CreateAddressbook(sym.Name, sym.ioci, sym.iocj);
					return true;
				}
				else
				{
					// create temp dir to hold *.adr files produced by dtboxcreateadb
					string tmpdir = PrepareTempDir();
					if (tmpdir == null)
						return false;

					if (BuildAddressbook(sym.Name, sym.ioci, sym.iocj) == null)
						return false;

					// would be cooler to have all addressbooks in a .qualeliaPublisher zip archive
					// but the manager takes only .adr's so have to go for that for the moment
					UploadFromDir(tmpdir);

					return true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(iomjp.ape, ex.Message,
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		// upload existing *.adr or *.zip containing *.adr's
		public void UploadAddressbooks()
		{
			OpenFileDialog aDlg = new OpenFileDialog();
			aDlg.DefaultExt = "zip";
			aDlg.Multiselect = true;
			aDlg.Filter = qualelia.ADM.iomf.ioma("AddressbookFilesFilter");
			if (aDlg.ShowDialog(iomjp.ape) != DialogResult.OK)
				return;

			string tmpdir = PrepareTempDir();
			if (tmpdir == null)
				return;

			try
			{
				foreach (string fileName in aDlg.FileNames)
				{
					string ext = Path.GetExtension(fileName);
					if (ext == ".zip")
					{
						using (ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(fileName)))
						{
							const int BufferSize = 2048;
							ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
							while ((theEntry = s.GetNextEntry()) != null)
							{
								// Entries are flattened to their file name. Directory entries have
								// an empty name and are skipped, and duplicate names overwrite
								// earlier ones.
								string cpath = Path.GetFileName(theEntry.Name);
								if (cpath.Length == 0)
									continue;
								using (FileStream cfile = File.Create(Path.Combine(tmpdir, cpath)))
								{
									// Copies in 2048-byte chunks until Read returns 0.
									byte[] data = new byte[BufferSize];
									int size = s.Read(data, 0, data.Length);
									while (size > 0)
									{
										cfile.Write(data, 0, size);
										size = s.Read(data, 0, data.Length);
									}
								}
							}
						}
					}
					else if (ext == ".adr")
					{
						string adr = Path.Combine(tmpdir, Path.GetFileName(fileName));
						// Skips the copy when the chosen file already sits in the temp folder,
						// since it would be copying onto itself.
						if (adr != fileName)
							File.Copy(fileName, adr, true);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are shown, but whatever was already extracted or copied is still uploaded
				// below.
				MessageBox.Show(iomjp.ape, ex.Message,
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// upload them to the server
			UploadFromDir(tmpdir);
		}

		/// <summary>
		/// Returns the DTBOXADB folder under the client path with old *.adr files removed, or null
		/// if it cannot be created. Delete errors are ignored.
		/// </summary>
		protected string PrepareTempDir()
		{
			string dir = ClientPath.GetAbsolutePath("DTBOXADB\\");

			// create temp dir for storing addressbooks
			try
			{
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error creating temporary directory " + dir + "\r\n" + ex.Message);
				return null;
			}

			// remove old *.adr files in temp dir
			try
			{
				string[] adrs = Directory.GetFiles(dir, "*.adr");
				foreach (string file in adrs)
					File.Delete(file);
			}
			catch (Exception)
			{
			}

			return dir;
		}

		protected void UploadFromDir(string tmpdir)
		{
			List<string> adbs = new List<string>();
			adbs.AddRange(Directory.GetFiles(tmpdir, "*.adr"));
			string[] files = adbs.ToArray();

			// With no *.adr files, nothing is uploaded but the forced refresh still runs. A
			// missing server manager, file handler or diagnose provider returns early and skips
			// that refresh.
			if (files.Length != 0)
			{
				IPdaServerManager2 spsm = iomjp.ape.ioma as IPdaServerManager2;
				if (spsm == null)
					return;

				IPdaServerFiles serverFiles = spsm.GetServerSideFileHandler();
				if (serverFiles == null)
					return;

				Upload(serverFiles, files, serverCachePath);
				IDiagnoseProvider2 idp = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
				if (idp == null)
					return;

				// tell the qualelia server about the new addressbooks
				idp.DoCommand(DiagCommandType.ReloadAddressbooks,
				   new AddressbookArgs((int)iocbbk.ioca(qualelia.IoConfiguration.PcInterfaceType.Span, 0)));
			}

			// force refresh of DTBoxClient cache
			iocd = false;
			iodx(true);
		}

		/// <summary>
		/// Used both for the server listing and for checking the local cache folder.
		/// </summary>
		protected static string AddressbookPattern = "*.adr";

		// Directory on the server where the DTBox addressbooks are kept
		protected readonly string serverCachePath = "%serverpath%DTBox";

		protected static DTBoxBrand instance;
		/// <summary>
		/// Starts at 0 and rises by one on each refresh that the base class reports as a change.
		/// </summary>
		protected int revision; // > 0 if file is refreshed from server
	}
}
