namespace FlexibleDiagram.Settings
{
    partial class ControlGeneral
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlGeneral));
            this.gbPerspective = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radio2D = new System.Windows.Forms.RadioButton();
            this.radio3D = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbAdvanceTimer = new System.Windows.Forms.RadioButton();
            this.rbAdvanceTrigger = new System.Windows.Forms.RadioButton();
            this.cbSignalDummy = new System.Windows.Forms.ComboBox();
            this.spTimerInterval = new qualelia.View.Utility.FormattedNumericUpDown();
            this.ckLocked = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.udPlaneCount = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lblPlaneCount = new System.Windows.Forms.Label();
            this.gbPerspective.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimerInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPlaneCount)).BeginInit();
            this.SuspendLayout();
            // 
            // gbPerspective
            // 
            this.gbPerspective.Controls.Add(this.panel2);
            this.gbPerspective.Controls.Add(this.panel1);
            this.gbPerspective.Controls.Add(this.cbSignalDummy);
            this.gbPerspective.Controls.Add(this.spTimerInterval);
            this.gbPerspective.Controls.Add(this.ckLocked);
            this.gbPerspective.Controls.Add(this.label11);
            this.gbPerspective.Controls.Add(this.label12);
            this.gbPerspective.Controls.Add(this.udPlaneCount);
            this.gbPerspective.Controls.Add(this.lblPlaneCount);
            resources.ApplyResources(this.gbPerspective, "gbPerspective");
            this.gbPerspective.Name = "gbPerspective";
            this.gbPerspective.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radio2D);
            this.panel2.Controls.Add(this.radio3D);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // radio2D
            // 
            resources.ApplyResources(this.radio2D, "radio2D");
            this.radio2D.Name = "radio2D";
            this.radio2D.TabStop = true;
            this.radio2D.UseVisualStyleBackColor = true;
            // 
            // radio3D
            // 
            resources.ApplyResources(this.radio3D, "radio3D");
            this.radio3D.Name = "radio3D";
            this.radio3D.TabStop = true;
            this.radio3D.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbAdvanceTimer);
            this.panel1.Controls.Add(this.rbAdvanceTrigger);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbAdvanceTimer
            // 
            resources.ApplyResources(this.rbAdvanceTimer, "rbAdvanceTimer");
            this.rbAdvanceTimer.Name = "rbAdvanceTimer";
            this.rbAdvanceTimer.TabStop = true;
            this.rbAdvanceTimer.UseVisualStyleBackColor = true;
            // 
            // rbAdvanceTrigger
            // 
            resources.ApplyResources(this.rbAdvanceTrigger, "rbAdvanceTrigger");
            this.rbAdvanceTrigger.Name = "rbAdvanceTrigger";
            this.rbAdvanceTrigger.TabStop = true;
            this.rbAdvanceTrigger.UseVisualStyleBackColor = true;
            // 
            // cbSignalDummy
            // 
            this.cbSignalDummy.FormattingEnabled = true;
            resources.ApplyResources(this.cbSignalDummy, "cbSignalDummy");
            this.cbSignalDummy.Name = "cbSignalDummy";
            // 
            // spTimerInterval
            // 
            this.spTimerInterval.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            resources.ApplyResources(this.spTimerInterval, "spTimerInterval");
            this.spTimerInterval.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spTimerInterval.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spTimerInterval.Name = "spTimerInterval";
            this.spTimerInterval.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
            this.spTimerInterval.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // ckLocked
            // 
            resources.ApplyResources(this.ckLocked, "ckLocked");
            this.ckLocked.Name = "ckLocked";
            this.ckLocked.UseVisualStyleBackColor = true;
            this.ckLocked.CheckedChanged += new System.EventHandler(this.ckLocked_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // udPlaneCount
            // 
            resources.ApplyResources(this.udPlaneCount, "udPlaneCount");
            this.udPlaneCount.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.udPlaneCount.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udPlaneCount.Name = "udPlaneCount";
            this.udPlaneCount.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
            this.udPlaneCount.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // lblPlaneCount
            // 
            resources.ApplyResources(this.lblPlaneCount, "lblPlaneCount");
            this.lblPlaneCount.Name = "lblPlaneCount";
            // 
            // ControlGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbPerspective);
            this.Name = "ControlGeneral";
            this.gbPerspective.ResumeLayout(false);
            this.gbPerspective.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimerInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPlaneCount)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbPerspective;
        private System.Windows.Forms.RadioButton radio3D;
        private System.Windows.Forms.RadioButton radio2D;
        private qualelia.View.Utility.FormattedNumericUpDown udPlaneCount;
        private System.Windows.Forms.Label lblPlaneCount;
        private System.Windows.Forms.RadioButton rbAdvanceTrigger;
        private System.Windows.Forms.RadioButton rbAdvanceTimer;
        private System.Windows.Forms.ComboBox cbSignalDummy;
        private qualelia.View.Utility.FormattedNumericUpDown spTimerInterval;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox ckLocked;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
