/*
 * Builds a small, fixed-size dialog in code with one check box and OK/Cancel buttons, and turns
 * the box into an UninstallOptions value. Callers set Options before showing the form so that the
 * box starts in that state, then read Options back once the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Installer.FOBDNetwork
{
    /// <summary>
    /// Asks for the uninstall options (opened by MainForm when Shift is held on Uninstall). Options
    /// changes only when the dialog is closed with OK.
    /// </summary>
    internal class UninstOptsForm : Form
    {
        private Installer.UninstallOptions options;
        private CheckBox ckKeepPackage;

        public UninstOptsForm()
        {
            Text = Properties.Resources.UninstallOptionsCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 80);

            ckKeepPackage = new CheckBox { Text = Properties.Resources.KeepDriverPackage, Location = new Point(12, 12), AutoSize = true };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 45) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 45) };
            // The OK click handler runs before the button's DialogResult closes the form, so
            // Options already holds the new value when ShowDialog returns.
            btnOk.Click += (s, e) =>
                options = ckKeepPackage.Checked ? Installer.UninstallOptions.KeepDriverPackage : Installer.UninstallOptions.None;
            Controls.AddRange(new Control[] { ckKeepPackage, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public Installer.UninstallOptions Options
        {
            get { return options; }
            set
            {
                options = value;
                // Tests only the KeepDriverPackage bit, so other flags combined into value do not
                // affect the box.
                ckKeepPackage.Checked = (value & Installer.UninstallOptions.KeepDriverPackage) != 0;
            }
        }
    }
}
