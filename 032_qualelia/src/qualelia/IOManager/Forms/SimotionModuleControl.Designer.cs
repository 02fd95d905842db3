namespace qualelia.IoManager.Forms
{
    partial class SimotionModuleControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.addPanel = new ColorPanel();
            this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
            this.CommonTabs.SuspendLayout();
            this.commonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl)).BeginInit();
            this._analogSignalsPage.SuspendLayout();
            this._digitalSignalsPage.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CommonTabs
            // 
            this.CommonTabs.Controls.SetChildIndex(this.commonTabPage, 0);
            // 
            // commonTabPage
            // 
            this.commonTabPage.Controls.Add(this.addPanel);
            this.commonTabPage.Controls.SetChildIndex(this.mProperties, 0);
            this.commonTabPage.Controls.SetChildIndex(this.propertyGridControl, 0);
            this.commonTabPage.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // mProperties
            // 
            this.mProperties.Size = new System.Drawing.Size(338, 468);
            // 
            // addPanel
            // 
            this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkEditSymbols);
            this.addPanel.Location = new System.Drawing.Point(16, 481);
            this.addPanel.Name = "addPanel";
            this.addPanel.Size = new System.Drawing.Size(338, 32);
            this.addPanel.TabIndex = 6;
            // 
            // linkEditSymbols
            // 
            this.linkEditSymbols.AutoSize = true;
            this.linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkEditSymbols.Location = new System.Drawing.Point(5, 8);
            this.linkEditSymbols.Name = "linkEditSymbols";
            this.linkEditSymbols.Size = new System.Drawing.Size(80, 17);
            this.linkEditSymbols.TabIndex = 0;
            this.linkEditSymbols.TabStop = true;
            this.linkEditSymbols.Text = "Select symbols";
            this.linkEditSymbols.UseCompatibleTextRendering = true;
            this.linkEditSymbols.Click += new System.EventHandler(this.LinkListLabel3_LinkClicked);
            // 
            // SimotionModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SimotionModuleControl";
            this.CommonTabs.ResumeLayout(false);
            this.commonTabPage.ResumeLayout(false);
            this.commonTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl)).EndInit();
            this._analogSignalsPage.ResumeLayout(false);
            this._digitalSignalsPage.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private ColorPanel addPanel;
        protected System.Windows.Forms.LinkLabel linkEditSymbols;

    }
}
