/*
 * Shows a dialog that copies a download source to a local file in portions, and wraps a remote
 * data provider so that its connection failures are handled locally. InstallerDownloader starts
 * its UI timer and the IOManager read in OnLoad. Its read handler writes each portion to disk and
 * updates m_totalPercent, which OnTick copies into the progress bar. Its end handler then turns
 * the outcome into a DialogResult. IoDataProviderExt forwards channel and update-time calls to the
 * provider. On an OperationException or RemotingException it disconnects the host form and drops
 * the provider, so later calls return defaults.
 */
using Belikov.GenuineChannels.Security;
using qualelia;
using qualelia.qualeliaShared;
using qualelia.IO.Stream;
using qualelia.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace qualelia
{
	/// <summary>
	/// Summary description for InstallerDownloader.
	/// </summary>
	public partial class InstallerDownloader : Form
	{
		private Label label1;
		private ProgressBar progress;
		private Label lbFileName;
		private Button btCancel;
		private System.ComponentModel.IContainer components;
		protected IOManager iomanager;
		protected IFileDownload m_file;
		protected string m_fileName;
		/// <summary>
		/// Bytes still expected; the read loop counts it down by each portion's length.
		/// </summary>
		protected long m_size;
		private Timer timerForUi;
		/// <summary>
		/// Percent done, written by the read handler and read by OnTick, so the progress bar lags
		/// by at most one timer tick.
		/// </summary>
		protected int m_totalPercent;

		protected override void Dispose(bool disposing)
		{
			if ( disposing && components!=null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerDownloader));
			this.label1 = new System.Windows.Forms.Label();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.lbFileName = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.timerForUi = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// progress
			// 
			resources.ApplyResources(this.progress, "progress");
			this.progress.Name = "progress";
			// 
			// lbFileName
			// 
			resources.ApplyResources(this.lbFileName, "lbFileName");
			this.lbFileName.Name = "lbFileName";
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.CancelInstallClick);
			// 
			// timerForUi
			// 
			this.timerForUi.Tick += new System.EventHandler(this.OnTick);
			// 
			// InstallerDownloader
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ControlBox = false;
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.lbFileName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progress);
			this.Name = "InstallerDownloader";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// The timer is enabled before reading starts, so progress is shown from the first
			// portion.
			this.timerForUi.Enabled = true;
			this.iomanager.StartReading();
		}

		private void OnReadADFiles(object sender, IOManagerCancelEventArgs args)
		{
			// The starting size is kept because m_size shrinks during the loop. With a size of
			// zero the loop never runs, so there is no division by zero.
			long fileSize = this.m_size;
			long totalSize = 0;
			Stream file = File.Create(this.m_fileName);
			try
			{
				while (this.m_size>0 && !this.iomanager.cancel)
				{
					byte[] data = this.m_file.GetNextPortion();

					// A null or empty portion ends the copy early; the file keeps whatever was
					// already written.
					if (data==null)
						break;
					if (data.Length == 0)
						break;

					this.m_size -= data.Length;
					totalSize += data.Length;

					file.Write(data,0,data.Length);

					// Multiplying before dividing keeps the long arithmetic from truncating, e.g.
					// 500 of 2000 bytes gives 500*100/2000 = 25.
					this.m_totalPercent = (int)(totalSize * 100 / fileSize);
				}
			}
			finally
			{
				// Runs even if GetNextPortion or Write throws, so the file handle is released.
				file.Flush();
				file.Close();
			}

			// The bar is forced to full even after a cancel or a short read.
			this.m_totalPercent = 100;
		}

		private void OnEndReadADFiles(object sender, IOManagerEndEventArgs args)
		{
			this.m_totalPercent = 100;

			// An exception takes precedence over a cancel and yields Abort; a clean finish yields
			// OK.
			if (args.exception != null)
			{
				string msg = qualelia.Localizer.Format("ErrDownloadingFiles", args.exception.Message);
				MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.Abort;
			}
			else if (this.iomanager.cancel)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void CancelInstallClick(object sender, EventArgs e)
		{
			// Only requests a stop; the read loop checks the cancel flag before fetching each
			// portion.
			this.iomanager.Break();
		}

		private void OnTick(object sender, EventArgs e)
		{
			this.progress.Value = this.m_totalPercent;
		}
	}

	public class IoDataProviderExt : IIoDataProvider
	{
		private SecuritySessionParameters m_ssp;
		protected FrmInstallationUpdate m_formTheHost;
		public IIoDataProvider dataprovider;

		public IoDataProviderExt(FrmInstallationUpdate formTheHost, IIoManager dataUpdater, TimeSpan uptime)
		{
			m_formTheHost = formTheHost;
			m_ssp = new SecuritySessionParameters(formTheHost.login, SecuritySessionAttributes.None, TimeSpan.MinValue, Belikov.GenuineChannels.Connection.GenuineConnectionType.Named, "/DataConnection/" + formTheHost.psguid.ToString(), TimeSpan.MinValue, string.Empty);
			
			// The provider is created inside the keeper's scope, so that call runs under these
			// session parameters.
			using (SecurityContextKeeper keeper = new SecurityContextKeeper(m_ssp))
				dataprovider = dataUpdater.CreateIoDataProvider(uptime);
		}

		protected void OnOperationException(Belikov.GenuineChannels.OperationException oe)
		{
			Logging.qualeliaLogger.DebugFormat("OperationException : {0} at {1}", oe.Message, oe.StackTrace);

			this.m_formTheHost.Disconnect(true);
			// Clearing the provider makes every wrapped call a no-op from now on.
			this.dataprovider = null;
		}

		protected void OnRemotingException(System.Runtime.Remoting.RemotingException e)
		{
			Logging.qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);

			this.m_formTheHost.Disconnect(true);
			this.dataprovider = null;
		}

		/// <summary>
		/// Subscribes the sink on the remote provider, whereas Advise below subscribes it on the
		/// host form's event.
		/// </summary>
		public void AdviseDataProvider(IIoDataEventHandler eventSink)
		{
			if (this.dataprovider != null)
				this.dataprovider.Advise(eventSink);
		}

		public void UnadviseDataProvider(IIoDataEventHandler eventSink)
		{
			if (this.dataprovider != null)
				this.dataprovider.Unadvise(eventSink);
		}

		public void Advise(IIoDataEventHandler eventSink)
		{
			this.m_formTheHost.OnNewIoDataEventHandler += new NewIoDataEventHandler(eventSink.OnNewIoData);
		}

		public void Unadvise(IIoDataEventHandler eventSink)
		{
			this.m_formTheHost.OnNewIoDataEventHandler -= new NewIoDataEventHandler(eventSink.OnNewIoData);
		}

		public TimeSpan UpdateTime
		{
			get
			{
				try
				{
					if ( this.dataprovider!=null )
						return this.dataprovider.UpdateTime;
				}
				catch (Belikov.GenuineChannels.OperationException oe)
				{
					OnOperationException(oe);
				}
				catch (System.Runtime.Remoting.RemotingException re)
				{
					OnRemotingException(re);
				}

				// A zero TimeSpan is returned when there is no provider or the call failed.
				return new TimeSpan();
			}
		}

		public int RemoveChannels(SignalRequest[] requests)
		{
			try
			{
				if ( this.dataprovider!=null )
					return this.dataprovider.RemoveChannels(requests);
			}
			catch (Belikov.GenuineChannels.OperationException oe)
			{
				OnOperationException(oe);
			}
			catch (System.Runtime.Remoting.RemotingException re)
			{
				OnRemotingException(re);
			}
			
			return 0;
		}

		public void Clear()
		{
			try
			{
				if ( this.dataprovider!=null )
					this.dataprovider.Clear();
			}
			catch (Belikov.GenuineChannels.OperationException oe)
			{
				OnOperationException(oe);
			}
			catch (System.Runtime.Remoting.RemotingException re)
			{
				OnRemotingException(re);
			}
		}

		public int AddChannels(ref SignalRequest[] requests)
		{
			try
			{
				if ( this.dataprovider!=null )
					return this.dataprovider.AddChannels(ref requests);
			}
			catch (Belikov.GenuineChannels.OperationException oe)
			{
				OnOperationException(oe);
			}
			catch (System.Runtime.Remoting.RemotingException re)
			{
				OnRemotingException(re);
			}

			return 0;
		}
	}
}
