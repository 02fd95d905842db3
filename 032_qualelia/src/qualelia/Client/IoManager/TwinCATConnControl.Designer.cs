namespace qualelia.Client.IoManager
{
    partial class TwinCATConnControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATConnControl));
            this.m_pnlStatus = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_cbAddress = new System.Windows.Forms.ComboBox();
            this.m_btRoutes = new System.Windows.Forms.Button();
            this.m_cbPort = new System.Windows.Forms.ComboBox();
            this.m_spTimeout = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.m_ckUseSymbolFile = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btTest = new System.Windows.Forms.Button();
            this.m_pnlFile = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.m_btBrowse = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_dummyPassword = new System.Windows.Forms.TextBox();
            this.m_tbSymbolFile = new System.Windows.Forms.TextBox();
            this.m_tbUserName = new System.Windows.Forms.TextBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_spTimeout)).BeginInit();
            this.m_pnlFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlStatus
            // 
            resources.ApplyResources(this.m_pnlStatus, "pnlStatus");
            this.m_pnlStatus.Name = "pnlStatus";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_cbAddress);
            this.groupBox2.Controls.Add(this.m_btRoutes);
            this.groupBox2.Controls.Add(this.m_cbPort);
            this.groupBox2.Controls.Add(this.m_spTimeout);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_ckUseSymbolFile);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.m_btTest);
            this.groupBox2.Controls.Add(this.m_pnlFile);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_cbAddress
            // 
            resources.ApplyResources(this.m_cbAddress, "cbAddress");
            this.m_cbAddress.FormattingEnabled = true;
            this.m_cbAddress.Name = "cbAddress";
            this.m_cbAddress.DropDown += new System.EventHandler(this.OnDropDownCB);
            this.m_cbAddress.SelectedIndexChanged += new System.EventHandler(this.m_cbAddress_SelectedIndexChanged);
            // 
            // m_btRoutes
            // 
            resources.ApplyResources(this.m_btRoutes, "btRoutes");
            this.m_btRoutes.Name = "btRoutes";
            this.m_btRoutes.UseVisualStyleBackColor = true;
            this.m_btRoutes.Click += new System.EventHandler(this.OnBrowseRoutes);
            // 
            // m_cbPort
            // 
            resources.ApplyResources(this.m_cbPort, "cbPort");
            this.m_cbPort.FormattingEnabled = true;
            this.m_cbPort.Items.AddRange(new object[] {
            resources.GetString("cbPort.Items"),
            resources.GetString("cbPort.Items1"),
            resources.GetString("cbPort.Items2"),
            resources.GetString("cbPort.Items3"),
            resources.GetString("cbPort.Items4"),
            resources.GetString("cbPort.Items5"),
            resources.GetString("cbPort.Items6"),
            resources.GetString("cbPort.Items7"),
            resources.GetString("cbPort.Items8")});
            this.m_cbPort.Name = "cbPort";
            // 
            // m_spTimeout
            // 
            resources.ApplyResources(this.m_spTimeout, "spTimeout");
            this.m_spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.m_spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_spTimeout.Name = "spTimeout";
            this.m_spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_ckUseSymbolFile
            // 
            resources.ApplyResources(this.m_ckUseSymbolFile, "ckUseSymbolFile");
            this.m_ckUseSymbolFile.Name = "ckUseSymbolFile";
            this.m_ckUseSymbolFile.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_btTest
            // 
            resources.ApplyResources(this.m_btTest, "btTest");
            this.m_btTest.Name = "btTest";
            this.m_btTest.UseVisualStyleBackColor = true;
            this.m_btTest.Click += new System.EventHandler(this.OnTest);
            // 
            // m_pnlFile
            // 
            resources.ApplyResources(this.m_pnlFile, "pnlFile");
            this.m_pnlFile.Controls.Add(this.label6);
            this.m_pnlFile.Controls.Add(this.m_btBrowse);
            this.m_pnlFile.Controls.Add(this.label5);
            this.m_pnlFile.Controls.Add(this.label3);
            this.m_pnlFile.Controls.Add(this.m_dummyPassword);
            this.m_pnlFile.Controls.Add(this.m_tbSymbolFile);
            this.m_pnlFile.Controls.Add(this.m_tbUserName);
            this.m_pnlFile.Name = "pnlFile";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_btBrowse
            // 
            resources.ApplyResources(this.m_btBrowse, "btBrowse");
            this.m_btBrowse.Name = "btBrowse";
            this.m_btBrowse.UseVisualStyleBackColor = true;
            this.m_btBrowse.Click += new System.EventHandler(this.OnBrowse);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_dummyPassword
            // 
            resources.ApplyResources(this.m_dummyPassword, "tbPassDummy");
            this.m_dummyPassword.Name = "tbPassDummy";
            this.m_dummyPassword.UseSystemPasswordChar = true;
            // 
            // m_tbSymbolFile
            // 
            resources.ApplyResources(this.m_tbSymbolFile, "tbSymbolFile");
            this.m_tbSymbolFile.Name = "tbSymbolFile";
            // 
            // m_tbUserName
            // 
            resources.ApplyResources(this.m_tbUserName, "tbUserName");
            this.m_tbUserName.Name = "tbUserName";
            // 
            // TwinCATConnControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlStatus);
            this.Controls.Add(this.groupBox2);
            this.Name = "TwinCATConnControl";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_spTimeout)).EndInit();
            this.m_pnlFile.ResumeLayout(false);
            this.m_pnlFile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_pnlStatus;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox m_tbSymbolFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_ckUseSymbolFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btTest;
        private System.Windows.Forms.Button m_btBrowse;
        private System.Windows.Forms.NumericUpDown m_spTimeout;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox m_cbPort;
        private System.Windows.Forms.ComboBox m_cbAddress;
        private System.Windows.Forms.Button m_btRoutes;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_dummyPassword;
        private System.Windows.Forms.TextBox m_tbUserName;
        private System.Windows.Forms.Panel m_pnlFile;
    }
}
