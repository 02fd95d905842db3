/*
 * A dialog that edits a CPQUEventSettings object: the dip, swell and drop thresholds, the one
 * hysteresis control for those three, the RVC threshold and hysteresis, and the
 * use-nominal-voltage flag. The constructor sets each spin box's range from the class's Min and
 * Max constants, then loads the current values clamped into those ranges. OK copies every control
 * back into the settings and closes with DialogResult.OK. Cancel closes without writing anything,
 * so the settings keep their values. Layout, text and images come from the form's resources.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.Utility;

#endregion

namespace qualelia.IoConfiguration
{
    public class PQUEventsSettingsForm : Form
    {
        /// <summary>
        /// Read once when the dialog is built and written only by SaveSettings.
        /// </summary>
        private CPQUEventSettings _settings;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox gbRVC;
        private System.Windows.Forms.NumericUpDown numRVCHysteresis;
        private System.Windows.Forms.Label lbRVC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numRVC;
        private System.Windows.Forms.Label lbRVCHysteresis;
        private System.Windows.Forms.GroupBox gbDipSwellDrop;
        private System.Windows.Forms.NumericUpDown numDrop;
        private System.Windows.Forms.NumericUpDown numSwell;
        private System.Windows.Forms.NumericUpDown numDip;
        private System.Windows.Forms.Label lbDrop;
        private System.Windows.Forms.Label lbSwell;
        private System.Windows.Forms.Label lbPercentDrop;
        private System.Windows.Forms.Label lbPercentSwell;
        private System.Windows.Forms.Label lbPercentDip;
        private System.Windows.Forms.Label lbDip;
        private System.Windows.Forms.CheckBox cbUseNominalVoltage;
        private System.Windows.Forms.NumericUpDown numDipSwellDropHysteresis;
        private System.Windows.Forms.Label lbHysteresis;
        private System.Windows.Forms.Label lbPercentHyst;
        private System.Windows.Forms.PictureBox pictureBoxRapid;
        private System.Windows.Forms.PictureBox pictureBoxSlow;

        public PQUEventsSettingsForm(CPQUEventSettings settings)
        {
            InitializeComponent();
            _settings = settings;

            // A fixed dialog border stops the user from resizing the form.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Limits must come before values. NumericUpDown throws on a Value outside
            // Minimum..Maximum, and the default or resource ranges may not cover the stored
            // settings.
            InitLimits();
            LoadSettings();
        }

        private void InitLimits()
        {
            numDip.Minimum = (decimal)CPQUEventSettings.MinThresholdDip;
            numSwell.Minimum = (decimal)CPQUEventSettings.MinThresholdSwell;
            numDrop.Minimum = (decimal)CPQUEventSettings.MinThresholdDrop;
            numDipSwellDropHysteresis.Minimum = (decimal)CPQUEventSettings.MinHysteresis;
            numRVC.Minimum = (decimal)CPQUEventSettings.MinRVCThreshold;
            numRVCHysteresis.Minimum = (decimal)CPQUEventSettings.MinRVCHysteresis;

            numDip.Maximum = (decimal)CPQUEventSettings.MaxThresholdDip;
            numSwell.Maximum = (decimal)CPQUEventSettings.MaxThresholdSwell;
            numDrop.Maximum = (decimal)CPQUEventSettings.MaxThresholdDrop;
            numDipSwellDropHysteresis.Maximum = (decimal)CPQUEventSettings.MaxHysteresis;
            numRVC.Maximum = (decimal)CPQUEventSettings.MaxRVCThreshold;
            numRVCHysteresis.Maximum = (decimal)CPQUEventSettings.MaxRVCHysteresis;
        }

        private void LoadSettings()
        {
            // Each stored value is clamped into its range before display so that it cannot throw.
            // For example, a ThresholdDip above MaxThresholdDip shows as MaxThresholdDip, and
            // pressing OK then writes that clamped value back.
            numDip.Value = (decimal)Math.Max(Math.Min(_settings.ThresholdDip, CPQUEventSettings.MaxThresholdDip), CPQUEventSettings.MinThresholdDip);
            numSwell.Value = (decimal)Math.Max(Math.Min(_settings.ThresholdSwell, CPQUEventSettings.MaxThresholdSwell), CPQUEventSettings.MinThresholdSwell);
            numDrop.Value = (decimal)Math.Max(Math.Min(_settings.ThresholdDrop, CPQUEventSettings.MaxThresholdDrop), CPQUEventSettings.MinThresholdDrop);
            numDipSwellDropHysteresis.Value = (decimal)Math.Max(Math.Min(_settings.Hysteresis, CPQUEventSettings.MaxHysteresis), CPQUEventSettings.MinHysteresis);
            numRVC.Value = (decimal)Math.Max(Math.Min(_settings.RVCThreshold, CPQUEventSettings.MaxRVCThreshold), CPQUEventSettings.MinRVCThreshold);
            numRVCHysteresis.Value = (decimal)Math.Max(Math.Min(_settings.RVCHysteresis, CPQUEventSettings.MaxRVCHysteresis), CPQUEventSettings.MinRVCHysteresis);
            cbUseNominalVoltage.Checked = _settings.UseNominalVoltage;
        }

        /// <summary>
        /// Writes every control back with no further checks and relies on the ranges set by
        /// InitLimits.
        /// </summary>
        private void SaveSettings()
        {
            _settings.ThresholdDip = (double)numDip.Value;
            _settings.ThresholdSwell = (double)numSwell.Value;
            _settings.ThresholdDrop = (double)numDrop.Value;
            _settings.Hysteresis = (double)numDipSwellDropHysteresis.Value;
            _settings.RVCThreshold = (double)numRVC.Value;
            _settings.RVCHysteresis = (double)numRVCHysteresis.Value;
            _settings.UseNominalVoltage = cbUseNominalVoltage.Checked;
        }

        /// <summary>
        /// This is the only path that saves. The settings are changed before the dialog reports OK.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Leaves _settings untouched.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void gbDipSwellDrop_Enter(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// ApplyResources sets the text, position and size of each control from the resource file.
        /// Each spin box shows one decimal place. ControlBox false removes the title-bar buttons,
        /// so OK and Cancel are the buttons left for closing the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PQUEventsSettingsForm));
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbRVC = new System.Windows.Forms.GroupBox();
            this.numRVCHysteresis = new System.Windows.Forms.NumericUpDown();
            this.lbRVC = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numRVC = new System.Windows.Forms.NumericUpDown();
            this.lbRVCHysteresis = new System.Windows.Forms.Label();
            this.gbDipSwellDrop = new System.Windows.Forms.GroupBox();
            this.numDrop = new System.Windows.Forms.NumericUpDown();
            this.numSwell = new System.Windows.Forms.NumericUpDown();
            this.numDip = new System.Windows.Forms.NumericUpDown();
            this.lbDrop = new System.Windows.Forms.Label();
            this.lbSwell = new System.Windows.Forms.Label();
            this.lbPercentDrop = new System.Windows.Forms.Label();
            this.lbPercentSwell = new System.Windows.Forms.Label();
            this.lbPercentDip = new System.Windows.Forms.Label();
            this.lbDip = new System.Windows.Forms.Label();
            this.cbUseNominalVoltage = new System.Windows.Forms.CheckBox();
            this.numDipSwellDropHysteresis = new System.Windows.Forms.NumericUpDown();
            this.lbHysteresis = new System.Windows.Forms.Label();
            this.lbPercentHyst = new System.Windows.Forms.Label();
            this.pictureBoxRapid = new System.Windows.Forms.PictureBox();
            this.pictureBoxSlow = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            this.gbRVC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRVCHysteresis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRVC)).BeginInit();
            this.gbDipSwellDrop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSwell)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDipSwellDropHysteresis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRapid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSlow)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gbRVC);
            this.panel2.Controls.Add(this.gbDipSwellDrop);
            this.panel2.Controls.Add(this.btOK);
            this.panel2.Controls.Add(this.btCancel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // gbRVC
            // 
            resources.ApplyResources(this.gbRVC, "gbRVC");
            this.gbRVC.Controls.Add(this.pictureBoxRapid);
            this.gbRVC.Controls.Add(this.numRVCHysteresis);
            this.gbRVC.Controls.Add(this.lbRVC);
            this.gbRVC.Controls.Add(this.label2);
            this.gbRVC.Controls.Add(this.label3);
            this.gbRVC.Controls.Add(this.numRVC);
            this.gbRVC.Controls.Add(this.lbRVCHysteresis);
            this.gbRVC.Name = "gbRVC";
            this.gbRVC.TabStop = false;
            // 
            // numRVCHysteresis
            // 
            this.numRVCHysteresis.DecimalPlaces = 1;
            resources.ApplyResources(this.numRVCHysteresis, "numRVCHysteresis");
            this.numRVCHysteresis.Name = "numRVCHysteresis";
            // 
            // lbRVC
            // 
            resources.ApplyResources(this.lbRVC, "lbRVC");
            this.lbRVC.Name = "lbRVC";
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
            // numRVC
            // 
            this.numRVC.DecimalPlaces = 1;
            resources.ApplyResources(this.numRVC, "numRVC");
            this.numRVC.Name = "numRVC";
            // 
            // lbRVCHysteresis
            // 
            resources.ApplyResources(this.lbRVCHysteresis, "lbRVCHysteresis");
            this.lbRVCHysteresis.Name = "lbRVCHysteresis";
            // 
            // gbDipSwellDrop
            // 
            resources.ApplyResources(this.gbDipSwellDrop, "gbDipSwellDrop");
            this.gbDipSwellDrop.Controls.Add(this.pictureBoxSlow);
            this.gbDipSwellDrop.Controls.Add(this.numDrop);
            this.gbDipSwellDrop.Controls.Add(this.numSwell);
            this.gbDipSwellDrop.Controls.Add(this.numDip);
            this.gbDipSwellDrop.Controls.Add(this.lbDrop);
            this.gbDipSwellDrop.Controls.Add(this.lbSwell);
            this.gbDipSwellDrop.Controls.Add(this.lbPercentDrop);
            this.gbDipSwellDrop.Controls.Add(this.lbPercentSwell);
            this.gbDipSwellDrop.Controls.Add(this.lbPercentDip);
            this.gbDipSwellDrop.Controls.Add(this.lbDip);
            this.gbDipSwellDrop.Controls.Add(this.cbUseNominalVoltage);
            this.gbDipSwellDrop.Controls.Add(this.numDipSwellDropHysteresis);
            this.gbDipSwellDrop.Controls.Add(this.lbHysteresis);
            this.gbDipSwellDrop.Controls.Add(this.lbPercentHyst);
            this.gbDipSwellDrop.Name = "gbDipSwellDrop";
            this.gbDipSwellDrop.TabStop = false;
            this.gbDipSwellDrop.Enter += new System.EventHandler(this.gbDipSwellDrop_Enter);
            // 
            // numDrop
            // 
            this.numDrop.DecimalPlaces = 1;
            resources.ApplyResources(this.numDrop, "numDrop");
            this.numDrop.Name = "numDrop";
            // 
            // numSwell
            // 
            this.numSwell.DecimalPlaces = 1;
            resources.ApplyResources(this.numSwell, "numSwell");
            this.numSwell.Name = "numSwell";
            // 
            // numDip
            // 
            this.numDip.DecimalPlaces = 1;
            resources.ApplyResources(this.numDip, "numDip");
            this.numDip.Name = "numDip";
            // 
            // lbDrop
            // 
            resources.ApplyResources(this.lbDrop, "lbDrop");
            this.lbDrop.Name = "lbDrop";
            // 
            // lbSwell
            // 
            resources.ApplyResources(this.lbSwell, "lbSwell");
            this.lbSwell.Name = "lbSwell";
            // 
            // lbPercentDrop
            // 
            resources.ApplyResources(this.lbPercentDrop, "lbPercentDrop");
            this.lbPercentDrop.Name = "lbPercentDrop";
            // 
            // lbPercentSwell
            // 
            resources.ApplyResources(this.lbPercentSwell, "lbPercentSwell");
            this.lbPercentSwell.Name = "lbPercentSwell";
            // 
            // lbPercentDip
            // 
            resources.ApplyResources(this.lbPercentDip, "lbPercentDip");
            this.lbPercentDip.Name = "lbPercentDip";
            // 
            // lbDip
            // 
            resources.ApplyResources(this.lbDip, "lbDip");
            this.lbDip.Name = "lbDip";
            // 
            // cbUseNominalVoltage
            // 
            resources.ApplyResources(this.cbUseNominalVoltage, "cbUseNominalVoltage");
            this.cbUseNominalVoltage.Name = "cbUseNominalVoltage";
            this.cbUseNominalVoltage.UseVisualStyleBackColor = true;
            // 
            // numDipSwellDropHysteresis
            // 
            this.numDipSwellDropHysteresis.DecimalPlaces = 1;
            resources.ApplyResources(this.numDipSwellDropHysteresis, "numDipSwellDropHysteresis");
            this.numDipSwellDropHysteresis.Name = "numDipSwellDropHysteresis";
            // 
            // lbHysteresis
            // 
            resources.ApplyResources(this.lbHysteresis, "lbHysteresis");
            this.lbHysteresis.Name = "lbHysteresis";
            // 
            // lbPercentHyst
            // 
            resources.ApplyResources(this.lbPercentHyst, "lbPercentHyst");
            this.lbPercentHyst.Name = "lbPercentHyst";
            // 
            // pictureBoxRapid
            // 
            resources.ApplyResources(this.pictureBoxRapid, "pictureBoxRapid");
            this.pictureBoxRapid.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxRapid.Name = "pictureBoxRapid";
            this.pictureBoxRapid.TabStop = false;
            // 
            // pictureBoxSlow
            // 
            resources.ApplyResources(this.pictureBoxSlow, "pictureBoxSlow");
            this.pictureBoxSlow.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxSlow.Name = "pictureBoxSlow";
            this.pictureBoxSlow.TabStop = false;
            // 
            // PQUEventsSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.Name = "PQUEventsSettingsForm";
            this.panel2.ResumeLayout(false);
            this.gbRVC.ResumeLayout(false);
            this.gbRVC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRVCHysteresis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRVC)).EndInit();
            this.gbDipSwellDrop.ResumeLayout(false);
            this.gbDipSwellDrop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSwell)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDipSwellDropHysteresis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRapid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSlow)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
