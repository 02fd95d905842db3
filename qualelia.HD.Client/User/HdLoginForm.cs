/*
 * Shows a fixed-size dialog that edits a caller's HdUserLoginInfo in place. OnShown copies the
 * stored user name, Windows-user and save-password choices into the controls and clears the
 * password. OnFormClosing writes the controls back into the same object, but only when the dialog
 * closes with OK. SetUsers fills the user drop-down and may be called before ShowDialog. The list
 * stays across repeated shows, so one dialog instance can be shown again after a refused login.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;

namespace qualelia.HD.Client.User
{
    /// <summary>Asks for the credentials of an HD server login; the server checks them.</summary>
    internal class HdLoginForm : Form
    {
        /// <summary>
        /// The caller's object; the dialog reads it on each show and writes it on OK, so the caller
        /// sees the result without any return value.
        /// </summary>
        readonly HdUserLoginInfo info;
        readonly ComboBox cbUser = new ComboBox { Left = 110, Top = 12, Width = 200 };
        readonly TextBox tbPassword = new TextBox { Left = 110, Top = 42, Width = 200, UseSystemPasswordChar = true };
        readonly CheckBox chkWindowsUser = new CheckBox { Left = 12, Top = 72, Width = 300, Text = "Use current Windows user" };
        readonly CheckBox chkSavePassword = new CheckBox { Left = 12, Top = 96, Width = 300, Text = "Save password" };

        public HdLoginForm(HdUserLoginInfo info, string server)
        {
            this.info = info;
            Text = "Login - " + server;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(324, 160);

            var ok = new Button { Text = "OK", Left = 154, Top = 126, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 236, Top = 126, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] {
                new Label { Text = "User", Left = 12, Top = 15, Width = 90 }, cbUser,
                new Label { Text = "Password", Left = 12, Top = 45, Width = 90 }, tbPassword,
                chkWindowsUser, chkSavePassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            chkSavePassword.Visible = info.AllowSavePassword;
            // Checking "Use current Windows user" disables name and password entry, because the
            // login then uses the current Windows identity instead of these fields.
            chkWindowsUser.CheckedChanged += (s, e) => cbUser.Enabled = tbPassword.Enabled = !chkWindowsUser.Checked;
        }

        public void SetUsers(IEnumerable<qualelia.HD.Common.HdUser> users)
        {
            cbUser.Items.Clear();
            if (users != null)
                foreach (var user in users)
                    cbUser.Items.Add(user.UserName);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            cbUser.Text = info.UserName;
            // Cleared on every show, so after a refused login the user must type the password
            // again while the name is kept.
            tbPassword.Text = "";
            chkWindowsUser.Checked = info.UseCurrentWindowsUser;
            chkSavePassword.Checked = info.SavePassword;
            (chkWindowsUser.Checked ? (Control)chkWindowsUser : string.IsNullOrEmpty(cbUser.Text) ? cbUser : tbPassword).Focus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cancel or closing the window leaves info unchanged, so the caller's stored
            // credentials survive a cancelled login.
            if (DialogResult != DialogResult.OK)
                return;
            info.UserName = cbUser.Text.Trim();
            info.Password = tbPassword.Text;
            info.UseCurrentWindowsUser = chkWindowsUser.Checked;
            // Stays false when saving is not allowed, even if info arrived with SavePassword set
            // and OnShown checked the hidden box from it.
            info.SavePassword = info.AllowSavePassword && chkSavePassword.Checked;
        }
    }
}
