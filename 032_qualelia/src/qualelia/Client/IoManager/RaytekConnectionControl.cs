using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The connection tab of a Raytek device's page: the connection's name (the device's link name) and the
    /// address the device is read at. A changed name goes into the device at once and is reported
    /// (NameChanged), so the signal grids show it; SaveData takes the address.
    /// </summary>
    internal class RaytekConnectionControl : UserControl
    {
        readonly TextBox tbName = new TextBox { Name = "tbName", Location = new Point(120, 12), Width = 220 };
        readonly TextBox tbAddress = new TextBox { Name = "tbAddress", Location = new Point(120, 40), Width = 220 };
        RaytekDevice device;
        bool loading;

        public event EventHandler NameChanged;

        public RaytekConnectionControl()
        {
            Controls.Add(new Label { Text = iomf.ioma("Name"), Location = new Point(12, 15), AutoSize = true });
            Controls.Add(tbName);
            Controls.Add(new Label { Text = iomf.ioma("Address"), Location = new Point(12, 43), AutoSize = true });
            Controls.Add(tbAddress);
            tbName.TextChanged += OnNameChanged;
        }

        public void LoadData(RaytekDevice device)
        {
            this.device = device;
            loading = true;
            tbName.Text = device?.Links.Length > 0 ? device.Links[0].Name ?? "" : "";
            tbAddress.Text = device?.Address ?? "";
            loading = false;
        }

        public void SaveData()
        {
            if (device != null && !tbAddress.ReadOnly)
                device.Address = tbAddress.Text;
        }

        public void SetReadOnly(bool readOnly)
        {
            tbName.ReadOnly = readOnly;
            tbAddress.ReadOnly = readOnly;
        }

        void OnNameChanged(object sender, EventArgs e)
        {
            if (loading || device == null || device.Links.Length == 0 || tbName.ReadOnly)
                return;
            device.Links[0].Name = tbName.Text;
            NameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
