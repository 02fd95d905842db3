using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.Management.IoManager.View;
using System.Text;
using qualelia.Utility;


namespace velviDor
{
	/// <summary>
	/// Singleton class for accessing the MicroSigma addressbooks and having them synced to the client cache
	/// </summary>
	internal partial class MicroSigmaAddressbookAccess : qualelia.Management.IoManager.iocdw
	{
		protected static MicroSigmaAddressbookAccess s_instance;


		//! Singleton access
		public static MicroSigmaAddressbookAccess Instance
		{
			get
			{
				if(s_instance == null)
				{
					// The same instance is also stored in iocdw.iocb, so both references point to
					// one object.
					s_instance = new MicroSigmaAddressbookAccess();
					qualelia.Management.IoManager.iocdw.iocb = s_instance;
				}
				return s_instance;
			}
		}


		protected readonly string m_serverPath = @"%serverpath%MicroSigma";


		protected MicroSigmaAddressbookAccess()
		{
			ioce = ClientPath.GetAbsolutePath(@"MicroSigma");
			try
			{
				// Failures are swallowed, so later cache operations on ioce may throw.
				if(!Directory.Exists(ioce))
					Directory.CreateDirectory(ioce);
			}
			catch(Exception)
			{}
		}


		protected int m_reloadCount;

		public int ReloadCount
		{
			get { return m_reloadCount; }
		}


		//! override to increase counter
		public override bool ioeq(bool forceReload)
		{
			// While iocd is set, only forceReload reaches the server.
			if(iocd && !forceReload)
				return false;

			//compare cached addressbooks with the server
			SyncWithServer(m_serverPath);

			// The base is always forced here because the sync already ran. The counter and
			// listeners change only on a true result.
			bool result = base.ioeq(true);

			if(result)
			{
				++m_reloadCount;

				//notify listeners
				foreach(System.Collections.DictionaryEntry entry in iomjp.ape.iomt)
				{
					iomahr listener = entry.Value as iomahr;
					if(listener != null)
						listener.iotc();
				}
			}

			return result;
		}


		//! compare the cached addressbooks with the server and reload them if they are outdated
		protected bool SyncWithServer(string serverPath)
		{
			if(serverPath == "")
			{
				ClearCache();
				return false;
			}

			qualelia.IPdaServerManager2 serverManager = iomjp.ape.ioma as qualelia.IPdaServerManager2;

			if(serverManager == null)
				return false;

			qualelia.IPdaServerFiles fileHandler = serverManager.GetServerSideFileHandler();
			if(fileHandler == null)
				return false;
			
			// get addressbook infos from server
			qualelia.ServerFileInfo[] serverFiles = fileHandler.GetFilesInfo(serverPath, AddressbookFilePattern);

			// With no addressbooks on the server, the cache is cleared so that files deleted there
			// do not linger locally.
			if(serverFiles == null || serverFiles.Length == 0)
			{
				ClearCache();
				return false;
			}

			bool upToDate = true;
			try
			{
				qualelia.ServerFileInfo[] cachedFiles = ReadCacheIndex();
				// The cache is current only if the counts match and every server file has a cached
				// entry with the same LocalFileName and an identical LastWriteTimeUtc. Example:
				// server {a.adr, b.adr}, cache {a.adr, b.adr}, but b's time differs; the inner
				// break leaves found false, so all files are downloaded again.
				if(cachedFiles.Length == serverFiles.Length)
				{
					for(int i = 0; i < serverFiles.Length; ++i)
					{
						string fileName = serverFiles[i].LocalFileName;
						bool found = false;
						for(int j = 0; j < cachedFiles.Length; ++j)
						{
							if(cachedFiles[j].LocalFileName == fileName)
							{
								if(cachedFiles[j].LastWriteTimeUtc != serverFiles[i].LastWriteTimeUtc)
									break;

								found = true;
								break;
							}
						}

						if(!found)
						{
							upToDate = false;
							break;
						}
					}
				}
				else
					upToDate = false;
			}
			catch(Exception ex)
			{
				// An error is shown and then treated as an outdated cache, so a download follows.
				MessageBox.Show(ex.Message);
				upToDate = false;
			}

			if(!upToDate)
				//cache is old, reload the files
				DownloadFiles(fileHandler, serverFiles);

			// True only when the cache was already current. A download, a missing server manager
			// or an empty server path also give false.
			return upToDate;
		}


