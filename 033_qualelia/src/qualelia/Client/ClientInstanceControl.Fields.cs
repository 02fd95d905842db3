using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.View;
using qualelia.User.Forms;

namespace qualelia.Client
{
	// State of ClientInstanceControl that its pieces use but none declares.
	public partial class ClientInstanceControl
	{
		#region Connections and configuration

		/// <summary>The connection to the acquisition server (client/server callbacks, layouts, rights).</summary>
		internal ibaau ibaa;
		/// <summary>The acquisition server the archiver/trigger commands go to (null while not connected).</summary>
		private ibaau hj { get { return ibaa; } }
		/// <summary>The client configuration the obfuscated pieces read and write.</summary>
		private ClientConfiguration gs { get { return m_config; } }
		/// <summary>The user context: server user and HD client user with their rights.</summary>
		private ibagg gy = new ibagg();
		/// <summary>The HD server reader.</summary>
		private IHdReader ha { get { return m_client; } }
		/// <summary>Services the views ask this client for.</summary>
		private ClientViewHost hk { get { return m_serviceHost; } }

		/// <summary>The server connection of the readable pieces (the same as ibaa).</summary>
		internal PdaClient ClientInstance { get { return ibaa; } }
		internal ClientConfiguration clientConfiguration { get { return m_config; } }
		private ClientConfiguration m_activeX_ { get { return m_config; } }
		private bool isConnected_ { get { return ibaa != null && ibaa.Connected; } }
		private bool PdaConnected { get { return isConnected_; } }
		private IHdReader m_HdClient { get { return m_client; } }
		private IHdReader hdControl { get { return m_client; } }
		internal IHdReader HdControl { get { return m_client; } }
		/// <summary>The host the client form hands to the control (remote commands of the host).</summary>
		internal ClientHost Host { get; set; }
		internal ClientViewHost m_Services { get { return m_serviceHost; } }
		internal ClientViewHost Services { get { return m_serviceHost; } }

		// The helpers of the client (user management, channel trees, providers) reach the server connection under these names.
		internal ibaau m_con { get { return ibaa; } }
		internal ibaau m_ipcClient { get { return ibaa ?? m_ioHolder?.Connection as ibaau; } }
		internal ibaau PdafileClientControl { get { return ibaa; } }
		internal ibaau Client { get { return ibaa; } }
		/// <summary>The client's data manager: references of the views, time synchronization of the PDA and HD data.</summary>
		private readonly cytaRio.qualeliaTS m_dataManager = new cytaRio.qualeliaTS();
		internal cytaRio.qualeliaTS DriverInterface { get { return m_dataManager; } }
		/// <summary>The server connection the about, support file and update dialogs read from.</summary>
		private ibaau offlineClientProvider { get { return ibaa; } }
		internal IPdaSignalWriter _pdaWriter { get { return ibaa; } }
		/// <summary>The I/O configuration of the connected server (null while not connected).</summary>
		internal qualelia.IoConfiguration.CIoConfig _config { get { return ibaa?.ClientCallBack?.IoConfiguration; } }

		#endregion

		#region Layout, docking and display style

		/// <summary>The view container that holds the layout's views.</summary>
		private RecorderContainer m_viewContainer;
		private RecorderContainer ht { get { return m_viewContainer ?? (m_viewContainer = new RecorderContainer(this)); } }
		/// <summary>The docking manager of the side panels.</summary>
		private global::ibadh hu;
		/// <summary>Docked contents: signal tree, event log, archiver status, watch window, digital meters, HD signal tree.</summary>
		private Content hv, hw, hx, hy, hz, ia;
		private global::ibams ib;
		private global::ibabw ic;
		private global::ibac ie;
		/// <summary>The watch window view.</summary>
		private IView ig;
		/// <summary>The digital meters panel.</summary>
		private FloatPanel ih { get { return m_floatPanel; } set { m_floatPanel = value; } }
		private HdSignalTree ii { get { return m_hdSignalTree; } set { m_hdSignalTree = value; } }
		/// <summary>Channels dragged from a tree (empty when nothing is dragged).</summary>
		private string[] ij;
		private ibaaz m_layouts;
		/// <summary>The layouts of the client (created with the control's first use of them).</summary>
		private ibaaz ik { get { return m_layouts ?? (m_layouts = new ibaaz(this)); } }
		/// <summary>Images of the docked contents.</summary>
		private ImageList ke;
		/// <summary>Docking configuration saved before a switch of the display style.</summary>
		private byte[] iu;
		/// <summary>The form the client is shown in (the parent form or the full screen form).</summary>
		private Form gq { get { return m_parentForm; } }
		/// <summary>Helper that hides the control box in the full screen styles.</summary>
		private BorderlessControlBox gr;
		/// <summary>The current display style.</summary>
		private ibaas iq;
		/// <summary>Placement and size of the form before a display style changed them.</summary>
		private string im;
		private object ip;
		private Size io;
		/// <summary>Tab mode and tab border saved while the tabs are hidden.</summary>
		private DisplayTabModes ir;
		private bool it;
		/// <summary>Names of the layouts shown before, for "previous layout".</summary>
		private Stack<string> jo = new Stack<string>();
		private bool jp;
		private bool gp, hg, hh, hs, kb, a_;
		private int jv, jw;

