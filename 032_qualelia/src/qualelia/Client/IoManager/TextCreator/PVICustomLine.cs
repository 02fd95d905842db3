/*
 * Provides a user control with three text boxes for the custom line, device and CPU parameter
 * strings of a CPVIConfig. ReadConfig fills the boxes, WriteConfig copies their text back
 * unchanged, and SetReadOnly locks or unlocks all three together. Layout and captions come from
 * resources keyed by control name.
 */
namespace qualelia.Client.IoManager.TextCreator
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using qualelia.IoConfiguration;
    using qualelia.Utility;
    using qualelia.Client.IoManager.Properties;

    public class PVICustomLine : UserControl, IPviAddresBookCustomLabel
    {
        public PVICustomLine()
        {
            this.InitializeComponent();
        }

        public void ReadConfig(qualelia.IoConfiguration.CPVIConfig config)
        {
            this.tbLine.Text = config.CustomLineParamString;
            this.tbDevice.Text = config.CustomDeviceParamString;
            this.tbCpu.Text = config.CustomCpuParamString;
        }

        public void WriteConfig(qualelia.IoConfiguration.CPVIConfig config)
        {
            config.CustomLineParamString = this.tbLine.Text;
            config.CustomDeviceParamString = this.tbDevice.Text;
            config.CustomCpuParamString = this.tbCpu.Text;
           
        }

        public void SetReadOnly(bool readOnly)
        {
            tbLine.ReadOnly = readOnly;
            tbDevice.ReadOnly = readOnly;
            tbCpu.ReadOnly = readOnly;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's position and text are applied from the resources under its own name, and
        /// "$this" configures the control itself.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVICustomLine));
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbLine = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDevice = new System.Windows.Forms.TextBox();
            this.tbCpu = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbLine
            // 
            resources.ApplyResources(this.tbLine, "tbLine");
            this.tbLine.Name = "tbLine";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbDevice
            // 
            resources.ApplyResources(this.tbDevice, "tbDevice");
            this.tbDevice.Name = "tbDevice";
            // 
            // tbCpu
            // 
            resources.ApplyResources(this.tbCpu, "tbCpu");
            this.tbCpu.Name = "tbCpu";
            // 
            // PVICustomLine
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbCpu);
            this.Controls.Add(this.tbDevice);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbLine);
            this.Controls.Add(this.label4);
            this.Name = "PVICustomLine";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbLine;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbDevice;
        private System.Windows.Forms.TextBox tbCpu;
    }
}
