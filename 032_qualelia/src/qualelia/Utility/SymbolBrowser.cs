/*
 * Keeps EtherCAT symbol files in a local Ethercat folder under the client path and refreshes them
 * from the server. EthercatSymbolManager is a lazily created singleton that builds one
 * EthercatSymbolFile for each settings object passed to ioia. QueryChannels asks the diagnose
 * provider for the channel list and marks the matching file so that its next ioib call is forced.
 * EthercatSymbolFile.ioid compares the local file's write time with the server copy and downloads
 * it through the iomb dialog when the two differ.
 */
using System;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls;
using qualelia.Utility;
using DevExpress.XtraGrid.Columns;
using qualelia.Data;
using qualelia.Processing;


namespace qualelia.Utility
{
	internal class EthercatSymbolManager : iocuc
	{
		static protected EthercatSymbolManager m_obj;

		#region Singleton
		public static EthercatSymbolManager Instance
		{
			get
			{
				if (m_obj == null)
				{
					m_obj = new EthercatSymbolManager();
					// The new instance is also stored in iocuc.ioca on first access.
					iocuc.ioca = m_obj;
				}
				return m_obj;
			}
		}

		// this is a singleton
		protected EthercatSymbolManager()
		{
			iocb = qualelia.Utility.ClientPath.GetAbsolutePath("Ethercat");
			//nothing else to do
		}
		#endregion
		protected override iocud ioia(qualelia.IoConfiguration.CEthercatSymbolSettings info)
		{
			return new EthercatSymbolFile(info, iocb);
		}

		public string QueryChannels(qualelia.IoConfiguration.CEthercatSymbolSettings settings)
		{
			//forces requery (internally)
			try
			{
				var di = iomjp.ape.iomhb(true) as IDiagnoseProvider3;

				// Without an IDiagnoseProvider3 the result is null; any exception's message is
				// returned in place of the channel list.
				if (di == null) return null;

				string channels = di.DoCommandEx(DiagCommandType.GetEthercatChannels, settings) as string;
				// Flags the matching symbol file so that its next ioib call forces a refresh.
				EthercatSymbolFile symbolFile = base.ioca(settings) as EthercatSymbolFile;
				if (symbolFile != null)
					symbolFile.RequestUpload();
				return channels;
			}
			catch (Exception exc)
			{
				return exc.Message;
			}
		}
	}

	internal class EthercatSymbolFile : iocud
	{
		private bool m_buploadFile;

		public EthercatSymbolFile(qualelia.IoConfiguration.CEthercatSymbolSettings settings, string filePath)
			: base(settings, filePath)
		{
		}

		public override void ioic(bool show, string val)
		{
			if (show)
			{
				iocj = val;
				MessageBox.Show(val);
			}
		}

		public void RequestUpload()
		{
			m_buploadFile = true;
		}

		public override bool ioib(bool force)
		{
			// The upload request is used once: it forces this call and is cleared before the base
			// runs.
			force = force || m_buploadFile;
			m_buploadFile = false;
			return base.ioib(force);
		}

		/// <summary>
		/// downloads the server file and stores it in temp
		/// </summary>
		/// <returns></returns>
		protected override bool ioid()
		{
			var psm = iomjp.ape.ioma as IPdaServerManager2;
			if (psm == null) return false;
			var serverFiles = psm.GetServerSideFileHandler();
			if (serverFiles == null) return false;
			string fi;
			fi = Path.GetFileName(iocg);
			var sfis = serverFiles.GetFilesInfo("%serverpath%Ethercat", fi);
			// When the server lists no such file, iocc is called and true is returned.
			if (sfis == null || sfis.Length == 0)
			{
				iocc();
				return true;
			}
			//check date
			bool upload = true;
			// Equal UTC write times of the local and the server copy skip the download and make
			// the result false; otherwise the file is fetched and true is returned, even if the
			// dialog is cancelled.
			if (File.Exists(iocg) && File.GetLastWriteTimeUtc(iocg) == sfis[0].LastWriteTimeUtc)
			{
				//no need to download
				upload = false;
			}

			if (upload)
				Upload(serverFiles, sfis);

			return upload;
		}

		private void Upload(IPdaServerFiles serverFiles, ServerFileInfo[] sfis)
		{
			// iocc runs before the dialog and again when the dialog does not end with OK.
			iocc();
			using (iomb frm = new iomb(sfis, Path.GetDirectoryName(iocg), serverFiles))
			{
				if (frm.ShowDialog() != DialogResult.OK)
				{
					iocc();
				}
			}
		}
	}
}
