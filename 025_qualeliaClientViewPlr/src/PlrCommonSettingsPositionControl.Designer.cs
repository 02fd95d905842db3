namespace qualelia.Client.View.Plr
{
    partial class PlrCommonSettingsPositionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbDynamicX;
        private System.Windows.Forms.NumericUpDown numMaxPosX;
        private System.Windows.Forms.NumericUpDown numMinPosX;
        private System.Windows.Forms.ComboBox cbDummyX;
        private System.Windows.Forms.Label lbPosMaxX;
        private System.Windows.Forms.Label lbPosMinX;
        private System.Windows.Forms.Label lbSignMaxX;
        private System.Windows.Forms.Label lbSignMinX;
        private System.Windows.Forms.Label lbPositionX;
        private System.Windows.Forms.Label lbSignalX;
        private System.Windows.Forms.CheckBox ckInvertX;
        private System.Windows.Forms.ComboBox cbDynMaxDummyX;
        private System.Windows.Forms.ComboBox cbDynMinDummyX;
        private System.Windows.Forms.GroupBox gbDynamicY;
        private System.Windows.Forms.CheckBox ckInvertY;
        private System.Windows.Forms.ComboBox cbDynMaxDummyY;
        private System.Windows.Forms.ComboBox cbDynMinDummyY;
        private System.Windows.Forms.NumericUpDown numMaxPosY;
        private System.Windows.Forms.NumericUpDown numMinPosY;
        private System.Windows.Forms.ComboBox cbDummyY;
        private System.Windows.Forms.Label lbPosMaxY;
        private System.Windows.Forms.Label lbPosMinY;
        private System.Windows.Forms.Label lbSignMaxY;
        private System.Windows.Forms.Label lbSignMinY;
        private System.Windows.Forms.Label lbPositionY;
        private System.Windows.Forms.Label lbSignalY;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlrCommonSettingsPositionControl));
            this.gbDynamicX = new System.Windows.Forms.GroupBox();
            this.ckInvertX = new System.Windows.Forms.CheckBox();
            this.cbDynMaxDummyX = new System.Windows.Forms.ComboBox();
            this.cbDynMinDummyX = new System.Windows.Forms.ComboBox();
            this.numMaxPosX = new System.Windows.Forms.NumericUpDown();
            this.numMinPosX = new System.Windows.Forms.NumericUpDown();
            this.cbDummyX = new System.Windows.Forms.ComboBox();
            this.lbPosMaxX = new System.Windows.Forms.Label();
            this.lbPosMinX = new System.Windows.Forms.Label();
            this.lbSignMaxX = new System.Windows.Forms.Label();
            this.lbSignMinX = new System.Windows.Forms.Label();
            this.lbPositionX = new System.Windows.Forms.Label();
            this.lbSignalX = new System.Windows.Forms.Label();
            this.gbDynamicY = new System.Windows.Forms.GroupBox();
            this.ckInvertY = new System.Windows.Forms.CheckBox();
            this.cbDynMaxDummyY = new System.Windows.Forms.ComboBox();
            this.cbDynMinDummyY = new System.Windows.Forms.ComboBox();
            this.numMaxPosY = new System.Windows.Forms.NumericUpDown();
            this.numMinPosY = new System.Windows.Forms.NumericUpDown();
            this.cbDummyY = new System.Windows.Forms.ComboBox();
            this.lbPosMaxY = new System.Windows.Forms.Label();
            this.lbPosMinY = new System.Windows.Forms.Label();
            this.lbSignMaxY = new System.Windows.Forms.Label();
            this.lbSignMinY = new System.Windows.Forms.Label();
            this.lbPositionY = new System.Windows.Forms.Label();
            this.lbSignalY = new System.Windows.Forms.Label();
            this.gbDynamicX.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPosX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPosX)).BeginInit();
            this.gbDynamicY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPosY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPosY)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDynamicX
            // 
            this.gbDynamicX.Controls.Add(this.ckInvertX);
            this.gbDynamicX.Controls.Add(this.cbDynMaxDummyX);
            this.gbDynamicX.Controls.Add(this.cbDynMinDummyX);
            this.gbDynamicX.Controls.Add(this.numMaxPosX);
            this.gbDynamicX.Controls.Add(this.numMinPosX);
            this.gbDynamicX.Controls.Add(this.cbDummyX);
            this.gbDynamicX.Controls.Add(this.lbPosMaxX);
            this.gbDynamicX.Controls.Add(this.lbPosMinX);
            this.gbDynamicX.Controls.Add(this.lbSignMaxX);
            this.gbDynamicX.Controls.Add(this.lbSignMinX);
            this.gbDynamicX.Controls.Add(this.lbPositionX);
            this.gbDynamicX.Controls.Add(this.lbSignalX);
            resources.ApplyResources(this.gbDynamicX, "gbDynamicX");
            this.gbDynamicX.Name = "gbDynamicX";
            this.gbDynamicX.TabStop = false;
            // 
            // ckInvertX
            // 
            resources.ApplyResources(this.ckInvertX, "ckInvertX");
            this.ckInvertX.Name = "ckInvertX";
            this.ckInvertX.UseVisualStyleBackColor = true;
            // 
            // cbDynMaxDummyX
            // 
            this.cbDynMaxDummyX.FormattingEnabled = true;
            resources.ApplyResources(this.cbDynMaxDummyX, "cbDynMaxDummyX");
            this.cbDynMaxDummyX.Name = "cbDynMaxDummyX";
            // 
            // cbDynMinDummyX
            // 
            this.cbDynMinDummyX.FormattingEnabled = true;
            resources.ApplyResources(this.cbDynMinDummyX, "cbDynMinDummyX");
            this.cbDynMinDummyX.Name = "cbDynMinDummyX";
            // 
            // numMaxPosX
            // 
            resources.ApplyResources(this.numMaxPosX, "numMaxPosX");
            this.numMaxPosX.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numMaxPosX.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.numMaxPosX.Name = "numMaxPosX";
            // 
            // numMinPosX
            // 
            resources.ApplyResources(this.numMinPosX, "numMinPosX");
            this.numMinPosX.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numMinPosX.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.numMinPosX.Name = "numMinPosX";
            this.numMinPosX.ValueChanged += new System.EventHandler(this.numMinPosX_ValueChanged);
            // 
            // cbDummyX
            // 
            resources.ApplyResources(this.cbDummyX, "cbDummyX");
            this.cbDummyX.FormattingEnabled = true;
            this.cbDummyX.Name = "cbDummyX";
            // 
            // lbPosMaxX
            // 
            resources.ApplyResources(this.lbPosMaxX, "lbPosMaxX");
            this.lbPosMaxX.Name = "lbPosMaxX";
            // 
            // lbPosMinX
            // 
            resources.ApplyResources(this.lbPosMinX, "lbPosMinX");
            this.lbPosMinX.Name = "lbPosMinX";
            // 
            // lbSignMaxX
            // 
            resources.ApplyResources(this.lbSignMaxX, "lbSignMaxX");
            this.lbSignMaxX.Name = "lbSignMaxX";
            // 
            // lbSignMinX
            // 
            resources.ApplyResources(this.lbSignMinX, "lbSignMinX");
            this.lbSignMinX.Name = "lbSignMinX";
            // 
            // lbPositionX
            // 
            resources.ApplyResources(this.lbPositionX, "lbPositionX");
            this.lbPositionX.Name = "lbPositionX";
            // 
            // lbSignalX
            // 
            resources.ApplyResources(this.lbSignalX, "lbSignalX");
            this.lbSignalX.Name = "lbSignalX";
            // 
            // gbDynamicY
            // 
            this.gbDynamicY.Controls.Add(this.ckInvertY);
            this.gbDynamicY.Controls.Add(this.cbDynMaxDummyY);
            this.gbDynamicY.Controls.Add(this.cbDynMinDummyY);
            this.gbDynamicY.Controls.Add(this.numMaxPosY);
            this.gbDynamicY.Controls.Add(this.numMinPosY);
            this.gbDynamicY.Controls.Add(this.cbDummyY);
            this.gbDynamicY.Controls.Add(this.lbPosMaxY);
            this.gbDynamicY.Controls.Add(this.lbPosMinY);
            this.gbDynamicY.Controls.Add(this.lbSignMaxY);
            this.gbDynamicY.Controls.Add(this.lbSignMinY);
            this.gbDynamicY.Controls.Add(this.lbPositionY);
            this.gbDynamicY.Controls.Add(this.lbSignalY);
            resources.ApplyResources(this.gbDynamicY, "gbDynamicY");
            this.gbDynamicY.Name = "gbDynamicY";
            this.gbDynamicY.TabStop = false;
            // 
            // ckInvertY
            // 
            resources.ApplyResources(this.ckInvertY, "ckInvertY");
            this.ckInvertY.Name = "ckInvertY";
            this.ckInvertY.UseVisualStyleBackColor = true;
            // 
            // cbDynMaxDummyY
            // 
            this.cbDynMaxDummyY.FormattingEnabled = true;
            resources.ApplyResources(this.cbDynMaxDummyY, "cbDynMaxDummyY");
            this.cbDynMaxDummyY.Name = "cbDynMaxDummyY";
            // 
            // cbDynMinDummyY
            // 
            this.cbDynMinDummyY.FormattingEnabled = true;
            resources.ApplyResources(this.cbDynMinDummyY, "cbDynMinDummyY");
            this.cbDynMinDummyY.Name = "cbDynMinDummyY";
            // 
            // numMaxPosY
            // 
            resources.ApplyResources(this.numMaxPosY, "numMaxPosY");
            this.numMaxPosY.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numMaxPosY.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.numMaxPosY.Name = "numMaxPosY";
            // 
            // numMinPosY
            // 
            resources.ApplyResources(this.numMinPosY, "numMinPosY");
            this.numMinPosY.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numMinPosY.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.numMinPosY.Name = "numMinPosY";
            this.numMinPosY.ValueChanged += new System.EventHandler(this.numMinPosY_ValueChanged);
            // 
            // cbDummyY
            // 
            resources.ApplyResources(this.cbDummyY, "cbDummyY");
            this.cbDummyY.FormattingEnabled = true;
            this.cbDummyY.Name = "cbDummyY";
            // 
            // lbPosMaxY
            // 
            resources.ApplyResources(this.lbPosMaxY, "lbPosMaxY");
            this.lbPosMaxY.Name = "lbPosMaxY";
            // 
            // lbPosMinY
            // 
            resources.ApplyResources(this.lbPosMinY, "lbPosMinY");
            this.lbPosMinY.Name = "lbPosMinY";
            // 
            // lbSignMaxY
            // 
            resources.ApplyResources(this.lbSignMaxY, "lbSignMaxY");
            this.lbSignMaxY.Name = "lbSignMaxY";
            // 
            // lbSignMinY
            // 
            resources.ApplyResources(this.lbSignMinY, "lbSignMinY");
            this.lbSignMinY.Name = "lbSignMinY";
            // 
            // lbPositionY
            // 
            resources.ApplyResources(this.lbPositionY, "lbPositionY");
            this.lbPositionY.Name = "lbPositionY";
            // 
            // lbSignalY
            // 
            resources.ApplyResources(this.lbSignalY, "lbSignalY");
            this.lbSignalY.Name = "lbSignalY";
            // 
            // PlrCommonSettingsPositionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDynamicY);
            this.Controls.Add(this.gbDynamicX);
            this.Name = "PlrCommonSettingsPositionControl";
            this.SizeChanged += new System.EventHandler(this.PlrCommonSettingsPositionControl_SizeChanged);
            this.gbDynamicX.ResumeLayout(false);
            this.gbDynamicX.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPosX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPosX)).EndInit();
            this.gbDynamicY.ResumeLayout(false);
            this.gbDynamicY.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPosY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPosY)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
