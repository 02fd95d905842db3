using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;

internal class ConfigElauV2 : System.Windows.Forms.UserControl, iomym {
    private CCodesysConfig m_config;
    private CodesysConfigPanel m_owner;
    private PasswordEdit m_gatewayPassword;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.CheckBox ckUseGateway;
    private System.Windows.Forms.Panel pnlGateway;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown spGatewayPort;
    private System.Windows.Forms.TextBox tbGatewayAddress;
    private System.Windows.Forms.TextBox tbGatewayPassDummy;
    private System.Windows.Forms.ComboBox cbGatewayMode;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown spPort;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.Button btCreateAdb;
    private System.Windows.Forms.Button btTest;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox tbProject;
    private System.Windows.Forms.Button btBrowse;
    private System.Windows.Forms.Button btCopyToCustom;

    public ConfigElauV2(CodesysConfigPanel owner)
    {
        InitializeComponent();
        m_owner = owner;
        CueProvider.SetCue(this.tbProject, iomf.ioma("CodesysProjectFileCue"));
        OnUseGatewayCheckedChanged(this, EventArgs.Empty);
        m_gatewayPassword = PasswordEdit.ReplaceControl(this.tbGatewayPassDummy);
    }

    public event EventHandler iomae;

    private void OnUseGatewayCheckedChanged(object sender, EventArgs e)
    {
        this.pnlGateway.Enabled = this.ckUseGateway.Checked;
        int height = this.ckUseGateway.Checked ? this.pnlGateway.Bottom : this.ckUseGateway.Bottom + 3;
        if (height != this.Height)
        {
            this.Height = height;
            if (iomae != null)
                iomae(this, EventArgs.Empty);
        }
    }

    private void OnGatewayModeSelectedIndexChanged(object sender, EventArgs e)
    {
        bool enabled = this.cbGatewayMode.SelectedIndex == 0;
        this.tbGatewayAddress.Enabled = enabled;
        this.spGatewayPort.Enabled = enabled;
    }

    public void ioqq(CCodesysConfig config)
    {
        m_config = config;
        this.ckUseGateway.Checked = config.UseGateway;
        this.cbGatewayMode.SelectedIndex = config.GatewayMode;
        this.tbGatewayAddress.Text = config.GatewayAddress;
        NumericUpDownHelper.SetIntValue(this.spGatewayPort, config.GatewayPort);
        m_gatewayPassword.Password = "******";
        this.tbAddress.Text = config.Address;
        NumericUpDownHelper.SetIntValue(this.spPort, config.Port);
        this.tbProject.Text = config.ProjectPath;
    }

    public void ioqr()
    {
        m_config.UseGateway = this.ckUseGateway.Checked;
        m_config.GatewayMode = this.cbGatewayMode.SelectedIndex;
        m_config.GatewayAddress = this.tbGatewayAddress.Text;
        m_config.GatewayPort = NumericUpDownHelper.GetIntValue(this.spGatewayPort);
        m_config.GatewayPassword = m_gatewayPassword.Password;
        m_config.DriverType = CodesysDriverType.Elau;
        m_config.MotorolaByteOrder = false;
        m_config.Address = this.tbAddress.Text;
        m_config.Port = NumericUpDownHelper.GetIntValue(this.spPort);
        m_config.ProjectPath = this.tbProject.Text;
    }

    public void ioqs(bool readOnly)
    {
        this.ckUseGateway.Enabled = !readOnly;
        this.cbGatewayMode.Enabled = !readOnly;
        this.tbGatewayAddress.ReadOnly = readOnly;
        iomjm.ioma(this.spGatewayPort, readOnly, 1);
        m_gatewayPassword.ReadOnly = readOnly;
        this.tbAddress.ReadOnly = readOnly;
        iomjm.ioma(this.spPort, readOnly, 1);
        this.tbProject.ReadOnly = readOnly;
        this.btBrowse.Enabled = !readOnly;
        this.btCopyToCustom.Enabled = !readOnly;
        this.btCreateAdb.Enabled = !readOnly;
        this.btTest.Enabled = !readOnly;
    }

    public void ioqt(string[] names)
    {
    }

    public void ioqu()
    {
        this.btTest.Enabled = true;
        this.btCreateAdb.Enabled = true;
    }

    private void CreateCmdButtonOnClick(object sender, EventArgs e)
    {
        ioqr();
        this.btTest.Enabled = false;
        this.btCreateAdb.Enabled = false;
        m_owner.iora(sender == this.btTest ? DiagCommandType.CodesysTestConnection : DiagCommandType.CodesysCreateAdb, null);
    }

    private void OnBrowseClicked(object sender, EventArgs e)
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.CheckFileExists = true;
        if (!string.IsNullOrEmpty(this.tbProject.Text))
            dlg.FileName = this.tbProject.Text;
        dlg.Filter = iomf.ioma("CodesysProjectFileFilter");
        if (dlg.ShowDialog(iomjp.ape) == DialogResult.OK)
            this.tbProject.Text = dlg.FileName;
        dlg.Dispose();
    }

    private void OnButtonCopyPath_Click(object sender, EventArgs e)
    {
        m_owner.iomc();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigElauV2));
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
        this.spPort = new System.Windows.Forms.NumericUpDown();
        this.tbAddress = new System.Windows.Forms.TextBox();
        this.btCreateAdb = new System.Windows.Forms.Button();
        this.btTest = new System.Windows.Forms.Button();
        this.label9 = new System.Windows.Forms.Label();
        this.tbProject = new System.Windows.Forms.TextBox();
        this.btBrowse = new System.Windows.Forms.Button();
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
        this.ckUseGateway.CheckedChanged += new System.EventHandler(this.OnUseGatewayCheckedChanged);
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
        this.cbGatewayMode.SelectedIndexChanged += new System.EventHandler(this.OnGatewayModeSelectedIndexChanged);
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
        // btCreateAdb
        // 
        resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
        this.btCreateAdb.Name = "btCreateAdb";
        this.btCreateAdb.UseVisualStyleBackColor = true;
        this.btCreateAdb.Click += new System.EventHandler(this.CreateCmdButtonOnClick);
        // 
        // btTest
        // 
        resources.ApplyResources(this.btTest, "btTest");
        this.btTest.Name = "btTest";
        this.btTest.UseVisualStyleBackColor = true;
        this.btTest.Click += new System.EventHandler(this.CreateCmdButtonOnClick);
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
        this.btBrowse.Click += new System.EventHandler(this.OnBrowseClicked);
        // 
        // btCopyToCustom
        // 
        resources.ApplyResources(this.btCopyToCustom, "btCopyToCustom");
        this.btCopyToCustom.Name = "btCopyToCustom";
        this.btCopyToCustom.UseVisualStyleBackColor = true;
        this.btCopyToCustom.Click += new System.EventHandler(this.OnButtonCopyPath_Click);
        // 
        // ConfigElauV2
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btCopyToCustom);
        this.Controls.Add(this.btBrowse);
        this.Controls.Add(this.label9);
        this.Controls.Add(this.tbProject);
        this.Controls.Add(this.btTest);
        this.Controls.Add(this.btCreateAdb);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.pnlGateway);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.ckUseGateway);
        this.Controls.Add(this.spPort);
        this.Controls.Add(this.tbAddress);
        this.Name = "ConfigElauV2";
        this.pnlGateway.ResumeLayout(false);
        this.pnlGateway.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spGatewayPort)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spPort)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
