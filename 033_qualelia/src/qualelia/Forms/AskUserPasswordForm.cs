/*
 * Modal dialog that asks for a user's password and, on OK, either checks it or logs the user in.
 * The HD server path goes through the HD reader's user manager, the cytaRio path through the IPC
 * client. Only success sets DialogResult to OK; any failure shows its message and leaves the
 * dialog open for another try. After a real login the parent is told the user changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Shared.Gui.Helpers;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.Client;
using qualelia.HD.Common;
using qualelia.Properties;

namespace qualelia.Forms
{
    public class AskUserPasswordForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPass;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base form
        /// release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskUserPasswordForm));
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // tbPass
            // 
            resources.ApplyResources(this.tbPass, "tbPass");
            this.tbPass.Name = "tbPass";
            this.tbPass.UseSystemPasswordChar = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // AskUserPasswordForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.tbPass);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "AskUserPasswordForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region own public members
        /// <summary>
        /// AskUserPasswordForm displays a password textbox and asks the server to verify the given password.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="user">The user name to verify the given password</param>
        /// <param name="bHDServer"></param>	
        public AskUserPasswordForm(ClientInstanceControl c, string user, bool bHDServer, bool justVerify)
        {
            InitializeComponent();

            // The title from resources is a format string: the server name fills {0} and the user
            // name {1}.
            Text = string.Format(Text, bHDServer ? @"qualeliaHD" : @"cytaRio", user);
            m_parent = c;
            m_justVerify = justVerify;
            m_user = user;
            m_bHDServer = bHDServer;
        }

        public string Password
        {
            get { return tbPass.Text; }
        }
        #endregion
        /// <summary>
        /// A rejected password is thrown as an exception so that the same catch reports it as any
        /// other failure. DialogResult is set only when nothing threw, so the dialog stays open
        /// after an error.
        /// </summary>
        private void btOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (WaitCursor wait = new WaitCursor())
                {
                    if (m_bHDServer)
                    {
                        if (m_justVerify)
                        {
                            if (!m_parent.HdReader.UserManager.VerifyUser(m_user, tbPass.Text))
                                throw new Exception(LocalizedMessages.GetString("strInvalidPassword"));
                        }
                        else
                        {
                            m_parent.HdReader.UserManager.LoginUser(m_user, tbPass.Text);
                            // After an HD login the configuration takes the reader's new current
                            // user.
                            m_parent.Configuration.SetCurrentClientUser(m_parent.HdReader.UserManager.GetCurrentUser() as PdaClientUser);
                        }
                    }
                    else if (m_justVerify)
                    {
                        if (!m_parent.m_ipcClient.CheckPassword(tbPass.Text))
                            throw new Exception(LocalizedMessages.GetString("strInvalidPassword"));
                    }
                    else
                    {
                        m_parent.m_ipcClient.LoginAsUser(m_user, tbPass.Text, false);
                        // The cytaRio login marks the configuration modified and then updates its
                        // current user.
                        if (m_parent.Configuration != null) m_parent.Configuration.SetModifiedFlag();
                        m_parent.Configuration.UpdateCurrentClientUser();
                    }
                    // Only a login, not a mere check, notifies the parent of a user change.
                    if (!m_justVerify)
                        m_parent.OnUserChanged();
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #region Private fields
        /// <summary>
        /// Set once by the constructor; they choose the server and whether OK only verifies or also
        /// logs in.
        /// </summary>
        bool m_justVerify;
        string m_user;
        ClientInstanceControl m_parent;
        bool m_bHDServer;
        #endregion
    }
}
