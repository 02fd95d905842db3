using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Profiler = qualelia.Utility.Profiler;

namespace qualelia.Client
{
	// Methods of ClientInstanceControl that its pieces, its designer file and its helpers call but none declares.
	public partial class ClientInstanceControl
	{
		/// <summary>How a connection attempt reports its progress: in the loading form or in dialogs.</summary>
		internal enum ConnectFeedback
		{
			Dialog,
			LoadForm
		}

		/// <summary>The configuration file of the I/O manager is about to be replaced / was replaced.</summary>
		public event EventHandler IoConfigFileChanging;
		public event EventHandler IoConfigFileChanged;
		/// <summary>The caption of the client changed.</summary>
		public event EventHandler TitleChanged;

		#region Connections

		/// <summary>Connects the acquisition server of the configuration; canceled is set when the user cancels the login.</summary>
		private void ConnectServer(bool reconnect, Form owner, ConnectFeedback feedback, ref bool canceled)
		{
			bool connected = false;
			IWin32Window window = owner ?? (IWin32Window)this;
			ConnectMode mode = reconnect ? ConnectMode.NEWCONNECT : ConnectMode.Normal;
			CTClientConnectStructure(feedback == ConnectFeedback.Dialog, window, mode, ref connected);
			canceled = !connected && ibaa != null && !ibaa.Connected && feedback == ConnectFeedback.Dialog;
			m_loadCanceled = canceled;
		}

		/// <summary>Connects the HD server without a login dialog (ActiveX start-up, on a worker thread).</summary>
		private void ConnectHdServer(ServerInfo hdServer)
		{
			try
			{
				m_client.ConnectEx(hdServer.Address, hdServer.PortNr);
				m_client.StartAutoReconnect();
			}
			catch (Exception ex)
			{
				qualelia.Logging.qualeliaLogger.DebugFormat("ConnectHdServer {0} failed: {1}", hdServer.Address, ex.Message);
			}
		}

		private void DisconnectServer(bool interactive)
		{
			if (hj == null || !hj.Connected)
				return;
			if (interactive && ibaa != null)
				OnClientDisconnecting(hj, new ClientEventArgs(hj));
			hj.Disconnect();
			UpdateStatusBar();
		}

		private void UpdateConnectionState()
		{
			JoinHdLiveData();
			UpdateStatusBar();
			UpdateComponentStatus();
		}

		/// <summary>From the HD reader's first connection on, its live data reach the views through the data manager's HD slot.</summary>
		private void JoinHdLiveData()
		{
			if (m_dataManager.HdHandler == null && m_client != null && m_client.IsConnected())
			{
				var hdData = new qualelia.Plugins.HdLiveDataProvider(m_client);
				m_dataManager.HdHandler = new cytaRio.HdTimeBaseHandler(hdData, m_client.TimeSynchronizer);
				m_dataManager.Sources[1] = hdData;
			}
		}

		private void AttachServer(ServerInteractionFacade server, LayoutModel layoutModel, bool allowShareAsActiveX)
		{
			if (server == null)
				return;
			m_session.LayoutModel = layoutModel;
			ibaa = server.Server as ibaau;
			// the control's handlers of the server's events (connect, start, stop, configuration, ...)
			if (ibaa != null)
			{
				ClientStructure(ibaa, m_config.Session, false);
				// the window's user context is the one the connection's logins set (status bar, rights)
				ibaa.PropertyStore = gy;
				if (ibaa.Connected)
					gy.ibaa(ibaa.GetLoggedOnUser());
			}
			else if (server.Connection is ibaau waiting)
			{
				// not connected yet: the window takes the connection on when it connects (the reconnect monitor)
				waiting.PropertyStore = gy;
				waiting.ConnectedEvent += OnServerConnectedLater;
			}
			// the views' server channels come from the connection's live data store
			if (server.DataStore != null)
			{
				var store = new cytaRio.LiveStoreDataProvider(server.DataStore);
				m_dataManager.PdaHandler = new cytaRio.PdaTimeBaseHandler(store, store);
				// and the views' live time from the store's newest data
				m_dataManager.Sources[0] = server.DataStore;
			}
			UpdateConnectionState();
		}

