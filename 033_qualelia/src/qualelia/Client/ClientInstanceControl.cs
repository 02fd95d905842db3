using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.HD.View;
using qualelia.Logging;
using qualelia.User.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using DialogResult = System.Windows.Forms.DialogResult;
using Level = qualelia.Logging.Level;
using MessageBox = System.Windows.Forms.MessageBox;
using Profiler = qualelia.Utility.Profiler;

namespace qualelia.Client
{
	//actual control that shows the client
	public partial class ClientInstanceControl : UserControl
	{
		#region Variables for (local) instance

		#region Public
		///<summary>Flag indicating if the class is used in Active-X mode</summary>
		public static bool IsActiveX;

		public bool IsUpdating;

		#endregion
		#region Private

		//id used for logging to identify each Active-X instance
		private static int cnt;
		private int m_id;

		private bool m_designMode;
		private bool m_loadingControlDone;
		private bool m_clientErrorsAndWarningsCheckEnabled;
		private bool m_multipleLicensingCheckEnabled;
		private bool m_finishedLoading;
		private bool m_loadCanceled;

		private readonly ClientDataAndPackets m_packets;
		private readonly ClientInstanceControlModel m_model;

		private bool m_initializing;

		//client can either be a stand-alone application or an Active-X control
		private Form m_parentForm;
		private ClientConfiguration m_config;
		private IPdaActiveXNativeCtrl m_nativePdaActiveX;

		private ClientLayoutInfo m_layoutInfo;
		private ToolStripMenuItem m_menuItem1;
		private ToolStripMenuItem m_menuItem2;

		private ClientRights m_rights;
		private ClientSession m_session;
		private IHdReader m_client;
		private LoadingForm m_loadForm;

		private string m_layoutName;
		private HdDataRequestAdapter m_adapter;
		private string m_statusText;
		private IoConfigChangedHandler m_ioConfigChangedHandler;
		private EventHandler m_connectedHandler;
		private EventHandler m_disconnectedHandler;

		private MainFormTreeView m_treeView;
		private DockSerializer m_dockSerializer;

		private Content m_userTreeContent;
		private Content m_layoutTreeContent;
		private Content m_hdTreeContent;
		private Content m_screenViewContent;
		private Content m_graphDataViewContent;
		private Content m_notesViewContent;

		private UserTreeView m_userTreeView;
		private LayoutTreeView m_layoutTreeView;
		private StartPage m_startPage;
		private IView m_activeView;
		private FloatPanel m_floatPanel;
		private HdSignalTree m_hdSignalTree;
		private string[] m_commandLineArgs;
		private UserTreeState m_userTreeState;

		private const uint GA_ROOT = 2u;

		private string m_formPlacement;
		private Size m_lastSize;
		private string m_lastLayoutFile;
		private DisplayStyle m_displayStyle;
		private DisplayTabModes m_tabMode;
		private bool m_layoutModified;
		private byte[] m_layoutData;
		private bool m_layoutLocked;
		private long m_lastTicks;
		private long m_ticks;
		private double m_lastRate;
		private double m_rate;
		private DateTime m_lastAction;
		private HelpProvider helpProvider;

		private List<ToolStripMenuItem> m_layoutMenuItems;
		private List<ToolStripButton> m_layoutButtons;
		private List<ToolStripMenuItem> m_viewMenuItems;
		private List<ToolStripMenuItem> m_windowMenuItems;
		private UserImageList userImages16;
		private Image m_connectedImage;
		private Image m_disconnectedImage;
		private Image m_warningImage;
		private Image m_errorImage;
		private Image m_okImage;
		private ClientUndoHelper m_undoHelper;
		private Stack<Guid> m_clientUndoneActions;
		private bool m_clientUndoingLayout;
		private bool m_layoutChanging;
		private Dictionary<ToolStripItem, string> m_toolTipKeys;
		private Dictionary<ToolStripItem, string> m_textKeys;
		private Timer m_timer;
		private int m_retryCount;
		private int m_lastWidth;
		private int m_lastHeight;
		private bool m_isClosingDueToInactivity;
		private bool m_toolbarsLocked;
		private bool m_statusBarVisible;
		private bool m_fullScreen;
		private bool m_ignoreEvents;

		#endregion
		#endregion

		#region Variables for shared instance

		//Shared servers
		private ServerInteractionFacade m_ioHolder;
		private ClientViewHost m_serviceHost;
		private readonly LCManager m_lcMgr;

		//List of references to user interface elements
		private ClientInstanceControlUI m_ui;

		#endregion

