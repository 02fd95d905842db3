/*
 * Edits a KafkaSslConfiguration. At construction the designer combo boxes are replaced by
 * CertInfoComboBox pickers for the CA and client certificates. Init loads the verification flag
 * and both certificates, and OnSave writes them back. The CA picker and its label are enabled only
 * while verification is checked.
 */
using qualelia.Server.Archiver;
using qualelia.Client;
using System;
using System.Windows.Forms;

namespace qualelia
{
    public partial class KafkaSSLSettingsCtrl : UserControl
    {
        private KafkaSslConfiguration cfg;
        private CertInfoComboBox cb_ssl_ca;
        private CertInfoComboBox cb_ssl_client;

        public KafkaSSLSettingsCtrl()
        {
            InitializeComponent();
            this.cb_ssl_ca = CertInfoComboBox.ReplaceControl(this.cbCACertDummy, "-CA");
            this.cb_ssl_client = CertInfoComboBox.ReplaceControl(this.cbClientCertDummy, "-Client");
        }

        public void Init(KafkaSslConfiguration nCfg)
        {
            cfg = nCfg;
            if (cfg == null)
                return;

            ckEnableSSLVerification.Checked = nCfg.EnableVerification;

            // Each Init creates a new UserManagementFormManager and passes it to both pickers.
            UserManagementFormManager diagnoseManager = new UserManagementFormManager();
            cb_ssl_ca.Init(diagnoseManager, (nCfg.CACert) as Certificates.ICertificateInfo);
            cb_ssl_client.Init(diagnoseManager, (nCfg.ClientCert) as Certificates.ICertificateInfo);
            // Called directly because setting Checked to the value it already holds raises no
            // CheckedChanged, which would leave the enabled state stale.
            this.OnSvEnableSSLVerificationCheckedChanged(null, EventArgs.Empty);
        }

        public void OnSave(bool silent)
        {
            if (cfg == null)
                return;
            cfg.EnableVerification = ckEnableSSLVerification.Checked;
            // The certificates are saved only on a non-silent save; the verification flag is
            // written either way.
            if (!silent)
            {
                cb_ssl_ca.Save();
                cb_ssl_client.Save();
            }
        }

        private void OnSvEnableSSLVerificationCheckedChanged(object sender, EventArgs e)
        {
            this.cb_ssl_ca.Enabled = ckEnableSSLVerification.Checked;
            this.lbCACert.Enabled = ckEnableSSLVerification.Checked;
        }
    }
}
