using System.Windows.Forms;

partial class ConfigStandardV3 {
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null!;
	CheckBox ckUseGateway = null!;

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigStandardV3));
		this.ckUseGateway = new System.Windows.Forms.CheckBox();
		this.pnlGateway = new System.Windows.Forms.Panel();
		this.label4 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.spGatewayPort = new System.Windows.Forms.NumericUpDown();
		this.tbGatewayAddress = new System.Windows.Forms.TextBox();
		this.cbGatewayMode = new System.Windows.Forms.ComboBox();
		this.lbPort = new System.Windows.Forms.Label();
		this.spPort = new System.Windows.Forms.NumericUpDown();
		this.btCreateAdb = new System.Windows.Forms.Button();
		this.btTest = new System.Windows.Forms.Button();
		this.btScan = new System.Windows.Forms.Button();
		this.lbAddress = new System.Windows.Forms.Label();
		this.tbAddress = new System.Windows.Forms.TextBox();
		this.label7 = new System.Windows.Forms.Label();
		this.cbDriverType = new System.Windows.Forms.ComboBox();
		this.btCopyToCustom = new System.Windows.Forms.Button();
		this.pnlGateway.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spGatewayPort)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.spPort)).BeginInit();
		this.SuspendLayout();
		// 
		// ckUseGateway
		// 
		resources.ApplyResources(this.ckUseGateway, "ckUseGateway");
		this.ckUseGateway.Name = "ckUseGateway";
		this.ckUseGateway.UseVisualStyleBackColor = true;
		this.ckUseGateway.CheckedChanged += new System.EventHandler(this.ckUseGateway_CheckedChanged);
		// 
		// pnlGateway
		// 
		this.pnlGateway.Controls.Add(this.label4);
		this.pnlGateway.Controls.Add(this.label3);
		this.pnlGateway.Controls.Add(this.label1);
		this.pnlGateway.Controls.Add(this.spGatewayPort);
		this.pnlGateway.Controls.Add(this.tbGatewayAddress);
		this.pnlGateway.Controls.Add(this.cbGatewayMode);
		resources.ApplyResources(this.pnlGateway, "pnlGateway");
		this.pnlGateway.Name = "pnlGateway";
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// spGatewayPort
		// 
		resources.ApplyResources(this.spGatewayPort, "spGatewayPort");
		this.spGatewayPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
		this.spGatewayPort.Name = "spGatewayPort";
		this.spGatewayPort.Value = new decimal(new int[] {
            1200,
            0,
            0,
            0});
		// 
		// tbGatewayAddress
		// 
		resources.ApplyResources(this.tbGatewayAddress, "tbGatewayAddress");
		this.tbGatewayAddress.Name = "tbGatewayAddress";
		// 
		// cbGatewayMode
		// 
		this.cbGatewayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbGatewayMode.FormattingEnabled = true;
		this.cbGatewayMode.Items.AddRange(new object[] {
            resources.GetString("cbGatewayMode.Items"),
            resources.GetString("cbGatewayMode.Items1")});
		resources.ApplyResources(this.cbGatewayMode, "cbGatewayMode");
		this.cbGatewayMode.Name = "cbGatewayMode";
		this.cbGatewayMode.SelectedIndexChanged += new System.EventHandler(this.cbGatewayMode_SelectedIndexChanged);
		// 
		// lbPort
		// 
		resources.ApplyResources(this.lbPort, "lbPort");
		this.lbPort.Name = "lbPort";
		// 
		// spPort
		// 
		resources.ApplyResources(this.spPort, "spPort");
		this.spPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
		this.spPort.Name = "spPort";
		this.spPort.Value = new decimal(new int[] {
            1200,
            0,
            0,
            0});
		// 
		// btCreateAdb
		// 
		resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
		this.btCreateAdb.Name = "btCreateAdb";
		this.btCreateAdb.UseVisualStyleBackColor = true;
		this.btCreateAdb.Click += new System.EventHandler(this.btDiag_Click);
		// 
		// btTest
		// 
		resources.ApplyResources(this.btTest, "btTest");
		this.btTest.Name = "btTest";
		this.btTest.UseVisualStyleBackColor = true;
		this.btTest.Click += new System.EventHandler(this.btDiag_Click);
		// 
		// btScan
		// 
		resources.ApplyResources(this.btScan, "btScan");
		this.btScan.Name = "btScan";
		this.btScan.UseVisualStyleBackColor = true;
		this.btScan.Click += new System.EventHandler(this.btDiag_Click);
		// 
		// lbAddress
		// 
		resources.ApplyResources(this.lbAddress, "lbAddress");
		this.lbAddress.Name = "lbAddress";
		// 
		// tbAddress
		// 
		resources.ApplyResources(this.tbAddress, "tbAddress");
		this.tbAddress.Name = "tbAddress";
		// 
		// label7
		// 
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		// 
		// cbDriverType
		// 
		this.cbDriverType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbDriverType.FormattingEnabled = true;
		this.cbDriverType.Items.AddRange(new object[] {
            resources.GetString("cbDriverType.Items"),
            resources.GetString("cbDriverType.Items1")});
		resources.ApplyResources(this.cbDriverType, "cbDriverType");
		this.cbDriverType.Name = "cbDriverType";
		this.cbDriverType.SelectedIndexChanged += new System.EventHandler(this.cbDriverType_SelectedIndexChanged);
		// 
		// btCopyToCustom
		// 
		resources.ApplyResources(this.btCopyToCustom, "btCopyToCustom");
		this.btCopyToCustom.Name = "btCopyToCustom";
		this.btCopyToCustom.UseVisualStyleBackColor = true;
		this.btCopyToCustom.Click += new System.EventHandler(this.btCopyToCustom_Click);
		// 
		// ConfigStandardV3
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btCopyToCustom);
		this.Controls.Add(this.label7);
		this.Controls.Add(this.cbDriverType);
		this.Controls.Add(this.lbAddress);
		this.Controls.Add(this.tbAddress);
		this.Controls.Add(this.btScan);
		this.Controls.Add(this.btTest);
		this.Controls.Add(this.btCreateAdb);
		this.Controls.Add(this.lbPort);
		this.Controls.Add(this.pnlGateway);
		this.Controls.Add(this.ckUseGateway);
		this.Controls.Add(this.spPort);
		this.MinimumSize = new System.Drawing.Size(605, 0);
		this.Name = "ConfigStandardV3";
		this.pnlGateway.ResumeLayout(false);
		this.pnlGateway.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spGatewayPort)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.spPort)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	Panel pnlGateway = null!;
	Label label4 = null!;
	Label label3 = null!;
	Label label1 = null!;
	NumericUpDown spGatewayPort = null!;
	TextBox tbGatewayAddress = null!;
	ComboBox cbGatewayMode = null!;
	Label lbPort = null!;
	NumericUpDown spPort = null!;
	Button btCreateAdb = null!;
	Button btTest = null!;
	Button btScan = null!;
	Label lbAddress = null!;
	TextBox tbAddress = null!;
	Label label7 = null!;
	ComboBox cbDriverType = null!;
	Button btCopyToCustom = null!;
	#endregion
}
