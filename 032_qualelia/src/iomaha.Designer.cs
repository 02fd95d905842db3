using System.Windows.Forms;

using System.ComponentModel;


internal partial class iomaha
{
    private IContainer components;

    private System.Windows.Forms.TextBox tbIpAddr;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lbMacAddr;
    private System.Windows.Forms.TextBox tbMacAddr;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbVendorId;
    private System.Windows.Forms.Label lbDevId;
    private System.Windows.Forms.TextBox tbDevId;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbVendorInfo;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbStatus;
    private System.Windows.Forms.ToolTip toolTip;
    private Label label4;
    private TextBox tbConnections;
    private Label label8;
    private TextBox tbDir;
    private Label label7;
    private TextBox tbConnErrors;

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
        this.components = new Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaha));
        this.tbIpAddr = new TextBox();
        this.label1 = new Label();
        this.lbMacAddr = new Label();
        this.tbMacAddr = new TextBox();
        this.label5 = new Label();
        this.tbName = new TextBox();
        this.label3 = new Label();
        this.tbVendorId = new TextBox();
        this.lbDevId = new Label();
        this.tbDevId = new TextBox();
        this.label6 = new Label();
        this.tbVendorInfo = new TextBox();
        this.label2 = new Label();
        this.tbStatus = new TextBox();
        this.toolTip = new ToolTip(this.components);
        this.label4 = new Label();
        this.tbConnections = new TextBox();
        this.label8 = new Label();
        this.tbDir = new TextBox();
        this.label7 = new Label();
        this.tbConnErrors = new TextBox();
        this.SuspendLayout();
        // 
        // tbIpAddr
        // 
        resources.ApplyResources(this.tbIpAddr, "tbIpAddr");
        this.tbIpAddr.Name = "tbIpAddr";
        this.tbIpAddr.ReadOnly = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // lbMacAddr
        // 
        resources.ApplyResources(this.lbMacAddr, "lbMacAddr");
        this.lbMacAddr.Name = "lbMacAddr";
        // 
        // tbMacAddr
        // 
        resources.ApplyResources(this.tbMacAddr, "tbMacAddr");
        this.tbMacAddr.Name = "tbMacAddr";
        this.tbMacAddr.ReadOnly = true;
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // tbName
        // 
        resources.ApplyResources(this.tbName, "tbName");
        this.tbName.Name = "tbName";
        this.tbName.ReadOnly = true;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbVendorId
        // 
        resources.ApplyResources(this.tbVendorId, "tbVendorId");
        this.tbVendorId.Name = "tbVendorId";
        this.tbVendorId.ReadOnly = true;
        // 
        // lbDevId
        // 
        resources.ApplyResources(this.lbDevId, "lbDevId");
        this.lbDevId.Name = "lbDevId";
        // 
        // tbDevId
        // 
        resources.ApplyResources(this.tbDevId, "tbDevId");
        this.tbDevId.Name = "tbDevId";
        this.tbDevId.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // tbVendorInfo
        // 
        resources.ApplyResources(this.tbVendorInfo, "tbVendorInfo");
        this.tbVendorInfo.Name = "tbVendorInfo";
        this.tbVendorInfo.ReadOnly = true;
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        this.tbStatus.ReadOnly = true;
        // 
        // toolTip
        // 
        this.toolTip.AutomaticDelay = 100;
        this.toolTip.AutoPopDelay = 10000;
        this.toolTip.InitialDelay = 100;
        this.toolTip.ReshowDelay = 20;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbConnections
        // 
        resources.ApplyResources(this.tbConnections, "tbConnections");
        this.tbConnections.Name = "tbConnections";
        this.tbConnections.ReadOnly = true;
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // tbDir
        // 
        resources.ApplyResources(this.tbDir, "tbDir");
        this.tbDir.Name = "tbDir";
        this.tbDir.ReadOnly = true;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // tbConnErrors
        // 
        resources.ApplyResources(this.tbConnErrors, "tbConnErrors");
        this.tbConnErrors.Name = "tbConnErrors";
        this.tbConnErrors.ReadOnly = true;
        // 
        // PNDiagDeviceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.label7);
        this.Controls.Add(this.tbConnErrors);
        this.Controls.Add(this.label8);
        this.Controls.Add(this.tbDir);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbConnections);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tbStatus);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.tbVendorInfo);
        this.Controls.Add(this.lbDevId);
        this.Controls.Add(this.tbDevId);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.tbVendorId);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.tbName);
        this.Controls.Add(this.lbMacAddr);
        this.Controls.Add(this.tbMacAddr);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.tbIpAddr);
        this.Name = "PNDiagDeviceControl";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
 
    #endregion
}
