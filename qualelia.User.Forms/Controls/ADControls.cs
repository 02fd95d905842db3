/*
 * A user control that reloads the provider's domain connection settings each time it becomes
 * visible and lets the user edit them. It then either tests them through the provider, showing the
 * result and report text, or stores them and reloads what the provider returns. Edits go into the
 * config object fetched by the last reload, so Test and Apply both work on that object and do
 * nothing when the provider returned none. A second control only shows a text in place of these
 * settings.
 */
using System;
using System.Windows.Forms;
using qualelia.User;

namespace qualelia.User.Forms.Controls
{
    /// <summary>Edits how the provider's server connects to the domain; the server tests and stores it.</summary>
    public class ADConnectionControl : UserControl
    {
        readonly IUserProvider provider;
        IADConnectionConfig config;
        readonly CheckBox chkConnectedDomain = new CheckBox { Left = 12, Top = 12, Width = 320, Text = "Use the domain of the server" };
        readonly CheckBox chkGlobalCatalog = new CheckBox { Left = 12, Top = 36, Width = 320, Text = "Use global catalog" };
        readonly TextBox tbDomain = new TextBox { Left = 130, Top = 64, Width = 200 };
        readonly TextBox tbUser = new TextBox { Left = 130, Top = 92, Width = 200 };
        readonly TextBox tbPassword = new TextBox { Left = 130, Top = 120, Width = 200, UseSystemPasswordChar = true };
        readonly TextBox tbReport = new TextBox { Left = 12, Top = 186, Width = 318, Height = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public ADConnectionControl(IUserProvider provider)
        {
            this.provider = provider;
            var btnTest = new Button { Text = "Test", Left = 174, Top = 152 };
            var btnApply = new Button { Text = "Apply", Left = 255, Top = 152 };
            Controls.AddRange(new Control[] { chkConnectedDomain, chkGlobalCatalog,
                new Label { Text = "Domain", Left = 12, Top = 67, Width = 110 }, tbDomain,
                new Label { Text = "User", Left = 12, Top = 95, Width = 110 }, tbUser,
                new Label { Text = "Password", Left = 12, Top = 123, Width = 110 }, tbPassword,
                btnTest, btnApply, tbReport });
            // When the server's own domain is used, the domain, user and password boxes are
            // disabled; the global catalog box stays usable.
            chkConnectedDomain.CheckedChanged += (s, e) => tbDomain.Enabled = tbUser.Enabled = tbPassword.Enabled = !chkConnectedDomain.Checked;
            btnTest.Click += (s, e) => Test();
            btnApply.Click += (s, e) => Apply();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Reloading on each show discards edits that were not applied and picks up changes
            // made elsewhere.
            if (Visible)
                Reload();
        }

        void Reload()
        {
            config = provider.GetADConnectionConfig();
            // A null config disables the whole control, and Take then refuses to copy edits.
            Enabled = config != null;
            if (config == null)
                return;
            chkConnectedDomain.Checked = config.UseConnectedDomain;
            chkGlobalCatalog.Checked = config.UseGlobalCatalog;
            tbDomain.Text = config.Domain;
            tbUser.Text = config.User;
            tbPassword.Text = config.Password;
        }

        bool Take()
        {
            if (config == null)
                return false;
            config.UseConnectedDomain = chkConnectedDomain.Checked;
            config.UseGlobalCatalog = chkGlobalCatalog.Checked;
            // Domain and user are trimmed; the password is taken as typed.
            config.Domain = tbDomain.Text.Trim();
            config.User = tbUser.Text.Trim();
            config.Password = tbPassword.Text;
            return true;
        }

        void Test()
        {
            if (!Take())
                return;
            // The scope restores the default cursor even if the test throws.
            using (new CursorScope(this))
                tbReport.Text = (provider.TestADConnection(config, out string report) ? "OK" : "Failed") + Environment.NewLine + report;
        }

        void Apply()
        {
            if (!Take())
                return;
            try
            {
                // A failure is only shown as a warning. Reload runs in either case, so the fields
                // show what the provider holds after the attempt.
                provider.SetADConnectionConfig(config);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, provider.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            Reload();
        }

        sealed class CursorScope : IDisposable
        {
            readonly Control control;
            public CursorScope(Control control) { this.control = control; control.Cursor = Cursors.WaitCursor; }
            public void Dispose() { control.Cursor = Cursors.Default; }
        }
    }

    /// <summary>Says why domain users cannot be used with a server.</summary>
    public class ADNotSupportedControl : UserControl
    {
        public ADNotSupportedControl(string info)
        {
            Controls.Add(new Label { Text = info, Dock = DockStyle.Fill, Padding = new Padding(12) });
        }
    }
}
