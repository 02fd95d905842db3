/*
 * A modal dialog that picks a PNDeviceMode with two radio buttons, where OK and Cancel close it
 * with the matching DialogResult.
 */
using System.Windows.Forms;

using qualelia.IoConfiguration;

namespace qualelia.Client
{
    public partial class iomagv : Form
    {
	    private System.ComponentModel.IContainer components;
	    private Button btOk;
	    private Button btCancel;
	    private Label label1;
	    private RadioButton rbDevice;
	    private RadioButton rbSinamics;

	    public iomagv()
        {
            InitializeComponent();
	        // These texts are set after InitializeComponent, so they replace the texts applied
	        // from the form resources.
	        this.rbDevice.Text = IOManagerResources.iomcc;
	        this.rbSinamics.Text = IOManagerResources.iomcd;
        }

        public PNDeviceMode ioma
        {
            get
            {
                // Any state where the Sinamics button is not checked, including none checked,
                // reads as Device.
                if (rbSinamics.Checked) return PNDeviceMode.Sinamics;
	            return PNDeviceMode.Device;
            }
            set
            {
                // A value that is neither mode unchecks both buttons.
                rbSinamics.Checked = (value == PNDeviceMode.Sinamics);
                rbDevice.Checked = (value == PNDeviceMode.Device);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomagv));
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rbDevice = new System.Windows.Forms.RadioButton();
            this.rbSinamics = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbDevice
            // 
            resources.ApplyResources(this.rbDevice, "rbDevice");
            this.rbDevice.Name = "rbDevice";
            this.rbDevice.TabStop = true;
            this.rbDevice.UseVisualStyleBackColor = true;
            // 
            // rbSinamics
            // 
            resources.ApplyResources(this.rbSinamics, "rbSinamics");
            this.rbSinamics.Name = "rbSinamics";
            this.rbSinamics.TabStop = true;
            this.rbSinamics.UseVisualStyleBackColor = true;
            // 
            // PNChangeModeForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.rbSinamics);
            this.Controls.Add(this.rbDevice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PNChangeModeForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
