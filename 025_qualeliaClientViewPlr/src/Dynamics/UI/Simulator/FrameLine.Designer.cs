namespace qualelia.Client.View.Plr.Dynamics.UI.Simulator
{
    partial class FrameLine
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameLine));
            this.lbIndicator = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbIndicator
            // 
            resources.ApplyResources(this.lbIndicator, "lbIndicator");
            this.lbIndicator.BackColor = System.Drawing.Color.LemonChiffon;
            this.lbIndicator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbIndicator.Name = "lbIndicator";
            // 
            // FrameLine
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbIndicator);
            this.Name = "FrameLine";
            this.Load += new System.EventHandler(this.TimeLine_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TimeLine_MouseDown);
            this.MouseEnter += new System.EventHandler(this.FrameLine_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.FrameLine_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TimeLine_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TimeLine_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbIndicator;


    }
}
