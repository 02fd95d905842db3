/// <summary>
/// Control to modify the M1 Xplorer connection.
/// </summary>
internal class iomaln : System.Windows.Forms.UserControl, qualelia.IQualeliaCallback, iomall {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private iomaq statusBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Panel pnlStatus;
    private System.Windows.Forms.NumericUpDown spTimeout;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.ComboBox cbConnMode;
    private System.Windows.Forms.GroupBox gbConnection;
    private iocajo module;
    private System.Windows.Forms.TextBox tbPassDummy;
    private System.Windows.Forms.TextBox tbUsername;
    private System.Windows.Forms.TextBox tbIP;
    private System.Windows.Forms.Button btTest;
    private System.Windows.Forms.Label lbPassword;
    private System.Windows.Forms.Label lbUsername;
    private System.Windows.Forms.Button btGetBook;
    private System.Windows.Forms.Panel pnlConnection;
    private System.Windows.Forms.Label lbIP;
    private qualelia.View.Utility.PasswordEdit passwordEdit;
    private bool testRunning;
    private bool abortRequested;
    private bool getBookRunning;
    private string testButtonText;
    private string getBookButtonText;

    public iomaln() {
        this.InitializeComponent();
        this.Dock = System.Windows.Forms.DockStyle.Fill;
        statusBox = new iomaq();
        statusBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        statusBox.ReadOnly = true;
        statusBox.BackColor = System.Drawing.Color.White;
        statusBox.Location = this.pnlStatus.Location;
        statusBox.Size = this.pnlStatus.Size;
        this.Controls.Remove(this.pnlStatus);
        this.Controls.Add(statusBox);
        this.pnlStatus.Dispose();
        this.testButtonText = this.btTest.Text;
        this.getBookButtonText = this.btGetBook.Text;
        this.passwordEdit = qualelia.View.Utility.PasswordEdit.ReplaceControl(this.tbPassDummy);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
        if( disposing && components != null ) {
            components.Dispose();
        }
        base.Dispose( disposing );
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaln));
        this.label4 = new System.Windows.Forms.Label();
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.label8 = new System.Windows.Forms.Label();
        this.cbConnMode = new System.Windows.Forms.ComboBox();
        this.gbConnection = new System.Windows.Forms.GroupBox();
        this.btGetBook = new System.Windows.Forms.Button();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.tbUsername = new System.Windows.Forms.TextBox();
        this.btTest = new System.Windows.Forms.Button();
        this.tbIP = new System.Windows.Forms.TextBox();
        this.lbPassword = new System.Windows.Forms.Label();
        this.lbUsername = new System.Windows.Forms.Label();
        this.lbIP = new System.Windows.Forms.Label();
        this.pnlConnection = new System.Windows.Forms.Panel();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
        this.gbConnection.SuspendLayout();
        this.pnlConnection.SuspendLayout();
        this.SuspendLayout();
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";
        // 
        // spTimeout
        // 
        resources.ApplyResources(this.spTimeout, "spTimeout");
        this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
        this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spTimeout.Name = "spTimeout";
        this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // cbConnMode
        // 
        this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbConnMode.Items.AddRange(new object[] {
            resources.GetString("cbConnMode.Items"),
            resources.GetString("cbConnMode.Items1"),
            resources.GetString("cbConnMode.Items2")});
        resources.ApplyResources(this.cbConnMode, "cbConnMode");
        this.cbConnMode.Name = "cbConnMode";
        // 
        // gbConnection
        // 
        this.gbConnection.Controls.Add(this.btGetBook);
        this.gbConnection.Controls.Add(this.tbPassDummy);
        this.gbConnection.Controls.Add(this.tbUsername);
        this.gbConnection.Controls.Add(this.btTest);
        this.gbConnection.Controls.Add(this.tbIP);
        this.gbConnection.Controls.Add(this.lbPassword);
        this.gbConnection.Controls.Add(this.lbUsername);
        this.gbConnection.Controls.Add(this.lbIP);
        this.gbConnection.Controls.Add(this.cbConnMode);
        this.gbConnection.Controls.Add(this.label8);
        this.gbConnection.Controls.Add(this.spTimeout);
        this.gbConnection.Controls.Add(this.label4);
        resources.ApplyResources(this.gbConnection, "gbConnection");
        this.gbConnection.Name = "gbConnection";
        this.gbConnection.TabStop = false;
        // 
        // btGetBook
        // 
        resources.ApplyResources(this.btGetBook, "btGetBook");
        this.btGetBook.Name = "btGetBook";
        this.btGetBook.UseVisualStyleBackColor = true;
        this.btGetBook.Click += new System.EventHandler(this.btGetBook_Click);
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        // 
        // tbUsername
        // 
        resources.ApplyResources(this.tbUsername, "tbUsername");
        this.tbUsername.Name = "tbUsername";
        // 
        // btTest
        // 
        resources.ApplyResources(this.btTest, "btTest");
        this.btTest.Name = "btTest";
        this.btTest.UseVisualStyleBackColor = true;
        this.btTest.Click += new System.EventHandler(this.btTest_Click);
        // 
        // tbIP
        // 
        resources.ApplyResources(this.tbIP, "tbIP");
        this.tbIP.Name = "tbIP";
        // 
        // lbPassword
        // 
        resources.ApplyResources(this.lbPassword, "lbPassword");
        this.lbPassword.Name = "lbPassword";
        // 
        // lbUsername
        // 
        resources.ApplyResources(this.lbUsername, "lbUsername");
        this.lbUsername.Name = "lbUsername";
        // 
        // lbIP
        // 
        resources.ApplyResources(this.lbIP, "lbIP");
        this.lbIP.Name = "lbIP";
        // 
        // pnlConnection
        // 
        this.pnlConnection.Controls.Add(this.gbConnection);
        resources.ApplyResources(this.pnlConnection, "pnlConnection");
        this.pnlConnection.Name = "pnlConnection";
        // 
        // M1XplorerConnControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlStatus);
        this.Controls.Add(this.pnlConnection);
        this.Name = "M1XplorerConnControl";
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        this.gbConnection.ResumeLayout(false);
        this.gbConnection.PerformLayout();
        this.pnlConnection.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    public string ionj {
        get {
            return this.module.ioce.IPaddress;
        }
    }

    public void iotn(iocajo newModule) {
        if (this.module != newModule) {
            statusBox.Clear();
        }
        this.module = newModule;
        this.cbConnMode.SelectedIndex = this.module.ioce.ConnMode;
        this.spTimeout.Value = (decimal)(this.module.ioce.TimeOut / 1000);
        this.tbIP.Text = this.module.ioce.IPaddress;
        this.tbUsername.Text = this.module.ioce.Username;
        this.passwordEdit.Password = this.module.ioce.Password;
    }

    public void ioto() {
        if (this.module == null || !this.cbConnMode.Enabled) {
            return;
        }
        this.module.ioce.ConnMode = this.cbConnMode.SelectedIndex;
        this.module.ioce.TimeOut = System.Convert.ToInt32(this.spTimeout.Value * 1000);
        this.module.ioce.IPaddress = this.tbIP.Text;
        this.module.ioce.Username = this.tbUsername.Text;
        this.module.ioce.Password = this.passwordEdit.Password;
    }

    public void iotp(bool readOnly) {
        this.cbConnMode.Enabled = !readOnly;
        iomjm.ioma(this.spTimeout, readOnly, 1);
        this.tbIP.ReadOnly = readOnly;
        this.tbUsername.ReadOnly = readOnly;
        this.passwordEdit.ReadOnly = readOnly;
        this.btTest.Enabled = !readOnly;
        this.btGetBook.Enabled = !readOnly;
    }

    public void Finished() {
        try {
            if (this.InvokeRequired) {
                this.Invoke(new System.Windows.Forms.MethodInvoker(Finished));
                return;
            }
            this.testRunning = false;
            this.getBookRunning = false;
            this.abortRequested = false;
            this.btTest.Enabled = true;
            this.btGetBook.Enabled = true;
            this.btTest.Text = this.testButtonText;
            this.btGetBook.Text = this.getBookButtonText;
            iomjp.ape.Cursor = System.Windows.Forms.Cursors.Default;
            statusBox.Cursor = System.Windows.Forms.Cursors.Default;
            iomals.ioma.iokq(true);
        } catch (System.Exception) {
        }
    }

    public void Report(qualelia.qualeliaMessageType messageType, string message, bool flag) {
        if (this.abortRequested) {
            this.abortRequested = false;
            throw new System.Exception("Aborted by user");
        }
        if (this.InvokeRequired) {
            this.Invoke(new ReportDelegate(Report), new object[] { messageType, message, flag });
            return;
        }
        statusBox.ioma(messageType, message, flag);
    }

    private void btTest_Click(object sender, System.EventArgs e) {
        if (this.testRunning) {
            this.abortRequested = true;
            return;
        }
        ioto();
        qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider == null) {
            return;
        }
        this.abortRequested = false;
        this.testRunning = true;
        this.btGetBook.Enabled = false;
        this.btTest.Enabled = true;
        this.btTest.Text = iomf.ioma("StrAbort");
        statusBox.Text = "";
        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.TestConnectionWorker), provider);
        iomjp.ape.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        statusBox.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }

    private void TestConnectionWorker(object state) {
        qualelia.IDiagnoseProvider3 provider = state as qualelia.IDiagnoseProvider3;
        iomaej callback = new iomaej(this);
        try {
            qualelia.IoConfiguration.M1ConnArgs connArgs = new qualelia.IoConfiguration.M1ConnArgs(this.module.ioce, callback);
            connArgs.TestQualeliaAgent = false;
            ((qualelia.IDiagnoseProvider2)provider).DoCommand(qualelia.DiagCommandType.M1TestConnection, connArgs);
        } catch (System.Exception ex) {
            this.abortRequested = false;
            Report(qualelia.qualeliaMessageType.Error, ex.Message, false);
            Finished();
        }
    }

    private void btGetBook_Click(object sender, System.EventArgs e) {
        if (this.getBookRunning) {
            this.abortRequested = true;
            return;
        }
        ioto();
        qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider == null) {
            return;
        }
        this.abortRequested = false;
        this.getBookRunning = true;
        this.btTest.Enabled = false;
        this.btGetBook.Enabled = true;
        this.btGetBook.Text = iomf.ioma("StrAbort");
        statusBox.Text = "";
        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.GetAddressbookWorker), provider);
        iomjp.ape.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        statusBox.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }

    private void GetAddressbookWorker(object state) {
        qualelia.IDiagnoseProvider3 provider = state as qualelia.IDiagnoseProvider3;
        iomaej callback = new iomaej(this);
        try {
            qualelia.IoConfiguration.M1ConnArgs connArgs = new qualelia.IoConfiguration.M1ConnArgs(this.module.ioce, callback);
            connArgs.TestQualeliaAgent = false;
            ((qualelia.IDiagnoseProvider2)provider).DoCommand(qualelia.DiagCommandType.M1GetAddressbook, connArgs);
        } catch (System.Exception ex) {
            this.abortRequested = false;
            Report(qualelia.qualeliaMessageType.Error, ex.Message, false);
            Finished();
        }
    }

    private delegate void ReportDelegate(qualelia.qualeliaMessageType messageType, string message, bool flag);
}
