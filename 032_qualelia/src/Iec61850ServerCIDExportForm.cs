public partial class Iec61850ServerCIDExportForm : System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components;
    private IpAddressSelect ipAddressSelect1;
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Label label1;

    /// <summary>
    /// Gives the network configuration to the selector control. IpAddress and AdapterName read the
    /// control's current values, so read them after the dialog closes with OK.
    /// </summary>
    public Iec61850ServerCIDExportForm(qualelia.IoConfiguration.NetworkConfiguration networkConfig)
    {
        InitializeComponent();
        ipAddressSelect1.ioma = networkConfig;
    }

    /// <summary>
    /// Read straight from the selector each time it is accessed, so the value reflects the last
    /// user choice.
    /// </summary>
    public string IpAddress
    {
        get
        {
            return ipAddressSelect1.ioma;
        }
    }

    public string AdapterName
    {
        get
        {
            return ipAddressSelect1.iomb;
        }
    }

    private void btOK_Click(object sender, System.EventArgs e)
    {
        // Closes the modal dialog with OK. The caller then reads IpAddress and AdapterName.
        DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void btCancel_Click(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
        // components is disposed only on explicit disposal, not during finalization.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Iec61850ServerCIDExportForm));
        this.ipAddressSelect1 = new IpAddressSelect();
        this.btOK = new System.Windows.Forms.Button();
        this.btCancel = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // ipAddressSelect1
        // 
        resources.ApplyResources(this.ipAddressSelect1, "ipAddressSelect1");
        this.ipAddressSelect1.ioma = "";
        this.ipAddressSelect1.Name = "ipAddressSelect1";
        this.ipAddressSelect1.ioma = null;
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.UseVisualStyleBackColor = true;
        this.btOK.Click += new System.EventHandler(this.btOK_Click);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.UseVisualStyleBackColor = true;
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // $this
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.label1);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.Controls.Add(this.ipAddressSelect1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "Iec61850ServerCIDExportForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.ResumeLayout(false);
    }
}