		#region Designer controls

#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private IContainer components;
#endif
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripMenuItem toolStripMenuItem1;
#endif
		private ImageList iconImages16;
		private ToolStripMenuItem toolStripMenuItem2;
		private ToolStripMenuItem toolStripMenuItem3;
		private ToolStripMenuItem toolStripMenuItem4;
		private ToolStripMenuItem toolStripMenuItem5;
		private ToolStripMenuItem toolStripMenuItem6;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator1;
#endif
		private ToolStripMenuItem toolStripMenuItem7;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripStatusLabel toolStripStatusLabel2;
		private ToolStripStatusLabel toolStripStatusLabel3;
		private ToolStripStatusLabel toolStripStatusLabel4;
		private ToolStripStatusLabel toolStripStatusLabel5;
		private ToolStripMenuItem toolStripMenuItem8;
		private ToolStripMenuItem toolStripMenuItem9;
		private ToolStripMenuItem toolStripMenuItem10;
		private ToolStripMenuItem toolStripMenuItem11;
		private ToolStripMenuItem toolStripMenuItem12;
		private ToolStripMenuItem toolStripMenuItem13;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem toolStripMenuItem14;
		private ToolStripMenuItem toolStripMenuItem15;
		private ToolStripMenuItem toolStripMenuItem16;
		private ToolStripMenuItem toolStripMenuItem17;
		private ToolStripButton toolStripButton1;
		private ToolStripComboBox toolStripComboBox1;
		private ClientToolStrip toolStrip1;
		private ToolStripButton toolStripButton2;
		private ToolStripButton toolStripButton3;
		private ToolStripComboBox toolStripComboBox2;
		private ToolStripButton toolStripButton4;
		private ToolStripButton toolStripButton5;
		private ClientToolStrip toolStrip2;
		private ToolStripButton toolStripButton6;
		private ToolStripButton toolStripButton7;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripContainer toolStripContainer1;
#endif
		private ClientToolStrip toolStrip3;
		private ToolStripButton toolStripButton8;
		private ToolStripButton toolStripButton9;
		private ToolStripButton toolStripButton10;
		private ToolStripButton toolStripButton11;
		private ToolStripMenuItem toolStripMenuItem18;
		private ToolStripMenuItem toolStripMenuItem19;
		private ToolStripMenuItem toolStripMenuItem20;
		private ToolStripMenuItem toolStripMenuItem21;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator3;
#endif
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator4;
#endif
		private ToolStripMenuItem toolStripMenuItem22;
		private ToolStripMenuItem toolStripMenuItem23;
		private ToolStripMenuItem toolStripMenuItem24;
		private ToolStripMenuItem toolStripMenuItem25;
		private ToolStripMenuItem toolStripMenuItem26;
		private ToolStripMenuItem toolStripMenuItem27;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator5;
#endif
		private ToolStripMenuItem toolStripMenuItem28;
		private ToolStripMenuItem toolStripMenuItem29;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator6;
#endif
		private ToolStripMenuItem toolStripMenuItem30;
		private ToolStripMenuItem toolStripMenuItem31;
		private Timer m_actionTimer;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem toolStripMenuItem32;
		private ToolStripMenuItem toolStripMenuItem33;
		private ToolStripMenuItem toolStripMenuItem34;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator7;
#endif
		private ToolStripMenuItem toolStripMenuItem35;
		private ToolStripMenuItem toolStripMenuItem36;
		private ToolStripMenuItem toolStripMenuItem37;
		private ToolStripMenuItem toolStripMenuItem38;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator8;
#endif
		private ToolStripMenuItem toolStripMenuItem39;
		private ToolStripMenuItem toolStripMenuItem40;
		private ToolStripMenuItem toolStripMenuItem41;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator9;
#endif
		private ToolStripMenuItem toolStripMenuItem42;
		private ToolStripMenuItem toolStripMenuItem43;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator10;
#endif
		private ToolStripMenuItem toolStripMenuItem44;
		private ToolStripMenuItem toolStripMenuItem45;
		private ImageList iconImages24;
		private ClientToolStrip toolStrip4;
		private ToolStripButton toolStripButton12;
		private ToolStripButton toolStripButton13;
		private ToolStripButton toolStripButton14;
		private ToolStripButton toolStripButton15;
		private ToolStripButton toolStripButton16;
		private ToolStripButton toolStripButton17;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator11;
#endif
		private ToolStripMenuItem toolStripMenuItem46;
		private ToolStripMenuItem toolStripMenuItem47;
		private ToolStripMenuItem toolStripMenuItem48;
		private ToolStripMenuItem toolStripMenuItem49;
		private ToolStripMenuItem toolStripMenuItem50;
		private ToolStripMenuItem toolStripMenuItem51;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ContextMenuStrip contextMenuStrip1;
#endif
		private ToolStripMenuItem toolStripMenuItem52;
		private ToolStripMenuItem toolStripMenuItem53;
		private ToolStripButton toolStripButton18;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator12;
#endif
		private ToolStripButton toolStripButton19;
		private ToolStripButton toolStripButton20;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator13;
#endif
		private ToolStripMenuItem toolStripMenuItem54;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator14;
#endif
		private ToolStripMenuItem toolStripMenuItem55;
		private ToolStripStatusLabel toolStripStatusLabel6;
		private ToolStripStatusLabel toolStripStatusLabel7;
		private ToolStripStatusLabel toolStripStatusLabel8;
		private ToolStripStatusLabel toolStripStatusLabel9;
		private ToolStripStatusLabel toolStripStatusLabel10;
		private ToolStripMenuItem toolStripMenuItem56;
		private ToolStripMenuItem toolStripMenuItem57;
		private ToolStripMenuItem toolStripMenuItem58;
		private ToolStripMenuItem toolStripMenuItem59;
		private ToolStripMenuItem toolStripMenuItem60;
		private ToolStripMenuItem toolStripMenuItem61;
		private ToolStripMenuItem toolStripMenuItem62;
#if COPY // also declared in ClientInstanceControl.Designer.cs, which is built
		private ToolStripSeparator toolStripSeparator15;
#endif
		private ToolStripMenuItem toolStripMenuItem63;

