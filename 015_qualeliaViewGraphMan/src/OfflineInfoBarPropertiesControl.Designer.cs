namespace qualelia.View.GraphMan
{
    partial class OfflineInfoBarPropertiesControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfflineInfoBarPropertiesControl));
            this.InfoBarPropertyGroupBox = new System.Windows.Forms.GroupBox();
            this.tbPropertyPanel = new System.Windows.Forms.Panel();
            this.ceFontColor = new qualelia.View.Utility.ButtonColorEdit();
            this.lbFontColor = new System.Windows.Forms.Label();
            this.rbAlignRight = new System.Windows.Forms.RadioButton();
            this.rbAlignCenter = new System.Windows.Forms.RadioButton();
            this.rbAlignLeft = new System.Windows.Forms.RadioButton();
            this.lbAlignment = new System.Windows.Forms.Label();
            this.tbFontDummy = new System.Windows.Forms.TextBox();
            this.lbFont = new System.Windows.Forms.Label();
            this.ceBackColor = new qualelia.View.Utility.ButtonColorEdit();
            this.lbColor = new System.Windows.Forms.Label();
            this.checkBoxShowInfoBar = new System.Windows.Forms.CheckBox();
            this.cbShowFullPath = new System.Windows.Forms.CheckBox();
            this.InfoBarPropertyGroupBox.SuspendLayout();
            this.tbPropertyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // InfoBarPropertyGroupBox
            // 
            resources.ApplyResources(this.InfoBarPropertyGroupBox, "InfoBarPropertyGroupBox");
            this.InfoBarPropertyGroupBox.Controls.Add(this.cbShowFullPath);
            this.InfoBarPropertyGroupBox.Controls.Add(this.tbPropertyPanel);
            this.InfoBarPropertyGroupBox.Controls.Add(this.checkBoxShowInfoBar);
            this.InfoBarPropertyGroupBox.Name = "InfoBarPropertyGroupBox";
            this.InfoBarPropertyGroupBox.TabStop = false;
            // 
            // tbPropertyPanel
            // 
            resources.ApplyResources(this.tbPropertyPanel, "tbPropertyPanel");
            this.tbPropertyPanel.Controls.Add(this.ceFontColor);
            this.tbPropertyPanel.Controls.Add(this.lbFontColor);
            this.tbPropertyPanel.Controls.Add(this.rbAlignRight);
            this.tbPropertyPanel.Controls.Add(this.rbAlignCenter);
            this.tbPropertyPanel.Controls.Add(this.rbAlignLeft);
            this.tbPropertyPanel.Controls.Add(this.lbAlignment);
            this.tbPropertyPanel.Controls.Add(this.tbFontDummy);
            this.tbPropertyPanel.Controls.Add(this.lbFont);
            this.tbPropertyPanel.Controls.Add(this.ceBackColor);
            this.tbPropertyPanel.Controls.Add(this.lbColor);
            this.tbPropertyPanel.Name = "tbPropertyPanel";
            // 
            // ceFontColor
            // 
            this.ceFontColor.AllowTransparant = false;
            resources.ApplyResources(this.ceFontColor, "ceFontColor");
            this.ceFontColor.Name = "ceFontColor";
            this.ceFontColor.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.ceFontColor.UseVisualStyleBackColor = true;
            // 
            // lbFontColor
            // 
            resources.ApplyResources(this.lbFontColor, "lbFontColor");
            this.lbFontColor.Name = "lbFontColor";
            // 
            // rbAlignRight
            // 
            resources.ApplyResources(this.rbAlignRight, "rbAlignRight");
            this.rbAlignRight.Image = global::qualelia.View.GraphMan.Properties.Resources.text_align_right;
            this.rbAlignRight.Name = "rbAlignRight";
            this.rbAlignRight.TabStop = true;
            this.rbAlignRight.UseVisualStyleBackColor = true;
            // 
            // rbAlignCenter
            // 
            resources.ApplyResources(this.rbAlignCenter, "rbAlignCenter");
            this.rbAlignCenter.Image = global::qualelia.View.GraphMan.Properties.Resources.text_align_center;
            this.rbAlignCenter.Name = "rbAlignCenter";
            this.rbAlignCenter.TabStop = true;
            this.rbAlignCenter.UseVisualStyleBackColor = true;
            // 
            // rbAlignLeft
            // 
            resources.ApplyResources(this.rbAlignLeft, "rbAlignLeft");
            this.rbAlignLeft.Image = global::qualelia.View.GraphMan.Properties.Resources.text_align_left;
            this.rbAlignLeft.Name = "rbAlignLeft";
            this.rbAlignLeft.TabStop = true;
            this.rbAlignLeft.UseVisualStyleBackColor = true;
            // 
            // lbAlignment
            // 
            resources.ApplyResources(this.lbAlignment, "lbAlignment");
            this.lbAlignment.Name = "lbAlignment";
            // 
            // tbFontDummy
            // 
            resources.ApplyResources(this.tbFontDummy, "tbFontDummy");
            this.tbFontDummy.Name = "tbFontDummy";
            // 
            // lbFont
            // 
            resources.ApplyResources(this.lbFont, "lbFont");
            this.lbFont.Name = "lbFont";
            // 
            // ceBackColor
            // 
            this.ceBackColor.AllowTransparant = false;
            resources.ApplyResources(this.ceBackColor, "ceBackColor");
            this.ceBackColor.Name = "ceBackColor";
            this.ceBackColor.SelectedColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ceBackColor.UseVisualStyleBackColor = true;
            // 
            // lbColor
            // 
            resources.ApplyResources(this.lbColor, "lbColor");
            this.lbColor.Name = "lbColor";
            // 
            // checkBoxShowInfoBar
            // 
            resources.ApplyResources(this.checkBoxShowInfoBar, "checkBoxShowInfoBar");
            this.checkBoxShowInfoBar.Name = "checkBoxShowInfoBar";
            this.checkBoxShowInfoBar.UseVisualStyleBackColor = true;
            // 
            // cbShowFullPath
            // 
            resources.ApplyResources(this.cbShowFullPath, "cbShowFullPath");
            this.cbShowFullPath.Name = "cbShowFullPath";
            this.cbShowFullPath.UseVisualStyleBackColor = true;
            // 
            // OfflineInfoBarPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.InfoBarPropertyGroupBox);
            this.Name = "OfflineInfoBarPropertiesControl";
            this.InfoBarPropertyGroupBox.ResumeLayout(false);
            this.InfoBarPropertyGroupBox.PerformLayout();
            this.tbPropertyPanel.ResumeLayout(false);
            this.tbPropertyPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox InfoBarPropertyGroupBox;
        private System.Windows.Forms.CheckBox checkBoxShowInfoBar;
        private System.Windows.Forms.Panel tbPropertyPanel;
        private System.Windows.Forms.Label lbColor;
        private qualelia.View.Utility.ButtonColorEdit ceBackColor;
        private System.Windows.Forms.Label lbFont;
        private System.Windows.Forms.Label lbAlignment;
        private System.Windows.Forms.TextBox tbFontDummy;
        private System.Windows.Forms.RadioButton rbAlignLeft;
        private System.Windows.Forms.RadioButton rbAlignRight;
        private System.Windows.Forms.RadioButton rbAlignCenter;
        private qualelia.View.Utility.ButtonColorEdit ceFontColor;
        private System.Windows.Forms.Label lbFontColor;
        private System.Windows.Forms.CheckBox cbShowFullPath;
    }
}
