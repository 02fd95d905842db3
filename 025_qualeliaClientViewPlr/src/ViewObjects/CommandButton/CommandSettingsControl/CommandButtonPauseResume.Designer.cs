namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    partial class CommandButtonPauseResume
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandButtonPauseResume));
            this.rbThis = new System.Windows.Forms.RadioButton();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rbThis
            // 
            resources.ApplyResources(this.rbThis, "rbThis");
            this.rbThis.Name = "rbThis";
            this.rbThis.TabStop = true;
            this.rbThis.UseVisualStyleBackColor = true;
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Name = "rbAll";
            this.rbAll.TabStop = true;
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // CommandButtonPauseResume
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbAll);
            this.Controls.Add(this.rbThis);
            this.Name = "CommandButtonPauseResume";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbThis;
        private System.Windows.Forms.RadioButton rbAll;
    }
}
