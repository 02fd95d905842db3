/*
 * Lets the user edit one MQTT level entry: SetData copies an MqttLevelConfiguration and its
 * CMqttConnectorSettings into the controls, StoreData writes them back unless the entry is locked,
 * and Reset enables or disables the controls according to the lock state. The test button first
 * stores the edits, then sends a diagnostic command through the archiver diagnose provider. It
 * passes a nested CommandCallback, which forwards finish, report, dialog and found-object calls
 * back to this control, and each of those moves itself onto the UI thread with Invoke. All methods
 * share the cfg field, so SetData must receive valid arguments before StoreData, Reset or any
 * event handler runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.Configuration;
using qualelia.Data;
using qualelia.Exceptions;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Remoting;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRioResources.Icons;
using cytaRioResources.Strings;
using qualeliaUser;

namespace cytaRio.Configuration.Controls.Devices
{
	public partial class MqttTimeLevelCtrl : UserControl, ITimeLevelControl, IQualeliaConfigurationControl, ILockableControl
    {
		/// <summary>
		/// Entry being edited; only SetData assigns it, from args.tl, and every other member
		/// dereferences it without a null check.
		/// </summary>
		private MqttLevelConfiguration cfg;
		/// <summary>
		/// Password editor returned by PasswordEdit.ReplaceControl for the designer's tbPassDummy;
		/// all password reads and writes go through it.
		/// </summary>
		private PasswordEdit xTbPassword;
		/// <summary>
		/// Certificate selector built from the designer's cbDummy; it is shown instead of the user
		/// name and password fields when the login mode is ClientCertificate.
		/// </summary>
		private CertificateLoginCombo xCertLoginHelper;
		private bool userAbort;
		private System.ComponentModel.IContainer components;

		public MqttTimeLevelCtrl()
		{
			InitializeComponent();

			// InitializeComponent must run first, because the placeholder controls passed here are
			// created inside it.
			xTbPassword = PasswordEdit.ReplaceControl(tbPassDummy);
		
			xCertLoginHelper = CertificateLoginCombo.ReplaceControl(cbDummy, "-Login");
			// The certificate combo and its label take the user name field's position, since
			// ResetLoginUi shows only one of the two at a time.
			xCertLoginHelper.Location = tbUserName.Location;
			lblLoginCertificate.Location = lblUserName.Location;
		}

		#region IQualeliaConfigurationControl Members

		/// <summary>
		/// A null cfgdata reloads the controls from the cfg already held; if there is none yet, the
		/// method returns after the first check.
		/// </summary>
		public void SetData(object cfgdata)
		{
			CMqttConnectorSettings data;
			if (cfgdata != null)
			{
				TimeLevelsCtrlInitArguments args = cfgdata as TimeLevelsCtrlInitArguments;
				cfg = (MqttLevelConfiguration) args.tl;
				// Shows the entry's position in the parent's MqttLevels list; IndexOf gives -1
				// when the entry is not in that list.
				tbIndex.Text = args.cfg.MqttLevels.IndexOf(cfg).ToString();
			}

			if (cfg == null)
				return;

			// Setting the text raises OnNameChanged, but the name already equals cfg.Name, so that
			// handler does nothing.
			tbDataStoreName.Text = cfg.Name;
			data = cfg.Settings;
			tbIPAddress.Text = data.BrokerIpAddress;
			spPort.SetIntValue(data.BrokerPort);
			ckUseSSL.Checked = data.UseSSL;
			tbClientId.Text = data.ClientId;
			tbIdentifier.Text = cfg.Identifier;
			tbBasicPath.Text = data.BasicTopicPath;
			// The combo index is the enum's integer value, so the three combo items must stay in
			// enum order.
			cbQoS.SelectedIndex = (int) data.QoS;
         cbAuthMode.SelectedIndex = (int)data.AuthenticationMode;
			tbUserName.Text = data.UserName;
			xTbPassword.Password = data.Password;
			ckPersistSession.Checked = data.PersistentSession;

			xCertLoginHelper.SetCertificate(new ServerCertificateSource(), data.LoginCert);

			tbUserName.Text = data.UserName;
			xTbPassword.Password = data.Password;
			ckPersistSession.Checked = data.PersistentSession;

			// Runs after the certificate and credentials are loaded, so the stored mode decides
			// which login fields are visible and enabled.
			ResetLoginUi(data.AuthenticationMode);

			// last will
			ckLastWill.Checked = data.LastWillEnable;
			ckLastWillRetain.Checked = data.LastWillRetain;
			cbLastWillQoS.SelectedIndex = (int) data.LastWillQoS;
			tbLastWillTopic.Text = data.LastWillTopic;
			tbLastWillMessage.Text = data.LastWillMessage;
			// Enables the last-will fields from the stored flag only; Reset later combines this
			// with the lock state.
			ResetLastWillUi(data.LastWillEnable);

			// connect message
			ckConnectMessage.Checked = data.ConnectMessageEnable;
			ckConnectMessageRetain.Checked = data.ConnectMessageRetain;
			cbConnectMessageQoS.SelectedIndex = (int) data.ConnectMessageQoS;
			tbConnectMessageTopic.Text = data.ConnectMessageTopic;
			tbConnectMessageConnect.Text = data.ConnectMessageConnect;
			tbConnectMessageDisconnect.Text = data.ConnectMessageDisconnect;
			ResetConnectMessageUi(data.ConnectMessageEnable);

			spKeepAlive.SetIntValue(data.KeepAlive);

			// These assignments raise OnLockedChanged and OnActiveChanged, which find cfg already
			// equal and make no change.
			ckLocked.Checked = cfg.Locked;
			ckActive.Checked = cfg.Active;

			//disable ckLocked, when user don't have the right for it (because it is a Service option)
			ckLocked.Enabled = MainForm.Instance.Server.CurrentUser.HasRight(PdaServerRightsFlag.ChangeLockedDataStores);
		}

		/// <summary>
		/// store corresponding data
		/// </summary>
		public void StoreData()
		{
			// While locked nothing is written back and control edits are dropped; OnLockedChanged
			// therefore stores before it sets Locked.
			if(cfg.Locked)
				return;

			cfg.Active = ckActive.Checked;
			cfg.Name = tbDataStoreName.Text;
			
			CMqttConnectorSettings data = cfg.Settings;
			data.BrokerIpAddress = tbIPAddress.Text;
			data.BrokerPort = spPort.GetIntValue();
			data.UseSSL = ckUseSSL.Checked;
			// Only the sanitized id is stored; the text box keeps what the user typed.
			data.ClientId = CMqttConnectorSettings.SanitizeId(tbClientId.Text);
			cfg.Identifier = tbIdentifier.Text;
			data.BasicTopicPath = tbBasicPath.Text;
			data.QoS = (CMqttConnectorSettings.Qos) cbQoS.SelectedIndex;
         data.AuthenticationMode = (CMqttConnectorSettings.LoginMode)cbAuthMode.SelectedIndex;
			data.UserName = tbUserName.Text;
			data.Password = xTbPassword.Password;
			data.PersistentSession = ckPersistSession.Checked;

			// last will
			data.LastWillEnable = ckLastWill.Checked;
			data.LastWillRetain = ckLastWillRetain.Checked;
			// Only indices 0 to 2 are stored; with nothing selected (-1) the previous LastWillQoS
			// stays unchanged.
			if(cbLastWillQoS.SelectedIndex >= 0 && cbLastWillQoS.SelectedIndex <= 2)
				data.LastWillQoS = (CMqttConnectorSettings.Qos) cbLastWillQoS.SelectedIndex;
			data.LastWillTopic = tbLastWillTopic.Text;
			data.LastWillMessage = tbLastWillMessage.Text;

			// connect message
			data.ConnectMessageEnable = ckConnectMessage.Checked;
			data.ConnectMessageRetain = ckConnectMessageRetain.Checked;
			if (cbConnectMessageQoS.SelectedIndex >= 0 && cbConnectMessageQoS.SelectedIndex <= 2)
				data.ConnectMessageQoS = (CMqttConnectorSettings.Qos)cbConnectMessageQoS.SelectedIndex;
			data.ConnectMessageTopic = tbConnectMessageTopic.Text;
			data.ConnectMessageConnect = tbConnectMessageConnect.Text;
			data.ConnectMessageDisconnect = tbConnectMessageDisconnect.Text;

			// The designer limits spKeepAlive to 10..600, so the stored value stays in that range.
			data.KeepAlive = spKeepAlive.GetIntValue();
		}

		/// <summary>
		/// resets controls, depend of the "locked" state
		/// </summary>
		public void Reset()
		{
			bool isLocked = cfg.Locked;
			ckLocked.Checked = cfg.Locked;
			ckActive.Checked = cfg.Active;
			ckActive.Enabled = !isLocked;
			tbDataStoreName.Enabled = !isLocked;
			btTestConnection.Enabled = !isLocked;
			ckPersistSession.Enabled = !isLocked;

			// settings
			tbIPAddress.Enabled = !isLocked;
			spPort.Enabled = !isLocked;
			ckUseSSL.Enabled = !isLocked;
			tbClientId.Enabled = !isLocked;
			tbBasicPath.Enabled = !isLocked;
			cbQoS.Enabled = !isLocked;
			tbIdentifier.Enabled = !isLocked;

			// security
			cbAuthMode.Enabled = !isLocked;
			// When locked, the credentials become read-only and the certificate combo is disabled;
			// unlocking clears read-only and lets ResetLoginUi restore the enabled state for the
			// selected mode.
			if (isLocked)
			{
				tbUserName.ReadOnly = isLocked;
				xTbPassword.ReadOnly = isLocked;
				xCertLoginHelper.Enabled = !isLocked;
			}
			else
			{
				tbUserName.ReadOnly = false;
				xTbPassword.ReadOnly = false;
				ResetLoginUi((CMqttConnectorSettings.LoginMode) cbAuthMode.SelectedIndex);
			}

			// last will
			ckLastWill.Enabled = !isLocked;
			// The sub-fields are enabled only if the entry is unlocked and the feature's checkbox
			// is checked.
			ResetLastWillUi(!isLocked && ckLastWill.Checked);

			// connect message
			ckConnectMessage.Enabled = !isLocked;
			ResetConnectMessageUi(!isLocked && ckConnectMessage.Checked);

			spKeepAlive.Enabled = !isLocked;
		}

		/// <summary>
		/// When ckLocked is unchecked, this toggles ckActive, and its handler then writes
		/// cfg.Active and refreshes the level list.
		/// </summary>
		public void UnCheckLocked()
		{
			if (ckLocked.Checked == false)
				ckActive.Checked = !ckActive.Checked;
		}

		/// <summary>
		/// Any mode other than value 0 enables the user name. For example, ClientCertificate leaves
		/// the user name enabled but hidden, and shows the certificate combo and its label instead.
		/// </summary>
		private void ResetLoginUi(CMqttConnectorSettings.LoginMode Mode)
		{
			tbUserName.Enabled = ((int) Mode != 0);
			xTbPassword.Enabled = (Mode == CMqttConnectorSettings.LoginMode.UsernamePassword);
			xCertLoginHelper.Enabled = (Mode == CMqttConnectorSettings.LoginMode.ClientCertificate);

			bool bCert = (Mode == CMqttConnectorSettings.LoginMode.ClientCertificate);
			tbUserName.Visible = !bCert;
			lblUserName.Visible = !bCert;
			xTbPassword.Visible = !bCert;
			lblPassword.Visible = !bCert;
			xCertLoginHelper.Visible = bCert;
			lblLoginCertificate.Visible = bCert;
		}

		private void ResetLastWillUi(bool value)
		{
			tbLastWillMessage.Enabled = value;
			tbLastWillTopic.Enabled = value;
			ckLastWillRetain.Enabled = value;
			cbLastWillQoS.Enabled = value;
		}

		private void ResetConnectMessageUi(bool value)
		{
			tbConnectMessageConnect.Enabled = value;
			tbConnectMessageTopic.Enabled = value;
			tbConnectMessageDisconnect.Enabled = value;
			ckConnectMessageRetain.Enabled = value;
			cbConnectMessageQoS.Enabled = value;
		}

		private void lastWillEnable_CheckedChanged(object sender, EventArgs e)
		{
			ResetLastWillUi(ckLastWill.Checked);
		}

		private void connectionMessageEnable_CheckedChanged(object sender, EventArgs e)
		{
			ResetConnectMessageUi(ckConnectMessage.Checked);
		}

		#endregion // IQualeliaConfigurationControl Members

		#region Call Backs

		/// <summary>
		/// Called through CommandCallback when the test command ends; it re-enters on the UI thread
		/// to restore the cursor that OnTestConnection set to waiting.
		/// </summary>
		public void Finished(ArchiverDiagCommandType mode)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<ArchiverDiagCommandType>(Finished), mode);
					return;
				}
				else
				{
					MainForm.Instance.Cursor = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				// control could be invalid because application disposing 
			}
		}

		/// <summary>
		/// If userAbort is set, it is cleared and the exception goes back to the caller of the
		/// callback instead of a message being shown.
		/// </summary>
		public void Report(qualeliaMessageType type, string message, bool overwrite)
		{
			if (userAbort)
			{
				userAbort = false;
				throw new Exception("Aborted by user");
			}
			if (InvokeRequired)
			{
				Invoke(new Action<qualeliaMessageType, string, bool>(Report), type, message, overwrite);
				return;
			}
			// report anything to message area
			MessageBox(message, cfg.Name
				, MessageBoxButtons.OK
				, type == qualeliaMessageType.Information ? MessageBoxIcon.Information : MessageBoxIcon.Error
				);
		}

		/// <summary>
		/// Signature used to marshal MessageBox onto the UI thread through Invoke.
		/// </summary>
		private delegate DialogResult MessageBoxHandler(string p, string p1, MessageBoxButtons p2, MessageBoxIcon p3);

		public DialogResult MessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// message box can be in another thread
			if (InvokeRequired)
			{
				// Invoke returns the dialog result from the UI thread as an object, which is cast
				// back here.
				return (DialogResult)Invoke(new MessageBoxHandler(MessageBox), message, caption, buttons, icon);
			}
			else
			{
				return System.Windows.Forms.MessageBox.Show(this, message, caption, buttons, icon);
			}
		}

        /// <summary>
        /// A string thumbprint reported as "SslCert" is written straight into the settings, not
        /// into a control; other types or values are ignored.
        /// </summary>
        public void ObjectFound(string type, object obj)
        {
	        if (type == "SslCert" && obj is string)
		        cfg.Settings.SSLCert.Thumbprint = obj as string;
        }

        #endregion Call Backs

		#region Events
		private void OnTestConnection(object sender, EventArgs e)
		{
			// Stores first so the test uses the values on screen; if the entry is locked, the
			// already stored settings are used instead.
			StoreData();
			bool success = false;
			IQualeliaDialogCallback2 cb = new CommandCallback(this, ArchiverDiagCommandType.TestMqttConnection);
			try
			{
				IArchiverDiagnoseProvider diagnoseProvider = MainForm.Instance.GetArchiverDiagnoseProvider();
				// With no provider, it returns before the wait cursor is set, so there is nothing
				// to restore.
				if (diagnoseProvider == null)
					return;

				// show in UI we are busy
				MainForm.Instance.Cursor = Cursors.WaitCursor;

				var args = new CMqttTestConnectionArgs(cfg.Settings, cb);
				// The command result is cast to bool and inverted: a false result makes success
				// true, which takes the throw path below. A non-bool result fails the cast and
				// also ends in the catch.
				success = !((bool)diagnoseProvider.DoCommandEx(ArchiverDiagCommandType.TestMqttConnection, args));

				if (success)
				{
					qualeliaLogger.DebugFormat("Failed to connect to Mqtt broker at {0} : {1}", cfg.Settings.BrokerIpAddress, cfg.Settings.BrokerPort);
					throw new Exception("Invalid test parameter");
				}
			}
			catch (Exception ex)
			{
				// server probably not available, return
				qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
				// Every failure shows a message box and calls cb.Finished, which restores the
				// cursor. On a true result, restoring the cursor is left to the provider calling
				// the callback's Finished.
				System.Windows.Forms.MessageBox.Show(this, ex.Message, btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				cb.Finished();
			}

		}

		private void OnActiveChanged(object sender, EventArgs e)
		{
			if (cfg.Active != ckActive.Checked)
			{
				if (cfg.Locked)
				{
					// Setting the checkbox back raises this handler again, which then sees equal
					// values and does nothing.
					ckActive.Checked = cfg.Active;
					return;
				}
				cfg.Active = ckActive.Checked;
				MainForm.Instance.UpdateTimeLevelList();
			}
		}

		private void OnLockedChanged(object sender, EventArgs e)
		{
			if (cfg.Locked != ckLocked.Checked)
			{
				// if we lock the level, save all edited values first
				if (ckLocked.Checked)
				{
					// Must come before Locked is set, because StoreData skips writing once the
					// entry is locked.
					StoreData();
				}
				cfg.Locked = ckLocked.Checked;
				// Reset reapplies the enabled and read-only states for the new lock value, then
				// the level list is refreshed.
				Reset();
				MainForm.Instance.UpdateTimeLevelList();
			}
		}

		private void OnNameChanged(object sender, EventArgs e)
		{
			if (tbDataStoreName.Text != cfg.Name)
			{
				if (cfg.Locked)
				{
					tbDataStoreName.Text = cfg.Name;
					return;
				}
				// The name is written at once, not only in StoreData, so the level list refresh
				// shows it.
				cfg.Name = tbDataStoreName.Text;
				//auto generate ClientId from Name
				tbClientId.Text = cfg.Settings.ClientId;
				MainForm.Instance.UpdateTimeLevelList();
			}
		}

		private void cbAuthMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			ResetLoginUi((CMqttConnectorSettings.LoginMode)cbAuthMode.SelectedIndex);
		}
		#endregion

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttTimeLevelCtrl));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tbConnectMessageTopic = new System.Windows.Forms.TextBox();
			this.tbLastWillTopic = new System.Windows.Forms.TextBox();
			this.grpConnectMessage = new global::qualelia.View.Utility.GroupBoxLine();
			this.tbConnectMessageDisconnect = new System.Windows.Forms.TextBox();
			this.lblConnectMessageDisconnect = new System.Windows.Forms.Label();
			this.tbConnectMessageConnect = new System.Windows.Forms.TextBox();
			this.lblConnectMessageConnect = new System.Windows.Forms.Label();
			this.lblConnectMessageTopic = new System.Windows.Forms.Label();
			this.ckConnectMessage = new System.Windows.Forms.CheckBox();
			this.ckConnectMessageRetain = new System.Windows.Forms.CheckBox();
			this.cbConnectMessageQoS = new System.Windows.Forms.ComboBox();
			this.lblConnectMessageQoS = new System.Windows.Forms.Label();
			this.ckActive = new System.Windows.Forms.CheckBox();
			this.ckLocked = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbIndex = new System.Windows.Forms.TextBox();
			this.grpSettings = new global::qualelia.View.Utility.GroupBoxLine();
			this.tbIdentifier = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.btTestConnection = new System.Windows.Forms.Button();
			this.tbDataStoreName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.lblQoS = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbQoS = new System.Windows.Forms.ComboBox();
			this.spPort = new System.Windows.Forms.NumericUpDown();
			this.spKeepAlive = new System.Windows.Forms.NumericUpDown();
			this.tbBasicPath = new System.Windows.Forms.TextBox();
			this.lblBasicPath = new System.Windows.Forms.Label();
			this.ckPersistSession = new System.Windows.Forms.CheckBox();
			this.tbClientId = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbIPAddress = new System.Windows.Forms.TextBox();
			this.lblBrokerAddress = new System.Windows.Forms.Label();
			this.grpLastWill = new global::qualelia.View.Utility.GroupBoxLine();
			this.tbLastWillMessage = new System.Windows.Forms.TextBox();
			this.lblLastWillMessage = new System.Windows.Forms.Label();
			this.lblLastWillTopic = new System.Windows.Forms.Label();
			this.ckLastWill = new System.Windows.Forms.CheckBox();
			this.ckLastWillRetain = new System.Windows.Forms.CheckBox();
			this.cbLastWillQoS = new System.Windows.Forms.ComboBox();
			this.lblLastWillQoS = new System.Windows.Forms.Label();
			this.grpSecurity = new global::qualelia.View.Utility.GroupBoxLine();
			this.label4 = new System.Windows.Forms.Label();
			this.cbDummy = new System.Windows.Forms.ComboBox();
			this.cbAuthMode = new System.Windows.Forms.ComboBox();
			this.tbPassDummy = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.tbUserName = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.ckUseSSL = new System.Windows.Forms.CheckBox();
			this.lblLoginCertificate = new System.Windows.Forms.Label();
			this.grpConnectMessage.SuspendLayout();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spKeepAlive)).BeginInit();
			this.grpLastWill.SuspendLayout();
			this.grpSecurity.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutomaticDelay = 250;
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 250;
			this.toolTip.ReshowDelay = 50;
			// 
			// tbConnectMessageTopic
			// 
			resources.ApplyResources(this.tbConnectMessageTopic, "tbConnectMessageTopic");
			this.tbConnectMessageTopic.Name = "tbConnectMessageTopic";
			this.toolTip.SetToolTip(this.tbConnectMessageTopic, resources.GetString("tbConnectMessageTopic.ToolTip"));
			// 
			// tbLastWillTopic
			// 
			resources.ApplyResources(this.tbLastWillTopic, "tbLastWillTopic");
			this.tbLastWillTopic.Name = "tbLastWillTopic";
			this.toolTip.SetToolTip(this.tbLastWillTopic, resources.GetString("tbLastWillTopic.ToolTip"));
			// 
			// grpConnectMessage
			// 
			this.grpConnectMessage.Controls.Add(this.tbConnectMessageDisconnect);
			this.grpConnectMessage.Controls.Add(this.lblConnectMessageDisconnect);
			this.grpConnectMessage.Controls.Add(this.tbConnectMessageConnect);
			this.grpConnectMessage.Controls.Add(this.lblConnectMessageConnect);
			this.grpConnectMessage.Controls.Add(this.tbConnectMessageTopic);
			this.grpConnectMessage.Controls.Add(this.lblConnectMessageTopic);
			this.grpConnectMessage.Controls.Add(this.ckConnectMessage);
			this.grpConnectMessage.Controls.Add(this.ckConnectMessageRetain);
			this.grpConnectMessage.Controls.Add(this.cbConnectMessageQoS);
			this.grpConnectMessage.Controls.Add(this.lblConnectMessageQoS);
			resources.ApplyResources(this.grpConnectMessage, "grpConnectMessage");
			this.grpConnectMessage.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.grpConnectMessage.LineWidth = 1F;
			this.grpConnectMessage.Name = "grpConnectMessage";
			this.grpConnectMessage.TabStop = false;
			this.grpConnectMessage.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// tbConnectMessageDisconnect
			// 
			resources.ApplyResources(this.tbConnectMessageDisconnect, "tbConnectMessageDisconnect");
			this.tbConnectMessageDisconnect.Name = "tbConnectMessageDisconnect";
			// 
			// lblConnectMessageDisconnect
			// 
			resources.ApplyResources(this.lblConnectMessageDisconnect, "lblConnectMessageDisconnect");
			this.lblConnectMessageDisconnect.Name = "lblConnectMessageDisconnect";
			// 
			// tbConnectMessageConnect
			// 
			resources.ApplyResources(this.tbConnectMessageConnect, "tbConnectMessageConnect");
			this.tbConnectMessageConnect.Name = "tbConnectMessageConnect";
			// 
			// lblConnectMessageConnect
			// 
			resources.ApplyResources(this.lblConnectMessageConnect, "lblConnectMessageConnect");
			this.lblConnectMessageConnect.Name = "lblConnectMessageConnect";
			// 
			// lblConnectMessageTopic
			// 
			resources.ApplyResources(this.lblConnectMessageTopic, "lblConnectMessageTopic");
			this.lblConnectMessageTopic.Name = "lblConnectMessageTopic";
			// 
			// ckConnectMessage
			// 
			resources.ApplyResources(this.ckConnectMessage, "ckConnectMessage");
			this.ckConnectMessage.Name = "ckConnectMessage";
			this.ckConnectMessage.UseVisualStyleBackColor = true;
			this.ckConnectMessage.CheckedChanged += new System.EventHandler(this.connectionMessageEnable_CheckedChanged);
			// 
			// ckConnectMessageRetain
			// 
			resources.ApplyResources(this.ckConnectMessageRetain, "ckConnectMessageRetain");
			this.ckConnectMessageRetain.Name = "ckConnectMessageRetain";
			this.ckConnectMessageRetain.UseVisualStyleBackColor = true;
			// 
			// cbConnectMessageQoS
			// 
			resources.ApplyResources(this.cbConnectMessageQoS, "cbConnectMessageQoS");
			this.cbConnectMessageQoS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbConnectMessageQoS.FormattingEnabled = true;
			this.cbConnectMessageQoS.Items.AddRange(new object[] {
            resources.GetString("cbConnectMessageQoS.Items"),
            resources.GetString("cbConnectMessageQoS.Items1"),
            resources.GetString("cbConnectMessageQoS.Items2")});
			this.cbConnectMessageQoS.Name = "cbConnectMessageQoS";
			// 
			// lblConnectMessageQoS
			// 
			resources.ApplyResources(this.lblConnectMessageQoS, "lblConnectMessageQoS");
			this.lblConnectMessageQoS.Name = "lblConnectMessageQoS";
			// 
			// ckActive
			// 
			resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			this.ckActive.CheckedChanged += new System.EventHandler(this.OnActiveChanged);
			// 
			// ckLocked
			// 
			resources.ApplyResources(this.ckLocked, "ckLocked");
			this.ckLocked.Name = "ckLocked";
			this.ckLocked.CheckedChanged += new System.EventHandler(this.OnLockedChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbIndex
			// 
			resources.ApplyResources(this.tbIndex, "tbIndex");
			this.tbIndex.Name = "tbIndex";
			this.tbIndex.ReadOnly = true;
			this.tbIndex.TabStop = false;
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.tbIdentifier);
			this.grpSettings.Controls.Add(this.label11);
			this.grpSettings.Controls.Add(this.btTestConnection);
			this.grpSettings.Controls.Add(this.tbDataStoreName);
			this.grpSettings.Controls.Add(this.label2);
			this.grpSettings.Controls.Add(this.lblPort);
			this.grpSettings.Controls.Add(this.lblQoS);
			this.grpSettings.Controls.Add(this.label3);
			this.grpSettings.Controls.Add(this.cbQoS);
			this.grpSettings.Controls.Add(this.spPort);
			this.grpSettings.Controls.Add(this.spKeepAlive);
			this.grpSettings.Controls.Add(this.tbBasicPath);
			this.grpSettings.Controls.Add(this.lblBasicPath);
			this.grpSettings.Controls.Add(this.ckPersistSession);
			this.grpSettings.Controls.Add(this.tbClientId);
			this.grpSettings.Controls.Add(this.label1);
			this.grpSettings.Controls.Add(this.tbIPAddress);
			this.grpSettings.Controls.Add(this.lblBrokerAddress);
			this.grpSettings.Controls.Add(this.tbIndex);
			this.grpSettings.Controls.Add(this.label5);
			this.grpSettings.Controls.Add(this.ckLocked);
			this.grpSettings.Controls.Add(this.ckActive);
			resources.ApplyResources(this.grpSettings, "groupBoxLine1");
			this.grpSettings.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.grpSettings.LineWidth = 1F;
			this.grpSettings.Name = "groupBoxLine1";
			this.grpSettings.TabStop = false;
			this.grpSettings.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// tbIdentifier
			// 
			resources.ApplyResources(this.tbIdentifier, "tbIdentifier");
			this.tbIdentifier.Name = "tbIdentifier";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// btTestConnection
			// 
			resources.ApplyResources(this.btTestConnection, "btTestConnection");
			this.btTestConnection.Name = "btTestConnection";
			this.btTestConnection.UseVisualStyleBackColor = true;
			this.btTestConnection.Click += new System.EventHandler(this.OnTestConnection);
			// 
			// tbDataStoreName
			// 
			resources.ApplyResources(this.tbDataStoreName, "tbDataStoreName");
			this.tbDataStoreName.Name = "tbDataStoreName";
			this.tbDataStoreName.TextChanged += new System.EventHandler(this.OnNameChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblPort
			// 
			resources.ApplyResources(this.lblPort, "lblPort");
			this.lblPort.Name = "lblPort";
			// 
			// lblQoS
			// 
			resources.ApplyResources(this.lblQoS, "lblQoS");
			this.lblQoS.Name = "lblQoS";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbQoS
			// 
			resources.ApplyResources(this.cbQoS, "cbQoS");
			this.cbQoS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbQoS.FormattingEnabled = true;
			this.cbQoS.Items.AddRange(new object[] {
            resources.GetString("cbQoS.Items"),
            resources.GetString("cbQoS.Items1"),
            resources.GetString("cbQoS.Items2")});
			this.cbQoS.Name = "cbQoS";
			// 
			// spPort
			// 
			resources.ApplyResources(this.spPort, "spPort");
			this.spPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spPort.Name = "spPort";
			this.spPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// spKeepAlive
			// 
			resources.ApplyResources(this.spKeepAlive, "spKeepAlive");
			this.spKeepAlive.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.spKeepAlive.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spKeepAlive.Name = "spKeepAlive";
			this.spKeepAlive.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// tbBasicPath
			// 
			resources.ApplyResources(this.tbBasicPath, "tbBasicPath");
			this.tbBasicPath.Name = "tbBasicPath";
			// 
			// lblBasicPath
			// 
			resources.ApplyResources(this.lblBasicPath, "lblBasicPath");
			this.lblBasicPath.Name = "lblBasicPath";
			// 
			// ckPersistSession
			// 
			resources.ApplyResources(this.ckPersistSession, "ckPersistSession");
			this.ckPersistSession.Name = "ckPersistSession";
			this.ckPersistSession.UseVisualStyleBackColor = true;
			// 
			// tbClientId
			// 
			resources.ApplyResources(this.tbClientId, "tbClientId");
			this.tbClientId.Name = "tbClientId";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbIPAddress
			// 
			resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
			this.tbIPAddress.Name = "tbIPAddress";
			// 
			// lblBrokerAddress
			// 
			resources.ApplyResources(this.lblBrokerAddress, "lblBrokerAddress");
			this.lblBrokerAddress.Name = "lblBrokerAddress";
			// 
			// grpLastWill
			// 
			this.grpLastWill.Controls.Add(this.tbLastWillMessage);
			this.grpLastWill.Controls.Add(this.lblLastWillMessage);
			this.grpLastWill.Controls.Add(this.tbLastWillTopic);
			this.grpLastWill.Controls.Add(this.lblLastWillTopic);
			this.grpLastWill.Controls.Add(this.ckLastWill);
			this.grpLastWill.Controls.Add(this.ckLastWillRetain);
			this.grpLastWill.Controls.Add(this.cbLastWillQoS);
			this.grpLastWill.Controls.Add(this.lblLastWillQoS);
			resources.ApplyResources(this.grpLastWill, "grpLastWill");
			this.grpLastWill.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.grpLastWill.LineWidth = 1F;
			this.grpLastWill.Name = "grpLastWill";
			this.grpLastWill.TabStop = false;
			this.grpLastWill.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// tbLastWillMessage
			// 
			resources.ApplyResources(this.tbLastWillMessage, "tbLastWillMessage");
			this.tbLastWillMessage.Name = "tbLastWillMessage";
			// 
			// lblLastWillMessage
			// 
			resources.ApplyResources(this.lblLastWillMessage, "lblLastWillMessage");
			this.lblLastWillMessage.Name = "lblLastWillMessage";
			// 
			// lblLastWillTopic
			// 
			resources.ApplyResources(this.lblLastWillTopic, "lblLastWillTopic");
			this.lblLastWillTopic.Name = "lblLastWillTopic";
			// 
			// ckLastWill
			// 
			resources.ApplyResources(this.ckLastWill, "ckLastWill");
			this.ckLastWill.Name = "ckLastWill";
			this.ckLastWill.UseVisualStyleBackColor = true;
			this.ckLastWill.CheckedChanged += new System.EventHandler(this.lastWillEnable_CheckedChanged);
			// 
			// ckLastWillRetain
			// 
			resources.ApplyResources(this.ckLastWillRetain, "ckLastWillRetain");
			this.ckLastWillRetain.Name = "ckLastWillRetain";
			this.ckLastWillRetain.UseVisualStyleBackColor = true;
			// 
			// cbLastWillQoS
			// 
			resources.ApplyResources(this.cbLastWillQoS, "cbLastWillQoS");
			this.cbLastWillQoS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLastWillQoS.FormattingEnabled = true;
			this.cbLastWillQoS.Items.AddRange(new object[] {
            resources.GetString("cbLastWillQoS.Items"),
            resources.GetString("cbLastWillQoS.Items1"),
            resources.GetString("cbLastWillQoS.Items2")});
			this.cbLastWillQoS.Name = "cbLastWillQoS";
			// 
			// lblLastWillQoS
			// 
			resources.ApplyResources(this.lblLastWillQoS, "lblLastWillQoS");
			this.lblLastWillQoS.Name = "lblLastWillQoS";
			// 
			// grpSecurity
			// 
			this.grpSecurity.Controls.Add(this.label4);
			this.grpSecurity.Controls.Add(this.cbDummy);
			this.grpSecurity.Controls.Add(this.cbAuthMode);
			this.grpSecurity.Controls.Add(this.tbPassDummy);
			this.grpSecurity.Controls.Add(this.lblPassword);
			this.grpSecurity.Controls.Add(this.tbUserName);
			this.grpSecurity.Controls.Add(this.lblUserName);
			this.grpSecurity.Controls.Add(this.ckUseSSL);
			this.grpSecurity.Controls.Add(this.lblLoginCertificate);
			resources.ApplyResources(this.grpSecurity, "grpSecurity");
			this.grpSecurity.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.grpSecurity.LineWidth = 1F;
			this.grpSecurity.Name = "grpSecurity";
			this.grpSecurity.TabStop = false;
			this.grpSecurity.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cbDummy
			// 
			resources.ApplyResources(this.cbDummy, "cbDummy");
			this.cbDummy.FormattingEnabled = true;
			this.cbDummy.Name = "cbDummy";
			// 
			// cbAuthMode
			// 
			resources.ApplyResources(this.cbAuthMode, "cbAuthMode");
			this.cbAuthMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAuthMode.FormattingEnabled = true;
			this.cbAuthMode.Items.AddRange(new object[] {
            resources.GetString("cbAuthMode.Items"),
            resources.GetString("cbAuthMode.Items1"),
            resources.GetString("cbAuthMode.Items2")});
			this.cbAuthMode.Name = "cbAuthMode";
			this.cbAuthMode.SelectedIndexChanged += new System.EventHandler(this.cbAuthMode_SelectedIndexChanged);
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
			this.tbPassDummy.Name = "tbPassDummy";
			this.tbPassDummy.UseSystemPasswordChar = true;
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			// 
			// tbUserName
			// 
			resources.ApplyResources(this.tbUserName, "tbUserName");
			this.tbUserName.Name = "tbUserName";
			// 
			// lblUserName
			// 
			resources.ApplyResources(this.lblUserName, "lblUserName");
			this.lblUserName.Name = "lblUserName";
			// 
			// ckUseSSL
			// 
			resources.ApplyResources(this.ckUseSSL, "ckUseSSL");
			this.ckUseSSL.Name = "ckUseSSL";
			this.ckUseSSL.UseVisualStyleBackColor = true;
			// 
			// lblLoginCertificate
			// 
			resources.ApplyResources(this.lblLoginCertificate, "lblLoginCertificate");
			this.lblLoginCertificate.Name = "lblLoginCertificate";
			// 
			// MqttTimeLevelCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpConnectMessage);
			this.Controls.Add(this.grpLastWill);
			this.Controls.Add(this.grpSecurity);
			this.Controls.Add(this.grpSettings);
			this.Name = "MqttTimeLevelCtrl";
			this.grpConnectMessage.ResumeLayout(false);
			this.grpConnectMessage.PerformLayout();
			this.grpSettings.ResumeLayout(false);
			this.grpSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spKeepAlive)).EndInit();
			this.grpLastWill.ResumeLayout(false);
			this.grpLastWill.PerformLayout();
			this.grpSecurity.ResumeLayout(false);
			this.grpSecurity.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		private CheckBox ckActive;
		private CheckBox ckLocked;
		private Label label5;
		private TextBox tbIndex;
		private GroupBoxLine grpSettings;
		private TextBox tbDataStoreName;
		private Label label2;
		private Label lblPort;
		private Label lblQoS;
		private Label label3;
		private ComboBox cbQoS;
		/// <summary>
		/// The designer sets the range to 1..65535, with a start value of 1.
		/// </summary>
		private NumericUpDown spPort;
		private TextBox tbBasicPath;
		private Label lblBasicPath;
		private TextBox tbClientId;
		private Label label1;
		private TextBox tbIPAddress;
		private Label lblBrokerAddress;
		private ToolTip toolTip;
		private TextBox tbConnectMessageTopic;
		private TextBox tbLastWillTopic;
		private GroupBoxLine grpConnectMessage;
		private Label lblConnectMessageTopic;
		private CheckBox ckConnectMessage;
		private CheckBox ckConnectMessageRetain;
		private Label lblConnectMessageQoS;

		private TextBox tbConnectMessageDisconnect;
		private Label lblConnectMessageDisconnect;
		private TextBox tbConnectMessageConnect;
		private Label lblConnectMessageConnect;

		private Button btTestConnection;
		private CheckBox ckPersistSession;
		private GroupBoxLine grpLastWill;
		private TextBox tbLastWillMessage;
		private Label lblLastWillMessage;
		private Label lblLastWillTopic;
		private CheckBox ckLastWill;
		private CheckBox ckLastWillRetain;
		private ComboBox cbLastWillQoS;
		private Label lblLastWillQoS;
		private GroupBoxLine grpSecurity;
		private Label label4;
		private ComboBox cbDummy;
		private ComboBox cbAuthMode;
		private TextBox tbPassDummy;
		private Label lblPassword;
		private TextBox tbUserName;
		private Label lblUserName;
		private CheckBox ckUseSSL;
		private Label lblLoginCertificate;
		/// <summary>
		/// The designer sets the range to 10..600, with a start value of 10.
		/// </summary>
		private NumericUpDown spKeepAlive;
		private TextBox tbIdentifier;
		private Label label11;
		private ComboBox cbConnectMessageQoS;

		/// <summary>
		/// Handed to the diagnose provider. As a MarshalByRefObject it is passed by reference, so
		/// its calls run in this process and are forwarded to the parent control.
		/// </summary>
		private class CommandCallback : MarshalByRefObject, IQualeliaDialogCallback2, IQualeliaCallback3, IQualeliaCallback2, IQualeliaCallback, IQualeliaDialogCallback
		{
			private MqttTimeLevelCtrl parent;
			private ArchiverDiagCommandType command;

			public CommandCallback(MqttTimeLevelCtrl p, ArchiverDiagCommandType cmd)
			{
				parent = p;
				command = cmd;
			}

			/// <summary>
			/// Clearing parent after the first call turns every later forward into a no-op.
			/// </summary>
			public void Finished()
			{
				if (parent != null)
					parent.Finished(command);
				parent = null;
			}

			public void Report(qualeliaMessageType type, string message, bool overwrite)
			{
				if (parent != null)
					parent.Report(type, message, overwrite);
			}

			public DialogResult ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				if (parent != null)
					return parent.MessageBox(message, caption, buttons, icon);
				// Once the parent is cleared, dialog requests are answered Yes without showing
				// anything.
				return DialogResult.Yes;
			}

			public DialogResult ShowDialog(StatusMessage message, StatusMessage caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				// Converts both status messages to text and uses the string overload, so the
				// parent check applies here too.
				return ShowDialog(StatusMessageHelper.GetText(message), StatusMessageHelper.GetText(caption), buttons, icon);
			}

			public void Cancel()
			{
			}

			public void Report(StatusMessage message)
			{
				// Unpacks type, text and overwrite flag so the string overload does the
				// forwarding.
				Report(message.Type, StatusMessageHelper.GetText(message), message.Overwrite);
			}

			public void ObjectFound(string type, object obj)
			{
				if (parent != null)
					parent.ObjectFound(type, obj);
			}
		}
	}
}
