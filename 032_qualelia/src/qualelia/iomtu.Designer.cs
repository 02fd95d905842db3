using System;
using System.IO;
using System.Windows.Forms;

using qualelia.IoConfiguration;

namespace qualelia
{
	public class iomtu : System.Windows.Forms.Form
	{
		private CXPactConfiguration configuration;
		private ServerFileInfo[] files;

		public iomtu(CXPactConfiguration config)
		{
			InitializeComponent();
			configuration = config;
			files = iomjp.ape.iomia("%serverpath%XPact\\Backup", config.Name + "*.ini");
			for (int i = 0; i < files.Length; i++)
				lbFiles.Items.Add(Path.GetFileName(files[i].LocalFileName));
			if (lbFiles.Items.Count > 0)
			{
				lbFiles.SelectedIndex = 0;
				return;
			}
			btWrite.Enabled = false;
			btOpen.Enabled = false;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btOpen_Click(object sender, EventArgs e)
		{
			int index = lbFiles.SelectedIndex;
			if (index < 0 || index >= files.Length)
				return;
			ServerFileInfo file = files[index];
			iomjp.ape.iomhy(Path.GetDirectoryName(file.LocalFileName), Path.GetFileName(file.LocalFileName));
		}

		private void btWrite_Click(object sender, EventArgs e)
		{
			int index = lbFiles.SelectedIndex;
			if (index < 0 || index >= files.Length)
				return;
			ServerFileInfo file = files[index];
			if (MessageBox.Show(
				this,
				iomf.ioma("XPactLoadAcknowledge", Path.GetFileName(file.LocalFileName)),
				Text,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				return;

			IDiagnoseProvider2 diagnose = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
			if (diagnose == null)
				return;

			try
			{
				CXPactIniLoadSettings settings = new CXPactIniLoadSettings(configuration.DaqServer, file.LocalFileName);
				diagnose.DoCommand(DiagCommandType.XPactWriteConfig, settings);
				MessageBox.Show(
					this,
					iomf.ioma("XPactLoadOk", Path.GetFileName(file.LocalFileName)),
					Text,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void lbFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			btWrite.Enabled = lbFiles.SelectedIndex >= 0;
			btOpen.Enabled = btWrite.Enabled;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomtu));
			this.lbFiles = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btWrite = new System.Windows.Forms.Button();
			this.btOpen = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbFiles
			// 
			this.lbFiles.AccessibleDescription = null;
			this.lbFiles.AccessibleName = null;
			resources.ApplyResources(this.lbFiles, "lbFiles");
			this.lbFiles.BackgroundImage = null;
			this.lbFiles.Font = null;
			this.lbFiles.FormattingEnabled = true;
			this.lbFiles.Name = "lbFiles";
			this.lbFiles.DoubleClick += new System.EventHandler(this.btOpen_Click);
			this.lbFiles.SelectedIndexChanged += new System.EventHandler(this.lbFiles_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// btCancel
			// 
			this.btCancel.AccessibleDescription = null;
			this.btCancel.AccessibleName = null;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.BackgroundImage = null;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Font = null;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btWrite
			// 
			this.btWrite.AccessibleDescription = null;
			this.btWrite.AccessibleName = null;
			resources.ApplyResources(this.btWrite, "btWrite");
			this.btWrite.BackgroundImage = null;
			this.btWrite.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btWrite.Font = null;
			this.btWrite.Name = "btWrite";
			this.btWrite.UseVisualStyleBackColor = true;
			this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
			// 
			// btOpen
			// 
			this.btOpen.AccessibleDescription = null;
			this.btOpen.AccessibleName = null;
			resources.ApplyResources(this.btOpen, "btOpen");
			this.btOpen.BackgroundImage = null;
			this.btOpen.Font = null;
			this.btOpen.Name = "btOpen";
			this.btOpen.UseVisualStyleBackColor = true;
			this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
			// 
			// XPactBackupFilesForm
			// 
			this.AcceptButton = this.btOpen;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.btOpen);
			this.Controls.Add(this.btWrite);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lbFiles);
			this.Font = null;
			this.Name = "XPactBackupFilesForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox lbFiles;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btWrite;
		private System.Windows.Forms.Button btOpen;
	}
}
