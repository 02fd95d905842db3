/*
 * Edits the automatic cleanup settings of an archiver level's file configuration and shows the
 * free and total disk space at its base directory. LevelChanged copies the configuration into the
 * check boxes, radio buttons and spinners, then calls Open. Open lays out the space fields and
 * queues GetDiskSpace on the thread pool. That worker asks the server through ArchiverLevelPage's
 * connection and passes the result to SetText, which marshals back to the UI thread.
 * LevelGui2Config copies the GUI state back unless the level is locked. The cur* fields remember
 * which directory and credentials the shown space figures belong to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using qualelia;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace cytaRio.Client.Controls.ArchiverConfig
{
	public partial class ArchiverLevelCleanup : UserControl, IArchiverLevelControl
	{
		private Label lbFree;
		private TextBox tbFreespace;
		private Label lblFreespace;
		private Label lblMinFiles;
		private Label lblDiskQuota;
		private Label lblKeepMinimal;
		private CheckBox ckMinimumDatFiles;
		private RadioButton rbQuota;
		private RadioButton rbFreespace;
		private CheckBox ckEnableCleanup;
		private NumericUpDown spMinFreeSpace;
		private NumericUpDown spQuota;
		private NumericUpDown spMinDatFiles;
		private NumericUpDown spMaxFiles;
		private RadioButton rbMaxFiles;
		private Label label1;
		private Label lblTotalSpace;
		private Label lbTotal;
		private TextBox tbTotalSpace;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ArchiverFileConfiguration curFileCfg;
		private bool _Locked;
		/// <summary>
		/// These hold the directory and drive credentials used for the last space query.
		/// LevelChanged compares them with the configuration to decide whether to query again.
		/// </summary>
		private string curBaseDir;
		private string curUsername;
		private string curPassword;

		public ArchiverLevelCleanup()
		{
			InitializeComponent();

			// The minimum-file spinner depends on two check boxes, so it is not data-bound like
			// the others. ckMinimumDatFiles_CheckedChanged, which both boxes raise, keeps it
			// updated.
			this.spMinDatFiles.Enabled = false;
			this.rbFreespace.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.rbQuota.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.spMinFreeSpace.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.spQuota.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.lblKeepMinimal.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.lblDiskQuota.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.lblMinFiles.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.ckMinimumDatFiles.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.rbMaxFiles.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.spMaxFiles.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
			this.label1.DataBindings.Add("Enabled", this.ckEnableCleanup, "Checked");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelCleanup));
			this.lbFree = new System.Windows.Forms.Label();
			this.tbFreespace = new System.Windows.Forms.TextBox();
			this.lblFreespace = new System.Windows.Forms.Label();
			this.lblMinFiles = new System.Windows.Forms.Label();
			this.lblDiskQuota = new System.Windows.Forms.Label();
			this.lblKeepMinimal = new System.Windows.Forms.Label();
			this.ckMinimumDatFiles = new System.Windows.Forms.CheckBox();
			this.rbQuota = new System.Windows.Forms.RadioButton();
			this.rbFreespace = new System.Windows.Forms.RadioButton();
			this.ckEnableCleanup = new System.Windows.Forms.CheckBox();
			this.spMinFreeSpace = new System.Windows.Forms.NumericUpDown();
			this.spQuota = new System.Windows.Forms.NumericUpDown();
			this.spMinDatFiles = new System.Windows.Forms.NumericUpDown();
			this.spMaxFiles = new System.Windows.Forms.NumericUpDown();
			this.rbMaxFiles = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTotalSpace = new System.Windows.Forms.Label();
			this.lbTotal = new System.Windows.Forms.Label();
			this.tbTotalSpace = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.spMinFreeSpace)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spQuota)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMinDatFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxFiles)).BeginInit();
			this.SuspendLayout();
			// 
			// lbFree
			// 
			resources.ApplyResources(this.lbFree, "lbFree");
			this.lbFree.Name = "lbFree";
			// 
			// tbFreespace
			// 
			resources.ApplyResources(this.tbFreespace, "tbFreespace");
			this.tbFreespace.Name = "tbFreespace";
			this.tbFreespace.ReadOnly = true;
			// 
			// lblFreespace
			// 
			resources.ApplyResources(this.lblFreespace, "lblFreespace");
			this.lblFreespace.Name = "lblFreespace";
			// 
			// lblMinFiles
			// 
			resources.ApplyResources(this.lblMinFiles, "lblMinFiles");
			this.lblMinFiles.Name = "lblMinFiles";
			// 
			// lblDiskQuota
			// 
			resources.ApplyResources(this.lblDiskQuota, "lblDiskQuota");
			this.lblDiskQuota.Name = "lblDiskQuota";
			// 
			// lblKeepMinimal
			// 
			resources.ApplyResources(this.lblKeepMinimal, "lblKeepMinimal");
			this.lblKeepMinimal.Name = "lblKeepMinimal";
			// 
			// ckMinimumDatFiles
			// 
			resources.ApplyResources(this.ckMinimumDatFiles, "ckMinimumDatFiles");
			this.ckMinimumDatFiles.Name = "ckMinimumDatFiles";
			this.ckMinimumDatFiles.CheckedChanged += new System.EventHandler(this.ckMinimumDatFiles_CheckedChanged);
			// 
			// rbQuota
			// 
			resources.ApplyResources(this.rbQuota, "rbQuota");
			this.rbQuota.Name = "rbQuota";
			// 
			// rbFreespace
			// 
			resources.ApplyResources(this.rbFreespace, "rbFreespace");
			this.rbFreespace.Name = "rbFreespace";
			// 
			// ckEnableCleanup
			// 
			resources.ApplyResources(this.ckEnableCleanup, "ckEnableCleanup");
			this.ckEnableCleanup.Name = "ckEnableCleanup";
			this.ckEnableCleanup.CheckedChanged += new System.EventHandler(this.ckMinimumDatFiles_CheckedChanged);
			// 
			// spMinFreeSpace
			// 
			resources.ApplyResources(this.spMinFreeSpace, "spMinFreeSpace");
			this.spMinFreeSpace.Maximum = new System.Decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.spMinFreeSpace.Name = "spMinFreeSpace";
			// 
			// spQuota
			// 
			resources.ApplyResources(this.spQuota, "spQuota");
			this.spQuota.Maximum = new System.Decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.spQuota.Name = "spQuota";
			// 
			// spMinDatFiles
			// 
			resources.ApplyResources(this.spMinDatFiles, "spMinDatFiles");
			this.spMinDatFiles.Maximum = new System.Decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.spMinDatFiles.Name = "spMinDatFiles";
			// 
			// spMaxFiles
			// 
			resources.ApplyResources(this.spMaxFiles, "spMaxFiles");
			this.spMaxFiles.Maximum = new System.Decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.spMaxFiles.Name = "spMaxFiles";
			// 
			// rbMaxFiles
			// 
			resources.ApplyResources(this.rbMaxFiles, "rbMaxFiles");
			this.rbMaxFiles.Name = "rbMaxFiles";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblTotalSpace
			// 
			resources.ApplyResources(this.lblTotalSpace, "lblTotalSpace");
			this.lblTotalSpace.Name = "lblTotalSpace";
			// 
			// lbTotal
			// 
			resources.ApplyResources(this.lbTotal, "lbTotal");
			this.lbTotal.Name = "lbTotal";
			// 
			// tbTotalSpace
			// 
			resources.ApplyResources(this.tbTotalSpace, "tbTotalSpace");
			this.tbTotalSpace.Name = "tbTotalSpace";
			this.tbTotalSpace.ReadOnly = true;
			// 
			// ArchiverLevelCleanup
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lbTotal);
			this.Controls.Add(this.tbTotalSpace);
			this.Controls.Add(this.lblTotalSpace);
			this.Controls.Add(this.spMaxFiles);
			this.Controls.Add(this.rbMaxFiles);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.spMinDatFiles);
			this.Controls.Add(this.spQuota);
			this.Controls.Add(this.spMinFreeSpace);
			this.Controls.Add(this.lblFreespace);
			this.Controls.Add(this.rbQuota);
			this.Controls.Add(this.lblMinFiles);
			this.Controls.Add(this.lbFree);
			this.Controls.Add(this.tbFreespace);
			this.Controls.Add(this.lblDiskQuota);
			this.Controls.Add(this.lblKeepMinimal);
			this.Controls.Add(this.ckMinimumDatFiles);
			this.Controls.Add(this.rbFreespace);
			this.Controls.Add(this.ckEnableCleanup);
			this.Name = "ArchiverLevelCleanup";
			((System.ComponentModel.ISupportInitialize)(this.spMinFreeSpace)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spQuota)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMinDatFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMaxFiles)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region IArchiverLevelControl Members

		public void LevelChanged(object data)
		{
			LevelConfigData local = data as LevelConfigData;

			ArchiverFileConfiguration fileCfg = local.File;
			_Locked = local.Level.Locked;

			// With the same configuration and an unlocked level, the user's unsaved edits stay in
			// the controls, and the space figures are refreshed only if the directory or
			// credentials changed. A locked level or a different configuration is always reloaded.
			if(fileCfg == curFileCfg && _Locked == false)
			{
				if (this.curBaseDir != curFileCfg.BaseDirectory || this.curUsername != curFileCfg.DriveUserName || this.curPassword != curFileCfg.DrivePassword)
				{
					Open();
				}
				return;
			}
			
			curFileCfg = fileCfg;
			this.ckEnableCleanup.Checked = curFileCfg.AutoCleanup;
			this.rbFreespace.Checked = curFileCfg.CleanupMode == CleanupModeEnum.Freespace;
			this.rbQuota.Checked = curFileCfg.CleanupMode == CleanupModeEnum.Quota;
			this.rbMaxFiles.Checked = curFileCfg.CleanupMode == CleanupModeEnum.MaxFiles;
			
			// Each value must lie inside its spinner's Minimum..Maximum range, because
			// NumericUpDown.Value throws ArgumentOutOfRangeException otherwise.
			this.spMinFreeSpace.Value = curFileCfg.MinFreespace;
			this.spQuota.Value = curFileCfg.Quota;
			this.spMinDatFiles.Value = curFileCfg.MinFiles;
			this.spMaxFiles.Value = curFileCfg.MaxFiles;
			this.ckMinimumDatFiles.Checked = curFileCfg.KeepMinFiles;

			Open();
		}

		public void LevelGui2Config()
		{
			if (_Locked) return;

			curFileCfg.AutoCleanup = ckEnableCleanup.Checked;
			// If no radio button is checked, the stored CleanupMode is left unchanged.
			if(this.rbFreespace.Checked)
				curFileCfg.CleanupMode = CleanupModeEnum.Freespace;
			else if(this.rbQuota.Checked)
				curFileCfg.CleanupMode = CleanupModeEnum.Quota;
			else if(this.rbMaxFiles.Checked)
				curFileCfg.CleanupMode = CleanupModeEnum.MaxFiles;

			curFileCfg.MinFreespace = Convert.ToInt32(this.spMinFreeSpace.Value);
			curFileCfg.Quota = Convert.ToInt32(this.spQuota.Value);
			curFileCfg.MinFiles = Convert.ToInt32(this.spMinDatFiles.Value);
			curFileCfg.MaxFiles = Convert.ToInt32(this.spMaxFiles.Value);
			curFileCfg.KeepMinFiles = this.ckMinimumDatFiles.Checked;
		}

		public void EnableControls()
		{
			this.Enabled = !_Locked;
		}
		#endregion

		private void ckMinimumDatFiles_CheckedChanged(object sender, EventArgs e)
		{
			// For example, with minimum files checked but cleanup off, this gives false, so the
			// spinner stays disabled.
			this.spMinDatFiles.Enabled = ckMinimumDatFiles.Checked && ckEnableCleanup.Checked;
		}

		#region Freespace functions

		private void Open()
		{
			lblFreespace.Text = global::qualelia.Localizer.Format(PdaStringTable.FreeSpaceOnDisk, curFileCfg.BaseDirectory);
			this.lblTotalSpace.Text = global::qualelia.Localizer.Format(PdaStringTable.TotalSpaceOnDisk, curFileCfg.BaseDirectory);
			// These are placeholders until the background query answers.
			tbFreespace.Text = "...";
			this.tbTotalSpace.Text = "...";
			this.curBaseDir = this.curFileCfg.BaseDirectory;
			this.curUsername = this.curFileCfg.DriveUserName;
			this.curPassword = this.curFileCfg.DrivePassword;


			// Both value boxes line up 6 pixels right of whichever label ends further right once
			// the new text is set. For example, label edges at 180 and 210 put the boxes at 216,
			// and each unit label sits 6 pixels past its box.
			int left = Math.Max(lblFreespace.Right, lblTotalSpace.Right) + 6;
			tbFreespace.Left = left;
			lbFree.Left = tbFreespace.Right + 6;
			tbTotalSpace.Left = left;
			lbTotal.Left = tbTotalSpace.Right + 6;
			// The server call runs on a pool thread so the dialog stays responsive.
			ThreadPool.QueueUserWorkItem(new WaitCallback(GetDiskSpace));
		}

		private void GetDiskSpace(object state)
		{
			bool success = false;
			UInt64 freespace = 0;
			UInt64 totalspace = 0;
			try
			{
				// Early returns and any exception still pass through finally with success false,
				// so SetText shows "??".
				ClientSide m = ArchiverLevelPage.instance.m_serverConnector.Client;
				if (m == null) return;
				IPdaServerFiles server = m.GetServerSideFileHandler();
				if (server == null) return;
				success = server.GetFreeSpace(this.curFileCfg.BaseDirectory, this.curFileCfg.DriveUserName, curFileCfg.DrivePassword, ref freespace, ref totalspace);
			}
			catch (Exception)
			{
			}
			finally
			{
				SetText(success, freespace, totalspace);
			}
		}
		private delegate void SetTextDelegate(bool success, UInt64 freespaceMB, UInt64 totalspaceMB);
		private void SetText(bool success, UInt64 freespaceMB, UInt64 totalspaceMB)
		{
			if (InvokeRequired)
			{
				// This re-enters on the UI thread. BeginInvoke does not wait, so the pool thread
				// returns at once.
				BeginInvoke(new SetTextDelegate(SetText), success, freespaceMB, totalspaceMB);
				return;
			}
			// Skips the update when the control has no window handle.
			if (!IsHandleCreated)
				return;
			if (success)
			{
				// Each value is divided by 1048576 (2^20) before display, so 5368709120 becomes
				// 5120.
				tbFreespace.Text = (freespaceMB / 1048576UL).ToString();
				this.tbTotalSpace.Text = (totalspaceMB / 1048576UL).ToString();
			}
			else
			{
				tbFreespace.Text = "??";
				this.tbTotalSpace.Text = "??";
			}
		}
		#endregion
	}
}