		#endregion

		[DllImport("user32", EntryPoint = "GetAncestor")]
		private static extern IntPtr GetAncestor(IntPtr hwnd, uint flags);

		public bool IsReadOnly { get; }

		#region Shared server constructor / destructor, public members

		public ClientInstanceControl(Form parent, ClientConfiguration config, bool designMode, IPdaActiveXNativeCtrl nativeActiveX)
		{
			// Stays true until InitializeControl has loaded the layout and user tree, and is
			// cleared only at the end of that method.
			m_initializing = true;
			m_clientErrorsAndWarningsCheckEnabled = true;
			m_multipleLicensingCheckEnabled = true;

			// Unused shared servers are released before this instance asks for its own, so it does
			// not attach to one that is about to be dropped.
			ServerShareService.Instance.RemoveUnusedServers();

			InitializeComponent();
			m_actionTimer = new Timer(components);

			//Set parent
			m_parentForm = parent;
			if (m_parentForm != null)
				m_parentForm.Load += OnParentLoad;

			//Get client configuration
			m_config = config;
			this.m_designMode = designMode;
			this.m_nativePdaActiveX = nativeActiveX;

			//Create instance ID
			m_id = cnt++;

			//Create object containing packets and transfer clients
			m_packets = new ClientDataAndPackets();
			m_model = new ClientInstanceControlModel(m_packets);

			// create a stack of undo actions
			m_clientUndoneActions = new Stack<Guid>();
			m_clientUndoingLayout = false;

			m_rights = new ClientRights();
			m_session = new ClientSession();

			if (IsActiveX)
			{
				// In design mode the ActiveX control must not reconnect on its own.
				config.AutoReconnect = !designMode;
				qualeliaLogger.DebugFormat("Creating active-X control " + m_id);
			}

			string previousServer;
			bool modified;
			// This may change config.ActiveXConfig.Guid, which is why it is passed by ref. When it
			// does, the native host is told that its persisted state is modified.
			ServerShareService.Instance.GetPreviousServer(ref config.ActiveXConfig.Guid, out previousServer, out modified);
			if (modified)
				m_nativePdaActiveX?.SetModifiedFlag();
			// The previous server recorded for this ActiveX Guid is reused only when it matches
			// the configured server; a different previous server is closed after the new one has
			// been created.
			bool shouldHaveShared = previousServer == config.ServerInfo.ToString();
			CreateServer(config.ServerInfo, false, shouldHaveShared, IsActiveX);
			if (!shouldHaveShared && previousServer != null)
				ServerShareService.Instance.CloseServer(previousServer);

			//Create client
			HdId.IgnoreServerName = true;
			m_client = HdClient.CreateReader(HdUserType.PdaClient);
			m_client.Notify += OnHdNotification;
			m_client.SignalsUpdated += OnSignalsUpdated;
			m_client.ConnectionChanged += OnConnectionChanged;
			// Data arrives in local time and decimated. Both flags are combined.
			m_client.ChannelManager.NumericDataMode = HdNumericDataMode.Localtime | HdNumericDataMode.Decimated;
			m_client.ChannelManager.ReferencesChanged += ReferencesChanged;

			if(IsActiveX)
				m_client.ConnectionInfoSuffix = "(cytaRio ActiveX)";
			m_client.ClientVersion = ClientVersion.GetVersionString();

			// prepare hd reply handler
			m_session.ReplyHandler = new HdReplyHandler(m_client);
			m_session.ReplyHandler.OnRequest += HandleHdClientRequest;

			//Create user interface
			m_ui = new ClientInstanceControlUI();
			toolStripContainer1.ContentPanel.Controls.Add(m_ui);
			// create inner structure of m_ui panels
			InitDockPanel();

			m_treeView = new MainFormTreeView(this);
			m_ui.Controls.Add(m_treeView);

			m_dockSerializer = new DockSerializer(m_ui, DockSettings.Default);

			m_serviceHost = new ClientViewHost(this);
			ViewPluginManager.Instance.SetHost(m_serviceHost);

			//Attach to language manager
			m_lcMgr = m_serviceHost.GetService(typeof(ILanguageManager)) as LCManager;
			m_lcMgr.LanguageChanged += OnLanguageChanged;

			m_userTreeState = new UserTreeState(this);
			Bitmap img = Localizer.GetBitmap("Toolbars24.bmp");
			bigImageList.Images.AddStrip(img);
			img = Localizer.GetBitmap("Toolbars16.bmp");
			smallImageList.Images.AddStrip(img);

			//Update visual style
			UpdateMenuAndToolbarVisibility();
			UpdateToolbarStates();

			//Disable all
			SetContentDockedState("");

			// This must run after m_client is created, because HdReader returns m_client.
			m_adapter = new HdDataRequestAdapter(this.HdReader);
		}