		private void DetachServer(ServerInteractionFacade server, LayoutModel layoutModel)
		{
			if (server == null)
				return;
			if (ReferenceEquals(m_session?.LayoutModel, layoutModel))
				m_session.LayoutModel = null;
			if (server.Connection is ibaau waiting)
				waiting.ConnectedEvent -= OnServerConnectedLater;
			if (ReferenceEquals(ibaa, server.Server))
			{
				CTClientStructure(ibaa, m_config.Session);
				ibaa = null;
			}
		}

		/// <summary>The server that did not answer when the window attached it connects: the window takes its connection on.</summary>
		private void OnServerConnectedLater(object sender, ClientEventArgs e)
		{
			e.Client.ConnectedEvent -= OnServerConnectedLater;
			if (ibaa != null || m_ioHolder == null || !ReferenceEquals(m_ioHolder.Connection, e.Client))
				return;
			ibaa = e.Client;
			ClientStructure(ibaa, m_config.Session, false);
			OnClientConnected(sender, e);
		}

		/// <summary>After a reconnect of a shared ActiveX server the rights and locked layouts are taken again.</summary>
		private void ReconnectLockLayouts()
		{
			UpdateLockedLayouts();
			UpdateConnectionState();
		}

		private void UpdateLockedLayouts()
		{
			m_layoutLocked = IsActiveX && m_config.ActiveXConfig.DisableLayoutChange;
			UpdateRights();
		}

		/// <summary>Addresses of the servers this client connected to, most recent first (configured server included).</summary>
		internal List<string> GetServerHistory()
		{
			List<string> history = new List<string>();
			if (!string.IsNullOrEmpty(m_config?.ServerInfo?.Address))
				history.Add(m_config.ServerInfo.Address);
			foreach (string s in Profiler.ReadProfileString("Client", "PdaServersMRUList", "").Split(';'))
			{
				string address = s.Trim();
				if (address.Length > 0 && !history.Contains(address, StringComparer.OrdinalIgnoreCase))
					history.Add(address);
			}
			return history;
		}

		#endregion

		#region HD client events

		private void OnHdNotification(HdNotification notification)
		{
			if (InvokeRequired)
				BeginInvoke(new Action<HdNotification>(HandleHdNotification), notification);
			else
				HandleHdNotification(notification);
		}

		private void OnSignalsUpdated()
		{
			if (InvokeRequired)
				BeginInvoke(new Action(Instancecontrol_PropertiesChangedHd));
			else
				Instancecontrol_PropertiesChangedHd();
		}

		private void OnConnectionChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
				BeginInvoke(new Action(UpdateConnectionState));
			else
				UpdateConnectionState();
		}

		private void HandleHdClientRequest(object sender, HdRequestEventArgs e)
		{
			OnHdNotification(e.Notification);
		}

		#endregion

		#region Layouts

		private bool HasStartupLayout()
		{
			return !string.IsNullOrEmpty(m_config.LayoutFile) && File.Exists(m_config.LayoutFile);
		}

		private void LoadStartupLayout(bool reset)
		{
			if (LoadCurrentLayout())
				ConfigurationChanged(reset);
			else
				ShowStartPage();
		}

		/// <summary>Shows the start page in place of a layout (no layout file yet); the client starts with one empty layout.</summary>
		private void ShowStartPage()
		{
			if (ik.Layouts.Count == 0)
				LoadEmptyLayout(false);
			if (m_startPage == null || m_startPage.IsDisposed)
				return;
			m_startPage.Visible = true;
			m_startPage.BringToFront();
		}

