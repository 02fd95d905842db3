/*
 * Connects the control to a server client and keeps the user interface in step with that client.
 * ClientStructure hooks the control's handlers to the client's and session's events, and
 * CTClientStructure unhooks them. Connect requests from the menu or from ExternalConnectToServer
 * go through EnforceLogin, which recreates the server session, moves the open layouts from the old
 * session to the new one and connects through CTClientConnectStructure. The connect, disconnect
 * and acquisition handlers then enable or disable menus and toolbar buttons, refresh the item
 * editor's IO configuration, re-raise IoConfigChanged and update the views, the status bar and the
 * rights. Callbacks that arrive off the UI thread are marshalled onto it with Invoke or
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Docking;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;


namespace qualelia.Client
{
	public partial class ClientInstanceControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// ClearEventHandlers runs first, so a client that is reused across reconnects does not
		/// call a handler twice. Setting SynchronizingObject to this lets the client raise its
		/// events on the control's thread. The upgrade and logging events are hooked only outside
		/// ActiveX. The closed-connection dialog is hooked outside ActiveX, or inside it when the
		/// ActiveX configuration asks for it. Passing true for bSkipCleanUp leaves out CleanUpPeer.
		/// </summary>
		internal void ClientStructure(PdaClient client, ServerSession session, bool bSkipCleanUp)
		{
			client.ClearEventHandlers();
			client.SynchronizingObject = this;
			client.ConnectedEvent += new ClientEventHandler(OnClientConnected);
			client.DisconnectedEvent += new ClientEventHandler(OnClientDisconnected);
			if (!IsActiveX)
			{
				client.UpgradeAvailableEvent += new UpgradeAvailableHandler(client_UpgradeAvailable);
				client.LoggingTextArrivedEvent += new ServerInitiatedEventHandler(cb_LoggingTextArrivedEvent);
			}
			// CTClientStructure tests the same condition when it unhooks.
			// UpdateShowClientDisconnect changes this subscription at run time when the ActiveX
			// setting changes.
			if (!IsActiveX || clientConfiguration.ActiveXConfig.ShowClientDisconnect)
			{
				client.ClosedConnectionEvent += new ClosedConnectionHandler(client_CantHaveClientLicenseEvent);
			}

			client.DisconnectingEvent += new ClientEventHandler(OnClientDisconnecting);
			client.IoConfigChanged     += new IoConfigChangedHandler(cb_IoConfigChanged);
			client.AcquisitionStarted += new ServerInitiatedEventHandler(cb_AcquisitionStarted);
			client.AcquisitionStopped += new ServerInitiatedEventHandler(cb_AcquisitionStopped);
			client.AutoRestartStatus += new AutoRestartStatusChangedHandler(cb_AutoRestartStatus);
			client.ProjectNameChanged += new ServerProjectNameEventHandler(cb_ProjectNameChanged);
			client.OtherUsersLayoutChanged += new UserLayoutsChangedEventHandler(cb_OtherUsersLayoutChanged);
			client.ServerNotification += new ServerNotificationEventHandler(cb_ServerNotification);
			
			session.DataStopped += new EventHandler(OnSessionDataStopped);
			if (!bSkipCleanUp)
			{
				client.CleanUpPeer();
			}
		}

		/// <summary>
		/// Mirrors ClientStructure under the same conditions, so each handler added there is
		/// removed here. SynchronizingObject is cleared, and CleanUpPeer runs every time, unlike in
		/// ClientStructure.
		/// </summary>
		internal void CTClientStructure(PdaClient client, ServerSession session)
		{
			client.ClearEventHandlers();
			client.SynchronizingObject = null;
			client.ConnectedEvent -= new ClientEventHandler(OnClientConnected);
			client.DisconnectedEvent -= new ClientEventHandler(OnClientDisconnected);
			if (!IsActiveX)
			{
				client.UpgradeAvailableEvent -= new UpgradeAvailableHandler(client_UpgradeAvailable);
				client.LoggingTextArrivedEvent -= new ServerInitiatedEventHandler(cb_LoggingTextArrivedEvent);
			}
			if (!IsActiveX || clientConfiguration.ActiveXConfig.ShowClientDisconnect)
			{
				client.ClosedConnectionEvent -= new ClosedConnectionHandler(client_CantHaveClientLicenseEvent);
			}
			client.DisconnectingEvent -= new ClientEventHandler(OnClientDisconnecting);
			client.IoConfigChanged -= new IoConfigChangedHandler(cb_IoConfigChanged);
			client.AcquisitionStarted -= new ServerInitiatedEventHandler(cb_AcquisitionStarted);
			client.AcquisitionStopped -= new ServerInitiatedEventHandler(cb_AcquisitionStopped);
			client.AutoRestartStatus -= new AutoRestartStatusChangedHandler(cb_AutoRestartStatus);
			client.ProjectNameChanged -= new ServerProjectNameEventHandler(cb_ProjectNameChanged);
			client.OtherUsersLayoutChanged -= new UserLayoutsChangedEventHandler(cb_OtherUsersLayoutChanged);
			client.ServerNotification -= new ServerNotificationEventHandler(cb_ServerNotification);
			
			session.DataStopped -= new EventHandler(OnSessionDataStopped);
			client.CleanUpPeer();
		}

		/// <summary>
		/// When the client is already connected, OnClientConnected runs directly so that the user
		/// interface set-up still happens. ReconnectManager is suspended around the attempt so that
		/// automatic reconnects do not run at the same time. bServerConnected goes to Connect by
		/// reference.
		/// </summary>
		private void CTClientConnectStructure(bool bInteractive, System.Windows.Forms.IWin32Window objHandle, ConnectMode connectMode, ref bool bServerConnected)
		{
			if (ClientInstance == null) return;
			ReconnectManager.Instance.Suspend();
			if (!ClientInstance.Connected)
				ClientInstance.Connect(objHandle, false, bInteractive, connectMode, ref bServerConnected);
			else
				OnClientConnected(ClientInstance, new ClientEventArgs(ClientInstance));
			ReconnectManager.Instance.Resume();
		}

		/// <summary>
		/// A user without the ChangeServer right must pass the admin login dialog, and cancelling
		/// it leaves the configuration unchanged. bUserNameIsProvided turns on the saved-password
		/// flag and picks the login option that says the user name was given. The HD branch returns
		/// after ConnectToHdServer. Otherwise the PDA server info is replaced, and
		/// EnforceLogin(false, ...) connects without showing the server dialog.
		/// </summary>
		public void ExternalConnectToServer(bool bHD, ServerInfo serverInfo, bool bUserNameIsProvided)
		{
			if (bHD)
			{
				if (!userInfo.HdUser.HasRight(qualelia.HD.Common.PdaClientUser.ClientFlags.ChangeServer))
				{
					using (AdminLoginDialog dlg = new AdminLoginDialog(this, qualelia.HD.Common.PdaClientUser.Admin.UserName, true, true))
						if (dlg.ShowDialog(this) != DialogResult.OK)
							return;
				}
				if (bUserNameIsProvided)
					ClientConfiguration.SavePasswordHd = true;
				clientConfiguration.HdServerInfo = serverInfo;
				ConnectToHdServer(false, bUserNameIsProvided ? qualelia.HD.Client.Interfaces.HdUserLoginOptions.UserNameProvided : qualelia.HD.Client.Interfaces.HdUserLoginOptions.None);
				return;
			}
			if (!userInfo.PdaUser.HasRight(PdaClientRightsFlag.ChangeServer))
			{
				using (AdminLoginDialog dlg = new AdminLoginDialog(this, cytaRioUser.Admin.UserName, false, true))
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return;
			}
			if (bUserNameIsProvided)
				ClientConfiguration.SavePasswordPda = true;
			clientConfiguration.ServerInfo = serverInfo;
			EnforceLogin(false, bUserNameIsProvided ? ConnectMode.UserNameProvided : ConnectMode.Normal);
		}

		/// <summary>
		/// Invoke is synchronous, so a caller on another thread waits until the editor info and the
		/// subscribers have been updated on the UI thread.
		/// </summary>
		public void cb_IoConfigChanged(string eventOrigin, string eventCreator, CIoConfig iocconfig)
		{
			if (InvokeRequired)
			{
				Invoke(new IoConfigChangedHandler(HandleIoConfigChanged), new object[] { eventOrigin, eventCreator, iocconfig });
				return;
			}
			HandleIoConfigChanged(eventOrigin, eventCreator, iocconfig);
		}

		/// <summary>
		/// The item editor receives the new configuration and metadata before IoConfigChanged is
		/// raised, so subscribers read the new state. A message appears only when the creator is
		/// not empty and is not this client's own user.
		/// </summary>
		private void HandleIoConfigChanged(string eventOrigin, string eventCreator, CIoConfig iocconfig)
		{
			ItemEditorInfo.IoConfig = ClientInstance.ClientCallBack.IoConfiguration;
			ItemEditorInfo.IoMetadata = ibahe();
			onIoConfigChanged(eventOrigin, eventCreator, iocconfig);
			qualeliaLogger.Log(qualelia.Logging.Level.Info, String.Format("IO configuration of {0} changed", ClientInstance.ServerName));
			if (eventCreator != "" && eventCreator != ClientInstance.UserName)
				LogInformationResult(Localizer.Format("IoConfigChanged", eventCreator));
		}

		/// <summary>
		/// Is fired when server ioconfig is changed
		/// </summary>
		public event IoConfigChangedHandler IoConfigChanged;
		public event EventHandler IoConfigChanged2;
		public event EventHandler ServerStatusChanged;
		
		private void onIoConfigChanged(string eventOrigin, string eventCreator, CIoConfig iocconfig)
		{
			if (IoConfigChanged != null)
				IoConfigChanged(eventOrigin, eventCreator, iocconfig);
		}

		private void onIoConfigChanged2(object sender, EventArgs e)
		{
			if (IoConfigChanged2 != null)
				IoConfigChanged2(sender, e);
		}

		/// <summary>
		/// The start commands are disabled and the stop commands enabled. The IO configuration is
		/// read again and re-raised with the event's origin and creator. The indicator shows
		/// acquiring, and the views start updating and rewind to live data. No message is shown for
		/// an empty creator, for the own user or for "AutoRestartTimer".
		/// </summary>
		private void cb_AcquisitionStarted(string eventOrigin, string eventCreator)
		{
			if (ClientInstance == null) return;
			acqStart.Enabled = false;
			miStart.Enabled = false;
			miStop.Enabled = true;
			acqStop.Enabled = true;
			ItemEditorInfo.IoConfig = ClientInstance.ClientCallBack.IoConfiguration;
			ItemEditorInfo.IoMetadata = ibahe();
			
			CIoConfig ioconfig = ClientInstance.ClientCallBack.IoConfiguration;
			onIoConfigChanged(eventOrigin, eventCreator, ioconfig);
			if (Session != null) Session.RefreshStatus();
			
			acquisitionIndicator.Running = true;

			m_DevicesView.UpdateServerState();
			m_DevicesView.OnAcquisitionStarted();
			
			if (eventCreator != "" && eventCreator != ClientInstance.UserName
				&& eventCreator != "AutoRestartTimer")
			{
				LogInformationResult(Localizer.Format("AcquisitionStarted", eventCreator));
			}
		}

		/// <summary>
		/// A creator ending in "_autorestart" keeps the stop commands enabled and has the suffix
		/// removed before the message, so "op_autorestart" is reported as "op". Any other stop
		/// disables the stop commands. The start commands are always enabled again.
		/// </summary>
		private void cb_AcquisitionStopped(string eventOrigin, string eventCreator)
		{
			if (ClientInstance == null) return;
			acqStart.Enabled = true;
			miStart.Enabled = true;
			if (eventCreator.EndsWith("_autorestart"))
			{
				eventCreator = eventCreator.Replace("_autorestart", "");
				miStop.Enabled = true;
				acqStop.Enabled = true;
			}
			else
			{
				miStop.Enabled = false;
				acqStop.Enabled = false;
			}

			if (Session != null) Session.RefreshStatus();
			acquisitionIndicator.Running = false;
			m_DevicesView.UpdateServerState();
			if (eventCreator != "" && eventCreator != ClientInstance.UserName)
			{
				LogInformationResult(Localizer.Format("AcquisitionStopped", eventCreator));
			}
		}

		/// <summary>
		/// Status 1 disables start and status 0 disables stop. Any other value, such as 2, enables
		/// all four commands.
		/// </summary>
		private void cb_AutoRestartStatus(string eventOrigin, int nStatus)
		{
			acqStart.Enabled = (nStatus != 1);
			miStart.Enabled = (nStatus != 1);
			miStop.Enabled = (nStatus != 0);
			acqStop.Enabled = (nStatus != 0);
		}

		/// <summary>
		/// Re-entered on the UI thread through Invoke when the client raises the event elsewhere.
		/// The order matters: editor info and IoConfigChanged come first, then the
		/// ActiveX-independent status and views, then the layout choice, the rights and the title.
		/// Later steps such as UpdateRights read the connected state that the earlier steps have
		/// set.
		/// </summary>
		private void OnClientConnected(object sender, ClientEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new ClientEventHandler(OnClientConnected), new object[] { sender, e });
				return;
			}

			PdaClient client = e.Client;
			ItemEditorInfo.IoConfig = client.ClientCallBack.IoConfiguration;
			ItemEditorInfo.IoMetadata = ibahe();
			onIoConfigChanged("", "", client.ClientCallBack.IoConfiguration);
			if (!IsActiveX)
			{
				m_SignalTree.Client = client;
				m_InfoView.Client = client;
				UpdateArchiveToolbar(client, userInfo);
				miIoManager.Enabled = true;
				tbIoManager.Enabled = true;
				miDiagnostics.Enabled = true;
				tbDiagnostics.Enabled = true;
				miServerSettings.Enabled = true;
				m_menuSecurity.Enabled = true;
				// A negative status falls back to IsRunning. Otherwise the mapping is the one
				// cb_AutoRestartStatus uses: 1 disables start and 0 disables stop.
				int status = client.GetCurrentStatus();
				if (status >= 0)
				{
					acqStart.Enabled = (status != 1);
					miStart.Enabled = (status != 1);
					miStop.Enabled = (status != 0);
					acqStop.Enabled = (status != 0);
				}
				else
				{
					bool running = client.IsRunning();
					acqStart.Enabled = !running;
					miStart.Enabled = !running;
					miStop.Enabled = running;
					acqStop.Enabled = running;
				}
			}
			if (Session != null) Session.RefreshStatus();
			acquisitionIndicator.Running = client.IsRunning();
			m_DevicesView.UpdateServerState();

			// With UseLayoutCenterAfterLogin, the return value of LoadLayoutFromPdaServer decides
			// whether the session's layout is applied. Otherwise a local startup layout replaces
			// the docking and the views, unless m_bKeepLayout is set, and the session layout is
			// skipped. In Fixed layout mode the views are reset to the default view afterwards in
			// every case.
			bool applyLayout = true;
			if (userInfo.PdaUser.HasRight(PdaClientRightsFlag.UseLayoutCenterAfterLogin))
			{
				bool loaded;
				applyLayout = LoadLayoutFromPdaServer(client, userInfo.PdaUser.LayoutDirectory, out loaded);
			}
			else if (!m_bKeepLayout && m_LayoutManager.HasLocalLayout)
			{
				CloseLayout();
				ResetDocking();
				LoadDefaultLayout(false);
				applyLayout = false;
			}
			if (applyLayout)
				Session.ApplyLayout();

			if (ClientSettings.LayoutMode == LayoutMode.Fixed)
				m_DevicesView.ResetLayout(true);

			UpdateRights();
			UpdateTitle(client.GetProjectName());
			if (m_ConnectionMonitor != null) m_ConnectionMonitor.OnConnected();
			// When the server's language for the current UI culture cannot be loaded, the client
			// falls back to English.
			if (!LoadServerLanguage(client, Thread.CurrentThread.CurrentUICulture))
				m_Localizer.ChangeLanguage("en");
			if (userInfo.PdaUser.HasRight(PdaClientRightsFlag.LayoutCenter))
				UpdateLayoutCenter();
			if (IoManagerBridge.Instance != null) IoManagerBridge.Instance.OnServerConnected();
			CheckServerLicense(client);
		}

		/// <summary>
		/// Runs only outside ActiveX and when the license reports a dongle. A warning appears when
		/// EupDays is below EupBuildDays. EupDays 0 selects the "ServerNoEup" text, and any other
		/// value selects "ServerInvalidEup".
		/// </summary>
		private void CheckServerLicense(PdaClient client)
		{
			if (IsActiveX)
				return;

			LicenseInfo license = client.GetLicenseInfo();
			if (license == null || !license.DongleFound)
				return;

			if (license.EupDays < license.EupBuildDays)
			{
				string message = Localizer.Format(license.EupDays == 0 ? "ServerNoEup" : "ServerInvalidEup",
					client.ServerAddress, license.EupBuildDate.ToString("d"), license.EupDate.ToString("d"), license.SerialNr);
				// With trial days left and the trial not yet activated, a Yes answer activates the
				// trial through a diagnose provider, which is deleted afterwards. With no trial
				// days, only an error box appears. With trial days left and the trial already
				// active, nothing is shown. For example, EupDays 30, EupBuildDays 45 and
				// EupTrialDays 0 show the error box.
				if (license.EupTrialDays > 0 && !license.EupTrialActivated)
				{
					if (MessageBox.Show(Form.ActiveForm, message + "\r\n\r\n" + Localizer.Format("ActivateTrialPeriod", license.EupTrialDays),
						Localizer.GetString("ServerInvalidEupCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						IDiagnoseProvider3 provider = client.IoManager.CreateDiagnoseProvider() as IDiagnoseProvider3;
						if (provider != null)
							provider.DoCommandEx(DiagCommandType.ActivateEupTrial, client.UserName);
						client.IoManager.DeleteDiagnoseProvider();
					}
				}
				else if (license.EupTrialDays <= 0)
				{
					MessageBox.Show(Form.ActiveForm, message, Localizer.GetString("ServerInvalidEupCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The default button is No. On Yes, m_sLoadedFromServer takes the client's user name
		/// before the upload. cb_OtherUsersLayoutChanged returns for that creator, so the change
		/// notice this upload causes does not ask the user to reload.
		/// </summary>
		private void OnClientDisconnecting(object sender, ClientEventArgs e)
		{
			PdaClient client = e.Client;
			if (userInfo.PdaUser.HasRight(PdaClientRightsFlag.SaveLayoutOnServer) && !m_bSkipSaveLayoutQuestion)
			{
				string question = Localizer.GetString("AskSaveLayoutOnPdaServer");
				string caption = Localizer.Format("Disconnecting", client.ServerAddress);
				if (MessageBox.Show(this, question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					m_sLoadedFromServer = client.UserName;
					UploadLayoutToPdaServer(client, new List<string>() { userInfo.PdaUser.LayoutDirectory }, true);
				}
			}
		}

		/// <summary>
		/// Marshals only while the control is not disposing or disposed, so a disconnect during
		/// teardown does not invoke into a dead control. The reset runs only when PdaConnected
		/// reports false.
		/// </summary>
		public void OnClientDisconnected(object sender, ClientEventArgs e)
		{
			if (InvokeRequired)
			{
				if (!Disposing && !IsDisposed)
					Invoke(new ClientEventHandler(OnClientDisconnected), new object[] { sender, e });
				return;
			}

			if (!PdaConnected)
			{
				miIoManager.Enabled = false;
				tbIoManager.Enabled = false;
				miDiagnostics.Enabled = false;
				tbDiagnostics.Enabled = false;
				miServerSettings.Enabled = false;
				m_menuSecurity.Enabled = false;
				acqStart.Enabled = false;
				miStart.Enabled = false;
				miStop.Enabled = false;
				acqStop.Enabled = false;
				ItemEditorInfo.IoConfig = null;
				ItemEditorInfo.IoMetadata = null;
				onIoConfigChanged("", "", null);
				m_SignalTree.Client = null;
				m_InfoView.Client = null;
				UpdateArchiveToolbar(null, null);
				if (Session != null) Session.RefreshStatus();
				if (ClientSettings.LayoutMode == LayoutMode.Fixed)
					m_DevicesView.ResetLayout(true);
				// The rights are set before UpdateRights, so every rights-dependent control
				// follows the reset values.
				userInfo.PdaUser.ServerRights = PdaServerRightsFlag.Admin;
				userInfo.PdaUser.ClientRights = PdaClientRightsFlag.Default;
				UpdateRights();
				UpdateTitle("");
				if (m_ConnectionMonitor != null) m_ConnectionMonitor.OnDisconnected();
				if (IoManagerBridge.Instance != null) IoManagerBridge.Instance.OnServerDisconnected();
			}
		}

		private void OnSessionDataStopped(object sender, EventArgs e)
		{
			if (m_DevicesView != null) m_DevicesView.SetDataState(0);
		}

		private void OnSessionDataStarted(object sender, EventArgs e)
		{
			if (m_DevicesView != null) m_DevicesView.SetDataState(1);
		}

		/// <summary>
		/// The PDA and HD sections of the strip are shown only when their server address is
		/// configured. SuspendLayout and ResumeLayout bracket the changes so the strip lays out
		/// once.
		/// </summary>
		private void UpdateStatusBar()
		{
			statusStrip.SuspendLayout();
			bool bShowPda = !String.IsNullOrEmpty(clientConfiguration.ServerInfo.Address);
			if (bShowPda)
			{
				bool bConnected = ClientInstance != null && ClientInstance.Connected;
				string hostName = bConnected ? ClientInstance.ServerHostName : null;
				// The host name is appended only while connected. For example, address "srv1" with
				// host "plant" shows "srv1 (plant)".
				lblPdaServer.Text = !String.IsNullOrEmpty(hostName)
					? clientConfiguration.ServerInfo.Address + " (" + hostName + ")"
					: clientConfiguration.ServerInfo.Address;
				// Image precedence: disconnected first, then recording (which needs acquiring),
				// then acquiring, then connected.
				if (!bConnected)
					lblPdaServer.Image = m_imgDisconnected;
				else if (ClientInstance.Acquiring && ClientInstance.Recording)
					lblPdaServer.Image = m_imgRecording;
				else if (ClientInstance.Acquiring)
					lblPdaServer.Image = m_imgAcquiring;
				else
					lblPdaServer.Image = m_imgConnected;

				lblPdaUser.Text = userInfo.PdaUser.UserName;
				// User icon index 4 is used for AD users, 3 for admins and 0 for everyone else.
				// The HD section uses the same mapping.
				if (userInfo.PdaUser is CytaRioADUser)
					lblPdaUser.Image = m_UserIcons.ImageList.Images[4];
				else if (userInfo.PdaUser.IsAdmin)
					lblPdaUser.Image = m_UserIcons.ImageList.Images[3];
				else
					lblPdaUser.Image = m_UserIcons.ImageList.Images[0];
			}
			lblPdaCaption.Visible = bShowPda;
			lblPdaUser.Visible = bShowPda;
			lblPdaServer.Visible = bShowPda;
			sepPdaUser.Visible = bShowPda;
			sepPdaServer.Visible = bShowPda;

			bool bShowHd = !String.IsNullOrEmpty(clientConfiguration.HdServerInfo.Address);
			if (bShowHd)
			{
				lblHdServer.Text = clientConfiguration.HdServerInfo.Address;
				lblHdServer.Image = m_HdClient != null && m_HdClient.IsConnected() ? m_imgHdConnected : m_imgDisconnected;
				lblHdUser.Text = userInfo.HdUser.UserName;
				if (userInfo.HdUser is qualelia.HD.Common.PdaClientADUser)
					lblHdUser.Image = m_UserIcons.ImageList.Images[4];
				else if (userInfo.HdUser.IsAdmin)
					lblHdUser.Image = m_UserIcons.ImageList.Images[3];
				else
					lblHdUser.Image = m_UserIcons.ImageList.Images[0];
			}
			lblHdCaption.Visible = bShowHd;
			lblHdUser.Visible = bShowHd;
			lblHdServer.Visible = bShowHd;
			sepHdUser.Visible = bShowHd;
			statusStrip.ResumeLayout();
		}

		/// <summary>
		/// Derives every rights-dependent state from userInfo and begins by refreshing the status
		/// bar. In ActiveX, the configuration can remove the change-layout right and the
		/// interaction right regardless of the user's rights.
		/// </summary>
		public void UpdateRights()
		{
			UpdateStatusBar();
			bool bChangeLayout = userInfo.HasRight(PdaClientRightsFlag.ChangeLayout);
			if (IsActiveX && clientConfiguration.ActiveXConfig.DisableLayoutChange)
				bChangeLayout = false;
			bool bLoadSaveLayout = userInfo.HasRight(PdaClientRightsFlag.LoadSaveLayout);
			bool bSelectLayout = userInfo.HasRight(PdaClientRightsFlag.SelectLayout);
			cmbLayouts.Enabled = bSelectLayout;
			cmbLayouts.DropDownStyle = ComboBoxStyle.DropDownList;
			miNewLayout.Enabled = bChangeLayout;
			tbNewLayout.Enabled = bChangeLayout;
			miEditLayout.Enabled = bChangeLayout;
			miAddView.Enabled = bChangeLayout;
			if (m_AddViewMenuItems != null)
			{
				foreach (ToolStripMenuItem item in m_AddViewMenuItems)
					item.Enabled = bChangeLayout;
			}
			miAddTrendView.Enabled = bChangeLayout;
			miAddDigitalView.Enabled = bChangeLayout;
			miAddTextView.Enabled = bChangeLayout;
			miAddTableView.Enabled = bChangeLayout;
			miAddGaugeView.Enabled = bChangeLayout;
			miAddBarView.Enabled = bChangeLayout;
			tbAddView.Enabled = bChangeLayout;
			miOpenLayout.Enabled = bLoadSaveLayout;
			miSaveLayout.Enabled = bLoadSaveLayout;
			miSaveLayoutAs.Enabled = bLoadSaveLayout;
			tbOpenLayout.Enabled = bLoadSaveLayout;
			tbSaveLayout.Enabled = bLoadSaveLayout;
			miImportLayout.Enabled = bLoadSaveLayout;
			miExportLayout.Enabled = bLoadSaveLayout;
			miRecentLayouts.Enabled = bLoadSaveLayout;
			m_DevicesView.LayoutLocked = !bChangeLayout;

			bool bInteraction = userInfo.HasRight(PdaClientRightsFlag.Interaction);
			if (IsActiveX && clientConfiguration.ActiveXConfig.DisableInteraction)
				bInteraction = false;
			m_DevicesView.AllowInteraction = bInteraction;
			miCloseView.Enabled = bChangeLayout;
			tbCloseView.Enabled = bChangeLayout;
			miCloseAllViews.Enabled = bChangeLayout;
			tbCloseAllViews.Enabled = bChangeLayout;
			tbViewProperties.Enabled = bChangeLayout;
			miViewProperties.Enabled = bChangeLayout;
			if (m_DockingManager != null)
			{
				m_DockingManager.AllowFloating = bChangeLayout && !IsActiveX;
				m_DockingManager.AllowRedocking = bChangeLayout;
				m_DockingManager.AllowResize = bChangeLayout;
				foreach (Content content in m_DockingManager.Contents)
				{
					content.CloseButton = bChangeLayout;
					content.HideButton = bChangeLayout;
				}
			}
			m_bAllowOpenLayout = bLoadSaveLayout;
			m_bAllowSaveLayout = bLoadSaveLayout;
			// The item editor is read-only only when the user can neither change the layout nor
			// interact. Dragging signals needs either right.
			if (ItemEditorInfo != null)
				ItemEditorInfo.ReadOnly = !bChangeLayout && !bInteraction;
			if (m_SignalsPanel != null)
				m_SignalsPanel.AllowDrag = bChangeLayout | bInteraction;
			if (ClientInstance != null)
				UpdateArchiveToolbar(ClientInstance, userInfo);
			else
				UpdateArchiveToolbar(null, userInfo);

			bool bExpressions = userInfo.HasRight(PdaClientRightsFlag.EditExpressions);
			miVirtualSignals.Enabled = bExpressions;
			tbVirtualSignals.Enabled = bExpressions;
			miExpressionEditor.Enabled = bExpressions;
			// The expression toolbar needs both the ChangeLayout right and the EditExpressions
			// right.
			bool bExpressionToolbar = bChangeLayout & bExpressions;
			foreach (ToolStripItem item in tsExpressions.Items)
				item.Enabled = bExpressionToolbar;
			cmbLayouts.Enabled = bSelectLayout;

			// Enabled when either the connected PDA server or the connected HD server grants admin
			// or the matching client right. The layout center item uses the same rule with
			// UseLayoutCenterAfterLogin.
			miSaveLayoutOnServer.Enabled =
				PdaConnected && (userInfo.PdaUser.HasRight(PdaServerRightsFlag.Admin) || userInfo.PdaUser.HasRight(PdaClientRightsFlag.SaveLayoutOnServer))
				|| m_HdClient != null && m_HdClient.IsConnected() && (userInfo.HdUser.HasRight(qualelia.HD.Common.PdaClientUser.ServerFlags.Admin) || userInfo.HdUser.HasRight(qualelia.HD.Common.PdaClientUser.ClientFlags.SaveLayoutOnServer));
			miLayoutCenter.Enabled =
				PdaConnected && (userInfo.PdaUser.HasRight(PdaServerRightsFlag.Admin) || userInfo.PdaUser.HasRight(PdaClientRightsFlag.UseLayoutCenterAfterLogin))
				|| m_HdClient != null && m_HdClient.IsConnected() && (userInfo.HdUser.HasRight(qualelia.HD.Common.PdaClientUser.ServerFlags.Admin) || userInfo.HdUser.HasRight(qualelia.HD.Common.PdaClientUser.ClientFlags.UseLayoutCenterAfterLogin));
			miTileHorizontal.Enabled = bChangeLayout;
			miTileVertical.Enabled = bChangeLayout;
			miCascade.Enabled = bChangeLayout;
			miArrangeIcons.Enabled = bChangeLayout;
			miMaximizeAll.Enabled = bChangeLayout;
			miDockAll.Enabled = bChangeLayout;
			miRenameView.Enabled = bChangeLayout;
			miCopyExpression.Enabled = bExpressions & bChangeLayout;
			miShowExpressions.Enabled = bExpressions;

			// Tells the user-info service that the user changed, then updates the logon state
			// shown in the status bar.
			UserInfoProvider provider = m_Services.GetService(typeof(qualelia.Client.View.IUserInfoProvider)) as UserInfoProvider;
			provider.OnUserInfoChanged();
			UpdateUserStatus(userInfo.PdaUser, userInfo.PdaLoggedIn, userInfo.HdLoggedIn);
			// the user's inactivity times (minutes) start or stop the idle timer
			ConfigureStoresAutoCloseKill(gy.PdaUser.InactivityTimeout, gy.PdaUser.DisconnectInactivityTimeout, gy.HdUser.DisconnectInactivityTimeout);
		}

		/// <summary>
		/// Builds the title from the version, then "  -  " and the project when there is one, then
		/// "  --  " and the config file name without extension when a non-default file is used. For
		/// example, project "Line1" and "plant.cfg" give "cytaRio v&lt;version&gt;  -  Line1  --
		/// plant".
		/// </summary>
		private void UpdateTitle(string projectName)
		{
			if (m_MainForm == null)
				return;
			string title = "cytaRio v" + ClientVersion.GetVersionString();
			if (!String.IsNullOrEmpty(projectName))
				title = title + "  -  " + projectName;
			if (ClientConfiguration.CfgFileName != ClientConfiguration.GetDefaultCfgFileName())
				title = title + "  --  " + Path.GetFileNameWithoutExtension(ClientConfiguration.CfgFileName);
			m_MainForm.Text = title;
		}

		private void cb_ProjectNameChanged(string eventOrigin, string projectName)
		{
			UpdateTitle(projectName);
		}

		private void RememberServer()
		{
			m_strServer = m_ServerOptions.ServerInfo.ToString();
		}

		/// <summary>
		/// Compares the string form of the current ServerInfo with the one RememberServer last
		/// stored.
		/// </summary>
		private bool IsSameServer()
		{
			return (m_ServerOptions.ServerInfo.ToString() == m_strServer);
		}

		/// <summary>
		/// Uses BeginInvoke rather than Invoke, so the server's event thread does not wait while
		/// the message box is open. Notices are ignored when they come from the own user or from
		/// this client's own upload, when the list is null, when the user may not use the layout
		/// center, or when the list lacks the user's layout directory.
		/// </summary>
		private void cb_OtherUsersLayoutChanged(string eventOrigin, string creator, string[] layouts)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new UserLayoutsChangedEventHandler(cb_OtherUsersLayoutChanged), eventOrigin, creator, layouts );
				return;
			}

			if (creator == ClientInstance.UserName)
				return; //own change, do nothing
			if (creator == m_sLoadedFromServer)
				return; //was also just saved by this client

			if (layouts == null)
				return;

			if (!userInfo.PdaUser.HasRight(PdaClientRightsFlag.UseLayoutCenterAfterLogin))
				return; //user is not allowed to use layout center
			
			string layoutName = userInfo.PdaUser.LayoutDirectory;

			if (!layouts.Contains(layoutName))
			{
				qualeliaLogger.DebugFormat("cytaRio user layouts have been changed but not the one for our user {0}", layoutName);
				return; //only covers our user
			}

			qualeliaLogger.DebugFormat("Layout for cytaRio user {0} has changed", layoutName);
			
			IWin32Window owner = null;
			if (!IsActiveX)
			{
				owner = Form.ActiveForm;
				if (owner == null)
					owner = this;
			}

			// The caption is the current local time. A result other than Yes or No is logged as
			// cancelled.
			DialogResult res = MessageBoxProvider.Show(
				owner, 
				Localizer.Format("UserLayoutChangedAskReload", layoutName, creator), 
				DateTime.Now.ToString("G"),
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Warning, 
				MessageBoxDefaultButton.Button1,
				10);

			if (res == DialogResult.Yes)
			{
				qualeliaLogger.DebugFormat("User decided to load changed layout");
				bool loaded;
				LoadLayoutFromPdaServer(ClientInstance, layoutName, out loaded);
				if (!loaded) qualeliaLogger.DebugFormat("Changed layout wasn't loaded");
				UpdateLayoutCenter();
			}
			else if (res == DialogResult.No)
			{
				qualeliaLogger.DebugFormat("User decided not to load changed layout");
			}
			else
			{
				qualeliaLogger.DebugFormat("User layout change messagebox was cancelled");
			}
		}

		/// <summary>
		/// Only License_ExpiringSoon is handled. Its first argument must parse as the number of
		/// days, or the notice is ignored. The notice is logged in ActiveX too, but the message box
		/// appears only outside it.
		/// </summary>
		private void cb_ServerNotification(PdaNotificationType type, List<string> args)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ServerNotificationEventHandler(cb_ServerNotification), type, args);
				return;
			}

			if (type == PdaNotificationType.License_ExpiringSoon)
			{
				int days;
				if (!Int32.TryParse(args[0], out days))
					return;
				qualeliaLogger.DebugFormat("Received notification that server license is going to expire in {0} days", days);

				if (IsActiveX)
					return;

				MessageBox.Show(
					Form.ActiveForm,
					Localizer.Format("WarningLicenseExpiring", ClientInstance.ServerAddress, days),
					Localizer.GetString("WarningLicenseExpiringCaption"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// The owner is the event's UpgradeOwner when that is a Form, else the main form, else this
		/// control. A No answer ends the upgrade.
		/// </summary>
		private void client_UpgradeAvailable(object sender, UpgradeAvailableArgs e)
		{
			Form ownerForm = e.UpgradeOwner as Form;
			if (ownerForm == null)
				ownerForm = m_MainForm;
			IWin32Window owner = ownerForm ?? (IWin32Window)this;


			if (MessageBox.Show(owner, Localizer.Format("StrUpgradeClient", e.ServerName), ownerForm != null ? ownerForm.Text : "",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			DoUpgradeClient(owner, e.Peer);
		}

		/// <summary>
		/// The installer is saved in the temp folder under the file name part of the server's name
		/// only. If the download dialog does not return OK, nothing is started. After starting the
		/// installer with "/forceupdate", m_bForceUpgradeError is set, which makes EnforceLogin
		/// return early. HandleForceUpgrade is queued to run after the current handler. Any
		/// exception is shown in an error box.
		/// </summary>
		private void DoUpgradeClient(IWin32Window owner, IPdaServer3 server)
		{
			try
			{
				string fileName;
				long fileSize;
				var fileDownload = server.DownloadInstaller(out fileName, out fileSize);
				string sPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(fileName));

				FileDownloader d = new FileDownloader(fileDownload, fileSize, sPath);
				if (d.ShowDialog(owner) != DialogResult.OK)
					return; //download failed

				Process.Start(sPath, "/forceupdate");
				m_bForceUpgradeError = true;
				this.BeginInvoke(new MethodInvoker(HandleForceUpgrade));
			}
			catch (Exception ex)
			{
				Form owningForm = owner as Form;
				MessageBox.Show(owner, ex.Message, owningForm != null ? owningForm.Text : "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only a Yes answer opens ConnectionLimitDialog, which receives the sender as PdaClient.
		/// </summary>
		void client_CantHaveClientLicenseEvent(object sender, CantHaveClientLicenseArgs e)
		{
			if (MessageBox.Show(this, Localizer.GetString("NoMoreClientLicense"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				return;

			using (ConnectionLimitDialog d = new ConnectionLimitDialog(sender as PdaClient, e, this))
				d.ShowDialog(this);
		}

		/// <summary>
		/// Adds or removes the closed-connection handler to match the ActiveX setting at run time,
		/// as ClientStructure does at hook-up.
		/// </summary>
		public void UpdateShowClientDisconnect()
		{
			if (ClientInstance == null) return;
			if (clientConfiguration.ActiveXConfig.ShowClientDisconnect)
				ClientInstance.ClosedConnectionEvent += new ClosedConnectionHandler(client_CantHaveClientLicenseEvent);
			else
				ClientInstance.ClosedConnectionEvent -= new ClosedConnectionHandler(client_CantHaveClientLicenseEvent);
		}

		/// <summary>
		/// A user without the ChangeServer right must pass the admin login first.
		/// EnforceLogin(true) then shows the server dialog.
		/// </summary>
		private void miConnect_Click(object sender, EventArgs e)
		{
			if (!userInfo.PdaUser.HasRight(PdaClientRightsFlag.ChangeServer))
			{
				using (AdminLoginDialog dlg = new AdminLoginDialog(this, cytaRioUser.Admin.UserName, false, true))
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return;
			}
			EnforceLogin(true, ConnectMode.Normal);
		}

		/// <summary>
		/// The views show the busy cursor and reconnects are suspended for the whole attempt. With
		/// bToService, the server dialog can cancel the connect; holding Shift when it opens passes
		/// true to it. An address chosen in the dialog is kept for the second attempt below.
		/// </summary>
		private void EnforceLogin(bool bToService, ConnectMode mode)
		{
			m_DevicesView.SetBusy(true);
			ReconnectManager.Instance.Suspend();
			string serverAddress = null;
			bool bConnect = true;
			if (bToService)
			{
				using (Log4Server logServer = new Log4Server(clientConfiguration, GetServerHistory(), (Control.ModifierKeys & Keys.Shift) == Keys.Shift))
				{
					if (logServer.ShowDialog(this) != DialogResult.OK)
						bConnect = false;
					else
						serverAddress = logServer.ServerAddress;
				}
			}

			if (bConnect)
			{
				this.Cursor = Cursors.WaitCursor;
				ServerSession oldSession = clientConfiguration.Session;
				string[] openLayouts = ArrayUtil.SubArray(m_LayoutManager.GetOpenLayouts(), 0);
				CreateServer(clientConfiguration.ServerInfo, true, false, false);
				// When CreateServer produced a different session, the old session detaches the
				// open layouts and the new session attaches the same names, so the layouts move
				// over.
				if (clientConfiguration.Session != oldSession)
				{
					if (oldSession != null)
					{
						oldSession.Detach(openLayouts);
						oldSession = null;
					}
					if (clientConfiguration.Session != null)
						clientConfiguration.Session.Attach(openLayouts);
				}

				if (clientConfiguration.ServerInfo.Enabled)
				{
					// connect starts true only when the dialog gave an address. If it is still
					// true after the first attempt, that address is written into ServerInfo, and
					// the session is recreated and connected again. If that second connect fails,
					// the previous address is restored.
					bool connect = !String.IsNullOrEmpty(serverAddress);
					CTClientConnectStructure(true, this, mode, ref connect);
					if (connect)
					{
						string addr = clientConfiguration.ServerInfo.Address;
						clientConfiguration.ServerInfo.Address = serverAddress;
						oldSession = clientConfiguration.Session;
						openLayouts = m_LayoutManager.GetOpenLayouts();
						CreateServer(clientConfiguration.ServerInfo, true, false, false);
						if (clientConfiguration.Session != oldSession)
						{
							if (oldSession != null)
							{
								oldSession.Detach(openLayouts);
								oldSession = null;
							}
							if (clientConfiguration.Session != null)
								clientConfiguration.Session.Attach(openLayouts);
						}
						connect = false;
						CTClientConnectStructure(true, this, mode, ref connect);
						if (!ClientInstance.Connected)
							clientConfiguration.ServerInfo.Address = addr;
					}
				}
				this.Cursor = Cursors.Default;

				// With a document open, the client's password is copied into the server info and
				// the document is marked modified. WriteCfg then stores the configuration.
				if (m_Document != null)
				{
					clientConfiguration.ServerInfo.Password = ClientInstance.Password;
					m_Document.SetModifiedFlag();
				}

				if (!IsActiveX)
					ReconnectManager.Instance.Enabled = clientConfiguration.AutoReconnect;

				UpdateStatusBar();

				clientConfiguration.WriteCfg();
			}

			// After an upgrade has started, the method returns before reconnects resume, before
			// the busy state is cleared and before the user interface is reset.
			if (m_bForceUpgradeError)
				return;
			
			ReconnectManager.Instance.Resume();
			m_DevicesView.SetBusy(false);

			ResetUserInterface();
		}
	}
}
