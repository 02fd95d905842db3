/*
 * Edits the MQTT broker settings held by a link object in a WinForms control. LoadData copies the
 * link's settings into the controls, and StoreData writes them back unless no link is loaded or
 * the link is read-only. The login-mode combo and the last-will and connect-message checkboxes
 * enable or hide the fields that depend on them. The test-connection button stores the form, then
 * passes the settings and a CommandCallback to a diagnose provider. The callback sends reports,
 * dialogs, found objects and completion back here, marshalled to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;

public class MqttLinkControl : UserControl
{
	/// <summary>
	/// Designer placeholders are swapped out: tbPassDummy for a PasswordEdit, cbDummy for a
	/// certificate combo with the "-Login" suffix, and pnlStatus for a read-only iomaq log box.
	/// </summary>
	public MqttLinkControl()
	{
		this.InitializeComponent();
		this.passwordEdit = PasswordEdit.ReplaceControl(this.tbPassDummy);
		base.Dock = DockStyle.Fill;
		this.statusText = new iomaq();
		this.statusText.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		// The log box takes its docking, location and size from pnlStatus, so these reads must
		// come before the panel is removed and disposed below.
		this.statusText.Dock = this.pnlStatus.Dock;
		this.statusText.ReadOnly = true;
		this.statusText.BackColor = Color.White;
		this.statusText.Location = this.pnlStatus.Location;
		this.statusText.Size = this.pnlStatus.Size;
		base.Controls.Remove(this.pnlStatus);
		base.Controls.Add(this.statusText);
		this.statusText.BringToFront();
		this.pnlStatus.Dispose();
		this.btBrowse.Visible = false;
		this.loginCertSelector = qualelia.Client.CertificateComboBox.ReplaceComboBox(this.cbDummy, "-Login");
	}

	public Control GuiControl
	{
		get
		{
			return this;
		}
	}

	private void EnableLastWill(bool enabled)
	{
		this.tbLastWillMessage.Enabled = enabled;
		this.tbLastWillTopic.Enabled = enabled;
		this.ckLastWillRetain.Enabled = enabled;
		this.cbLastWillQoS.Enabled = enabled;
	}

	private void EnableConnectMessage(bool enabled)
	{
		this.tbConnectMessageConnect.Enabled = enabled;
		this.tbConnectMessageTopic.Enabled = enabled;
		this.ckConnectMessageRetain.Enabled = enabled;
		this.cbConnectMessageQoS.Enabled = enabled;
	}

	private void ckLastWill_CheckedChanged(object sender, EventArgs e)
	{
		this.EnableLastWill(this.ckLastWill.Checked);
	}

	private void ckConnectMessage_CheckedChanged(object sender, EventArgs e)
	{
		this.EnableConnectMessage(this.ckConnectMessage.Checked);
	}

	/// <summary>
	/// Mode rules: Ssl hides the user name and password rows and shows and enables the certificate
	/// row. Password enables both user name and password. Anonymous shows both but disables them.
	/// The mode comes from cbAuthMode.SelectedIndex, so the combo's item order must match the enum
	/// order.
	/// </summary>
	private void UpdateLoginModeControls(CMqttConnectorSettings.LoginMode mode)
	{
		this.tbUserName.Enabled = (mode != CMqttConnectorSettings.LoginMode.Anonymous);
		this.passwordEdit.Enabled = (mode == CMqttConnectorSettings.LoginMode.Password);
		this.loginCertSelector.Enabled = (mode == CMqttConnectorSettings.LoginMode.Ssl);
		this.tbUserName.Visible = (mode != CMqttConnectorSettings.LoginMode.Ssl);
		this.lblUserName.Visible = (mode != CMqttConnectorSettings.LoginMode.Ssl);
		this.passwordEdit.Visible = (mode != CMqttConnectorSettings.LoginMode.Ssl);
		this.lblPassword.Visible = (mode != CMqttConnectorSettings.LoginMode.Ssl);
		this.loginCertSelector.Visible = (mode == CMqttConnectorSettings.LoginMode.Ssl);
		this.lblLoginCertificate.Visible = (mode == CMqttConnectorSettings.LoginMode.Ssl);
	}

	/// <summary>
	/// Adds no requests and leaves count unchanged.
	/// </summary>
	public void CollectDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
	{
	}

	public void SetDiagnoseResults(object[] results)
	{
	}

	public void LoadData(iocalv data)
	{
		// The status log and displayName are reset only when a different link object arrives, so
		// reloading the same link keeps earlier test messages.
		if (this.link != data)
		{
			this.displayName = string.Empty;
			this.statusText.Clear();
		}
		this.link = (data as iocmf);
		CMqttConnectorSettings settings = this.link.ioce;
		this.tbIPAddress.Text = settings.BrokerIpAddress;
		NumericUpDownHelper.SetIntValue(this.spPort, settings.BrokerPort);
		this.ckUseSSL.Checked = settings.UseSSL;
		this.tbClientId.Text = settings.ClientId;
		this.displayName = this.link.DisplayName;
		this.tbBasicPath.Text = settings.BasicTopicPath;
		// Enum values become combo indices directly, and each QoS combo has three items, so the
		// stored values must fall in 0..2.
		this.cbQoS.SelectedIndex = (int)settings.QoS;
		this.cbAuthMode.SelectedIndex = (int)settings.AuthenticationMode;
		this.tbUserName.Text = settings.UserName;
		this.passwordEdit.Password = settings.Password;
		this.ckPersistSession.Checked = settings.PersistentSession;
		this.loginCertSelector.Bind(new DefaultContextHandler(), settings.LoginCert);
		// Setting SelectedIndex or Checked raises its change event only when the value differs, so
		// the dependent enable states are refreshed explicitly here and below.
		this.UpdateLoginModeControls(settings.AuthenticationMode);
		this.ckLastWill.Checked = settings.LastWillEnable;
		this.ckLastWillRetain.Checked = settings.LastWillRetain;
		this.cbLastWillQoS.SelectedIndex = (int)settings.LastWillQoS;
		this.tbLastWillTopic.Text = settings.LastWillTopic;
		this.tbLastWillMessage.Text = settings.LastWillMessage;
		this.EnableLastWill(settings.LastWillEnable);
		this.ckConnectMessage.Checked = settings.ConnectMessageEnable;
		this.ckConnectMessageRetain.Checked = settings.ConnectMessageRetain;
		this.cbConnectMessageQoS.SelectedIndex = (int)settings.ConnectMessageQoS;
		this.tbConnectMessageTopic.Text = settings.ConnectMessageTopic;
		this.tbConnectMessageConnect.Text = settings.ConnectMessageConnect;
		this.tbConnectMessageDisconnect.Text = settings.ConnectMessageDisconnect;
		this.EnableConnectMessage(settings.ConnectMessageEnable);
		NumericUpDownHelper.SetIntValue(this.spKeepAlive, settings.KeepAlive);
	}

	/// <summary>
	/// Reads the client id from the link's iocdq member rather than ioce. Only the client id box
	/// changes, and nothing happens before a link is loaded.
	/// </summary>
	public void RefreshClientId()
	{
		if (this.link != null)
		{
			this.tbClientId.Text = this.link.iocdq.ClientId;
		}
	}

	public void StoreData(bool skipCertificate)
	{
		if (this.link == null || this.link.IsReadOnly)
		{
			return;
		}
		CMqttConnectorSettings settings = this.link.ioce;
		settings.BrokerIpAddress = this.tbIPAddress.Text;
		settings.BrokerPort = NumericUpDownHelper.GetIntValue(this.spPort);
		settings.UseSSL = this.ckUseSSL.Checked;
		settings.ClientId = this.tbClientId.Text;
		settings.BasicTopicPath = this.tbBasicPath.Text;
		settings.QoS = (CMqttConnectorSettings.Qos)this.cbQoS.SelectedIndex;
		settings.AuthenticationMode = (CMqttConnectorSettings.LoginMode)this.cbAuthMode.SelectedIndex;
		settings.UserName = this.tbUserName.Text;
		settings.Password = this.passwordEdit.Password;
		settings.PersistentSession = this.ckPersistSession.Checked;
		settings.LastWillEnable = this.ckLastWill.Checked;
		settings.LastWillRetain = this.ckLastWillRetain.Checked;
		// An empty selection (-1) fails this range check, so the stored last-will QoS is kept
		// rather than cast from an invalid index.
		if (this.cbLastWillQoS.SelectedIndex >= 0 && this.cbLastWillQoS.SelectedIndex <= 2)
		{
			settings.LastWillQoS = (CMqttConnectorSettings.Qos)this.cbLastWillQoS.SelectedIndex;
		}
		settings.LastWillTopic = this.tbLastWillTopic.Text;
		settings.LastWillMessage = this.tbLastWillMessage.Text;
		settings.ConnectMessageEnable = this.ckConnectMessage.Checked;
		settings.ConnectMessageRetain = this.ckConnectMessageRetain.Checked;
		if (this.cbConnectMessageQoS.SelectedIndex >= 0 && this.cbConnectMessageQoS.SelectedIndex <= 2)
		{
			settings.ConnectMessageQoS = (CMqttConnectorSettings.Qos)this.cbConnectMessageQoS.SelectedIndex;
		}
		settings.ConnectMessageTopic = this.tbConnectMessageTopic.Text;
		settings.ConnectMessageConnect = this.tbConnectMessageConnect.Text;
		settings.ConnectMessageDisconnect = this.tbConnectMessageDisconnect.Text;
		settings.KeepAlive = NumericUpDownHelper.GetIntValue(this.spKeepAlive);
		// The test button passes true, so the certificate selector stays bound while a test runs.
		// A normal store unbinds it after all other fields are written.
		if (!skipCertificate)
		{
			this.loginCertSelector.Unbind();
		}
	}

	/// <summary>
	/// Text boxes become ReadOnly, which still allows selecting and copying, while combos,
	/// checkboxes and buttons are disabled.
	/// </summary>
	public void SetReadOnly(bool readOnly)
	{
		this.tbIPAddress.ReadOnly = readOnly;
		iomjm.ioma(this.spPort, readOnly, 1);
		this.ckUseSSL.Enabled = !readOnly;
		this.tbClientId.ReadOnly = readOnly;
		this.tbBasicPath.ReadOnly = readOnly;
		this.cbQoS.Enabled = !readOnly;
		this.cbAuthMode.Enabled = !readOnly;
		this.ckPersistSession.Enabled = !readOnly;
		this.tbUserName.ReadOnly = readOnly;
		this.ckLastWill.Enabled = !readOnly;
		this.ckLastWillRetain.Enabled = !readOnly;
		this.cbLastWillQoS.Enabled = !readOnly;
		this.tbLastWillTopic.ReadOnly = readOnly;
		this.tbLastWillMessage.ReadOnly = readOnly;
		this.ckConnectMessage.Enabled = !readOnly;
		this.ckConnectMessageRetain.Enabled = !readOnly;
		this.cbConnectMessageQoS.Enabled = !readOnly;
		this.tbConnectMessageTopic.ReadOnly = readOnly;
		this.tbConnectMessageConnect.ReadOnly = readOnly;
		this.tbConnectMessageDisconnect.ReadOnly = readOnly;
		iomjm.ioma(this.spKeepAlive, readOnly, 1);
		this.btBrowse.Enabled = !readOnly;
		this.btTestConnection.Enabled = !readOnly;
		// When leaving read-only mode, the login fields get their mode-dependent state back
		// through UpdateLoginModeControls instead of a blanket enable.
		if (readOnly)
		{
			this.tbUserName.ReadOnly = readOnly;
			this.passwordEdit.ReadOnly = readOnly;
			this.loginCertSelector.Enabled = !readOnly;
			return;
		}
		this.UpdateLoginModeControls((CMqttConnectorSettings.LoginMode)this.cbAuthMode.SelectedIndex);
	}

	/// <summary>
	/// Runs again on the UI thread if needed, then restores the default cursor on iomjp.ape and the
	/// log box. Any exception, including one from Invoke, is ignored.
	/// </summary>
	public void OnCommandFinished(DiagCommandType command)
	{
		try
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new Action<DiagCommandType>(this.OnCommandFinished), new object[]
				{
					command
				});
			}
			else
			{
				iomjp.ape.Cursor = Cursors.Default;
				this.statusText.Cursor = Cursors.Default;
			}
		}
		catch (Exception)
		{
		}
	}

	public void ReportMessage(qualeliaMessageType messageType, string message, bool overwrite)
	{
		// When set, the flag is cleared and an exception is thrown to the reporting caller instead
		// of logging the message. This happens once per setting of the flag.
		if (this.abortRequested)
		{
			this.abortRequested = false;
			throw new Exception("Aborted by user");
		}
		if (base.InvokeRequired)
		{
			// Invoke is synchronous, so a worker thread waits here until the line is added to the
			// log.
			base.Invoke(new Action<qualeliaMessageType, string, bool>(this.ReportMessage), new object[]
			{
				messageType,
				message,
				overwrite
			});
			return;
		}
		this.statusText.ioma(messageType, message, overwrite);
	}

	public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		if (base.InvokeRequired)
		{
			// Invoke returns object, so the DialogResult from the UI-thread call is unboxed here.
			return (DialogResult)base.Invoke(new MqttLinkControl.ShowMessageHandler(this.ShowMessage), new object[]
			{
				message,
				caption,
				buttons,
				icon
			});
		}
		return MessageBox.Show(this, message, caption, buttons, icon);
	}

	public void OnObjectFound(string key, object o)
	{
		// Only the "SslCert" key with a string value is used; it becomes the thumbprint of the
		// link's SSL certificate. Other keys are ignored.
		if (key == "SslCert" && o is string)
		{
			this.link.ioce.SSLCert.Thumbprint = (o as string);
		}
	}

	public void ExecuteCommand(DiagCommandType command, IQualeliaDialogCallback2 callback = null)
	{
		// Only a callback created here drives this control's UI (wait cursor, cleared log). A
		// caller-supplied callback leaves the cursor and log alone.
		bool ownCallback = callback == null;
		if (callback == null)
		{
			callback = new MqttLinkControl.CommandCallback(this, command);
		}
		IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
		// With no usable provider, the callback finishes at once; for an own callback this resets
		// the cursor.
		if (diagnoseProvider == null)
		{
			callback.Finished();
			return;
		}
		if (ownCallback)
		{
			iomjp.ape.Cursor = Cursors.WaitCursor;
			this.statusText.Cursor = Cursors.WaitCursor;
			this.statusText.Clear();
		}
		try
		{
			bool failed = false;
			if (command != DiagCommandType.Cmd_MqttTestConnection)
			{
				callback.Finished();
				return;
			}
			if (this.link == null || this.link.IsReadOnly)
			{
				callback.Finished();
				return;
			}
			CMqttTestConnectionArgs args = new CMqttTestConnectionArgs(this.link.ioce, callback);
			// The provider's result is unboxed as bool. Only on false does this method call
			// Finished; on true, completion is left to the callback's later use. Example: click
			// Test, the provider returns false, Finished calls OnCommandFinished, and the cursor
			// goes back to default.
			failed = !(bool)diagnoseProvider.DoCommandEx(command, args);
			if (failed)
			{
				callback.Finished();
			}
		}
		catch (Exception ex)
		{
			// A thrown exception becomes an error line in the log, and the command is then
			// finished so the wait cursor does not stay.
			callback.Report(qualeliaMessageType.Error, ex.Message, false);
			callback.Finished();
		}
	}

	private void btTestConnection_Click(object sender, EventArgs e)
	{
		// The form is stored first so the test uses the values now on screen, not the ones last
		// loaded.
		this.StoreData(true);
		this.ExecuteCommand(DiagCommandType.Cmd_MqttTestConnection, null);
	}

	private void cbAuthMode_SelectedIndexChanged(object sender, EventArgs e)
	{
		this.UpdateLoginModeControls((CMqttConnectorSettings.LoginMode)this.cbAuthMode.SelectedIndex);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Ranges set here: port 1..65535, keep-alive 10..600 with default 10. The QoS and auth combos
	/// each get three resource items, giving the indices 0..2 that the code casts to enums.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MqttLinkControl));
		this.pnlStatus = new Panel();
		this.grpConnection = new GroupBox();
		this.cbQoS = new ComboBox();
		this.lblQoS = new Label();
		this.spPort = new NumericUpDown();
		this.spKeepAlive = new NumericUpDown();
		this.tbBasicPath = new TextBox();
		this.lblBasicPath = new Label();
		this.btBrowse = new Button();
		this.label3 = new Label();
		this.btTestConnection = new Button();
		this.ckPersistSession = new CheckBox();
		this.tbClientId = new TextBox();
		this.label1 = new Label();
		this.lblPort = new Label();
		this.tbIPAddress = new TextBox();
		this.lblBrokerAddress = new Label();
		this.cbLastWillQoS = new ComboBox();
		this.lblLastWillQoS = new Label();
		this.grpSecurity = new GroupBox();
		this.label2 = new Label();
		this.lblLoginCertificate = new Label();
		this.cbDummy = new ComboBox();
		this.cbAuthMode = new ComboBox();
		this.tbPassDummy = new TextBox();
		this.lblPassword = new Label();
		this.tbUserName = new TextBox();
		this.lblUserName = new Label();
		this.ckUseSSL = new CheckBox();
		this.grpLastWill = new GroupBox();
		this.tbLastWillMessage = new TextBox();
		this.lblLastWillMessage = new Label();
		this.tbLastWillTopic = new TextBox();
		this.lblLastWillTopic = new Label();
		this.ckLastWill = new CheckBox();
		this.ckLastWillRetain = new CheckBox();
		this.grpConnectMessage = new GroupBox();
		this.tbConnectMessageDisconnect = new TextBox();
		this.lblConnectMessageDisconnect = new Label();
		this.tbConnectMessageConnect = new TextBox();
		this.lblConnectMessageConnect = new Label();
		this.tbConnectMessageTopic = new TextBox();
		this.lblConnectMessageTopic = new Label();
		this.ckConnectMessage = new CheckBox();
		this.ckConnectMessageRetain = new CheckBox();
		this.cbConnectMessageQoS = new ComboBox();
		this.lblConnectMessageQoS = new Label();
		this.toolTip = new ToolTip(this.components);
		this.grpConnection.SuspendLayout();
		((ISupportInitialize)this.spPort).BeginInit();
		((ISupportInitialize)this.spKeepAlive).BeginInit();
		this.grpSecurity.SuspendLayout();
		this.grpLastWill.SuspendLayout();
		this.grpConnectMessage.SuspendLayout();
		base.SuspendLayout();
		componentResourceManager.ApplyResources(this.pnlStatus, "pnlStatus");
		this.pnlStatus.Name = "pnlStatus";
		this.grpConnection.Controls.Add(this.cbQoS);
		this.grpConnection.Controls.Add(this.lblQoS);
		this.grpConnection.Controls.Add(this.spPort);
		this.grpConnection.Controls.Add(this.spKeepAlive);
		this.grpConnection.Controls.Add(this.tbBasicPath);
		this.grpConnection.Controls.Add(this.lblBasicPath);
		this.grpConnection.Controls.Add(this.btBrowse);
		this.grpConnection.Controls.Add(this.label3);
		this.grpConnection.Controls.Add(this.btTestConnection);
		this.grpConnection.Controls.Add(this.ckPersistSession);
		this.grpConnection.Controls.Add(this.tbClientId);
		this.grpConnection.Controls.Add(this.label1);
		this.grpConnection.Controls.Add(this.lblPort);
		this.grpConnection.Controls.Add(this.tbIPAddress);
		this.grpConnection.Controls.Add(this.lblBrokerAddress);
		componentResourceManager.ApplyResources(this.grpConnection, "grpConnection");
		this.grpConnection.Name = "grpConnection";
		this.grpConnection.TabStop = false;
		componentResourceManager.ApplyResources(this.cbQoS, "cbQoS");
		this.cbQoS.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbQoS.FormattingEnabled = true;
		this.cbQoS.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("cbQoS.Items"),
			componentResourceManager.GetString("cbQoS.Items1"),
			componentResourceManager.GetString("cbQoS.Items2")
		});
		this.cbQoS.Name = "cbQoS";
		componentResourceManager.ApplyResources(this.lblQoS, "lblQoS");
		this.lblQoS.Name = "lblQoS";
		componentResourceManager.ApplyResources(this.spPort, "spPort");
		this.spPort.Maximum = new decimal(new int[]
		{
			65535,
			0,
			0,
			0
		});
		this.spPort.Minimum = new decimal(new int[]
		{
			1,
			0,
			0,
			0
		});
		this.spPort.Name = "spPort";
		this.spPort.Value = new decimal(new int[]
		{
			1,
			0,
			0,
			0
		});
		componentResourceManager.ApplyResources(this.spKeepAlive, "spKeepAlive");
		this.spKeepAlive.Maximum = new decimal(new int[]
		{
			600,
			0,
			0,
			0
		});
		this.spKeepAlive.Minimum = new decimal(new int[]
		{
			10,
			0,
			0,
			0
		});
		this.spKeepAlive.Name = "spKeepAlive";
		this.spKeepAlive.Value = new decimal(new int[]
		{
			10,
			0,
			0,
			0
		});
		componentResourceManager.ApplyResources(this.tbBasicPath, "tbBasicPath");
		this.tbBasicPath.Name = "tbBasicPath";
		componentResourceManager.ApplyResources(this.lblBasicPath, "lblBasicPath");
		this.lblBasicPath.Name = "lblBasicPath";
		componentResourceManager.ApplyResources(this.btBrowse, "btBrowse");
		this.btBrowse.Name = "btBrowse";
		this.btBrowse.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		componentResourceManager.ApplyResources(this.btTestConnection, "btTestConnection");
		this.btTestConnection.Name = "btTestConnection";
		this.btTestConnection.UseVisualStyleBackColor = true;
		this.btTestConnection.Click += new EventHandler(this.btTestConnection_Click);
		componentResourceManager.ApplyResources(this.ckPersistSession, "ckPersistSession");
		this.ckPersistSession.Name = "ckPersistSession";
		this.ckPersistSession.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this.tbClientId, "tbClientId");
		this.tbClientId.Name = "tbClientId";
		componentResourceManager.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		componentResourceManager.ApplyResources(this.lblPort, "lblPort");
		this.lblPort.Name = "lblPort";
		componentResourceManager.ApplyResources(this.tbIPAddress, "tbIPAddress");
		this.tbIPAddress.Name = "tbIPAddress";
		componentResourceManager.ApplyResources(this.lblBrokerAddress, "lblBrokerAddress");
		this.lblBrokerAddress.Name = "lblBrokerAddress";
		componentResourceManager.ApplyResources(this.cbLastWillQoS, "cbLastWillQoS");
		this.cbLastWillQoS.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbLastWillQoS.FormattingEnabled = true;
		this.cbLastWillQoS.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("cbLastWillQoS.Items"),
			componentResourceManager.GetString("cbLastWillQoS.Items1"),
			componentResourceManager.GetString("cbLastWillQoS.Items2")
		});
		this.cbLastWillQoS.Name = "cbLastWillQoS";
		componentResourceManager.ApplyResources(this.lblLastWillQoS, "lblLastWillQoS");
		this.lblLastWillQoS.Name = "lblLastWillQoS";
		this.grpSecurity.Controls.Add(this.label2);
		this.grpSecurity.Controls.Add(this.lblLoginCertificate);
		this.grpSecurity.Controls.Add(this.cbDummy);
		this.grpSecurity.Controls.Add(this.cbAuthMode);
		this.grpSecurity.Controls.Add(this.tbPassDummy);
		this.grpSecurity.Controls.Add(this.lblPassword);
		this.grpSecurity.Controls.Add(this.tbUserName);
		this.grpSecurity.Controls.Add(this.lblUserName);
		this.grpSecurity.Controls.Add(this.ckUseSSL);
		componentResourceManager.ApplyResources(this.grpSecurity, "grpSecurity");
		this.grpSecurity.Name = "grpSecurity";
		this.grpSecurity.TabStop = false;
		componentResourceManager.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		componentResourceManager.ApplyResources(this.lblLoginCertificate, "lblLoginCertificate");
		this.lblLoginCertificate.Name = "lblLoginCertificate";
		componentResourceManager.ApplyResources(this.cbDummy, "cbDummy");
		this.cbDummy.FormattingEnabled = true;
		this.cbDummy.Name = "cbDummy";
		this.cbAuthMode.FormattingEnabled = true;
		componentResourceManager.ApplyResources(this.cbAuthMode, "cbAuthMode");
		this.cbAuthMode.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("cbAuthMode.Items"),
			componentResourceManager.GetString("cbAuthMode.Items1"),
			componentResourceManager.GetString("cbAuthMode.Items2")
		});
		this.cbAuthMode.Name = "cbAuthMode";
		this.cbAuthMode.SelectedIndexChanged += new EventHandler(this.cbAuthMode_SelectedIndexChanged);
		componentResourceManager.ApplyResources(this.tbPassDummy, "tbPassDummy");
		this.tbPassDummy.Name = "tbPassDummy";
		this.tbPassDummy.UseSystemPasswordChar = true;
		componentResourceManager.ApplyResources(this.lblPassword, "lblPassword");
		this.lblPassword.Name = "lblPassword";
		componentResourceManager.ApplyResources(this.tbUserName, "tbUserName");
		this.tbUserName.Name = "tbUserName";
		componentResourceManager.ApplyResources(this.lblUserName, "lblUserName");
		this.lblUserName.Name = "lblUserName";
		componentResourceManager.ApplyResources(this.ckUseSSL, "ckUseSSL");
		this.ckUseSSL.Name = "ckUseSSL";
		this.ckUseSSL.UseVisualStyleBackColor = true;
		this.grpLastWill.Controls.Add(this.tbLastWillMessage);
		this.grpLastWill.Controls.Add(this.lblLastWillMessage);
		this.grpLastWill.Controls.Add(this.tbLastWillTopic);
		this.grpLastWill.Controls.Add(this.lblLastWillTopic);
		this.grpLastWill.Controls.Add(this.ckLastWill);
		this.grpLastWill.Controls.Add(this.ckLastWillRetain);
		this.grpLastWill.Controls.Add(this.cbLastWillQoS);
		this.grpLastWill.Controls.Add(this.lblLastWillQoS);
		componentResourceManager.ApplyResources(this.grpLastWill, "grpLastWill");
		this.grpLastWill.Name = "grpLastWill";
		this.grpLastWill.TabStop = false;
		componentResourceManager.ApplyResources(this.tbLastWillMessage, "tbLastWillMessage");
		this.tbLastWillMessage.Name = "tbLastWillMessage";
		componentResourceManager.ApplyResources(this.lblLastWillMessage, "lblLastWillMessage");
		this.lblLastWillMessage.Name = "lblLastWillMessage";
		componentResourceManager.ApplyResources(this.tbLastWillTopic, "tbLastWillTopic");
		this.tbLastWillTopic.Name = "tbLastWillTopic";
		this.toolTip.SetToolTip(this.tbLastWillTopic, componentResourceManager.GetString("tbLastWillTopic.ToolTip"));
		componentResourceManager.ApplyResources(this.lblLastWillTopic, "lblLastWillTopic");
		this.lblLastWillTopic.Name = "lblLastWillTopic";
		componentResourceManager.ApplyResources(this.ckLastWill, "ckLastWill");
		this.ckLastWill.Name = "ckLastWill";
		this.ckLastWill.UseVisualStyleBackColor = true;
		this.ckLastWill.CheckedChanged += new EventHandler(this.ckLastWill_CheckedChanged);
		componentResourceManager.ApplyResources(this.ckLastWillRetain, "ckLastWillRetain");
		this.ckLastWillRetain.Name = "ckLastWillRetain";
		this.ckLastWillRetain.UseVisualStyleBackColor = true;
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
		componentResourceManager.ApplyResources(this.grpConnectMessage, "grpConnectMessage");
		this.grpConnectMessage.Name = "grpConnectMessage";
		this.grpConnectMessage.TabStop = false;
		componentResourceManager.ApplyResources(this.tbConnectMessageDisconnect, "tbConnectMessageDisconnect");
		this.tbConnectMessageDisconnect.Name = "tbConnectMessageDisconnect";
		componentResourceManager.ApplyResources(this.lblConnectMessageDisconnect, "lblConnectMessageDisconnect");
		this.lblConnectMessageDisconnect.Name = "lblConnectMessageDisconnect";
		componentResourceManager.ApplyResources(this.tbConnectMessageConnect, "tbConnectMessageConnect");
		this.tbConnectMessageConnect.Name = "tbConnectMessageConnect";
		componentResourceManager.ApplyResources(this.lblConnectMessageConnect, "lblConnectMessageConnect");
		this.lblConnectMessageConnect.Name = "lblConnectMessageConnect";
		componentResourceManager.ApplyResources(this.tbConnectMessageTopic, "tbConnectMessageTopic");
		this.tbConnectMessageTopic.Name = "tbConnectMessageTopic";
		this.toolTip.SetToolTip(this.tbConnectMessageTopic, componentResourceManager.GetString("tbConnectMessageTopic.ToolTip"));
		componentResourceManager.ApplyResources(this.lblConnectMessageTopic, "lblConnectMessageTopic");
		this.lblConnectMessageTopic.Name = "lblConnectMessageTopic";
		componentResourceManager.ApplyResources(this.ckConnectMessage, "ckConnectMessage");
		this.ckConnectMessage.Name = "ckConnectMessage";
		this.ckConnectMessage.UseVisualStyleBackColor = true;
		this.ckConnectMessage.CheckedChanged += new EventHandler(this.ckConnectMessage_CheckedChanged);
		componentResourceManager.ApplyResources(this.ckConnectMessageRetain, "ckConnectMessageRetain");
		this.ckConnectMessageRetain.Name = "ckConnectMessageRetain";
		this.ckConnectMessageRetain.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this.cbConnectMessageQoS, "cbConnectMessageQoS");
		this.cbConnectMessageQoS.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbConnectMessageQoS.FormattingEnabled = true;
		this.cbConnectMessageQoS.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("cbConnectMessageQoS.Items"),
			componentResourceManager.GetString("cbConnectMessageQoS.Items1"),
			componentResourceManager.GetString("cbConnectMessageQoS.Items2")
		});
		this.cbConnectMessageQoS.Name = "cbConnectMessageQoS";
		componentResourceManager.ApplyResources(this.lblConnectMessageQoS, "lblConnectMessageQoS");
		this.lblConnectMessageQoS.Name = "lblConnectMessageQoS";
		this.toolTip.AutomaticDelay = 250;
		this.toolTip.AutoPopDelay = 5000;
		this.toolTip.InitialDelay = 250;
		this.toolTip.ReshowDelay = 50;
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.pnlStatus);
		base.Controls.Add(this.grpConnectMessage);
		base.Controls.Add(this.grpLastWill);
		base.Controls.Add(this.grpSecurity);
		base.Controls.Add(this.grpConnection);
		base.Name = "MqttLinkControl";
		this.grpConnection.ResumeLayout(false);
		this.grpConnection.PerformLayout();
		((ISupportInitialize)this.spPort).EndInit();
		((ISupportInitialize)this.spKeepAlive).EndInit();
		this.grpSecurity.ResumeLayout(false);
		this.grpSecurity.PerformLayout();
		this.grpLastWill.ResumeLayout(false);
		this.grpLastWill.PerformLayout();
		this.grpConnectMessage.ResumeLayout(false);
		this.grpConnectMessage.PerformLayout();
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Bound to the link's login certificate in LoadData; StoreData unbinds it unless told to skip
	/// the certificate.
	/// </summary>
	private qualelia.Client.CertificateComboBox loginCertSelector;

	private iomaq statusText;

	private PasswordEdit passwordEdit;

	/// <summary>
	/// Set by LoadData and null before that; storing, refreshing and testing all check for null
	/// first.
	/// </summary>
	private iocmf link;

	private string displayName;

	private bool abortRequested;

	private IContainer components;

	/// <summary>
	/// Disposed in the constructor, so after construction this field refers to a removed panel.
	/// </summary>
	private Panel pnlStatus;

	private GroupBox grpConnection;

	private Label label3;

	private CheckBox ckPersistSession;

	private TextBox tbClientId;

	private Label label1;

	private Label lblPort;

	private TextBox tbIPAddress;

	private Label lblBrokerAddress;

	private ComboBox cbLastWillQoS;

	private Label lblLastWillQoS;

	private GroupBox grpSecurity;

	/// <summary>
	/// Layout placeholder only; the PasswordEdit created in the constructor replaces it.
	/// </summary>
	private TextBox tbPassDummy;

	private Label lblPassword;

	private TextBox tbUserName;

	private Label lblUserName;

	private CheckBox ckUseSSL;

	private GroupBox grpLastWill;

	private CheckBox ckLastWillRetain;

	private Button btBrowse;

	private Button btTestConnection;

	private CheckBox ckLastWill;

	private TextBox tbLastWillMessage;

	private Label lblLastWillMessage;

	private TextBox tbLastWillTopic;

	private Label lblLastWillTopic;

	private TextBox tbBasicPath;

	private Label lblBasicPath;

	private NumericUpDown spPort;

	private NumericUpDown spKeepAlive;

	private ComboBox cbQoS;

	private Label lblQoS;

	private GroupBox grpConnectMessage;

	private TextBox tbConnectMessageConnect;

	private Label lblConnectMessageConnect;

	private TextBox tbConnectMessageTopic;

	private Label lblConnectMessageTopic;

	private CheckBox ckConnectMessage;

	private CheckBox ckConnectMessageRetain;

	private ComboBox cbConnectMessageQoS;

	private Label lblConnectMessageQoS;

	private TextBox tbConnectMessageDisconnect;

	private Label lblConnectMessageDisconnect;

	private ToolTip toolTip;

	private ComboBox cbAuthMode;

	private Label lblLoginCertificate;

	private ComboBox cbDummy;

	private Label label2;

	/// <summary>
	/// Passes provider calls to its owner control. MarshalByRefObject lets the provider hold it by
	/// reference across AppDomain boundaries.
	/// </summary>
	private class CommandCallback : MarshalByRefObject, IQualeliaDialogCallback2, IQualeliaCallback3, IQualeliaCallback2, IQualeliaCallback, IQualeliaDialogCallback
	{
		public CommandCallback(MqttLinkControl owner, DiagCommandType command)
		{
			this.owner = owner;
			this.command = command;
		}

		/// <summary>
		/// Clearing owner makes Finished run once. Later Report and ObjectFound calls are dropped,
		/// and ShowDialog answers Yes without showing anything.
		/// </summary>
		public void Finished()
		{
			if (this.owner != null)
			{
				this.owner.OnCommandFinished(this.command);
			}
			this.owner = null;
		}

		public void Report(qualeliaMessageType messageType, string message, bool overwrite)
		{
			if (this.owner != null)
			{
				this.owner.ReportMessage(messageType, message, overwrite);
			}
		}

		public DialogResult ShowDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (this.owner != null)
			{
				return this.owner.ShowMessage(message, caption, buttons, icon);
			}
			return DialogResult.Yes;
		}

		public DialogResult ShowDialog(StatusMessage message, StatusMessage caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Both StatusMessage values pass through iocbq.ioca and then go to the string
			// overload.
			return this.ShowDialog(iocbq.ioca(message), iocbq.ioca(caption), buttons, icon);
		}

		public void Cancel()
		{
		}

		public void Report(StatusMessage message)
		{
			// The message's own Type and Overwrite flag are passed on unchanged.
			this.Report(message.Type, iocbq.ioca(message), message.Overwrite);
		}

		public void ObjectFound(string key, object value)
		{
			if (this.owner != null)
			{
				this.owner.OnObjectFound(key, value);
			}
		}

		private MqttLinkControl owner;

		private DiagCommandType command;
	}

	/// <summary>
	/// A typed signature so ShowMessage can pass itself to Control.Invoke.
	/// </summary>
	private delegate DialogResult ShowMessageHandler(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
}
