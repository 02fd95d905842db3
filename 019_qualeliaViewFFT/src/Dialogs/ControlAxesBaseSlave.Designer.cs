using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlAxesBaseSlave : UserControl, IViewPropertyControl2
    {
        private IContainer components;

        private System.Windows.Forms.GroupBox gbBaseAxes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioLog;
        private System.Windows.Forms.RadioButton radioLin;
        private System.Windows.Forms.Label label3;
        private FormattedNumericUpDown udManualMax;
        private System.Windows.Forms.Label label2;
        private FormattedNumericUpDown udManualMin;
        private System.Windows.Forms.CheckBox checkManual;
        private System.Windows.Forms.Label lblUnitMax;
        private System.Windows.Forms.Label lblUnitMin;
        private System.Windows.Forms.CheckBox checkSyncScale;
        private CheckBox cbInvertScale;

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

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxesBaseSlave));
            this.gbBaseAxes = new System.Windows.Forms.GroupBox();
            this.cbInvertScale = new System.Windows.Forms.CheckBox();
            this.checkSyncScale = new System.Windows.Forms.CheckBox();
            this.lblUnitMax = new System.Windows.Forms.Label();
            this.lblUnitMin = new System.Windows.Forms.Label();
            this.checkManual = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.udManualMax = new FormattedNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.udManualMin = new FormattedNumericUpDown();
            this.radioLin = new System.Windows.Forms.RadioButton();
            this.radioLog = new System.Windows.Forms.RadioButton();
            this.gbBaseAxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).BeginInit();
            this.SuspendLayout();
            // 
            // gbBaseAxes
            // 
            resources.ApplyResources(this.gbBaseAxes, "gbBaseAxes");
            this.gbBaseAxes.Controls.Add(this.cbInvertScale);
            this.gbBaseAxes.Controls.Add(this.checkSyncScale);
            this.gbBaseAxes.Controls.Add(this.lblUnitMax);
            this.gbBaseAxes.Controls.Add(this.lblUnitMin);
            this.gbBaseAxes.Controls.Add(this.checkManual);
            this.gbBaseAxes.Controls.Add(this.label3);
            this.gbBaseAxes.Controls.Add(this.udManualMax);
            this.gbBaseAxes.Controls.Add(this.label2);
            this.gbBaseAxes.Controls.Add(this.label1);
            this.gbBaseAxes.Controls.Add(this.udManualMin);
            this.gbBaseAxes.Controls.Add(this.radioLin);
            this.gbBaseAxes.Controls.Add(this.radioLog);
            this.gbBaseAxes.Name = "gbBaseAxes";
            this.gbBaseAxes.TabStop = false;
            // 
            // cbInvertScale
            // 
            resources.ApplyResources(this.cbInvertScale, "cbInvertScale");
            this.cbInvertScale.Name = "cbInvertScale";
            this.cbInvertScale.UseVisualStyleBackColor = true;
            // 
            // checkSyncScale
            // 
            resources.ApplyResources(this.checkSyncScale, "checkSyncScale");
            this.checkSyncScale.Name = "checkSyncScale";
            this.checkSyncScale.UseVisualStyleBackColor = true;
            this.checkSyncScale.CheckedChanged += new System.EventHandler(this.checkSyncScale_CheckedChanged);
            // 
            // lblUnitMax
            // 
            resources.ApplyResources(this.lblUnitMax, "lblUnitMax");
            this.lblUnitMax.Name = "lblUnitMax";
            // 
            // lblUnitMin
            // 
            resources.ApplyResources(this.lblUnitMin, "lblUnitMin");
            this.lblUnitMin.Name = "lblUnitMin";
            // 
            // checkManual
            // 
            resources.ApplyResources(this.checkManual, "checkManual");
            this.checkManual.Name = "checkManual";
            this.checkManual.UseVisualStyleBackColor = true;
            this.checkManual.CheckedChanged += new System.EventHandler(this.checkManual_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // udManualMax
            // 
            resources.ApplyResources(this.udManualMax, "udManualMax");
            this.udManualMax.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.udManualMax.Name = "udManualMax";
            this.udManualMax.Notation = FormattedNumericUpDown.NotationType.Comma;
            this.udManualMax.ValueChanged += new System.EventHandler(this.udManualMax_ValueChanged);
            this.udManualMax.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMax_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // udManualMin
            // 
            resources.ApplyResources(this.udManualMin, "udManualMin");
            this.udManualMin.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.udManualMin.Name = "udManualMin";
            this.udManualMin.Notation = FormattedNumericUpDown.NotationType.Comma;
            this.udManualMin.ValueChanged += new System.EventHandler(this.udManualMin_ValueChanged);
            this.udManualMin.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMin_Validating);
            // 
            // radioLin
            // 
            resources.ApplyResources(this.radioLin, "radioLin");
            this.radioLin.Name = "radioLin";
            this.radioLin.TabStop = true;
            this.radioLin.UseVisualStyleBackColor = true;
            // 
            // radioLog
            // 
            resources.ApplyResources(this.radioLog, "radioLog");
            this.radioLog.Name = "radioLog";
            this.radioLog.TabStop = true;
            this.radioLog.UseVisualStyleBackColor = true;
            // 
            // ControlAxesBaseSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbBaseAxes);
            this.Name = "ControlAxesBaseSlave";
            this.gbBaseAxes.ResumeLayout(false);
            this.gbBaseAxes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
