// Stand-in: the device explorer (the program that updates a device's firmware and factory settings) is
// another program that is not in this tree; its forms are not rebuilt, the user is told so.
using System.Windows.Forms;

namespace qualelia.Modules
{
    /// <summary>The device explorer's forms for a device: its firmware update and its factory settings.</summary>
    public class DeviceExplorer
    {
        readonly ClockDevice device;

        public DeviceExplorer(ClockDevice device)
        {
            this.device = device;
        }

        public void OpenQualeliaExplorerFirmwareForm()
        {
            Show("Firmware");
        }

        public void OpenQualeliaExplorerFactoryForm()
        {
            Show("Factory settings");
        }

        void Show(string form)
        {
            MessageBox.Show(iomjp.Instance, string.Format("{0} of {1} ({2}): the device explorer is not installed.", form, device?.Name, device?.IpAddress), form);
        }
    }
}
