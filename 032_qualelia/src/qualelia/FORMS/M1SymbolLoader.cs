/*
 * Shows a fixed dialog with a progress bar while m1.ioca loads data on an AsyncWorker that starts
 * when the form loads. The worker reports progress through OnLoadProgress, which maps the
 * (current, total) pairs passed to the callback onto the bar. When the work completes, the bar is
 * set to 100 and the dialog result is OK if no error occurred and Abort otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using qualelia.IoModules;
using qualelia.IoConfiguration;
namespace qualelia.Forms
{
	/// <summary>
	/// Summary description for M1SymbolLoader.
	/// </summary>
	public class M1SymbolLoader : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.ProgressBarControl progress;
		private System.ComponentModel.Container components = null;
		iocajl m1;
		qualelia.Controls.AsyncWorker worker;
		/// <summary>
		/// Together these map one step of loading onto a slice of the bar: progressOffset is where
		/// the slice starts and progressRange is its width in percent.
		/// </summary>
		int progressOffset, progressRange;

		public M1SymbolLoader(iocajl M1)
		{
			InitializeComponent();
			m1 = M1;
			this.Text = iomf.ioma("StrLoadingAddressBook", ((CM1Object)m1).Name);
			FormBorderStyle = FormBorderStyle.FixedDialog;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(M1SymbolLoader));
			this.progress = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// progress
			// 
			resources.ApplyResources(this.progress, "progress");
			this.progress.Name = "progress";
			this.progress.Properties.EndColor = System.Drawing.Color.GreenYellow;
			this.progress.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.progress.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.progress.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
			this.progress.Properties.StartColor = System.Drawing.Color.SeaGreen;
			// 
			// M1SymbolLoader
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.progress);
			this.Name = "M1SymbolLoader";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			worker = new qualelia.Controls.AsyncWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = false;
			worker.DoWork += new qualelia.Controls.WorkerDoWorkEventHandler(OnDoWork);
			worker.RunWorkerCompleted += new qualelia.Controls.WorkerCompletedEventHandler(OnWorkCompleted);
			worker.ProgressChanged += new qualelia.Controls.WorkerProgressEventHandler(OnProgressChanged);
			worker.RunWorkerAsync();
		}

		private void OnDoWork(object sender, qualelia.Controls.WorkerDoWorkEventArgs e)
		{
			iocajj callback = new iocajj(this.OnLoadProgress);

			progressOffset = 0;
			// The load covers 0 to 25 percent of the bar, and OnWorkCompleted then jumps straight
			// to 100.
			progressRange = 25;
			m1.ioca(callback);
			progressOffset = progressRange;
		}

		private void OnWorkCompleted(object sender, qualelia.Controls.WorkerCompletedEventArgs e)
		{
			progress.Position = 100;
			// Setting DialogResult closes the form when it was opened with ShowDialog.
			DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
		}

		private void OnProgressChanged(object sender, qualelia.Controls.WorkerProgressEventArgs e)
		{
			progress.Position = e.ProgressPercentage;
		}

		private void OnLoadProgress(int current, int total)
		{
			// For example, with current 10 and total 40 the value is 0 + 0.25 × 25 = 6.25, which
			// the int cast truncates to 6.
			int value = progressOffset + (int)((float)current / (float)total * progressRange);
			worker.ReportProgress(value);
		}
	}
}
