/*
 * Lists the scanners handed in through DeviceInformation and gives back the one picked as
 * SelectedDevice once the dialog closes with OK. Setting the list selects its first entry, so OK
 * pressed at once takes that scanner.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IO
{
    /// <summary>
    /// The scanners a search found (DeviceInformation), one per line; OK takes the chosen one (SelectedDevice) into
    /// the link page. The search was started from the link with the id given (0: none).
    /// </summary>
    public class ScanControlSearchDlg : Form
    {
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, Name = "lbDevices" };
        readonly uint startLinkId;

        public ScanControlSearchDlg(uint startLinkId)
        {
            this.startLinkId = startLinkId;
            Text = "scanCONTROL";
            ClientSize = new Size(420, 260);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = global::iomf.ioma("OK"), DialogResult = DialogResult.OK, Name = "btOK" };
            Button cancel = new Button { Text = global::iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Name = "btCancel" };
            // In a right-to-left flow the first control added sits at the right, so Cancel ends up
            // right of OK.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The list goes in before the button bar, so the bar is docked first and the filling
            // list takes the space left above it.
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // A double click closes the dialog as OK only when an entry is selected.
            list.DoubleClick += (s, e) => { if (list.SelectedItem != null) DialogResult = DialogResult.OK; };
        }

        public List<CScanControlTargetInformation> DeviceInformation
        {
            // Each set replaces the whole list; an empty list leaves nothing selected.
            set
            {
                list.Items.Clear();
                foreach (CScanControlTargetInformation device in value)
                    list.Items.Add(device);
                if (list.Items.Count > 0)
                    list.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Null when no entry is selected.
        /// </summary>
        public CScanControlTargetInformation SelectedDevice => list.SelectedItem as CScanControlTargetInformation;
    }
}
