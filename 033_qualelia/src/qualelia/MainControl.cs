using System.Windows.Forms;
using qualelia.Client;
using qualelia.View;

namespace qualelia
{
	/// <summary>
    /// cytaRio Client
	/// </summary>
    public class MainControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;        

		/// <summary>
		/// Fills its parent.
		/// </summary>
		public MainControl()
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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

            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // 
            // MainControl
            // 
            this.Name = "MainControl";
            this.Size = new System.Drawing.Size(431, 384);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
