/*
 * Builds a fixed-size modal password dialog whose captions come from iomf.ioma. Mode 1 adds a
 * masked confirm box and enables OK only while both boxes hold the same text. Password returns the
 * first box's text; OK and Cancel close the dialog through their DialogResult values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// Asks for the password of a certificate file. Mode 1 sets a new password (to protect an exported
    /// private key): it is typed twice and OK needs both to match.
    /// </summary>
    public class FormPwd : Form
    {
        private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true, Location = new Point(120, 12), Width = 200 };
        private readonly TextBox tbConfirm = new TextBox { UseSystemPasswordChar = true, Location = new Point(120, 40), Width = 200 };
        private readonly Button btOK = new Button { DialogResult = DialogResult.OK, Location = new Point(164, 72) };
        private readonly Button btCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(245, 72) };

        /// <summary>
        /// Mode 0 shows a single password box with no match check.
        /// </summary>
        public FormPwd() : this(0)
        {
        }

        public FormPwd(int mode)
        {
            Text = iomf.ioma("Password");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(335, 106);
            btOK.Text = iomf.ioma("OK");
            btCancel.Text = iomf.ioma("Cancel");
            // Enter presses OK and Escape presses Cancel, so either key closes the dialog with
            // that button's result.
            AcceptButton = btOK;
            CancelButton = btCancel;
            Controls.Add(new Label { Text = iomf.ioma("Password"), Location = new Point(10, 15), AutoSize = true });
            Controls.Add(tbPassword);
            // Any mode other than 1 leaves the confirm box off the form, so OK is never disabled.
            if (mode == 1)
            {
                Controls.Add(new Label { Text = iomf.ioma("Confirm password"), Location = new Point(10, 43), AutoSize = true });
                Controls.Add(tbConfirm);
                // Both boxes start empty and equal, so OK begins enabled; typing "ab" against "a"
                // disables it until the texts match again.
                tbPassword.TextChanged += (s, e) => btOK.Enabled = tbPassword.Text == tbConfirm.Text;
                tbConfirm.TextChanged += (s, e) => btOK.Enabled = tbPassword.Text == tbConfirm.Text;
            }
            Controls.Add(btOK);
            Controls.Add(btCancel);
        }

        public string Password
        {
            // Only the first box is returned; the confirm box serves just the match check.
            get { return tbPassword.Text; }
        }
    }
}
