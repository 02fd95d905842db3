/*
 * Shows a modal dialog that collects a shortcut name, a target folder and a checkbox flag, then
 * passes them to the client configuration to create the shortcut. The constructor fills the name
 * from the server address. It restores the folder and the flag from the "Shortcut" profile
 * section, which default to a "qualelia" folder under common application data and to true. Create
 * writes both values back to the profile before calling CreateShortcut, so the next dialog opens
 * with the last choices.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.View.Utility;
using Profiler = qualelia.Utility.Profiler;

namespace qualelia.Client
{
	public class CreateShortcutForm : Form
	{
	    ClientConfiguration m_clientConfiguration;
		private IContainer components;
		private TextBox tbName;
		private TextBox tbPath;
		private CheckBox ckSwitch;
		private Label label1;
		private Label label2;
		private Button btCreate;
		private Button btCancel;
		private Button btBrowse;

        public CreateShortcutForm(ClientConfiguration clientConfiguration)
		{
			this.InitializeComponent();
		    this.m_clientConfiguration = clientConfiguration;
			string displayName = clientConfiguration.ServerInfo.Address;
			this.tbName.Text = "cytaRio " + displayName;
		    this.tbPath.Text = Profiler.ReadProfileString("Shortcut", "BasePath",
		        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "qualelia"));
		    this.ckSwitch.Checked = Profiler.ReadProfileBool("Shortcut", "SwitchPath", true);
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // SHAutoComplete needs the text box's window handle, which exists by load time, so
            // this call cannot move into the constructor; it offers file-system directory
            // suggestions while typing.
            WindowsAPI.SHAutoComplete(tbPath.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
        }

        private void btBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialogEx folderBrowserDialogEx = new FolderBrowserDialogEx();

		    // Browsing starts at whatever path is typed; on Cancel the text box keeps its previous
		    // value.
		    folderBrowserDialogEx.SelectedPath = this.tbPath.Text;
			folderBrowserDialogEx.ShowNewFolderButton = true;
		    if (folderBrowserDialogEx.ShowDialog((IWin32Window) this) == DialogResult.OK)
		    {
		        this.tbPath.Text = folderBrowserDialogEx.SelectedPath;
		    }
		    folderBrowserDialogEx.Dispose();
		}

		private void btnCreateShortcut_Click(object sender, EventArgs e)
		{
            // The profile is saved before the shortcut is created, so the choices persist even if
            // CreateShortcut throws.
            Profiler.WriteProfileString("Shortcut", "BasePath", tbPath.Text);
		    Profiler.WriteProfileBool("Shortcut", "SwitchPath", ckSwitch.Checked);
		    m_clientConfiguration.CreateShortcut(this, tbName.Text, tbPath.Text, ckSwitch.Checked);
		    // In a modal dialog, setting DialogResult closes the form.
		    DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e) => this.DialogResult = DialogResult.Cancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateShortcutForm));
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.ckSwitch = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btCreate = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            // 
            // ckSwitch
            // 
            resources.ApplyResources(this.ckSwitch, "ckSwitch");
            this.ckSwitch.Name = "ckSwitch";
            this.ckSwitch.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btCreate
            // 
            resources.ApplyResources(this.btCreate, "btCreate");
            this.btCreate.Name = "btCreate";
            this.btCreate.UseVisualStyleBackColor = true;
            this.btCreate.Click += new System.EventHandler(this.btnCreateShortcut_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // CreateShortcutForm
            // 
            this.AcceptButton = this.btCreate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btCreate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckSwitch);
            this.Controls.Add(this.tbPath);
            this.Controls.Add(this.tbName);
            this.Name = "CreateShortcutForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
