using System.Drawing;
using System.Windows.Forms;

namespace qualelia.ViewUtilities
{
    /// <summary>The dialog listing the faults a validation found (AddMessage, one line each) under its title and icon.</summary>
    internal class ValidationDialog : Form
    {
        private readonly ListBox messages;

        public ValidationDialog(string title, Icon icon)
        {
            Text = title;
            if (icon != null)
                Icon = icon;
            ShowIcon = icon != null;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 260);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Button ok = new Button { Name = "ok", Text = global::iomf.ioma("OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            ok.Location = new Point(ClientSize.Width - ok.Width - 8, ClientSize.Height - ok.Height - 8);
            messages = new ListBox { Name = "messages", Location = new Point(8, 8), Size = new Size(ClientSize.Width - 16, ok.Top - 16), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, IntegralHeight = false };
            Controls.Add(messages);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public void AddMessage(string message)
        {
            messages.Items.Add(message);
        }
    }
}
