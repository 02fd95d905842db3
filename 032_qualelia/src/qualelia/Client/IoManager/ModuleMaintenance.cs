using System;
using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Maintenance of a network device from its device page: a firmware update from a file, the
    /// reset to factory settings and a restart. Each asks the user first, then sends its command
    /// document to the device's diagnostic port (the port the page's versions come from) and tells
    /// the outcome.
    /// </summary>
    public class ModuleMaintenance
    {
        const int DiagPort = 62101;
        const int Timeout = 10000;
        readonly NetworkModuleConfig config;

        public ModuleMaintenance(NetworkModuleConfig config)
        {
            this.config = config;
        }

        public void OnUpdate()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Firmware update of " + config.IpAddress;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                string firmware = Convert.ToBase64String(File.ReadAllBytes(dialog.FileName));
                Send(string.Format("<FirmwareUpdate File=\"{0}\">{1}</FirmwareUpdate>", System.Security.SecurityElement.Escape(Path.GetFileName(dialog.FileName)), firmware), "Firmware update");
            }
        }

        public void OnFactoryReset()
        {
            if (Confirm("Reset the device {0} to its factory settings?"))
                Send("<FactoryReset />", "Factory reset");
        }

        public void OnDeviceReset()
        {
            if (Confirm("Restart the device {0}?"))
                Send("<Restart />", "Restart");
        }

        bool Confirm(string question)
        {
            return MessageBox.Show(string.Format(question, config.IpAddress), config.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        void Send(string command, string action)
        {
            try
            {
                ModuleDiagProxy.Exchange(config.IpAddress, DiagPort, Timeout, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic>" + command + "</Diagnostic>");
                MessageBox.Show(action + " sent to " + config.IpAddress + ".", config.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(action + " failed: " + ex.Message, config.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
