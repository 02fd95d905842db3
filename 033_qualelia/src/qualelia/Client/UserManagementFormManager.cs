using System.Linq;
using qualelia.Server.Archiver;
using qualelia.Data;

using server = qualelia.Server.Archiver;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// Every member forwards to ServerSettingsForm.Instance, so that instance must exist before any
    /// member is used.
    /// </summary>
    internal class UserManagementFormManager : IConfigDiagnoseManager2
    {
        IDiagnoseProvider3 m_diagnoseProvider;
        readonly bool useHd;
        /// <summary>
        /// Created once and cached until RuleEvaluatedEvent. If the created provider is not
        /// IDiagnoseProvider3, the cache stays null and creation repeats on every call.
        /// </summary>
        public IDiagnoseProvider3 CertificateProvider()
        {
            if (m_diagnoseProvider == null)
            {
                m_diagnoseProvider = (ServerSettingsForm.Instance.Server.GetIoManager().CreateDiagnoseProvider() as IDiagnoseProvider3);
            }

            return m_diagnoseProvider;
        }

        /// <summary>
        /// provides reference to the form which should become parent for new formstaskas
        /// </summary>
        public Form OwnerForm
        {
            get
            {
                return ServerSettingsForm.Instance;
            }
        }

        /// <summary>
        /// indication if the server runs on the local machine
        /// </summary>
        public bool IsServerConnected
        {
            get
            {
                return ServerDiagnose.IsLocalServerName(ServerSettingsForm.Instance.ServerManager.ServerName);
            }
        }

        /// <summary>
        ///  provides reference to the qualelia pda server manager that may be used for the rating process
        /// </summary>
        public qualelia.IPdaServerManager2 ServerManager
        {
            get
            {
                return ServerSettingsForm.Instance.ServerManager;
            }
        }

        /// <summary>
        /// /provides the name of the qualelia pda server that should be verified
        /// </summary>
        public string ServerName
        {
            get
            {
                return ServerSettingsForm.Instance.ServerManager.ServerName;
            }
        }


        /// <summary>
        /// Pending requests are cleared before the provider is dropped, so the next
        /// CertificateProvider call builds a fresh one.
        /// </summary>
        public void RuleEvaluatedEvent()
        {
            if (m_diagnoseProvider != null)
                m_diagnoseProvider.ClearRequests();
            m_diagnoseProvider = null;
        }


        /// <summary>
        /// provides a reference to the certifiable settings, that is initzialized and may be changed
        /// </summary>
        /// <returns>reference to the certifiable information</returns>
        public qualelia.Certificates.ICertifiable GetCertifiable()
        {
            return ServerSettingsForm.Instance.Certifiable;
        }


        /// <summary>
        /// activates the certificate tab
        /// </summary>
        public void ShowAlertPage()
        {
            ServerSettingsForm.Instance.OpenTab("Certificates");
            return;
        }

        public void ShowAdvancedSettingsFullHandle(string query)
        {
            MqttLevelConfiguration mp = null;
            KafkaLevelConfiguration kafkaMp = null;
            // Only the first entry with exactly this display name is used. No match does nothing.
            var certItem = qualelia.Certificates.CertificateExt.GetCertification(GetCertifiable()).FirstOrDefault(a => a.DisplayName == query);
            if (certItem == null)
                return ;
            object display = certItem;
            // For a CertificateInfo, dispatch uses its DisplayNode rather than the entry itself.
            var ci = certItem as Certificates.CertificateInfo;
            if (ci != null)
                display = ci.DisplayNode;
            
             
            // MQTT level first, then Kafka level. Any other entry opens the server licence by
            // display name.
            mp = display as MqttLevelConfiguration;
            if (mp != null)
            {
                ServerSettingsForm.Instance.EditLevel<MqttLevelConfiguration, MQTTLevelSettingControl>(mp, m => m.MqttLevel);
                return ;
            }
            kafkaMp = display as KafkaLevelConfiguration;
            if (kafkaMp != null)
            {
                ServerSettingsForm.Instance.EditLevel<KafkaLevelConfiguration, KafkaLevelSettingControl>(kafkaMp, m => m.KafkaLevel);
                return ;
            }
            ServerSettingsForm.Instance.EditServerLicence(certItem.DisplayName);
            
        }


        public ContextMenuStrip ContextMenuStrip
        {
            get { return ServerSettingsForm.Instance.CertificatesMenu; }
        }


        public bool CertifiableDataChanged
        {
            get
            {
                // Also reports a change while the settings form is disconnected or the audit trail
                // has changed.
                return CertificateChanged || !ServerSettingsForm.Instance.IsConnected || ServerSettingsForm.Instance.AuditTrailChanged;
            }
        }

        public bool CertificateChanged
        {
            get
            {
                return ServerSettingsForm.Instance.CertificatesChanged;
            }
        }

        public bool IsLicenseMaster
        {
            get { return useHd; }
        }
    }

}
