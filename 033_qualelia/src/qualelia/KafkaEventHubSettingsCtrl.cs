/*
 * Edits the cluster connection settings of a KafkaLevelConfiguration: connection string, message
 * timeout, SSL verification, and CA certificate. SetConfig must run first, because GetConfig,
 * StoreConfig and EnableBox all read config. StoreConfig writes every field back unless the config
 * is locked, and it also fixes the security mode to SASL_SSL with PLAIN credentials.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using qualelia.Server.Archiver;
using qualelia.Certificates;

namespace qualelia
{
	public class KafkaEventHubSettingsCtrl : UserControl, ILevelSettingsControl, IConnectionStringControl
	{
		/// <summary>
		/// Set by SetConfig; it is null when the object passed is not this type.
		/// </summary>
		private KafkaLevelConfiguration config;
		private CertificateComboHandler caCertCombo;
		private IContainer components;
		private Label lbConnectionString;
		private TextBox tbClusterAddress;
		private Label label6;
		private NumericUpDown numMsgTimeoutMs;
		private Label label4;
		private ComboBox cbCACertDummy;
		private Label lbCACert;
		private CheckBox ckEnableSSLVerification;

		public KafkaEventHubSettingsCtrl(DevExpress.Utils.ToolTipController toolTipController)
		{
			InitializeComponent();

			// The handler takes over the placeholder combo and manages certificate selection.
			caCertCombo = CertificateComboHandler.Create(cbCACertDummy, "-EventHub");
		}

		public void SetConfig(object configuration)
		{
			config = configuration as KafkaLevelConfiguration;

			caCertCombo.Initialize(new cytaRio.Configuration.Controls.Devices.ServerCertificateSource(), config.ConnectionConfig.ClusterSecurity.SSLConfig.CACert);

			ckEnableSSLVerification.Checked = config.ConnectionConfig.ClusterSecurity.SSLConfig.EnableVerification;
			tbClusterAddress.Text = config.ConnectionConfig.ClusterAddress;
			// The stored value is in milliseconds and the box shows seconds: 30000 shows 30, and
			// 900000 becomes 900, which clamps to the box maximum of 600.
			numMsgTimeoutMs.Value = Math.Max(Math.Min(numMsgTimeoutMs.Maximum, (config.ConnectionConfig.MsgTimeoutMs / 1000)), numMsgTimeoutMs.Minimum);

			// Called directly because assigning Checked its current value raises no event, and the
			// certificate controls still need syncing.
			ckEnableSSLVerification_CheckedChanged(null, EventArgs.Empty);
		}

		public void GetConfig()
		{
			StoreConfig(false);
		}

		/// <summary>
		/// A silent store skips applying the certificate selection; a locked config is left
		/// untouched.
		/// </summary>
		public void StoreConfig(bool silent)
		{
			if (config.Locked)
				return;

			config.ConnectionConfig.ClusterAddress = tbClusterAddress.Text;
			// Seconds back to milliseconds: the decimal is truncated to int before multiplying, so
			// 2.5 stores 2000.
			config.ConnectionConfig.MsgTimeoutMs = (int)numMsgTimeoutMs.Value * 1000;
			config.ConnectionConfig.ClusterSecurity.SecurityType = KafkaSecurityType.SASL_SSL;
			config.ConnectionConfig.ClusterSecurity.SASLConfig.SaslType = qualelia.Server.Archiver.KafkaSaslType.PLAIN;
			// Credentials use a fixed user name, with the connection string text as the password;
			// the client certificate thumbprint is cleared.
			config.ConnectionConfig.ClusterSecurity.SASLConfig.Username = "$ConnectionString";
			config.ConnectionConfig.ClusterSecurity.SASLConfig.Password = tbClusterAddress.Text;
			config.ConnectionConfig.ClusterSecurity.SSLConfig.EnableVerification = ckEnableSSLVerification.Checked;
			config.ConnectionConfig.ClusterSecurity.SSLConfig.ClientCert.Thumbprint = "";

			if (!silent)
				caCertCombo.Apply();
		}

		public void EnableBox()
		{
			Enabled = !config.Locked;
		}
		public string ConnectionString
		{
			get { return tbClusterAddress.Text; }
			set { tbClusterAddress.Text = value; }
		}
		/// <summary>
		/// Certificate choice and its label are usable only while verification is on.
		/// </summary>
		private void ckEnableSSLVerification_CheckedChanged(object sender, EventArgs e)
		{
			caCertCombo.Enabled = ckEnableSSLVerification.Checked;
			lbCACert.Enabled = ckEnableSSLVerification.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KafkaEventHubSettingsCtrl));
			lbConnectionString = new Label();
			tbClusterAddress = new TextBox();
			label6 = new Label();
			numMsgTimeoutMs = new NumericUpDown();
			label4 = new Label();
			cbCACertDummy = new ComboBox();
			lbCACert = new Label();
			ckEnableSSLVerification = new CheckBox();
			((ISupportInitialize)numMsgTimeoutMs).BeginInit();
			SuspendLayout();

			resources.ApplyResources(lbConnectionString, "lbConnectionString");
			lbConnectionString.Name = "lbConnectionString";

			resources.ApplyResources(tbClusterAddress, "tbClusterAddress");
			tbClusterAddress.Name = "tbClusterAddress";

			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";

			resources.ApplyResources(numMsgTimeoutMs, "numMsgTimeoutMs");
			numMsgTimeoutMs.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
			numMsgTimeoutMs.Name = "numMsgTimeoutMs";

			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";

			resources.ApplyResources(cbCACertDummy, "cbCACertDummy");
			cbCACertDummy.FormattingEnabled = true;
			cbCACertDummy.Name = "cbCACertDummy";

			resources.ApplyResources(lbCACert, "lbCACert");
			lbCACert.Name = "lbCACert";

			resources.ApplyResources(ckEnableSSLVerification, "ckEnableSSLVerification");
			ckEnableSSLVerification.Name = "ckEnableSSLVerification";
			ckEnableSSLVerification.UseVisualStyleBackColor = true;
			ckEnableSSLVerification.CheckedChanged += ckEnableSSLVerification_CheckedChanged;

			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(ckEnableSSLVerification);
			Controls.Add(lbCACert);
			Controls.Add(cbCACertDummy);
			Controls.Add(label6);
			Controls.Add(numMsgTimeoutMs);
			Controls.Add(label4);
			Controls.Add(lbConnectionString);
			Controls.Add(tbClusterAddress);
			Name = "KafkaEventHubSettingsCtrl";
			((ISupportInitialize)numMsgTimeoutMs).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
