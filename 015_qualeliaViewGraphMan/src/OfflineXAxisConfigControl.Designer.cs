using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
    public partial class OfflineXAxisConfigControl
    {
        /// <summary> 
        /// Gewünschte Designervariable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.View.GraphMan.OfflineXAxisConfigControl));
            this.lbAxisUnit = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.spFixedRange = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.spRangePerc = new System.Windows.Forms.NumericUpDown();
            this.rbRangeFixed = new System.Windows.Forms.RadioButton();
            this.rbRangePerc = new System.Windows.Forms.RadioButton();
            this.rbRangeFull = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.spScrollPerc = new System.Windows.Forms.NumericUpDown();
            this.rbRangeDouble = new System.Windows.Forms.RadioButton();
            this.rbRangeMove = new System.Windows.Forms.RadioButton();
            this.rbRangeScroll = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.ckShowLengthUnit = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spFixedRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRangePerc)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spScrollPerc)).BeginInit();
            this.SuspendLayout();
            // 
            // lbAxisUnit
            // 
            resources.ApplyResources(this.lbAxisUnit, "lbAxisUnit");
            this.lbAxisUnit.Name = "lbAxisUnit";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.spFixedRange);
            this.panel1.Controls.Add(this.lbAxisUnit);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.spRangePerc);
            this.panel1.Controls.Add(this.rbRangeFixed);
            this.panel1.Controls.Add(this.rbRangePerc);
            this.panel1.Controls.Add(this.rbRangeFull);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Name = "panel1";
            // 
            // spFixedRange
            // 
            resources.ApplyResources(this.spFixedRange, "spFixedRange");
            this.spFixedRange.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spFixedRange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spFixedRange.Name = "spFixedRange";
            this.spFixedRange.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // spRangePerc
            // 
            resources.ApplyResources(this.spRangePerc, "spRangePerc");
            this.spRangePerc.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spRangePerc.Name = "spRangePerc";
            this.spRangePerc.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rbRangeFixed
            // 
            resources.ApplyResources(this.rbRangeFixed, "rbRangeFixed");
            this.rbRangeFixed.Name = "rbRangeFixed";
            this.rbRangeFixed.TabStop = true;
            this.rbRangeFixed.UseVisualStyleBackColor = true;
            // 
            // rbRangePerc
            // 
            resources.ApplyResources(this.rbRangePerc, "rbRangePerc");
            this.rbRangePerc.Name = "rbRangePerc";
            this.rbRangePerc.TabStop = true;
            this.rbRangePerc.UseVisualStyleBackColor = true;
            // 
            // rbRangeFull
            // 
            resources.ApplyResources(this.rbRangeFull, "rbRangeFull");
            this.rbRangeFull.Name = "rbRangeFull";
            this.rbRangeFull.TabStop = true;
            this.rbRangeFull.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.spScrollPerc);
            this.panel3.Controls.Add(this.rbRangeDouble);
            this.panel3.Controls.Add(this.rbRangeMove);
            this.panel3.Controls.Add(this.rbRangeScroll);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Name = "panel3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spScrollPerc
            // 
            resources.ApplyResources(this.spScrollPerc, "spScrollPerc");
            this.spScrollPerc.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spScrollPerc.Name = "spScrollPerc";
            this.spScrollPerc.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // rbRangeDouble
            // 
            resources.ApplyResources(this.rbRangeDouble, "rbRangeDouble");
            this.rbRangeDouble.Name = "rbRangeDouble";
            this.rbRangeDouble.TabStop = true;
            this.rbRangeDouble.UseVisualStyleBackColor = true;
            // 
            // rbRangeMove
            // 
            resources.ApplyResources(this.rbRangeMove, "rbRangeMove");
            this.rbRangeMove.Name = "rbRangeMove";
            this.rbRangeMove.TabStop = true;
            this.rbRangeMove.UseVisualStyleBackColor = true;
            // 
            // rbRangeScroll
            // 
            resources.ApplyResources(this.rbRangeScroll, "rbRangeScroll");
            this.rbRangeScroll.Name = "rbRangeScroll";
            this.rbRangeScroll.TabStop = true;
            this.rbRangeScroll.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ckShowLengthUnit
            // 
            resources.ApplyResources(this.ckShowLengthUnit, "ckShowLengthUnit");
            this.ckShowLengthUnit.Name = "ckShowLengthUnit";
            this.ckShowLengthUnit.UseVisualStyleBackColor = true;
            // 
            // OfflineXAxisConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckShowLengthUnit);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Name = "OfflineXAxisConfigControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spFixedRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRangePerc)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spScrollPerc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lbAxisUnit;
        private Label label3;
        private Panel panel1;
        private NumericUpDown spFixedRange;
        private Label label1;
        private NumericUpDown spRangePerc;
        private RadioButton rbRangeFixed;
        private RadioButton rbRangePerc;
        private RadioButton rbRangeFull;
        private Panel panel3;
        private Label label4;
        private NumericUpDown spScrollPerc;
        private RadioButton rbRangeDouble;
        private RadioButton rbRangeMove;
        private RadioButton rbRangeScroll;
        private Label label6;
        private CheckBox ckShowLengthUnit;
    }
}