		#endregion

		#region Menus and toolbars of the obfuscated pieces

		// Items that the designer's menus and toolbars have no place for are made unplaced, so that the pieces that set them run.

		/// <summary>The layouts combo of the layouts toolbar.</summary>
		private ToolStripComboBox le { get { return layoutsComboButton; } }
		/// <summary>The manual trigger levels of the archiver and its start/stop buttons (the designer's data store combo and trigger buttons).</summary>
		private ToolStripComboBox li { get { return dataStoresComboButton; } }
		private ToolStripButton lj { get { return startTriggerButton; } }
		private ToolStripButton lm { get { return stopTriggerButton; } }
		// The menu bar and the toolbars that the full screen styles hide: the designer's.
		private ToolStrip mo { get { return menuBar; } }
		private ToolStrip km { get { return configurationBar; } }
		private ToolStrip lo { get { return layoutsBar; } }
		private ToolStrip go { get { return dataStoreBar; } }
		// The toolbars and their entries in the toolbars menu.
		private ToolStrip lp { get { return configurationBar; } }
		private ToolStrip lf { get { return layoutsBar; } }
		private ToolStrip ll { get { return dataStoreBar; } }
		private ToolStripMenuItem ku { get { return configToolbarMenu; } }
		private ToolStripMenuItem kv { get { return layoutToolbarMenu; } }
		private ToolStripMenuItem kw { get { return datastoreToolbarMenu; } }
		// The display style entries (normal, full screen, full client, full client on top, all screens, fixed size).
		private ToolStripMenuItem lb { get { return menuDSNormal; } }
		private ToolStripMenuItem la { get { return menuDSFullScreen; } }
		private ToolStripMenuItem ks { get { return menuDSFullClient; } }
		private ToolStripMenuItem kx { get { return menuDSFullClientTop; } }
		private ToolStripMenuItem om { get { return menuDSFullScreenAll; } }
		private ToolStripMenuItem ou { get { return menuFixedSize; } }
		// The entries of the docked windows and the tabs in the view menu.
		private ToolStripMenuItem nf { get { return signalTreeMenu; } }
		private ToolStripMenuItem nm { get { return signalTreeMenu; } }
		private ToolStripMenuItem kz { get { return digitalMetersMenu; } }
		private ToolStripMenuItem nn { get { return digitalMetersMenu; } }
		private ToolStripMenuItem ny { get { return hdSignalTreeMenu; } }
		private ToolStripMenuItem oc { get { return hdSignalTreeMenu; } }
		private ToolStripMenuItem lw { get { return eventlogMenu; } }
		private ToolStripMenuItem ng { get { return archiverStatusMenu; } }
		private ToolStripMenuItem lu { get { return watchWindowMenu; } }
		private ToolStripMenuItem nd { get { return hideTabBorderMenu; } }
		private ToolStripMenuItem no { get { return hideTabsMenu; } }
		private ToolStripMenuItem nc = new ToolStripMenuItem(), mi = new ToolStripMenuItem(), op = new ToolStripMenuItem(), mw = new ToolStripMenuItem(), mz = new ToolStripMenuItem();

		#endregion

		#region Readable pieces: user, status bar, menus

		/// <summary>Keeps backups of the layout files the client and its views save.</summary>
		internal readonly LayoutFileBackupSaving LayoutBackupSaving = new LayoutFileBackupSaving();

