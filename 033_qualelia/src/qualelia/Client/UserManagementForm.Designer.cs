using System.Windows.Forms;

namespace qualelia.Client
{
    partial class UserManagementForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManagementForm));
            this.lblInfoPda = new System.Windows.Forms.Label();
            this.picInfoHd = new System.Windows.Forms.PictureBox();
            this.picInfoPda = new System.Windows.Forms.PictureBox();
            this.lblInfoHd = new System.Windows.Forms.Label();
            this.pnlUsers = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picInfoHd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfoPda)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInfoPda
            // 
            resources.ApplyResources(this.lblInfoPda, "lblInfoPda");
            this.lblInfoPda.Name = "lblInfoPda";
            // 
            // picInfoHd
            // 
            resources.ApplyResources(this.picInfoHd, "picInfoHd");
            this.picInfoHd.Name = "picInfoHd";
            this.picInfoHd.TabStop = false;
            // 
            // picInfoPda
            // 
            resources.ApplyResources(this.picInfoPda, "picInfoPda");
            this.picInfoPda.Name = "picInfoPda";
            this.picInfoPda.TabStop = false;
            // 
            // lblInfoHd
            // 
            resources.ApplyResources(this.lblInfoHd, "lblInfoHd");
            this.lblInfoHd.Name = "lblInfoHd";
            // 
            // pnlUsers
            // 
            resources.ApplyResources(this.pnlUsers, "pnlUsers");
            this.pnlUsers.Name = "pnlUsers";
            // 
            // UserManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlUsers);
            this.Controls.Add(this.lblInfoPda);
            this.Controls.Add(this.picInfoHd);
            this.Controls.Add(this.picInfoPda);
            this.Controls.Add(this.lblInfoHd);
            this.Name = "UserManagementForm";
            ((System.ComponentModel.ISupportInitialize)(this.picInfoHd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfoPda)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Label lblInfoPda;
        private PictureBox picInfoHd;
        private PictureBox picInfoPda;
        private Label lblInfoHd;
        private Panel pnlUsers;
    }
}
