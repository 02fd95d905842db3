// The PROFINET decoupling device's diagnose page (qualelia/Manager/PNDiagMainControl.cs) asks the device it is given for
// its version; its licence button is the device licence code form.
global using LicensingDialog = qualelia.Client.DeviceLicenseCodeForm;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.IoConfiguration
{
    /// <summary>A device reached at an IP address.</summary>
    public interface IIPSpecified
    {
        string IpAddress { get; }
    }

    /// <summary>A PROFINET decoupling device (a sensor decoupled over PROFINET), reached at its IP address.</summary>
    public class CSensorDecouplingIp : IIPSpecified
    {
        public string Name { get; set; } = "";
        public string IpAddress { get; set; } = "";

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? IpAddress : Name + " (" + IpAddress + ")";
        }
    }
}

namespace qualelia.Client.IoManager.Dpms
{
    internal static class DiagUtils
    {
        /// <summary>The diagnose id the server gives the device at the address (as the DPMS pages keep them).</summary>
        public static int CreateDeviceId(string ipAddress, DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            return qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(ipAddress ?? "", deviceType, provider);
        }
    }
}

namespace qualelia.Utility
{
    /// <summary>
    /// The version view of a diagnose page: a group box naming the device being diagnosed (SetDiagnoseObject) and what is
    /// known of it, emptied by ResetDiagnoses.
    /// </summary>
    internal class XMLEditorControl : Component
    {
        private readonly GroupBox group;
        private readonly Label text;

        public XMLEditorControl(object owner)
        {
            text = new Label { Dock = DockStyle.Fill, Name = "lbVersion" };
            group = new GroupBox { Text = "", Name = "gbVersion" };
            group.Controls.Add(text);
        }

        public GroupBox EditorGroupBox()
        {
            return group;
        }

        /// <summary>Shows the device diagnosed: its name and its properties, one per line.</summary>
        public void SetDiagnoseObject(object diagnoseObject)
        {
            group.Text = diagnoseObject != null ? diagnoseObject.ToString() : "";
            if (diagnoseObject == null)
            {
                text.Text = "";
                return;
            }
            System.Text.StringBuilder lines = new System.Text.StringBuilder();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(diagnoseObject))
                lines.AppendLine(property.DisplayName + ": " + property.GetValue(diagnoseObject));
            if (text.Text != lines.ToString())
                text.Text = lines.ToString();
        }

        public void ResetDiagnoses()
        {
            group.Text = "";
            text.Text = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                group.Dispose();
            base.Dispose(disposing);
        }
    }
}