		#endregion

		#region Properties

		internal ClientRights Rights { get { return m_rights; } }
		internal ClientSession Session { get { return m_session; } }
		internal IHdReader HdReader { get { return m_client; } }
		internal LoadingForm LoadForm { set { m_loadForm = value; } }

		internal ClientConfiguration Configuration { get { return m_config; } }
		internal IPdaActiveXNativeCtrl NativeActiveX { get { return m_nativePdaActiveX; } }

		internal ClientDataAndPackets ClientPackets { get { return m_packets; } }
		internal ClientInstanceControlModel UserTreeModel { get { return m_model; } }

		/// <summary>
		/// Returns null when the server is not connected, when creating the provider throws, or
		/// when the provider does not implement IDiagnoseProvider3.
		/// </summary>
		internal IDiagnoseProvider3 DiagnoseProvider
		{
			get
			{
				if (ServerConnected)
				{
					//try getting the diagnose provider().
					try
					{
						return m_ioHolder.GetIoManager().CreateDiagnoseProvider() as IDiagnoseProvider3;
					}
					catch
					{
					}
				}
				return null;
			}
		}

		#endregion

		#region Private methods

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// A handle can be created again after loading has finished. The guard keeps
			// InitializeControl from running a second time.
			if (!HasLoadingControlFinishedLoading)
				InitializeControl();
		}

