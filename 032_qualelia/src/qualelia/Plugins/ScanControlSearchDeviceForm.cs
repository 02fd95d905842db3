/*
 * Lets the user pick one scan-control device from a list of found targets, preselecting the target
 * whose DeviceID was passed to the constructor. Apply returns OK and Close returns Cancel;
 * SelectedTarget then gives the chosen target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    public class ScanControlSearchDeviceForm : Form
    {
        /// <summary>
        /// Zero means no preference, and DestinationList then selects the first target.
        /// </summary>
        private UInt32 preselect_id;

        public ScanControlSearchDeviceForm(UInt32 preselect)
        {
            InitializeComponent();
            preselect_id = preselect;
        }

        public List<qualelia.IoConfiguration.CScanControlTargetInformation> DestinationList
        {
            set
            {
                // Targets are appended without clearing, so setting the list twice accumulates
                // entries. If several targets match the preselected ID, the last one stays
                // selected; a nonzero ID with no match leaves nothing selected.
                foreach (qualelia.IoConfiguration.CScanControlTargetInformation targ in value)
                {
                    cbFoundDevices.Items.Add(targ);
                    if (targ.DeviceID == preselect_id)
                        cbFoundDevices.SelectedItem = targ;
                }
                if (preselect_id == 0 && cbFoundDevices.Items.Count > 0)
                    cbFoundDevices.SelectedIndex = 0;
            }
        }

        public qualelia.IoConfiguration.CScanControlTargetInformation SelectedTarget
        {
            // Null when nothing is selected.
            get { return cbFoundDevices.SelectedItem as qualelia.IoConfiguration.CScanControlTargetInformation; }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanControlSearchDeviceForm));
            this.lbFoundDevices = new System.Windows.Forms.Label();
            this.cbFoundDevices = new System.Windows.Forms.ComboBox();
            this.btClose = new System.Windows.Forms.Button();
            this.btApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbFoundDevices
            // 
            resources.ApplyResources(this.lbFoundDevices, "lbFoundDevices");
            this.lbFoundDevices.Name = "lbFoundDevices";
            // 
            // cbFoundDevices
            // 
            resources.ApplyResources(this.cbFoundDevices, "cbFoundDevices");
            this.cbFoundDevices.FormattingEnabled = true;
            this.cbFoundDevices.Name = "cbFoundDevices";
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Name = "btClose";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // btApply
            // 
            resources.ApplyResources(this.btApply, "btApply");
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btApply.Name = "btApply";
            this.btApply.UseVisualStyleBackColor = true;
            // 
            // ScanControlSearchDeviceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.cbFoundDevices);
            this.Controls.Add(this.lbFoundDevices);
            this.Name = "ScanControlSearchDeviceForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        private Label lbFoundDevices;
        private ComboBox cbFoundDevices;
        private Button btClose;
        private Button btApply;
    }
}
