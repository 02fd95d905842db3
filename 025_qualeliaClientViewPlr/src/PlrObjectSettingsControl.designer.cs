namespace qualelia.Client.View.Plr
{
    partial class PlrObjectSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox ckMovables;
        private System.Windows.Forms.CheckBox ckVisibles;
        private System.Windows.Forms.CheckBox ckOnlyDisplaySelectedAdorner;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlrObjectSettingsControl));
            this.ckMovables = new System.Windows.Forms.CheckBox();
            this.ckVisibles = new System.Windows.Forms.CheckBox();
            this.ckOnlyDisplaySelectedAdorner = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckMovables
            // 
            resources.ApplyResources(this.ckMovables, "ckMovables");
            this.ckMovables.Name = "ckMovables";
            this.ckMovables.UseVisualStyleBackColor = true;
            this.ckMovables.CheckedChanged += new System.EventHandler(this.ckMovables_CheckedChanged);
            // 
            // ckVisibles
            // 
            resources.ApplyResources(this.ckVisibles, "ckVisibles");
            this.ckVisibles.Name = "ckVisibles";
            this.ckVisibles.UseVisualStyleBackColor = true;
            // 
            // ckOnlyDisplaySelectedAdorner
            // 
            resources.ApplyResources(this.ckOnlyDisplaySelectedAdorner, "ckOnlyDisplaySelectedAdorner");
            this.ckOnlyDisplaySelectedAdorner.Name = "ckOnlyDisplaySelectedAdorner";
            this.ckOnlyDisplaySelectedAdorner.UseVisualStyleBackColor = true;
            // 
            // PlrObjectSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckOnlyDisplaySelectedAdorner);
            this.Controls.Add(this.ckVisibles);
            this.Controls.Add(this.ckMovables);
            this.Name = "PlrObjectSettingsControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
