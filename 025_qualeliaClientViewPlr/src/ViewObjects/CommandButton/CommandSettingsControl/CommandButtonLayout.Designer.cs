namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    partial class CommandButtonLayout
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandButtonLayout));
            this.cbLayout = new System.Windows.Forms.ComboBox();
            this.rbPrevious = new System.Windows.Forms.RadioButton();
            this.rbSpecific = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // cbLayout
            // 
            resources.ApplyResources(this.cbLayout, "cbLayout");
            this.cbLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLayout.FormattingEnabled = true;
            this.cbLayout.Name = "cbLayout";
            // 
            // rbPrevious
            // 
            resources.ApplyResources(this.rbPrevious, "rbPrevious");
            this.rbPrevious.Name = "rbPrevious";
            this.rbPrevious.TabStop = true;
            this.rbPrevious.UseVisualStyleBackColor = true;
            this.rbPrevious.CheckedChanged += new System.EventHandler(this.OnRadioChanged);
            // 
            // rbSpecific
            // 
            resources.ApplyResources(this.rbSpecific, "rbSpecific");
            this.rbSpecific.Name = "rbSpecific";
            this.rbSpecific.TabStop = true;
            this.rbSpecific.UseVisualStyleBackColor = true;
            // 
            // CommandButtonLayout
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbSpecific);
            this.Controls.Add(this.rbPrevious);
            this.Controls.Add(this.cbLayout);
            this.Name = "CommandButtonLayout";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbLayout;
        private System.Windows.Forms.RadioButton rbPrevious;
        private System.Windows.Forms.RadioButton rbSpecific;
    }
}
