namespace qualelia.View.FFT.Dialogs
{
    partial class ControlAxesBaseSlaveLimited
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxesBaseSlaveLimited));
            this.gbBaseAxes = new System.Windows.Forms.GroupBox();
            this.lblUnitMax = new System.Windows.Forms.Label();
            this.lblUnitMin = new System.Windows.Forms.Label();
            this.checkManual = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.udManualMax = new qualelia.View.Utility.FormattedNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.udManualMin = new qualelia.View.Utility.FormattedNumericUpDown();
            this.checkBaseUnits = new System.Windows.Forms.CheckBox();
            this.gbBaseAxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).BeginInit();
            this.SuspendLayout();
            // 
            // gbBaseAxes
            // 
            resources.ApplyResources(this.gbBaseAxes, "gbBaseAxes");
            this.gbBaseAxes.Controls.Add(this.lblUnitMax);
            this.gbBaseAxes.Controls.Add(this.lblUnitMin);
            this.gbBaseAxes.Controls.Add(this.checkManual);
            this.gbBaseAxes.Controls.Add(this.label3);
            this.gbBaseAxes.Controls.Add(this.udManualMax);
            this.gbBaseAxes.Controls.Add(this.label2);
            this.gbBaseAxes.Controls.Add(this.udManualMin);
            this.gbBaseAxes.Controls.Add(this.checkBaseUnits);
            this.gbBaseAxes.Name = "gbBaseAxes";
            this.gbBaseAxes.TabStop = false;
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
            this.udManualMax.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.udManualMax.ValueChanged += new System.EventHandler(this.udManualMax_ValueChanged);
            this.udManualMax.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMax_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.udManualMin.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.udManualMin.ValueChanged += new System.EventHandler(this.udManualMin_ValueChanged);
            this.udManualMin.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMin_Validating);
            // 
            // checkBaseUnits
            // 
            resources.ApplyResources(this.checkBaseUnits, "checkBaseUnits");
            this.checkBaseUnits.Name = "checkBaseUnits";
            this.checkBaseUnits.UseVisualStyleBackColor = true;
            // 
            // ControlAxesBaseSlaveLimited
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbBaseAxes);
            this.Name = "ControlAxesBaseSlaveLimited";
            this.gbBaseAxes.ResumeLayout(false);
            this.gbBaseAxes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbBaseAxes;
        private System.Windows.Forms.CheckBox checkBaseUnits;
        private System.Windows.Forms.Label label3;
        private qualelia.View.Utility.FormattedNumericUpDown udManualMax;
        private System.Windows.Forms.Label label2;
        private qualelia.View.Utility.FormattedNumericUpDown udManualMin;
        private System.Windows.Forms.CheckBox checkManual;
        private System.Windows.Forms.Label lblUnitMax;
        private System.Windows.Forms.Label lblUnitMin;
    }
}
