namespace PhasorDiagram
{
    partial class ControlVisualProperties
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlVisualProperties));
            this.lbPhase1 = new System.Windows.Forms.Label();
            this.btnColorPhase1 = new qualelia.View.Utility.ButtonColorEdit();
            this.gbColors = new System.Windows.Forms.GroupBox();
            this.btnColorPhaseN = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorPhaseS = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorPhase3 = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorPhaseQ = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorPhase2 = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorPhaseP = new qualelia.View.Utility.ButtonColorEdit();
            this.lbPhaseN = new System.Windows.Forms.Label();
            this.lbPhase3 = new System.Windows.Forms.Label();
            this.lbPhase2 = new System.Windows.Forms.Label();
            this.lbS = new System.Windows.Forms.Label();
            this.lbQ = new System.Windows.Forms.Label();
            this.lbP = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudArrowSizePhasor = new System.Windows.Forms.NumericUpDown();
            this.nudPenWidthPhasor = new System.Windows.Forms.NumericUpDown();
            this.lbArrowSizePhasor = new System.Windows.Forms.Label();
            this.lbPenWidthPhasor = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudPenWidthPower = new System.Windows.Forms.NumericUpDown();
            this.nudArrowSizePower = new System.Windows.Forms.NumericUpDown();
            this.lbArrowSizePower = new System.Windows.Forms.Label();
            this.lbPenWidthPower = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.nudArrowSizeUnbalance = new System.Windows.Forms.NumericUpDown();
            this.nudPenWidthUnbalance = new System.Windows.Forms.NumericUpDown();
            this.lbArrowSizeUnbalance = new System.Windows.Forms.Label();
            this.lbPenWidthUnbalance = new System.Windows.Forms.Label();
            this.btnDefaultValues = new System.Windows.Forms.Button();
            this.gbDefaults = new System.Windows.Forms.GroupBox();
            this.gbColors.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizePhasor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthPhasor)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizePower)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizeUnbalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthUnbalance)).BeginInit();
            this.gbDefaults.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbPhase1
            // 
            resources.ApplyResources(this.lbPhase1, "lbPhase1");
            this.lbPhase1.Name = "lbPhase1";
            // 
            // btnColorPhase1
            // 
            this.btnColorPhase1.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhase1, "btnColorPhase1");
            this.btnColorPhase1.Name = "btnColorPhase1";
            this.btnColorPhase1.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhase1.UseVisualStyleBackColor = true;
            // 
            // gbColors
            // 
            resources.ApplyResources(this.gbColors, "gbColors");
            this.gbColors.Controls.Add(this.btnColorPhaseN);
            this.gbColors.Controls.Add(this.btnColorPhaseS);
            this.gbColors.Controls.Add(this.btnColorPhase3);
            this.gbColors.Controls.Add(this.btnColorPhaseQ);
            this.gbColors.Controls.Add(this.btnColorPhase2);
            this.gbColors.Controls.Add(this.btnColorPhaseP);
            this.gbColors.Controls.Add(this.btnColorPhase1);
            this.gbColors.Controls.Add(this.lbPhaseN);
            this.gbColors.Controls.Add(this.lbPhase3);
            this.gbColors.Controls.Add(this.lbPhase2);
            this.gbColors.Controls.Add(this.lbS);
            this.gbColors.Controls.Add(this.lbQ);
            this.gbColors.Controls.Add(this.lbP);
            this.gbColors.Controls.Add(this.lbPhase1);
            this.gbColors.Name = "gbColors";
            this.gbColors.TabStop = false;
            // 
            // btnColorPhaseN
            // 
            this.btnColorPhaseN.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhaseN, "btnColorPhaseN");
            this.btnColorPhaseN.Name = "btnColorPhaseN";
            this.btnColorPhaseN.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhaseN.UseVisualStyleBackColor = true;
            // 
            // btnColorPhaseS
            // 
            this.btnColorPhaseS.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhaseS, "btnColorPhaseS");
            this.btnColorPhaseS.Name = "btnColorPhaseS";
            this.btnColorPhaseS.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhaseS.UseVisualStyleBackColor = true;
            // 
            // btnColorPhase3
            // 
            this.btnColorPhase3.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhase3, "btnColorPhase3");
            this.btnColorPhase3.Name = "btnColorPhase3";
            this.btnColorPhase3.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhase3.UseVisualStyleBackColor = true;
            // 
            // btnColorPhaseQ
            // 
            this.btnColorPhaseQ.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhaseQ, "btnColorPhaseQ");
            this.btnColorPhaseQ.Name = "btnColorPhaseQ";
            this.btnColorPhaseQ.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhaseQ.UseVisualStyleBackColor = true;
            // 
            // btnColorPhase2
            // 
            this.btnColorPhase2.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhase2, "btnColorPhase2");
            this.btnColorPhase2.Name = "btnColorPhase2";
            this.btnColorPhase2.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhase2.UseVisualStyleBackColor = true;
            // 
            // btnColorPhaseP
            // 
            this.btnColorPhaseP.AllowTransparant = false;
            resources.ApplyResources(this.btnColorPhaseP, "btnColorPhaseP");
            this.btnColorPhaseP.Name = "btnColorPhaseP";
            this.btnColorPhaseP.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorPhaseP.UseVisualStyleBackColor = true;
            // 
            // lbPhaseN
            // 
            resources.ApplyResources(this.lbPhaseN, "lbPhaseN");
            this.lbPhaseN.Name = "lbPhaseN";
            // 
            // lbPhase3
            // 
            resources.ApplyResources(this.lbPhase3, "lbPhase3");
            this.lbPhase3.Name = "lbPhase3";
            // 
            // lbPhase2
            // 
            resources.ApplyResources(this.lbPhase2, "lbPhase2");
            this.lbPhase2.Name = "lbPhase2";
            // 
            // lbS
            // 
            resources.ApplyResources(this.lbS, "lbS");
            this.lbS.Name = "lbS";
            // 
            // lbQ
            // 
            resources.ApplyResources(this.lbQ, "lbQ");
            this.lbQ.Name = "lbQ";
            // 
            // lbP
            // 
            resources.ApplyResources(this.lbP, "lbP");
            this.lbP.Name = "lbP";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudArrowSizePhasor);
            this.groupBox1.Controls.Add(this.nudPenWidthPhasor);
            this.groupBox1.Controls.Add(this.lbArrowSizePhasor);
            this.groupBox1.Controls.Add(this.lbPenWidthPhasor);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // nudArrowSizePhasor
            // 
            resources.ApplyResources(this.nudArrowSizePhasor, "nudArrowSizePhasor");
            this.nudArrowSizePhasor.Name = "nudArrowSizePhasor";
            // 
            // nudPenWidthPhasor
            // 
            resources.ApplyResources(this.nudPenWidthPhasor, "nudPenWidthPhasor");
            this.nudPenWidthPhasor.Name = "nudPenWidthPhasor";
            // 
            // lbArrowSizePhasor
            // 
            resources.ApplyResources(this.lbArrowSizePhasor, "lbArrowSizePhasor");
            this.lbArrowSizePhasor.Name = "lbArrowSizePhasor";
            // 
            // lbPenWidthPhasor
            // 
            resources.ApplyResources(this.lbPenWidthPhasor, "lbPenWidthPhasor");
            this.lbPenWidthPhasor.Name = "lbPenWidthPhasor";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nudPenWidthPower);
            this.groupBox2.Controls.Add(this.nudArrowSizePower);
            this.groupBox2.Controls.Add(this.lbArrowSizePower);
            this.groupBox2.Controls.Add(this.lbPenWidthPower);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // nudPenWidthPower
            // 
            resources.ApplyResources(this.nudPenWidthPower, "nudPenWidthPower");
            this.nudPenWidthPower.Name = "nudPenWidthPower";
            // 
            // nudArrowSizePower
            // 
            resources.ApplyResources(this.nudArrowSizePower, "nudArrowSizePower");
            this.nudArrowSizePower.Name = "nudArrowSizePower";
            // 
            // lbArrowSizePower
            // 
            resources.ApplyResources(this.lbArrowSizePower, "lbArrowSizePower");
            this.lbArrowSizePower.Name = "lbArrowSizePower";
            // 
            // lbPenWidthPower
            // 
            resources.ApplyResources(this.lbPenWidthPower, "lbPenWidthPower");
            this.lbPenWidthPower.Name = "lbPenWidthPower";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.nudArrowSizeUnbalance);
            this.groupBox3.Controls.Add(this.nudPenWidthUnbalance);
            this.groupBox3.Controls.Add(this.lbArrowSizeUnbalance);
            this.groupBox3.Controls.Add(this.lbPenWidthUnbalance);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // nudArrowSizeUnbalance
            // 
            resources.ApplyResources(this.nudArrowSizeUnbalance, "nudArrowSizeUnbalance");
            this.nudArrowSizeUnbalance.Name = "nudArrowSizeUnbalance";
            // 
            // nudPenWidthUnbalance
            // 
            resources.ApplyResources(this.nudPenWidthUnbalance, "nudPenWidthUnbalance");
            this.nudPenWidthUnbalance.Name = "nudPenWidthUnbalance";
            // 
            // lbArrowSizeUnbalance
            // 
            resources.ApplyResources(this.lbArrowSizeUnbalance, "lbArrowSizeUnbalance");
            this.lbArrowSizeUnbalance.Name = "lbArrowSizeUnbalance";
            // 
            // lbPenWidthUnbalance
            // 
            resources.ApplyResources(this.lbPenWidthUnbalance, "lbPenWidthUnbalance");
            this.lbPenWidthUnbalance.Name = "lbPenWidthUnbalance";
            // 
            // btnDefaultValues
            // 
            resources.ApplyResources(this.btnDefaultValues, "btnDefaultValues");
            this.btnDefaultValues.Name = "btnDefaultValues";
            this.btnDefaultValues.UseVisualStyleBackColor = true;
            this.btnDefaultValues.Click += new System.EventHandler(this.btnDefaults_Click);
            // 
            // gbDefaults
            // 
            resources.ApplyResources(this.gbDefaults, "gbDefaults");
            this.gbDefaults.Controls.Add(this.btnDefaultValues);
            this.gbDefaults.Name = "gbDefaults";
            this.gbDefaults.TabStop = false;
            // 
            // ControlVisualProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDefaults);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbColors);
            this.Name = "ControlVisualProperties";
            this.gbColors.ResumeLayout(false);
            this.gbColors.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizePhasor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthPhasor)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizePower)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrowSizeUnbalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPenWidthUnbalance)).EndInit();
            this.gbDefaults.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbPhase1;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhase1;
        private System.Windows.Forms.GroupBox gbColors;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhase3;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhase2;
        private System.Windows.Forms.Label lbPhase3;
        private System.Windows.Forms.Label lbPhase2;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhaseN;
        private System.Windows.Forms.Label lbPhaseN;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhaseS;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhaseQ;
        private qualelia.View.Utility.ButtonColorEdit btnColorPhaseP;
        private System.Windows.Forms.Label lbP;
        private System.Windows.Forms.Label lbS;
        private System.Windows.Forms.Label lbQ;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudArrowSizePhasor;
        private System.Windows.Forms.NumericUpDown nudPenWidthPhasor;
        private System.Windows.Forms.Label lbArrowSizePhasor;
        private System.Windows.Forms.Label lbPenWidthPhasor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown nudPenWidthPower;
        private System.Windows.Forms.NumericUpDown nudArrowSizePower;
        private System.Windows.Forms.Label lbArrowSizePower;
        private System.Windows.Forms.Label lbPenWidthPower;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown nudArrowSizeUnbalance;
        private System.Windows.Forms.NumericUpDown nudPenWidthUnbalance;
        private System.Windows.Forms.Label lbArrowSizeUnbalance;
        private System.Windows.Forms.Label lbPenWidthUnbalance;
        private System.Windows.Forms.Button btnDefaultValues;
        private System.Windows.Forms.GroupBox gbDefaults;
    }
}
