/*
 * Modal dialog that asks which kind of ML to add, how many to add, and which existing ML to use as
 * a reference. The constructor fills the reference list from the level and sets the icons. The
 * caller reads the choice through the read-only properties after OK or Cancel has set
 * DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using qualeliaHd.View.Utility;
using qualelia.Utility;
using qualelia.Client;

namespace qualeliaHd.Gui.Controls.Level_Configuration
{
    public class MLWizard : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbStandard;
        private System.Windows.Forms.RadioButton rbOffset;
        private System.Windows.Forms.RadioButton rbPreWelder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown spAmount;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.ComboBox cbRefMl;
        private System.Windows.Forms.RadioButton rbReversing;
        private System.Windows.Forms.RadioButton rbDividing;
        private System.Windows.Forms.PictureBox pbStandard;
        private System.Windows.Forms.PictureBox pbOffset;
        private System.Windows.Forms.PictureBox pbFront;
        private System.Windows.Forms.PictureBox pbRev;
        private System.Windows.Forms.PictureBox pbDiv;

        //=====================Construc
        public MLWizard(QdrLevelConfiguration qdrLevel)
        {
            InitializeComponent();

            cbRefMl.BeginUpdate();

            // Stops before the last ML, so the last one is never offered. For example, [Standard
            // A, Reversing B, Standard C] lists only A: C is skipped by the bound and B by its
            // type.
            for (int i = 0; i < qdrLevel.MLs.Count - 1; i++ )
            {
                MLType t = qdrLevel.MLs[i].MLType;
                if (t != MLType.PreWelder && // it is not allowed to have PreWelder Configurations
                    t != MLType.Reversing &&
                    t != MLType.ReversingMirrored)
                {
                    cbRefMl.Items.Add(qdrLevel.MLs[i]);
                }
            }

            cbRefMl.EndUpdate();

            // Preselecting the first entry gives ReferrenceML a value whenever at least one
            // candidate exists.
            if (cbRefMl.Items.Count > 0)
                cbRefMl.SelectedIndex = 0;

            // The handler is attached after the initial selection, so opening the dialog keeps
            // Standard checked; only a later pick of a reference switches to Offset.
            this.cbRefMl.SelectedIndexChanged += new EventHandler(cbRefMl_SelectedIndexChanged);
        
            // icons
            pbStandard.Image = Helper.Instance.Icons.Images[HdViewImages.MLAdd];
            pbOffset.Image = Helper.Instance.Icons.Images[HdViewImages.MLOffsetAdd];
            pbFront.Image = Helper.Instance.Icons.Images[HdViewImages.MLPreWelderAdd];
            pbRev.Image = Helper.Instance.Icons.Images[HdViewImages.MLRevAdd];
            pbDiv.Image = Helper.Instance.Icons.Images[HdViewImages.MLDivAdd];
        }

        void cbRefMl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All radio buttons share the form as their container, so checking this one unchecks
            // the others.
            rbOffset.Checked = true;
        }

        //====================Eh handler
        void btOk_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult on a modal form closes it and returns OK to the ShowDialog
            // caller.
            this.DialogResult = DialogResult.OK;
            return;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            return;
        }

        //===================Properties
        public bool Standard
        {
            // rbStandard starts checked, so one kind is selected even if the user changes nothing.
            get { return rbStandard.Checked; }
        }

        public bool Offset
        {
            get { return rbOffset.Checked; }
        }

        public bool PreWelder
        {
            get { return rbPreWelder.Checked; }
        }

        public bool Reversing
        {
            get { return this.rbReversing.Checked; }
        }

        public bool Dividing
        {
            get { return this.rbDividing.Checked; }
        }

        public int Amount
        {
            // spAmount has a minimum and a default of 1, so this returns at least 1.
            get { return Convert.ToInt32(spAmount.Value); }
        }

        public MLConfiguration ReferrenceML
        {
            // Null when the constructor listed no candidates, since nothing is selected then.
            get { return cbRefMl.SelectedItem as MLConfiguration; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLWizard));
            this.label1 = new System.Windows.Forms.Label();
            this.rbStandard = new System.Windows.Forms.RadioButton();
            this.rbOffset = new System.Windows.Forms.RadioButton();
            this.rbPreWelder = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.spAmount = new System.Windows.Forms.NumericUpDown();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.cbRefMl = new System.Windows.Forms.ComboBox();
            this.rbReversing = new System.Windows.Forms.RadioButton();
            this.rbDividing = new System.Windows.Forms.RadioButton();
            this.pbStandard = new System.Windows.Forms.PictureBox();
            this.pbOffset = new System.Windows.Forms.PictureBox();
            this.pbFront = new System.Windows.Forms.PictureBox();
            this.pbRev = new System.Windows.Forms.PictureBox();
            this.pbDiv = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.spAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStandard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFront)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiv)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbStandard
            // 
            resources.ApplyResources(this.rbStandard, "rbStandard");
            this.rbStandard.Checked = true;
            this.rbStandard.Name = "rbStandard";
            this.rbStandard.TabStop = true;
            this.rbStandard.UseVisualStyleBackColor = true;
            // 
            // rbOffset
            // 
            resources.ApplyResources(this.rbOffset, "rbOffset");
            this.rbOffset.Name = "rbOffset";
            this.rbOffset.UseVisualStyleBackColor = true;
            // 
            // rbPreWelder
            // 
            resources.ApplyResources(this.rbPreWelder, "rbPreWelder");
            this.rbPreWelder.Name = "rbPreWelder";
            this.rbPreWelder.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // spAmount
            // 
            resources.ApplyResources(this.spAmount, "spAmount");
            this.spAmount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spAmount.Name = "spAmount";
            this.spAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // cbRefMl
            // 
            this.cbRefMl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRefMl.FormattingEnabled = true;
            resources.ApplyResources(this.cbRefMl, "cbRefMl");
            this.cbRefMl.Name = "cbRefMl";
            // 
            // rbReversing
            // 
            resources.ApplyResources(this.rbReversing, "rbReversing");
            this.rbReversing.Name = "rbReversing";
            this.rbReversing.UseVisualStyleBackColor = true;
            // 
            // rbDividing
            // 
            resources.ApplyResources(this.rbDividing, "rbDividing");
            this.rbDividing.Name = "rbDividing";
            this.rbDividing.UseVisualStyleBackColor = true;
            // 
            // pbStandard
            // 
            resources.ApplyResources(this.pbStandard, "pbStandard");
            this.pbStandard.Name = "pbStandard";
            this.pbStandard.TabStop = false;
            // 
            // pbOffset
            // 
            resources.ApplyResources(this.pbOffset, "pbOffset");
            this.pbOffset.Name = "pbOffset";
            this.pbOffset.TabStop = false;
            // 
            // pbFront
            // 
            resources.ApplyResources(this.pbFront, "pbFront");
            this.pbFront.Name = "pbFront";
            this.pbFront.TabStop = false;
            // 
            // pbRev
            // 
            resources.ApplyResources(this.pbRev, "pbRev");
            this.pbRev.Name = "pbRev";
            this.pbRev.TabStop = false;
            // 
            // pbDiv
            // 
            resources.ApplyResources(this.pbDiv, "pbDiv");
            this.pbDiv.Name = "pbDiv";
            this.pbDiv.TabStop = false;
            // 
            // this
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.pbDiv);
            this.Controls.Add(this.pbRev);
            this.Controls.Add(this.pbFront);
            this.Controls.Add(this.pbOffset);
            this.Controls.Add(this.pbStandard);
            this.Controls.Add(this.rbDividing);
            this.Controls.Add(this.rbReversing);
            this.Controls.Add(this.cbRefMl);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.spAmount);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rbPreWelder);
            this.Controls.Add(this.rbOffset);
            this.Controls.Add(this.rbStandard);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MLWizard";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.spAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStandard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFront)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
