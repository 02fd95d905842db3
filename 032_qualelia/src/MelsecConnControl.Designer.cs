partial class MelsecConnControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelsecConnControl));
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.gbConnParams = new System.Windows.Forms.GroupBox();
        this.label10 = new System.Windows.Forms.Label();
        this.cbPlcType = new System.Windows.Forms.ComboBox();
        this.label9 = new System.Windows.Forms.Label();
        this.cbMsgMode = new System.Windows.Forms.ComboBox();
        this.numModStatNo = new HexNumericUpDown();
        this.lbModStartNo = new System.Windows.Forms.Label();
        this.numModIONo = new HexNumericUpDown();
        this.lbModIONo = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.numPCNo = new HexNumericUpDown();
        this.lbNetworkNo = new System.Windows.Forms.Label();
        this.numNetworkNo = new HexNumericUpDown();
        this.label4 = new System.Windows.Forms.Label();
        this.cbProtocol = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.numTimeout = new System.Windows.Forms.NumericUpDown();
        this.numPort = new System.Windows.Forms.NumericUpDown();
        this.tbIPAddress = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.btTest = new System.Windows.Forms.Button();
        this.gbConnParams.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numModStatNo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numModIONo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numPCNo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numNetworkNo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
        this.SuspendLayout();            // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";            // 
        // gbConnParams
        // 
        this.gbConnParams.Controls.Add(this.label10);
        this.gbConnParams.Controls.Add(this.cbPlcType);
        this.gbConnParams.Controls.Add(this.label9);
        this.gbConnParams.Controls.Add(this.cbMsgMode);
        this.gbConnParams.Controls.Add(this.numModStatNo);
        this.gbConnParams.Controls.Add(this.lbModStartNo);
        this.gbConnParams.Controls.Add(this.numModIONo);
        this.gbConnParams.Controls.Add(this.lbModIONo);
        this.gbConnParams.Controls.Add(this.label6);
        this.gbConnParams.Controls.Add(this.numPCNo);
        this.gbConnParams.Controls.Add(this.lbNetworkNo);
        this.gbConnParams.Controls.Add(this.numNetworkNo);
        this.gbConnParams.Controls.Add(this.label4);
        this.gbConnParams.Controls.Add(this.cbProtocol);
        this.gbConnParams.Controls.Add(this.label3);
        this.gbConnParams.Controls.Add(this.numTimeout);
        this.gbConnParams.Controls.Add(this.numPort);
        this.gbConnParams.Controls.Add(this.tbIPAddress);
        this.gbConnParams.Controls.Add(this.label2);
        this.gbConnParams.Controls.Add(this.label1);
        this.gbConnParams.Controls.Add(this.btTest);
        resources.ApplyResources(this.gbConnParams, "gbConnParams");
        this.gbConnParams.Name = "gbConnParams";
        this.gbConnParams.TabStop = false;            // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";            // 
        // cbPlcType
        // 
        this.cbPlcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbPlcType.FormattingEnabled = true;
        resources.ApplyResources(this.cbPlcType, "cbPlcType");
        this.cbPlcType.Name = "cbPlcType";
        this.cbPlcType.SelectedIndexChanged += new System.EventHandler(this.cbPlcType_SelectedIndexChanged);            // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";            // 
        // cbMsgMode
        // 
        this.cbMsgMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbMsgMode.FormattingEnabled = true;
        resources.ApplyResources(this.cbMsgMode, "cbMsgMode");
        this.cbMsgMode.Name = "cbMsgMode";            // 
        // numModStatNo
        // 
        this.numModStatNo.Hexadecimal = true;
        this.numModStatNo.HexLength = 2;
        resources.ApplyResources(this.numModStatNo, "numModStatNo");
        this.numModStatNo.Maximum = new decimal(new int[] {
        255,
        0,
        0,
        0});
        this.numModStatNo.Name = "numModStatNo";            // 
        // lbModStartNo
        // 
        resources.ApplyResources(this.lbModStartNo, "lbModStartNo");
        this.lbModStartNo.Name = "lbModStartNo";            // 
        // numModIONo
        // 
        this.numModIONo.Hexadecimal = true;
        resources.ApplyResources(this.numModIONo, "numModIONo");
        this.numModIONo.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
        this.numModIONo.Name = "numModIONo";            // 
        // lbModIONo
        // 
        resources.ApplyResources(this.lbModIONo, "lbModIONo");
        this.lbModIONo.Name = "lbModIONo";            // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";            // 
        // numPCNo
        // 
        this.numPCNo.Hexadecimal = true;
        this.numPCNo.HexLength = 2;
        resources.ApplyResources(this.numPCNo, "numPCNo");
        this.numPCNo.Maximum = new decimal(new int[] {
        255,
        0,
        0,
        0});
        this.numPCNo.Name = "numPCNo";            // 
        // lbNetworkNo
        // 
        resources.ApplyResources(this.lbNetworkNo, "lbNetworkNo");
        this.lbNetworkNo.Name = "lbNetworkNo";            // 
        // numNetworkNo
        // 
        this.numNetworkNo.Hexadecimal = true;
        this.numNetworkNo.HexLength = 2;
        resources.ApplyResources(this.numNetworkNo, "numNetworkNo");
        this.numNetworkNo.Maximum = new decimal(new int[] {
        255,
        0,
        0,
        0});
        this.numNetworkNo.Name = "numNetworkNo";            // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";            // 
        // cbProtocol
        // 
        this.cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbProtocol.FormattingEnabled = true;
        resources.ApplyResources(this.cbProtocol, "cbProtocol");
        this.cbProtocol.Name = "cbProtocol";            // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";            // 
        // numTimeout
        // 
        resources.ApplyResources(this.numTimeout, "numTimeout");
        this.numTimeout.Name = "numTimeout";            // 
        // numPort
        // 
        resources.ApplyResources(this.numPort, "numPort");
        this.numPort.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
        this.numPort.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.numPort.Name = "numPort";
        this.numPort.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});            // 
        // tbIPAddress
        // 
        resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
        this.tbIPAddress.Name = "tbIPAddress";            // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";            // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";            // 
        // btTest
        // 
        resources.ApplyResources(this.btTest, "btTest");
        this.btTest.Name = "btTest";
        this.btTest.UseVisualStyleBackColor = true;
        this.btTest.Click += new System.EventHandler(this.btTest_Click);            // 
        // MelsecConnControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlStatus);
        this.Controls.Add(this.gbConnParams);
        this.Name = "MelsecConnControl";
        this.gbConnParams.ResumeLayout(false);
        this.gbConnParams.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numModStatNo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numModIONo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numPCNo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numNetworkNo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
        this.ResumeLayout(false);        }

    #endregion

    private System.Windows.Forms.Panel pnlStatus;
    private System.Windows.Forms.GroupBox gbConnParams;
    private HexNumericUpDown numNetworkNo;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox cbProtocol;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown numTimeout;
    private System.Windows.Forms.NumericUpDown numPort;
    private System.Windows.Forms.TextBox tbIPAddress;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button btTest;
    private HexNumericUpDown numModStatNo;
    private System.Windows.Forms.Label lbModStartNo;
    private HexNumericUpDown numModIONo;
    private System.Windows.Forms.Label lbModIONo;
    private System.Windows.Forms.Label label6;
    private HexNumericUpDown numPCNo;
    private System.Windows.Forms.Label lbNetworkNo;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.ComboBox cbMsgMode;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.ComboBox cbPlcType;
}