		/// <summary> Initialize the client </summary>
		private void InitializeControl()
		{
			LoadSettings();
			if (m_loadForm != null)
				m_loadForm.Text = Localizer.GetString("LoadingViews");
			ViewPluginManager.Instance.LoadPlugins();
			CreateViews();
			if (m_loadForm != null)
				m_loadForm.Text = Localizer.GetString("LoadingDock");
			LoadDocking();
			UpdateMenus();
			UpdateArchiveToolbar(null, null);
			UpdateLockedLayouts();

			bool triggerReconnect = false;
			if (!IsActiveX)
			{
				if (m_config.ServerInfo.Enabled)
				{
					string address = m_config.ServerInfo.Address;
					if (m_loadForm != null)
						m_loadForm.Text = Localizer.Format("Connecting", address);
					bool canceled = false;
					ConnectServer(false, m_loadForm?.Form, m_loadForm != null ? ConnectFeedback.LoadForm : ConnectFeedback.Dialog, ref canceled);
					// A cancel in the loading form stops the rest of the initialization.
					// m_initializing then stays true and the startup layout is not loaded.
					if (m_loadCanceled)
						return;
					if (m_loadForm != null)
						m_loadForm.Text = Localizer.GetString(m_ioHolder.Connected ? "ConnectionOk" : "ConnectionFailed");
				}
				if (m_config.HdServerInfo.Enabled)
				{
					if (m_loadForm != null)
						m_loadForm.Text = Localizer.Format("HdConnecting", m_config.HdServerInfo.Address);
					HdUserLoginInfo loginInfo = m_client.UserLoginInfo;
					ServerInfo hdServer = m_config.HdServerInfo;
					loginInfo.SavePassword = ClientConfiguration.SavePasswordHd;
					loginInfo.AllowSavePassword = !IsActiveX;
					loginInfo.UseCurrentWindowsUser = hdServer.UseCurrentWindowsUser;
					loginInfo.UserName = hdServer.UserName;
					loginInfo.Password = hdServer.Password;
					loginInfo.Parent = m_loadForm?.Form;
					if (loginInfo.Parent == null)
						loginInfo.Parent = this;
					// A login dialog appears only in stand-alone mode with a loading form. ActiveX
					// mode and the no-loading-form case never prompt.
					if (IsActiveX || m_loadForm == null)
						m_client.UserLoginOptions = HdUserLoginOptions.NoLoginDialog;
					else
						m_client.UserLoginOptions = HdUserLoginOptions.ShowLoginDialog;
					m_client.ShowConnectionError = false;
					m_client.ConnectEx(hdServer.Address, hdServer.PortNr);
					m_client.StartAutoReconnect();
					ClientConfiguration.SavePasswordHd = loginInfo.SavePassword;
					hdServer.UseCurrentWindowsUser = loginInfo.UseCurrentWindowsUser;
					hdServer.UserName = loginInfo.UserName;
					// The password is written back to the configuration only when saving is
					// allowed. Otherwise it is stored as an empty string.
					hdServer.Password = ClientConfiguration.SavePasswordHd ? loginInfo.Password : "";
					if (m_loadForm != null)
						m_loadForm.Text = Localizer.GetString(m_client.IsConnected() ? "ConnectionOk" : "ConnectionFailed");
				}
				UpdateConnectionState();
			}
			else if (UseActiveX)
			{
				if (m_config.ServerInfo.Enabled)
				{
					if (m_ioHolder.Connected)
					{
						// If the ActiveX server is already connected, the check runs off the UI
						// thread. ReconnectLockLayouts is then marshalled back with BeginInvoke.
						Task.Run(new Action(CheckServerConnectionForActiveX));
					}
					else
					{
						// If it is not connected, the actual reconnect is deferred until the end
						// of this method. It runs after the AutoReconnect setting and monitoring
						// have been updated.
						m_ioHolder.TryExtendedReconnect();
						triggerReconnect = true;
					}
				}
				if (m_config.HdServerInfo.Enabled)
				{
					HdUserLoginInfo loginInfo = m_client.UserLoginInfo;
					ServerInfo hdServer = m_config.HdServerInfo;
					loginInfo.SavePassword = ClientConfiguration.SavePasswordHd;
					loginInfo.AllowSavePassword = false;
					loginInfo.UseCurrentWindowsUser = hdServer.UseCurrentWindowsUser;
					loginInfo.UserName = hdServer.UserName;
					loginInfo.Password = hdServer.Password;
					loginInfo.Parent = this;
					m_client.UserLoginOptions = HdUserLoginOptions.NoLoginDialog;
					m_client.ShowConnectionError = false;
					// The HD connection for ActiveX is made on a worker thread so the host is not
					// blocked. No login dialog can be shown.
					Task.Run(() => ConnectHdServer(hdServer));
				}
			}

			if (!HasStartupLayout())
				ShowStartPage();
			else
				LoadStartupLayout(false);

			if (UseActiveX)
				m_model.LoadUserTree(m_config.ActiveXConfig.Guid);

			m_layoutTreeView.AllowDrop = true;
			// Cleared only after the layout and the user tree are loaded.
			m_initializing = false;
			ServerShareService.Instance.AutoReconnect = m_config.AutoReconnect;
			ServerShareService.Instance.UpdateMonitoring();
			// This runs last, so the reconnect uses the AutoReconnect value set just above.
			if (triggerReconnect)
				ServerShareService.Instance.ReconnectNow();
		}

		protected override void OnLoad(EventArgs e)
		{
			if (HasLoadingControlFinishedLoading)
				return;
			base.OnLoad(e);
			m_floatPanel.UpdateOwner();
			// This calls the non-public RecreateHandleCore of the combo box through reflection,
			// once after the base load (Mono's combo box has no such method).
			MethodInfo method = layoutsComboButton.ComboBox.GetType().GetMethod("RecreateHandleCore", BindingFlags.Instance | BindingFlags.NonPublic);
			method?.Invoke(layoutsComboButton.ComboBox, new object[0]);
			// Without a parent form there is no parent Load event. EndInit has to be called here,
			// because it would otherwise be called from OnParentLoad.
			if (m_parentForm == null)
				EndInit();
		}

		private void OnParentLoad(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(m_config.FormPlacement))
			{
				Screen scr = Screen.PrimaryScreen;
				// Monitor is 1-based and 0 means the primary screen. For example, Monitor 2
				// selects AllScreens[1]. A number beyond the screen count falls back to the
				// primary screen.
				if (m_config.Monitor > 0)
				{
					int mon = m_config.Monitor - 1;
					if (mon < Screen.AllScreens.Length) scr = Screen.AllScreens[mon];
				}
				m_parentForm.Location = scr.WorkingArea.Location;
				m_parentForm.WindowState = FormWindowState.Maximized;
			}
			else
			{
				FormStateSerializer.LoadSettingsFromString(m_parentForm, m_config.FormPlacement);
			}
			m_parentForm.Activate();
			// The loading form is closed only after the parent form has its placement and is
			// activated.
			m_loadForm?.CloseForm();
			m_loadForm = null;

