namespace qualelia.Client.IoManager.Configuration.Gui
{
  partial class DpmsInspectorDeviceControl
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

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DpmsInspectorDeviceControl));
      this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
      this.deviceTab = new cytaRio.Shared.Gui.Controls.TabPageEx();
      this.btAddLicense = new System.Windows.Forms.Button();
      this.btResetBus1 = new System.Windows.Forms.Button();
      this.btResetBus0 = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.tbMode = new System.Windows.Forms.TextBox();
      this.lbLicenses = new System.Windows.Forms.Label();
      this.tbLic = new System.Windows.Forms.TextBox();
      this.label41 = new System.Windows.Forms.Label();
      this.tbAltName = new System.Windows.Forms.TextBox();
      this.label40 = new System.Windows.Forms.Label();
      this.tbName = new System.Windows.Forms.TextBox();
      this.tbConfDigitalOut = new System.Windows.Forms.TextBox();
      this.tbConfAnalogOut = new System.Windows.Forms.TextBox();
      this.label47 = new System.Windows.Forms.Label();
      this.tbMaxDigitalOut = new System.Windows.Forms.TextBox();
      this.label46 = new System.Windows.Forms.Label();
      this.tbMaxAnalogOut = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.tbConfDigitalIn = new System.Windows.Forms.TextBox();
      this.tbConfAnalogIn = new System.Windows.Forms.TextBox();
      this.tbConfSlaves = new System.Windows.Forms.TextBox();
      this.btFactory = new System.Windows.Forms.Button();
      this.btFirmware = new System.Windows.Forms.Button();
      this.btConnect = new System.Windows.Forms.Button();
      this.label45 = new System.Windows.Forms.Label();
      this.tbMaxDigitalIn = new System.Windows.Forms.TextBox();
      this.label44 = new System.Windows.Forms.Label();
      this.tbMaxAnalogIn = new System.Windows.Forms.TextBox();
      this.label43 = new System.Windows.Forms.Label();
      this.tbMaxActSlaves = new System.Windows.Forms.TextBox();
      this.tbStatus = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.tbDiagVer = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.tbFwVer = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.tbHwVer = new System.Windows.Forms.TextBox();
      this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
      this.tabControl1.SuspendLayout();
      this.deviceTab.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.MediaPlayerDockSides = false;
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.OfficeDockSides = false;
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.ShowArrows = false;
      this.tabControl1.ShowClose = false;
      this.tabControl1.ShowDropSelect = false;
      this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.deviceTab,
            this.tabHex});
      this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
      this.tabControl1.TextTips = true;
      // 
      // deviceTab
      // 
      this.deviceTab.Controls.Add(this.btAddLicense);
      this.deviceTab.Controls.Add(this.btResetBus1);
      this.deviceTab.Controls.Add(this.btResetBus0);
      this.deviceTab.Controls.Add(this.label4);
      this.deviceTab.Controls.Add(this.tbMode);
      this.deviceTab.Controls.Add(this.lbLicenses);
      this.deviceTab.Controls.Add(this.tbLic);
      this.deviceTab.Controls.Add(this.label41);
      this.deviceTab.Controls.Add(this.tbAltName);
      this.deviceTab.Controls.Add(this.label40);
      this.deviceTab.Controls.Add(this.tbName);
      this.deviceTab.Controls.Add(this.tbConfDigitalOut);
      this.deviceTab.Controls.Add(this.tbConfAnalogOut);
      this.deviceTab.Controls.Add(this.label47);
      this.deviceTab.Controls.Add(this.tbMaxDigitalOut);
      this.deviceTab.Controls.Add(this.label46);
      this.deviceTab.Controls.Add(this.tbMaxAnalogOut);
      this.deviceTab.Controls.Add(this.label13);
      this.deviceTab.Controls.Add(this.label12);
      this.deviceTab.Controls.Add(this.tbConfDigitalIn);
      this.deviceTab.Controls.Add(this.tbConfAnalogIn);
      this.deviceTab.Controls.Add(this.tbConfSlaves);
      this.deviceTab.Controls.Add(this.btFactory);
      this.deviceTab.Controls.Add(this.btFirmware);
      this.deviceTab.Controls.Add(this.btConnect);
      this.deviceTab.Controls.Add(this.label45);
      this.deviceTab.Controls.Add(this.tbMaxDigitalIn);
      this.deviceTab.Controls.Add(this.label44);
      this.deviceTab.Controls.Add(this.tbMaxAnalogIn);
      this.deviceTab.Controls.Add(this.label43);
      this.deviceTab.Controls.Add(this.tbMaxActSlaves);
      this.deviceTab.Controls.Add(this.tbStatus);
      this.deviceTab.Controls.Add(this.label5);
      this.deviceTab.Controls.Add(this.label3);
      this.deviceTab.Controls.Add(this.tbDiagVer);
      this.deviceTab.Controls.Add(this.label2);
      this.deviceTab.Controls.Add(this.tbFwVer);
      this.deviceTab.Controls.Add(this.label1);
      this.deviceTab.Controls.Add(this.tbHwVer);
      this.deviceTab.ImageIndex = 0;
      this.deviceTab.InactiveBackColor = System.Drawing.Color.Empty;
      this.deviceTab.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.deviceTab.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.deviceTab, "deviceTab");
      this.deviceTab.Name = "deviceTab";
      this.deviceTab.OverlayIndex = 0;
      this.deviceTab.SelectBackColor = System.Drawing.Color.Empty;
      this.deviceTab.SelectTextBackColor = System.Drawing.Color.Empty;
      this.deviceTab.SelectTextColor = System.Drawing.Color.Empty;
      // 
      // btAddLicense
      // 
      resources.ApplyResources(this.btAddLicense, "btAddLicense");
      this.btAddLicense.Name = "btAddLicense";
      this.btAddLicense.UseVisualStyleBackColor = true;
      this.btAddLicense.Click += new System.EventHandler(this.btAddLicense_Click);
      // 
      // btResetBus1
      // 
      resources.ApplyResources(this.btResetBus1, "btResetBus1");
      this.btResetBus1.Name = "btResetBus1";
      this.btResetBus1.UseVisualStyleBackColor = true;
      this.btResetBus1.Click += new System.EventHandler(this.btResetBus_Click);
      // 
      // btResetBus0
      // 
      resources.ApplyResources(this.btResetBus0, "btResetBus0");
      this.btResetBus0.Name = "btResetBus0";
      this.btResetBus0.UseVisualStyleBackColor = true;
      this.btResetBus0.Click += new System.EventHandler(this.btResetBus_Click);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // tbMode
      // 
      resources.ApplyResources(this.tbMode, "tbMode");
      this.tbMode.Name = "tbMode";
      this.tbMode.ReadOnly = true;
      // 
      // lbLicenses
      // 
      resources.ApplyResources(this.lbLicenses, "lbLicenses");
      this.lbLicenses.Name = "lbLicenses";
      // 
      // tbLic
      // 
      resources.ApplyResources(this.tbLic, "tbLic");
      this.tbLic.Name = "tbLic";
      this.tbLic.ReadOnly = true;
      // 
      // label41
      // 
      resources.ApplyResources(this.label41, "label41");
      this.label41.Name = "label41";
      // 
      // tbAltName
      // 
      resources.ApplyResources(this.tbAltName, "tbAltName");
      this.tbAltName.Name = "tbAltName";
      this.tbAltName.ReadOnly = true;
      // 
      // label40
      // 
      resources.ApplyResources(this.label40, "label40");
      this.label40.Name = "label40";
      // 
      // tbName
      // 
      resources.ApplyResources(this.tbName, "tbName");
      this.tbName.Name = "tbName";
      this.tbName.ReadOnly = true;
      // 
      // tbConfDigitalOut
      // 
      resources.ApplyResources(this.tbConfDigitalOut, "tbConfDigitalOut");
      this.tbConfDigitalOut.Name = "tbConfDigitalOut";
      this.tbConfDigitalOut.ReadOnly = true;
      // 
      // tbConfAnalogOut
      // 
      resources.ApplyResources(this.tbConfAnalogOut, "tbConfAnalogOut");
      this.tbConfAnalogOut.Name = "tbConfAnalogOut";
      this.tbConfAnalogOut.ReadOnly = true;
      // 
      // label47
      // 
      resources.ApplyResources(this.label47, "label47");
      this.label47.Name = "label47";
      // 
      // tbMaxDigitalOut
      // 
      resources.ApplyResources(this.tbMaxDigitalOut, "tbMaxDigitalOut");
      this.tbMaxDigitalOut.Name = "tbMaxDigitalOut";
      this.tbMaxDigitalOut.ReadOnly = true;
      // 
      // label46
      // 
      resources.ApplyResources(this.label46, "label46");
      this.label46.Name = "label46";
      // 
      // tbMaxAnalogOut
      // 
      resources.ApplyResources(this.tbMaxAnalogOut, "tbMaxAnalogOut");
      this.tbMaxAnalogOut.Name = "tbMaxAnalogOut";
      this.tbMaxAnalogOut.ReadOnly = true;
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // tbConfDigitalIn
      // 
      resources.ApplyResources(this.tbConfDigitalIn, "tbConfDigitalIn");
      this.tbConfDigitalIn.Name = "tbConfDigitalIn";
      this.tbConfDigitalIn.ReadOnly = true;
      // 
      // tbConfAnalogIn
      // 
      resources.ApplyResources(this.tbConfAnalogIn, "tbConfAnalogIn");
      this.tbConfAnalogIn.Name = "tbConfAnalogIn";
      this.tbConfAnalogIn.ReadOnly = true;
      // 
      // tbConfSlaves
      // 
      resources.ApplyResources(this.tbConfSlaves, "tbConfSlaves");
      this.tbConfSlaves.Name = "tbConfSlaves";
      this.tbConfSlaves.ReadOnly = true;
      // 
      // btFactory
      // 
      resources.ApplyResources(this.btFactory, "btFactory");
      this.btFactory.Name = "btFactory";
      this.btFactory.UseVisualStyleBackColor = true;
      this.btFactory.Click += new System.EventHandler(this.btFactory_Click);
      // 
      // btFirmware
      // 
      resources.ApplyResources(this.btFirmware, "btFirmware");
      this.btFirmware.Name = "btFirmware";
      this.btFirmware.UseVisualStyleBackColor = true;
      this.btFirmware.Click += new System.EventHandler(this.btFirmware_Click);
      // 
      // btConnect
      // 
      resources.ApplyResources(this.btConnect, "btConnect");
      this.btConnect.Name = "btConnect";
      this.btConnect.UseVisualStyleBackColor = true;
      this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
      // 
      // label45
      // 
      resources.ApplyResources(this.label45, "label45");
      this.label45.Name = "label45";
      // 
      // tbMaxDigitalIn
      // 
      resources.ApplyResources(this.tbMaxDigitalIn, "tbMaxDigitalIn");
      this.tbMaxDigitalIn.Name = "tbMaxDigitalIn";
      this.tbMaxDigitalIn.ReadOnly = true;
      // 
      // label44
      // 
      resources.ApplyResources(this.label44, "label44");
      this.label44.Name = "label44";
      // 
      // tbMaxAnalogIn
      // 
      resources.ApplyResources(this.tbMaxAnalogIn, "tbMaxAnalogIn");
      this.tbMaxAnalogIn.Name = "tbMaxAnalogIn";
      this.tbMaxAnalogIn.ReadOnly = true;
      // 
      // label43
      // 
      resources.ApplyResources(this.label43, "label43");
      this.label43.Name = "label43";
      // 
      // tbMaxActSlaves
      // 
      resources.ApplyResources(this.tbMaxActSlaves, "tbMaxActSlaves");
      this.tbMaxActSlaves.Name = "tbMaxActSlaves";
      this.tbMaxActSlaves.ReadOnly = true;
      // 
      // tbStatus
      // 
      resources.ApplyResources(this.tbStatus, "tbStatus");
      this.tbStatus.Name = "tbStatus";
      this.tbStatus.ReadOnly = true;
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
      // tbDiagVer
      // 
      resources.ApplyResources(this.tbDiagVer, "tbDiagVer");
      this.tbDiagVer.Name = "tbDiagVer";
      this.tbDiagVer.ReadOnly = true;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbFwVer
      // 
      resources.ApplyResources(this.tbFwVer, "tbFwVer");
      this.tbFwVer.Name = "tbFwVer";
      this.tbFwVer.ReadOnly = true;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tbHwVer
      // 
      resources.ApplyResources(this.tbHwVer, "tbHwVer");
      this.tbHwVer.Name = "tbHwVer";
      this.tbHwVer.ReadOnly = true;
      // 
      // tabHex
      // 
      this.tabHex.ImageIndex = 8;
      this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabHex, "tabHex");
      this.tabHex.Name = "tabHex";
      this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
      this.tabHex.Selected = false;
      this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
      // 
      // DpmsInspectorDeviceControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl1);
      this.Name = "DpmsInspectorDeviceControl";
      this.tabControl1.ResumeLayout(false);
      this.deviceTab.ResumeLayout(false);
      this.deviceTab.PerformLayout();
      this.ResumeLayout(false);
    }

    protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    private System.Windows.Forms.TextBox tbHwVer;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbDiagVer;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbFwVer;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbStatus;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label43;
    private System.Windows.Forms.TextBox tbMaxActSlaves;
    private System.Windows.Forms.Button btConnect;
    private System.Windows.Forms.Label label45;
    private System.Windows.Forms.TextBox tbMaxDigitalIn;
    private System.Windows.Forms.Label label44;
    private System.Windows.Forms.TextBox tbMaxAnalogIn;
    protected cytaRio.Shared.Gui.Controls.TabPageEx deviceTab;
    private System.Windows.Forms.Button btFactory;
    private System.Windows.Forms.Button btFirmware;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.TextBox tbConfDigitalIn;
    private System.Windows.Forms.TextBox tbConfAnalogIn;
    private System.Windows.Forms.TextBox tbConfSlaves;
    private System.Windows.Forms.TextBox tbConfDigitalOut;
    private System.Windows.Forms.TextBox tbConfAnalogOut;
    private System.Windows.Forms.Label label47;
    private System.Windows.Forms.TextBox tbMaxDigitalOut;
    private System.Windows.Forms.Label label46;
    private System.Windows.Forms.TextBox tbMaxAnalogOut;
    private System.Windows.Forms.Label lbLicenses;
    private System.Windows.Forms.TextBox tbLic;
    private System.Windows.Forms.Label label41;
    private System.Windows.Forms.TextBox tbAltName;
    private System.Windows.Forms.Label label40;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbMode;
    private System.Windows.Forms.Button btResetBus1;
    private System.Windows.Forms.Button btResetBus0;
    private System.Windows.Forms.Button btAddLicense;
  }
}