		private ibagg userInfo { get { return gy; } }
		private ibagg userRights { get { return gy; } }
		private HelpProvider m_helpProvider;
		/// <summary>Checks the licences of languages (null: every installed language is allowed).</summary>
		private ILicenseChecker licenseChecker;
		private ClientConfiguration connectionSettings { get { return m_config; } }
		private bool m_bOpen2003OrHigher;
		private ShortcutManager m_shortcutManager;
		/// <summary>The client's keyboard shortcuts; setting it makes this control the manager's owner (ClientShortcuts).</summary>
		private ShortcutManager shortcutManager
		{
			get { return m_shortcutManager; }
			set { m_shortcutManager = value; ClientShortcuts.SetOwner(value, this); }
		}
		private Timer autoActionTimer;
		private int autoCloseSeconds, pdaDisconnectSeconds, hdDisconnectSeconds;
		private bool autoClosePending, pdaDisconnectPending, hdDisconnectPending;
		/// <summary>The idle timer closed the client: the closing code reads it as m_isClosingDueToInactivity.</summary>
		private bool closedByAutoAction { get { return m_isClosingDueToInactivity; } set { m_isClosingDueToInactivity = value; } }
		private bool connectDialog_open_, processingActiveXKeys, switchingToPreviousLayout;
		private bool m_bSkipSaveLayoutQuestion, m_bKeepLayout, m_bForceUpgradeError, m_bViewChange;
		private bool m_bAllowOpenLayout = true, m_bAllowSaveLayout = true;
		private string m_sLoadedFromServer, m_strServer, m_layoutXml;
		private int layoutSource_;
		private Stack<Guid> layoutHistory = new Stack<Guid>();
		private DateTime lastUpdateSpeedTime;
		private long lastTotalSpeed, lastTotalUp;
		private double throughputUpAvg, throughputDownAvg;
		private Dictionary<ToolStripItem, string> translatableMenus = new Dictionary<ToolStripItem, string>();
		private Dictionary<ToolStripItem, string> ToolbarTooltips = new Dictionary<ToolStripItem, string>();
		private List<ToolStripMenuItem> combinedWindows = new List<ToolStripMenuItem>();
		private List<ToolStripMenuItem> combinedWindowsMenus = new List<ToolStripMenuItem>();
		private List<ToolStripMenuItem> lstVAitems, lstActiveXitems, lstLayoutItems;
		private List<ToolStripButton> lstVAbuttons;
		// the add-view entries and buttons that CreateViewItems makes, under the names the rights and language code use
		private List<ToolStripMenuItem> m_AddViewMenuItems { get { return lstVAitems; } }
		private List<ToolStripMenuItem> addViewMenuItems { get { return lstVAitems; } }
		private List<ToolStripButton> addViewToolbarItems { get { return lstVAbuttons; } }
		private UserImageList m_UserIcons = new UserImageList(), m_imageList;
		private ImageList m_ImageViewer { get { return smallImageList; } }
		private Timer m_consoleInfoTimer;
		private IPdaActiveXNativeCtrl activeXControl { get { return m_nativePdaActiveX; } }
		private IPdaActiveXNativeCtrl m_Document { get { return m_nativePdaActiveX; } }
		private Form m_MainForm { get { return m_parentForm; } }

		private Image m_imgDisconnected, m_imgRecording, m_imgAcquiring, m_imgConnected, m_imgHdConnected;
		private Image m_imageConnecting, m_imageLocked, m_imageLockedGreen, m_imageUnLocked, m_imageNotConnected;