		/// <summary>Loads a layout file (*.lay) named on the command line; false when none is named or it does not load.</summary>
		private bool LoadLayoutFromCommandLine()
		{
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 1; i < args.Length; i++)
			{
				string file = args[i].Trim('"');
				if (!file.EndsWith(".lay", StringComparison.OrdinalIgnoreCase) || !File.Exists(file))
					continue;
				if (!LoadLayout(file))
					return false;
				ConfigurationChanged(true);
				return true;
			}
			return false;
		}

		/// <summary>The layouts are as last loaded from or saved to the client's layout file (m_layoutData).</summary>
		private bool HasLayoutBeenSaved()
		{
			string file = Path.GetTempFileName();
			try
			{
				return m_layoutData != null && SaveLayout(file) && m_layoutData.SequenceEqual(File.ReadAllBytes(file));
			}
			finally
			{
				File.Delete(file);
			}
		}

		private void SendCurrentLayoutLocal()
		{
			if (SaveCurrentLayout())
				m_layoutData = File.ReadAllBytes(gs.LayoutFile);
		}

		/// <summary>Saves the current layout and puts it into the layout folders of the given HD users.</summary>
		private void SaveAndDownloadLayoutLocal(List<string> usernames, bool saveBeforeUploading)
		{
			UploadLayoutToHdServer(usernames, saveBeforeUploading);
		}

		/// <summary>Uploads the current layout to the HD server for the given users.</summary>
		private void ibadh(List<string> usernames, bool saveBeforeUploading)
		{
			UploadLayoutToHdServer(usernames, saveBeforeUploading);
		}

		/// <summary>Stores the state of the open views into the current layout before another layout is loaded.</summary>
		private void ibacc()
		{
			if (ik?.SelectedLayout == null)
				return;
			ik.LayoutChanged();
		}

		/// <summary>Loads a layout file into the layout collection; the client's layout file (gs.LayoutFile) stays the one the exit saves and the next start reads.</summary>
		private bool ibaby(string fileName)
		{
			if (!LoadLayout(fileName))
				return false;
			m_lastLayoutFile = fileName;
			return true;
		}

		/// <summary>Falls back to the saved current layout when a layout file did not load.</summary>
		private bool ibabx()
		{
			bool loaded = LoadCurrentLayout();
			if (!loaded)
				RestoreLatestLayoutBackup();
			return loaded;
		}

		/// <summary>Saves the layouts to a file, the last one opened or saved (the recent layouts).</summary>
		private void ibacd(string fileName)
		{
			if (SaveLayout(fileName))
				m_lastLayoutFile = fileName;
		}

		/// <summary>Selects a layout given by name (a view key that is no view GUID).</summary>
		private void ibacf(string layoutName)
		{
			SelectLayoutByName(layoutName);
		}

		/// <summary>Applies a loaded layout collection to the client (external load).</summary>
		internal void ibadc(bool reset)
		{
			ConfigurationChanged(reset);
		}

		/// <summary>Writes the current layouts to a file (e.g. for a project saved on the server).</summary>
		internal void ibada(string layoutFile)
		{
			ibacc();
			SaveLayout(layoutFile);
		}

		/// <summary>Opens a layout file given by a host command.</summary>
		internal void ibacg(string layoutFile)
		{
			ibacc();
			if (!ibaby(layoutFile))
				ibabx();
			ConfigurationChanged(true);
		}

		/// <summary>The recently used layout files.</summary>
		internal string[] ibacl()
		{
			string recent = Profiler.ReadProfileString("Client", "RecentLayouts", "");
			return recent.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>The recently used layouts changed: the layout file opened or saved last goes to the top of the list.</summary>
		internal void ibae()
		{
			List<string> recent = new List<string>(ibacl());
			if (!string.IsNullOrEmpty(m_lastLayoutFile))
			{
				recent.RemoveAll(f => string.Equals(f, m_lastLayoutFile, StringComparison.OrdinalIgnoreCase));
				recent.Insert(0, m_lastLayoutFile);
			}
			if (recent.Count > 10)
				recent.RemoveRange(10, recent.Count - 10);
			Profiler.WriteProfileString("Client", "RecentLayouts", string.Join(";", recent));
		}

		/// <summary>Selects a view (display) given by its GUID.</summary>
		internal void ibach(Guid displayId, bool activate)
		{
			SelectViewContainer(displayId.ToString());
			if (activate)
				ResetViewContainerGui();
		}

		/// <summary>Sets the window state of the form the client is shown in.</summary>
		internal void ibads(FormWindowState state)
		{
			Form form = gq ?? m_parentForm ?? FindForm();
			if (form != null)
				form.WindowState = state;
		}

		/// <summary>Takes the culture chosen in the language manager; false when the licence does not allow it.</summary>
		internal bool ibagp(System.Globalization.CultureInfo culture)
		{
			if (!IsCultureSupported(culture))
				return false;
			Thread.CurrentThread.CurrentUICulture = culture;
			return true;
		}

		#endregion

		#region Docking

		/// <summary>Shows the digital meters before a digital meter view is added.</summary>
		private void ibabr()
		{
			ShowDigitalMeters();
		}

		/// <summary>Double click in the HD signal tree: the channel goes to the watch window.</summary>
		private void ibadu(qualelia.Client.View.IChannelTree sender, string channelId)
		{
			if (string.IsNullOrEmpty(channelId))
				return;
			AddChannelsToWatchWindow(new List<string> { channelId });
		}

		/// <summary>Makes the docking manager of the client's panel (m_ui) and docks the client's windows in it.</summary>
		private void InitDockPanel()
		{
			if (hu == null)
			{
				hu = new global::ibadh(m_ui, Crownwood.DotNetMagic.Common.VisualStyle.IDE2005);
				hu.Client = this;
				// the view area (the docking manager's inner control) fills the panel beside the docked windows
				ht.Dock = DockStyle.Fill;
				m_ui.Controls.Add(ht);
			}
			m_layoutTreeView = new LayoutTreeView();
			m_layoutTreeView.SelectionChanged += OnLayoutTreeSelectionChanged;
			m_userTreeView = new global::qualelia.User.Forms.UserTreeView();
			m_startPage = new StartPage();
		}

		private void LoadDocking()
		{
			if (iu != null)
				hu.LoadConfigFromArray(iu);
		}

		private void SetContentDockedState(string uniqueName)
		{
			foreach (Crownwood.DotNetMagic.Docking.Content c in new[] { hv, hw, hx, hy, hz, ia })
			{
				if (c == null)
					continue;
				// An empty name locks every content in place; a name unlocks only that content.
				c.HideButton = string.IsNullOrEmpty(uniqueName) || c.Title != uniqueName;
			}
		}

		private void CreateViews()
		{
			// the docked contents hold views (the watch window), so they follow the plug-ins' load
			InitializeDocking();
			CreateViewItems();
		}

		// The status images and the toolbars; the designer's toolbars menu switches the toolbars.
		private void LoadSettings()
		{
			LoadImages();
			// InitToolbarsAndIcons empties the top tool strip panel and joins the strips on its first row, once the window is
			// up: under Mono, strips laid out while their windows were made went back to the designer's places below the panel.
			BeginInvoke(new Action(() => { InitToolbarsAndIcons(); Common.JoinShownFirst(m_vActiveManager.TopToolStripPanel); }));
			// the client's keyboard shortcuts (F1, F10, F11, Ctrl+P, Ctrl+U, …), which the views and menus reach through it
			CreateShortCutManager();
			// DisplayStyleMenuItem_Click and OnToolbarMenuItemClick read the style and the toolbar from the entries' Tag.
			lb.Tag = ibaas.ibab; la.Tag = ibaas.ibac; ks.Tag = ibaas.ibad; kx.Tag = ibaas.ibae; om.Tag = ibaas.ibaf; ou.Tag = ibaas.ibag;
		}

		private void UpdateMenus()
		{
			// the language entries exist before the menu opens (an entry without any does not open)
			CreateLanguageMenu();
			// the designer's texts are the keys of the menu texts in the client's language (the docked contents are made by now)
			CreateMenuTranslations();
			ProviderLanguageChanged();
			UpdateRights();
		}

		private void UpdateMenuAndToolbarVisibility()
		{
			UpdateLayoutForActiveX();
		}

		private void UpdateToolbarStates()
		{
			UpdateArchiveToolbar(hj, gy);
			// the layouts list holds the handlers themselves, which UpdateWorkspaceToolStrip detaches while it rebuilds the list
			le.SelectedIndexChanged -= OnLayoutsListSelectedIndexChanged; le.SelectedIndexChanged += SelectWorkspaceCB;
			le.TextChanged -= OnLayoutsListTextChanged; le.TextChanged += _WorkspaceSelector_TextChanged;
		}

		#endregion

		#region Designer event handlers

		private void OnDisplayStyle(object sender, EventArgs e) { DisplayStyleMenuItem_Click(sender, e); }
		private void OnDisplayStyleMenuOpening(object sender, EventArgs e) { DisplayStyleMenu_DropDownOpening(sender, e); }
		private void OnConfigureFixedSizeClicked(object sender, EventArgs e) { Configuration_Click(sender, e); }
		private void OnToolBarsMenuClicked(object sender, EventArgs e) { OnToolbarMenuItemClick(sender, e); }
		private void OnSelectServerMenuClicked(object sender, EventArgs e)
		{
			if (!ShowServerSelectionForm(m_config))
				return;
			bool canceled = false;
			ConnectServer(true, m_parentForm, ConnectFeedback.Dialog, ref canceled);
		}
		private void OnSelectHdMenuClicked(object sender, EventArgs e) { OnConnectHdServerClick(sender, e); }
		private void OnTriggerCustomizeMenuClicked(object sender, EventArgs e) { OnManualTriggerClick(sender, e); }
		private void OnStartTestMenuClicked(object sender, EventArgs e) { OnCommandClick(sender, e); }
		private void OnStopTestMenuClicked(object sender, EventArgs e) { OnStopServerClick(sender, e); }
		private void OnPreferencesMenuClicked(object sender, EventArgs e) { OnPreferencesClick(sender, e); }
		private void OnSignalTreeClicked(object sender, EventArgs e) { OnToggleSignalTree(sender, e); }
		private void OnHdSignalTreeClicked(object sender, EventArgs e) { OnToggleHdSignalTree(sender, e); }
		private void OnHideDigitalMetersClicked(object sender, EventArgs e) { OnToggleDigitalMeters(sender, e); }
		private void OnWatchWindowClicked(object sender, EventArgs e) { OnToggleWatchWindow(sender, e); }
		private void OnEventLogMenuClicked(object sender, EventArgs e) { OnToggleEventLog(sender, e); }
		private void OnArchiverStatusClicked(object sender, EventArgs e) { OnToggleArchiverStatus(sender, e); }
		private void OnShowTabsClicked(object sender, EventArgs e) { OnToggleShowTabs(sender, e); }
		private void OnHideTabsClicked(object sender, EventArgs e) { OnHideTabsClick(sender, e); }
		private void OnHideTabBorderClicked(object sender, EventArgs e) { OnToggleTabPosition(sender, e); }
		private void OnOpenLayoutMenuClicked(object sender, EventArgs e) { LoadLayoutMenu(sender, e); }
		private void OnImportLayoutsClicked(object sender, EventArgs e) { ImportWorkspaceMenu(sender, e); }
		private void OnManageLayoutsMenuClicked(object sender, EventArgs e) { EditWorkspaces_Click(sender, e); }
		private void OnClearLayoutsMenuClicked(object sender, EventArgs e) { DeleteWorkspace_Click(sender, e); }
		private void OnLoadLayoutFromServerMenuClicked(object sender, EventArgs e) { LoadLayoutFromServer(sender, e); }
		private void OnSaveLayoutOnServerMenuClicked(object sender, EventArgs e) { SaveLayoutToServer(sender, e); }
		private void OnSaveLayoutMenuClicked(object sender, EventArgs e) { SaveLayoutAs(sender, e); }
		private void OnSaveLayoutButtonClicked(object sender, EventArgs e) { SendCurrentLayoutLocal(); }
		private void OnLayoutsListSelectedIndexChanged(object sender, EventArgs e) { SelectWorkspaceCB(sender, e); }
		private void OnLayoutsListTextChanged(object sender, EventArgs e) { _WorkspaceSelector_TextChanged(sender, e); }
		private void OnLayoutsDropDown(object sender, EventArgs e) { UpdateWorkspaceToolStrip(); }
		private void OnNewMenuClicked(object sender, EventArgs e) { NewProject_Click(sender, e); }
		private void OnOpenMenuClicked(object sender, EventArgs e) { OpenProject_Click(sender, e); }
		private void OnSaveMenuClicked(object sender, EventArgs e) { SaveProject_Click(sender, e); }
		private void OnFileMenuOpening(object sender, EventArgs e) { ProjectMenu_DropDownOpening(sender, e); }
		private void OnExitMenuClicked(object sender, EventArgs e) { Exit_Click(sender, e); }
		private void OnPrintMenuClicked(object sender, EventArgs e) { Print_Click(sender, e); }
		private void OnPrintSetupMenuClicked(object sender, EventArgs e) { PageSetup_Click(sender, e); }
		private void OnServerAccessMenuClicked(object sender, EventArgs e) { Security_Click(sender, e); }
		private void OnSelectLanguageMenuOpening(object sender, EventArgs e) { UpdateLanguageMenu(sender, e); }
		private void OnHelpMenuClicked(object sender, EventArgs e) { HelpContents_Click(sender, e); }
		private void OnSupportMenuClicked(object sender, EventArgs e) { Support_Click(sender, e); }
		private void OnSupportFilesClicked(object sender, EventArgs e) { SupportFile_Click(sender, e); }
		private void OnVersionInfoClicked(object sender, EventArgs e) { Versions_Click(sender, e); }
		private void OnUpdateClientClicked(object sender, EventArgs e) { UpdateClient_Click(sender, e); }
		private void OnAboutMenuClicked(object sender, EventArgs e) { About_Click(sender, e); }

		#endregion
			#region Layout collection and docking

		private PdaClientApplication m_pdaApp;

		/// <summary>The client application state the layouts write their GUIDs and backups through.</summary>
		internal PdaClientApplication PdaApp
		{
			get
			{
				if (m_pdaApp == null)
				{
					m_pdaApp = new PdaClientApplication(new global::LayoutFileBackupStorage(LayoutBackupSaving));
					// The views read the backups the layouts carry through the view host's storage.
					(ServiceHost?.GetService(typeof(ILayoutFileBackupStorage)) as ClientLayoutBackupStorage)?.Cache.Use(m_pdaApp.BackupStorage);
				}
				return m_pdaApp;
			}
		}

		/// <summary>The docking manager of the client (the layouts clear and fill it).</summary>
		internal global::ibadh Docking { get { return hu; } }
		internal DockingService DockingService { get { return hu; } }

		/// <summary>Closes the views of the current layout before other layouts are loaded.</summary>
		private void ibaca()
		{
			ik.SelectedLayout?.Clear(this);
		}

		/// <summary>Makes a layout the current one and shows it; with none (all layouts cleared) a new empty layout, as at a start without a layout file.</summary>
		private void ibace(ibaay layout)
		{
			if (layout == null)
				layout = ik.AddLayout();
			ik.SelectedLayout = layout;
			UpdateWorkspaceToolStrip(layout);
			ibafo();
		}

		/// <summary>The current layout as ibafo last found it.</summary>
		private ibaay m_shownLayout;

		/// <summary>Shows the views of the current layout; a layout the collection has just switched to shows them already (its SelectedLayout setter).</summary>
		private void ibafo()
		{
			if (ik.SelectedLayout != m_shownLayout)
			{
				m_shownLayout = ik.SelectedLayout;
				return;
			}
			ik.SelectedLayout?.UpdateLayout(this);
		}

		/// <summary>Keeps the default docking arrangement as the one to restore after a display style change.</summary>
		private void ibacq()
		{
			iu = hu.SaveConfigToArray();
		}

		/// <summary>After the form placement is restored, the views are laid out for the new size.</summary>
		private void ibaff()
		{
			ht.PerformLayout();
			ht.Invalidate(true);
		}

		/// <summary>Reports a message of the archiver to the user in the log.</summary>
		private void ibage(string message)
		{
			qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Info, message);
			ShowMessageBox(message);
		}

		/// <summary>Starts the acquisition of the server.</summary>
		private void ibaaq()
		{
			if (hj == null || !hj.Connected)
				return;
			Cursor = Cursors.WaitCursor;
			try
			{
				hj.Start(null);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		#endregion

		#region Designer event handlers (more)

		private void OnArchiverMenuClicked(object sender, EventArgs e) { ShowServerDialog(); }
		private void OnCustomizeMenuClicked(object sender, EventArgs e) { HandleCustomizeShortcut(sender, e); }
		private void OnStartLayoutMenuClicked(object sender, EventArgs e) { ht.Start(); }
		private void OnPauseLayoutMenuClicked(object sender, EventArgs e) { ht.Stop(); }
		private void OnUpdateProgress(object sender, EventArgs e) { UpdateStatusBar(); }
		private void OnLayoutMenuOpening(object sender, EventArgs e) { UpdateRights(); }

		private void OnChannelsOverviewClick(object sender, EventArgs e)
		{
			ibady(sender, e);
		}

		private void OnUserManagementMenuClicked(object sender, EventArgs e)
		{
			using (var dlg = new UserManagementForm(this))
				dlg.ShowDialog(this);
		}

		private void OnHelpMainMenuOpening(object sender, EventArgs e)
		{
			helpMenu.Enabled = m_helpProvider != null;
		}

		#endregion
			#region Called by the helpers of the client

		private readonly Dictionary<object, ControlAdapter> m_controlAdapters = new Dictionary<object, ControlAdapter>();
		private ibacj m_fullScreenDocking;

		/// <summary>Registers an object of the client with the adapter that handles it as a control.</summary>
		internal void RegisterControl(object control, ControlAdapter adapter)
		{
			if (control != null)
				m_controlAdapters[control] = adapter;
		}

		/// <summary>The docking window shown in the full screen styles (null: none).</summary>
		internal void SetShowInFullScreen(ibacj docking)
		{
			m_fullScreenDocking = docking;
			UpdateDisplayStyle(false);
		}

		/// <summary>Restarts the client; resetSettings: the settings were reset and the configuration is not written back;
		/// removeLang: the new start leaves out this start's /lang:.</summary>
		internal void RestartClient(bool resetSettings, bool removeLang = false)
		{
			if (!resetSettings)
				m_config.WriteCfg();
			ibabz.ibaa(removeLang);
			CloseParentForm();
		}

		internal void UpdateSignalNaming()
		{
			SignalNameModeChanged();
		}

		internal bool ProcessShortcutKey(Keys keyData)
		{
			return shortcutManager != null && shortcutManager.ProcessCmdKey(keyData);
		}

		/// <summary>The logged-on user changed: rights, menus and the status bar follow.</summary>
		internal void OnUserChanged()
		{
			UpdateRights();
			UpdateStatusBar();
		}

		internal void ApplyMonitoringRights()
		{
			UpdateRights();
		}

		/// <summary>The layout is saved when the user management closes the client session.</summary>
		internal void ForceSaveLayoutOnExit(object sender, EventArgs e)
		{
			SendCurrentLayoutLocal();
		}

		/// <summary>Each advance of the data: the digital meters panel follows it; the views ask whether the displayed layout changes (true: stop the refresh).</summary>
		internal bool OnAdvance(AdvanceInfo[] infos)
		{
			ih?.AdvanceTime(infos);
			return ik != null && ik.CheckAdvanceAndChange(infos);
		}

		#endregion
			#region Readable pieces: project, toolbars, status

		private void cb_LoggingTextArrivedEvent(string eventOrigin, string text)
		{
			LogInformationResult(text);
		}

		/// <summary>Writes a message of the server into the client log and the status bar.</summary>
		private void LogInformationResult(string text)
		{
			qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Info, text);
			statusMain.Text = text;
		}

		/// <summary>
		/// Shows the layouts of the client's layout file again (as at start), read
		/// against the connected server; without one, or when it does not load, one empty layout.
		/// </summary>
		private void LoadDefaultLayout(bool clearUserStrings)
		{
			if (LoadCurrentLayout())
				ConfigurationChanged(false);
			else
				LoadEmptyLayout(clearUserStrings);
		}

		/// <summary>Drops the current layouts and starts with one empty layout.</summary>
		private void LoadEmptyLayout(bool clearUserStrings)
		{
			ik.Clear(true, clearUserStrings);
			ibace(ik.AddLayout());
		}

		private void CloseLayout()
		{
			ibaca();
		}

		private void ResetDocking()
		{
			ResetDockingLayout();
		}

		private void ResetUserInterface()
		{
			UpdateRights();
			UpdateStatusBar();
		}

		/// <summary>The HD connection was closed: the status and the HD parts follow.</summary>
		private void ibaw()
		{
			UpdateComponentStatus();
			UpdateStatusBar();
		}

		/// <summary>The HD connection was (re)established: rights, status and the HD parts follow.</summary>
		private void iback()
		{
			UpdateRights();
			UpdateComponentStatus();
			UpdateStatusBar();
		}

		/// <summary>The archiver dialog is offered only while the server is connected.</summary>
		private bool ibaeu()
		{
			return hj != null && hj.Connected;
		}

		// Its callers (File → New, a failed File → Open) have asked about saving before.
		private void NewProj()
		{
			ibacc();
			ibaca();
			LoadEmptyLayout(false);
			ConfigurationChanged(true);
		}

		private void NewProj(object sender, EventArgs e)
		{
			NewProj();
		}

		/// <summary>Asks whether the modified layout is to be saved, and saves it on yes.</summary>
		private void AskForSaveProject()
		{
			if (HasLayoutBeenSaved())
				return;
			if (MessageBox.Show(this, global::ibalm.ibaa("AskSaveLayout"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				SendCurrentLayoutLocal();
		}

		private void UpdateHistory()
		{
			ibae();
		}

		/// <summary>Opens a layout file as the current layouts; false when it does not load.</summary>
		private bool OpenProgram(string fileName)
		{
			ibacc();
			ibaca();
			if (!ibaby(fileName))
			{
				ibabx();
				return false;
			}
			ConfigurationChanged(true);
			UpdateHistory();
			return true;
		}

		private void AddView_Click(object sender, EventArgs e)
		{
			_MainMenuItems_Click(sender, e);
		}

		private void VirtualComboBoxToolStrip_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			ComboBox combo = (ComboBox)sender;
			e.DrawBackground();
			TextRenderer.DrawText(e.Graphics, combo.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			e.DrawFocusRectangle();
		}

		/// <summary>The tools menu stays open while toolbars are switched on and off.</summary>
		private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			if (m_bViewChange && e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
				e.Cancel = true;
		}

		/// <summary>Puts an entry for a toolbar into the tools menu; the entry switches the toolbar on and off.</summary>
		private ToolStripMenuItem LoadToolBarImages(string name, ToolStrip toolStrip)
		{
			toolStrip.ImageList = m_ImageViewer;
			ToolStripMenuItem item = new ToolStripMenuItem(name.Replace("&", ""));
			item.Tag = toolStrip;
			item.CheckOnClick = true;
			item.Checked = toolStrip.Visible;
			item.Click += OnToolbarMenuItemClick;
			tools.DropDownItems.Add(item);
			return item;
		}

		/// <summary>Copies the items of a toolbar into a menu; each copy clicks its original.</summary>
		private void CopyToolStripItems(ToolStripItemCollection source, ToolStripItemCollection target, bool withSeparators)
		{
			foreach (ToolStripItem item in source)
			{
				if (item is ToolStripSeparator)
				{
					if (withSeparators)
						target.Add(new ToolStripSeparator());
					continue;
				}
				ToolStripItem original = item;
				target.Add(new ToolStripMenuItem(item.Text, item.Image, (s, e) => original.PerformClick()));
			}
		}

		/// <summary>The layout items follow the rights to open and save layouts.</summary>
		private void UpdateLayoutItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
				item.Enabled = !m_layoutLocked && (m_bAllowOpenLayout || m_bAllowSaveLayout);
		}

		#endregion
			#region Readable pieces: shortcuts, language, closing

		private void HandlePrintShortcut(object sender, EventArgs e) { Print_Click(sender, e); }
		private void HandleUserMgrShortcut(object sender, EventArgs e) { OnUserManagementMenuClicked(sender, e); }
		private void DisplayStyleMenuButton_Click(object sender, EventArgs e) { Fullscreen_Click(sender, e); }

		/// <summary>The innermost control that has the focus (null when none of this control has it).</summary>
		private Control FindFocusedChildControl()
		{
			Control ctrl = ActiveControl;
			while (ctrl is ContainerControl container && container.ActiveControl != null)
				ctrl = container.ActiveControl;
			return ctrl;
		}

		private void UpdateCaption()
		{
			UpdateTitle();
			TitleChanged?.Invoke(this, EventArgs.Empty);
		}

		private void RefreshTitle()
		{
			UpdateCaption();
		}

		private void UpdatePluginLanguage()
		{
			LocalizeContents();
		}

		private void PluginLanguageChanged()
		{
			UpdateLanguageMenu(this, EventArgs.Empty);
		}

		/// <summary>Signal names are shown in another mode: the views and the HD tree show them again.</summary>
		private void OnSignalNameModeChanged(object sender, EventArgs e)
		{
			ii?.UpdateLocalization();
			ht?.OnChannelsUpdated();
		}

		/// <summary>Closes the client; restart: a new instance is started first (e.g. for another language).</summary>
		private void CloseClient(bool restart)
		{
			// the language menu restarts without this start's /lang:, so the language just chosen holds
			if (restart)
				RestartClient(false, true);
			else
				CloseParentForm();
		}

		private void CloseApplication()
		{
			CloseClient(false);
		}

		#endregion
			#region Called by the client form

		/// <summary>In the kiosk and full screen styles the form keeps its place and size.</summary>
		internal bool IsMovable
		{
			get { return iq != ibaas.ibac && iq != ibaas.ibad && iq != ibaas.ibaf; }
		}

		/// <summary>In the kiosk style the user cannot close the client from the window.</summary>
		internal bool ClosingDisabled
		{
			get { return iq == ibaas.ibad; }
		}

		/// <summary>True once the client has run its closing (the form may then close).</summary>
		internal bool IsClosed { get; private set; }

		internal void Client_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			InstanceControl_Closing(sender, e);
			IsClosed = !e.Cancel;
		}

		#endregion
	}
}
