using System;
using System.Collections;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace cytaRio.Configuration.Controls.Devices
{
    /// <summary>Marks the settings panel of a time based level (MQTT, Kafka, ...) of the data store tree.</summary>
    public interface ITimeLevelControl
    {
    }

    /// <summary>
    /// A settings panel of the server configuration: SetData shows a configuration (null: the one
    /// held), StoreData writes it back, Reset follows its lock, UnCheckLocked toggles Active unless
    /// locked.
    /// </summary>
    public interface IQualeliaConfigurationControl
    {
        void SetData(object cfgdata);
        void StoreData();
        void Reset();
        void UnCheckLocked();
    }

    /// <summary>
    /// The certificate box of a login (qualelia.Client.CertificateComboBox of the I/O manager) in the
    /// names the server settings panels use: ReplaceControl puts it in the designer's combo box
    /// place, SetCertificate binds it to a certificate of the configuration.
    /// </summary>
    public class CertificateLoginCombo
    {
        private readonly CertificateComboBox box;

        private CertificateLoginCombo(CertificateComboBox box)
        {
            this.box = box;
        }

        public static CertificateLoginCombo ReplaceControl(ComboBox placeholder, string suffix)
        {
            return new CertificateLoginCombo(CertificateComboBox.ReplaceComboBox(placeholder, suffix));
        }

        public void SetCertificate(ConfigurationContext source, ICertificateInfo certificate)
        {
            box.Bind(source, certificate);
        }

        public System.Drawing.Point Location
        {
            get { return box.Location; }
            set { box.Location = value; }
        }

        public bool Enabled
        {
            get { return box.Enabled; }
            set { box.Enabled = value; }
        }

        public bool Visible
        {
            get { return box.Visible; }
            set { box.Visible = value; }
        }
    }

    /// <summary>
    /// Where the certificate boxes of the server settings take their certificates from: the
    /// acquisition server the data store dialog (ibagn) is connected to. The panels themselves apply the
    /// level's lock, so the context is neither read-only nor locked.
    /// </summary>
    public class ServerCertificateSource : ConfigurationContext
    {
        public override bool IsReadOnly { get { return false; } }

        public override bool IsLocked { get { return false; } }

        public override IWin32Window Owner { get { return ibagn.Instance; } }

        public override IDiagnoseProvider3 GetDiagnoseProvider()
        {
            return ibagn.Instance?.Server?.IoManager?.CreateDiagnoseProvider() as IDiagnoseProvider3;
        }

        /// <summary>Lists the certificates the server holds.</summary>
        public override void ShowCertificateManager()
        {
            using (Form form = new Form { Text = "Certificates", Size = new System.Drawing.Size(520, 320), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, ShowInTaskbar = false })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                try
                {
                    IDiagnoseProvider3 provider = GetDiagnoseProvider();
                    IEnumerable certificates = provider?.DoCommandEx(DiagCommandType.GetCertificates, null) as IEnumerable;
                    if (certificates != null)
                        foreach (object certificate in certificates)
                            list.Items.Add(certificate);
                }
                catch (Exception ex)
                {
                    list.Items.Add(ex.Message);
                }
                form.Controls.Add(list);
                form.ShowDialog(Owner);
            }
        }
    }
}

namespace cytaRioResources.Icons
{
    /// <summary>Keeps the namespace the client's panels import (using cytaRioResources.Icons) present.</summary>
    internal static class NamespaceMarker { }
}

namespace cytaRioResources.Strings
{
    /// <summary>Keeps the namespace the client's panels import (using cytaRioResources.Strings) present.</summary>
    internal static class NamespaceMarker { }
}
