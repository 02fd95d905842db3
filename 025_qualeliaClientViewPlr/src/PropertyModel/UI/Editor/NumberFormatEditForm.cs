using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    /// <summary>
    /// Dialog that edits a number format; NumberFormat is set before ShowDialog and read after OK.
    /// The edited formatter is a copy, so Cancel leaves the caller's formatter unchanged.
    /// </summary>
    public class NumberFormatEditForm : Form
    {
        private readonly NumberFormatterControl formatControl = new NumberFormatterControl { Dock = DockStyle.Top };

        public NumberFormatEditForm()
        {
            Text = "Number format";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 70);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 130, Top = 40 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 215, Top = 40 };
            Controls.AddRange(new Control[] { formatControl, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public NumberFormatter NumberFormat
        {
            get => formatControl.Formatter;
            set => formatControl.Formatter = new NumberFormatter(value);
        }
    }
}