			if (m_loadCanceled)
				return;

			if (!LoadLayoutFromCommandLine())
			{
				//try to start from command-line
				string[] args = Environment.GetCommandLineArgs();
				foreach (string arg in args)
				{
					string sarg = arg.ToUpper();
					if (sarg.StartsWith("/DISPLAYSTYLE:"))
					{
						// 14 is the length of "/DISPLAYSTYLE:". For example, "/displaystyle:3" is
						// upper-cased and gives 3, which maps to Classic.
						string num = sarg.Substring(14).Trim();
						if(int.TryParse(num, out var x))
						{
							switch (x)
							{
								case 0:
									m_config.DisplayMode = DisplayStyle.TDI;
									break;
								case 1:
									m_config.DisplayMode = DisplayStyle.VS2005;
									break;
								case 2:
									m_config.DisplayMode = DisplayStyle.VS2003;
									break;
								case 3:
									m_config.DisplayMode = DisplayStyle.Classic;
									break;
								case 4:
									m_config.DisplayMode = DisplayStyle.MDI;
									break;
								case 5:
									m_config.DisplayMode = DisplayStyle.ModifiedTDI;
									break;
							}
							// The first argument with a numeric value ends the search, even when
							// the number is outside 0..5. In that case the display mode is left
							// unchanged.
							break;
						}

					}
				}
				// Runs whenever no layout came from the command line, with or without a
				// display-style argument.
				UpdateDisplayStyle(false);
			}