		//! remove the cached files and clean the cache directory
		protected void ClearCache()
		{
			try
			{
				// The whole directory is deleted, index included, and then recreated. Errors in
				// either step are only logged.
				Directory.Delete(ioce, true);
			}
			catch(Exception ex)
			{
				qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Exception, 
					string.Format("Error deleting cached addressbooks in {0} : {1}", ioce, ex.Message));
			}

			try
			{			
				Directory.CreateDirectory(ioce);
			}
			catch(Exception ex)
			{
				qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Exception, 
					string.Format("Error creating addressbooks cache path at {0} : {1}", ioce, ex.Message));
			}
		}


		//! get the index file for cached file state comparision
		protected qualelia.ServerFileInfo[] ReadCacheIndex()
		{
			qualelia.ServerFileInfo[] indexEntries;
			string fileName = Path.Combine(ioce, @"Addressbooks.idx");
			try
			{
				using(FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					BinaryFormatter deserializer = new BinaryFormatter();
					deserializer.Binder = new CacheIndexBinder();
					// If the file holds something other than ServerFileInfo[], the cast yields
					// null. Reading Length then throws, and the catch below turns that into an
					// empty index.
					indexEntries = deserializer.Deserialize(fs) as qualelia.ServerFileInfo[];

					// check if index matches available files
					string[] files = System.IO.Directory.GetFiles(ioce, AddressbookFilePattern);
					
					// Only the names of the .adr files on disk are checked against the index, not
					// their times or contents. Any mismatch returns an empty index, which forces a
					// download.
					if(files.Length != indexEntries.Length)
						return new qualelia.ServerFileInfo[0];

					for(int j = 0; j < files.Length; ++j)
						files[j] = System.IO.Path.GetFileName(files[j]);

					for(int i = 0; i < indexEntries.Length; i++)
					{
						bool found = false;
						string cachedFile = System.IO.Path.GetFileName(indexEntries[i].LocalFileName);
						for(int j = 0; j < files.Length; ++j)
						{
							if(cachedFile == files[j])
							{
								found = true;
								break;
							}
						}
						if(!found)
							return new qualelia.ServerFileInfo[0];
					}
				}
			}
			catch(Exception)
			{
				indexEntries = new qualelia.ServerFileInfo[0];
			}

			return indexEntries;
		}

		//! restricts the types that may be read from the index file
		sealed class CacheIndexBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName), false);
				Type elementType = type;
				// Arrays, including nested ones, are unwrapped so that the element type decides.
				// Only types from the ServerFileInfo assembly, primitives, enums, string, DateTime
				// and TimeSpan are accepted.
				while(elementType != null && elementType.IsArray)
					elementType = elementType.GetElementType();

				if(elementType != null &&
					(elementType.Assembly == typeof(qualelia.ServerFileInfo).Assembly || elementType.IsPrimitive || elementType.IsEnum
					|| elementType == typeof(string) || elementType == typeof(DateTime) || elementType == typeof(TimeSpan)))
					return type;

				// The exception aborts Deserialize. ReadCacheIndex catches it and returns an empty
				// index, so the files are downloaded again.
				throw new SerializationException("Unexpected type in addressbook index: " + typeName);
			}
		}

		//! write the index file for cached file state info
		protected void WriteCacheIndex(qualelia.ServerFileInfo[] indexEntries)
		{
			string fileName = Path.Combine(ioce, @"Addressbooks.idx");
			try
			{
				using(FileStream fs = File.Create(fileName))
				{
					BinaryFormatter serializer = new BinaryFormatter();
					// Errors are swallowed. A missing index makes the next sync download
					// everything.
					serializer.Serialize(fs, indexEntries);
				}
			}
			catch(Exception)
			{}
		}


		//! download the server files into the cache with a progress dialog
		protected void DownloadFiles(qualelia.IPdaServerFiles fileHandler, qualelia.ServerFileInfo[] serverFiles)
		{
			this.ClearCache();

			//show progress dialog
			using(iomb downloadDialog = new iomb(serverFiles, ioce, fileHandler))
			{
				if(DialogResult.OK != downloadDialog.ShowDialog())
				{
					this.ClearCache();
					return;
				}
				//write the index file
				WriteCacheIndex(serverFiles);
			}
		}


		//! create a new addressbook file, with the name and cultureInfo the user chose
		public string egg()
		{
			return CreateAddressbook("", null, System.Text.Encoding.Default, null, false, null);
		}

		public string CreateAddressbook(string name, NetworkFile solution, System.Text.Encoding encoding, NetworkFile library, bool forceLoadDefault, qualelia.IQualeliaCallback3 callback)
		{
			// determine name, solution and codepage
			using(MicroSigmaImportSolutionForm createDialog = new  MicroSigmaImportSolutionForm())
			{
				createDialog.AddressBookName = name;
				createDialog.SolutionFile = solution;
				createDialog.LibraryFiles = library;
				createDialog.TextEncoding = encoding;
				createDialog.IsEdit = forceLoadDefault;
				if(DialogResult.OK != createDialog.ShowDialog())
				{
					return null;
				}

				name = createDialog.AddressBookName;
				solution = createDialog.SolutionFile;
				library = createDialog.LibraryFiles;
				encoding = createDialog.TextEncoding;
			}

			// A name already present in iocf sets forceLoad.
			bool forceLoad = iocf.ContainsKey(name);
			return CreateAddressbookOnServer(name, solution, library, encoding, forceLoad, null);
		}


		public string CreateAddressbookOnServer(string name, NetworkFile solution, NetworkFile library, System.Text.Encoding encoding, bool forceLoad, qualelia.IQualeliaCallback3 callback)
		{
			// Without a solution path, null is returned with no message.
			if(solution == null || String.IsNullOrEmpty(solution.Path))
				return null;

			//create the addressbook we need
			try
			{
				qualelia.IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
				if(diagnoseProvider == null)
					return null;

				qualelia.IoConfiguration.MicroSigmaCreateAdbArgs args
					= new qualelia.IoConfiguration.MicroSigmaCreateAdbArgs();
				args.Name = name;
				args.Solution = solution;
				args.Library = library;
				args.Cb = callback;
				args.fileEncoding = encoding;
				args.forceLoad = forceLoad;

				qualelia.IoConfiguration.MicroSigmaCreateAdbResult result = null;

				using(new WaitCursor())
				{
					result = diagnoseProvider.DoCommandEx(
						qualelia.DiagCommandType.DgcCreateNewAdb,
						args) as qualelia.IoConfiguration.MicroSigmaCreateAdbResult;
				}

				// A null result is reported as unknown. Both failure paths fall through to return
				// null.
				if(result == null || !result.Success)
				{
					string errorMessage;
					if(result == null)
						errorMessage = iomf.ioma(@"strUnknown");
					else
						errorMessage = iocbq.ioca(result.ErrorMsg);

					MessageBox.Show(
						iomf.ioma(@"AdbCreateFailed", errorMessage),
						iomf.ioma(@"MicroSigmaAddressBookCaption"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				else
				{
					//add to available addressbooks
					ioca(result.AdbName);
					//force a server reload
					ioeq(true);
					// The name is returned only after it was added and a forced reload ran.
					return result.AdbName;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(
					iomf.ioma(@"AdbCreateFailed", ex.Message),
					iomf.ioma(@"MicroSigmaAddressBookCaption"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			return null;
		}

		//! upload the files to the server with a progress dialog
		protected void UploadFiles(qualelia.IPdaServerFiles fileHandler, string[] files, string serverPath)
		{
			// The cache is cleared so the next reload downloads the uploaded files.
			this.ClearCache();

			//show progress dialog
			using(iomc uploadDialog = new iomc(files, serverPath, fileHandler))
			{
				uploadDialog.ShowDialog();
			}
		}


		//! gets a list of .adr and .zip files from the user and uploads them to the cytaRio server
		public void ImportAddressbooks()
		{
			//get file names to import
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.DefaultExt = @"zip";
			fileDialog.Multiselect = true;
			fileDialog.Filter = iomf.ioma(@"AddressbookFilesFilter");

			//check if user cancels
			if(fileDialog.ShowDialog(iomjp.ape) != DialogResult.OK)
				return;

			//get cleared path
			string importPath = PrepareImportDirectory();
			if(importPath == null)
				return;

			try
			{
				//copy files
				foreach(string fileName in fileDialog.FileNames)
				{
					string extension = System.IO.Path.GetExtension(fileName);
					// The extension test is case-sensitive, so ".ZIP" or ".ADR" files are skipped
					// without a message.
					if(extension == @".zip")
					{
						using(ZipInputStream zipStream = new ZipInputStream(File.OpenRead(fileName)))
						{
							ZipEntry entry;
							while((entry = zipStream.GetNextEntry()) != null)
							{
								// Folder paths inside the zip are dropped. Equal names in
								// different folders overwrite each other. Entries of any extension
								// are extracted, but only *.adr is uploaded later.
								string entryName = System.IO.Path.GetFileName(entry.Name);

								// Zip can include not-file entries. 
								string targetName = entryName;
								if(targetName.Length == 0)
									continue;

								using(FileStream targetStream = File.Create(System.IO.Path.Combine(importPath, targetName)))
								{
									//extract stream contents and write it to a new file
									byte[] buffer = new byte[2048];
									int bytesRead = zipStream.Read(buffer, 0, buffer.Length);
									while(bytesRead > 0)
									{
										targetStream.Write(buffer, 0, bytesRead);
										bytesRead = zipStream.Read(buffer, 0, buffer.Length);
									}
								}
							}
						}
					}
					else if(extension == @".adr")
					{
						string targetFile = System.IO.Path.Combine(importPath, System.IO.Path.GetFileName(fileName));
						// A file picked from the import directory itself is not copied onto
						// itself.
						if(targetFile != fileName)
							File.Copy(fileName, targetFile, true);
					}
				}
			}
			catch(Exception ex)
			{
				// Files extracted before the error stay in place but are not uploaded.
				MessageBox.Show(iomjp.ape, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			//upload files
			ege(importPath);
		}


		//! check for directory existence and remove all existing .adr files
		protected string PrepareImportDirectory()
		{
			//check for named directory existence
			string importPath = ClientPath.GetAbsolutePath(@"MicroSigmaADB\");
			try
			{
				if(!Directory.Exists(importPath))
					Directory.CreateDirectory(importPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Error creating temporary directory " + importPath + "\r\n" + ex.Message);
				return null;
			}

			//remove existing files
			try
			{
				// Only .adr leftovers are removed, and failures are ignored.
				foreach(string file in System.IO.Directory.GetFiles(importPath, "*.adr"))
					File.Delete(file);
			}
			catch(Exception)
			{
			}
			
			return importPath;
		}


		//! get files in adbpath and upload them, then scan the IO configuration
		protected void ege(string importPath)
		{
			//get files to upload
			List<string> fileList = new List<string>();

			fileList.AddRange(System.IO.Directory.GetFiles(importPath, "*.adr"));
			string[] files = fileList.ToArray();

			// With no .adr files, the upload is skipped, but the reload below still runs.
			if(files.Length != 0)
			{
				//get server file handler
				qualelia.IPdaServerManager2 serverManager = iomjp.ape.ioma as qualelia.IPdaServerManager2;
				if(serverManager == null)
					return;

				qualelia.IPdaServerFiles fileHandler = serverManager.GetServerSideFileHandler();
				if(fileHandler == null)
					return;

				//upload
				this.UploadFiles(fileHandler, files, m_serverPath);

				//scan IO config
				qualelia.IDiagnoseProvider2 diagnoseProvider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider2;
				if(diagnoseProvider == null)
					return;
				diagnoseProvider.DoCommand(qualelia.DiagCommandType.DgcScanConvert,
							   new qualelia.AddressbookArgs((int)iocbbk.ioca(qualelia.IoConfiguration.PcInterfaceType.InterfaceCytaRio, 0)));
			}
			//force addressbook reload
			iocd = false;
			// iocd is cleared first, so the forced reload syncs with the server.
			ioeq(true);
		}


		protected static string AddressbookFilePattern = "*.adr";
	}
}
