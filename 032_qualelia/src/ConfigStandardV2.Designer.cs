using System.Windows.Forms;
using qualelia.View.Utility;

partial class ConfigStandardV2 {
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null!;
	CheckBox ckUseGateway = null!;
	PasswordEdit gatewayPassword = null!;

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigStandardV2));
		this.ckUseGateway = new System.Windows.Forms.CheckBox();
		this.pnlGateway = new System.Windows.Forms.Panel();
		this.label4 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.spGatewayPort = new System.Windows.Forms.NumericUpDown();
		this.tbGatewayAddress = new System.Windows.Forms.TextBox();
		this.tbGatewayPassDummy = new System.Windows.Forms.TextBox();
		this.cbGatewayMode = new System.Windows.Forms.ComboBox();
		this.label5 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.spPort = new System.Windows.Forms.NumericUpDown();
		this.tbAddress = new System.Windows.Forms.TextBox();
		this.cbDriverType = new System.Windows.Forms.ComboBox();
		this.ckMotorola = new System.Windows.Forms.CheckBox();
		this.label8 = new System.Windows.Forms.Label();
		this.tbTargetId = new System.Windows.Forms.TextBox();
		this.btCreateAdb = new System.Windows.Forms.Button();
		this.btTest = new System.Windows.Forms.Button();
		this.label9 = new System.Windows.Forms.Label();
		this.tbProject = new System.Windows.Forms.TextBox();
		this.btBrowse = new System.Windows.Forms.Button();
		this.btCopyToCustom = new System.Windows.Forms.Button();
		this.pnlGateway.SuspendLayout();
		((System.ComponentModel.ISupportInitialize) (this.spGatewayPort)).BeginInit();
		((System.ComponentModel.ISupportInitialize) (this.spPort)).BeginInit();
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
		this.pnlGateway.Controls.Add(this.label2);
		this.pnlGateway.Controls.Add(this.label3);
		this.pnlGateway.Controls.Add(this.label1);
		this.pnlGateway.Controls.Add(this.spGatewayPort);
		this.pnlGateway.Controls.Add(this.tbGatewayAddress);
		this.pnlGateway.Controls.Add(this.tbGatewayPassDummy);
		this.pnlGateway.Controls.Add(this.cbGatewayMode);
		resources.ApplyResources(this.pnlGateway, "pnlGateway");
		this.pnlGateway.Name = "pnlGateway";
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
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
		// tbGatewayPassDummy
		// 
		resources.ApplyResources(this.tbGatewayPassDummy, "tbGatewayPassDummy");
		this.tbGatewayPassDummy.Name = "tbGatewayPassDummy";
		this.tbGatewayPassDummy.UseSystemPasswordChar = true;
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
		// label5
		// 
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		// 
		// label6
		// 
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		// 
		// label7
		// 
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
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
		// tbAddress
		// 
		resources.ApplyResources(this.tbAddress, "tbAddress");
		this.tbAddress.Name = "tbAddress";
		// 
		// cbDriverType
		// 
		this.cbDriverType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbDriverType.FormattingEnabled = true;
		this.cbDriverType.Items.AddRange(new object[] {
            resources.GetString("cbDriverType.Items"),
            resources.GetString("cbDriverType.Items1"),
            resources.GetString("cbDriverType.Items2")});
		resources.ApplyResources(this.cbDriverType, "cbDriverType");
		this.cbDriverType.Name = "cbDriverType";
		this.cbDriverType.SelectedIndexChanged += new System.EventHandler(this.cbDriverType_SelectedIndexChanged);
		// 
		// ckMotorola
		// 
		resources.ApplyResources(this.ckMotorola, "ckMotorola");
		this.ckMotorola.Name = "ckMotorola";
		this.ckMotorola.UseVisualStyleBackColor = true;
		// 
		// label8
		// 
		resources.ApplyResources(this.label8, "label8");
		this.label8.Name = "label8";
		// 
		// tbTargetId
		// 
		resources.ApplyResources(this.tbTargetId, "tbTargetId");
		this.tbTargetId.Name = "tbTargetId";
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
		// label9
		// 
		resources.ApplyResources(this.label9, "label9");
		this.label9.Name = "label9";
		// 
		// tbProject
		// 
		resources.ApplyResources(this.tbProject, "tbProject");
		this.tbProject.Name = "tbProject";
		// 
		// btBrowse
		// 
		resources.ApplyResources(this.btBrowse, "btBrowse");
		this.btBrowse.Name = "btBrowse";
		this.btBrowse.UseVisualStyleBackColor = true;
		this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
		// 
		// btCopyToCustom
		// 
		resources.ApplyResources(this.btCopyToCustom, "btCopyToCustom");
		this.btCopyToCustom.Name = "btCopyToCustom";
		this.btCopyToCustom.UseVisualStyleBackColor = true;
		this.btCopyToCustom.Click += new System.EventHandler(this.btCopyToCustom_Click);
		// 
		// ConfigStandardV2
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btCopyToCustom);
		this.Controls.Add(this.btBrowse);
		this.Controls.Add(this.label9);
		this.Controls.Add(this.tbProject);
		this.Controls.Add(this.btTest);
		this.Controls.Add(this.btCreateAdb);
		this.Controls.Add(this.label8);
		this.Controls.Add(this.tbTargetId);
		this.Controls.Add(this.ckMotorola);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.pnlGateway);
		this.Controls.Add(this.label6);
		this.Controls.Add(this.ckUseGateway);
		this.Controls.Add(this.label7);
		this.Controls.Add(this.cbDriverType);
		this.Controls.Add(this.spPort);
		this.Controls.Add(this.tbAddress);
		this.Name = "ConfigStandardV2";
		this.pnlGateway.ResumeLayout(false);
		this.pnlGateway.PerformLayout();
		((System.ComponentModel.ISupportInitialize) (this.spGatewayPort)).EndInit();
		((System.ComponentModel.ISupportInitialize) (this.spPort)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	Panel pnlGateway = null!;
	Label label4 = null!;
	Label label2 = null!;
	Label label3 = null!;
	Label label1 = null!;
	NumericUpDown spGatewayPort = null!;
	TextBox tbGatewayAddress = null!;
	TextBox tbGatewayPassDummy = null!;
	ComboBox cbGatewayMode = null!;
	Label label5 = null!;
	Label label6 = null!;
	Label label7 = null!;
	NumericUpDown spPort = null!;
	TextBox tbAddress = null!;
	ComboBox cbDriverType = null!;
	CheckBox ckMotorola = null!;
	Label label8 = null!;
	TextBox tbTargetId = null!;
	Button btCreateAdb = null!;
	Button btTest = null!;
	Label label9 = null!;
	TextBox tbProject = null!;
	Button btBrowse = null!;
	Button btCopyToCustom = null!;
	#endregion
}
