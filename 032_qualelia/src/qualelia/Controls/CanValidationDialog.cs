/*
 * Collects error texts into a list box that fills the form and scrolls sideways for long lines;
 * the OK button is also the accept button, so Enter or a click ends a ShowDialog call with
 * DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>Lists the errors a CAN unit's validation found (AddError), with an OK button.</summary>
    public class CanValidationDialog : Form
    {
        private readonly ListBox m_listErrors;

        public CanValidationDialog(string title, Icon icon)
        {
            Text = title;
            if (icon != null)
                Icon = icon;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(480, 300);
            m_listErrors = new ListBox();
            m_listErrors.Dock = DockStyle.Fill;
            m_listErrors.HorizontalScrollbar = true;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            // The list is added before the button, so the bottom-docked button takes its strip
            // first and the list fills what remains.
            Controls.Add(m_listErrors);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public void AddError(string text)
        {
            m_listErrors.Items.Add(text);
        }
    }
}
