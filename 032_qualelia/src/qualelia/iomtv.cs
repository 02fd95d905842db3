/*
 * Keeps a client-side copy of the "*.adr" files from the server folder "%serverpath%XPact" in the
 * local folder held in iocc, which is created on first use of the single shared instance. iopv
 * runs at most once until Reset or a forced call; it hands the server path to CheckFiles.
 * CheckFiles compares the server listing with an index file written by DataContractSerializer.
 * When the two disagree, LoadFiles empties the folder, shows the iomb download dialog and writes a
 * new index only when that dialog returns OK. Errors go through iopw, which also shows them in a
 * message box owned by iomjp.ape.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

using System.IO;

using qualelia;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Logging;

using qualelia.IoConfiguration;

namespace qualelia
{
	internal class iomtv : iocblc
	{
		/// <summary>
		/// Created on the first read of ioma and then reused for every later call.
		/// </summary>
		protected static iomtv instance;
		public static iomtv ioma
		{
			get
			{
				if(instance == null)
				{
					instance = new iomtv();
				}
				return instance;
			}
		}

		protected readonly string serverPath = "%serverpath%XPact";

		protected iomtv()
			: base()
		{
			// If creating the folder fails, the error is swallowed here; ClearCache and the dialog
			// later meet and log their own errors.
			iocc = ClientPath.GetAbsolutePath("XPact");
			try
			{
				if(!Directory.Exists(iocc))
					Directory.CreateDirectory(iocc);
			}
			catch(Exception) { }
		}

		public override void iopw(string errorMessage)
		{
			base.iopw(errorMessage);
			MessageBox.Show(
				iomjp.ape,
				errorMessage,
				"",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// ensure that the files on server are in sync
		/// </summary>
		/// <param name="force">force update before particular commands</param>
		public override bool iopv(bool force)
		{
			// Once iocd is set, calls without force return false and do no check; Reset clears the
			// flag so the next call checks again.
			if (iocd && !force) return false;
			iocd = true;
			CheckFiles(serverPath);
			return base.ioca();
		}

		public void Reset()
		{
			iocd = false;
		}

		protected bool CheckFiles(string file)
		{
			// An empty path empties the cache, so stale files never outlive a cleared server path.
			if (file == "") { ClearCache(); return false; }

			IPdaServerManager2 pPdaServer = iomjp.ape.ioma as IPdaServerManager2;
			// With no server manager or file handler the cache is left as it is and false is
			// returned.
			if (pPdaServer == null) return false;

			IPdaServerFiles pFiles = pPdaServer.GetServerSideFileHandler();
			if (pFiles == null) return false;

			ServerFileInfo[] files = pFiles.GetFilesInfo(file, FilePattern);
			// The server has no matching files, so the cache is emptied rather than compared.
			if (files == null || files.Length == 0) { ClearCache(); return false; }

			bool fine = true;
			try
			{
				ServerFileInfo[] local = ReadIndex();
				// The cache counts as current only if the index has the same count and each server
				// file has an entry with the same name and UTC write time. Example: the server has
				// a.adr and b.adr, the index has both, but a.adr has an older time; the inner
				// break leaves found false, so fine becomes false and everything is reloaded.
				if (local.Length == files.Length)
				{
					for (int i = 0; i < files.Length; i++)
					{
						string name = files[i].LocalFileName;
						bool found = false;
						for (int j = 0; j < local.Length; j++)
						{
							if (local[j].LocalFileName == name)
							{
								if (local[j].LastWriteTimeUtc != files[i].LastWriteTimeUtc) break;
								found = true;
								break;
							}
						}
						if (!found)
						{
							fine = false;
							break;
						}
					}
				}
				else fine = false;
			}
			catch (Exception ex)
			{
				// A failed comparison is reported and treated as out of date, which forces a full
				// reload.
				iopw(ex.Message);
				fine = false;
			}
			if (!fine)
			{
				// The result is true only when no reload was needed; after a reload it is false
				// even when the download succeeded.
				LoadFiles(pFiles, files);
			}
			return fine;
		}

		protected void ClearCache()
		{
			try
			{
				// The folder is deleted recursively and then recreated, leaving it empty; failures
				// are logged, not thrown.
				Directory.Delete(iocc, true);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, String.Format("Error deleting cached addressbooks in {0} : {1}", iocc, ex.Message));
			}
			try
			{
				Directory.CreateDirectory(iocc);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, String.Format("Error creating addressbooks cache path at {0} : {1}", iocc, ex.Message));
			}
		}

		protected ServerFileInfo[] ReadIndex()
		{
			ServerFileInfo[] result;
			// The returned array is empty when the index is missing or unreadable, or when the
			// files on disk differ from it. Because CheckFiles returns early for an empty server
			// list, an empty index always fails the length check and triggers a reload.
			string path = Path.Combine(iocc, "Addressbooks.idx");
			try
			{
				using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
				result = (ServerFileInfo[])serializer.ReadObject(stream);

				string[] files = Directory.GetFiles(iocc, FilePattern);
				if (files.Length != result.Length)
					return new ServerFileInfo[0];

				// create the same without paths
				for (int i = 0; i < files.Length; i++)
					files[i] = Path.GetFileName(files[i]);

				// Entries are matched to files on disk by file name only, using case-sensitive
				// equality.
				for (int i = 0; i < result.Length; i++)
				{
					bool found = false;
					string fileName = Path.GetFileName(result[i].LocalFileName);
					for (int j = 0; j < files.Length; j++)
					{
						if (fileName == files[j])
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
				// something went wrong => treat index as non existing
				result = new ServerFileInfo[0];
			}

			return result;
		}

		protected void WriteIndex(ServerFileInfo[] idx)
		{
			string path = Path.Combine(iocc, "Addressbooks.idx");
			try
			{
				// File.Create overwrites any old index. A failed write is ignored, so the next
				// check finds no index and reloads.
				using (FileStream stream = File.Create(path))
				{
					DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
					serializer.WriteObject(stream, idx);
				}
			}
			catch (Exception)
			{
				// ignore
			}
		}

		protected void LoadFiles(IPdaServerFiles pFiles, ServerFileInfo[] files)
		{
			// clear cache first
			ClearCache();
			// If the dialog does not return OK, the folder is emptied again so partly downloaded
			// files are never taken as current. The index is written from the server list only on
			// success, so the next CheckFiles matches it.
			using (iomb dlg = new iomb(files, iocc, pFiles))
			{
				if(dlg.ShowDialog() != DialogResult.OK)
				{
					ClearCache();
					return;
				}
				WriteIndex(files);
			}
		}

		/// <summary>
		/// The same pattern filters both the server listing and the local folder, so the two counts
		/// are comparable.
		/// </summary>
		protected static string FilePattern = "*.adr";
	}
}
