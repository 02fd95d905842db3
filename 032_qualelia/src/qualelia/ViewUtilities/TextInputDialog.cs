/*
 * Keeps the text it is opened with, then builds a fixed-size box with a text box and OK and Cancel
 * buttons, whose DialogResult closes the form when it is shown modally. Value reads DialogResult
 * when it is called, so it gives the right text only after the dialog has closed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.ViewUtilities
{
    /// <summary>The dialog editing one text: Value is the edited text after OK, the text it was opened with otherwise.</summary>
    internal class TextInputDialog : Form
    {
        private readonly TextBox input;
        /// <summary>
        /// Kept apart from the text box so that Value can hand it back unchanged, null included, on
        /// cancel.
        /// </summary>
        private readonly string original;

        public TextInputDialog(string value)
        {
            original = value;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(360, 70);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // A null value shows as empty text, while original keeps the null.
            input = new TextBox { Name = "input", Text = value ?? "", Location = new Point(8, 8), Width = 344 };
            Button ok = new Button { Name = "ok", Text = global::iomf.ioma("OK"), DialogResult = DialogResult.OK, Location = new Point(196, 38) };
            Button cancel = new Button { Name = "cancel", Text = global::iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(277, 38) };
            Controls.AddRange(new Control[] { input, ok, cancel });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Value => DialogResult == DialogResult.OK ? input.Text : original;
    }
}
