/*
 * Modal dialog that saves the current project on the server under a chosen name and can also
 * download the resulting zip to a local folder. The constructor fills in the name from the
 * controller, the folder from the project's last saved file or from the profile, and the
 * checkboxes from stored profile values. Saving checks for an existing server zip, clears the
 * server temp folder, and optionally uploads the current layout. It then calls SaveProject with
 * the chosen options, downloads the zip if requested, and writes the choices back to the profile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using qualelia;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.Client;
using qualelia.View.Utility;
using qualelia.Logging;
using Profiler = qualelia.Utility.Profiler;

public class ibabu : Form
{
    private Label label1;
    private TextBox tbName;
    private TextBox tbFile;
    private Button btBrowse;
    private Button btSave;
    private Button btCancel;
    private CheckBox ckLayout;
    private CheckBox ckServer;
    private ibaau m_controller;
    private ClientInstanceControl m_clientControl;
    private CheckBox ckDisk;
    private CheckBox ckSaveServerLayouts;
    private CheckBox ckSaveUserManagement;
    private CheckBox ckSaveSAC;
    private CheckBox ckSaveServerPlugins;
    private CheckBox ckSaveAddressBooks;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public ibabu(ibaau controller, ClientInstanceControl clientControl)
    {
        InitializeComponent();
        m_controller = controller;
        m_clientControl = clientControl;
        // Trailing asterisks are stripped, so a name like "Plant**" becomes "Plant".
        tbName.Text = controller.GetProjectName();
        while(tbName.Text.EndsWith("*"))
            tbName.Text = tbName.Text.Remove(tbName.Text.Length - 1, 1);
        var proj = controller.GetCurrentProjectSettings();
        // The current project's own last saved folder takes precedence over the profile value; if
        // that folder is empty, the disk option is left off.
        if (proj != null)
        {
            if (string.IsNullOrEmpty(proj.LastSavedFile))
            {
                ckDisk.Checked = false;
                tbFile.Text = "";
            }
            else
            {
                ckDisk.Checked = true;
                tbFile.Text = proj.LastSavedFile;
            }
        }
        else
        {
            ckDisk.Checked = Profiler.ReadProfileBool("Project", "SaveToDisk", false);
            tbFile.Text = Profiler.ReadProfileString("Project", "LastSavedFile", "");
        }
        ckSaveServerLayouts.Checked = Profiler.ReadProfileBool("Project", "IncludeServerLayouts", false);
        ckLayout.Checked = Profiler.ReadProfileBool("Project", "SaveLayout", true);
        ckSaveUserManagement.Checked = Profiler.ReadProfileBool("Project", "SaveUserManagement", false);
        ckSaveSAC.Checked = Profiler.ReadProfileBool("Project", "SaveServerAccess", false);
        ckSaveServerPlugins.Checked = Profiler.ReadProfileBool("Project", "SaveServerPlugins", false);
        ckSaveAddressBooks.Checked = Profiler.ReadProfileBool("Project", "SaveAddressBooks", false);

        // Without a folder there is nowhere to download to, so the disk option is disabled and
        // cleared.
        ckDisk.Enabled = tbFile.Text.Length > 0;
        if (!ckDisk.Enabled)
            ckDisk.Checked = false;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Uses the native handle of the folder box to turn on shell autocompletion of directory
        // paths.
        WindowsAPI.SHAutoComplete(tbFile.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
    }

    private void btBrowse_Click(object sender, System.EventArgs e)
    {
        FolderBrowserDialogEx dlg = new FolderBrowserDialogEx();
        // The browser opens at the typed folder; a cancelled browse leaves tbFile unchanged.
        dlg.SelectedPath = tbFile.Text;
        dlg.ShowNewFolderButton = true;
        if (dlg.ShowDialog(this) == DialogResult.OK)
            tbFile.Text = dlg.SelectedPath;
        dlg.Dispose();
    }

    private void btCancel_Click(object sender, System.EventArgs e)
    {	
        this.DialogResult = DialogResult.Cancel;	
    }

    private void tbFile_TextChanged(object sender, System.EventArgs e)
    {
        // Every edit recomputes both states: any text checks and enables the disk option, and
        // empty text clears and disables it.
        ckDisk.Checked = tbFile.Text.Length > 0;
        ckDisk.Enabled = tbFile.Text.Length > 0;
    }

    private void tbName_TextChanged(object sender, EventArgs e)
    {
        // Whitespace-only names disable Save; btSave_Click checks again after stripping asterisks,
        // so "**" passes here but is rejected there.
        btSave.Enabled = tbName.Text.Trim().Length > 0;
    }

    private void btSave_Click(object sender, EventArgs e)
    {
        string name = tbName.Text.Trim();
        while (name.EndsWith("*"))
            name = name.Remove(name.Length - 1, 1);

        if (name.Length == 0)
            return;

        // Without a server-side file handler nothing is saved and the dialog stays open.
        var filehandler = m_controller.GetServerSideFileHandler();
        if (filehandler == null)
            return;

        try
        {
            //check for existing project
            var existing = filehandler.GetFilesInfo("%serverpath%Projects", name + ".zip");
            // A zip with the same name in the server Projects folder would be overwritten;
            // anything but Yes (No is the default button) returns without saving.
            if (existing.Length > 0)
            {
                var answer = MessageBox.Show(this, ibalm.ibaa("ProjectAlreadyExists"), Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (answer != DialogResult.Yes)
                    return;

                filehandler = m_controller.GetServerSideFileHandler();
            }

            //clear temporary layout directory
            var extended = filehandler as IPdaServerFiles2;
            if (extended != null)
                extended.DeleteFiles("%serverpath%Projects\\Temp", "*.*");

            if (ckLayout.Checked)
            {
                // The current layout is written to a local temp file and then uploaded through the
                // iomc dialog into the server temp folder.
                string layoutDir = ClientPath.GetAbsolutePath("temp");
                if (!System.IO.Directory.Exists(layoutDir))
                    System.IO.Directory.CreateDirectory(layoutDir);//just to be safe

                string layoutFile = System.IO.Path.Combine(layoutDir, "CurrentLayout.lay");
                m_clientControl.ibada(layoutFile);
                using (iomc up = new iomc(new string[] { layoutFile }, "%serverpath%Projects\\temp", filehandler))
                {
                    // A failed or cancelled upload stops the save before SaveProject runs.
                    if (up.ShowDialog(this) != DialogResult.OK)
                    {
                        MessageBox.Show("Error uploading layout file to server");
                        return;
                    }
                }
            }

            using (var waitc = new WaitCursor())
            {
                // The local folder goes into the project settings only when the disk option is on
                // and a folder is given; otherwise null is passed.
                var options = new qualelia.PdaProjectOptions()
                        {
                            UserLayouts = ckSaveServerLayouts.Checked,
                            UserManagement = ckSaveUserManagement.Checked,
                            SAC = ckSaveSAC.Checked,
                            ServerPlugins = ckSaveServerPlugins.Checked,
                            ProjectSettings = new qualelia.PdaProjectSettings(ckDisk.Checked && tbFile.Text.Length > 0 ? tbFile.Text : null),
                            AddressBooks = ckSaveAddressBooks.Checked
                        };

                m_controller.SaveProject(name, options);

                //download project to disk if required
                if (ckDisk.Checked && tbFile.Text.Length > 0)
                {
                    // The saved zip is looked up again after saving; if it is not found, no
                    // download happens.
                    var projectinfo = filehandler.GetFilesInfo("%serverpath%Projects", name + ".zip");
                    if (projectinfo.Length > 0)
                    {
                        var outputDir = tbFile.Text;
                        using (var down = new iomb(projectinfo, outputDir, filehandler))
                        {
                            down.ShowDialog(this);
                        }
                    }
                }

                // Reached only after the save succeeds, so the next dialog opens with these
                // choices.
                Profiler.WriteProfileBool("Project", "IncludeServerLayouts", ckSaveServerLayouts.Checked);
                Profiler.WriteProfileBool("Project", "SaveLayout", ckLayout.Checked);
                Profiler.WriteProfileBool("Project", "SaveUserManagement", ckSaveUserManagement.Checked);
                Profiler.WriteProfileBool("Project", "SaveServerAccess", ckSaveSAC.Checked);
                Profiler.WriteProfileBool("Project", "SaveServerPlugins", ckSaveServerPlugins.Checked);
                Profiler.WriteProfileBool("Project", "SaveToDisk", ckDisk.Checked);
                Profiler.WriteProfileString("Project", "LastSavedFile", tbFile.Text);
                Profiler.WriteProfileBool("Project", "SaveAddressBooks", ckSaveAddressBooks.Checked);

                // The only path that closes with OK; every earlier return leaves the dialog open.
                this.DialogResult = DialogResult.OK;
            }
        }
        catch (Exception ex)
        {
            // Any failure while checking, uploading, saving or downloading is logged and shown,
            // and the dialog stays open.
            qualeliaLogger.DebugFormat("Error while saving project: {0}", ex);
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing && components != null )
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibabu));
            this.label1 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.btSave = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.ckLayout = new System.Windows.Forms.CheckBox();
            this.ckServer = new System.Windows.Forms.CheckBox();
            this.ckDisk = new System.Windows.Forms.CheckBox();
            this.ckSaveServerLayouts = new System.Windows.Forms.CheckBox();
            this.ckSaveUserManagement = new System.Windows.Forms.CheckBox();
            this.ckSaveSAC = new System.Windows.Forms.CheckBox();
            this.ckSaveServerPlugins = new System.Windows.Forms.CheckBox();
            this.ckSaveAddressBooks = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // tbFile
            // 
            resources.ApplyResources(this.tbFile, "tbFile");
            this.tbFile.Name = "tbFile";
            this.tbFile.TextChanged += new System.EventHandler(this.tbFile_TextChanged);
            // 
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // btSave
            // 
            resources.ApplyResources(this.btSave, "btSave");
            this.btSave.Name = "btSave";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // ckLayout
            // 
            resources.ApplyResources(this.ckLayout, "ckLayout");
            this.ckLayout.Name = "ckLayout";
            this.ckLayout.UseVisualStyleBackColor = true;
            // 
            // ckServer
            // 
            resources.ApplyResources(this.ckServer, "ckServer");
            this.ckServer.Checked = true;
            this.ckServer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckServer.Name = "ckServer";
            this.ckServer.UseVisualStyleBackColor = true;
            // 
            // ckDisk
            // 
            resources.ApplyResources(this.ckDisk, "ckDisk");
            this.ckDisk.Name = "ckDisk";
            this.ckDisk.UseVisualStyleBackColor = true;
            // 
            // ckSaveServerLayouts
            // 
            resources.ApplyResources(this.ckSaveServerLayouts, "ckSaveServerLayouts");
            this.ckSaveServerLayouts.Name = "ckSaveServerLayouts";
            this.ckSaveServerLayouts.UseVisualStyleBackColor = true;
            // 
            // ckSaveUserManagement
            // 
            resources.ApplyResources(this.ckSaveUserManagement, "ckSaveUserManagement");
            this.ckSaveUserManagement.Name = "ckSaveUserManagement";
            this.ckSaveUserManagement.UseVisualStyleBackColor = true;
            // 
            // ckSaveSAC
            // 
            resources.ApplyResources(this.ckSaveSAC, "ckSaveSAC");
            this.ckSaveSAC.Name = "ckSaveSAC";
            this.ckSaveSAC.UseVisualStyleBackColor = true;
            // 
            // ckSaveServerPlugins
            // 
            resources.ApplyResources(this.ckSaveServerPlugins, "ckSaveServerPlugins");
            this.ckSaveServerPlugins.Name = "ckSaveServerPlugins";
            this.ckSaveServerPlugins.UseVisualStyleBackColor = true;
            // 
            // ckSaveAddressBooks
            // 
            resources.ApplyResources(this.ckSaveAddressBooks, "ckSaveAddressBooks");
            this.ckSaveAddressBooks.Name = "ckSaveAddressBooks";
            this.ckSaveAddressBooks.UseVisualStyleBackColor = true;
            // 
            // SaveProjectForm
            // 
            this.AcceptButton = this.btSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.ckSaveAddressBooks);
            this.Controls.Add(this.ckSaveServerPlugins);
            this.Controls.Add(this.ckSaveSAC);
            this.Controls.Add(this.ckSaveUserManagement);
            this.Controls.Add(this.ckSaveServerLayouts);
            this.Controls.Add(this.ckDisk);
            this.Controls.Add(this.ckServer);
            this.Controls.Add(this.ckLayout);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SaveProjectForm";
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
}
