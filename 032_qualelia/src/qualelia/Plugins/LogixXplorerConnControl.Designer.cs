namespace qualelia.Plugins
{
    partial class LogixXplorerConnControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogixXplorerConnControl));
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbPath = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbConnMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.btCreateAdb = new System.Windows.Forms.Button();
            this.spSlot = new System.Windows.Forms.NumericUpDown();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.lbSlot = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btTest = new System.Windows.Forms.Button();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSlot)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbPath);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.cbConnMode);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.spTimeout);
            this.groupBox2.Controls.Add(this.btCreateAdb);
            this.groupBox2.Controls.Add(this.spSlot);
            this.groupBox2.Controls.Add(this.tbIPAddress);
            this.groupBox2.Controls.Add(this.lbSlot);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btTest);
            this.groupBox2.Controls.Add(this.tbPath);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lbPath
            // 
            resources.ApplyResources(this.lbPath, "lbPath");
            this.lbPath.Name = "lbPath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbConnMode
            // 
            resources.ApplyResources(this.cbConnMode, "cbConnMode");
            this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnMode.FormattingEnabled = true;
            this.cbConnMode.Items.AddRange(new object[] {
            resources.GetString("cbConnMode.Items"),
            resources.GetString("cbConnMode.Items1")});
            this.cbConnMode.Name = "cbConnMode";
            this.cbConnMode.SelectedIndexChanged += new System.EventHandler(this.cbConnMode_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Name = "spTimeout";
            // 
            // btCreateAdb
            // 
            resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
            this.btCreateAdb.Name = "btCreateAdb";
            this.btCreateAdb.UseVisualStyleBackColor = true;
            this.btCreateAdb.Click += new System.EventHandler(this.btIoMap_Click);
            // 
            // spSlot
            // 
            resources.ApplyResources(this.spSlot, "spSlot");
            this.spSlot.Name = "spSlot";
            // 
            // tbIPAddress
            // 
            resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
            this.tbIPAddress.Name = "tbIPAddress";
            // 
            // lbSlot
            // 
            resources.ApplyResources(this.lbSlot, "lbSlot");
            this.lbSlot.Name = "lbSlot";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btConfigureAdb_Click);
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            this.tbPath.GotFocus += new System.EventHandler(this.tbPath_GotFocus);
            this.tbPath.LostFocus += new System.EventHandler(this.tbPath_LostFocus);
            // 
            // LogixXplorerConnControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.groupBox2);
            this.Name = "LogixXplorerConnControl";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSlot)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbSlot;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.NumericUpDown spSlot;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.Windows.Forms.Button btCreateAdb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown spTimeout;
        private System.Windows.Forms.Label lbPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbConnMode;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
