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
		private ClientConfiguration gs;
		/// <summary>The user context: server user and HD client user with their rights.</summary>
		private ibagg gy = new ibagg();
		/// <summary>The HD server reader.</summary>
		private IHdReader ha;
		/// <summary>Services the views ask this client for.</summary>
		private ClientViewHost hk;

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
		internal ibaau m_ipcClient { get { return ibaa; } }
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
		private FloatPanel ih;
		private HdSignalTree ii;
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
		private Form gq;
		/// <summary>Helper that hides the control box in the full screen styles.</summary>
		private ibadi gr;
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

		/// <summary>The layouts combo of the layouts toolbar.</summary>
		private ToolStripComboBox le { get { return layoutsComboButton; } }
		/// <summary>The manual trigger levels of the archiver and its start/stop buttons (the designer's data store combo and trigger buttons).</summary>
		private ToolStripComboBox li { get { return dataStoresComboButton; } }
		private ToolStripButton lj { get { return startTriggerButton; } }
		private ToolStripButton lm { get { return stopTriggerButton; } }
		private ToolStrip go, km, lo, mo, lf, lp, ll;
		private ToolStripMenuItem la, lb, ks, kx, om, ou, nc, nd, no, nf, kz, ny, ku, kv, kw, nm, nn, lw, ng, lu, oc, mi, op, mw, mz;

		#endregion

		#region Readable pieces: user, status bar, menus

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
		private bool autoClosePending, pdaDisconnectPending, hdDisconnectPending, closedByAutoAction;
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
		private List<ToolStripMenuItem> lstVAitems, lstActiveXitems, lstLayoutItems, m_AddViewMenuItems, addViewMenuItems;
		private List<ToolStripButton> lstVAbuttons, addViewToolbarItems;
		private UserImageList m_UserIcons = new UserImageList(), m_imageList;
		private ImageList m_ImageViewer;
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
		private ToolStripStatusLabel m_consoleHdUp, m_consoleHdDown, m_statusThroughput;
		private ToolStripSeparator sepPdaUser = new ToolStripSeparator(), sepPdaServer = new ToolStripSeparator(), sepHdUser = new ToolStripSeparator();
		private StatusStrip statusStrip { get { return statusBar; } }
		private MenuStrip mainMenuStrip;
		private ToolStripContainer toolStripContainer, m_vActiveManager;
		private ToolStripContentPanel contentPanel;
		private ContextMenuStrip windowsContextMenu;
		private ToolStripDropDown windowLayoutDropDown;
		private ToolStrip mainToolStrip, hdToolStrip, viewToolStrip, layoutToolStrip, tsExpressions;
		/// <summary>Entries of the ActiveX toolbars in the tools menu.</summary>
		private ToolStripMenuItem toolBarMain, toolBarLayout;
		private ToolStrip m_toolStripStandard, m_toolStripActiveX, m_toolStripDisplay, m_toolStripLayouts, m_toolStripTools, m_capturingView;
		private ToolStripComboBox m_cmbDisplayCombo, cmbLayouts;
		private ToolStripItem layoutListItem, dataStoreListItem, windowsMenuButton;
		private ToolStripMenuItem languageMenuItem, toolbarsMenuItem, windowLayoutMenuItem, windowsMenuItem, addViewMenuItem;
		private ToolStripMenuItem menuLayoutMenuItem, fullScreenMenuItem, tools;
		private ToolStripMenuItem acqStart, acqStop, miStart, miStop, miDiagnostics, miServerSettings;
		private ToolStripButton tbDiagnostics;
		private ToolStripMenuItem miIoManager { get { return ioManagerMenu; } }
		private ToolStripButton tbIoManager { get { return ioManagerButton; } }
		private ToolStripMenuItem miNewLayout, miEditLayout, miAddView, miAddTrendView, miAddDigitalView, miAddTextView,
			miAddTableView, miAddGaugeView, miAddBarView, miOpenLayout, miSaveLayout, miSaveLayoutAs, miImportLayout,
			miExportLayout, miRecentLayouts, miCloseView, miCloseAllViews, miViewProperties, miVirtualSignals,
			miExpressionEditor, miSaveLayoutOnServer, miLayoutCenter, miTileHorizontal, miTileVertical, miCascade,
			miArrangeIcons, miMaximizeAll, miDockAll, miRenameView, miCopyExpression, miShowExpressions;
		private ToolStripButton tbNewLayout, tbAddView, tbOpenLayout, tbSaveLayout, tbCloseView, tbCloseAllViews,
			tbViewProperties, tbVirtualSignals;
		private ToolStripMenuItem m_menuUpdateClient, m_menuSupportFile, m_menuNewProject, m_menuOpenProject, m_menuSaveProject,
			m_menuSecurity, m_menuMemoryMonitor, m_menuHelpContents, m_menuWindow, m_menuToolbars, m_MenuAddView,
			m_menuShowLayoutToolbar, m_menuShowDisplayToolbar, m_menuShowStandardToolbar,
			m_menuItemMain, m_menuItem0, m_menuItem12, m_menuItem13, m_menuItem15, m_menuItem16, m_menuItem19,
			m_menuItem23, m_menuItem24, m_menuItem25, m_menuItem26, m_menuItem27,
			m_viewConnClient, m_viewConnServer, m_viewHdClient, m_viewPageTabs;
		private ToolStripButton m_toolItemMain, m_toolItem25, m_toolItem28, m_toolItem29,
			m_btnDisplayTraffic, m_btnDisplayThroughput, m_btnDisplayPoints, m_btnDisplayModules,
			m_btnDisplayContinuous, m_btnDisplaySettings;

		#endregion
	}
}
