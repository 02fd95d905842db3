using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The Diagnostics tab of the DP master's S7 request page: a line naming the selected device (its CPU and DP slave)
    /// and the device's S7 request system as the server runs it (iomaka: the versions of its data and function block,
    /// the operands and bytes used, the operands requested). Fill(device, pda) selects the device, Fill(provider) asks
    /// the server for its request system.
    /// </summary>
    internal class DpmsDiagnoseControl : UserControl
    {
        readonly Label deviceLabel;
        readonly iomaka requestSystem;
        readonly bool showRequestSystem;
        iocalv device;

        public DpmsDiagnoseControl(bool showDevice, bool showRequestSystem)
        {
            this.showRequestSystem = showRequestSystem;
            requestSystem = new iomaka();
            requestSystem.Dock = DockStyle.Fill;
            requestSystem.Visible = showRequestSystem;
            deviceLabel = new Label();
            deviceLabel.Dock = DockStyle.Top;
            deviceLabel.Height = 20;
            deviceLabel.Visible = showDevice;
            Controls.Add(requestSystem);
            Controls.Add(deviceLabel);
        }

        /// <summary>Selects the device whose diagnostics are shown; what was shown of another device goes.</summary>
        public void Fill(iocalv device, object pda)
        {
            this.device = device;
            iocaze s7 = device as iocaze;
            iocsn slave = device as iocsn;
            deviceLabel.Text = device == null ? "" : device.Name
                + (s7 != null && s7.CPUName != "" ? ", CPU " + s7.CPUName : "")
                + (slave != null ? ", " + iomf.ioma("S7ReqProfibusSlave") + " " + slave.SlaveNr : "");
            requestSystem.Update(null, null);
        }

        /// <summary>Asks the server for the request system of the device.</summary>
        public void Fill(IDiagnoseProvider provider)
        {
            if (showRequestSystem)
                requestSystem.Update(provider, device);
        }

        /// <summary>An answer of the provider's requests.</summary>
        public void ChangeSelected(string group, int id, object[] infos)
        {
            requestSystem.Update(id, infos);
        }
    }
}
