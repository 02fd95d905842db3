/*
 * Builds the login dialog in code and hands back the entered account as a LoginData. Clicking OK,
 * or pressing Enter through AcceptButton, creates LoginData in the button's Click handler before
 * the dialog closes; Cancel leaves it unset. SetAuthMode can prefill the current Windows login,
 * and as long as that was found and the domain option stays selected, the password box is disabled
 * and the result is marked for Windows authentication. Choosing the local option again turns it
 * back into a normal login with the typed password.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.CaptureCAM.Properties;
using qualelia.CaptureCAM.Utility.AD;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Asks for the account to log in to a camera server with: a local user of the server, or a domain
    /// user ("DOMAIN\user"), or (single sign-on) the current Windows login without a password.
    /// LoginData holds the result after OK.
    /// </summary>
    public class LoginForm : Form
    {
        readonly TextBox tbUser = new TextBox();
        readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
        /// <summary>
        /// Both radio buttons share the layout panel, so checking one unchecks the other; local is
        /// the default.
        /// </summary>
        readonly RadioButton rbLocal = new RadioButton { Text = Resources.LocalUser, Checked = true, AutoSize = true };
        readonly RadioButton rbDomain = new RadioButton { Text = Resources.DomainUser, AutoSize = true };
        readonly CheckBox ckSavePwd = new CheckBox { Text = Resources.Login_SavePwd, AutoSize = true };
        /// <summary>
        /// Set only by SetAuthMode, when the current Windows login was found.
        /// </summary>
        bool windowsAuth;

        public LoginForm(string server)
        {
            Text = Resources.LoginForm_Text_LoginTo + " " + server;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 190);

            // Two columns: row 0 holds the account kind, rows 1 and 2 user and password, row 3 the
            // save-password box.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.Controls.Add(rbLocal, 0, 0);
            layout.Controls.Add(rbDomain, 1, 0);
            layout.Controls.Add(new Label { Text = "User", AutoSize = true }, 0, 1);
            layout.Controls.Add(tbUser, 1, 1);
            layout.Controls.Add(new Label { Text = "Password", AutoSize = true }, 0, 2);
            layout.Controls.Add(tbPassword, 1, 2);
            layout.Controls.Add(ckSavePwd, 1, 3);
            var ok = new Button { Text = Resources.LoginForm_OK, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            // With right-to-left flow Cancel, added first, sits rightmost and OK to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The filling panel is added before the bottom bar so the bar is docked first and the
            // panel takes the rest.
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            tbUser.Width = tbPassword.Width = 180;
            rbDomain.CheckedChanged += (s, e) => UpdateControls();
            // LoginData is created only here, so after Cancel it stays null.
            ok.Click += (s, e) => LoginData = CreateLoginData();
        }

        public string UserName
        {
            get { return tbUser.Text; }
            // A backslash after the first character selects the domain option, e.g. "CORP\alice"
            // (index 4); "\alice" (index 0) and "alice" (-1) do not.
            set { tbUser.Text = value ?? string.Empty; rbDomain.Checked = tbUser.Text.IndexOf('\\') > 0; }
        }

        public string Password
        {
            get { return tbPassword.Text; }
            set { tbPassword.Text = value ?? string.Empty; }
        }

        public bool ShowSavePassword
        {
            get { return ckSavePwd.Visible; }
            // A hidden box gives SavePwd false in CreateLoginData, whatever its check state.
            set { ckSavePwd.Visible = value; }
        }

        /// <summary>With single sign-on the current Windows login is used and no password is asked.</summary>
        public void SetAuthMode(bool trySingleSignOn)
        {
            // Reset first so a failed or declined lookup leaves a normal password login.
            windowsAuth = false;
            if (trySingleSignOn)
            {
                string login;
                Exception ex;
                // On failure the exception is dropped and the fields keep their values.
                if (ADHelper.TryGetCurrentWindowsLogin(out login, out ex))
                {
                    windowsAuth = true;
                    tbUser.Text = login;
                    tbPassword.Text = string.Empty;
                    rbDomain.Checked = true;
                }
            }
            // Also needed when rbDomain was already checked, since then CheckedChanged does not
            // fire.
            UpdateControls();
        }

        /// <summary>The account entered, set when the dialog is closed with OK.</summary>
        public LoginData LoginData { get; private set; }

        void UpdateControls()
        {
            // The password is disabled only in the single sign-on case with the domain option
            // selected.
            tbPassword.Enabled = !(windowsAuth && rbDomain.Checked);
        }

        LoginData CreateLoginData()
        {
            // The user name is trimmed, the password is passed as typed.
            var data = new LoginData(tbUser.Text.Trim(), tbPassword.Text);
            data.SavePwd = ckSavePwd.Visible && ckSavePwd.Checked;
            // Same condition that disables the password box, so the flags match what the user saw.
            if (windowsAuth && rbDomain.Checked)
            {
                data.DoWindowsAuth = true;
                data.IsAuthenticated = true;
            }
            return data;
        }
    }
}
