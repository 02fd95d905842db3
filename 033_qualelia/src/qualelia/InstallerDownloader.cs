using System.IO;

namespace qualelia
{
	public partial class InstallerDownloader
	{
		/// <summary>
		/// Downloads the installer the server offers (fileDownload, fileSize bytes) into fileName while
		/// the window shows the progress; the dialog result tells whether the download completed.
		/// </summary>
		public InstallerDownloader(IFileDownload fileDownload, long fileSize, string fileName)
		{
			InitializeComponent();
			m_file = fileDownload;
			m_size = fileSize;
			m_fileName = fileName;
			lbFileName.Text = Path.GetFileName(fileName);
			iomanager = new IOManager(this);
			iomanager.ReadADFiles += OnReadADFiles;
			iomanager.EndReadADFiles += OnEndReadADFiles;
		}
	}
}
