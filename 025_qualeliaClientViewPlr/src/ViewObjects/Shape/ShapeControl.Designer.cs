namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    partial class ShapeControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ShapeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ShapeControl";
            this.Size = new System.Drawing.Size(64, 64);
            this.Load += new System.EventHandler(this.ShapeControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ShapeControl_Paint);
            this.ParentChanged += new System.EventHandler(this.ShapeControl_ParentChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
