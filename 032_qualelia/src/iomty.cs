/*
 * Editor panel for one interface item's connection settings, held on its ioca object: hardware and
 * project database paths, user, password, ignore-disconnected flag and extra language. iomax
 * copies an item's settings into the controls, and iomay writes them back, so the load button
 * calls iomay first and acts on what is on screen. Loading runs a modal dialog against the main
 * form's diagnose provider. On success it applies the dialog's result and refreshes the item and a
 * related object through the main form. The browse buttons pick an .mdb path either with a local
 * file dialog or through a server path browser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using qualelia;
using qualelia.Utility;
using qualelia.Client.IoManager;
using qualelia.View.Utility;

public class iomty : UserControl, iomid {

    /// <summary>
    /// Takes the place of tbPassDummy after construction, and the password is read and written only
    /// through this editor, never through the text box.
    /// </summary>
    private PasswordEdit passwordEdit;
    private iocbko interfaceItem;
    private System.ComponentModel.IContainer components;
    private Label lbHW;
    private Label lbProj;
    private TextBox tbHardware;
    private TextBox tbProject;
    private Label label3;
    private Label label4;
    private TextBox tbUser;
    private TextBox tbPassDummy;
    private Button btLoad;
    private Button btBrowseHW;
    private Button btBrowseProj;
    private Button btDeleteAddr;
    private CheckBox ckIgnoreErrors;
    private ComboBox cbExtraLanguage;
    private Label label1;

    public iomty() {
        this.InitializeComponent();
        this.passwordEdit = PasswordEdit.ReplaceControl(this.tbPassDummy);
        // The localized "None" entry stands for an empty ExtraLanguage, and iomay and iomax
        // translate between the two in each direction.
        this.cbExtraLanguage.Items.AddRange(new object[] {
            global::iomf.ioma("None"),
            "ENGLISH",
            "GERMAN"});
    }

    public void iomay() {
        this.interfaceItem.ioca.HardwareDb = this.tbHardware.Text;
        this.interfaceItem.ioca.ProjectDb = this.tbProject.Text;
        this.interfaceItem.ioca.UserName = this.tbUser.Text;
        this.interfaceItem.ioca.Password = this.passwordEdit.Password;
        this.interfaceItem.ioca.IgnoreDisconnected = this.ckIgnoreErrors.Checked;
        this.interfaceItem.ioca.ExtraLanguage = this.cbExtraLanguage.Text == global::iomf.ioma("None") ? "" : this.cbExtraLanguage.Text;
    }

    public void iomax(object item, object context) {
        iocbko newItem = item as iocbko;
        // Showing the same item again is skipped, so values typed into the controls are not
        // overwritten by the stored ones.
        if (newItem == this.interfaceItem) {
            return;
        }

        this.interfaceItem = newItem;

        this.tbHardware.Text = this.interfaceItem.ioca.HardwareDb;
        this.tbProject.Text = this.interfaceItem.ioca.ProjectDb;
        this.tbUser.Text = this.interfaceItem.ioca.UserName;
        this.passwordEdit.Password = this.interfaceItem.ioca.Password;
        this.ckIgnoreErrors.Checked = this.interfaceItem.ioca.IgnoreDisconnected;
        this.cbExtraLanguage.Text = string.IsNullOrEmpty(interfaceItem.ioca.ExtraLanguage) ? global::iomf.ioma("None") : interfaceItem.ioca.ExtraLanguage;
    }

    private void btLoad_Click(object sender, EventArgs e) {
        this.iomay();
        // If the main form returns no IDiagnoseProvider2, nothing is loaded, but the settings were
        // already written back by iomay.
        IDiagnoseProvider2 diagnoseProvider = (iomjp.ape.iomhb(true) as IDiagnoseProvider2);
        if (diagnoseProvider == null) {
            return;
        }

        iomuc loadDialog = new iomuc(this.interfaceItem.ioca, diagnoseProvider);
        loadDialog.ShowDialog();
        // A dialog error is only reported, and the loaded result is applied only when there was no
        // error.
        if (loadDialog.iomf != null) {
            MessageBox.Show(
                    this,
                    loadDialog.iomf.Message,
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }
        else if (loadDialog.iomg != null) {
            // Applies the loaded result, then refreshes the item and its ioce through the main
            // form before calling iomtv.ioma.ioma.
            this.interfaceItem.ioca(loadDialog.iomg);
            iomjp.ape.iomcj(this.interfaceItem, false);
            iomjp.ape.iomcj(((iocarg)this.interfaceItem).ioca.ioce, false);
            iomtv.ioma.ioma();
        }
    }

    private void btDeleteAddr_Click(object sender, EventArgs e) {
        // Passes the item's iocb as an int with both other arguments null, then calls
        // iomtv.ioma.ioma.
        iomjp.ape.iomhl((int)((iocarg)this.interfaceItem).iocb, null, null);
        iomtv.ioma.ioma();
    }

    private void btBrowse_Click(object sender, EventArgs e) {

        // Both browse buttons share this handler, and the sender decides which text box is read
        // and written.
        TextBox textBox = sender == this.btBrowseHW ? this.tbHardware : this.tbProject;
        string path = textBox.Text;

        try {
            iomjp mainForm = iomjp.ape;
            // When iomht is true, a local file dialog is used and the chosen file is turned into a
            // UNC path; otherwise the path is picked on the server.
            if (mainForm.iomht()) {

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.CheckFileExists = true;
                dialog.AddExtension = true;
                dialog.FileName = path;
                dialog.Filter = "*.mdb|*.mdb";
                dialog.DefaultExt = "mdb";
                if (dialog.ShowDialog(mainForm) == DialogResult.OK) {
                    path = Shares.PathToUnc(dialog.FileName, false);
                }
                dialog.Dispose();
            }
            else {
                IPdaServerManager2 serverManager = mainForm.ioma as IPdaServerManager2;
                if (serverManager == null) {
                    // Returning here skips the write-back below, so the text box keeps its text.
                    return;
                }
                ServerPathBrowser browser = new ServerPathBrowser(serverManager);
                browser.iomb = false;
                browser.ioma = true;
                browser.ioma = path;
                if (browser.ShowDialog(mainForm) == DialogResult.OK) {
                    path = browser.ioma;
                }
                browser.Dispose();
            }
        }
        catch (Exception ) {
        }
        // If no dialog returned OK, this writes back the text read at the start, or the path last
        // assigned before any exception.
        textBox.Text = path;
    }

    protected override void Dispose(bool disposing) {

        if (disposing && this.components != null) {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Texts and positions come from the resource file by control name.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomty));
        this.lbHW = new System.Windows.Forms.Label();
        this.lbProj = new System.Windows.Forms.Label();
        this.tbHardware = new System.Windows.Forms.TextBox();
        this.tbProject = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.tbUser = new System.Windows.Forms.TextBox();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.btLoad = new System.Windows.Forms.Button();
        this.btBrowseHW = new System.Windows.Forms.Button();
        this.btBrowseProj = new System.Windows.Forms.Button();
        this.btDeleteAddr = new System.Windows.Forms.Button();
        this.ckIgnoreErrors = new System.Windows.Forms.CheckBox();
        this.cbExtraLanguage = new System.Windows.Forms.ComboBox();
        this.label1 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // lbHW
        // 
        resources.ApplyResources(this.lbHW, "lbHW");
        this.lbHW.Name = "lbHW";
        // 
        // lbProj
        // 
        resources.ApplyResources(this.lbProj, "lbProj");
        this.lbProj.Name = "lbProj";
        // 
        // tbHardware
        // 
        resources.ApplyResources(this.tbHardware, "tbHardware");
        this.tbHardware.Name = "tbHardware";
        // 
        // tbProject
        // 
        resources.ApplyResources(this.tbProject, "tbProject");
        this.tbProject.Name = "tbProject";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbUser
        // 
        resources.ApplyResources(this.tbUser, "tbUser");
        this.tbUser.Name = "tbUser";
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        // 
        // btLoad
        // 
        resources.ApplyResources(this.btLoad, "btLoad");
        this.btLoad.Name = "btLoad";
        this.btLoad.UseVisualStyleBackColor = true;
        this.btLoad.Click += new System.EventHandler(this.btLoad_Click);
        // 
        // btBrowseHW
        // 
        resources.ApplyResources(this.btBrowseHW, "btBrowseHW");
        this.btBrowseHW.Name = "btBrowseHW";
        this.btBrowseHW.UseVisualStyleBackColor = true;
        this.btBrowseHW.Click += new System.EventHandler(this.btBrowse_Click);
        // 
        // btBrowseProj
        // 
        resources.ApplyResources(this.btBrowseProj, "btBrowseProj");
        this.btBrowseProj.Name = "btBrowseProj";
        this.btBrowseProj.UseVisualStyleBackColor = true;
        this.btBrowseProj.Click += new System.EventHandler(this.btBrowse_Click);
        // 
        // btDeleteAddr
        // 
        resources.ApplyResources(this.btDeleteAddr, "btDeleteAddr");
        this.btDeleteAddr.Name = "btDeleteAddr";
        this.btDeleteAddr.UseVisualStyleBackColor = true;
        this.btDeleteAddr.Click += new System.EventHandler(this.btDeleteAddr_Click);
        // 
        // ckIgnoreErrors
        // 
        resources.ApplyResources(this.ckIgnoreErrors, "ckIgnoreErrors");
        this.ckIgnoreErrors.Name = "ckIgnoreErrors";
        this.ckIgnoreErrors.UseVisualStyleBackColor = true;
        // 
        // cbExtraLanguage
        // 
        this.cbExtraLanguage.FormattingEnabled = true;
        resources.ApplyResources(this.cbExtraLanguage, "cbExtraLanguage");
        this.cbExtraLanguage.Name = "cbExtraLanguage";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // XPactInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.label1);
        this.Controls.Add(this.cbExtraLanguage);
        this.Controls.Add(this.ckIgnoreErrors);
        this.Controls.Add(this.btDeleteAddr);
        this.Controls.Add(this.btBrowseProj);
        this.Controls.Add(this.btBrowseHW);
        this.Controls.Add(this.btLoad);
        this.Controls.Add(this.tbPassDummy);
        this.Controls.Add(this.tbUser);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.tbProject);
        this.Controls.Add(this.tbHardware);
        this.Controls.Add(this.lbProj);
        this.Controls.Add(this.lbHW);
        this.Name = "XPactInterfaceControl";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
