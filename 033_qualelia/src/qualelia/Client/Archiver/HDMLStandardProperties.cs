/*
 * Provides a user control that edits an HD measuring location: its active flag and three signal
 * selections. ibbi binds a configuration, fills the controls and applies read-only mode. ibbj
 * copies the edited values back unless the control is read-only. The active check box also writes
 * through immediately and refreshes the tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.Logging.Messages;


namespace qualelia.Client.Archiver
{
    internal class HDMLStandardProperties : UserControl, ibaho, iomii
    {
        private dorraDor.SignalTreeComboBox selCoilId;
        private dorraDor.SignalTreeComboBox selSpeed;
        private dorraDor.SignalTreeComboBox selCoilPresent;
        private qualelia.Server.Archiver.HDMeasuringLocation location;
        private bool readOnly;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Label lbCoilPresent;
        private Label lbSpeed;
        private Label lbCoilID;
        private TextBox tbName;
        private Label label5;
        private Label label9;
        private Label label8;
        private Label label6;
        private CheckBox ckActive;

        public HDMLStandardProperties()
        {
            InitializeComponent();

            // Each placeholder label is replaced by a signal combo box with its own filter: analog
            // or digital for the coil ID, analog for the speed and digital for coil present.
            selCoilId = dorraDor.SignalTreeComboBox.Replace(lbCoilID, SignalTreeFilter.AnalogDigital, true, null, 0x35);
            selSpeed = dorraDor.SignalTreeComboBox.Replace(lbSpeed, SignalTreeFilter.Analog, true, null, 0x35);
            selCoilPresent = dorraDor.SignalTreeComboBox.Replace(lbCoilPresent, SignalTreeFilter.Digital, true, null, 0x35);
        }

        public void ibbi(ibagr config, bool readOnly)
        {
            this.readOnly = readOnly;

            // The signal configuration is assigned once, on the first bind; selSpeed serves as the
            // marker for all three boxes.
            if (selSpeed.Config == null)
            {
                selSpeed.Config = config.amk;
                selCoilPresent.Config = config.amk;
                selCoilId.Config = config.amk;
            }

            // config.ibag must be an HDMeasuringLocation, or the cast throws; the location is set
            // before the check box so the change handler below sees matching values and returns
            // early.
            location = (qualelia.Server.Archiver.HDMeasuringLocation)config.ibag;

            ckActive.Checked = location.Active;
            selCoilId.Value = location.CoilId;
            selSpeed.Value = location.Speed;
            selCoilPresent.Value = location.CoilPresent;

            selCoilId.Enabled = !readOnly;
            selSpeed.Enabled = !readOnly;
            selCoilPresent.Enabled = !readOnly;
            ckActive.Enabled = !readOnly;
        }

        /// <summary>
        /// In read-only mode the location is left untouched.
        /// </summary>
        public void ibbj()
        {
            if (readOnly) return;

            location.Active = ckActive.Checked;
            location.CoilId = selCoilId.Value;
            location.Speed = selSpeed.Value;
            location.CoilPresent = selCoilPresent.Value;
        }

        public Control ibai => this;

        public TextBox ibaj => tbName;

        /// <summary>
        /// Reads and writes the location's name directly, so ibbi must run first.
        /// </summary>
        public string ibak
        {
            get => location.Name;
            set => location.Name = value;
        }

        /// <summary>
        /// Toggling the box fires ckActive_CheckedChanged, which stores the flag and refreshes the
        /// tree.
        /// </summary>
        public void iombb()
        {
            if (readOnly) return;

            ckActive.Checked = !ckActive.Checked;
        }

        /// <summary>
        /// The equality check skips the tree refresh when the location already has this value, as
        /// during ibbi.
        /// </summary>
        private void ckActive_CheckedChanged(object sender, EventArgs e)
        {
            if (ckActive.Checked == location.Active)
                return;

            location.Active = ckActive.Checked;
            ibagn.Instance.RefreshTree();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(HDMLStandardProperties));
            this.lbCoilPresent = new System.Windows.Forms.Label();
            this.lbSpeed = new System.Windows.Forms.Label();
            this.lbCoilID = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lbCoilPresent
            // 
            resources.ApplyResources(this.lbCoilPresent, "lbCoilPresent");
            this.lbCoilPresent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCoilPresent.Name = "lbCoilPresent";
            // 
            // lbSpeed
            // 
            resources.ApplyResources(this.lbSpeed, "lbSpeed");
            this.lbSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbSpeed.Name = "lbSpeed";
            // 
            // lbCoilID
            // 
            resources.ApplyResources(this.lbCoilID, "lbCoilID");
            this.lbCoilID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCoilID.Name = "lbCoilID";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.UseVisualStyleBackColor = true;
            this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
            // 
            // HDMLStandardProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckActive);
            this.Controls.Add(this.lbCoilPresent);
            this.Controls.Add(this.lbSpeed);
            this.Controls.Add(this.lbCoilID);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Name = "HDMLStandardProperties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