		// The status bar labels under the names the readable pieces use: the designer's status bar.
		private ToolStripStatusLabel lblPdaServer { get { return statusPdaServer; } }
		private ToolStripStatusLabel lblPdaUser { get { return statusPdaUser; } }
		private ToolStripStatusLabel lblHdServer { get { return statusHdServer; } }
		private ToolStripStatusLabel lblHdUser { get { return statusHdUser; } }
		private ToolStripStatusLabel lblPdaCaption { get { return statusPda; } }
		private ToolStripStatusLabel lblHdCaption { get { return statusHd; } }
		// The traffic labels: the counted download and upload in the designer's PDA labels, the HD reader's throughput in its HD label.
		private ToolStripStatusLabel m_consoleHdDown { get { return statusPdaDownload; } }
		private ToolStripStatusLabel m_consoleHdUp { get { return statusPdaUpload; } }
		private ToolStripStatusLabel m_statusThroughput { get { return statusHdDownload; } }
		private ToolStripSeparator sepPdaUser = new ToolStripSeparator(), sepPdaServer = new ToolStripSeparator(), sepHdUser = new ToolStripSeparator();
		private StatusStrip statusStrip { get { return statusBar; } }
		private ContextMenuStrip windowsContextMenu = new ContextMenuStrip();
		private ToolStripDropDown windowLayoutDropDown = new ToolStripDropDown();
		private ToolStrip mainToolStrip = new ToolStrip(), hdToolStrip = new ToolStrip(), viewToolStrip = new ToolStrip(), layoutToolStrip = new ToolStrip(), tsExpressions = new ToolStrip();
		/// <summary>Entries of the ActiveX toolbars in the tools menu.</summary>
		private ToolStripMenuItem toolBarMain = new ToolStripMenuItem(), toolBarLayout = new ToolStripMenuItem();
		private ToolStrip m_toolStripTools = new ToolStrip();
		private ToolStripComboBox m_cmbDisplayCombo = new ToolStripComboBox();
		private ToolStripItem windowsMenuButton = new ToolStripButton();
		private ToolStripMenuItem windowLayoutMenuItem = new ToolStripMenuItem(), windowsMenuItem = new ToolStripMenuItem();
		// start and stop of the acquisition and the server's data storage settings: the designer's entries and buttons
		private ToolStripItem acqStart { get { return startServerButton; } }
		private ToolStripItem acqStop { get { return stopServerButton; } }
		private ToolStripMenuItem miStart { get { return startServerMenu; } }
		private ToolStripMenuItem miStop { get { return stopServerMenu; } }
		private ToolStripMenuItem miServerSettings { get { return archiverMenu; } }
		private ToolStripMenuItem miDiagnostics = new ToolStripMenuItem();
		private ToolStripButton tbDiagnostics = new ToolStripButton();
		private ToolStripMenuItem miIoManager { get { return ioManagerMenu; } }
		private ToolStripButton tbIoManager { get { return ioManagerButton; } }
		private ToolStripMenuItem miNewLayout = new ToolStripMenuItem(), miAddTrendView = new ToolStripMenuItem(), miAddDigitalView = new ToolStripMenuItem(), miAddTextView = new ToolStripMenuItem(), miAddTableView = new ToolStripMenuItem(), miAddGaugeView = new ToolStripMenuItem(), miAddBarView = new ToolStripMenuItem(), miSaveLayoutAs = new ToolStripMenuItem(), miExportLayout = new ToolStripMenuItem(), miRecentLayouts = new ToolStripMenuItem(), miCloseView = new ToolStripMenuItem(), miCloseAllViews = new ToolStripMenuItem(), miViewProperties = new ToolStripMenuItem(), miVirtualSignals = new ToolStripMenuItem(), miExpressionEditor = new ToolStripMenuItem(), miTileHorizontal = new ToolStripMenuItem(), miTileVertical = new ToolStripMenuItem(), miCascade = new ToolStripMenuItem(), miArrangeIcons = new ToolStripMenuItem(), miMaximizeAll = new ToolStripMenuItem(), miDockAll = new ToolStripMenuItem(), miRenameView = new ToolStripMenuItem(), miCopyExpression = new ToolStripMenuItem(), miShowExpressions = new ToolStripMenuItem();
		private ToolStripButton tbNewLayout = new ToolStripButton(), tbAddView = new ToolStripButton(), tbCloseView = new ToolStripButton(), tbCloseAllViews = new ToolStripButton(), tbViewProperties = new ToolStripButton(), tbVirtualSignals = new ToolStripButton();
		// More entries of the readable pieces under the names they use: the designer's.
		private ToolStripComboBox cmbLayouts { get { return layoutsComboButton; } }
		private ToolStripMenuItem m_menuNewProject { get { return newMenu; } }
		private ToolStripMenuItem m_menuOpenProject { get { return openMenu; } }
		private ToolStripMenuItem m_menuSaveProject { get { return saveMenu; } }
		private ToolStripMenuItem miEditLayout { get { return manageLayoutMenu; } }
		private ToolStripMenuItem miAddView { get { return addViewMenu; } }
		private ToolStripMenuItem miOpenLayout { get { return openLayoutMenu; } }
		private ToolStripMenuItem miSaveLayout { get { return saveLayoutMenu; } }
		private ToolStripMenuItem miImportLayout { get { return importLayoutMenu; } }
		private ToolStripMenuItem miSaveLayoutOnServer { get { return saveLayoutOnServerMenu; } }
		private ToolStripMenuItem miLayoutCenter { get { return loadLayoutFromServerMenu; } }
		private ToolStripButton tbOpenLayout { get { return axOpenLayoutButton; } }
		private ToolStripButton tbSaveLayout { get { return axSaveLayoutButton; } }
		private ToolStripItem layoutListItem { get { return layoutsComboButton; } }
		private ToolStripItem dataStoreListItem { get { return dataStoresComboButton; } }
		private MenuStrip mainMenuStrip { get { return menuBar; } }
		private ToolStripMenuItem languageMenuItem { get { return languageMenu; } }
		private ToolStripMenuItem toolbarsMenuItem { get { return toolbarsMenu; } }
		private ToolStripMenuItem addViewMenuItem { get { return addViewMenu; } }
		private ToolStripMenuItem fullScreenMenuItem { get { return menuDSFullScreen; } }
		private ToolStripContentPanel contentPanel { get { return toolStripContainer1.ContentPanel; } }
		private ToolStripMenuItem menuLayoutMenuItem { get { return layoutMenu; } }
		private ToolStripMenuItem tools { get { return configureMenu; } }
		// The toolbars, toolbar menus and menus of the readable pieces under the names they use: the designer's.
		private ToolStrip m_toolStripStandard { get { return configurationBar; } }
		private ToolStrip m_toolStripActiveX { get { return activeXBar; } }
		private ToolStrip m_toolStripLayouts { get { return layoutsBar; } }
		private ToolStrip m_capturingView { get { return layoutsBar; } }
		private ToolStrip m_toolStripDisplay { get { return dataStoreBar; } }
		private ToolStripContainer toolStripContainer { get { return toolStripContainer1; } }
		private ToolStripContainer m_vActiveManager { get { return toolStripContainer1; } }
		private ToolStripMenuItem m_MenuAddView { get { return addViewMenu; } }
		private ToolStripMenuItem m_menuShowLayoutToolbar { get { return layoutToolbarMenu; } }
		private ToolStripMenuItem m_menuShowStandardToolbar { get { return configToolbarMenu; } }
		private ToolStripMenuItem m_menuShowDisplayToolbar { get { return datastoreToolbarMenu; } }
		private ToolStripMenuItem m_menuToolbars { get { return toolbarsMenu; } }
		private ToolStripMenuItem m_menuSupportFile { get { return supportFilesMenu; } }
		private ToolStripMenuItem m_menuUpdateClient { get { return updateClientMenu; } }
		private ToolStripMenuItem m_menuHelpContents { get { return helpMainMenu; } }
		private ToolStripMenuItem m_menuSecurity { get { return serverAccessMenu; } }
		private ToolStripMenuItem m_menuMemoryMonitor = new ToolStripMenuItem(), m_menuWindow = new ToolStripMenuItem(), m_menuItemMain = new ToolStripMenuItem(), m_menuItem0 = new ToolStripMenuItem(), m_menuItem12 = new ToolStripMenuItem(), m_menuItem13 = new ToolStripMenuItem(), m_menuItem15 = new ToolStripMenuItem(), m_menuItem16 = new ToolStripMenuItem(), m_menuItem19 = new ToolStripMenuItem(), m_menuItem23 = new ToolStripMenuItem(), m_menuItem24 = new ToolStripMenuItem(), m_menuItem25 = new ToolStripMenuItem(), m_menuItem26 = new ToolStripMenuItem(), m_menuItem27 = new ToolStripMenuItem(), m_viewConnClient = new ToolStripMenuItem(), m_viewConnServer = new ToolStripMenuItem(), m_viewHdClient = new ToolStripMenuItem(), m_viewPageTabs = new ToolStripMenuItem();
		private ToolStripButton m_toolItemMain = new ToolStripButton(), m_toolItem25 = new ToolStripButton(), m_toolItem28 = new ToolStripButton(), m_toolItem29 = new ToolStripButton(), m_btnDisplayTraffic = new ToolStripButton(), m_btnDisplayThroughput = new ToolStripButton(), m_btnDisplayPoints = new ToolStripButton(), m_btnDisplayModules = new ToolStripButton(), m_btnDisplayContinuous = new ToolStripButton(), m_btnDisplaySettings = new ToolStripButton();

		#endregion
	}
}
