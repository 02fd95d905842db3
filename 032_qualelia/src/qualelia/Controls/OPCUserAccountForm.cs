/*
 * A fixed-size dialog for editing a domain, user name and password, with the password masked.
 * SetAccount fills the text boxes from an account, and GetAccount builds a new UserAccount from
 * whatever text they hold.
 */
using System;
namespace qualelia.Controls
{
    using System.Windows.Forms;

    public class OPCUserAccountForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.TextBox tbDomain;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        public OPCUserAccountForm()
        {
            InitializeComponent();
        }


        public void SetAccount( qualelia.UserAccount a )
        {
            this.tbDomain.Text = a.Domain;
            this.tbUserName.Text = a.UserName;
            this.tbPassword.Text = a.Password;
        }

        public qualelia.UserAccount GetAccount()
        {
            // Returns a new object each time; the account passed to SetAccount is not changed.
            return new qualelia.UserAccount() { Domain = tbDomain.Text, UserName = tbUserName.Text, Password = tbPassword.Text };
        }

        private void btOk_Click( object sender, EventArgs e )
        {
            // Setting DialogResult closes a modally shown dialog with that result.
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OPCUserAccountForm ) );
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.tbDomain = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources( this.btCancel, "btCancel" );
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler( this.btCancel_Click );
            // 
            // btOk
            // 
            resources.ApplyResources( this.btOk, "btOk" );
            this.btOk.Name = "btOk";
            this.btOk.Click += new System.EventHandler( this.btOk_Click );
            // 
            // tbPassword
            // 
            resources.ApplyResources( this.tbPassword, "tbPassword" );
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // tbUserName
            // 
            resources.ApplyResources( this.tbUserName, "tbUserName" );
            this.tbUserName.Name = "tbUserName";
            // 
            // tbDomain
            // 
            resources.ApplyResources( this.tbDomain, "tbDomain" );
            this.tbDomain.Name = "tbDomain";
            // 
            // label3
            // 
            resources.ApplyResources( this.label3, "label3" );
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources( this.label2, "label2" );
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // OPCUserAccountForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add( this.btCancel );
            this.Controls.Add( this.btOk );
            this.Controls.Add( this.tbPassword );
            this.Controls.Add( this.tbUserName );
            this.Controls.Add( this.tbDomain );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OPCUserAccountForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