			EndInit();
		}

		private void EndInit()
		{
			m_finishedLoading = true;
			m_treeView.FinishLoading();

			// Starts the inactivity measurement from the moment loading finished.
			m_lastAction = DateTime.Now;
			m_actionTimer.Enabled = true;
		}

		public bool ActiveXDesignMode
		{
			get { return IsActiveX && m_designMode; }
			set { m_designMode = value; }
		}

		internal bool UseActiveX { get { return IsActiveX && !m_designMode; } }

		public void CloseActiveX()
		{
			// m_loadingControlDone is set by InstanceControl_Closing in ActiveX mode, so closing
			// and disposing happen only once.
			if (m_loadingControlDone)
				return;

			qualeliaLogger.DebugFormat("Closing ActiveX instance {0}", m_id);

			InstanceControl_Closing(this, new CancelEventArgs());
			base.Dispose();
		}

		/// <summary>
		/// In ActiveX mode the host may destroy the handle without calling CloseActiveX. The same
		/// close and dispose then runs here, guarded by the same flag.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (IsActiveX)
			{
				if (!m_loadingControlDone)
				{
					qualeliaLogger.DebugFormat("Handle destroyed of ActiveX instance {0} called by {1}", m_id, Environment.StackTrace);
					InstanceControl_Closing(this, new CancelEventArgs());
					base.Dispose();
				}
			}
			base.OnHandleDestroyed(e);
		}

		private bool RequestSelectServer(ClientConfiguration config)
		{
			using (var form = new FormConnectToClientServer(config, GetDatabaseCloudModel(), false))
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					// The selection dialog is expected to write the chosen server into config
					// itself. Only the dialog result is returned here.
					return true;
				}
				return false;
			}
		}

		private bool RequestSelectHDServer(ClientConfiguration config)
		{
			using (var form = new HdFormServerPicker(config.HdServerInfo.Address, config.HdServerInfo.PortNr))
			{
				form.SetCheckedFeatures(ReaderFeature.PdaClient, new List<WriterFeature>());

				var mru = Profiler.ReadProfileString("Client", "HdServersMRUList", "");
				form.LoadMRUList(mru);

				if (form.ShowDialog(this) == DialogResult.OK)
				{
					// The MRU list is saved only on OK, so a cancelled dialog leaves the stored
					// list unchanged.
					mru = form.SaveMRUList();
					Profiler.WriteProfileString("Client", "HdServersMRUList", mru);

					config.HdServerInfo.Address = form.SelectedServer;
					config.HdServerInfo.PortNr = form.SelectedPort;

					return true;
				}
				return false;
			}
		}

		#endregion

		#region Public methods

		public bool ShowServerSelectionForm(ClientConfiguration config)
		{
			return RequestSelectServer(config);
		}

		public bool ShowHdServerSelectionForm(ClientConfiguration config)
		{
			return RequestSelectHDServer(config);
		}

		private void CheckServerConnectionForActiveX()
		{
			try
			{
				m_ioHolder.TryExtendedReconnect();
				if (m_ioHolder.Connected)
				{
					// This method runs on a worker thread. UI work has to go through BeginInvoke.
					BeginInvoke(new Action(ReconnectLockLayouts));
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("CheckServerConnectionForActiveX failed with error {0}", ex);
			}
		}

		public bool ClientErrorsAndWarningsCheckEnabled { get { return m_clientErrorsAndWarningsCheckEnabled; } }
		public bool MultipleLicensingCheckEnabled { get { return m_multipleLicensingCheckEnabled; } }
		public bool HasLoadingControlFinishedLoading { get { return m_finishedLoading; } }

		#endregion

		#region Eventhandlers

		internal void CloseParentForm()
		{
			m_parentForm?.Close();
		}

		internal void InstanceControl_Closing(object sender, CancelEventArgs e)
		{
			if (IsActiveX)
			{
				if (m_loadingControlDone)
					return;

				// First set a flag to indicate it should not be closed again
				m_loadingControlDone = true;
				qualeliaLogger.Log(Level.Debug, "Closing instance control " + m_id);
			}

			// A stand-alone user without the settings right must confirm with the admin account
			// before closing. Cancelling the dialog cancels the close. Closing for inactivity or
			// after a cancelled load skips this check.
			if (!IsActiveX && !m_rights.HasRight(PdaClientRightsFlag.PdaSettings) && !m_isClosingDueToInactivity
				&& !m_loadCanceled)
			{
				bool allowEdit = m_rights.ServerRights.HasRight(PdaClientRightsFlag.PdaSettings);
				using (var formAdmin = new FormUserNameAndPassword(this, cytaRioUser.Admin.UserName, allowEdit, true))
				{
					if (formAdmin.ShowDialog(this) != DialogResult.OK)
					{
						e.Cancel = true;
						return;
					}
				}
			}

			if (m_client != null && m_client.IsConnected())
			{
				// The save question is skipped when closing for inactivity, because no one is
				// there to answer it. No is the default button.
				if (m_rights.ServerRights.HasRight(global::qualelia.HD.Common.PdaClientUser.ClientFlags.SaveLayout) && !m_isClosingDueToInactivity)
				{
					string msg = Localizer.GetString("AskSaveLayoutOnHdServer");
					string caption = Localizer.Format("Disconnecting", m_client.ServerHost);
					var res = MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (res == DialogResult.Yes)
						SaveAndDownloadLayoutLocal(new List<string>() { m_rights.ServerRights.LayoutDirectory }, true);
				}
				m_client.Disconnect();
			}

			// Runs after the HD client is disconnected and before the configuration is written.
			ServerShareService.Instance.RemoveUnusedServers();

			// save placement of main form in configuration
			try
			{
				if (!m_loadCanceled && m_parentForm != null)
				{
					OptionLayouts.StopRunningHelpers();

					// An explicitly stored placement takes precedence over the current state of
					// the form.
					m_config.FormPlacement = m_formPlacement ?? FormStateSerializer.SaveSettingsToString(m_parentForm);

					if (ClientConfiguration.SavePasswordPda)
						m_config.ServerInfo.Password = m_ioHolder.Password;
					m_config.WriteCfg();
				}

				if (!m_loadCanceled)
				{
					// Stand-alone clients always save the tree state. ActiveX clients save it only
					// outside design mode and only with AutoSaveLayout enabled.
					if (!IsActiveX || (UseActiveX && m_config.ActiveXConfig.AutoSaveLayout))
					{
						SaveTreeAndExpandedCheckedState();

						if (!HasLayoutBeenSaved())
							SendCurrentLayoutLocal();
					}
				}

				// ActiveX instances detach from the server but leave it registered as shared. The
				// server is recorded under the Guid so the next instance with the same Guid can
				// reuse it in the constructor.
				if (UseActiveX)
				{
					DetachServer(m_ioHolder, m_session.LayoutModel);
					m_treeView.SerializeDockContents();

					m_config.SetUserTreeSetting(m_config.ActiveXConfig.Guid, m_userTreeState.Serialize());

					ServerShareService.Instance.SetPreviousServer(m_config.ActiveXConfig.Guid, m_config.ServerInfo.ToString());

					m_serviceHost.CloseAll();
				}
				else
				{
					// Stand-alone mode releases the server but keeps the references, since force
					// is false. The previous-server record is dropped so nothing is reused later.
					RemoveServer(false, false);
					ServerShareService.Instance.RemovePreviousServer(m_config.ActiveXConfig.Guid);
				}
			}
			catch (Exception ex)
			{
				// Any failure while saving is only logged. The disconnect above has already
				// happened, and the restart below still runs.
				qualeliaLogger.Log(Level.Exception,
					"Error closing instance control " + m_id + " :\r\n" + ex.ToString());
			}

			if (IsActiveX)
				ServerShareService.Instance.UpdateMonitoring();

			// Restart closed instance on inactivity
			if (m_isClosingDueToInactivity)
			{
				qualeliaLogger.DebugFormat("Client is being automatically closed because of a long period of inactivity");
				try
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(Application.ExecutablePath);

					StringBuilder args = new StringBuilder();
					args.Append("/inactivity");
					string[] currentArgs = Environment.GetCommandLineArgs();
					// Index 0 is the executable path and is skipped. Earlier /inactivity arguments
					// are dropped so the flag is not repeated. Arguments containing spaces are
					// quoted. For example, the arguments [exe, "/inactivity", "C:\My Layout.xml"]
					// become: /inactivity "C:\My Layout.xml".
					for (int i = 1; i < currentArgs.Length; ++i)
					{
						if (!(currentArgs[i].StartsWith("/inactivity")))
						{
							string arg = currentArgs[i];
							if (arg.Contains(" "))
								arg = "\"" + arg + "\"";
							args.Append(" " + arg);
						}
					}

					startInfo.Arguments = args.ToString();
					// A failed restart is ignored silently, and the current instance still closes.
					Process.Start(startInfo);
				}
				catch (Exception) { }
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disabling first keeps input from reaching child views while they are being torn
				// down.
				this.Enabled = false;
				m_treeView.Dispose();
				m_dockSerializer.Dispose();
				// Views may already have been disposed by their docking containers. Each one is
				// checked before it is disposed.
				if (!m_startPage.IsDisposed)
					m_startPage.Dispose();
				m_activeView?.Dispose();
				if (!m_userTreeView.IsDisposed)
					m_userTreeView.Dispose();
				if (!m_layoutTreeView.IsDisposed)
				{
					m_layoutTreeView.SelectionChanged -= OnLayoutTreeSelectionChanged;
					m_layoutTreeView.Dispose();
				}
				if (!m_floatPanel.IsDisposed)
					m_floatPanel.Dispose();
				if (!m_hdSignalTree.Control.IsDisposed)
					m_hdSignalTree.Control.Dispose();
				components?.Dispose();
				m_serviceHost.CloseAll();
				m_serviceHost.Detach();
				m_serviceHost = null;
				m_ioHolder = null;
				if (m_session != null)
				{
					// Handlers are removed before disposing, so no events reach this control
					// afterwards.
					m_session.ReplyHandler.OnRequest -= HandleHdClientRequest;
					m_session.Dispose();
					m_session = null;
				}
				if (m_client != null)
				{
					m_client.Notify -= OnHdNotification;
					m_client.SignalsUpdated -= OnSignalsUpdated;
					m_client.ConnectionChanged -= OnConnectionChanged;
					m_client.ChannelManager.ReferencesChanged -= ReferencesChanged;
					((IDisposable)m_client).Dispose();
					m_client = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Server instances

		//the server interfaces
		internal ServerInteractionFacade ServerInteractionFacade
		{
			get { return m_ioHolder; }
		}

		internal HdDataRequestAdapter DataRequestAdapter { get { return m_adapter; } }

		internal LayoutModel LayoutModel { get { return m_session.LayoutModel; } }
		internal LayoutModel ServerLayoutModel { get { return m_session.LayoutModel; } }

		internal ClientViewHost ServiceHost { get { return m_serviceHost; } }
		internal LCManager LanguageManager { get { return m_lcMgr; } }

		internal bool ServerConnected
		{
			get { return m_ioHolder != null && m_ioHolder.Connected; }
		}

		#endregion

		#region Custom interface node cloning methods

		protected void CreateServer(ServerInfo networkAddress, bool reconnect,
			bool useCurrentServerIfIdentical, bool allowShareAsActiveX)
		{
			// The reconnect value is passed as forceRemove, and force is true. The old server is
			// always fully released before a new one is requested.
			RemoveServer(reconnect, true);
			m_ioHolder = ServerShareService.Instance.ConnectToServer(networkAddress, useCurrentServerIfIdentical,
				out var layoutModel, m_rights);
			// The layout model comes from the shared server connection and is replaced together
			// with it.
			m_session.LayoutModel = layoutModel;

			AttachServer(m_ioHolder, layoutModel, allowShareAsActiveX);
		}

		protected void RemoveServer(bool forceRemove, bool force)
		{
			if (m_ioHolder == null) return;
			// Clients of a shared server are closed only in ActiveX mode outside design mode, and
			// only when removal is not forced.
			bool shouldCloseClients = !forceRemove && UseActiveX;
			ServerShareService.Instance.ReleaseServer(m_ioHolder, shouldCloseClients);
			DetachServer(m_ioHolder, m_session.LayoutModel);
			// With force false, the server is released and detached but the fields still point to
			// it. ServerConnected then still reflects that server.
			if (!force) return;
			m_ioHolder = null;
			m_session.LayoutModel = null;
		}

		#endregion
	}
}
