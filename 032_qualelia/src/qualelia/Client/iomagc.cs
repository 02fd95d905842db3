/*
 * A lazily created singleton `iocadh` keeps local `.adr` files in step with the server's. `iokg`
 * compares the server listing with the local folder and, on any difference, shows an `iomb`
 * download dialog. After a successful `iokf`, every `iomagd` view in `iomjp.ape.iomt` is refreshed
 * through `iome`.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.IO.CC.SharedGui.Iec61850;

namespace qualelia.Client
{
	
	internal class iomagc : iocadh
	{
		protected static iomagc instance;

		public static iomagc ioma
		{
			get
			{
				// The first access creates the instance and registers it as `iocadh.ioca`; later
				// accesses return the same object.
				if (instance == null)
				{
					instance = new iomagc();
					iocadh.ioca = instance;
				}
				return instance;
			}
		}

		protected iomagc()
		{
			// Sets the client-side `IEC61850` folder as `iocc`, which `DownloadAddressbooks`
			// passes to the dialog as its target.
			iocc = ClientPath.GetAbsolutePath("IEC61850");
		}

		/// <summary>
		/// All errors are logged at debug level and swallowed. With no server manager or file
		/// handler nothing happens. With no server files, `base.iocb()` runs and the local check is
		/// skipped.
		/// </summary>
		protected override void iokg()
		{
			try
			{
				base.iokg();
				IPdaServerManager2 pdaServerManager = iomjp.ape.ioma as IPdaServerManager2;
				if (pdaServerManager == null)
				{
					return;
				}
				IPdaServerFiles serverSideFileHandler = pdaServerManager.GetServerSideFileHandler();
				if (serverSideFileHandler == null)
				{
					return;
				}
				ServerFileInfo[] filesInfo = serverSideFileHandler.GetFilesInfo("%serverpath%IEC61850", "*.adr");
				if (filesInfo == null || filesInfo.Length == 0)
				{
					base.iocb();
					return;
				}
				if (AddressbooksChanged(filesInfo))
				{
					DownloadAddressbooks(serverSideFileHandler, filesInfo);
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error when trying to retrieve IEC61850 addressbooks: {0}", ex);
			}
		}

		protected void DownloadAddressbooks(IPdaServerFiles fileHandler, ServerFileInfo[] serverfiles)
		{
			// `base.iocb()` runs before the dialog and again if the dialog is not confirmed with
			// OK.
			base.iocb();
			using (iomb dialog = new iomb(serverfiles, iocc, fileHandler))
			{
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					base.iocb();
				}
			}
		}

		/// <summary>
		/// Pairs local and server files by array position. A missing local folder, a different
		/// count, or any pair differing in UTC write time or size returns true. Example: 3 local
		/// files against 2 on the server returns true at once.
		/// </summary>
		protected bool AddressbooksChanged(ServerFileInfo[] book)
		{
			if (!Directory.Exists(base.iocf))
			{
				return true;
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(base.iocf);
			FileInfo[] files = directoryInfo.GetFiles("*.adr");
			if (files.Length != book.Length)
			{
				return true;
			}
			for (int i = 0; i < files.Length; i++)
			{
				if (files[i].LastWriteTimeUtc != book[i].LastWriteTimeUtc || files[i].Length != book[i].FileSize)
				{
					return true;
				}
			}
			return false;
		}

		public override bool iokf(bool full)
		{
			bool result = base.iokf(full);
			// Views are refreshed only when the base call succeeds; the base result is returned
			// unchanged.
			if (result)
			{
				IDictionaryEnumerator enumerator = iomjp.ape.iomt.GetEnumerator();
				while (enumerator.MoveNext())
				{
					iomagd view = enumerator.Value as iomagd;
					if (view != null)
					{
						view.iome();
					}
				}
			}
			return result;
		}
	}
}
