namespace qualelia.Client.View.Plr
{
    partial class PlrCommonSettingsGeneralControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbHeight;
        private System.Windows.Forms.Label lbWidth;
        private System.Windows.Forms.NumericUpDown spHeight;
        private System.Windows.Forms.NumericUpDown spWidth;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlrCommonSettingsGeneralControl));
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.lbHeight = new System.Windows.Forms.Label();
            this.lbWidth = new System.Windows.Forms.Label();
            this.spHeight = new System.Windows.Forms.NumericUpDown();
            this.spWidth = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.spHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // lbHeight
            // 
            resources.ApplyResources(this.lbHeight, "lbHeight");
            this.lbHeight.Name = "lbHeight";
            // 
            // lbWidth
            // 
            resources.ApplyResources(this.lbWidth, "lbWidth");
            this.lbWidth.Name = "lbWidth";
            // 
            // spHeight
            // 
            resources.ApplyResources(this.spHeight, "spHeight");
            this.spHeight.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.spHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.spHeight.Name = "spHeight";
            this.spHeight.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // spWidth
            // 
            resources.ApplyResources(this.spWidth, "spWidth");
            this.spWidth.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.spWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.spWidth.Name = "spWidth";
            this.spWidth.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // PlrCommonSettingsGeneralControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbHeight);
            this.Controls.Add(this.lbWidth);
            this.Controls.Add(this.spHeight);
            this.Controls.Add(this.spWidth);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.tbName);
            this.Name = "PlrCommonSettingsGeneralControl";
            ((System.ComponentModel.ISupportInitialize)(this.spHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
