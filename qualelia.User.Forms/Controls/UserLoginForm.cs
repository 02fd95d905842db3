/*
 * A fixed-size dialog that reads its starting values from an IUserLoginInfo when loaded and writes
 * them back only when closed with OK. Derived forms hook in through FillInUsers and IsADSupported.
 * The Windows-user option appears only if the info allows it and IsADSupported returns true, and
 * checking it disables the user and password fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.User;

namespace qualelia.User.Forms.Controls
{
    /// <summary>
    /// Asks for user name and password. The caption holds "{0}" for the server; derived forms fill
    /// the user list and say whether domain logins are possible. The caller logs in with the
    /// server, which checks the password.
    /// </summary>
    public class UserLoginForm : Form
    {
        readonly IUserLoginInfo info;
        protected ComboBox cbUser;
        protected TextBox tbPassword;
        protected CheckBox chkWindowsUser;
        protected CheckBox chkSavePassword;
        protected PictureBox pictureBox1;

        public UserLoginForm(IUserLoginInfo info)
        {
            this.info = info;
            // Nothing in this class replaces the "{0}".
            Text = "Login - {0}";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(390, 170);

            pictureBox1 = new PictureBox { Left = 12, Top = 12, Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
            cbUser = new ComboBox { Left = 170, Top = 12, Width = 205 };
            tbPassword = new TextBox { Left = 170, Top = 42, Width = 205, UseSystemPasswordChar = true };
            chkWindowsUser = new CheckBox { Left = 76, Top = 72, Width = 300, Text = "Use current Windows user" };
            chkSavePassword = new CheckBox { Left = 76, Top = 96, Width = 300, Text = "Save password" };
            var ok = new Button { Text = "OK", Left = 219, Top = 134, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 300, Top = 134, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { pictureBox1,
                new Label { Text = "User", Left = 76, Top = 15, Width = 90 }, cbUser,
                new Label { Text = "Password", Left = 76, Top = 45, Width = 90 }, tbPassword,
                chkWindowsUser, chkSavePassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            chkWindowsUser.CheckedChanged += (s, e) => cbUser.Enabled = tbPassword.Enabled = !chkWindowsUser.Checked;
        }

        /// <summary>Fills cbUser with the names the server offers.</summary>
        protected virtual void FillInUsers()
        {
        }

        protected virtual bool IsADSupported()
        {
            return false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The list is filled before cbUser.Text is set, so the stored name is applied after
            // the choices exist.
            FillInUsers();
            chkWindowsUser.Visible = info.AllowCurrentWindowsUser && IsADSupported();
            chkSavePassword.Visible = info.AllowSavePassword;
            cbUser.Text = info.UserName ?? "";
            tbPassword.Text = info.Password ?? "";
            // A hidden Windows-user box is never checked, so a stored preference has no effect
            // when domain login is not offered.
            chkWindowsUser.Checked = chkWindowsUser.Visible && info.UseCurrentWindowsUser;
            chkSavePassword.Checked = info.AllowSavePassword && info.SavePassword;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            (chkWindowsUser.Checked ? (Control)chkWindowsUser : string.IsNullOrEmpty(cbUser.Text) ? cbUser : tbPassword).Focus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cancel or closing the window leaves the info untouched.
            if (DialogResult != DialogResult.OK)
                return;
            // Visibility is checked again so a hidden box cannot switch on the Windows login;
            // likewise, the save flag is masked by AllowSavePassword.
            info.UseCurrentWindowsUser = chkWindowsUser.Visible && chkWindowsUser.Checked;
            info.UserName = cbUser.Text.Trim();
            info.Password = tbPassword.Text;
            info.SavePassword = info.AllowSavePassword && chkSavePassword.Checked;
        }
    }
}
