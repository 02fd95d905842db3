/*
 * Edits the server's data-store configuration in a Windows Forms dialog that shows it as a tree.
 * The first four root nodes are fixed sections and each later root node is one data-store level.
 * Selecting a node asks its tag item for an editor panel, which is docked into the right-hand
 * container. The constructor fetches the configuration and IO configuration from the server,
 * derives license counts, decides whether the dialog is read-only and opens an editing session;
 * OnDialogLoad then builds the tree. Toolbar, context-menu, keyboard and drag-and-drop actions
 * change the in-memory configuration and rebuild or refresh the affected nodes. OK and Apply push
 * the configuration through an apply dialog, and closing checks for unapplied changes while two
 * timers deliver diagnose messages and refresh the license bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;

using qualelia;
using qualelia.Certificates;
using qualelia.HD.Client;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.Server.Archiver;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Server;
using qualelia.Utility;
using qualelia.View.Utility.TaskDialog;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Dlg des Archivers bzw. des Datenspeichers
/// </summary>
internal partial class ibagn : Form, IArchiverDiagnoseEventHandler
{
	/// <summary>
	/// statische Instanz dieser Klasse
	/// </summary>
	public static ibagn Instance = null;

	private Crownwood.DotNetMagic.Controls.TreeControl tree;
	private System.Windows.Forms.Splitter splitter1;
	private System.Windows.Forms.Panel mainContainer;
	private TitleLabel lblTitle;
	private System.Windows.Forms.OpenFileDialog openFileDialog;
	private System.Windows.Forms.SaveFileDialog saveFileDialog;
	private System.Windows.Forms.ImageList toolbarImageList;
	private System.Windows.Forms.ContextMenuStrip contextMenu;
	private System.Windows.Forms.ToolStripMenuItem menuAddDataStore;
	private System.Windows.Forms.ToolStripMenuItem menuRemove;
	private System.Windows.Forms.ToolStripMenuItem menuCopy;
	private System.Windows.Forms.ToolStripMenuItem menuAddProductFile;
	private System.Windows.Forms.Panel pnlBottom;
	private System.Windows.Forms.Splitter splitter2;
	private System.Windows.Forms.Panel pnlContainer;
	private System.Windows.Forms.Button btOK;
	private System.Windows.Forms.Button btCancel;
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Verbindung zum Server
	/// </summary>
	public ibaau Server = null;
	/// <summary>
	/// Archiver Konfiguration 
	/// </summary>
	private ArchiverConfiguration config;
	private System.Windows.Forms.ImageList treeImageList;
	/// <summary>
	/// IO-Konfiguration des Servers
	/// </summary>
	private CIoConfig ioConfig;
	/// <summary>
	/// Name der geöffneten Datei
	/// </summary>
	private string fileName = "";
	/// <summary>
	/// HashTable
	/// </summary>
	internal System.Collections.Hashtable PanelCache = new System.Collections.Hashtable();
	private System.Windows.Forms.ImageList dragImageList;
	private System.Windows.Forms.ToolStrip toolBar;
	private System.Windows.Forms.Timer diagnoseTimer;
	private System.Windows.Forms.Button btApply;
	private System.Windows.Forms.Label lblLicenses;
	private System.Windows.Forms.Timer licenseTimer;
	private System.Windows.Forms.ToolTip toolTip;

	/// <summary>
	/// Replaced on every tree selection: OnTreeAfterSelect cancels and disposes the previous source
	/// before creating a new one, and Dispose cancels the current one, so work tied to an earlier
	/// selection sees its token cancelled.
	/// </summary>
	public CancellationTokenSource ElementSelectCancellation = null;

	/// <summary>
	/// HD reader created and authenticated in the constructor; it is handed to the HD level and HD
	/// event tree items and disposed in Dispose.
	/// </summary>
	private IHdReader hdReader = null;
	private qualelia.Client.ClientInstanceControl clientInstance;
	private ibagg rightsProvider;
	/// <summary>
	/// Set when the configuration cannot be fetched, or when the user cancels after the server
	/// refused to start an editing session; LoadFailed reports it.
	/// </summary>
	private bool configLoadFailed;
	/// <summary>
	/// Count of the fixed root nodes BuildTree adds before the level nodes (four). RefreshTree uses
	/// it as the tree index of the first level node.
	/// </summary>
	private int fixedNodeCount;
	/// <summary>
	/// Root node of the most recently deselected node, set in OnTreeAfterDeselect; used to move the
	/// selection back when adding a data store is cancelled.
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node lastRootNode;
	/// <summary>
	/// Kept so ShowPerformanceNode can make the node visible after the tree was built; BuildTree
	/// replaces it on every rebuild.
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node performanceNode;
	private bool cancelNextClose;
	/// <summary>
	/// Set once closing has been decided (confirmed, discarded or applied), so OnDialogClosing does
	/// not ask again through ConfirmClose.
	/// </summary>
	private bool closeConfirmed;
	/// <summary>
	/// Passed to the delete confirmation box and cleared after the first call, so only the first
	/// delete in this dialog instance gets that flag set.
	/// </summary>
	private bool firstDeleteConfirmation = true;
	public bool ContextHelpEnabled;
	protected System.Windows.Forms.HelpProvider helpProvider;
	/// <summary>
	/// Set just before the add dialogs for measuring locations open; OnTreeNodeDrag then ignores
	/// exactly one drag start and clears the flag.
	/// </summary>
	private bool suppressNextDrag;
	private System.Windows.Forms.ToolStripButton tbNew;
	private System.Windows.Forms.ToolStripButton tbLoad;
	private System.Windows.Forms.ToolStripButton tbLoadSimulation;
	private System.Windows.Forms.ToolStripButton tbSave;
	private System.Windows.Forms.ToolStripButton tbMoveUp;
	private System.Windows.Forms.ToolStripButton tbMoveDown;
	/// <summary>
	/// True after a file was loaded for simulation; it disables OK and Apply, marks the title and
	/// makes every store type count as licensed.
	/// </summary>
	private bool simulationMode;
	/// <summary>
	/// True when the user lacks the write right, the configuration is version-incompatible, or the
	/// server refused the editing session.
	/// </summary>
	private bool isReadOnly;
	/// <summary>
	/// Simulation stays possible in read-only mode when the user holds the archiver simulation
	/// right.
	/// </summary>
	private readonly bool canSimulate;
	/// <summary>
	/// Latest diagnose message with its code and arguments; written by OnNewArchiverDiagnoseInfo
	/// and read by the diagnose timer, both under diagLock.
	/// </summary>
	private string diagMessage;
	private int diagCode;
	private object[] diagArgs;
	/// <summary>
	/// True while a stored diagnose message has not yet been delivered; a newer message overwrites
	/// an undelivered one, so only the latest survives.
	/// </summary>
	private bool diagPending;
	private object diagLock = new object();
	/// <summary>
	/// Created by CreateLicenseBar in place of the lblLicenses placeholder; UpdateLicenseBar shows
	/// used versus available counts for the selected category.
	/// </summary>
	private iomz licenseBar;
	/// <summary>
	/// Category of the selected root level; changing it through the LicenseCategory property
	/// redraws the license bar.
	/// </summary>
	private ibago licenseCategory;
	/// <summary>
	/// License counts derived in the constructor from the server's license options; all stay zero
	/// when the server returns no license info.
	/// </summary>
	private int dataStoreLicenses;
	private int logicStoreLicenses;
	private int qdrLicenses;
	private int kafkaLicenses;
	private int mindSphereLicenses;
	private int mqttLicenses;
	private int sqlServerLicenses;
	private int mySqlLicenses;
	private int postgreSqlLicenses;
	private int mariaDbLicenses;
	private int oracleLicenses;

	/// <summary>
	/// Konfiguration
	/// </summary>
	internal ICertifiable Certifiable
	{
		// Returns the configuration object currently being edited, which New, Load, simulation
		// loading and the apply dialog may replace.
		get
		{
			return config;
		}
	}

	/// <summary>
	/// Order matters: the configuration must be loaded before version, rights and read-only state
	/// are evaluated, and the license counts must exist before CreateLicenseBar sizes the bar from
	/// them.
	/// </summary>
	public ibagn(ibaau server, qualelia.Client.ClientInstanceControl clientInstance)
	{
		InitializeComponent();
		// InitializeComponent does not create the components container, yet OnDialogLoad creates
		// the context menu with it as owner, so one is created here.
		if (components == null)
			components = new Container();

		// Static reference to the open dialog; Dispose clears it again.
		Instance = this;

		Server = server;
		this.clientInstance = clientInstance;
		try
		{
			// LoadConfigFromServer returns null when the archiver lacks the compressed-XML
			// interface or returns no data; that null is turned into an exception so it takes the
			// same error path as a failed fetch.
			config = LoadConfigFromServer();
			if (config == null)
				throw new System.NullReferenceException("Data storage configuration is null");
			ioConfig = server.IoManager.IoConfiguration;
		}
		catch (Exception ex)
		{
			// On failure the error is logged and shown together with the server version,
			// LoadFailed becomes true and the constructor returns early, so licenses, toolbar, HD
			// reader and rights provider are not set up.
			qualeliaLogger.DebugFormat("Exception retrieving data storage configuration from server: {0}", ex);
			string serverVersion = "";
			// The version lookup has its own try so that a second failure does not replace the
			// message about the original error; an empty version is shown instead.
			try
			{
				serverVersion = server.GetVersionInfo()?.MainVersion ?? "";
			}
			catch (Exception)
			{
				serverVersion = "";
			}

			MessageBox.Show(clientInstance, ibalm.ibaa("ErrorConfigPossiblyIncompatible", ex.Message, serverVersion), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			configLoadFailed = true;
			return;
		}

		// version check
		string version = server.GetVersionInfo()?.MainVersion ?? "";
		// An incompatible configuration is only warned about here; it later makes the dialog
		// read-only and disables OK and Apply.
		if (!config.IsVersionCompatible)
		{
			MessageBox.Show(clientInstance, ibalm.ibaa("ErrorConfigIncompatible", version), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		// The server's main version string goes into the title label's ioma member.
		lblTitle.ioma = version;

		// Without license info every count below stays zero, so only HD store types pass
		// IsStoreTypeLicensed outside simulation.
		LicenseInfo licenseInfo = server.GetLicenseInfo();
		if (licenseInfo != null)
		{
			// Without a dongle the data-store count is fixed at 2 instead of being read from the
			// options table.
			dataStoreLicenses = licenseInfo.DongleFound ? licenseInfo.Options[146] : 2;
			// The logic-store option acts as a switch: any non-zero value gives 255, zero gives
			// none.
			logicStoreLicenses = licenseInfo.Options[71] == 0 ? 0 : 255;
			qdrLicenses = licenseInfo.Options[147];
			// These options hold an exponent rather than a count: a value n above zero gives 2 to
			// the power n licenses, so 3 yields 8 and 0 yields 0.
			kafkaLicenses = licenseInfo.Options[153] > 0 ? (int)Math.Pow(2, licenseInfo.Options[153]) : 0;
			mindSphereLicenses = licenseInfo.Options[154] > 0 ? (int)Math.Pow(2, licenseInfo.Options[154]) : 0;
			mqttLicenses = licenseInfo.Options[155] > 0 ? (int)Math.Pow(2, licenseInfo.Options[155]) : 0;
			sqlServerLicenses = licenseInfo.Options[152] > 0 ? (int)Math.Pow(2, licenseInfo.Options[152]) : 0;
			mySqlLicenses = licenseInfo.Options[156] > 0 ? (int)Math.Pow(2, licenseInfo.Options[156]) : 0;
			postgreSqlLicenses = licenseInfo.Options[158] > 0 ? (int)Math.Pow(2, licenseInfo.Options[158]) : 0;
			mariaDbLicenses = licenseInfo.Options[159] > 0 ? (int)Math.Pow(2, licenseInfo.Options[159]) : 0;
			oracleLicenses = licenseInfo.Options[157] > 0 ? (int)Math.Pow(2, licenseInfo.Options[157]) : 0;
		}

		// Must run after the license counts are set, since the bar's maximum is taken from the
		// data-store and logic-store counts.
		CreateLicenseBar(lblLicenses);

		// Going through the property also refreshes the window title.
		FileName = "";
		Bitmap icon = ibalm.bej("IoConfiguratorToolbar.png");
		// The toolbar bitmap is cut into images here; CreateToolbar indexes images 1, 2, 3 and 15
		// from this list, so it must come first.
		toolbarImageList.Images.AddStrip(icon);
		//toolbar
		CreateToolbar();

		// hd data reader (for getting information from hd store info service)
		hdReader = HdClient.CreateReader(HdUserType.PdaClient);
		// Two-step authentication: the result of the first call is passed through
		// HdReaderAuthenticator.GetInfo and fed back into a second Authenticate call.
		object auth = hdReader.Authenticate(null);
		auth = HdReaderAuthenticator.GetInfo(auth);
		// if we are not a valid hd reader, we will get a rights exception
		auth = hdReader.Authenticate(auth);
		// The reader works silently: no connection error display and no login prompt.
		hdReader.ShowConnectionError = false;
		hdReader.UserLoginOptions = HdUserLoginOptions.SkipLogin;

		rightsProvider = server.PropertyStore;

		// rights
		var writeRights = rightsProvider.ibaa.HasRight(PdaServerRightsFlag.SetNewDataStoreConfig);
		// Read-only when the user may not set a new data-store configuration or the configuration
		// is version-incompatible.
		isReadOnly = !writeRights || !config.IsVersionCompatible;
		//buttons
		btOK.Enabled = !isReadOnly;
		btApply.Enabled = !isReadOnly;
		tbNew.Enabled = !isReadOnly;
		tbLoad.Enabled = !isReadOnly;

		// The read-only warning is shown only when rights are the cause; incompatibility already
		// produced its own warning above.
		if (isReadOnly && config.IsVersionCompatible)
		{
			MessageBox.Show(clientInstance, ibalm.ibaa("ArchConfigReadonlyWarning"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		canSimulate = !isReadOnly || rightsProvider.ibaa.HasRight(PdaServerRightsFlag.ArchiverSimulation);

		if (!isReadOnly)
		{
			string message = "";
			bool started = false;
			try
			{
				// The server must agree to an editing session; an exception is handled like a
				// refusal, with its message shown to the user.
				started = ((IArchiverCompressedXml)server.Archiver).StartEditing(out message);
			}
			catch (Exception ex)
			{
				message = ex.Message;
				started = false;
			}

			if (!started)
			{
				// Cancel marks the load as failed as well as read-only; OK keeps the dialog open
				// read-only with OK and Apply disabled.
				if (MessageBox.Show(clientInstance, ibalm.ibaa("ErrorStartEditingArchiverConfig", message), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
				{
					isReadOnly = true;
					configLoadFailed = true;
				}
				else
				{
					isReadOnly = true;
					btOK.Enabled = false;
					btApply.Enabled = false;
				}
			}
		}

		// Title and OK buttons depend on the read-only and compatibility state decided above, so
		// they are updated last.
		UpdateTitle();

		UpdateOkButtons();
		ibahk.bdo();
	}

	/// <summary>
	/// Releases what the form does not dispose on its own: the selection token, cached panels, help
	/// provider, file dialogs, HD reader and context menu.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The license timer is stopped first so no tick touches controls while they are
			// disposed.
			licenseTimer.Enabled = false;

			ElementSelectCancellation?.Cancel();
			ElementSelectCancellation?.Dispose();
			ElementSelectCancellation = null;

			components?.Dispose();

			// Cached panels are disposed explicitly because ShowPanel removes a replaced panel
			// from pnlContainer, leaving it outside the form's control tree.
			foreach (System.Windows.Forms.Control control in PanelCache.Values)
			{
				control.Dispose();
			}
			PanelCache.Clear();

			helpProvider?.Dispose();
			helpProvider = null;

			openFileDialog.Dispose();

			// The FileOk handler is removed before the save dialog is disposed.
			saveFileDialog.FileOk -= this.OnSaveFileOk;
			saveFileDialog.Dispose();

			if (hdReader != null)
			{
				((IDisposable)hdReader).Dispose();
				hdReader = null;
			}

			contextMenu?.Dispose();
		}

		base.Dispose(disposing);

		// Runs for both disposal paths, after base.Dispose, so the static Instance no longer
		// points at this form.
		clientInstance = null;
		Instance = null;
	}

	/// <summary>
	/// Creates and lays out the controls, applies localized resources and wires tree, button,
	/// dialog and timer events. The save dialog has OverwritePrompt off because OnSaveFileOk asks
	/// its own question with a zip-specific text. The license timer ticks every 200 ms; the
	/// diagnose timer keeps its default interval and is started only in OnDialogLoad. The context
	/// menu, its items and the toolbar buttons are not created here.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibagn));
		this.toolbarImageList = new System.Windows.Forms.ImageList();
		this.treeImageList = new System.Windows.Forms.ImageList();
		this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.splitter1 = new System.Windows.Forms.Splitter();
		this.mainContainer = new System.Windows.Forms.Panel();
		this.pnlContainer = new System.Windows.Forms.Panel();
		this.splitter2 = new System.Windows.Forms.Splitter();
		this.pnlBottom = new System.Windows.Forms.Panel();
		this.lblLicenses = new System.Windows.Forms.Label();
		this.btApply = new System.Windows.Forms.Button();
		this.btCancel = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.lblTitle = new TitleLabel();
		this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
		this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
		this.dragImageList = new System.Windows.Forms.ImageList();
		this.toolBar = new System.Windows.Forms.ToolStrip();
		this.diagnoseTimer = new System.Windows.Forms.Timer();
		this.licenseTimer = new System.Windows.Forms.Timer();
		this.toolTip = new System.Windows.Forms.ToolTip();

		this.mainContainer.SuspendLayout();
		this.pnlBottom.SuspendLayout();
		this.SuspendLayout();
		// 
		// toolbarImageList
		// 
		this.toolbarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;

		resources.ApplyResources(this.toolbarImageList, "toolbarImageList");
		this.toolbarImageList.TransparentColor = System.Drawing.Color.Magenta;
		// 
		// treeImageList
		// 
		this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
		resources.ApplyResources(this.treeImageList, "treeImageList");
		this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// tree
		// 
		this.tree.AllowDrop = true;
		this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
		resources.ApplyResources(this.tree, "tree");
		this.tree.FocusNode = null;
		this.tree.HideLineNodes = null;
		this.tree.HotBackColor = System.Drawing.Color.Empty;
		this.tree.HotForeColor = System.Drawing.Color.Empty;
		this.tree.HotTrack = false;
		this.tree.ImageIndex = 0;
		this.tree.ImageList = this.treeImageList;
		this.tree.LabelEdit = false;
		this.tree.Name = "tree";
		this.tree.SelectedImageIndex = 0;
		this.tree.SelectedNode = null;
		this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Control;
		this.tree.SelectOnGotFocus = true;
		this.tree.NodeDrag += new Crownwood.DotNetMagic.Controls.StartDragEventHandler(this.OnTreeNodeDrag);
		this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
		this.tree.AfterDeselect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterDeselect);
		this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTreeDragDrop);
		this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnTreeDragOver);
		this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTreeKeyDown);
		this.tree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseUp);

		// 
		// splitter1
		// 
		resources.ApplyResources(this.splitter1, "splitter1");
		this.splitter1.Name = "splitter1";
		this.splitter1.TabStop = false;
		// 
		// mainContainer
		// 
		this.mainContainer.Controls.Add(this.pnlContainer);
		this.mainContainer.Controls.Add(this.splitter2);
		this.mainContainer.Controls.Add(this.pnlBottom);
		this.mainContainer.Controls.Add(this.lblTitle);
		resources.ApplyResources(this.mainContainer, "mainContainer");
		this.mainContainer.Name = "mainContainer";
		// 
		// pnlContainer
		// 
		this.pnlContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.pnlContainer, "pnlContainer");
		this.pnlContainer.Name = "pnlContainer";
		// 
		// splitter2
		// 
		resources.ApplyResources(this.splitter2, "splitter2");
		this.splitter2.Name = "splitter2";
		this.splitter2.TabStop = false;
		// 
		// pnlBottom
		// 
		this.pnlBottom.Controls.Add(this.lblLicenses);
		this.pnlBottom.Controls.Add(this.btApply);
		this.pnlBottom.Controls.Add(this.btCancel);
		this.pnlBottom.Controls.Add(this.btOK);
		resources.ApplyResources(this.pnlBottom, "pnlBottom");
		this.pnlBottom.Name = "pnlBottom";
		// 
		// lbLicenses
		// 
		resources.ApplyResources(this.lblLicenses, "lbLicenses");
		this.lblLicenses.Name = "lbLicenses";
		// 
		// btApply
		// 
		resources.ApplyResources(this.btApply, "btApply");
		this.btApply.Name = "btApply";
		this.btApply.Click += new System.EventHandler(this.OnApplyClick);
		// 
		// btCancel
		// 
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.OnCancelClick);
		// 
		// btOK
		// 
		resources.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.Click += new System.EventHandler(this.OnOkClick);
		// 
		// lblTitle
		// 
		this.lblTitle.ioma = System.Windows.Forms.Border3DStyle.Adjust;
		resources.ApplyResources(this.lblTitle, "lblTitle");

		this.lblTitle.ForeColor = System.Drawing.Color.White;
		this.lblTitle.ioma = System.Drawing.Color.RoyalBlue;
		this.lblTitle.iomb = System.Drawing.Color.LightCyan;
		this.lblTitle.ioma = iomx.ioma;
		this.lblTitle.Name = "lblTitle";
		this.lblTitle.ioma = "";
		// 
		// openFileDialog1
		// 
		this.openFileDialog.DefaultExt = "ds";
		resources.ApplyResources(this.openFileDialog, "openFileDialog1");
		// 
		// saveFileDialog1
		// 
		this.saveFileDialog.DefaultExt = "ds";
		resources.ApplyResources(this.saveFileDialog, "saveFileDialog1");
		this.saveFileDialog.OverwritePrompt = false;

		this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OnSaveFileOk);
		// 
		// dragImageList
		// 
		this.dragImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
		resources.ApplyResources(this.dragImageList, "dragImageList");
		this.dragImageList.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// toolBar
		// 
		resources.ApplyResources(this.toolBar, "toolBar");
		this.toolBar.Name = "toolBar";
		// 
		// diagnoseTimer
		// 
		this.diagnoseTimer.Tick += new System.EventHandler(this.OnDiagnoseTimerTick);
		// 
		// licenseTimer
		// 
		this.licenseTimer.Interval = 200;
		this.licenseTimer.Tick += new System.EventHandler(this.OnLicenseTimerTick);
		// 
		// ArchiverDlg
		// 
		this.AcceptButton = this.btOK;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btCancel;
		this.Controls.Add(this.mainContainer);
		this.Controls.Add(this.splitter1);
		this.Controls.Add(this.tree);
		this.Controls.Add(this.toolBar);

		this.MinimizeBox = false;
		this.Name = "ArchiverDlg";
		this.ShowInTaskbar = false;
		this.Closing += new CancelEventHandler(this.OnDialogClosing);
		this.Load += new System.EventHandler(this.OnDialogLoad);

		this.mainContainer.ResumeLayout(false);
		this.pnlBottom.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	public qualelia.Client.ClientInstanceControl ClientInstance
	{
		get
		{
			return clientInstance;
		}
	}

	/// <summary>
	/// Reads the archiver configuration from the server in compressed form and uncompresses it;
	/// used by the constructor and by IsConfigurationModified.
	/// </summary>
	private ArchiverConfiguration LoadConfigFromServer()
	{
		CompressedXml compressed = ((Server.Archiver as IArchiverCompressedXml)?.GetArchiverConfigXmlCompressed());
		if (compressed != null)
			return ArchiverConfiguration.Uncompress(compressed);

		return null;
	}

	/// <summary>
	/// initialize everything
	/// </summary>
	private void OnDialogLoad(object sender, EventArgs e)
	{
		// Holding Shift while the dialog opens skips restoring window size, tree width, selected
		// node and node expansion states.
		string selectedNode = null;
		string[] nodeStates = null;
		//load the saved window size
		if ((ModifierKeys & Keys.Shift) != Keys.Shift)
		{
			FormStateSerializer.LoadSettings(this, "Archiver");
			tree.Width = Profiler.ReadProfileInt("Archiver", "TreeWidth", tree.Width);

			selectedNode = Profiler.ReadProfileString("Archiver", "SelectedNode", null);
			nodeStates = Profiler.ReadProfileMultiString("Archiver", "NodeStates");
		}

		//initialize resource managed graphics
		Image treeImages = Resources.ArchiverConfigTreeImage;
		// Tree images are added here rather than in InitializeComponent; the menu items below take
		// their icons from this list, so this must come first.
		this.treeImageList.Images.AddStrip(treeImages);

		// The context menu is owned by components and is disposed with it; OnTreeMouseUp refills
		// its items on every right click.
		this.contextMenu = new ContextMenuStrip(components);
		this.menuAddDataStore = new ToolStripMenuItem(ibalm.ibaa("archAddRecLevel"), this.treeImageList.Images[ibai.ibar], new System.EventHandler(this.OnAddDataStoreClick));
		this.menuRemove = new ToolStripMenuItem(ibalm.ibaa("archRemove"), this.treeImageList.Images[ibai.ibas], new System.EventHandler(this.OnRemoveClick));
		this.menuCopy = new ToolStripMenuItem(ibalm.ibaa("archCopyRecLevel"), Resources.copy, new System.EventHandler(this.OnCopyClick));
		this.menuAddProductFile = new ToolStripMenuItem(ibalm.ibaa("ClickToAddProductFile"), this.treeImageList.Images[ibai.ibaar], new System.EventHandler(this.OnAddProductFileClick));

		// The dialog registers itself as diagnose handler; the timer that hands diagnose info to
		// the UI is started only when a provider exists.
		var diag = CreateDiagnoseProvider();
		if (diag != null)
		{
			diag.Advise(this);
			//timer for forwarding the diagnose information
			diagnoseTimer.Start();
		}

		//publish the archiverconfig to all elements of the archiver gui stuff
		SimulationMode = false;
		// BuildTree selects a default node; SelectPath then restores the saved selection when that
		// path still exists, and expansion states are applied last so the rebuilt tree keeps them.
		PublishConfiguration();

		SelectPath(selectedNode);

		if (nodeStates != null)
			iomi.ioma(tree, nodeStates);
	}

	/// <summary>
	/// bool which indicates whether the archiverconfig is available or not
	/// </summary>
	public bool IsConfigAvailable
	{
		get
		{
			// Both the data-store configuration and the server's IO configuration must be present.
			return config != null && ioConfig != null;
		}
	}

	/// <summary>
	/// length unit which is configured in archiverconfiguration (m or y)
	/// </summary>
	public string UnitOfLength
	{
		get
		{
			// Without a configuration the unit falls back to "m".
			if (config != null)
				return config.UnitOfLength;
			else
				return "m";
		}
	}

	/// <summary>
	/// public GUI element for the archiver which contains lots of pictures
	/// </summary>
	public ImageList TreeImages
	{
		get
		{
			return this.treeImageList;
		}
	}

	/// <summary>
	/// public GUI list element for the archiver which contains lots of pictures
	/// </summary>
	public ImageList ToolbarImages
	{
		get
		{
			return this.toolbarImageList;
		}
	}

	/// <summary>
	/// publish the archiverconfiguration son all archiver gui elements
	/// </summary>
	private void PublishConfiguration()
	{
		// Order: the tree is rebuilt first, then the profile list is pushed into cached profile
		// panels, then OK and Apply are re-evaluated.
		BuildTree();

		UpdateProfiles();

		UpdateOkButtons();
	}

	/// <summary>
	/// method which checks if the archiverconfig which is shown in the archiver gui is the same as that one which is applied on the pda server
	/// </summary>
	private bool IsConfigurationModified()
	{
		// Fetches the server's configuration again and compares it with the edited one using
		// IsSame. When disconnected the answer is false, so neither Apply nor closing will prompt
		// about changes.
		if (Server.Connected)
		{
			ArchiverConfiguration tempconfig = LoadConfigFromServer();
			return !config.IsSame(tempconfig);
		}
		else
			return false;
	}

	/// <summary>
	/// Writes the edited configuration and the server's current one as uncompressed XML into a temp
	/// folder under the client path; every error is swallowed. ConfirmClose calls it when Cancel is
	/// chosen with Shift held.
	/// </summary>
	private void SaveDebugConfigs()
	{
		try
		{
			string dir = ClientPath.GetAbsolutePath("temp");
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			var oldconfig = config.Compress();
			var reconfig = ((CompressedXml)(Server.Archiver as IArchiverCompressedXml)?.GetArchiverConfigXmlCompressed());
			SaveUncompressed(oldconfig, Path.Combine(dir, "modified_config.ds"));
			SaveUncompressed(reconfig, Path.Combine(dir, "original_config.ds"));
		}
		catch { }
	}

	/// <summary>
	/// Errors while uncompressing or writing are swallowed, so a failing file does not stop the
	/// other one.
	/// </summary>
	private void SaveUncompressed(CompressedXml compressed, string path)
	{
		try
		{
			var doc = ArchiverConfiguration.UncompressToXmlDocument(compressed);
			doc.Save(path);
		}
		catch { }
	}

	protected string FileName
	{
		get { return fileName; }
		set
		{
			// Setting the file name always refreshes the window title.
			fileName = value; UpdateTitle();
		}
	}

	protected void UpdateTitle()
	{
		// With a file name the title resource is formatted with it, prefixed by "SIMULATION: " in
		// simulation mode; without one the last six characters of the resource are removed. An
		// incompatibility note takes precedence over the read-only note.
		string title = ibalm.ibaa("TitleDataStorage");
		if (fileName != "")
			Text = string.Format(title, SimulationMode ? "SIMULATION: " + fileName : fileName);
		else
			//strip placeholder
			Text = title.Remove(title.Length - 6, 6);
		if (config != null && !config.IsVersionCompatible)
			Text = Text + " (" + ibalm.ibaa("VersionIncompatibleTitle") + ")";
		else if (isReadOnly)
			Text = Text + " " + ibalm.ibaa("ReadOnly");
	}

	public ibagg RightsProvider
	{
		get
		{
			return rightsProvider;
		}
	}

	public bool LoadFailed
	{
		get
		{
			return configLoadFailed;
		}
	}

	/// <summary>
	/// Returns the index of the first measuring location that is not a pre-welder, or -1 when there
	/// is no QDR level or every entry is a pre-welder; for [PW, PW, A, O] it returns 2.
	/// </summary>
	private int FirstNonPreWelderIndex()
	{
		if (config.QdrLevel == null)
			return -1;

		List<MLConfiguration> liMLs = config.QdrLevel.MLs;
		for (int i = 0; i < liMLs.Count; i++)
		{
			if (!(liMLs[i] is MLPreWelderConfiguration))
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Keeps the QDR list in its layout: leading pre-welders ordered by descending offset, then
	/// each run of offset locations after a base location ordered by ascending offset. For [PW 1,
	/// PW 3, A, O 5, O 2, B, O 1] the result is [PW 3, PW 1, A, O 2, O 5, B, O 1].
	/// </summary>
	private void SortMeasuringLocations()
	{
		if (config.QdrLevel == null)
			return;

		//sort the measuring locations
		List<MLConfiguration> liMLs = config.QdrLevel.MLs;

		if (liMLs.Count == 0)
			return;

		int i = 0;
		int i2 = 0;
		List<MLPreWelderConfiguration> mlPreWelderConfigurations = new List<MLPreWelderConfiguration>();
		// Advances i past the leading pre-welders; afterwards i is their count.
		for (; liMLs[i] is MLPreWelderConfiguration; i++)
			;
		//sort the pre welder measuring locations by their offsets (reversed)
		if (i - i2 > 0)
			liMLs.Sort(i2, i - i2, new PreWelderComparer());

		OffsetComparer offsetComparer = new OffsetComparer();
		// i2 marks the start of the current run of offset locations.
		i2 = i;
		// Offsets extend the run; a base location closes it, the closed run [i2, i) is sorted, and
		// the next run starts after that base location.
		while (i < liMLs.Count)
		{
			if (liMLs[i] is MLOffsetConfiguration)
				i++;
			else
			{
				if (i2 != i)
					liMLs.Sort(i2, i - i2, offsetComparer);
				i++;
				i2 = i;
			}
		}
		// Sorts the final run of offsets that reaches the end of the list.
		if (i2 != liMLs.Count)
			liMLs.Sort(i2, i - i2, offsetComparer);
	}

	/// <summary>
	/// Pre-welders, offsets and null can always be removed, and the only location never. Otherwise
	/// only the first base location is restricted: it may be removed only when no pre-welders
	/// precede it and no offsets follow it. For any later base location b2 is already true, so the
	/// answer is true. Example: in [A, O1, B] removing A is refused, in [A, B] it is allowed.
	/// </summary>
	internal bool CanRemoveMeasuringLocation(MLConfiguration ml)
	{
		if (ml == null)
			return true;

		if (ml is MLPreWelderConfiguration)
			return true;

		if (ml is MLOffsetConfiguration)
			return true;

		if (config.QdrLevel.MLs.Count == 1)
			return false;

		MLConfiguration mLConfiguration = null;
		int i = 0;
		int i2 = 0;
		bool b = false;
		bool b2 = false;

		// Scans the QDR list counting pre-welders (i) and offsets that follow the target (i2); b
		// marks that the target was found, b2 that another non-pre-welder entry was seen.
		foreach (MLConfiguration current in config.QdrLevel.MLs)
		{
			if (current is MLPreWelderConfiguration)
			{
				i++;
				continue;
			}

			if (b && current is MLOffsetConfiguration)
			{
				i2++;
				continue;
			}

			if (mLConfiguration == null)
			{
				mLConfiguration = current;
				b = (current == ml);
				b2 = !b;
				continue;
			}

			if (b)
				break;

			if (current == ml)
				b = true;
			else
				b2 = true;
		}

		// A location not found in the list is reported as removable.
		if (!b)
			return true;

		if (mLConfiguration == ml)
			return (i == 0 && i2 == 0);

		return (b2 || i2 == 0);
	}

	/// <summary>
	/// Updates existing nodes in place instead of rebuilding. It relies on the order BuildTree
	/// created: fixed nodes, optional QDR node, standard, HD, DB, Kafka, MindSphere and MQTT
	/// levels, so it is only meaningful when no level was added or removed since the last
	/// BuildTree.
	/// </summary>
	public void RefreshTree()
	{
		int num = fixedNodeCount;
		Crownwood.DotNetMagic.Controls.NodeCollection nodes = this.tree.Nodes;
		if (config.QdrLevel != null)
		{
			// The QDR node sits at index fixedNodeCount; num ends one past it so standard levels
			// follow.
			num++;
			QdrLevelConfiguration qdrLevel = config.QdrLevel;
			Crownwood.DotNetMagic.Controls.Node treeNode = this.tree.Nodes[num - 1];
			this.UpdateLevelNode(treeNode, qdrLevel);
			MLConfiguration ml = null;
			// The selected QDR measuring location is remembered so that refilling the location
			// nodes can select it again.
			if (this.tree.SelectedNode != null && this.tree.SelectedNode.Tag is ibaki)
			{
				ml = ((ibaki)this.tree.SelectedNode.Tag).Data.ibac as MLConfiguration;
			}
			// The first child of the QDR node is the measuring-locations node created in
			// BuildTree.
			this.FillQdrMeasuringLocations(treeNode.Nodes[0], ml);
		}

		for (int i = 0; i < config.Levels.Length; i++)
		{
			ArchiverLevelConfiguration level = config.Levels[i];
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			this.UpdateLevelNode(node, level);
		}

		foreach (HDArchiverLevelConfiguration hdl in config.HDLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			this.UpdateLevelNode(node, hdl);
			if (hdl.StoreType == DataStoreType.HdLength)
			{
				HDMeasuringLocation hdml = null;
				if (tree.SelectedNode != null)
				{
					if (tree.SelectedNode.Tag is ibakn)
					{
						ibakn selectedMl = tree.SelectedNode.Tag as ibakn;
						if (selectedMl != null)
							hdml = selectedMl.Data.ibag as HDMeasuringLocation;
					}
				}
				// For HD length levels the first child is the measuring-locations node; its nodes
				// are refilled and the selected HD location reselected.
				this.FillHdMeasuringLocations(node.Nodes[0], hdl as HDLengthArchiverLevelConfiguration, hdml);
			}
		}
		foreach (DBLevelConfiguration dl in config.DBLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			this.UpdateLevelNode(node, dl);
		}

		foreach (KafkaLevelConfiguration kl in config.KafkaLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			this.UpdateLevelNode(node, kl);
			if (kl is KafkaTimeLevelConfiguration)
			{
				KafkaTimeLevelConfiguration topics = kl as KafkaTimeLevelConfiguration;
				Crownwood.DotNetMagic.Controls.Node topicsNode = null;
				// The topics node is found by its tag type rather than by position.
				foreach (Crownwood.DotNetMagic.Controls.Node n in node.Nodes)
				{
					if (n.Tag is ibakx)
					{
						topicsNode = n;
						break;
					}
				}

				if (topicsNode != null)
				{
					//remember which topic was selected
					KafkaTimeTopicConfiguration selectedTopic = null;
					// FillKafkaTopics clears and recreates all topic nodes, which drops the
					// selection, so the selected topic is remembered and reselected by reference
					// afterwards.
					ibaky node2 = this.tree.SelectedNode?.Tag as ibaky;
					if (node2 != null)
					{
						selectedTopic = node2?.Data?.ibak;
					}

					//update topics
					FillKafkaTopics(topicsNode, topics);

					//restore selected topic
					if (selectedTopic != null)
					{
						foreach (Crownwood.DotNetMagic.Controls.Node n in topicsNode.Nodes)
						{
							ibaky tabnode = n.Tag as ibaky;
							if (tabnode != null)
							{
								if (tabnode?.Data?.ibak == selectedTopic)
								{
									tree.SelectedNode = n;
									break;
								}
							}

						}
					}

					//expand topics bar
					if (tree.SelectedNode == topicsNode)
						topicsNode.Expand();
				}
			}
		}

		foreach (MindSphereLevelConfiguration msl in config.MindSphereLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			UpdateLevelNode(node, msl);
		}

		foreach (MqttLevelConfiguration mql in config.MqttLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node = nodes[num++];
			this.UpdateLevelNode(node, mql);
			if (mql is MqttLevelConfiguration)
			{
				MqttLevelConfiguration topics = mql as MqttLevelConfiguration;

				Crownwood.DotNetMagic.Controls.Node topicsNode = null;
				foreach (Crownwood.DotNetMagic.Controls.Node n in node.Nodes)
				{
					if (n.Tag is ibald)
					{
						topicsNode = n;
						break;
					}
				}

				if (topicsNode != null)
				{
					//remember which topic was selected
					MqttTopicConfiguration selectedTopic = null;
					// Same remember-and-restore of the selected topic as for Kafka, because
					// FillMqttTopics also recreates the topic nodes.
					ibale node2 = this.tree.SelectedNode?.Tag as ibale;
					if (node2 != null)
					{
						selectedTopic = node2?.Data?.ibam;
					}

					//update topics
					FillMqttTopics(topicsNode, topics);

					//restore selected topic
					if (selectedTopic != null)
					{
						foreach (Crownwood.DotNetMagic.Controls.Node n in topicsNode.Nodes)
						{
							ibale tabnode = n.Tag as ibale;
							if (tabnode != null)
							{
								if (tabnode?.Data?.ibam == selectedTopic)
								{
									tree.SelectedNode = n;
									break;
								}
							}

						}
					}

					//expand topics bar
					if (tree.SelectedNode == topicsNode)
						topicsNode.Expand();
				}
			}
		}

		// The title label shows a root node's text alone, and "parent - node" for a child.
		if (this.tree.SelectedNode?.Parent == null)
		{
			this.lblTitle.Text = this.tree.SelectedNode?.Text;
		}
		else
		{
			this.lblTitle.Text = this.tree.SelectedNode.Parent.Text + " - " + this.tree.SelectedNode.Text;
		}

		this.UpdateTitleStyle(tree.SelectedNode);
	}

	/// <summary>
	/// Priority of overlays: incompatible first, then locked, then inactive, otherwise the normal
	/// overlay.
	/// </summary>
	private int GetOverlayImage(IArchiverLevelConfiguration level)
	{
		if (!level.IsVersionCompatible)
			return ibai.ibae;

		if (level.Locked)
			return ibai.ibad;

		if (!level.Active)
			return ibai.ibac;

		return ibai.ibaa;
	}

	private int GetLevelImage(IArchiverLevelConfiguration level)
	{
		return GetStoreTypeImage(level.StoreType);
	}

	internal static int GetStoreTypeImage(DataStoreType storeType)
	{
		// Unknown store types get image index 0.
		switch (storeType)
		{
			case DataStoreType.HdLength:
				return ibai.ibaax;
			case DataStoreType.HdTime:
				return ibai.ibaas;
			case DataStoreType.HdEvent:
				return ibai.ibaat;
			case DataStoreType.Normal:
				return ibai.ibav;
			case DataStoreType.Qdr:
				return ibai.ibaah;
			case DataStoreType.DbTime:
				return ibai.ibaay;
			case DataStoreType.KafkaTime:
				return ibai.ibaaz;
			case DataStoreType.MindSphereTime:
				return ibai.ibabb;
			case DataStoreType.Mqtt:
				return ibai.ibabd;
			default:
				return 0;
		}
	}

	internal static string GetStoreTypeName(DataStoreType storeType)
	{
		// Unknown store types fall back to the enum name.
		switch (storeType)
		{
			case DataStoreType.HdLength:
				return ibalm.ibaa("HdLengthDatastore");
			case DataStoreType.HdTime:
				return ibalm.ibaa("HdTimeDatastore");
			case DataStoreType.HdEvent:
				return ibalm.ibaa("HdEventDatastore");
			case DataStoreType.Normal:
				return ibalm.ibaa("NormalDatastore");
			case DataStoreType.Qdr:
				return ibalm.ibaa("QdrDatastore");
			case DataStoreType.DbTime:
				return ibalm.ibaa("DBTimeDatastore");
			case DataStoreType.KafkaTime:
				return ibalm.ibaa("KafkaTimeDatastore");
			case DataStoreType.MindSphereTime:
				return ibalm.ibaa("MindSphereTimeDataStore");
			case DataStoreType.Mqtt:
				return ibalm.ibaa("MqttTimeDatastore");
			default:
				return storeType.ToString();
		}
	}

	/// <summary>
	/// The selected node must be a child of the measuring-locations node, because its parent is
	/// refilled after the list was resorted.
	/// </summary>
	public void UpdateMeasuringLocations(MLConfiguration ml)
	{
		this.SortMeasuringLocations();

		this.FillQdrMeasuringLocations(this.tree.SelectedNode.Parent, ml);
	}

	public void UpdateSelectedNode(string text, int image, int overlayImage)
	{
		Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;
		if (selectedNode != null)
		{
			// A null text keeps the node's current text.
			this.UpdateNode(selectedNode, text ?? selectedNode.Text, image, overlayImage);
		}
	}

	private void UpdateLevelNode(Crownwood.DotNetMagic.Controls.Node node, IArchiverLevelConfiguration level)
	{
		this.UpdateNode(node, level.Name, this.GetLevelImage(level), this.GetOverlayImage(level));
	}

	/// <summary>
	/// Each node property is written only when it differs, so unchanged nodes are left untouched.
	/// </summary>
	private void UpdateNode(Crownwood.DotNetMagic.Controls.Node node, string text, int image, int overlayImage)
	{
		if (node.Text != text)
		{
			node.Text = text;
		}
		if (node.ImageIndex != image)
		{
			node.ImageIndex = (node.SelectedImageIndex = image);
		}
		if (node.OverlayImageIndex != overlayImage)
		{
			node.OverlayImageIndex = overlayImage;
		}
	}

	/// <summary>
	/// Syncs the QDR location nodes under parent with the list: existing child nodes are reused by
	/// position, missing ones appended, an add node placed after them unless the level is locked,
	/// and surplus nodes removed from the end. Each label is prefixed with a number that grows by
	/// ten per sub location: an ML with 2 sub locations gets "0.", the next "20.".
	/// </summary>
	private void FillQdrMeasuringLocations(Crownwood.DotNetMagic.Controls.Node parent, MLConfiguration selectedMl)
	{
		QdrLevelConfiguration qdrLevel = config.QdrLevel;
		List<MLConfiguration> liMLs = qdrLevel.MLs;

		// True until the first plain location gets the producing image; offset and reversing
		// locations also end it, while dividing ones leave it unchanged.
		bool producing = true;
		Crownwood.DotNetMagic.Controls.Node nodeSelect = null;

		//zuerst: kümmere dich um die eigentlichen messstellen
		int num = 0;

		for (int i = 0; i < liMLs.Count; i++)
		{
			MLConfiguration mlconfig = liMLs[i];

			int image = ibai.ibaak;
			string text = mlconfig.Name;

			if (mlconfig is MLPreWelderConfiguration)
			{
				image = ibai.ibaao;
				text = ((MLPreWelderConfiguration)mlconfig).Offset + " " + config.UnitOfLength + " : " + mlconfig.Name;
			}
			else if (mlconfig is MLOffsetConfiguration)
			{
				producing = false;

				image = ibai.ibaam;
				text = ((MLOffsetConfiguration)mlconfig).Offset + " " + config.UnitOfLength + " : " + mlconfig.Name;
			}
			else if (mlconfig is MLReversingConfiguration)
			{
				producing = false;
				image = ibai.ibaap;
				text = mlconfig.Name + "[1.." + ((MLReversingConfiguration)mlconfig).MaxPasses + "]";
			}
			else if (mlconfig is MLDividingConfiguration)
			{
				image = ibai.ibaaq;
			}
			else if (producing)
			{
				producing = false;

				image = ibai.ibaan;
			}

			// The last location in the list gets its own image whatever its type.
			if (i == liMLs.Count - 1)
			{
				image = ibai.ibaaj;
			}

			// num counts sub locations of all earlier entries, so the prefix is num times ten.
			text = (num * 10) + ". " + text;

			Crownwood.DotNetMagic.Controls.Node node;
			if (i < parent.Nodes.Count)
			{
				node = parent.Nodes[i];
				node.Text = text;
				node.ImageIndex = node.SelectedImageIndex = image;
				node.ForeColor = Color.Black;
			}
			else
			{
				node = new Crownwood.DotNetMagic.Controls.Node(text, image);
				node.Expand();
				parent.Nodes.Add(node);
			}

			// The tag is replaced on every fill, so a reused node points at whatever location now
			// sits at its position.
			node.Tag = new ibaki(this, new ibagr(ioConfig, config, mlconfig));

			// Locations whose enable signal is NeverEnable get the inactive overlay.
			node.OverlayImageIndex = mlconfig.Enable == MLConfiguration.NeverEnable ? ibai.ibac : ibai.ibaa;

			if (mlconfig == selectedMl)
			{
				nodeSelect = node;
			}

			//produkt-Dateien
			if (mlconfig.ProductFiles.Count > 0)
			{
				node.Nodes.Clear();

				for (int j = 0; j < mlconfig.ProductFiles.Count; j++)
				{
					QdrProductFileConfig productFile = mlconfig.ProductFiles[j];

					Crownwood.DotNetMagic.Controls.Node node2 = new Crownwood.DotNetMagic.Controls.Node(productFile.Name, ibai.ibaar);
					node2.OverlayImageIndex = productFile.Active ? ibai.ibaa : ibai.ibac;
					node2.Tag = new ibakj(this, new ibagr(ioConfig, config, mlconfig, productFile.FileConfig, false, null, productFile, null, null, null, null, null, null));
					node.Nodes.Add(node2);

					Crownwood.DotNetMagic.Controls.Node node3 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverFileName"), ibai.ibay);
					node3.Tag = new ibaka(this, new ibagr(ioConfig, config, mlconfig, productFile.FileConfig), Server);
					node2.Nodes.Add(node3);

					Crownwood.DotNetMagic.Controls.Node node4 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("InfoFields"), ibai.ibaz);
					node4.Tag = new ibakd(this, new ibagr(ioConfig, config, mlconfig, productFile.FileConfig));
					node2.Nodes.Add(node4);

					Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("Cleanup"), ibai.ibaaa);
					node5.Tag = new ibake(this, new ibagr(ioConfig, config, mlconfig, productFile.FileConfig), Server);
					node2.Nodes.Add(node5);

					if (!string.IsNullOrEmpty(productFile.FileConfig.PostProcCmd))
					{
						Crownwood.DotNetMagic.Controls.Node node6 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("PostProc"), ibai.ibaab);
						node6.Tag = new ibakf(this, new ibagr(ioConfig, config, mlconfig, productFile.FileConfig));
						node2.Nodes.Add(node6);
					}
				}

			}
			else if (node.Nodes.Count != 0)
			{
				node.Nodes.Clear();
			}

			// Advances the numbering by the sub-location count of this entry.
			num += mlconfig.NrSubMLs;
		}

		int count = liMLs.Count;

		//dann die add item
		if (!qdrLevel.Locked)
		{
			Crownwood.DotNetMagic.Controls.Node node2;
			if (count < parent.Nodes.Count)
			{
				node2 = parent.Nodes[count];
				node2.Text = ibalm.ibaa("ClickToAddML");
				node2.ImageIndex = ibai.ibaal;
				node2.SelectedImageIndex = ibai.ibaal;
			}
			else
			{
				node2 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ClickToAddML"), ibai.ibaal);
				parent.Nodes.Add(node2);
			}

			node2.OverlayImageIndex = ibai.ibaa;
			node2.Tag = "AddML";
			node2.ForeColor = Color.Blue;
			count++;
		}

		//bereich aufräumen
		if (parent.Nodes.Count > count)
		{
			int num2 = parent.Nodes.Count - count;
			for (int num3 = 0; num3 < num2; num3++)
			{
				parent.Nodes.RemoveAt(parent.Nodes.Count - 1);
			}
		}

		parent.Expand();

		if (nodeSelect != null)
		{
			// The location passed as selected is reselected only if it is still in the list.
			tree.SelectedNode = nodeSelect;
		}
	}

	/// <summary>
	/// Rebuilds the whole tree: four fixed root nodes, then one root per level grouped by type in a
	/// fixed order (QDR, standard, HD, DB, Kafka, MindSphere, MQTT), then the add node. Afterwards
	/// the first level node is selected, or the first root node when there are no levels.
	/// </summary>
	private void BuildTree()
	{
		// The selection is cleared before the nodes are removed.
		this.tree.SelectedNode = null;
		this.tree.Nodes.Clear();
		this.fixedNodeCount = 0;
		Crownwood.DotNetMagic.Controls.Node node = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverProfiles"), ibai.ibaq);
		node.Tag = new ibakc(this, new ibagr(ioConfig, config));
		this.tree.Nodes.Add(node);
		this.fixedNodeCount++;
		Crownwood.DotNetMagic.Controls.Node node2 = new Crownwood.DotNetMagic.Controls.Node(ClientResources.StopPrevention, config.IsStopPreventionEnabled() ? ibai.ibabf : ibai.ibabg);
		node2.Tag = new ibakb(this, new ibagr(ioConfig, config));
		this.tree.Nodes.Add(node2);
		this.fixedNodeCount++;
		Crownwood.DotNetMagic.Controls.Node node3 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverDiag"), ibai.ibat);
		node3.Tag = new ibako(this, new ibagr(ioConfig, config));
		this.tree.Nodes.Add(node3);
		this.fixedNodeCount++;
		Crownwood.DotNetMagic.Controls.Node node4 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverCertificates"), ibai.ibabi);
		node4.Tag = new ibakp(this, new ibagr(ioConfig, config));
		node4.Key = "Certificates";
		this.tree.Nodes.Add(node4);
		this.fixedNodeCount++;
		// The performance node stays hidden unless ShowPerformanceNode was called; it hangs under
		// the diagnose node.
		this.performanceNode = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverPerformance"), ibai.ibau);
		this.performanceNode.Tag = new ibakq(this, new ibagr(ioConfig, config));
		this.performanceNode.Visible = this.showPerformanceNode;
		node3.Nodes.Add(this.performanceNode);
		// count is the index of the first level node, four at this point.
		int count = this.tree.Nodes.Count;
		if (config.QdrLevel != null)
		{
			QdrLevelConfiguration qdrLevel = config.QdrLevel;
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(qdrLevel.Name, this.GetLevelImage(qdrLevel));
			node5.OverlayImageIndex = this.GetOverlayImage(qdrLevel);
			node5.Tag = new ibakg(this, new ibagr(ioConfig, config));
			Crownwood.DotNetMagic.Controls.Node node6 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverML"), ibai.ibaai);
			node6.Tag = new ibakh(this, new ibagr(ioConfig, config), Server);
			node5.Nodes.Add(node6);
			FillQdrMeasuringLocations(node6, null);
			this.tree.Nodes.Add(node5);
		}
		for (int i = 0; i < config.Levels.Length; i++)
		{
			ArchiverLevelConfiguration level = config.Levels[i];
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(level.Name, this.GetLevelImage(level));
			node5.OverlayImageIndex = this.GetOverlayImage(level);
			node5.Tag = new ibajr(this, new ibagr(ioConfig, config, level));
			Crownwood.DotNetMagic.Controls.Node node7 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverMode"), ibai.ibax);
			node7.Tag = new ibajs(this, new ibagr(ioConfig, config, level));
			node5.Nodes.Add(node7);
			Crownwood.DotNetMagic.Controls.Node node8 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverStartTriggerPool"), ibai.ibaac);
			node8.Tag = new ibajt(this, new ibagr(ioConfig, config, level, level.FileConfig, false, null, null, null, null, null, null, null, null));
			node7.Nodes.Add(node8);
			Crownwood.DotNetMagic.Controls.Node node9 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverStopTriggerPool"), ibai.ibaad);
			node9.Tag = new ibajt(this, new ibagr(ioConfig, config, level, level.FileConfig, true, null, null, null, null, null, null, null, null));
			node7.Nodes.Add(node9);
			Crownwood.DotNetMagic.Controls.Node node10 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverAdvanced"), ibai.ibaae);
			node10.Tag = new ibaju(this, new ibagr(ioConfig, config, level));
			node7.Nodes.Add(node10);
			// The mode node starts expanded when the start or stop trigger pool or a pause signal
			// is in use.
			if (level.StartTrigger.UseTriggerPool || level.StopTrigger.UseTriggerPool || level.PauseSignal != SignalId.Unassigned)
				node7.Expand();

			Crownwood.DotNetMagic.Controls.Node node11 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverSignals"), ibai.ibaw);
			node11.Tag = new ibajv(this, new ibagr(ioConfig, config, level));
			node5.Nodes.Add(node11);
			// Video and image nodes appear only when the level or the IO configuration gives them
			// something to show.
			if (this.HasVideo(level, ioConfig))
			{
				Crownwood.DotNetMagic.Controls.Node node12 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverVideo"), ibai.ibaaf);
				node12.Tag = new ibajy(this, new ibagr(ioConfig, config, level));
				node5.Nodes.Add(node12);
			}
			if (this.HasImages(level, ioConfig))
			{
				Crownwood.DotNetMagic.Controls.Node node13 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverImage"), ibai.ibaag);
				node13.Tag = new ibajz(this, new ibagr(ioConfig, config, level), Server);
				node5.Nodes.Add(node13);
			}
			Crownwood.DotNetMagic.Controls.Node node14 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverFiles"), ibai.ibay);
			node14.Tag = new ibaka(this, new ibagr(ioConfig, config, level), Server);
			node5.Nodes.Add(node14);
			Crownwood.DotNetMagic.Controls.Node node15 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("InfoFields"), ibai.ibaz);
			node15.Tag = new ibakd(this, new ibagr(ioConfig, config, level));
			node14.Nodes.Add(node15);
			Crownwood.DotNetMagic.Controls.Node node16 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("Cleanup"), ibai.ibaaa);
			node16.Tag = new ibake(this, new ibagr(ioConfig, config, level), Server);
			node14.Nodes.Add(node16);
			if (!string.IsNullOrEmpty(level.FileConfig.PostProcCmd))
			{
				Crownwood.DotNetMagic.Controls.Node node17 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("PostProc"), ibai.ibaab);
				node17.Tag = new ibakf(this, new ibagr(ioConfig, config, level));
				node14.Nodes.Add(node17);
			}
			this.tree.Nodes.Add(node5);
		}
		foreach (HDArchiverLevelConfiguration hdarchiverLevelConfiguration in config.HDLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(hdarchiverLevelConfiguration.Name, this.GetLevelImage(hdarchiverLevelConfiguration));
			node5.OverlayImageIndex = this.GetOverlayImage(hdarchiverLevelConfiguration);
			node5.Tag = new ibakk(this, new ibagr(ioConfig, config, hdarchiverLevelConfiguration), hdReader);
			// The children depend on the HD store type; every HD level also gets a buffer
			// configuration node.
			if (hdarchiverLevelConfiguration.StoreType == DataStoreType.HdTime)
			{
				Crownwood.DotNetMagic.Controls.Node node18 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverSignals"), ibai.ibaw);
				node18.Tag = new ibajx(this, new ibagr(ioConfig, config, hdarchiverLevelConfiguration));
				node5.Nodes.Add(node18);
			}
			else if (hdarchiverLevelConfiguration.StoreType == DataStoreType.HdEvent)
			{
				Crownwood.DotNetMagic.Controls.Node node19 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("HDEvents"), ibai.ibaau);
				node19.Tag = new ibakl(this, new ibagr(ioConfig, config, hdarchiverLevelConfiguration), hdReader);
				node5.Nodes.Add(node19);
			}
			else if (hdarchiverLevelConfiguration.StoreType == DataStoreType.HdLength)
			{
				HDLengthArchiverLevelConfiguration hdlengthArchiverLevelConfiguration = hdarchiverLevelConfiguration as HDLengthArchiverLevelConfiguration;

				Crownwood.DotNetMagic.Controls.Node nodeMLNode = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverML"), ibai.ibaai);
				nodeMLNode.Tag = new ibakm(this, new ibagr(ioConfig, config, hdarchiverLevelConfiguration));
				node5.Nodes.Add(nodeMLNode);

				FillHdMeasuringLocations(nodeMLNode, hdlengthArchiverLevelConfiguration, null);
			}
			Crownwood.DotNetMagic.Controls.Node node20 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverBufferConfig"), ibai.ibabh);
			node20.Tag = new ibajw(this, new ibagr(ioConfig, config, hdarchiverLevelConfiguration));
			node5.Nodes.Add(node20);
			this.tree.Nodes.Add(node5);
		}
		foreach (DBLevelConfiguration dblevelConfiguration in config.DBLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(dblevelConfiguration.Name, this.GetLevelImage(dblevelConfiguration));
			node5.OverlayImageIndex = this.GetOverlayImage(dblevelConfiguration);
			node5.Tag = new ibaks(this, new ibagr(ioConfig, config, dblevelConfiguration));

			Crownwood.DotNetMagic.Controls.Node node21 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverMode"), ibai.ibax);
			node21.Tag = new ibakt(this, new ibagr(ioConfig, config, dblevelConfiguration));
			node5.Nodes.Add(node21);

			Crownwood.DotNetMagic.Controls.Node node7 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverSignals"), ibai.ibaw);
			node7.Tag = new ibaku(this, new ibagr(ioConfig, config, dblevelConfiguration));
			node5.Nodes.Add(node7);

			Crownwood.DotNetMagic.Controls.Node node20 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverBufferConfig"), ibai.ibabh);
			node20.Tag = new ibajw(this, new ibagr(ioConfig, config, dblevelConfiguration));
			node5.Nodes.Add(node20);

			this.tree.Nodes.Add(node5);
		}
		foreach (KafkaLevelConfiguration kafkalevelConfiguration in config.KafkaLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(kafkalevelConfiguration.Name, this.GetLevelImage(kafkalevelConfiguration));
			node5.OverlayImageIndex = this.GetOverlayImage(kafkalevelConfiguration);
			node5.Tag = new ibakw(this, new ibagr(ioConfig, config, kafkalevelConfiguration));

			Crownwood.DotNetMagic.Controls.Node node21 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverMode"), ibai.ibax);
			node21.Tag = new ibakz(this, new ibagr(ioConfig, config, kafkalevelConfiguration));
			node5.Nodes.Add(node21);

			if (kafkalevelConfiguration is KafkaTimeLevelConfiguration kafkaTimeLevel)
			{
				// topics node
				Crownwood.DotNetMagic.Controls.Node node7 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("KafkaTopics"), ibai.ibaba);
				node7.Tag = new ibakx(this, new ibagr(ioConfig, config, (KafkaLevelConfiguration)kafkaTimeLevel));
				FillKafkaTopics(node7, kafkaTimeLevel);
				node5.Nodes.Add(node7);
			}
			Crownwood.DotNetMagic.Controls.Node node20 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverBufferConfig"), ibai.ibabh);
			node20.Tag = new ibajw(this, new ibagr(ioConfig, config, kafkalevelConfiguration));
			node5.Nodes.Add(node20);

			this.tree.Nodes.Add(node5);
		}
		foreach (MindSphereLevelConfiguration mindSphereLevelConfiguration in config.MindSphereLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(mindSphereLevelConfiguration.Name, this.GetLevelImage(mindSphereLevelConfiguration));
			node5.OverlayImageIndex = this.GetOverlayImage(mindSphereLevelConfiguration);
			node5.Tag = new ibala(this, new ibagr(ioConfig, config, mindSphereLevelConfiguration));

			Crownwood.DotNetMagic.Controls.Node node21 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverMode"), ibai.ibax);
			node21.Tag = new ibakt(this, new ibagr(ioConfig, config, mindSphereLevelConfiguration));
			node5.Nodes.Add(node21);

			Crownwood.DotNetMagic.Controls.Node node7 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverSignals"), ibai.ibaw);
			node7.Tag = new ibalb(this, new ibagr(ioConfig, config, mindSphereLevelConfiguration));
			node5.Nodes.Add(node7);

			Crownwood.DotNetMagic.Controls.Node node20 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverBufferConfig"), ibai.ibabh);
			node20.Tag = new ibajw(this, new ibagr(ioConfig, config, mindSphereLevelConfiguration));
			node5.Nodes.Add(node20);

			this.tree.Nodes.Add(node5);
		}
		foreach (MqttLevelConfiguration mqttlevelConfiguration in config.MqttLevels)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = new Crownwood.DotNetMagic.Controls.Node(mqttlevelConfiguration.Name, this.GetLevelImage(mqttlevelConfiguration));
			node5.OverlayImageIndex = this.GetOverlayImage(mqttlevelConfiguration);
			node5.Tag = new ibalc(this, new ibagr(ioConfig, config, mqttlevelConfiguration));

			Crownwood.DotNetMagic.Controls.Node node21 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverMode"), ibai.ibax);
			node21.Tag = new ibalf(this, new ibagr(ioConfig, config, mqttlevelConfiguration));
			node5.Nodes.Add(node21);

			if (mqttlevelConfiguration is MqttLevelConfiguration mqttLevel)
			{
				//topics node
				Crownwood.DotNetMagic.Controls.Node node7 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("MqttTopics"), ibai.ibabe);
				node7.Tag = new ibald(this, new ibagr(ioConfig, config, mqttLevel));
				FillMqttTopics(node7, mqttLevel);
				node5.Nodes.Add(node7);
			}
			Crownwood.DotNetMagic.Controls.Node node20 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ArchiverBufferConfig"), ibai.ibabh);
			node20.Tag = new ibajw(this, new ibagr(ioConfig, config, mqttlevelConfiguration));
			node5.Nodes.Add(node20);

			this.tree.Nodes.Add(node5);
		}
		foreach (object obj in this.tree.Nodes)
		{
			Crownwood.DotNetMagic.Controls.Node node5 = (Crownwood.DotNetMagic.Controls.Node)obj;
			node5.Expand();
		}
		// Without any level nodes count is moved past the add node, so the check below selects the
		// first root node instead of the add node, whose selection would open the add-data-store
		// dialog.
		if (count == this.tree.Nodes.Count)
		{
			count++;
		}
		//neu Datenspeicher hinzufügen
		Crownwood.DotNetMagic.Controls.Node addNode = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ClickToAddDataStore"), ibai.ibar)
		{
			Tag = "AddDatastore",
			ForeColor = Color.Blue
		};
		this.tree.Nodes.Add(addNode);
		if (count < this.tree.Nodes.Count)
		{
			this.tree.SelectedNode = this.tree.Nodes[count];
			return;
		}
		this.tree.SelectedNode = this.tree.Nodes[0];
	}

	/// <summary>
	/// Recreates all topic nodes of a Kafka level from its topic list; null arguments do nothing.
	/// Each node gets the inactive overlay when its topic is inactive.
	/// </summary>
	private void FillKafkaTopics(Crownwood.DotNetMagic.Controls.Node topicsNode, KafkaTimeLevelConfiguration level)
	{
		//prüfen on knoten und messreihe nicht null ist
		if (level == null || topicsNode == null)
		{
			return;
		}

		//alte topics raus aus dem knoten
		topicsNode.Nodes.Clear();

		//neue topics aus der messreihe in den knoten
		for (int topicId = 0; topicId < level.Topics.Count; topicId++)
		{
			KafkaTimeTopicConfiguration kafkaTimeTopicConfiguration = level.Topics[topicId];

			Crownwood.DotNetMagic.Controls.Node node = new Crownwood.DotNetMagic.Controls.Node(kafkaTimeTopicConfiguration.Name, ibai.ibaak);
			node.OverlayImageIndex = kafkaTimeTopicConfiguration.Active ? ibai.ibaa : ibai.ibac;
			topicsNode.Nodes.Add(node);
			node.Tag = new ibaky(this, new ibagr(ioConfig, config, level, kafkaTimeTopicConfiguration));
		}
	}

	/// <summary>
	/// Same as FillKafkaTopics for an MQTT level.
	/// </summary>
	private void FillMqttTopics(Crownwood.DotNetMagic.Controls.Node topicsNode, MqttLevelConfiguration level)
	{
		//prüfen on knoten und messreihe nicht null ist
		if (level == null || topicsNode == null)
		{
			return;
		}

		//alte topics raus aus dem knoten
		topicsNode.Nodes.Clear();

		//neue topics aus der messreihe in den knoten
		for (int topicId = 0; topicId < level.Topics.Count; topicId++)
		{
			MqttTopicConfiguration mqttTopicConfiguration = level.Topics[topicId];

			Crownwood.DotNetMagic.Controls.Node node = new Crownwood.DotNetMagic.Controls.Node(mqttTopicConfiguration.Name, ibai.ibaak);
			node.OverlayImageIndex = mqttTopicConfiguration.Active ? ibai.ibaa : ibai.ibac;
			topicsNode.Nodes.Add(node);
			node.Tag = new ibale(this, new ibagr(ioConfig, config, level, mqttTopicConfiguration));
		}
	}

	/// <summary>
	/// Syncs HD length location nodes the same way as FillQdrMeasuringLocations, reusing nodes by
	/// position, without numbering or product files; its add node carries the tag "AddHDML".
	/// </summary>
	private void FillHdMeasuringLocations(Crownwood.DotNetMagic.Controls.Node parent, HDLengthArchiverLevelConfiguration level, HDMeasuringLocation selectedMl)
	{
		List<HDMeasuringLocation> liMLs = level.MLs;

		Crownwood.DotNetMagic.Controls.Node node = null;

		for (int i = 0; i < liMLs.Count; i++)
		{
			HDMeasuringLocation hdMl = liMLs[i];

			Crownwood.DotNetMagic.Controls.Node node2;
			if (i < parent.Nodes.Count)
			{
				node2 = parent.Nodes[i];
				node2.Text = hdMl.Name;
				node2.SelectedImageIndex = (node2.ImageIndex = ibai.ibaak);
				node2.ForeColor = Color.Black;
			}
			else
			{
				node2 = new Crownwood.DotNetMagic.Controls.Node(hdMl.Name, ibai.ibaak);
				parent.Nodes.Add(node2);
			}

			node2.OverlayImageIndex = hdMl.Active ? ibai.ibaa : ibai.ibac;

			node2.Tag = new ibakn(this, new ibagr(ioConfig, config, null, null, false, level, hdMl, null, null, null, null, null, null));

			if (hdMl == selectedMl)
			{
				node = node2;
			}
		}

		int num = liMLs.Count;

		//dann die add item
		if (!((HDArchiverLevelConfiguration)level).Locked)
		{
			Crownwood.DotNetMagic.Controls.Node node2;
			if (liMLs.Count < parent.Nodes.Count)
			{
				node2 = parent.Nodes[liMLs.Count];
				node2.Text = ibalm.ibaa("ClickToAddML");
				node2.ImageIndex = ibai.ibaal;
				node2.SelectedImageIndex = ibai.ibaal;
			}
			else
			{
				node2 = new Crownwood.DotNetMagic.Controls.Node(ibalm.ibaa("ClickToAddML"), ibai.ibaal);
				parent.Nodes.Add(node2);
			}
			node2.OverlayImageIndex = ibai.ibaa;
			node2.Tag = "AddHDML";
			node2.ForeColor = Color.Blue;
			num++;
		}

		//bereich aufräumen
		if (parent.Nodes.Count > num)
		{
			int num2 = parent.Nodes.Count - num;
			for (int num3 = 0; num3 < num2; num3++)
			{
				parent.Nodes.RemoveAt(parent.Nodes.Count - 1);
			}
		}

		parent.Expand();

		if (node != null)
		{
			tree.SelectedNode = node;
		}
	}

	/// <summary>
	/// True when the level has video channels or the IO configuration contains a module whose
	/// ModuleType is 84.
	/// </summary>
	private bool HasVideo(ArchiverLevelConfiguration level, CIoConfig ioConfiguration)
	{
		if (level.VideoChannels.Count > 0)
		{
			return true;
		}
		foreach (CModule cmodule in ioConfiguration.Modules)
		{
			if (cmodule.ModuleType == 84)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when any image trigger server of the level has triggers, or under the same module check
	/// as HasVideo.
	/// </summary>
	private bool HasImages(ArchiverLevelConfiguration level, CIoConfig ioConfiguration)
	{
		foreach (ImageTriggerServerConfig imageTriggerServerConfig in level.ImageTriggerConfiguration.Servers)
		{
			if (imageTriggerServerConfig.Triggers.Count > 0)
			{
				return true;
			}
		}
		foreach (CModule cmodule in ioConfiguration.Modules)
		{
			if (cmodule.ModuleType == 84)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Calls iomay on the panel currently shown when it is an iomeg; callers run this before they
	/// change the configuration or the tree.
	/// </summary>
	private void CommitActivePanel()
	{
		if (this.pnlContainer.Controls.Count > 0)
			(this.pnlContainer.Controls[0] as iomeg)?.iomay();
	}

	private void OnTreeAfterDeselect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
	{
		//wurzel bestimmen
		this.lastRootNode = e.Node;
		// Walks up to the root so the selection can fall back to that level when adding is
		// cancelled.
		if (this.lastRootNode != null)
			while (this.lastRootNode.Parent != null)
				this.lastRootNode = this.lastRootNode.Parent;
	}

	/// <summary>
	/// Shows panel for the given tree item. Leaving a diagnose panel clears the provider's
	/// requests; an iomeg panel gets the item's data through iomax and an ibagl panel gets ibaby; a
	/// diagnose panel is bound to a provider. The new panel is added before the old one is hidden
	/// and removed.
	/// </summary>
	public void ShowPanel(ibajq node, Control panel, IArchiverDiagnoseProvider diagnoseProvider)
	{
		Control control = null;
		if (this.pnlContainer.Controls.Count > 0)
		{
			control = this.pnlContainer.Controls[0];
			if (control is ibagm)
			{
				// A provider is created only when the caller did not pass one.
				if (diagnoseProvider == null)
					diagnoseProvider = CreateDiagnoseProvider();
				if (diagnoseProvider != null)
					diagnoseProvider.ClearRequests();
			}
		}
		if (panel != null)
			panel.Dock = DockStyle.Fill;

		//zuerst reset machen
		if (panel is iomeg editor)
		{
			editor.iomax(node.Data);
			ibagl panel2 = (panel as ibagl);
			if (panel2 != null)
			{
				panel2.ibaby();
			}
		}
		ibagm diagnosePanel = panel as ibagm;
		if (diagnosePanel != null)
		{
			if (diagnoseProvider == null)
				diagnoseProvider = CreateDiagnoseProvider();

			if (diagnoseProvider != null)
				diagnosePanel.ibat(diagnoseProvider);
		}
		// When the same panel object is shown again it is only reinitialised, not added twice.
		if (panel != control && panel != null)
		{
			if (!panel.Visible)
				panel.Visible = true;
			this.pnlContainer.Controls.Add(panel);
			if (control != null)
			{
				if (control.Visible)
					control.Visible = false;
				this.pnlContainer.Controls.Remove(control);
			}
		}
		// Resets the wait cursor that OnTreeAfterSelect set.
		if (panel != null)
			this.Cursor = Cursors.Default;
	}

	private void OnTreeAfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
	{
		//cursor umschalten
		this.Cursor = Cursors.WaitCursor;

		ElementSelectCancellation?.Cancel();
		ElementSelectCancellation?.Dispose();
		ElementSelectCancellation = new CancellationTokenSource();

		// Tags are either tree items, which provide a panel, or strings that mark action nodes.
		ibajq selectedItem = e.Node.Tag as ibajq;
		if (selectedItem == null)
		{
			string text = e.Node.Tag as string;
			if (text != null)
			{
				if (text == "AddDatastore")
				{
					if (!this.AddDataStore())
					{
						// The remembered root may have vanished in a rebuild, so it is used only
						// while still in the tree; otherwise the node displayed before the add
						// node is selected.
						if (this.lastRootNode != null && tree.Nodes.Contains(lastRootNode))
							this.tree.SelectedNode = this.lastRootNode;
						else
							this.tree.SelectedNode = e.Node.PreviousDisplayedNode;
					}
					return;
				}
				if (text == "AddML")
				{
					// When adding is cancelled or fails, the selection moves from the add node
					// back to the measuring-locations node.
					if (!this.AddQdrMeasuringLocations(sender, e))
					{
						this.tree.SelectedNode = e.Node.Parent;
					}
					return;
				}
				if (text == "AddHDML" && !this.AddHdMeasuringLocation(sender, e))
				{
					this.tree.SelectedNode = e.Node.Parent;
					return;
				}
			}
		}
		else
		{
			//alte gui element entfernen
			Control control = null;
			IArchiverDiagnoseProvider diagnoseProvider = null;
			if (this.pnlContainer.Controls.Count > 0)
			{
				// The panel being left gets iomay first, and leaving a diagnose panel clears
				// pending diagnose requests.
				control = this.pnlContainer.Controls[0];
				if (control is iomeg)
					(control as iomeg).iomay();
				if (control is ibagm)
				{
					if (diagnoseProvider == null)
						diagnoseProvider = CreateDiagnoseProvider();
					if (diagnoseProvider != null)
					{
						diagnoseProvider.ClearRequests();
					}
				}
			}
			//the control
			Control control2 = selectedItem.CreateControl();
			//initializing it
			if (control2 != null)
				ShowPanel(selectedItem, control2, diagnoseProvider);
			// Focus returns to the tree so keyboard handling such as Delete and Ctrl+C keeps
			// working after the panel was shown.
			this.tree.Focus();
			//selected node name
			if (e.Node.Parent == null)
			{
				this.lblTitle.Text = e.Node.Text;
			}
			else
			{
				this.lblTitle.Text = e.Node.Parent.Text + " - " + e.Node.Text;
			}
			this.UpdateTitleStyle(e.Node);
			// Help keyword, move buttons and license bar follow the new selection.
			UpdateHelpKeyword(selectedItem);
			UpdateMoveButtons();
			UpdateLicenseCategory(e.Node);
		}
	}

	internal string TitleText
	{
		get
		{
			return this.lblTitle.Text;
		}
	}

	private void UpdateTitleStyle(Crownwood.DotNetMagic.Controls.Node node)
	{
		// The title label style comes from the item's state, or the default style for
		// string-tagged nodes.
		iomx style = iomx.ioma;
		ibajq item = node.Tag as ibajq;
		if (item != null)
		{
			style = item.GetState();
		}
		this.lblTitle.ioma = style;
	}

	private string GetSelectedPath()
	{
		if (this.tree.SelectedNode != null)
		{
			// FullPath joins node texts with the tree's path separator; SelectPath splits it
			// again.
			return this.tree.SelectedNode.FullPath;
		}
		return null;
	}

	private bool SelectPath(string path)
	{
		if (path == null)
		{
			return false;
		}
		// Only the first character of the path separator is used for splitting.
		string[] array = path.Split(new char[]
		{
			this.tree.PathSeparator[0]
		});

		Crownwood.DotNetMagic.Controls.NodeCollection nodes = tree.Nodes;
		Crownwood.DotNetMagic.Controls.Node node = this.FindNode(array, 0, nodes);

		if (node != null)
		{
			this.tree.SelectedNode = node;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Depth-first search matching one path segment per level by node text; when sibling nodes
	/// share a text, it tries each until the rest of the path matches. Returns null when no full
	/// match exists.
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node FindNode(string[] path, int index, Crownwood.DotNetMagic.Controls.NodeCollection nodes)
	{
		string text = path[index];
		foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
		{
			if (node.Text == text)
			{
				if (index == path.Length - 1)
				{
					return node;
				}
				Crownwood.DotNetMagic.Controls.Node node2 = this.FindNode(path, index + 1, node.Nodes);
				if (node2 != null)
				{
					return node2;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Looks among the ML node's children for the product-file node whose data refers to the given
	/// file object; returns null when none does.
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node FindProductFileNode(Crownwood.DotNetMagic.Controls.Node mlNode, QdrProductFileConfig productFile)
	{
		foreach (object obj in mlNode.Nodes)
		{
			Crownwood.DotNetMagic.Controls.Node node = (Crownwood.DotNetMagic.Controls.Node)obj;
			ibakj productFileNode = node.Tag as ibakj;
			if (productFileNode != null)
			{
				if (productFileNode?.Data?.ibag == (object)productFile)
				{
					return node;
				}
			}
		}
		return null;
	}

	internal void SelectNodeByKey(object key)
	{
		// Walks the tree through NextNode from the first node until one has an equal Key;
		// BuildTree sets the key "Certificates" on the certificates node. No match leaves the
		// selection alone.
		Crownwood.DotNetMagic.Controls.Node node = this.tree.GetFirstNode();
		while (node != null && (node.Key == null || !node.Key.Equals(key)))
		{
			node = node.NextNode;
		}
		if (node != null)
		{
			this.tree.SelectedNode = node;
		}
	}

	public void SelectKafkaTopic(KafkaTimeLevelConfiguration level, int topicIndex)
	{
		if (level == null)
		{
			return;
		}
		if (topicIndex < 0)
		{
			return;
		}
		//kafka level nach knoten duchsuchen
		foreach (Crownwood.DotNetMagic.Controls.Node kafkalevelnode in tree.Nodes)
		{
			ibakw ibakwnode = kafkalevelnode.Tag as ibakw;
			//suche nach level
			if (ibakwnode != null)
			{
				//prüfen ob tag null ist...
				ibagr ibagrmodel = ibakwnode.Data;
				// A level item without data ends the whole search.
				if (ibagrmodel == null)
					return;
				//...und danach messreihe prüfen
				if (ibagrmodel.ibaj == level)
				{
					if (kafkalevelnode.Nodes == null || kafkalevelnode.Nodes.Count < 1)
						return;
					//emu interner topic knoten
					Crownwood.DotNetMagic.Controls.Node emuinterntopicsnode = null;
					foreach (Crownwood.DotNetMagic.Controls.Node current in kafkalevelnode.Nodes)
					{
						if (current.Tag is ibakx)
						{
							emuinterntopicsnode = current;
							break;
						}
					}
					//prüfen ob emu node null ist..
					if (emuinterntopicsnode?.Nodes == null)
						return;
					//...und topic auswählen
					if ((topicIndex >= 0) && (topicIndex < emuinterntopicsnode.Nodes.Count))
						tree.SelectedNode = emuinterntopicsnode.Nodes[topicIndex];
				}
			}
		}
	}

	/// <summary>
	/// Finds a MQTT node in the data store configuration
	/// </summary>
	/// <param name="level">Configuration</param>
	/// <param name="topicIndex">Node index</param>
	public Crownwood.DotNetMagic.Controls.Node FindMqttTopicNode(MqttLevelConfiguration level, int topicIndex)
	{
		if (level == null)
		{
			return null;
		}
		if (topicIndex < 0)
		{
			return null;
		}
		//mqtt level nach knoten duchsuchen
		foreach (Crownwood.DotNetMagic.Controls.Node mqttlevelnode in tree.Nodes)
		{
			// Only root nodes are searched; the topics node is found by tag type and the topic
			// picked by position.
			ibalc ibalcnode = mqttlevelnode.Tag as ibalc;
			//suche nach level
			if (ibalcnode != null)
			{
				//prüfen und danach messreihe prüfen
				ibagr ibagrmodel = ibalcnode.Data;
				if ((ibagrmodel != null) && (ibagrmodel.ibal == level))
				{
					if (mqttlevelnode.Nodes == null || mqttlevelnode.Nodes.Count < 1)
						return null;
					//emu interner topic knoten
					Crownwood.DotNetMagic.Controls.Node emuinterntopicsnode = null;
					foreach (Crownwood.DotNetMagic.Controls.Node current in mqttlevelnode.Nodes)
					{
						if (current.Tag is ibald)
						{
							emuinterntopicsnode = current;
							break;
						}
					}
					//prüfen ob emu node null ist..
					if (emuinterntopicsnode?.Nodes == null)
						return null;
					//...und topic auswählen
					if ((topicIndex >= 0) && (topicIndex < emuinterntopicsnode.Nodes.Count))
						return emuinterntopicsnode.Nodes[topicIndex];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Selects a MQTT node in the data store configuration
	/// </summary>
	/// <param name="level">Configuration</param>
	/// <param name="topicIndex">Node index</param>
	public void SelectMqttTopic(MqttLevelConfiguration level, int topicIndex)
	{
		// Nothing is selected when no matching topic node exists.
		Crownwood.DotNetMagic.Controls.Node node = FindMqttTopicNode(level, topicIndex);
		if (node != null)
			tree.SelectedNode = node;
	}

	internal void SelectNodeByText(string text)
	{
		// Walks nodes through NextNode like SelectNodeByKey but matches on the displayed text and
		// selects through the node.
		Crownwood.DotNetMagic.Controls.Node node = this.tree.GetFirstNode();
		while (node != null && node.Text != text)
		{
			node = node.NextNode;
		}
		if (node != null)
		{
			node.Select();
		}
	}

	/// <summary>
	/// Searches root nodes whose tag is of type TNode and selects every one whose selector result
	/// is the same object as item; with several matches the last one stays selected.
	/// </summary>
	internal void SelectNode<TItem, TNode>(TItem item, Func<ibagr, TItem> selector) where TItem : class where TNode : ibajq
	{
		if (item == null)
		{
			return;
		}
		foreach (object obj in this.tree.Nodes)
		{
			Crownwood.DotNetMagic.Controls.Node node = (Crownwood.DotNetMagic.Controls.Node)obj;
			TNode treeItem = node.Tag as TNode;
			if (treeItem != null)
			{
				ibagr model = treeItem.Data;
				if (model != null && selector.Invoke(model) == item)
				{
					node.Select();
				}
			}
		}
	}

	/// <summary>
	/// field for deciding, whether the performance node in the tree is visible or not
	/// </summary>
	private bool showPerformanceNode = false;

	/// <summary>
	/// The flag outlives rebuilds, because BuildTree reads it when it recreates the node.
	/// </summary>
	internal void ShowPerformanceNode()
	{
		this.showPerformanceNode = true;

		if (this.performanceNode != null)
		{
			this.performanceNode.Visible = true;
			this.performanceNode.Parent?.Expand();
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <returns>wether the action should be continued (true) or aborted (false)</returns>
	private bool AskUnlockDataStores()
	{
		// Without locked levels the action may go on. With locked levels, users with the right to
		// change them are asked yes or no; others get an error and the action stops.
		if (config.HasLockedLevels())
		{
			if (this.rightsProvider.ibaa.HasRight(PdaServerRightsFlag.ChangeLockedDataStores))
			{
				bool yes = (MessageBox.Show(this, ibalm.ibaa("ErrCommandNotAllowedAskUnlockDataStores"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
				if (!yes)
					return false;
			}
			else
			{
				MessageBox.Show(this, ibalm.ibaa("ErrCommandNotAllowedForLockedDataStores"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Handles clicking on create new toolbar item
	/// </summary>
	/// <param name="toolStrip"></param>
	/// <param name="e"></param>
	private void OnNewClick(object toolStrip, EventArgs e)
	{
		//ask to unlock when necessary or quit
		if (!AskUnlockDataStores())
			return;

		//Ask the users to choose the option they want
		string choose = Resources.NewConfigEmpty + "|" + Resources.NewConfigDefault;
		// The two command-box choices are separated by "|", and literal "\n" sequences in the
		// resources become line breaks. Choice 0 means empty configuration, 1 default; a negative
		// result means cancelled.
		choose = choose.Replace("\\n", "\n");
		int x = cTaskDialog.ShowCommandBox(this, tbNew.Text, Resources.NewConfigTaskMain, "", "", "", "", choose, true, eSysIcons.Question, eSysIcons.Warning);

		//if it wasn't cancelled, then create the desired option
		if (x >= 0)
		{
			bool emptyConfig = x == 0;
			// A new configuration is derived from the IO configuration; the empty variant drops
			// its standard levels, the default variant prefixes each level name.
			config = new ArchiverConfiguration(ioConfig);
			if (emptyConfig)
			{
				config.Levels = new ArchiverLevelConfiguration[0];
			}
			else
			{
				//Prefix levels with 'archiver'
				for (int i = 0; i < config.Levels.Length; i++)
					config.Levels[i].Name = ibalm.ibaa("ArchiverLevel") + config.Levels[i].Name;
			}

			//Publish the information to all the Archiver GUI elements
			this.SimulationMode = false;
			// A new configuration has no file, and the title shows none.
			this.FileName = "";
			PublishConfiguration();
		}
	}

	/// <summary>
	/// Handles clicking on 'Load a config file' toolbar item.
	/// </summary>
	/// <param name="sender">Object which raised the event, unused.</param>
	/// <param name="e">Event-arguments, unused.</param>
	private void OnLoadClick(object sender, System.EventArgs e)
	{
		//ask to unlock when necessary or quit
		if (!this.AskUnlockDataStores())
			return;

		//Retrieve the file that needs to be load
		if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
		{
			// Loads a configuration file into the editor; a null result and parse errors both end
			// in an error box, and the cursor is reset in either case.
			try
			{
				Cursor = Cursors.WaitCursor;
				// Repaints so the wait cursor and dialog are updated before the possibly slow
				// load.
				Update();

				// The selected path is kept so the same node can be reselected in the rebuilt
				// tree.
				string url = GetSelectedPath();

				ArchiverConfiguration loadedConfig = LoadConfigFromFile(openFileDialog.FileName);
				if (loadedConfig == null)
					throw new Exception(ibalm.ibaa("InvalidConfigZip"));

				config = loadedConfig;
				FileName = openFileDialog.FileName;
				SimulationMode = false;
				PublishConfiguration();
				SelectPath(url);
			}
			catch (qualelia.Server.Archiver.InvalidArchiverConfigurationException bre)
			{
				string text2 = bre.Message;
				MessageBox.Show(this, text2, "Error loading Archiver configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(this, (ex2.Message), "Error loading Archiver configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			Cursor = Cursors.Default;
		}
	}

	/// <summary>
	/// A zip file is searched for the entry "CurrentDataStoreConfig.ds" and yields null when that
	/// entry is missing; any other file is read as XML. Configurations flagged as V6 get their
	/// section names converted through the current IO configuration.
	/// </summary>
	private ArchiverConfiguration LoadConfigFromFile(string path)
	{
		ArchiverConfiguration result = null;
		if (string.Compare(Path.GetExtension(path), ".zip", true) == 0)
		{
			using (ZipFile zipFile = new ZipFile(path))
			{
				var entry = zipFile.GetEntry("CurrentDataStoreConfig.ds");
				if (entry != null)
				{
					Stream inputStream = zipFile.GetInputStream(entry);
					XmlDocument configXml = new XmlDocument();
					configXml.Load(inputStream);
					result = qualelia.Server.Archiver.ArchiverConfiguration.LoadFromXml(configXml);
				}
			}
		}
		else
			result = qualelia.Server.Archiver.ArchiverConfiguration.LoadFromXml(path);

		if (result != null && result.WasV6Config)
			result.ConvertTechnostrings(ioConfig.ConvertTechnostringSectionNamesToIds);

		return result;
	}

	private void OnSaveClick(object sender, EventArgs e)
	{
		// The shown panel's edits are applied before saving, and the current file name is
		// proposed.
		this.ApplyActivePanel();
		this.saveFileDialog.FileName = this.fileName;
		if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
		{
			try
			{
				this.SaveConfigToFile(this.saveFileDialog.FileName);
				this.FileName = this.saveFileDialog.FileName;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.tbSave.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}

	/// <summary>
	/// Runs only when the chosen file already exists; zip files get a message about replacing the
	/// configuration inside the project, other files a plain overwrite question. Answering No keeps
	/// the save dialog open.
	/// </summary>
	private void OnSaveFileOk(object sender, CancelEventArgs e)
	{
		string path = this.saveFileDialog.FileName;
		if (!File.Exists(path))
		{
			return;
		}
		string message;
		if (string.Compare(Path.GetExtension(path), ".zip", true) == 0)
		{
			message = ibalm.ibaa("OverwriteArchInProject", path);
		}
		else
		{
			message = ibalm.ibaa("OverwriteFile", path);
		}
		if (MessageBox.Show(this, message, this.saveFileDialog.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
		{
			e.Cancel = true;
		}
	}

	/// <summary>
	/// For zip targets the configuration is written as indented UTF-8 XML into memory, then stored
	/// as the single entry "CurrentDataStoreConfig.ds". Other targets get the XML written directly.
	/// </summary>
	private void SaveConfigToFile(string path)
	{
		if (string.Compare(Path.GetExtension(path), ".zip", true) == 0)
		{
			MemoryStream memoryStream = new MemoryStream();
			// CloseOutput is false so closing the writer flushes it but leaves the memory stream
			// open for the zip step.
			XmlWriterSettings settings = new XmlWriterSettings
			{
				CloseOutput = false,
				Indent = true,
				Encoding = System.Text.Encoding.UTF8
			};
			XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings);
			this.config.SaveToXml(xmlWriter, false);
			xmlWriter.Close();
			// The stream is rewound because the zip code reads it from its current position.
			memoryStream.Seek(0L, SeekOrigin.Begin);
			if (File.Exists(path))
			{
				using (ZipFile zipFile = new ZipFile(path))
				{
					// An existing zip is updated in place, adding the configuration entry and
					// keeping its other entries.
					zipFile.BeginUpdate();
					zipFile.Add(new StaticDataSource(memoryStream), "CurrentDataStoreConfig.ds");
					zipFile.CommitUpdate();
					return;
				}
			}
			using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(path)))
			{
				// A new zip gets compression level 7 and no Zip64 extensions.
				zipOutputStream.SetLevel(7); // 0 - store only to 9 - means best compression
				zipOutputStream.UseZip64 = UseZip64.Off; // don't use zip64, since we just save a small xml file
				zipOutputStream.PutNextEntry(new ZipEntry("CurrentDataStoreConfig.ds"));
				// GetBuffer may be longer than the data, so only Length bytes are written.
				zipOutputStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
				return;
			}
		}
		this.config.SaveToXml(path);
	}

	/// <summary>
	/// Handles clicking on Move up... toolbar item.
	/// </summary>
	/// <param name="toolstrip">Object which raised the event.</param>
	/// <param name="e">Event-arguments, unused.</param>
	private void OnMoveClick(object toolstrip, EventArgs e)
	{
		// Both move buttons share this handler; the sender tells the direction, and the tag type
		// of the selected root node tells which level list is reordered.
		Crownwood.DotNetMagic.Controls.Node node = this.tree.SelectedNode;
		if (node == null)
		{
			return;
		}
		bool flag = (toolstrip == this.tbMoveUp);
		ibajr levelNode = node.Tag as ibajr;
		if (levelNode != null)
		{
			this.MoveLevel<ArchiverLevelConfiguration>(levelNode.Data.ibab.Levels, levelNode.Data.ibac, node, flag);
			return;
		}
		ibakk hdLevelNode = node.Tag as ibakk;
		if (hdLevelNode != null)
		{
			this.MoveLevel<HDArchiverLevelConfiguration>(hdLevelNode.Data.ibab.HDLevels, hdLevelNode.Data.ibaf, node, flag);
			return;
		}
		ibakr dbLevelNode = node.Tag as ibakr;
		if (dbLevelNode != null)
		{
			this.MoveLevel<DBLevelConfiguration>(dbLevelNode.Data.ibab.DBLevels, dbLevelNode.Data.ibah, node, flag);
			return;
		}
		ibakv kafkaLevelNode = node.Tag as ibakv;
		if (kafkaLevelNode != null)
		{
			this.MoveLevel<KafkaLevelConfiguration>(kafkaLevelNode.Data.ibab.KafkaLevels, kafkaLevelNode.Data.ibaj, node, flag);
			return;
		}
		ibala mindSphereLevelNode = node.Tag as ibala;
		if (mindSphereLevelNode != null)
		{
			this.MoveLevel<MindSphereLevelConfiguration>(mindSphereLevelNode.Data.ibab.MindSphereLevels, mindSphereLevelNode.Data.ibai, node, flag);
			return;
		}
		ibalc mqttLevelNode = node.Tag as ibalc;
		if (mqttLevelNode != null)
		{
			this.MoveLevel<MqttLevelConfiguration>(mqttLevelNode.Data.ibab.MqttLevels, mqttLevelNode.Data.ibal, node, flag);
		}
	}

	/// <summary>
	/// Swaps item with its neighbour in the list, then moves the neighbour's tree node to the other
	/// side of node. For moving up from list index 2: list[2] takes list[1] and list[1] becomes
	/// item; the previous sibling is removed and reinserted at node.Index + 1, right after node.
	/// The neighbour must exist, which UpdateMoveButtons ensures by disabling the buttons at either
	/// end.
	/// </summary>
	private void MoveLevel<T>(IList<T> list, T item, Crownwood.DotNetMagic.Controls.Node node, bool up)
	{
		int num = list.IndexOf(item);
		if (num < 0)
		{
			return;
		}
		int num2 = up ? (num - 1) : (num + 1);
		list[num] = list[num2];
		list[num2] = item;

		Crownwood.DotNetMagic.Controls.Node treeNode = up ? node.PreviousSiblingNode : node.NextSiblingNode;
		this.tree.Nodes.Remove(treeNode);
		this.tree.Nodes.Insert(up ? (node.Index + 1) : node.Index, treeNode);

		this.UpdateMoveButtons();

		// The shown panel is reloaded so it reflects the new order.
		this.RefreshActivePanel();
	}

	private void UpdateMoveButtons()
	{
		Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;

		// Only root level nodes can be moved, and only within the list of their own level type.
		if (selectedNode != null && selectedNode.Parent == null)
		{
			//level
			ibajr levelNode = selectedNode.Tag as ibajr;
			if (levelNode != null)
			{
				int index = Array.IndexOf(levelNode.Data.ibab.Levels, levelNode.Data.ibac);
				// Up needs an earlier entry, down a later one in the same list.
				this.tbMoveUp.Enabled = (index > 0);
				this.tbMoveDown.Enabled = (index >= 0 && index < levelNode.Data.ibab.Levels.Length - 1);
				return;
			}
			//hd level
			ibakk hdLevelNode = selectedNode.Tag as ibakk;
			if (hdLevelNode != null)
			{
				int index2 = hdLevelNode.Data.ibab.HDLevels.IndexOf(hdLevelNode.Data.ibaf);
				this.tbMoveUp.Enabled = (index2 > 0);
				this.tbMoveDown.Enabled = (index2 >= 0 && index2 < hdLevelNode.Data.ibab.HDLevels.Count - 1);
				return;
			}
			//db level
			ibakr dbLevelNode = selectedNode.Tag as ibakr;
			if (dbLevelNode != null)
			{
				int index3 = dbLevelNode.Data.ibab.DBLevels.IndexOf(dbLevelNode.Data.ibah);
				this.tbMoveUp.Enabled = (index3 > 0);
				this.tbMoveDown.Enabled = (index3 >= 0 && index3 < dbLevelNode.Data.ibab.DBLevels.Count - 1);
				return;
			}
			//kafka level
			ibakv kafkaLevelNode = selectedNode.Tag as ibakv;
			if (kafkaLevelNode != null)
			{
				int index4 = kafkaLevelNode.Data.ibab.KafkaLevels.IndexOf(kafkaLevelNode.Data.ibaj);
				this.tbMoveUp.Enabled = (index4 > 0);
				this.tbMoveDown.Enabled = (index4 >= 0 && index4 < kafkaLevelNode.Data.ibab.KafkaLevels.Count - 1);
				return;
			}
			ibala mindSphereLevelNode = selectedNode.Tag as ibala;
			if (mindSphereLevelNode != null)
			{
				int index4 = mindSphereLevelNode.Data.ibab.MindSphereLevels.IndexOf(mindSphereLevelNode.Data.ibai);
				this.tbMoveUp.Enabled = (index4 > 0);
				this.tbMoveDown.Enabled = (index4 >= 0 && index4 < mindSphereLevelNode.Data.ibab.MindSphereLevels.Count - 1);
				return;
			}
			ibalc mqttLevelNode = selectedNode.Tag as ibalc;
			if (mqttLevelNode != null)
			{
				int index4 = mqttLevelNode.Data.ibab.MqttLevels.IndexOf(mqttLevelNode.Data.ibal);
				this.tbMoveUp.Enabled = (index4 > 0);
				this.tbMoveDown.Enabled = (index4 >= 0 && index4 < mqttLevelNode.Data.ibab.MqttLevels.Count - 1);
				return;
			}
		}
		this.tbMoveUp.Enabled = false;
		this.tbMoveDown.Enabled = false;
	}

	private void OnOkClick(object sender, System.EventArgs e)
	{
		this.ApplyConfiguration(true);
	}

	private void OnApplyClick(object sender, System.EventArgs e)
	{
		this.ApplyConfiguration(false);
	}

	/// <summary>
	/// Applies through the apply dialog when connected. If nothing differs from the server the user
	/// is asked whether to apply anyway; that box can be turned off, and its stored answer defaults
	/// to No. Declining with OK closes the dialog as accepted. When disconnected nothing is applied
	/// and the dialog stays open.
	/// </summary>
	private void ApplyConfiguration(bool closeDialog)
	{
		this.ApplyActivePanel();
		bool flag = false;
		if (this.Server.Connected)
		{
			if (!this.IsConfigurationModified())
			{
				DialogResult dialogResult = iomh.ioma("Software\\qualelia\\cytaRio\\Client\\MessageBoxes", "DoNotShowArchiverConfigurationNotModifiedOnOK", DialogResult.No, ibalm.ibaa("DoNotAskMeAgain"),
					this, ibalm.ibaa("ConfigurationNotModifiedStillApply"),
					this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, false);
				if (dialogResult != DialogResult.Yes)
				{
					if (closeDialog)
					{
						closeConfirmed = true;
						base.DialogResult = DialogResult.OK;
					}
					return;
				}
			}
			ibaq applyDialog = new ibaq(this.Server);
			// The apply dialog gets the configuration by reference, so it may replace it; the tree
			// is republished afterwards and the selection restored by path.
			flag = applyDialog.ibaa(ref this.config);
			applyDialog.Dispose();
			string url = this.GetSelectedPath();

			this.SimulationMode = false;
			this.PublishConfiguration();
			this.SelectPath(url);
		}

		// Only a successful apply closes the dialog for OK; closeConfirmed is not set, so
		// OnDialogClosing still calls ConfirmClose, which compares with the server again.
		if (flag && closeDialog)
		{
			base.DialogResult = DialogResult.OK;
		}
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
		// Closing goes through OnDialogClosing, which asks about unapplied changes.
		base.Close();
	}

	/// <summary>
	/// Method which matches the internal archiverconfig with that one in the pda server
	/// </summary>
	private bool ConfirmClose()
	{
		// Asks about unapplied changes only when connected, allowed to write, not read-only, not
		// simulating and different from the server. Yes applies and closes on success, otherwise
		// republishes and stays; No discards; Cancel stays open.
		ApplyActivePanel();
		bool writeRights = this.rightsProvider.ibaa.HasRight(PdaServerRightsFlag.SetNewDataStoreConfig);
		if (this.Server.Connected && writeRights && !this.isReadOnly && !this.SimulationMode && this.IsConfigurationModified())
		{
			string text = ibalm.ibaa("ConfigurationModifiedApply");
			DialogResult dialogResult = MessageBox.Show(this, text, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
			if (dialogResult == DialogResult.Yes)
			{
				ibaq applyDialog = new ibaq(this.Server);
				bool result = applyDialog.ibaa(ref this.config);
				applyDialog.Dispose();

				if (result)
				{
					this.closeConfirmed = true;
					return true;
				}
				string url = this.GetSelectedPath();
				this.SimulationMode = false;
				this.PublishConfiguration();
				this.SelectPath(url);
				return false;
			}
			else
			{
				if (dialogResult == DialogResult.No)
				{
					this.closeConfirmed = true;
					return true;
				}

				// Cancel with Shift held also dumps both configurations to the temp folder.
				if (Control.ModifierKeys.HasFlag(Keys.Shift))
					SaveDebugConfigs();

				return false;
			}
		}
		else
		{
			this.closeConfirmed = true;
			return true;
		}
	}

	private void OnDialogClosing(object sender, CancelEventArgs e)
	{
		// cancelNextClose vetoes exactly one close and then resets itself.
		if (cancelNextClose)
		{
			cancelNextClose = false;
			e.Cancel = true;
			return;
		}
		//anfrage
		if (!this.closeConfirmed)
		{
			// ConfirmClose runs only when closing has not been decided already.
			e.Cancel = !this.ConfirmClose();
		}
		//saving
		if (!e.Cancel)
		{
			// Layout, tree width, selected path and node expansion states are stored only when the
			// close really happens.
			FormStateSerializer.SaveSettings(this, "Archiver");
			Profiler.WriteProfileInt("Archiver", "TreeWidth", this.tree.Width);

			string selectedNode = GetSelectedPath();
			if (selectedNode != null)
				Profiler.WriteProfileString("Archiver", "SelectedNode", selectedNode);

			List<string> registryStrings = iomi.ioma(tree);
			// A failure writing node states is only logged and does not stop the close.
			try
			{
				Profiler.WriteProfileMultiString("Archiver", "NodeStates", registryStrings.ToArray());
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error writing {0} data store manager node states to the registry: {1}", registryStrings.Count, ex.Message);
			}

			// The editing session opened in the constructor is closed only when it was started,
			// which left the dialog editable.
			if (!isReadOnly)
				(Server.Archiver as IArchiverCompressedXml).StopEditing();

			this.ReleaseDiagnoseProvider();
		}
	}

	/// <summary>
	/// remove the enter key as accept button for the dialog box
	/// </summary>
	internal void RemoveDefaultButtons(bool includeCancel)
	{
		// Removes the form's Enter key button, and optionally its Escape key button.
		AcceptButton = null;
		if (includeCancel)
		{
			CancelButton = null;
		}
	}

	/// <summary>
	/// resets the enter key as the accept button for the dialog box
	/// </summary>
	internal void RestoreDefaultButtons(bool includeCancel)
	{
		// Puts back the Enter button, and optionally the Escape button, removed by
		// RemoveDefaultButtons.
		AcceptButton = btOK;
		if (includeCancel)
		{
			CancelButton = btCancel;
		}
	}

	private void UpdateOkButtons()
	{
		// With no configuration loaded, compatibility is not held against the buttons; simulation
		// or read-only mode still disables them.
		bool flag = config == null || config.IsVersionCompatible;
		btOK.Enabled = (!simulationMode && !isReadOnly && flag);
		btApply.Enabled = btOK.Enabled;
	}

	public void ApplyActivePanel()
	{
		// An iomeg panel gets iomay and is set visible again.
		if (this.pnlContainer.Controls.Count > 0)
		{
			if (this.pnlContainer.Controls[0] is iomeg)
			{
				(this.pnlContainer.Controls[0] as iomeg).iomay();
				this.pnlContainer.Controls[0].Visible = true;
			}
		}
	}

	/// <summary>
	/// refreshes the active panel with the data of the selected node in the tree of the datastore manager
	/// </summary>
	private void RefreshActivePanel()
	{
		// Reloads the shown iomeg panel with the data of the selected item, calling iomay before
		// iomax; nothing happens without a panel or a tree item.
		if (this.pnlContainer.Controls.Count == 0)
			return;

		ibajq selectedItem = tree.SelectedNode?.Tag as ibajq;
		if (selectedItem == null)
			return;

		if (pnlContainer.Controls[0] is iomeg editor)
		{
			editor.iomay();
			editor.iomax(selectedItem.Data);
		}
	}

	/// <summary>
	/// Method which adds a new data store to the actual archiver configuration
	/// </summary>
	/// <param name="sender">the event sender, unused</param>
	/// <param name="e">the event args, unused</param>
	private void OnAddDataStoreClick(object sender, System.EventArgs e)
	{
		// Context-menu entry point; the result of AddDataStore is not needed here.
		this.AddDataStore();
	}

	/// <summary>
	/// Adds a new data store to the actual archiver configuration
	/// </summary>
	/// <returns>sucess</returns>
	private bool AddDataStore()
	{
		// Lets the user pick a store type, adds a level of that type, rebuilds the tree and
		// selects the new level by its name. Returns false only when the type dialog is cancelled.
		CommitActivePanel();

		// Holding Shift offers every store type regardless of licenses.
		bool allTypes = Control.ModifierKeys.HasFlag(Keys.Shift);
		config.CountActiveLicenses(dataStoreLicenses, logicStoreLicenses, out int datastores, out int logicStores);

		// DataStoreType values are combined as flags; licensed types are OR-ed in below.
		DataStoreType active = allTypes
			? (DataStoreType.Normal | DataStoreType.Qdr | DataStoreType.HdTime | DataStoreType.HdEvent | DataStoreType.HdLength
				| DataStoreType.DbTime | DataStoreType.KafkaTime | DataStoreType.MindSphereTime | DataStoreType.Mqtt)
			: 0;
		//add the licensed types
		foreach (DataStoreType y in Enum.GetValues(typeof(DataStoreType)))
			if (IsStoreTypeLicensed(y))
				active |= y;

		// Only one QDR level can exist, so the type is removed once one is present.
		if (this.config.QdrLevel != null)
			active &= ~DataStoreType.Qdr;

		DataStoreType selectedType;
		// The dialog receives the allowed types and the used and available data-store and
		// logic-store counts.
		using (ibain dialog = new ibain(active, datastores, dataStoreLicenses, logicStores, logicStoreLicenses))
		{
			if (dialog.ShowDialog(this) != DialogResult.OK)
			{
				return false;
			}
			selectedType = dialog.SelectedType;
		}
		string text2 = "";
		switch (selectedType)
		{
			case DataStoreType.Normal:
				text2 = this.AddStandardLevel();
				break;
			case DataStoreType.Qdr:
				text2 = this.AddQdrLevel();
				break;
			case DataStoreType.HdTime:
				text2 = this.AddHdTimeLevel();
				break;
			case DataStoreType.HdEvent:
				text2 = this.AddHdEventLevel();
				break;
			case DataStoreType.HdLength:
				text2 = this.AddHdLengthLevel();
				break;
			case DataStoreType.DbTime:
				text2 = this.AddDbTimeLevel();
				break;
			case DataStoreType.KafkaTime:
				text2 = this.AddKafkaLevel();
				break;
			case DataStoreType.MindSphereTime:
				text2 = this.AddMindSphereLevel();
				break;
			case DataStoreType.Mqtt:
				text2 = this.AddMqttLevel();
				break;
		}
		// Expansion states are captured before the rebuild and applied again after selecting the
		// new node.
		List<string> treenodeStates = iomi.ioma(tree);
		this.BuildTree();
		Crownwood.DotNetMagic.Controls.Node node = null;
		foreach (object obj in this.tree.Nodes)
		{
			Crownwood.DotNetMagic.Controls.Node node2 = (Crownwood.DotNetMagic.Controls.Node)obj;
			// The new root node is found by the name the Add method returned; the first root with
			// that text wins.
			if (node2.Text == text2)
			{
				node = node2;
				break;
			}
		}
		this.tree.SelectedNode = node;
		iomi.ioma(tree, treenodeStates);
		if (node != null)
		{
			node.Expand();

			// For QDR and HD length levels the measuring-locations child is expanded too.
			if (selectedType == DataStoreType.Qdr || selectedType == DataStoreType.HdLength)
			{
				if (node.Nodes.Count > 0)
					node.Nodes[0].Expand();
			}
		}

		return true;
	}

	private string AddStandardLevel()
	{
		// AddLevel creates a standard level from the IO configuration; its name is then prefixed.
		ArchiverLevelConfiguration archiverLevelConfiguration = this.config.AddLevel(this.ioConfig);
		archiverLevelConfiguration.Name = ibalm.ibaa("ArchiverLevel") + archiverLevelConfiguration.Name;
		return archiverLevelConfiguration.Name;
	}

	/// <summary>
	/// Creates the single QDR level, replacing any existing one. Two length profiles are added when
	/// missing: with unit "m" these are "1m", length-based only, and "1m + As is", time- and
	/// length-based, both with Lengthbase 1000.
	/// </summary>
	private string AddQdrLevel()
	{
		QdrLevelConfiguration qdrLevelConfiguration = new QdrLevelConfiguration();
		config.QdrLevel = qdrLevelConfiguration;

		bool profileAdded = false;
		string textLength = "1" + UnitOfLength;

		if (config.GetProfile(textLength) == null)
		{
			Profile profile = Profile.CreateProfile(textLength, qualelia.Server.Archiver.ProfileType.Length, false);
			profile.TimeBased = false;
			profile.LengthBased = true;
			profile.Lengthbase = 1000;
			config.Profiles.Add(profile);
			profileAdded = true;
		}

		string text2 = "1" + UnitOfLength + " + As is";
		if (config.GetProfile(text2) == null)
		{
			Profile profile2 = Profile.CreateProfile(text2, qualelia.Server.Archiver.ProfileType.Length, false);
			profile2.TimeBased = true;
			profile2.LengthBased = true;
			profile2.Lengthbase = 1000;
			config.Profiles.Add(profile2);
			profileAdded = true;
		}

		// Profile panels are updated only when a profile was added.
		if (profileAdded)
			UpdateProfiles();

		return qdrLevelConfiguration.Name;
	}

	private string AddHdTimeLevel()
	{
		HDArchiverLevelConfiguration hdarchiverLevelConfiguration = new HDTimeArchiverLevelConfiguration();

		config.HDLevels.Add(hdarchiverLevelConfiguration);

		// The number appended to the name is the count of HD time levels including the new one, so
		// adding to one existing gives " 2".
		int num = 0;
		foreach (HDArchiverLevelConfiguration hdarchiverLevelConfiguration2 in config.HDLevels)
		{
			if (hdarchiverLevelConfiguration2.StoreType == DataStoreType.HdTime)
			{
				num++;
			}
		}
		hdarchiverLevelConfiguration.Name = ibalm.ibaa("HDDataStore") + " " + num.ToString();
		return hdarchiverLevelConfiguration.Name;
	}

	private string AddHdEventLevel()
	{
		HDArchiverLevelConfiguration hdarchiverLevelConfiguration = new HDEventArchiverLevelConfiguration();

		config.HDLevels.Add(hdarchiverLevelConfiguration);

		// Numbered the same way as HD time levels, counting HD event levels only.
		int num = 0;
		foreach (HDArchiverLevelConfiguration hdarchiverLevelConfiguration2 in config.HDLevels)
		{
			if (hdarchiverLevelConfiguration2.StoreType == DataStoreType.HdEvent)
			{
				num++;
			}
		}
		hdarchiverLevelConfiguration.Name = ibalm.ibaa("HdEventDatastore") + " " + num.ToString();
		return hdarchiverLevelConfiguration.Name;
	}

	/// <summary>
	/// static counter of HD measuring locations
	/// </summary>
	private static int hdMlIdCounter = 1;

	private string AddHdLengthLevel()
	{
		// The default profile "HD_1" plus the unit is created only when no HD length profile
		// exists and the name is still free.
		bool flag = true;
		foreach (Profile profile in config.Profiles)
		{
			if (profile.ProfileType == qualelia.Server.Archiver.ProfileType.HDLengthArchiver)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			string text = "HD_1" + UnitOfLength;
			if (config.GetProfile(text) == null)
			{
				Profile profile = Profile.CreateProfile(text, qualelia.Server.Archiver.ProfileType.HDLengthArchiver, false);
				profile.TimeBased = false;
				profile.LengthBased = true;
				profile.Lengthbase = 1000;
				config.Profiles.Add(profile);
				this.UpdateProfiles();
			}
		}

		HDArchiverLevelConfiguration hdArchiverLevelConfiguration = new HDLengthArchiverLevelConfiguration();

		HDMeasuringLocation hdMeasuringLocation = new HDMeasuringLocation();
		// Locally created HD locations get negative ids from a counter shared by all instances:
		// -1, -2 and so on. Locations picked from a store keep their own ids.
		hdMeasuringLocation.Id = -hdMlIdCounter++;
		hdMeasuringLocation.Name = "ML1";
		((HDLengthArchiverLevelConfiguration)hdArchiverLevelConfiguration).MLs.Add(hdMeasuringLocation);

		config.HDLevels.Add(hdArchiverLevelConfiguration);

		// Numbered by the count of HD length levels, including the new one.
		int num = 0;
		foreach (HDArchiverLevelConfiguration hdArchiverLevelConfiguration2 in config.HDLevels)
		{
			if (hdArchiverLevelConfiguration2.StoreType == DataStoreType.HdLength)
			{
				num++;
			}
		}
		hdArchiverLevelConfiguration.Name = ibalm.ibaa("HdLengthDatastore") + " " + num.ToString();
		return hdArchiverLevelConfiguration.Name;
	}

	private string AddDbTimeLevel()
	{
		DBLevelConfiguration dblevelConfiguration = new DBTimeLevelConfiguration();

		config.DBLevels.Add(dblevelConfiguration);

		// Numbered by the count of DB time levels, including the new one.
		int num = 0;
		foreach (DBLevelConfiguration hdarchiverLevelConfiguration2 in config.DBLevels)
		{
			if (hdarchiverLevelConfiguration2.StoreType == DataStoreType.DbTime)
			{
				num++;
			}
		}
		dblevelConfiguration.Name = ibalm.ibaa("DBTimeDatastore") + " " + num.ToString();
		return dblevelConfiguration.Name;
	}

	private string AddKafkaLevel()
	{
		KafkaLevelConfiguration kafkaLevelConfiguration = new KafkaTimeLevelConfiguration();

		config.KafkaLevels.Add(kafkaLevelConfiguration);

		// Numbered by the count of Kafka time levels, including the new one.
		int num = 0;
		foreach (KafkaLevelConfiguration hdarchiverLevelConfiguration2 in config.KafkaLevels)
		{
			if (hdarchiverLevelConfiguration2.StoreType == DataStoreType.KafkaTime)
			{
				num++;
			}
		}
		kafkaLevelConfiguration.Name = ibalm.ibaa("KafkaTimeDatastore") + " " + num.ToString();
		return kafkaLevelConfiguration.Name;
	}

	private string AddMindSphereLevel()
	{
		MindSphereLevelConfiguration mindLevelConfiguration = new MindSphereLevelConfiguration();

		config.MindSphereLevels.Add(mindLevelConfiguration);

		// Numbered by the count of MindSphere levels, including the new one.
		int num = 0;
		foreach (MindSphereLevelConfiguration mindarchiverLevelConfiguration2 in config.MindSphereLevels)
		{
			if (mindarchiverLevelConfiguration2.StoreType == DataStoreType.MindSphereTime)
			{
				num++;
			}
		}
		mindLevelConfiguration.Name = ibalm.ibaa("MindSphereTimeDataStore") + " " + num.ToString();
		return mindLevelConfiguration.Name;
	}

	private string AddMqttLevel()
	{
		MqttLevelConfiguration mqttLevelConfiguration = new MqttLevelConfiguration();

		config.MqttLevels.Add(mqttLevelConfiguration);

		// Numbered by the count of MQTT levels, including the new one.
		int num = 0;
		foreach (MqttLevelConfiguration mdServerarchiverLevelConfiguration2 in config.MqttLevels)
		{
			if (mdServerarchiverLevelConfiguration2.StoreType == DataStoreType.Mqtt)
			{
				num++;
			}
		}
		mqttLevelConfiguration.Name = ibalm.ibaa("MqttTimeDatastore") + " " + num.ToString();
		return mqttLevelConfiguration.Name;
	}

	/// <summary>
	/// Adds one or more QDR locations of the kind chosen in the add dialog, at a position that
	/// depends on the kind, then resorts, refills and selects the last new location. Returns false
	/// when the level is locked, the dialog is cancelled or nothing was created.
	/// </summary>
	private bool AddQdrMeasuringLocations(object sender, System.EventArgs e)
	{
		if (config.QdrLevel.Locked)
			return false;

		CommitActivePanel();

		//anfrage
		this.suppressNextDrag = true;
		// suppressNextDrag is set first so the next drag start is ignored after the modal dialog.
		ibajg addDialog = new ibajg(config.QdrLevel);

		if (addDialog.ShowDialog(this) != DialogResult.OK)
		{
			return false;
		}

		int num = addDialog.Amount;
		List<MLConfiguration> liMLs = this.config.QdrLevel.MLs;
		List<MLConfiguration> list2 = new List<MLConfiguration>();
		int num2 = 0;

		// Offsets are inserted right after the reference location. They continue from its offset
		// plus one when it is an offset itself, otherwise from 1: reference offset 3 and amount 2
		// give offsets 4 and 5.
		if (addDialog.Offset)
		{
			MLConfiguration mlconfig = addDialog.ReferrenceML;
			if (mlconfig == null)
			{
				return false;
			}

			num2 = liMLs.IndexOf(mlconfig);

			SignalId signalId = mlconfig.Enable;
			float num3 = 1f;

			if (mlconfig is MLOffsetConfiguration offs)
			{
				num3 = offs.Offset + 1f;
				signalId = mlconfig.Enable;
			}
			else
			{
				// A base reference passes NeverEnable on unchanged and turns any other enable into
				// AlwaysEnable; an offset reference passes its enable on as is.
				signalId = (mlconfig.Enable == MLConfiguration.NeverEnable ? MLConfiguration.NeverEnable : MLConfiguration.AlwaysEnable);
			}

			num2++;
			for (int i = 0; i < num; i++)
			{
				MLOffsetConfiguration mloffsetConfiguration = new MLOffsetConfiguration(num2 + i);
				mloffsetConfiguration.Offset = num3 + (float)i;
				mloffsetConfiguration.Enable = signalId;
				list2.Add(mloffsetConfiguration);
			}
		}
		else if (addDialog.PreWelder)
		{
			// Pre-welders go to the front of the list.
			num2 = 0;

			for (int i = 0; i < num; i++)
			{
				list2.Add(new MLPreWelderConfiguration(i));
			}
		}
		else if (addDialog.Reversing)
		{
			// Other kinds are inserted before the last location, so the current last one stays
			// last: with 3 locations they go in at index 2.
			num2 = Math.Max(0, liMLs.Count - 1);

			for (int i = 0; i < num; i++)
			{
				list2.Add(new MLReversingConfiguration(num2 + i));
			}
		}
		else if (addDialog.Dividing)
		{
			//dividing
			num2 = Math.Max(0, liMLs.Count - 1);

			for (int i = 0; i < num; i++)
			{
				list2.Add(new MLDividingConfiguration(num2 + i));
			}
		}
		else
		{
			num2 = Math.Max(0, liMLs.Count - 1);

			for (int i = 0; i < num; i++)
			{
				list2.Add(new MLConfiguration(num2 + i));
			}
		}
		if (list2.Count == 0)
		{
			return false;
		}
		// The new locations are inserted as a block, then sorted into the list layout.
		liMLs.InsertRange(num2, list2);

		SortMeasuringLocations();
		// The selected node is still the add node, whose parent is the measuring-locations node;
		// the last new location becomes selected.
		FillQdrMeasuringLocations(tree.SelectedNode.Parent, list2[list2.Count - 1]);

		// The selection handler is called directly for the node now selected, so its panel is
		// shown.
		this.OnTreeAfterSelect(this.tree, new Crownwood.DotNetMagic.Controls.NodeEventArgs(this.tree.SelectedNode));
		return true;
	}

	/// <summary>
	/// Adds a product file to the selected QDR location. It always leaves at the last location and
	/// never elsewhere, and its name gets the total number of product files over all QDR locations,
	/// so with two existing ones it ends in " 3".
	/// </summary>
	private void OnAddProductFileClick(object sender, System.EventArgs e)
	{
		Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;
		ibaki mlNode = selectedNode.Tag as ibaki;
		MLConfiguration mlconfig = mlNode?.Data.ibac as MLConfiguration;
		if (mlconfig == null)
		{
			return;
		}

		CommitActivePanel();

		List<MLConfiguration> liMLs = this.config.QdrLevel.MLs;
		//pf
		QdrProductFileConfig qdrProductFileConfig = mlconfig.AddProductFile(true);
		qdrProductFileConfig.LeaveSignal = (mlconfig == liMLs[liMLs.Count - 1] ? QdrProductFileConfig.AlwaysLeaving : QdrProductFileConfig.NeverLeaving);

		int num = liMLs.Sum(x => x.ProductFiles.Count);
		qdrProductFileConfig.Name = qdrProductFileConfig.Name + " " + num.ToString();

		Crownwood.DotNetMagic.Controls.Node parent = selectedNode.Parent;
		// The location nodes are refilled, which recreates the product-file children, then the new
		// file's node is selected.
		this.FillQdrMeasuringLocations(parent, null);
		this.tree.SelectedNode = this.FindProductFileNode(selectedNode, qdrProductFileConfig);
	}

	/// <summary>
	/// Adds an HD location to the HD length level that owns the clicked add node; the location is
	/// picked in FormMeasuringLocation against the level's HD store. Returns false when the parent
	/// is not a locations node or the form is cancelled.
	/// </summary>
	private bool AddHdMeasuringLocation(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
	{
		CommitActivePanel();

		//anfrage
		this.suppressNextDrag = true;
		Crownwood.DotNetMagic.Controls.Node node = e.Node.Parent;
		ibakm mlsNode = node.Tag as ibakm;
		if (mlsNode == null)
		{
			return false;
		}
		HDLengthArchiverLevelConfiguration hdlengthArchiverLevelConfiguration = mlsNode.Data.ibaf as HDLengthArchiverLevelConfiguration;
		if (hdlengthArchiverLevelConfiguration == null)
		{
			return false;
		}

		HDMeasuringLocation hdMl = null;

		List<int> mlIds = new List<int>();
		// Ids already used by the level are passed to the form.
		hdlengthArchiverLevelConfiguration.MLs.ForEach(ml => mlIds.Add(ml.Id));

		HdStoreId storeId = new HdStoreId(hdlengthArchiverLevelConfiguration.HDStoreServerAddress,
			hdlengthArchiverLevelConfiguration.HDStoreServerPort, hdlengthArchiverLevelConfiguration.HDStoreName);

		using (FormMeasuringLocation formML = new FormMeasuringLocation(storeId, mlIds))
		{
			formML.StartPosition = FormStartPosition.CenterParent;
			if (formML.ShowDialog(this) == DialogResult.OK)
			{

				hdMl = new HDMeasuringLocation();
				// A negative id from the form means a new local location with a generated negative
				// id and the name "ML" plus the new count; otherwise the store's id and name are
				// used.
				if (formML.SelectedLocationId < 0)
				{
					hdMl.Id = -hdMlIdCounter++;
					hdMl.Name = "ML" + (hdlengthArchiverLevelConfiguration.MLs.Count + 1).ToString();
				}
				else
				{
					hdMl.Id = formML.SelectedLocationId;
					hdMl.Name = formML.SelectedLocationName;
				}
			}
		}
		if (hdMl == null)
		{
			return false;
		}
		hdlengthArchiverLevelConfiguration.MLs.Add(hdMl);
		this.FillHdMeasuringLocations(node, hdlengthArchiverLevelConfiguration, hdMl);
		this.OnTreeAfterSelect(this.tree, new Crownwood.DotNetMagic.Controls.NodeEventArgs(this.tree.SelectedNode));
		return true;
	}

	/// <summary>
	/// Duplicates the selected level, found by which of its data fields is set, checked in a fixed
	/// order; unsupported types return null and leave the tree unchanged. The tree is rebuilt and
	/// the copy selected by its name.
	/// </summary>
	private void OnCopyClick(object sender, System.EventArgs e)
	{
		Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;
		if (selectedNode == null)
		{
			return;
		}
		ibajq selectedItem = selectedNode.Tag as ibajq;
		if (selectedItem == null)
		{
			return;
		}

		CommitActivePanel();

		string text = null;
		ArchiverConfiguration archiverConfig = selectedItem.Data.ibab;
		if (selectedItem.Data.ibac != null)
		{
			text = this.CopyLevel(archiverConfig, selectedItem.Data.ibac);
		}
		else if (selectedItem.Data.ibaf != null)
		{
			text = this.CopyHdLevel(archiverConfig, selectedItem.Data.ibaf);
		}
		else if (selectedItem.Data.ibah != null)
		{
			text = this.CopyDbLevel(archiverConfig, selectedItem.Data.ibah);
		}
		else if (selectedItem.Data.ibaj != null)
		{
			text = this.CopyKafkaLevel(archiverConfig, selectedItem.Data.ibaj);
		}
		else if (selectedItem.Data.ibai != null)
		{
			text = this.CopyMindSphereLevel(archiverConfig, selectedItem.Data.ibai);
		}
		else if (selectedItem.Data.ibal != null)
		{
			text = this.CopyMqttLevel(archiverConfig, selectedItem.Data.ibal);
		}
		if (text == null)
		{
			return;
		}
		this.BuildTree();
		Crownwood.DotNetMagic.Controls.Node selectedNode2 = null;
		foreach (object obj in this.tree.Nodes)
		{
			Crownwood.DotNetMagic.Controls.Node node = (Crownwood.DotNetMagic.Controls.Node)obj;
			if (node.Text == text)
			{
				selectedNode2 = node;
				break;
			}
		}
		this.tree.SelectedNode = selectedNode2;
	}

	/// <summary>
	/// Deep-copies a standard level by saving it into an XmlDocument and loading a new level from
	/// it, then names it uniquely and appends it.
	/// </summary>
	private string CopyLevel(ArchiverConfiguration archiverConfig, ArchiverLevelConfiguration level)
	{
		XmlDocument xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			level.SaveToXml(xmlWriter, false, archiverConfig, false);
			xmlWriter.WriteEndDocument();
		}

		ArchiverLevelConfiguration archiverLevelConfiguration = new ArchiverLevelConfiguration(archiverConfig.Levels.Length);
		archiverLevelConfiguration.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21, false);
		string text = archiverLevelConfiguration.Name;

		// Strips an earlier copy prefix so copies of copies do not stack prefixes. For a format
		// shaped P{0}Q{1}, a name "P(2) QX" starts with P, the text between the placeholders is Q,
		// and everything after it, "X", is kept.
		string text2 = iocah.ioca("CopyOf");
		int num3 = text2.IndexOf("{0}");
		if (num3 >= 0)
		{
			string text3 = text2.Substring(0, num3);
			if (text.StartsWith(text3))
			{
				string text4 = string.Format(text2.Substring(num3), "", "");
				int num4 = text.IndexOf(text4);
				if (num4 > 0)
				{
					text = text.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool flag2 = true;
		// Tries the copy name without a counter, then "(1) ", "(2) " and so on, until no level in
		// the same list has that name, compared case-insensitively.
		while (flag2)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), text);

			flag2 = false;
			foreach (ArchiverLevelConfiguration archiverLevelConfiguration2 in archiverConfig.Levels)
			{
				if (string.Compare(archiverLevelConfiguration2.Name, text5, true) == 0)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				num5++;
			}
		}

		archiverLevelConfiguration.Name = text5;
		archiverConfig.AddLevel(archiverLevelConfiguration);
		return text5;
	}

	/// <summary>
	/// Same XML round trip for HD levels, wrapped in an "HDArchiverLevel" element; the copy is
	/// created as the same HD subtype, and other store types abort the copy with null.
	/// </summary>
	private string CopyHdLevel(ArchiverConfiguration archiverConfig, HDArchiverLevelConfiguration level)
	{
		XmlDocument xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("HDArchiverLevel");
			level.SaveToXml(xmlWriter, false);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		HDArchiverLevelConfiguration archiverLevelConfiguration = null;
		switch (level.StoreType)
		{
			case DataStoreType.HdTime:
				archiverLevelConfiguration = new HDTimeArchiverLevelConfiguration();
				break;
			case DataStoreType.HdEvent:
				archiverLevelConfiguration = new HDEventArchiverLevelConfiguration();
				break;
			case DataStoreType.HdLength:
				archiverLevelConfiguration = new HDLengthArchiverLevelConfiguration();
				break;
		}

		if (archiverLevelConfiguration == null)
			return null;

		archiverLevelConfiguration.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21);
		// The copy gets a new OriginId instead of the source's.
		archiverLevelConfiguration.OriginId = Guid.NewGuid();

		string text = archiverLevelConfiguration.Name;

		string text2 = iocah.ioca("CopyOf");
		int num3 = text2.IndexOf("{0}");
		if (num3 >= 0)
		{
			string text3 = text2.Substring(0, num3);
			if (text.StartsWith(text3))
			{
				string text4 = string.Format(text2.Substring(num3), "", "");
				int num4 = text.IndexOf(text4);
				if (num4 > 0)
				{
					text = text.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool flag2 = true;
		while (flag2)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), text);
			flag2 = false;
			foreach (HDArchiverLevelConfiguration hdarchiverLevelConfiguration2 in archiverConfig.HDLevels)
			{
				if (string.Compare(hdarchiverLevelConfiguration2.Name, text5, true) == 0)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				num5++;
			}
		}
		archiverLevelConfiguration.Name = text5;
		archiverConfig.HDLevels.Add(archiverLevelConfiguration);
		return text5;
	}

	/// <summary>
	/// Same XML round trip for DB levels; only DB time levels are copied, and the copy gets a new
	/// Id.
	/// </summary>
	private string CopyDbLevel(ArchiverConfiguration archiverConfig, DBLevelConfiguration level)
	{
		XmlDocument xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("DBArchiverLevel");
			level.SaveToXml(xmlWriter, false);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		DBLevelConfiguration newL = null;
		switch (level.StoreType)
		{
			case DataStoreType.DbTime:
				newL = new DBTimeLevelConfiguration();
				break;
		}

		if (newL == null)
			return null;

		newL.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21);
		newL.Id = Guid.NewGuid();

		string text = newL.Name;

		string text2 = iocah.ioca("CopyOf");
		int num3 = text2.IndexOf("{0}");
		if (num3 >= 0)
		{
			string text3 = text2.Substring(0, num3);
			if (text.StartsWith(text3))
			{
				string text4 = string.Format(text2.Substring(num3), "", "");
				int num4 = text.IndexOf(text4);
				if (num4 > 0)
				{
					text = text.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool flag2 = true;
		while (flag2)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), text);
			flag2 = false;
			foreach (DBLevelConfiguration hdarchiverLevelConfiguration2 in archiverConfig.DBLevels)
			{
				if (string.Compare(hdarchiverLevelConfiguration2.Name, text5, true) == 0)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				num5++;
			}
		}
		newL.Name = text5;
		archiverConfig.DBLevels.Add(newL);
		return text5;
	}

	/// <summary>
	/// Same XML round trip for MQTT levels; only MQTT store types are copied and the copy gets a
	/// new Id.
	/// </summary>
	private string CopyMqttLevel(ArchiverConfiguration archiverConfig, MqttLevelConfiguration level)
	{
		XmlDocument xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("MqttArchiverLevel");
			level.SaveToXml(xmlWriter, false);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		MqttLevelConfiguration mqttLevelConfiguration = null;
		switch (level.StoreType)
		{
			case DataStoreType.Mqtt:
				mqttLevelConfiguration = new MqttLevelConfiguration();
				break;
		}

		if (mqttLevelConfiguration == null)
			return null;

		// The ClientId the new instance had before loading is kept and put back after loading, so
		// the copy does not take the source's client id.
		string clientId = mqttLevelConfiguration.Settings.ClientId;

		mqttLevelConfiguration.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21);

		mqttLevelConfiguration.Id = Guid.NewGuid();
		mqttLevelConfiguration.Settings.ClientId = clientId;

		string text = mqttLevelConfiguration.Name;

		string text2 = iocah.ioca("CopyOf");
		int num3 = text2.IndexOf("{0}");
		if (num3 >= 0)
		{
			string text3 = text2.Substring(0, num3);
			if (text.StartsWith(text3))
			{
				string text4 = string.Format(text2.Substring(num3), "", "");
				int num4 = text.IndexOf(text4);
				if (num4 > 0)
				{
					text = text.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool flag2 = true;
		while (flag2)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), text);
			flag2 = false;
			foreach (MqttLevelConfiguration mqttLevelConfiguration2 in archiverConfig.MqttLevels)
			{
				if (string.Compare(mqttLevelConfiguration2.Name, text5, true) == 0)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				num5++;
			}
		}
		mqttLevelConfiguration.Name = text5;
		archiverConfig.MqttLevels.Add(mqttLevelConfiguration);
		return text5;
	}

	/// <summary>
	/// Same XML round trip for Kafka levels; only Kafka time levels are copied and the copy gets a
	/// new Id.
	/// </summary>
	private string CopyKafkaLevel(ArchiverConfiguration archiverConfig, KafkaLevelConfiguration level)
	{
		XmlDocument xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("KafkaArchiverLevel");
			level.SaveToXml(xmlWriter, false);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		KafkaLevelConfiguration kafkaLevelConfiguration = null;
		switch (level.StoreType)
		{
			case DataStoreType.KafkaTime:
				kafkaLevelConfiguration = new KafkaTimeLevelConfiguration();
				break;
		}

		if (kafkaLevelConfiguration == null)
			return null;

		kafkaLevelConfiguration.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21);

		kafkaLevelConfiguration.Id = Guid.NewGuid();

		string text = kafkaLevelConfiguration.Name;

		string text2 = iocah.ioca("CopyOf");
		int num3 = text2.IndexOf("{0}");
		if (num3 >= 0)
		{
			string text3 = text2.Substring(0, num3);
			if (text.StartsWith(text3))
			{
				string text4 = string.Format(text2.Substring(num3), "", "");
				int num4 = text.IndexOf(text4);
				if (num4 > 0)
				{
					text = text.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool flag2 = true;
		while (flag2)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), text);
			flag2 = false;
			foreach (KafkaLevelConfiguration kafkalevelConfiguration2 in archiverConfig.KafkaLevels)
			{
				if (string.Compare(kafkalevelConfiguration2.Name, text5, true) == 0)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				num5++;
			}
		}
		kafkaLevelConfiguration.Name = text5;
		archiverConfig.KafkaLevels.Add(kafkaLevelConfiguration);
		return text5;
	}

	/// <summary>
	/// Duplicates MindSphere archiver.
	/// </summary>
	private string CopyMindSphereLevel(ArchiverConfiguration archiverConfig, MindSphereLevelConfiguration level)
	{
		// Same XML round trip for MindSphere levels, wrapped in a "MindSphereArchiverLevel"
		// element; the copy gets a new Id and an empty configuration id.
		var xmlDoc = new XmlDocument();
		using (XmlWriter xmlWriter = xmlDoc.CreateNavigator().AppendChild())
		{
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("MindSphereArchiverLevel");
			level.SaveToXml(xmlWriter, false);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		MindSphereLevelConfiguration newL = null;
		switch (level.StoreType)
		{
			case DataStoreType.MindSphereTime:
				newL = new MindSphereLevelConfiguration();
				break;
		}

		if (newL == null)
			return null;

		newL.LoadFromXml(archiverConfig, xmlDoc.ChildNodes[0], 21);
		newL.Id = Guid.NewGuid();
		newL.ConfigurationId = String.Empty;

		// reset access token and labels. Also reset the signal list, because the signal IDs will change.
		newL.MindSphereExtra.InitialAccessToken = String.Empty;
		newL.MindSphereExtra.RAT = String.Empty;
		newL.MindSphereSignals = new Dictionary<string, ArchiverMindSphereSignal>();
		// The signal list is rebuilt against the current IO configuration after it was emptied.
		newL.SyncSignalLists(ioConfig);

		string newName = newL.Name;

		string iContainsForSomeReason = iocah.ioca("CopyOf");
		int selectedSubstringIndex = iContainsForSomeReason.IndexOf("{0}");
		if (selectedSubstringIndex >= 0)
		{
			string selectedSubstring = iContainsForSomeReason.Substring(0, selectedSubstringIndex);
			if (newName.StartsWith(selectedSubstring))
			{
				string text4 = string.Format(iContainsForSomeReason.Substring(selectedSubstringIndex), "", "");
				int num4 = newName.IndexOf(text4);
				if (num4 > 0)
				{
					newName = newName.Substring(num4 + text4.Length);
				}
			}
		}

		string text5 = "";
		int num5 = 0;
		bool running = true;
		while (running)
		{
			text5 = iocah.ioca("CopyOf", (num5 == 0) ? "" : ("(" + num5.ToString() + ") "), newName);
			running = false;
			foreach (MindSphereLevelConfiguration mindspherelevelConfiguration2 in archiverConfig.MindSphereLevels)
			{
				if (string.Compare(mindspherelevelConfiguration2.Name, text5, true) == 0)
				{
					running = true;
					break;
				}
			}
			if (running)
			{
				num5++;
			}
		}
		newL.Name = text5;
		archiverConfig.MindSphereLevels.Add(newL);
		return text5;
	}

	/// <summary>
	/// The title is cut the same way as UpdateTitle without a file name. The box can be turned off,
	/// in which case Yes is assumed; the first call in this dialog passes true as the last
	/// argument.
	/// </summary>
	private bool ConfirmDelete(string itemName)
	{
		string title = ibalm.ibaa("TitleDataStorage");
		title = title.Remove(title.Length - 6, 6);

		DialogResult dialogResult = iomh.ioma("Software\\qualelia\\cytaRio\\Client\\MessageBoxes", "DoNotShowArchiverDeleteConfirmation", DialogResult.Yes, ibalm.ibaa("DoNotAskMeAgain"), this, ibalm.ibaa("WarningDelete", itemName), title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, this.firstDeleteConfirmation);
		this.firstDeleteConfirmation = false;
		return dialogResult == DialogResult.Yes;
	}

	/// <summary>
	/// Deletes the selected item by its tag type. Each case returns early on locked data or a
	/// declined confirmation, removes the item from the configuration and the tree, and moves the
	/// selection to the previous sibling, or to the parent for child items.
	/// </summary>
	private void OnRemoveClick(object sender, System.EventArgs e)
	{
		Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;
		ibajq selectedItem = selectedNode.Tag as ibajq;
		if (selectedItem is ibajr)
		{
			ArchiverLevelConfiguration archiverLevelConfiguration = selectedItem.Data.ibac;
			if (archiverLevelConfiguration.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			this.config.RemoveLevel(archiverLevelConfiguration);
			this.tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibaki)
		{
			// The location is read through the level base type and cast back to MLConfiguration
			// for the checks.
			ArchiverLevelConfiguration archiverLevelConfiguration = selectedItem.Data.ibac;
			if (selectedItem.Data.ibab.QdrLevel.Locked)
				return;

			if (!this.CanRemoveMeasuringLocation(archiverLevelConfiguration as MLConfiguration))
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			this.config.QdrLevel.MLs.Remove(archiverLevelConfiguration as MLConfiguration);
			this.tree.SelectedNode = ((selectedNode.PreviousSiblingNode != null) ? selectedNode.PreviousSiblingNode : selectedNode.Parent);
			selectedNode.Remove();
			this.SortMeasuringLocations();
			// The tree is refreshed so numbering and the last-location image follow the shorter
			// list.
			this.RefreshTree();
		}
		else if (selectedItem is ibakg)
		{
			if (config.QdrLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}

			// The QDR level is removed as a whole.
			this.config.QdrLevel = null;
			this.tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibakk)
		{
			HDArchiverLevelConfiguration hdLevel = selectedItem.Data.ibaf;
			if (hdLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}

			config.HDLevels.Remove(hdLevel);

			tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibakn)
		{
			HDLengthArchiverLevelConfiguration hdlengthArchiverLevelConfiguration = selectedItem.Data.ibaf as HDLengthArchiverLevelConfiguration;
			if (hdlengthArchiverLevelConfiguration.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			HDMeasuringLocation hdMeasuringLocation = selectedItem.Data.ibag as HDMeasuringLocation;
			hdlengthArchiverLevelConfiguration.MLs.Remove(hdMeasuringLocation);
			this.tree.SelectedNode = ((selectedNode.PreviousSiblingNode != null) ? selectedNode.PreviousSiblingNode : selectedNode.Parent);
			selectedNode.Remove();
			// Refreshes the remaining HD location nodes after the removal.
			this.RefreshTree();
		}
		else if (selectedItem is ibaks)
		{
			var dbLevel = selectedItem.Data.ibah;
			if (dbLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			config.DBLevels.Remove(dbLevel);

			tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibakw)
		{
			KafkaLevelConfiguration kafkaLevel = selectedItem.Data.ibaj;
			if (kafkaLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			config.KafkaLevels.Remove(kafkaLevel);

			tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibala)
		{
			MindSphereLevelConfiguration mindSphereLevel = selectedItem.Data.ibai;
			if (mindSphereLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			config.MindSphereLevels.Remove(mindSphereLevel);

			tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
		else if (selectedItem is ibakj)
		{
			QdrProductFileConfig qdrProductFileConfig = selectedItem.Data.ibag as QdrProductFileConfig;
			MLConfiguration archiverLevelConfiguration3 = selectedItem.Data.ibac as MLConfiguration;
			// Product files follow the lock state of their location.
			if (archiverLevelConfiguration3.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			archiverLevelConfiguration3.ProductFiles.Remove(qdrProductFileConfig);
			this.tree.SelectedNode = ((selectedNode.PreviousSiblingNode != null) ? selectedNode.PreviousSiblingNode : selectedNode.Parent);
			selectedNode.Remove();
		}
		else if (selectedItem is ibalc)
		{
			MqttLevelConfiguration mqttLevel = selectedItem.Data.ibal;
			if (mqttLevel.Locked)
				return;

			if (!this.ConfirmDelete(selectedNode.Text))
			{
				return;
			}
			config.MqttLevels.Remove(mqttLevel);

			tree.SelectedNode = selectedNode.PreviousSiblingNode;
			selectedNode.Remove();
		}
	}

	private void OnTreeMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		// A right click rebuilds the context menu from the flags the clicked item allows. Clicking
		// empty space uses the default flags; clicking a node without a tree item, such as an add
		// node, shows no menu.
		if (e.Button == System.Windows.Forms.MouseButtons.Right)
		{
			this.contextMenu.Items.Clear();
			ibajp commands = ibajp.ibaa;
			Crownwood.DotNetMagic.Controls.Node nodeAt = this.tree.GetNodeAt(e.X, e.Y);
			if (nodeAt != null)
			{
				ibajq item = nodeAt.Tag as ibajq;
				if (item != null)
					item.GetOfflineVisibility(ref commands);
				else
					return;
			}
			if (commands.HasFlag(ibajp.ibab))
			{
				this.contextMenu.Items.Add(this.menuAddDataStore);
			}
			if (commands.HasFlag(ibajp.ibad))
			{
				this.contextMenu.Items.Add(this.menuCopy);
			}
			if (commands.HasFlag(ibajp.ibac))
			{
				this.contextMenu.Items.Add(this.menuRemove);
			}
			if (commands.HasFlag(ibajp.ibae))
			{
				this.contextMenu.Items.Add(this.menuAddProductFile);
			}
			if (this.contextMenu.Items.Count > 0)
			{
				// The menu opens only when at least one entry is allowed.
				this.contextMenu.Show(tree.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
			}
		}
	}

	private void OnTreeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		// Delete removes the selected item, Ctrl+E calls iombb on an iomii panel, and Ctrl+C
		// copies a selected root level.
		if (e.KeyCode == System.Windows.Forms.Keys.Delete)
		{
			Crownwood.DotNetMagic.Controls.Node selectedNode = this.tree.SelectedNode;
			if (selectedNode == null)
			{
				return;
			}
			this.OnRemoveClick(this, EventArgs.Empty);
		}
		else if (e.KeyCode == System.Windows.Forms.Keys.E && e.Modifiers == System.Windows.Forms.Keys.Control && this.tree.SelectedNode != null)
		{
			iomii panel = (this.pnlContainer.Controls[0] as iomii);
			if (panel != null)
			{
				panel.iombb();
				return;
			}
		}
		else if (e.KeyCode == System.Windows.Forms.Keys.C && e.Modifiers == System.Windows.Forms.Keys.Control && this.tree.SelectedNode != null && this.tree.SelectedNode.Parent == null)
		{
			this.OnCopyClick(this, System.EventArgs.Empty);
		}
	}

	/// <summary>
	/// changes for all activity dock objects the profile information.
	/// needed for switching between native and simulation profiles
	/// </summary>
	public void UpdateProfiles()
	{
		// Every cached panel of type ibahk receives the current profile list through ibay.
		foreach (Control current in PanelCache.Values)
		{
			ibahk profilePanel = current as ibahk;
			if (profilePanel != null)
			{
				profilePanel.ibay(config.Profiles);
			}
		}
	}

	/// <summary>
	/// applies the enable state of a measuring location to the offset locations following it
	/// </summary>
	public void ApplyEnableToOffsets(MLConfiguration ml)
	{
		// Offsets directly after ml take NeverEnable when ml has it and AlwaysEnable otherwise;
		// the walk stops at the first non-offset. In [A, O1, O2, B] with A set to NeverEnable, O1
		// and O2 follow and B is untouched.
		List<MLConfiguration> liMLs = config.QdrLevel.MLs;
		int index = liMLs.IndexOf(ml) + 1;
		SignalId signalId = ml.Enable == MLConfiguration.NeverEnable ? MLConfiguration.NeverEnable : MLConfiguration.AlwaysEnable;
		for (; index < liMLs.Count; index++)
		{
			MLOffsetConfiguration offsetMl = liMLs[index] as MLOffsetConfiguration;
			if (offsetMl == null)
				break;
			offsetMl.Enable = signalId;
		}
		RefreshTree();
	}

	public void RefreshCachedPanels()
	{
		// Every cached panel of type ibahp gets ibad.
		foreach (Control current in PanelCache.Values)
		{
			ibahp panel = current as ibahp;
			if (panel != null)
			{
				panel.ibad();
			}
		}
	}

	public System.Windows.Forms.HelpProvider HelpProvider
	{
		get
		{
			return helpProvider;
		}
		set
		{
			// Setting a provider turns help on for the form; with context help the Topic navigator
			// and the default keyword are used, otherwise the table of contents.
			helpProvider = value;
			if (helpProvider != null)
			{
				helpProvider.SetShowHelp(this, true);
				if (ContextHelpEnabled)
				{
					helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
					SetHelpKeyword("");
					return;
				}
				helpProvider.SetHelpNavigator(this, HelpNavigator.TableOfContents);
			}
		}
	}

	private void UpdateHelpKeyword(ibajq item)
	{
		// String-tagged nodes have no item and fall back to the default help page.
		SetHelpKeyword(item != null ? item.GetHelpFile() : "");
	}

	public void SetHelpKeyword(string keyword)
	{
		// Does nothing without a help provider or with context help off; an empty keyword selects
		// the page "601.htm".
		if (HelpProvider == null || !ContextHelpEnabled)
			return;

		if (keyword != "")
		{
			HelpProvider.SetHelpKeyword(this, keyword);
			return;
		}
		HelpProvider.SetHelpKeyword(this, "601.htm");
	}

	private void OnTreeNodeDrag(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.StartDragEventArgs e)
	{
		// The tree's own drag is always cancelled; this handler starts a drag of its own with
		// typed data objects.
		e.Cancel = true;
		if (suppressNextDrag)
		{
			suppressNextDrag = false;
			return;
		}
		Crownwood.DotNetMagic.Controls.Node node = e.Node;
		if (node == null)
			return;

		object dragData = null;
		// QDR locations can be dragged unless they are pre-welders or the level is locked; HD
		// locations unless their level is locked; product files unless their location is locked.
		if (node.Tag is ibaki)
		{
			MLConfiguration ml = (node.Tag as ibaki).Data.ibac as MLConfiguration;
			if (ml == null || ml is MLPreWelderConfiguration)
				return;
			if (config.QdrLevel.Locked)
				return;
			dragData = new QdrMlDragData(ml, node);
		}
		else if (node.Tag is ibakn)
		{
			ibagr model = (node.Tag as ibakn).Data;
			HDMeasuringLocation hdMl = model.ibag as HDMeasuringLocation;
			if (hdMl == null)
				return;
			if (model.ibaf.Locked)
				return;
			dragData = new HdMlDragData(hdMl, model.ibaf as HDLengthArchiverLevelConfiguration, node);
		}
		else if (node.Tag is ibakj)
		{
			ibagr model = (node.Tag as ibakj).Data;
			QdrProductFileConfig productFile = model.ibag as QdrProductFileConfig;
			if (productFile == null)
				return;
			if (model.ibac.Locked)
				return;
			dragData = new ProductFileDragData(model.ibac as MLConfiguration, productFile, node);
		}

		if (dragData != null)
		{
			// The dragged node is selected and a drag image drawn from its icon and text follows
			// the cursor during DoDragDrop.
			tree.SelectedNode = node;
			Bitmap dragBitmap = CreateDragImage(node);
			using (new qualelia.View.Utility.DragImage(dragBitmap, Color.Transparent, new Point(-3, dragBitmap.Height + 3)))
			{
				tree.DoDragDrop(dragData, DragDropEffects.Move);
			}
		}
	}

	/// <summary>
	/// Draws the node's icon at (2, 2) and its text at x = 20 on a white 20-pixel-high bitmap.
	/// Width is the rounded text width plus 24, capped at 255: text 100.4 px wide gives 124.
	/// </summary>
	private Bitmap CreateDragImage(Crownwood.DotNetMagic.Controls.Node node)
	{
		Bitmap bitmap;
		string text = node.Text;
		using (Graphics treeGraphics = tree.CreateGraphics())
		{
			SizeF size = treeGraphics.MeasureString(text, tree.Font);
			int width = Math.Min(255, (int)(size.Width + 0.5) + 16 + 6 + 2);
			bitmap = new Bitmap(width, 20, treeGraphics);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);
				graphics.DrawImageUnscaled(tree.ImageList.Images[node.ImageIndex], 2, 2);
				graphics.DrawString(text, tree.Font, SystemBrushes.ControlText, 20f, 2f);
			}
		}
		return bitmap;
	}

	/// <summary>
	/// A dropped .ds or .zip file is loaded as a simulation; otherwise the drop target and the data
	/// type decide between reordering QDR locations, HD locations or product files.
	/// </summary>
	private void OnTreeDragDrop(object sender, DragEventArgs e)
	{
		string droppedFile = GetDroppedFile(e.Data);
		if (droppedFile != null)
		{
			LoadSimulation(droppedFile);
			return;
		}

		Crownwood.DotNetMagic.Controls.Node targetNode = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
		if (targetNode == null)
			return;

		if (e.Data.GetDataPresent(typeof(QdrMlDragData)))
		{
			ibaki targetMlNode = targetNode.Tag as ibaki;
			if (targetMlNode == null)
				return;
			MLConfiguration targetMl = targetMlNode.Data.ibac as MLConfiguration;
			QdrMlDragData dragData = (QdrMlDragData)e.Data.GetData(typeof(QdrMlDragData));
			MLConfiguration draggedMl = dragData.MeasuringLocation;
			Crownwood.DotNetMagic.Controls.Node draggedNode = dragData.Node;
			if (draggedMl == targetMl)
				return;

			List<MLConfiguration> liMLs = targetMlNode.Data.ibab.QdrLevel.MLs;
			int oldIndex = liMLs.IndexOf(draggedMl);
			int newIndex = liMLs.IndexOf(targetMl);
			// A dropped offset is placed right after the target's base location; an offset target
			// is walked back to the preceding non-offset. In [A, O1, B, O2], dragging O1 onto O2
			// finds base B, removes O1 and inserts it after B, giving [A, B, O1, O2] before
			// sorting.
			if (dragData.MeasuringLocation.MLType == MLType.Offset)
			{
				//offset locations are placed behind the base location of the target
				MLConfiguration baseMl = null;
				if (targetMl is MLOffsetConfiguration)
				{
					while (newIndex > 0 && baseMl == null)
					{
						newIndex--;
						if (!(liMLs[newIndex] is MLOffsetConfiguration))
							baseMl = liMLs[newIndex];
					}
				}
				else
					baseMl = targetMl;

				newIndex++;
				liMLs.RemoveAt(oldIndex);
				// After removing the dragged entry, a target index behind it shifts down by one.
				if (newIndex > oldIndex)
					newIndex--;
				liMLs.Insert(newIndex, draggedMl);
			}
			else
			{
				// Other locations take the target's position: in [A, B, C] dragging A onto C gives
				// [B, C, A], and dragging C onto A gives [C, A, B].
				liMLs.RemoveAt(oldIndex);
				liMLs.Insert(newIndex, draggedMl);
			}
			// Sorting afterwards puts offsets and pre-welders back into their layout whatever the
			// drop position was.
			SortMeasuringLocations();
			FillQdrMeasuringLocations(draggedNode.Parent, draggedMl);
			return;
		}

		if (e.Data.GetDataPresent(typeof(HdMlDragData)))
		{
			ibakn targetMlNode = targetNode.Tag as ibakn;
			if (targetMlNode == null)
				return;
			HDLengthArchiverLevelConfiguration targetLevel = targetMlNode.Data.ibaf as HDLengthArchiverLevelConfiguration;
			HDMeasuringLocation targetMl = targetMlNode.Data.ibag as HDMeasuringLocation;
			HdMlDragData dragData = (HdMlDragData)e.Data.GetData(typeof(HdMlDragData));
			HDMeasuringLocation draggedMl = dragData.MeasuringLocation;
			Crownwood.DotNetMagic.Controls.Node draggedNode = dragData.Node;
			if (draggedMl == targetMl)
				return;

			// Within one level the location is moved to the target's position; otherwise it is
			// taken from its level and inserted before the target in the other level, and both
			// location lists are refilled.
			if (targetLevel == dragData.Level)
			{
				List<HDMeasuringLocation> liMLs = targetLevel.MLs;
				int oldIndex = liMLs.IndexOf(draggedMl);
				int newIndex = liMLs.IndexOf(targetMl);
				liMLs.RemoveAt(oldIndex);
				liMLs.Insert(newIndex, draggedMl);
				FillHdMeasuringLocations(draggedNode.Parent, targetLevel, draggedMl);
				return;
			}

			dragData.Level.MLs.Remove(draggedMl);
			FillHdMeasuringLocations(draggedNode.Parent, dragData.Level, null);
			int insertIndex = targetLevel.MLs.IndexOf(targetMl);
			targetLevel.MLs.Insert(insertIndex, draggedMl);
			FillHdMeasuringLocations(targetNode.Parent, targetLevel, draggedMl);
			return;
		}

		if (e.Data.GetDataPresent(typeof(ProductFileDragData)))
		{
			MLConfiguration targetMl = null;
			QdrProductFileConfig targetFile = null;
			ibaki targetMlNode = targetNode.Tag as ibaki;
			// A product file can be dropped on a location node, which appends it, or on another
			// product file, which inserts it before that one.
			Crownwood.DotNetMagic.Controls.Node mlNode = targetNode;
			if (targetMlNode == null)
			{
				ibakj targetFileNode = targetNode.Tag as ibakj;
				if (targetFileNode == null)
					return;
				targetFile = targetFileNode.Data.ibag as QdrProductFileConfig;
				targetMl = targetFileNode.Data.ibac as MLConfiguration;
				mlNode = targetNode.Parent;
			}
			else
			{
				targetMl = targetMlNode.Data.ibac as MLConfiguration;
			}

			ProductFileDragData dragData = (ProductFileDragData)e.Data.GetData(typeof(ProductFileDragData));
			QdrProductFileConfig draggedFile = dragData.ProductFile;
			if (targetMl == dragData.MeasuringLocation)
			{
				// Dropping a file on itself, or on its own location when that location has only
				// this file, changes nothing.
				if (targetFile == dragData.ProductFile || targetMl.ProductFiles.Count == 1)
					return;
			}

			dragData.MeasuringLocation.ProductFiles.Remove(draggedFile);
			if (targetFile != null)
			{
				int index = targetMl.ProductFiles.IndexOf(targetFile);
				targetMl.ProductFiles.Insert(index, draggedFile);
			}
			else
			{
				targetMl.ProductFiles.Add(draggedFile);
			}
			// The locations container is refilled and the moved file's node selected.
			FillQdrMeasuringLocations(mlNode.Parent, null);
			Crownwood.DotNetMagic.Controls.Node fileNode = FindProductFileNode(mlNode, draggedFile);
			if (fileNode != null)
				tree.SelectedNode = fileNode;
		}
	}

	private void OnTreeDragOver(object sender, DragEventArgs e)
	{
		// File drops show Copy; everything else starts as None and gets Move only when the rules
		// below allow it.
		if (GetDroppedFile(e.Data) != null)
		{
			e.Effect = DragDropEffects.Copy;
			return;
		}

		e.Effect = DragDropEffects.None;
		Crownwood.DotNetMagic.Controls.Node targetNode = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
		if (targetNode == null)
			return;

		if (e.Data.GetDataPresent(typeof(QdrMlDragData)))
		{
			if (targetNode.Tag is ibaki)
			{
				QdrMlDragData dragData = (QdrMlDragData)e.Data.GetData(typeof(QdrMlDragData));
				MLConfiguration targetMl = ((ibaki)targetNode.Tag).Data.ibac as MLConfiguration;
				if (targetMl == null)
					return;

				List<MLConfiguration> liMLs = config.QdrLevel.MLs;
				int draggedIndex = liMLs.IndexOf(dragData.MeasuringLocation);
				int targetIndex = liMLs.IndexOf(targetMl);
				int firstIndex = FirstNonPreWelderIndex();
				// Offsets may not land before the first non-pre-welder. Other non-pre-welder
				// locations may not land there either, and the first base location itself cannot
				// be moved.
				if (dragData.MeasuringLocation.MLType == MLType.Offset)
				{
					if (targetIndex < firstIndex)
						return;
				}
				else if (dragData.MeasuringLocation.MLType != MLType.PreWelder)
				{
					if (targetIndex < firstIndex || draggedIndex == firstIndex)
						return;
				}
				e.Effect = DragDropEffects.Move;
			}
		}
		else if (e.Data.GetDataPresent(typeof(HdMlDragData)))
		{
			if (targetNode.Tag is ibakn)
			{
				HdMlDragData dragData = (HdMlDragData)e.Data.GetData(typeof(HdMlDragData));
				// HD locations move only among siblings under the same locations node.
				if (targetNode != dragData.Node && targetNode.Parent == dragData.Node.Parent)
					e.Effect = DragDropEffects.Move;
			}
		}
		else if (e.Data.GetDataPresent(typeof(ProductFileDragData)))
		{
			MLConfiguration targetMl = null;
			if (targetNode.Tag is ibaki)
				targetMl = ((ibaki)targetNode.Tag).Data.ibac as MLConfiguration;
			else if (targetNode.Tag is ibakj)
				targetMl = ((ibakj)targetNode.Tag).Data.ibac as MLConfiguration;

			// Product files may not land on pre-welder or reversing locations.
			if (targetMl != null && targetMl.MLType != MLType.PreWelder && targetMl.MLType != MLType.Reversing)
				e.Effect = DragDropEffects.Move;
		}
	}

	/// <summary>
	/// Buttons show images only, their text serving as tooltip; both move buttons use OnMoveClick
	/// and differ only by sender.
	/// </summary>
	private void CreateToolbar()
	{
		tbNew = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.New"), toolbarImageList.Images[1], new EventHandler(this.OnNewClick));
		tbNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
		tbLoad = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.Load"), toolbarImageList.Images[2], new EventHandler(this.OnLoadClick));
		tbLoad.DisplayStyle = ToolStripItemDisplayStyle.Image;
		tbLoadSimulation = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.LoadInSimMode"), toolbarImageList.Images[15], new EventHandler(this.OnLoadSimulationClick));
		tbLoadSimulation.DisplayStyle = ToolStripItemDisplayStyle.Image;
		tbSave = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.Save"), toolbarImageList.Images[3], new EventHandler(this.OnSaveClick));
		tbSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
		tbMoveUp = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.MoveUp"), Resources.up, new EventHandler(this.OnMoveClick));
		tbMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
		tbMoveDown = (ToolStripButton)toolBar.Items.Add(ibalm.ibaa("ArchiverMenu.MoveDown"), Resources.down, new EventHandler(this.OnMoveClick));
		tbMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
	}

	public bool SimulationMode
	{
		get
		{
			return simulationMode;
		}
		set
		{
			// Setting the same value does nothing; a change refreshes OK and Apply and the title.
			if (simulationMode == value)
				return;
			simulationMode = value;
			UpdateOkButtons();
			UpdateTitle();
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return isReadOnly;
		}
	}

	public bool CanSimulate
	{
		get
		{
			return canSimulate;
		}
	}

	private void OnLoadSimulationClick(object sender, EventArgs e)
	{
		// Simulation loading is available even when the dialog is read-only.
		if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			LoadSimulation(openFileDialog.FileName);
	}

	/// <summary>
	/// Loads a file for simulation; unlike OnLoadClick it may also replace the IO configuration and
	/// does not ask about locked data stores. The selected path is restored afterwards.
	/// </summary>
	private void LoadSimulation(string path)
	{
		try
		{
			Cursor = Cursors.WaitCursor;
			Update();

			string url = GetSelectedPath();
			ArchiverConfiguration loadedConfig;
			CIoConfig loadedIoConfig;
			LoadSimulationFile(path, out loadedConfig, out loadedIoConfig);
			if (loadedIoConfig != null)
				ioConfig = loadedIoConfig;
			if (loadedConfig != null)
				config = loadedConfig;

			FileName = path;
			SimulationMode = true;
			PublishConfiguration();
			SelectPath(url);
		}
		catch (InvalidArchiverConfigurationException ex)
		{
			MessageBox.Show(this, ex.Message, tbLoadSimulation.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, ex.Message, tbLoadSimulation.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		Cursor = Cursors.Default;
	}

	/// <summary>
	/// A zip is searched by ReadZip; when it holds only an IO configuration, a default
	/// configuration with prefixed level names is derived from it. A zip yielding neither throws;
	/// other files are read by LoadConfigFromFile.
	/// </summary>
	private void LoadSimulationFile(string path, out ArchiverConfiguration archiverConfig, out CIoConfig ioConfiguration)
	{
		ioConfiguration = null;
		archiverConfig = null;
		if (string.Compare(Path.GetExtension(path), ".zip", true) == 0)
		{
			using (ZipFile zipFile = new ZipFile(path))
			{
				ReadZip(zipFile, out archiverConfig, out ioConfiguration);
				if (archiverConfig == null && ioConfiguration != null)
				{
					archiverConfig = new ArchiverConfiguration(ioConfiguration);
					for (int i = 0; i < archiverConfig.Levels.Length; i++)
						archiverConfig.Levels[i].Name = ibalm.ibaa("ArchiverLevel") + archiverConfig.Levels[i].Name;
				}
				if (archiverConfig == null)
					throw new Exception(ibalm.ibaa("InvalidConfigZip"));
			}
		}
		else
			archiverConfig = LoadConfigFromFile(path);
	}

	/// <summary>
	/// Scans top-level entries: the first .io entry gives the IO configuration, the first .ds entry
	/// the archiver configuration, and V6 names are converted once both exist, which returns true.
	/// Nested zips named Project… or PdaServer… are extracted to a temp file and searched
	/// recursively, and their result is returned at once. Callers use the out values; false only
	/// means no conversion happened.
	/// </summary>
	private bool ReadZip(ZipFile zipFile, out ArchiverConfiguration archiverConfig, out CIoConfig ioConfiguration)
	{
		archiverConfig = null;
		ioConfiguration = null;
		foreach (ZipEntry entry in zipFile)
		{
			// Entries in subfolders are ignored.
			if (entry.Name.Contains("\\") || entry.Name.Contains("/"))
				continue;

			if (entry.Name.EndsWith(".io"))
			{
				if (ioConfiguration != null)
					continue;
				Stream ioStream = zipFile.GetInputStream(entry);
				XmlDocument ioXml = new XmlDocument();
				ioXml.Load(ioStream);
				drvm.drvfg();
				iocagx ioDocument = iocagx.iocbv(ioXml);
				ioConfiguration = ioDocument.CreateConfiguration();
				if (archiverConfig == null || !archiverConfig.WasV6Config || ioConfiguration == null)
					continue;
				archiverConfig.ConvertTechnostrings(ioConfiguration.ConvertTechnostringSectionNamesToIds);
				return true;
			}
			if (entry.Name.EndsWith(".ds"))
			{
				if (archiverConfig != null)
					continue;
				Stream dsStream = zipFile.GetInputStream(entry);
				XmlDocument dsXml = new XmlDocument();
				dsXml.Load(dsStream);
				archiverConfig = ArchiverConfiguration.LoadFromXml(dsXml);
				if (archiverConfig == null || !archiverConfig.WasV6Config || ioConfiguration == null)
					continue;
				archiverConfig.ConvertTechnostrings(ioConfiguration.ConvertTechnostringSectionNamesToIds);
				return true;
			}
			if (entry.Name.EndsWith(".zip"))
			{
				if (entry.Name.StartsWith("Project") || entry.Name.StartsWith("PdaServer"))
				{
					Stream zipStream = zipFile.GetInputStream(entry);
					// The inner zip is copied into a temp file, which is deleted afterwards, with
					// deletion errors ignored.
					string tempFile = Path.GetTempFileName();
					using (FileStream fileStream = File.OpenWrite(tempFile))
					{
						zipStream.CopyTo(fileStream);
					}
					try
					{
						using (ZipFile innerZip = new ZipFile(tempFile))
						{
							return ReadZip(innerZip, out archiverConfig, out ioConfiguration);
						}
					}
					finally
					{
						try
						{
							File.Delete(tempFile);
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}
		return false;
	}

	private string GetDroppedFile(IDataObject data)
	{
		// Only the first dropped file counts, and only with a .ds or .zip extension in any letter
		// case.
		if (data.GetDataPresent(DataFormats.FileDrop))
		{
			string[] files = data.GetData(DataFormats.FileDrop) as string[];
			if (files != null)
			{
				string extension = Path.GetExtension(files[0]).ToLower();
				if (extension == ".ds" || extension == ".zip")
					return files[0];
			}
		}
		return null;
	}

	public void OnNewArchiverDiagnoseInfo(string message, int code, object[] args)
	{
		// Stored under diagLock so the timer reads message, code and arguments as one set; a newer
		// message overwrites one not yet delivered.
		lock (diagLock)
		{
			diagMessage = message;
			diagCode = code;
			diagArgs = args;
			diagPending = true;
		}
	}

	public IArchiverDiagnoseProvider CreateDiagnoseProvider()
	{
		// Asks the archiver for a provider on each call; null when the archiver lacks the
		// compressed-XML interface.
		IArchiverCompressedXml archiver = Server.Archiver as IArchiverCompressedXml;
		if (archiver != null)
			return archiver.CreateDiagnoseProvider();
		return null;
	}

	/// <summary>
	/// Stops diagnose delivery, unregisters this dialog from the provider with errors ignored, then
	/// tells the archiver to delete its provider.
	/// </summary>
	private void ReleaseDiagnoseProvider()
	{
		diagnoseTimer.Stop();
		try
		{
			IArchiverDiagnoseProvider provider = CreateDiagnoseProvider();
			if (provider != null)
				provider.Unadvise(this);
		}
		catch (Exception)
		{
		}
		IArchiverCompressedXml archiver = Server.Archiver as IArchiverCompressedXml;
		if (archiver != null)
			archiver.DeleteDiagnoseProvider();
	}

	private void OnDiagnoseTimerTick(object sender, EventArgs e)
	{
		// The timer is off while the tick runs and re-enabled at the end, so no second tick runs
		// in between.
		diagnoseTimer.Enabled = false;
		if (diagPending)
		{
			try
			{
				string message;
				int code;
				object[] args;
				lock (diagLock)
				{
					message = diagMessage;
					code = diagCode;
					args = diagArgs;
					diagPending = false;
				}
				// The message is delivered only when a diagnose panel is shown; otherwise it is
				// consumed and dropped.
				if (pnlContainer.Controls.Count > 0)
				{
					ibagm diagnosePanel = pnlContainer.Controls[0] as ibagm;
					if (diagnosePanel != null)
						diagnosePanel.ibau(message, code, args);
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.LogFormat(qualelia.Logging.Level.Exception, "Error in diagnose: {0}", ex);
			}
		}
		diagnoseTimer.Enabled = true;
	}

	internal bool IsStoreTypeLicensed(DataStoreType storeType)
	{
		// In simulation every store type counts as licensed; HD types need no license, DB time
		// needs any database license, the others their own count.
		if (SimulationMode)
			return true;

		switch (storeType)
		{
			case DataStoreType.HdTime:
			case DataStoreType.HdEvent:
			case DataStoreType.HdLength:
				return true;
			case DataStoreType.DbTime:
				return sqlServerLicenses > 0 || mySqlLicenses > 0 || postgreSqlLicenses > 0 || mariaDbLicenses > 0 || oracleLicenses > 0;
			case DataStoreType.Normal:
				return dataStoreLicenses > 0;
			case DataStoreType.Qdr:
				return qdrLicenses > 0;
			case DataStoreType.KafkaTime:
				return kafkaLicenses > 0;
			case DataStoreType.MindSphereTime:
				return mindSphereLicenses > 0;
			case DataStoreType.Mqtt:
				return mqttLicenses > 0;
			default:
				return false;
		}
	}

	internal bool IsDbTypeLicensed(DBType dbType)
	{
		// In simulation every database type counts as licensed; each type otherwise needs its own
		// license count above zero.
		if (SimulationMode)
			return true;

		switch (dbType)
		{
			case DBType.MariaDb:
				return mariaDbLicenses > 0;
			case DBType.MySql:
				return mySqlLicenses > 0;
			case DBType.PostgreSql:
				return postgreSqlLicenses > 0;
			case DBType.MsSqlServer:
				return sqlServerLicenses > 0;
			case DBType.Oracle:
				return oracleLicenses > 0;
			case DBType.MindSphere:
				return mindSphereLicenses > 0;
			default:
				return false;
		}
	}

	/// <summary>
	/// Replaces the placeholder label with a license bar at the same position, size and anchor,
	/// disposes the label and starts the 200 ms license timer.
	/// </summary>
	private void CreateLicenseBar(Control placeholder)
	{
		licenseBar = new iomz();
		licenseBar.ioma = dataStoreLicenses + logicStoreLicenses;
		licenseBar.ioma = false;
		licenseBar.Location = placeholder.Location;
		licenseBar.Size = placeholder.Size;
		licenseBar.Visible = true;
		licenseBar.Anchor = placeholder.Anchor;
		Control parent = placeholder.Parent;
		parent.Controls.Remove(placeholder);
		parent.Controls.Add(licenseBar);
		placeholder.Dispose();
		licenseTimer.Enabled = true;
	}

	private ibago LicenseCategory
	{
		get
		{
			return licenseCategory;
		}
		set
		{
			// Redraws the bar only when the category really changes.
			if (licenseCategory != value)
			{
				licenseCategory = value;
				UpdateLicenseBar();
			}
		}
	}

	public ContextMenuStrip TreeContextMenu
	{
		get
		{
			return contextMenu;
		}
	}

	internal void UpdateSelectionState()
	{
		// Re-evaluates license category and title style for the current selection; nothing happens
		// without one.
		if (tree.SelectedNode != null)
		{
			UpdateLicenseCategory(tree.SelectedNode);
			UpdateTitleStyle(tree.SelectedNode);
		}
	}

	private void UpdateLicenseCategory(Crownwood.DotNetMagic.Controls.Node node)
	{
		// The category comes from the root item of the node's branch; no node or a root without
		// item gives ibago.ibaa, which hides the bar.
		if (node == null)
		{
			LicenseCategory = ibago.ibaa;
			return;
		}
		while (node.Parent != null)
			node = node.Parent;

		ibajq rootItem = node.Tag as ibajq;
		LicenseCategory = rootItem != null ? rootItem.LevelType : ibago.ibaa;
	}

	private void UpdateLicenseBar()
	{
		// The bar is hidden for ibago.ibaa.
		if (licenseCategory == ibago.ibaa)
		{
			licenseBar.Visible = false;
			return;
		}

		if (pnlContainer.Controls.Count > 0)
		{
			// A shown ibagp panel gets ibav before the counts are taken.
			ibagp panel = pnlContainer.Controls[0] as ibagp;
			if (panel != null)
				panel.ibav();
		}

		int used = 0;
		int available = 0;
		string toolTipText = null;
		switch (licenseCategory)
		{
			case ibago.ibab:
				// Data stores are counted against data-store plus logic-store licenses together.
				config.CountActiveLicenses(dataStoreLicenses, logicStoreLicenses, out int datastores, out int logicStores);
				available = dataStoreLicenses + logicStoreLicenses;
				used = datastores + logicStores;
				toolTipText = ClientResources.ArchiverLicenseDataStores;
				break;
			case ibago.ibac:
				available = qdrLicenses;
				used = 0;
				// QDR usage adds up the sub-location counts of all locations that are not
				// disabled.
				foreach (MLConfiguration ml in config.QdrLevel.MLs)
				{
					if (!ml.IsDisabled)
						used += ml.NrSubMLs;
				}
				toolTipText = ClientResources.ArchiverLicenseMeasuringLocations;
				break;
			case ibago.ibad:
				available = sqlServerLicenses;
				used = CountDbSignals(DBType.MsSqlServer);
				toolTipText = string.Format(ClientResources.ArchiverLicenseDbSqlServer);
				break;
			case ibago.ibai:
				available = mySqlLicenses;
				used = CountDbSignals(DBType.MySql);
				toolTipText = string.Format(ClientResources.ArchiverLicenseDbMysql);
				break;
			case ibago.ibaj:
				available = postgreSqlLicenses;
				used = CountDbSignals(DBType.PostgreSql);
				toolTipText = string.Format(ClientResources.ArchiverLicenseDbPostgres);
				break;
			case ibago.ibak:
				available = mariaDbLicenses;
				used = CountDbSignals(DBType.MariaDb);
				toolTipText = string.Format(ClientResources.ibaaq);
				break;
			case ibago.ibah:
				available = oracleLicenses;
				used = CountDbSignals(DBType.Oracle);
				toolTipText = string.Format(ClientResources.ArchiverLicenseDbOracle);
				break;
			case ibago.ibae:
				available = kafkaLicenses;
				used = 0;
				// Kafka usage counts signals of active topics in active levels only: an active
				// level with an active topic of 3 signals and an inactive one of 5 counts 3.
				foreach (KafkaLevelConfiguration kafkaLevel in config.KafkaLevels)
				{
					if (kafkaLevel.Active)
					{
						KafkaTimeLevelConfiguration kafkaTimeLevel = kafkaLevel as KafkaTimeLevelConfiguration;
						if (kafkaTimeLevel != null)
						{
							foreach (KafkaTimeTopicConfiguration topic in kafkaTimeLevel.Topics)
							{
								if (topic.Active)
									used += topic.Signals.Count;
							}
						}
					}
				}
				toolTipText = ClientResources.ArchiverLicenseKafkaStores;
				break;
			case ibago.ibaf:
				available = mindSphereLicenses;
				used = 0;
				foreach (MindSphereLevelConfiguration mindSphereLevel in config.MindSphereLevels)
				{
					if (mindSphereLevel.Active && mindSphereLevel != null)
						used += mindSphereLevel.Signals.Count;
				}
				toolTipText = ClientResources.ArchiverLicenseMindSphereStores;
				break;
			case ibago.ibag:
				available = mqttLicenses;
				used = 0;
				foreach (MqttLevelConfiguration mqttLevel in config.MqttLevels)
				{
					if (mqttLevel.Active)
					{
						foreach (MqttTopicConfiguration topic in mqttLevel.Topics)
						{
							if (topic.Active)
								used += topic.Signals.Count;
						}
					}
				}
				toolTipText = ClientResources.ArchiverLicenseMqttStores;
				break;
		}

		// The value and the tooltip are written only when they change, since this runs on every
		// 200 ms tick.
		licenseBar.ioma = false;
		licenseBar.ioma = available;
		if (used != licenseBar.iomb)
			licenseBar.iomb = used;
		licenseBar.Visible = true;
		if (toolTip.GetToolTip(licenseBar) != toolTipText)
			toolTip.SetToolTip(licenseBar, toolTipText);
	}

	/// <summary>
	/// Sums the signals of active DB time levels with the given database type.
	/// </summary>
	private int CountDbSignals(DBType dbType)
	{
		int count = 0;
		foreach (DBLevelConfiguration dbLevel in config.DBLevels)
		{
			if (dbLevel.Active && dbLevel.DbType == dbType)
			{
				DBTimeLevelConfiguration dbTimeLevel = dbLevel as DBTimeLevelConfiguration;
				if (dbTimeLevel != null)
					count += dbTimeLevel.Signals.Count;
			}
		}
		return count;
	}

	private void OnLicenseTimerTick(object sender, EventArgs e)
	{
		// The timer pauses while the bar is updated.
		licenseTimer.Enabled = false;
		UpdateLicenseBar();
		licenseTimer.Enabled = true;
	}

	/// <summary>
	/// Orders offset locations by ascending offset, breaking ties by name; only runs of offsets are
	/// passed in, since other types would not cast.
	/// </summary>
	private class OffsetComparer : System.Collections.Generic.IComparer<MLConfiguration>
	{
		public int Compare(MLConfiguration x, MLConfiguration y)
		{
			MLOffsetConfiguration offsetX = (x as MLOffsetConfiguration);
			MLOffsetConfiguration offsetY = (y as MLOffsetConfiguration);
			float num = offsetX.Offset - offsetY.Offset;
			if (num == 0f)
			{
				return string.Compare(((ArchiverLevelConfiguration)offsetX).Name, ((ArchiverLevelConfiguration)offsetY).Name);
			}
			if (num < 0f)
			{
				return -1;
			}
			return 1;
		}
	}

	/// <summary>
	/// Orders pre-welders by descending offset, breaking ties by name: offsets 1, 3, 2 come out as
	/// 3, 2, 1.
	/// </summary>
	private class PreWelderComparer : System.Collections.Generic.IComparer<MLConfiguration>
	{
		public int Compare(MLConfiguration x, MLConfiguration y)
		{
			MLPreWelderConfiguration preWelderX = (MLPreWelderConfiguration)x;
			MLPreWelderConfiguration preWelderY = (MLPreWelderConfiguration)y;
			float num = preWelderX.Offset - preWelderY.Offset;
			if (num == 0f)
			{
				return string.Compare(((ArchiverLevelConfiguration)preWelderX).Name, ((ArchiverLevelConfiguration)preWelderY).Name);
			}
			if (num < 0f)
			{
				return 1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Hands SharpZipLib the memory stream holding the XML; SaveConfigToFile rewinds it before
	/// passing it in.
	/// </summary>
	private class StaticDataSource : IStaticDataSource
	{
		private MemoryStream stream;
		public StaticDataSource(MemoryStream stream)
		{
			this.stream = stream;
		}
		public Stream GetSource()
		{
			return this.stream;
		}
	}

	/// <summary>
	/// Drag payload for a QDR location and its source node; the nested type also serves as the data
	/// format key for GetDataPresent and GetData.
	/// </summary>
	private class QdrMlDragData
	{
		public qualelia.Server.Archiver.MLConfiguration MeasuringLocation;
		public Crownwood.DotNetMagic.Controls.Node Node;
		public QdrMlDragData(qualelia.Server.Archiver.MLConfiguration measuringLocation, Crownwood.DotNetMagic.Controls.Node node)
		{
			MeasuringLocation = measuringLocation;
			Node = node;
		}
	}
	/// <summary>
	/// Drag payload for an HD location together with its level, so the drop can tell moves within a
	/// level from moves between levels.
	/// </summary>
	private class HdMlDragData
	{
		public qualelia.Server.Archiver.HDMeasuringLocation MeasuringLocation;
		public qualelia.Server.Archiver.HDLengthArchiverLevelConfiguration Level;
		public Crownwood.DotNetMagic.Controls.Node Node;
		public HdMlDragData(qualelia.Server.Archiver.HDMeasuringLocation measuringLocation, qualelia.Server.Archiver.HDLengthArchiverLevelConfiguration level, Crownwood.DotNetMagic.Controls.Node node)
		{
			MeasuringLocation = measuringLocation;
			Level = level;
			Node = node;
		}
	}
	/// <summary>
	/// Drag payload for a product file together with the location it came from, from which the drop
	/// removes it.
	/// </summary>
	private class ProductFileDragData
	{
		public qualelia.Server.Archiver.MLConfiguration MeasuringLocation;
		public qualelia.Server.Archiver.QdrProductFileConfig ProductFile;
		public Crownwood.DotNetMagic.Controls.Node Node;
		public ProductFileDragData(qualelia.Server.Archiver.MLConfiguration measuringLocation, qualelia.Server.Archiver.QdrProductFileConfig productFile, Crownwood.DotNetMagic.Controls.Node node)
		{
			MeasuringLocation = measuringLocation; 
			ProductFile = productFile; 
			Node = node;
		}
	}
}
