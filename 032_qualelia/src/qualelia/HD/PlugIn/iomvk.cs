using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

using qualelia.HD.PlugIn;
using qualelia.Client.IoManager;
using qualelia.Utility;

namespace qualelia.HD.PlugIn
{
	/// <summary>
	/// A singleton tracking the addressbook descriptions in the hpci directory.
	/// </summary>
	internal class iomvk : iocaay
	{
		protected static iomvk bbs;
		public static iomvk ioma
		{
			get
			{
				// Created on first access and registered once as iocaay.iocj, so the base class
				// reaches the same instance.
				if (bbs == null)
				{
					bbs = new iomvk();
					iocaay.iocj = bbs;
				}
				return bbs;
			}
		}

		protected readonly string iomb = "%serverpath%HPCi";

		protected iomvk() : base()
		{
			iock = ClientPath.GetAbsolutePath("HPCi");
			base.ioca();
		}

		private bool forceDownload = true;

		/// <summary>
		/// Forcing the downloading directory structure for eg remote changes in the directories.
		/// </summary>
		public void iomd()
		{
			// reset this flag, indicating the DownloadFileStructure should be called, 
			// regardless of time stamp comparison result
			forceDownload = true;
		}

		// Forcing downloading directory structure
		public override bool iojy(bool force, bool interactive)
		{
			// The forced flag applies to one check only and is cleared before the base call runs.
			force |= this.forceDownload;
			forceDownload = false;
			return base.iojy(force, interactive);
		}

		protected override bool ioka(bool force)
		{
			ioct = null;

			qualelia.IPdaServerManager2 serverManager = iomjp.ape.ioma as qualelia.IPdaServerManager2;
			if (serverManager == null)
			{
				return false;
			}
			
			qualelia.IPdaServerFiles fileHandler = serverManager.GetServerSideFileHandler();
			if (fileHandler == null)
			{
				return false;
			}

			qualelia.ServerFileInfo[] serverFiles = fileHandler.GetFilesInfo(iomb, iomc);
			// With no files listed on the server, the local copy counts as current and nothing is
			// downloaded.
			if (serverFiles == null || serverFiles.Length == 0)
			{
				// No files, assume no difference 
				base.iocb();
				return true;
			}

			bool upToDate = true;
			try
			{
				qualelia.ServerFileInfo[] localFiles = ecb();
				// The copy is current only if both lists have the same count and every server file
				// has a local entry with the same name and the same UTC write time. One differing
				// time leaves found false.
				if (localFiles.Length == serverFiles.Length)
				{
					for (int i = 0; i < serverFiles.Length; i++)
					{
						string fileName = serverFiles[i].LocalFileName;
						bool found = false;
						for (int j = 0; j < localFiles.Length; j++)
						{
							if (localFiles[j].LocalFileName == fileName)
							{
								if (!(localFiles[j].LastWriteTimeUtc == serverFiles[i].LastWriteTimeUtc))
								{
									break;
								}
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
				// A failed compare is reported and then handled as out of date, so a download is
				// offered.
				iojz(true, ex.Message);
				upToDate = false;
			}

			if (!upToDate)
			{
				iome(fileHandler, serverFiles);
			}
			// Returns true when a download was started, not whether it was accepted.
			return !upToDate;
		}

		/// <summary>
		/// Return the local cached list of addressbook trackers.
		/// The content is a list of trackers in the format of the server's file info.
		/// Only the timestamps are significant.
		/// </summary>
		/// <returns>An array of local addressbook information. Could be zero length.</returns>
		protected qualelia.ServerFileInfo[] ecb()
		{
			qualelia.ServerFileInfo[] cached;
			string indexPath = Path.Combine(iock, "Addressbooks.idx");
			try
			{
				using (FileStream stream = File.Open(indexPath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					// The binder limits what the index file can create to the ServerFileInfo
					// assembly and plain value types.
					formatter.Binder = new IndexBinder();
					cached = (qualelia.ServerFileInfo[])formatter.Deserialize(stream);
					ArrayList localFiles = new ArrayList();
					string[] patterns = iomc.Split(new char[]	{ ';' });
					for (int i = 0; i < patterns.Length; i++)
					{
						string[] files = Directory.GetFiles(iock, patterns[i]);
						localFiles.AddRange(files);
					}
					string[] fileNames = (string[])localFiles.ToArray(typeof(string));

					// check if the files still exist
					if (fileNames.Length != cached.Length)
						return new qualelia.ServerFileInfo[0];
					
					for (int j = 0; j < fileNames.Length; j++)
						fileNames[j] = Path.GetFileName(fileNames[j]);

					for (int k = 0; k < cached.Length; k++)
					{
						bool exists = false;
						string cachedName = Path.GetFileName(cached[k].LocalFileName);
						for (int m = 0; m < fileNames.Length; m++)
						{
							if (cachedName == fileNames[m])
							{
								exists = true;
								break;
							}
						}

						if (exists == false)
							return new qualelia.ServerFileInfo[0];
					}
				}
			}
			catch (Exception)
			{
				cached = new qualelia.ServerFileInfo[0];
			}
			return cached;
		}

		/// <summary>
		/// Save the passed information to the local storage file.
		/// </summary>
		/// <param name="files">An array of addressbook information objects.</param>
		protected void iome(qualelia.ServerFileInfo[] files)
		{
			// Any write error is ignored; the next check then finds no valid index and offers the
			// download again.
			string path = Path.Combine(iock, "Addressbooks.idx");
			try
			{
				using (FileStream fstream = File.Create(path))
				{
					BinaryFormatter serializer = new BinaryFormatter();
					serializer.Serialize(fstream, files);
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Download the remote addressbook files and, when the download was confirmed,
		/// store the passed file information in the local storage file.
		/// </summary>
		/// <param name="fileHandler">The server side file handler.</param>
		/// <param name="files">The file information reported by the server.</param>
		protected void iome(qualelia.IPdaServerFiles fileHandler, qualelia.ServerFileInfo[] files)
		{
			base.iocb();
			
			using (iomb pgt = new iomb(files, iock, fileHandler))
			{
				// The index is written only after a confirmed download, so a cancelled one is
				// offered again next time.
				if (pgt.ShowDialog() != DialogResult.OK)
				{
					base.iocb();
					return;
				}

				iome(files);
			}
		}

		public override void iojz(bool show, string message)
		{
			if (show)
			{
				MessageBox.Show(iomjp.ape, message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Patterns are separated by ';' and each one is passed to Directory.GetFiles.
		/// </summary>
		protected static string iomc = "toc.ini;*.tsv";

		private sealed class IndexBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Unexpected type in addressbook index: " + typeName);
				}
				return type;
			}

			private static bool IsAllowed(Type type)
			{
				// Arrays are checked by their innermost element type, so ServerFileInfo[] is
				// allowed.
				while (type.IsArray)
				{
					type = type.GetElementType();
				}
				if (type.Assembly == typeof(qualelia.ServerFileInfo).Assembly)
				{
					return true;
				}
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
					|| type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(decimal);
			}
		}
	}
}
