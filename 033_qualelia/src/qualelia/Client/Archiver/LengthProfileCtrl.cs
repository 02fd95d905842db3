/*
 * Provides a user control that edits the length base and length filter mode of a Profile. ibbk
 * loads a profile into the controls and ibbl writes the controls back. Both return at once on a
 * null profile.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.Client.Archiver
{
    public class LengthProfileCtrl : UserControl, ibahq
    {
        #region UI Controls
        private Label label4;
        private Label lbUnitOfLength;
        private NumericUpDown spLength;
        private Panel panel1;
        private RadioButton rbLMax;
        private RadioButton rbLMin;
        private RadioButton rbLAverage;
        private RadioButton rbLNone;
        private Label label3;
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        public LengthProfileCtrl()
        {
            InitializeComponent();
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LengthProfileCtrl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbLMax = new System.Windows.Forms.RadioButton();
            this.rbLMin = new System.Windows.Forms.RadioButton();
            this.rbLAverage = new System.Windows.Forms.RadioButton();
            this.rbLNone = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.spLength = new System.Windows.Forms.NumericUpDown();
            this.lbUnitOfLength = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLength)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbLMax);
            this.panel1.Controls.Add(this.rbLMin);
            this.panel1.Controls.Add(this.rbLAverage);
            this.panel1.Controls.Add(this.rbLNone);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbLMax
            // 
            resources.ApplyResources(this.rbLMax, "rbLMax");
            this.rbLMax.Name = "rbLMax";
            // 
            // rbLMin
            // 
            resources.ApplyResources(this.rbLMin, "rbLMin");
            this.rbLMin.Name = "rbLMin";
            // 
            // rbLAverage
            // 
            resources.ApplyResources(this.rbLAverage, "rbLAverage");
            this.rbLAverage.Name = "rbLAverage";
            // 
            // rbLNone
            // 
            resources.ApplyResources(this.rbLNone, "rbLNone");
            this.rbLNone.Name = "rbLNone";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // spLength
            // 
            this.spLength.DecimalPlaces = 3;
            resources.ApplyResources(this.spLength, "spLength");
            this.spLength.Maximum = new decimal(new int[] {
            214748,
            0,
            0,
            0});
            this.spLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spLength.Name = "spLength";
            this.spLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbUnitOfLength
            // 
            resources.ApplyResources(this.lbUnitOfLength, "lbUnitOfLength");
            this.lbUnitOfLength.Name = "lbUnitOfLength";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // LengthProfileCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.spLength);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lbUnitOfLength);
            this.Name = "LengthProfileCtrl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        public void ibbk(Profile profile)
        {
            if (profile == null)
                return;

            lbUnitOfLength.Text = ibagn.Instance.UnitOfLength;

            // Lengthbase is kept in thousandths and clamped to the spinner range of 0.001 to
            // 214748, for example 2500 shows 2.5 and 0 shows 0.001.
            spLength.Value = Math.Max(
                spLength.Minimum,
                Math.Min(spLength.Maximum, (decimal)(profile.Lengthbase / 1000.0)));

            // Any mode other than None, Min or Max selects the Average button.
            switch (profile.LengthFilterMode)
            {
                case FilteringMode.None:
                    rbLNone.Checked = true;
                    break;
                case FilteringMode.Min:
                    rbLMin.Checked = true;
                    break;
                case FilteringMode.Max:
                    rbLMax.Checked = true;
                    break;
                default: // Average
                    rbLAverage.Checked = true;
                    break;
            }
        }

        public void ibbl(Profile profile)
        {
            if (profile == null)
                return;

            // The reverse of the load, for example 2.5 stores 2500; the highest value, 214748,
            // gives 214748000, which fits in an int.
            profile.Lengthbase = (int)(spLength.Value * 1000);

            // If no radio button is checked, the profile's filter mode stays unchanged.
            if (rbLNone.Checked)
                profile.LengthFilterMode = FilteringMode.None;
            else if (rbLMin.Checked)
                profile.LengthFilterMode = FilteringMode.Min;
            else if (rbLMax.Checked)
                profile.LengthFilterMode = FilteringMode.Max;
            else if (rbLAverage.Checked)
                profile.LengthFilterMode = FilteringMode.Average;
        }

    }
}
