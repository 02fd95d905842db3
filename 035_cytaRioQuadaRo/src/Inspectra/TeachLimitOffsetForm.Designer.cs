namespace cytaRio.Shared.Gui.Inspectra
{
    partial class TeachLimitOffsetForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeachLimitOffsetForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.nud_distancetoavg_1 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_range1 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.radioSimple = new System.Windows.Forms.RadioButton();
            this.radioAdvanced = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.nud_percentual1 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_offset1 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.formattedNumericUpDown3 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_std1 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lb_percentual1 = new System.Windows.Forms.Label();
            this.lb_range1 = new System.Windows.Forms.Label();
            this.lb_distancetoavg1 = new System.Windows.Forms.Label();
            this.lb_std1 = new System.Windows.Forms.Label();
            this.nud_distancetoavg_2 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_offset2 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_std2 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_range2 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nud_percentual2 = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lb_percentual2 = new System.Windows.Forms.Label();
            this.lb_range2 = new System.Windows.Forms.Label();
            this.lb_distancetoavg2 = new System.Windows.Forms.Label();
            this.lb_std2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbNoiseLevel = new System.Windows.Forms.CheckBox();
            this.nud_ReferenceNoise = new qualelia.View.Utility.FormattedNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nud_distancetoavg_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_range1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_percentual1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formattedNumericUpDown3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_std1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_distancetoavg_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_std2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_range2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_percentual2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ReferenceNoise)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.button2_Click);
            // 
            // nud_distancetoavg_1
            // 
            this.nud_distancetoavg_1.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_distancetoavg_1, "nud_distancetoavg_1");
            this.nud_distancetoavg_1.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_distancetoavg_1.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_distancetoavg_1.Name = "nud_distancetoavg_1";
            this.nud_distancetoavg_1.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_range1
            // 
            this.nud_range1.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_range1, "nud_range1");
            this.nud_range1.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_range1.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_range1.Name = "nud_range1";
            this.nud_range1.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // radioSimple
            // 
            resources.ApplyResources(this.radioSimple, "radioSimple");
            this.radioSimple.Name = "radioSimple";
            this.radioSimple.TabStop = true;
            this.radioSimple.UseVisualStyleBackColor = true;
            this.radioSimple.CheckedChanged += new System.EventHandler(this.radioSimple_CheckedChanged);
            // 
            // radioAdvanced
            // 
            resources.ApplyResources(this.radioAdvanced, "radioAdvanced");
            this.radioAdvanced.Name = "radioAdvanced";
            this.radioAdvanced.TabStop = true;
            this.radioAdvanced.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nud_percentual1
            // 
            this.nud_percentual1.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_percentual1, "nud_percentual1");
            this.nud_percentual1.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_percentual1.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_percentual1.Name = "nud_percentual1";
            this.nud_percentual1.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_offset1
            // 
            this.nud_offset1.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_offset1, "nud_offset1");
            this.nud_offset1.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_offset1.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_offset1.Name = "nud_offset1";
            this.nud_offset1.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // formattedNumericUpDown3
            // 
            this.formattedNumericUpDown3.DecimalPlaces = 4;
            resources.ApplyResources(this.formattedNumericUpDown3, "formattedNumericUpDown3");
            this.formattedNumericUpDown3.Name = "formattedNumericUpDown3";
            this.formattedNumericUpDown3.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_std1
            // 
            this.nud_std1.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_std1, "nud_std1");
            this.nud_std1.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_std1.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_std1.Name = "nud_std1";
            this.nud_std1.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // lb_percentual1
            // 
            resources.ApplyResources(this.lb_percentual1, "lb_percentual1");
            this.lb_percentual1.Name = "lb_percentual1";
            // 
            // lb_range1
            // 
            resources.ApplyResources(this.lb_range1, "lb_range1");
            this.lb_range1.Name = "lb_range1";
            // 
            // lb_distancetoavg1
            // 
            resources.ApplyResources(this.lb_distancetoavg1, "lb_distancetoavg1");
            this.lb_distancetoavg1.Name = "lb_distancetoavg1";
            // 
            // lb_std1
            // 
            resources.ApplyResources(this.lb_std1, "lb_std1");
            this.lb_std1.Name = "lb_std1";
            // 
            // nud_distancetoavg_2
            // 
            this.nud_distancetoavg_2.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_distancetoavg_2, "nud_distancetoavg_2");
            this.nud_distancetoavg_2.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_distancetoavg_2.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_distancetoavg_2.Name = "nud_distancetoavg_2";
            this.nud_distancetoavg_2.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_offset2
            // 
            this.nud_offset2.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_offset2, "nud_offset2");
            this.nud_offset2.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_offset2.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_offset2.Name = "nud_offset2";
            this.nud_offset2.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_std2
            // 
            this.nud_std2.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_std2, "nud_std2");
            this.nud_std2.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_std2.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_std2.Name = "nud_std2";
            this.nud_std2.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_range2
            // 
            this.nud_range2.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_range2, "nud_range2");
            this.nud_range2.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_range2.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_range2.Name = "nud_range2";
            this.nud_range2.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // nud_percentual2
            // 
            this.nud_percentual2.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_percentual2, "nud_percentual2");
            this.nud_percentual2.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_percentual2.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_percentual2.Name = "nud_percentual2";
            this.nud_percentual2.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // lb_percentual2
            // 
            resources.ApplyResources(this.lb_percentual2, "lb_percentual2");
            this.lb_percentual2.Name = "lb_percentual2";
            // 
            // lb_range2
            // 
            resources.ApplyResources(this.lb_range2, "lb_range2");
            this.lb_range2.Name = "lb_range2";
            // 
            // lb_distancetoavg2
            // 
            resources.ApplyResources(this.lb_distancetoavg2, "lb_distancetoavg2");
            this.lb_distancetoavg2.Name = "lb_distancetoavg2";
            // 
            // lb_std2
            // 
            resources.ApplyResources(this.lb_std2, "lb_std2");
            this.lb_std2.Name = "lb_std2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nud_offset1);
            this.groupBox1.Controls.Add(this.nud_distancetoavg_1);
            this.groupBox1.Controls.Add(this.lb_std1);
            this.groupBox1.Controls.Add(this.nud_std1);
            this.groupBox1.Controls.Add(this.lb_distancetoavg1);
            this.groupBox1.Controls.Add(this.nud_range1);
            this.groupBox1.Controls.Add(this.lb_range1);
            this.groupBox1.Controls.Add(this.nud_percentual1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lb_percentual1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nud_percentual2);
            this.groupBox2.Controls.Add(this.nud_distancetoavg_2);
            this.groupBox2.Controls.Add(this.lb_std2);
            this.groupBox2.Controls.Add(this.nud_offset2);
            this.groupBox2.Controls.Add(this.nud_std2);
            this.groupBox2.Controls.Add(this.lb_distancetoavg2);
            this.groupBox2.Controls.Add(this.nud_range2);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.lb_range2);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.lb_percentual2);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cbNoiseLevel
            // 
            resources.ApplyResources(this.cbNoiseLevel, "cbNoiseLevel");
            this.cbNoiseLevel.Name = "cbNoiseLevel";
            this.cbNoiseLevel.UseVisualStyleBackColor = true;
            this.cbNoiseLevel.CheckedChanged += new System.EventHandler(this.cbNoiseLevel_CheckedChanged);
            // 
            // nud_ReferenceNoise
            // 
            this.nud_ReferenceNoise.DecimalPlaces = 4;
            resources.ApplyResources(this.nud_ReferenceNoise, "nud_ReferenceNoise");
            this.nud_ReferenceNoise.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nud_ReferenceNoise.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nud_ReferenceNoise.Name = "nud_ReferenceNoise";
            this.nud_ReferenceNoise.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            // 
            // TeachLimitOffsetForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbNoiseLevel);
            this.Controls.Add(this.nud_ReferenceNoise);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radioAdvanced);
            this.Controls.Add(this.radioSimple);
            this.Controls.Add(this.formattedNumericUpDown3);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeachLimitOffsetForm";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.nud_distancetoavg_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_range1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_percentual1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formattedNumericUpDown3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_std1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_distancetoavg_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_offset2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_std2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_range2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_percentual2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ReferenceNoise)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected System.Windows.Forms.Button btnOk;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_distancetoavg_1;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_range1;
        protected System.Windows.Forms.RadioButton radioSimple;
        protected System.Windows.Forms.RadioButton radioAdvanced;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Button btnCancel;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_percentual1;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_offset1;
        protected qualelia.View.Utility.FormattedNumericUpDown formattedNumericUpDown3;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_std1;
        private System.Windows.Forms.Label lb_percentual1;
        private System.Windows.Forms.Label lb_range1;
        private System.Windows.Forms.Label lb_distancetoavg1;
        private System.Windows.Forms.Label lb_std1;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_distancetoavg_2;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_offset2;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_std2;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_range2;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_percentual2;
        private System.Windows.Forms.Label lb_percentual2;
        private System.Windows.Forms.Label lb_range2;
        private System.Windows.Forms.Label lb_distancetoavg2;
        private System.Windows.Forms.Label lb_std2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbNoiseLevel;
        protected qualelia.View.Utility.FormattedNumericUpDown nud_ReferenceNoise;
    }
}
