/*
 * A fixed-size modal prompt with a single text box for a certificate's application name. The
 * caller fills the box from an args object before showing the dialog and reads it back into the
 * same object afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.Certificates;

namespace qualelia.Client
{
    /// <summary>Asks for the application name of a certificate the server is to generate (InitArgs shows it, UpdateArgs takes it back).</summary>
    public class DlgGenerateCertificate : Form
    {
        private readonly TextBox tbApplicationName = new TextBox { Location = new Point(120, 12), Width = 260 };

        public DlgGenerateCertificate()
        {
            Text = iomf.ioma("Generate certificate");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(395, 78);
            // Each button carries a DialogResult, so a click closes a ShowDialog call with that
            // result without any handler. AcceptButton and CancelButton below map Enter and Escape
            // onto them.
            var btOK = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK, Location = new Point(224, 44) };
            var btCancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(305, 44) };
            AcceptButton = btOK;
            CancelButton = btCancel;
            Controls.Add(new Label { Text = iomf.ioma("Application name"), Location = new Point(10, 15), AutoSize = true });
            Controls.Add(tbApplicationName);
            Controls.Add(btOK);
            Controls.Add(btCancel);
        }

        public void InitArgs(CGenerateCertificateArgs args)
        {
            tbApplicationName.Text = args.ApplicationName;
        }

        public void UpdateArgs(CGenerateCertificateArgs args)
        {
            // The text is copied as typed, with no trimming or check, so an empty box gives an
            // empty name.
            args.ApplicationName = tbApplicationName.Text;
        }
    }
}
