/*
 * Shows an I/O configuration fetched from a server manager as an editable multi-select tree with a
 * toolbar, and works out whether the user changed it. The constructor needs an order: it fetches
 * the I/O manager, loads the configuration (preferring compressed XML) and checks version
 * compatibility. It then builds the signal counter and tree, sets the user's rights and read-only
 * state, and may ask the server to start editing. The Load event restores saved layout and wires
 * the static toolbar manager to this form's handlers. Change detection compares a stored hash
 * first, then the full configuration against the loaded snapshot. Dispose clears the static hooks
 * the constructor set, and the static Current field points at the live instance.
 */
using qualelia;
using qualelia.Client;
using qualelia.Client.IOManager;
using qualelia.Client.Plugin;
using qualelia.Client.View.FFT;
using qualelia.Controls;
using qualelia.Controls.IoConfiguration;
using qualelia.Data.SoundTree;
using qualelia.Data.SqlDB;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Server;
using qualelia.Server.Archiver;
using qualelia.Server.Archiver.Database;
using qualelia.Shared;
using qualelia.SoundTree;
using qualelia.Utility;
using qualelia.Utility.Controls;
using qualelia.View;
using qualelia.View.Utility;
using qualelia.VW;
using qualelia.XmlIo;
using qualeliaMeasurementLink.IoConfiguration;
using cytaRio.Mail;
using cytaRio.Shared;
using cytaRio.Shared.Expressions;
using cytaRio.Shared.ML;
using cytaRioServerInterfaces.Connect;
using qualeliaPDF.Lib.Printer;
using qualeliaPDFForm;
using qualeliaShared;
using ICSharpCode.SharpZipLib.Zip;
using Crownwood.DotNetMagic.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using HDCommonEventArgs = hdCommon.HDCommonEventArgs;
using qualelia.HD.PlugIn;
using Profiler = qualelia.Utility.Profiler;

public partial class iomjp : System.Windows.Forms.Form, iomie, iocamf, iocame, cytaRio.Shared.Gui.Controls.IEditPreprocessors {

	private System.Windows.Forms.OpenFileDialog openFileDialog;
	private System.Windows.Forms.SaveFileDialog saveFileDialog;
	private System.Windows.Forms.ToolTip toolTip;
	private System.Windows.Forms.Label lbActSignals;
	private System.Windows.Forms.Timer timer;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button btCancel;
	private System.Windows.Forms.Button btOK;
	private System.Windows.Forms.Panel pnlBottom;
	private System.Windows.Forms.Panel mainContainer;
	private System.Windows.Forms.ImageList barList;
	private System.Windows.Forms.Panel pnlTree;
	private System.Windows.Forms.Splitter splitter1;
	private System.Windows.Forms.Splitter splitter2;
	private TreeControl tree;
	private iomz signalCount;
	public static iomjp Current;
	private System.Windows.Forms.Button btApply;
	private System.Windows.Forms.ToolStrip toolBar;
	private System.Windows.Forms.ToolTip toolTip2;
	private System.Windows.Forms.ContextMenuStrip contextMenu;
	public iomjp.cp ActiveView;
	private Node currentNode;
	/// <summary>
	/// Hash of the configuration taken at load time; IsModified compares it with a fresh hash as a
	/// cheap first test.
	/// </summary>
	private int configHash;
	/// <summary>
	/// Snapshot of the configuration as loaded, kept compressed; GetOriginalIoConfig rebuilds from
	/// it and IsModified deep-compares against it.
	/// </summary>
	private CompressedXml originalConfigXml;
	private iocagx ioConfig;
	public static iomkz ToolbarManager;
	private bool showScaledValues;
	private System.Drawing.Pen highlightPen;
	private System.Drawing.Brush pressedBrush;
	/// <summary>
	/// Set when loading fails or the user declines a read-only session; callers read it through
	/// ReopenDialog.
	/// </summary>
	private bool reopenDialog;
	protected System.Windows.Forms.HelpProvider helpProvider;
	public bool Busy;
	private bool isDragging;
	private Node dropTargetNode;
	private System.Windows.Forms.Control activeEditor;
	private string lastSearchText;
	private bool isClosing;
	private EventHandler configChangedHandler;
	private bool isApplying;
	private iocagv selectedItem;
	private int appConfigVersion;
	private IIoManager ioManager;
	private IPdaServerManager serverManager;
	/// <summary>
	/// True when iomhu accepts the config name; only then is a Backup folder offered in the open
	/// dialog.
	/// </summary>
	private bool isLocalConfig;
	private EventHandler selectionChangedHandler;
	private System.Windows.Forms.ToolStripButton tsbNew;
	private System.Windows.Forms.ToolStripButton tsbDelete;
	private System.Windows.Forms.ToolStripButton tsbMoveUp;
	private System.Windows.Forms.ToolStripButton tsbMoveDown;
	private System.Windows.Forms.ToolStripButton tsbImport;
	private System.Windows.Forms.ToolStripSplitButton tssbAdd;
	private System.Windows.Forms.ToolStripMenuItem miAddModule;
	private System.Windows.Forms.ToolStripMenuItem miAddLink;
	private System.Windows.Forms.ToolStripMenuItem miAddGroup;
	private System.Windows.Forms.ToolStripMenuItem miAddSignal;
	private System.Windows.Forms.ToolStripButton tsbCopy;
	private System.Windows.Forms.ToolStripButton tsbPaste;
	private System.Windows.Forms.ToolStripButton tsbExport;
	private System.Windows.Forms.ToolStripButton tsbSearch;
	private System.Windows.Forms.ToolStripButton tsbHelp;
	private System.Windows.Forms.Button btFirst;
	private System.Windows.Forms.Button btSecond;
	private System.Windows.Forms.Button btThird;
	private System.Windows.Forms.Button btFourth;
	private bool hasChanges;
	private bool isReadOnly;
	/// <summary>
	/// Set once in the constructor: true with either the ModifyIos or the ModifyAll right, unlike
	/// isReadOnly, which needs ModifyIos.
	/// </summary>
	private readonly bool canModify;
	private EventHandler<HDConflictEventArgs> hdConflictHandler;
	private static bool staticInitDone;
	private static Type pluginType;
	private IIoConfigValidationPlugin validationPlugin;
	private List<Node> draggedNodes = new List<Node>();
	private bool firstActivation = true;
	private string configPath = "";
	private string serverVersion = "";
	private bool allowClose = true;
	
	//static constructor called before the first instance of a class is created, even statically through the class
	//initialize the static resource manager to the one from the form
	static iomjp() {
		// Only fills the caption when it is still unset, so a caption assigned earlier is kept.
		if (global::iomdf.MessageCaption == null) {
			global::iomdf.MessageCaption = IOManagerResources.iombab;
		}
	}
	
	/// <summary>
	/// Builds only the designer controls and registers as Current; no manager, configuration or
	/// tree is set up, so HasIoConfig stays false.
	/// </summary>
	public iomjp() {
		InitializeComponent();
		Current = this;
	}

	public iomjp(IPdaServerManager manager, string configName, qualelia.Client.View.IViewHost viewHost, System.Windows.Forms.IWin32Window owner) {
		InitializeComponent();
		Current = this;
		serverManager = manager;
		configPath = configName; //config path or id

		drvm.drvfg();
		// A local configuration gets the server's Backup folder as a custom place in the open
		// dialog.
		isLocalConfig = iomhu(configName);
		if (isLocalConfig) {
			try {
				// For a build path such as C:\App\Client this yields C:\App\Server\Backup; a path
				// ending in bin\debug swaps the project folder instead. Any failure is ignored,
				// because the extra place is optional.
				string path = System.IO.Path.GetDirectoryName(typeof(iomjp).Assembly.Location);
				if (path.EndsWith(@"bin\debug")) {
					path = path.Replace(@"cytaRio\bin\debug", @"cytaRioServerForm\bin\debug");
				} else {
					path = path.Replace(@"\Client", @"\Server");
				}
				path = System.IO.Path.Combine(path, "Backup");
				openFileDialog.CustomPlaces.Add(path);
			}
			catch (Exception) { }
		}
		try {
			iomaaa.ioma.ioma(); //force initialization of the ioSignalProperties with configured types

			Stopwatch sw = new Stopwatch();
			sw.Start();
			// ioManager must be assigned before LoadIoConfig, which reads it.
			ioManager = manager.GetIoManager();
			ioConfig = LoadIoConfig();
			sw.Stop();
			sw.Reset();
		}
		catch (Exception ex) {
			// On a load failure the error and server version are shown, reopenDialog is set and
			// the constructor returns early, so the tree, toolbar hooks and rights are never set
			// up.
			qualeliaLogger.DebugFormat("Exception retrieving I/O configuration from server: {0}", ex);
			try {
				// The version lookup is guarded on its own, so a second failure still lets the
				// first error be reported.
				serverVersion = manager.GetVersionInfo()?.MainVersion ?? "";
			}
			catch (Exception) {
				serverVersion = "";
			}
			MessageBox.Show(owner, global::iomf.ioma("ErrorConfigPossiblyIncompatible", ex.Message, serverVersion), Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);

			reopenDialog = true;
			return;
		}
		serverVersion = manager.GetVersionInfo()?.MainVersion ?? "";
		// An incompatible configuration is only warned about here; it later forces read-only mode
		// and a caption suffix.
		if (!ioConfig.iocdk) {
			MessageBox.Show(owner, global::iomf.ioma("ErrorConfigIncompatible", serverVersion), Text,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		// The Caption setter calls UpdateCaption; an empty caption gives the shortened title.
		Caption = ""; //caption
		InitImageList();    //create list for toolbar
		
		iomih();
		
		contextMenu = new ContextMenuStrip(components);

		highlightPen = new Pen(SystemColors.Highlight, 1);
		pressedBrush = new SolidBrush(ColorUtil.VSNetPressedColor);

		iomhp();

		// Persisted preference, false when nothing is stored; the ShowScaledValues setter writes
		// it back.
		showScaledValues = Profiler.ReadProfileBool("IOManager", "ShowScaledValues", false);

		int licensedSignals = manager.LicensedSignals;
		// A licence of -1 means unlimited and the counter gets 2048; a licence of 500 gives 500.
		bool unlimited = licensedSignals == -1;
				signalCount = new iomz();
		signalCount.ioma = unlimited ? 2048 : licensedSignals;
		signalCount.ioma = unlimited;
		// The counter takes the designer label's place, size and anchor, then the label is removed
		// and disposed, so lbActSignals must not be used after this.
		signalCount.Location = lbActSignals.Location;
		signalCount.Size = lbActSignals.Size;
		signalCount.Visible = true;
		signalCount.Anchor = lbActSignals.Anchor;

		pnlBottom.Controls.Remove(lbActSignals);
		pnlBottom.Controls.Add(signalCount);
		lbActSignals.Dispose();

		toolTip.SetToolTip(signalCount, IOManagerResources.iomaev);

		this.AcceptButton = btOK;
		this.CancelButton = btCancel;

		iomvk.ioma.iomd();
		iomur.ioma.ioma();
		iomus.ioma.ioma();
		iomtv.ioma.ioma();
		iomvd.ioma.ioma();
		iomwn.ioma.ioma();
		global::iomhd.ioma.iocb();

		// These static hooks point at this form; Dispose sets them back to null and unsubscribes,
		// and a newer instance overwrites them.
		iocamj.iocsu = this;
        iocaoz.ioctm = new iomhw();
		iocu.ioca += iomiv;
		iocu.iocb += iomjf;

		if (ioConfig != null)
		{
			// The configuration is compiled before the tree is built from it.
			ioConfig.iocdh.Compile(ioConfig);
		}
		CreateTree();

		//retrieve username and right
		IPdaServerManager4 manager4 = manager as IPdaServerManager4;
		// Only an IPdaServerManager4 reports the user; otherwise loggedOnUser keeps its Admin
		// default.
		if (manager4 != null) {
			loggedOnUser = manager4.GetLoggedOnUser();
		}

		bool canModifyIos = this.LoggedOnUser.HasRight(PdaServerRightsFlag.ModifyIos);
		if (!canModifyIos && ioConfig.iocdk) {
			MessageBox.Show(owner, global::iomf.ioma("IoConfigReadonlyWarning"), this.Text,
			                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		// A user with ModifyAll but not ModifyIos gets canModify true while isReadOnly is still
		// true.
		canModify = canModifyIos || this.LoggedOnUser.HasRight(PdaServerRightsFlag.ModifyAll);

		// Read-only when the ModifyIos right is missing or the configuration is incompatible; OK
		// and Apply follow this.
		isReadOnly = !canModifyIos || !ioConfig.iocdk; // readonly stuff if we have no rights, read only config or version incmpatible


		btOK.Enabled = !isReadOnly;
		btApply.Enabled = !isReadOnly;

		// The designer part makes no New/Delete/Import buttons (the toolbar's items are the toolbar
		// manager's, made when the window loads), so they are set only where they exist.
		if (tsbNew != null) tsbNew.Enabled = !isReadOnly;
		if (tsbDelete != null) tsbDelete.Enabled = !isReadOnly;
		if (tsbImport != null) tsbImport.Enabled = !isReadOnly;

		// The AllowDbChange right is published through a static for use elsewhere.
		iocalv.iocrw = this.LoggedOnUser.HasRight(PdaServerRightsFlag.AllowDbChange);

        iomii();
		
		if (!isReadOnly) {
			// Only a compressed-XML manager is asked to start editing; other managers skip the
			// step.
			IIoManagerCompressedXml compressedXmlManager = ioManager as IIoManagerCompressedXml;
			if (compressedXmlManager != null) {
				string error = "";
				bool editingStarted = false;
				try {
					// A thrown exception is handled like a false result, with its message as the
					// error text.
					editingStarted = compressedXmlManager.StartEditing(out error);
				}
				catch (Exception ex) {
					error = ex.Message;
					editingStarted = false;
				}
				if (!editingStarted) {
					// Cancel makes the session read-only and asks for the dialog to be reopened;
					// OK keeps a read-only view with OK and Apply disabled.
					if (MessageBox.Show(owner, global::iomf.ioma("ErrorStartEditingIoconfig", error), Text,
					                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != DialogResult.OK) {
						isReadOnly = true;
						reopenDialog = true;  //close IoConfiguratorDlg (hard!)
					} else {
						// user wants to see our IoConfiguration even if read-only at server
						isReadOnly = true;
						btOK.Enabled = false;
						btApply.Enabled = false;
					}
				}
			}
		}

		// Runs after the read-only state is final, so the title shows the right suffix.
		UpdateCaption();
		
		iomiu();

        // These statics are reset in Dispose, where the wizard parent is cleared and the editors
        // are disposed.
        iocaec.ioca = new cytaRio.Shared.Gui.Protection.ConfirmExportWithoutProtection(this);

		cytaRio.Shared.Gui.Inspectra.Controls.BMWizardForm.ParentFormForWizards = this;
		cytaRio.Shared.Gui.Initializer.InitEditors();
		cytaRio.Shared.Inspectra.AIModelWithMetadata.MetadataReader = cytaRio.Shared.ML.AIMetadataReader.Instance;

		iomgf();
		
		z.iomar();
	}

	private void InitImageList() //toolbar
	{
		// Called from both the constructor and OnFormLoad; the count check keeps the images from
		// being added twice.
		if (barList.Images.Count != 0) {
			return;
		}
		//toolbar first
		Bitmap bar = global::iomf.dye("IoConfiguratorToolbar.png");
		// The toolbar strip goes first and the tree images are appended after it. With 30 strip
		// images and 20 tree images the count is 50, and OnFormLoad puts the first tree image at
		// 50 - 20 = 30.
		barList.Images.AddStrip(bar);
		//tree next
		ImageList barlist = qualelia.IoConfiguration.SignalTreeImageList.List;
		for (int i = 0; i < barlist.Images.Count; i++) {
			barList.Images.Add(barlist.Images[i]);
		}
	}

	private Dictionary<int, Image> disabledImages = new Dictionary<int, Image>();
	/// <summary>
	/// Index refers to tree.ImageList, which OnFormLoad sets. Results are cached per index and
	/// never refreshed, so a changed image list would still return old images.
	/// </summary>
	internal Image GetDisabledImage(int index) {
		Image image;
		//big speedup using cached disabled images
		if (disabledImages.TryGetValue(index, out image)) {
			return image;
		}
		image = ImageHelper.MakeDisabled(tree.ImageList.Images[index]);
		disabledImages[index] = image;
		return image;
	}

	/// <summary>
	/// Drops the old snapshot, then prefers the compressed XML from the server, which also becomes
	/// the snapshot. Otherwise it takes the plain configuration and builds the snapshot from it. A
	/// null configuration leaves configHash as it was.
	/// </summary>
	public iocagx LoadIoConfig() {
		iocagx config = null;
		if (originalConfigXml != null) {
			originalConfigXml = null;
		}
		IIoManagerCompressedXml compressedManager = ioManager as IIoManagerCompressedXml;
		if (compressedManager != null) {
			Stopwatch sw = new Stopwatch();
			sw.Start();
			originalConfigXml = compressedManager.GetIoConfigXmlCompressed();
			config = iocagx.ioccd(originalConfigXml);
			sw.Stop();
		} else {
			config = ioManager.GetAcqIoConfig() as iocagx;
		}
		if (config != null) {
			configHash = config.ioccx();
			if (originalConfigXml == null) {
				originalConfigXml = config.ioccc();
			}
		}
		return config;
	}

	public iocagx GetOriginalIoConfig() {
		// Null when nothing was loaded; otherwise the configuration is decoded again from the
		// snapshot.
		if (originalConfigXml == null) {
			return null;
		}
		return iocagx.ioccd(originalConfigXml);
	}

	//measure the XML serialization times of the IoConfig
	private void MeasureSerializationTimes() {
		Stopwatch sw = new Stopwatch();
		sw.Start();
		MemoryStream ms = new MemoryStream();
		ioConfig.iocbp(true).Save(ms);
		sw.Stop();
		sw.Reset();
		sw.Start();
		// The stream must be rewound after saving, or Load would start reading at its end.
		ms.Seek(0, System.IO.SeekOrigin.Begin);
		XmlDocument xd = new XmlDocument();
		xd.Load(ms);
		iocagx.iocbv(xd);
		sw.Stop();
		sw.Reset();
	}

	/// <summary>
	/// Calls to this method compile only when the IOCONFIGURATOR symbol is defined.
	/// </summary>
	[Conditional("IOCONFIGURATOR")]
	private void InitIoConfiguratorMode() {
		string title = global::iomf.ioma("TitleIOConfigurator");
		// Drops the last six characters of the title, as UpdateCaption does without a caption; a
		// shorter title would make Remove throw.
		this.Text = title.Remove(title.Length - 6, 6);

		MaximizeBox = true;
		MinimizeBox = true;
		ShowInTaskbar = true;
	}
	
	[Conditional("IOCONFIGURATOR")]
	private void InitIoConfiguratorButtons() {
	}

	#region Init tree

	/// <summary>
	/// Five slots, but OnFormLoad fills only indices 1 to 4, so slot 0 stays null.
	/// </summary>
	string[] selectedNodes; //array for selected nodes
	string[][] nodeStates; //array for save node expansion states

	/// <summary>
	/// The tree is built in code rather than by the designer; OnFormLoad assigns its ImageList
	/// later.
	/// </summary>
	private void CreateTree() {
		//create tree
		selectedNodes = new string[5]; //array for selected nodes
		nodeStates = new string[5][]; //array for save node expansion states


		tree = new TreeControl();
		tree.AllowDrop = true;
		tree.BorderStyle = TreeBorderStyle.FixedSingle;
		tree.Dock = System.Windows.Forms.DockStyle.Fill;
		tree.SelectedNoFocusBackColor = tree.SelectedBackColor;
		tree.SelectMode = SelectMode.Multiple;
		tree.Name = "tree";
		// Full node paths join labels with ^ instead of the default separator.
		tree.PathSeparator = "^";
		
		tree.KeyDown += this.iomaj;
		tree.PreProcessDialogKey += this.iomai;
		tree.MouseUp += this.iomak;
		tree.DragOver += this.iomaa;
		tree.DragDrop += this.iomab;
		tree.AfterSelect += this.iomad;
		tree.AfterLabelEdit += this.iomaf;
		tree.MouseMove += this.iomal;
		tree.NodeDrag += this.iomae;
		tree.BeforeLabelEdit += this.iomag;
		tree.DragLeave += this.iomz;
		tree.DragEnter += this.iomy;
		tree.BeforeSelect += this.iomah;

        tree.VScroll.VisibleChanged += new EventHandler(iomij);

        pnlTree.Controls.Add(tree);
	}

	#endregion

	#region Dispose


	/// <summary>
	/// Clears every static hook the constructor set, so nothing keeps a reference to this disposed
	/// form.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing) {
			iocamj.iocsu = null;
            iocaoz.ioctm = null;
			qualelia.IoConfiguration.ActiveSlavesEditor.SlavesForm = null;
			qualelia.IoConfiguration.CInterferenceFactorEditor.Form = null;
			qualelia.IoConfiguration.CPQULimitProfileNameEditor.Editor = null;
			timer.Enabled = false;
			if (components != null) {
				components.Dispose();
			}

			// Every value in editorControls must be a Control, or the cast throws.
			foreach (var editor in editorControls.Values) {
				((Control) editor).Dispose();
			}
			editorControls.Clear();

			if (helpProvider != null) {
				helpProvider.Dispose();
			}
			helpProvider = null;

			openFileDialog.Dispose();
			// The FileOk handler is detached before the dialog is disposed.
			saveFileDialog.FileOk -= this.iomge;
			saveFileDialog.Dispose();
			// Each static holder is disposed and cleared only when it is IDisposable; any other
			// value stays assigned.
			if (iocbbm.ioca is IDisposable)
			{
				(iocbbm.ioca as IDisposable).Dispose();
				iocbbm.ioca = null;
			}
			if (iocaex.ioca is IDisposable)
			{
				(iocaex.ioca as IDisposable).Dispose();
				iocaex.ioca = null;
			}
			if (iocafe.ioca is IDisposable)
			{
				(iocafe.ioca as IDisposable).Dispose();
				iocafe.ioca = null;
			}
			if (iocafc.ioca is IDisposable)
			{
				(iocafc.ioca as IDisposable).Dispose();
				iocafc.ioca = null;
			}
			if (iocaey.ioca is IDisposable)
			{
				(iocaey.ioca as IDisposable).Dispose();
				iocaey.ioca = null;
			}
			if (iocaff.ioca is IDisposable)
			{
				(iocaff.ioca as IDisposable).Dispose();
				iocaff.ioca = null;
			}
			if (iocaub.ioca is IDisposable)
			{
				(iocaub.ioca as IDisposable).Dispose();
				iocaub.ioca = null;
			}
			if (iocatv.ioca is IDisposable)
			{
				(iocatv.ioca as IDisposable).Dispose();
				iocatv.ioca = null;
			}
			if (iocauk.ioca is IDisposable)
			{
				(iocauk.ioca as IDisposable).Dispose();
				iocauk.ioca = null;
			}
			
			iocjz.ioca = null;
			iocagh.ioca = null;
			iocaec.ioca = null;
			cytaRio.Shared.Gui.Inspectra.Controls.BMWizardForm.ParentFormForWizards = null;
			cytaRio.Shared.Gui.Initializer.DisposeEditors();

			iomtd.ebb();
			cytaRio.Shared.Gui.Inspectra.Controls.InspectraBandTableControl.RemoveExpressionCompiler();
			cytaRio.Shared.Gui.Inspectra.Controls.InspectraMarkerTableControl.RemoveExpressionCompiler();
			cytaRio.Shared.Gui.Inspectra.Controls.InspectraCombinationTableControl.RemoveExpressionCompiler();

			iocu.ioca -= iomiv;
			iocu.iocb -= iomjf;

			iomads.ioma.iocc();
			iomtt.ioma.ioca();

		}
		// Current is cleared whether or not managed resources were disposed.
		Current = null;
		base.Dispose(disposing);
	}

	/// <summary>
	/// Does nothing for null; with onlyIfOrphan a control that still has a parent is left to that
	/// parent. Exceptions are swallowed.
	/// </summary>
	internal static void SafeDispose(Control control, bool onlyIfOrphan) {
		try {
			if (control == null) {
				return;
			}
			if (onlyIfOrphan && control.Parent != null) {
				return;
			}
			control.Dispose();
		}
		catch (Exception) { }
	}

	#endregion

	#region Windows Form Designer generated code
	
	/// <summary>
	/// The timer is enabled here and ticks every 200 ms from creation; the save dialog does not
	/// prompt before overwriting.
	/// </summary>
	private void InitializeComponent() {
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomjp));
		
barList = new System.Windows.Forms.ImageList(components);
openFileDialog = new System.Windows.Forms.OpenFileDialog();
saveFileDialog = new System.Windows.Forms.SaveFileDialog();
toolTip = new System.Windows.Forms.ToolTip(components);
lbActSignals = new System.Windows.Forms.Label();
btCancel = new System.Windows.Forms.Button();
btOK = new System.Windows.Forms.Button();
pnlBottom = new System.Windows.Forms.Panel();
btApply = new System.Windows.Forms.Button();
mainContainer = new System.Windows.Forms.Panel();
pnlTree = new System.Windows.Forms.Panel();
splitter1 = new System.Windows.Forms.Splitter();
splitter2 = new System.Windows.Forms.Splitter();
toolBar = new System.Windows.Forms.ToolStrip();
timer = new System.Windows.Forms.Timer(components);
toolTip2 = new System.Windows.Forms.ToolTip(components);
pnlBottom.SuspendLayout();
this.SuspendLayout();

//
//barList
//
barList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
resources.ApplyResources(barList, "barList");
barList.TransparentColor = System.Drawing.Color.Magenta;
//
//openFileDialog1
//
openFileDialog.DefaultExt = "io";
resources.ApplyResources(openFileDialog, "openFileDialog1");
//
//saveFileDialog1
//
saveFileDialog.DefaultExt = "io";
resources.ApplyResources(saveFileDialog, "saveFileDialog1");
saveFileDialog.OverwritePrompt = false;
saveFileDialog.FileOk += this.iomge;
//
//lbActSignals
//
resources.ApplyResources(lbActSignals, "lbActSignals");
lbActSignals.Name = "lbActSignals";
//
//btCancel
//
resources.ApplyResources(btCancel, "btCancel");
btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
btCancel.Name = "btCancel";
btCancel.Click += this.iomgk;
//
//btOK
//
resources.ApplyResources(btOK, "btOK");
btOK.Name = "btOK";
btOK.Click += this.iomgh;
//
//pnlBottom
//
pnlBottom.Controls.Add(this.btApply);
pnlBottom.Controls.Add(this.lbActSignals);
pnlBottom.Controls.Add(this.btCancel);
pnlBottom.Controls.Add(this.btOK);
resources.ApplyResources(pnlBottom, "pnlBottom");
pnlBottom.Name = "pnlBottom";
//
//btApply
//
resources.ApplyResources(btApply, "btApply");
btApply.Name = "btApply";
btApply.Click += this.iomgi;
//
//mainContainer
//
resources.ApplyResources(mainContainer, "mainContainer");
mainContainer.Name = "mainContainer";
//
//pnlTree
//
resources.ApplyResources(pnlTree, "pnlTree");
pnlTree.Name = "pnlTree";
//
//splitter1
//
resources.ApplyResources(splitter1, "splitter1");
splitter1.Name = "splitter1";
splitter1.TabStop = false;
//
//splitter2
//
resources.ApplyResources(splitter2, "splitter2");
splitter2.Name = "splitter2";
splitter2.TabStop = false;
//
//toolBar
//
resources.ApplyResources(toolBar, "toolBar");
toolBar.Name = "toolBar";
//
//timer1
//
timer.Enabled = true;
timer.Interval = 200;
timer.Tick += this.iomgo;
//
//IOConfiguratorDlg
//
this.AcceptButton = btOK;
resources.ApplyResources(this, "$this");
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.CancelButton = btCancel;
this.Controls.Add(mainContainer);
this.Controls.Add(splitter2);
this.Controls.Add(pnlBottom);
this.Controls.Add(splitter1);
this.Controls.Add(pnlTree);
this.Controls.Add(toolBar);
this.MinimizeBox = false;
this.Name = "IOConfiguratorDlg";
this.ShowInTaskbar = false;
this.Closing += this.iomgm;
this.Load += this.OnFormLoad;
pnlBottom.ResumeLayout(false);
this.ResumeLayout(false);
this.PerformLayout();
		
	}
	#endregion
	
	#region Toolbar things
	public bool Simulation { get; set; }
	/// <summary>
	/// Both properties just mirror Simulation.
	/// </summary>
	public bool IsSimulation {
		get {
			return Simulation;
		}
	}

	public bool IsSimulationMode {
		get {
			return Simulation;
		}
	}
	public bool ShowScaledValues {
		get { return showScaledValues; }
		// Each change is written to the profile at once.
		set {
			showScaledValues = value;
			Profiler.WriteProfileBool("IOManager", "ShowScaledValues", showScaledValues);
		}
	}
	#endregion
	#region General get/set
	private Hashtable editorControls = new Hashtable();

	public Hashtable EditorControls {
		get { return editorControls; }
	}

	/// <summary>
	/// Stays Admin unless an IPdaServerManager4 reports the logged-on user.
	/// </summary>
	private qualelia.cytaRioUser loggedOnUser = qualelia.cytaRioUser.Admin;

	public qualelia.cytaRioUser LoggedOnUser {
		get { return loggedOnUser; }
	}

	public TreeControl Tree {
		get { return tree; }
	}

	#endregion

	/// <summary>
	/// A hash mismatch counts as a change with no further check. Equal hashes lead to a full
	/// comparison with the snapshot, under a wait cursor because it can be slow. With no
	/// configuration loaded the result is false.
	/// </summary>
	protected bool IsModified() { //true when changed
		if (ioConfig == null) {
			return false;
		}
		if (configHash != ioConfig.ioccx()) {
			return true;
		}
		using (new WaitCursor())
		{
			if (!ioConfig.ioccg(originalConfigXml)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the current and the original configuration to the temp folder; any error is ignored.
	/// </summary>
	private void DumpConfigs() {
		if (originalConfigXml == null || ioConfig == null) {
			return;
		}
		try {
			string directory = ClientPath.GetAbsolutePath("temp");
			if (!Directory.Exists(directory)) {
				Directory.CreateDirectory(directory);
			}
			CompressedXml modifiedXml = ioConfig.ioccc();
			SaveConfig(modifiedXml, Path.Combine(directory, "modified_config.io"));
			SaveConfig(originalConfigXml, Path.Combine(directory, "original_config.io"));
		}
		catch {}
	}

	private void SaveConfig(CompressedXml xml, string fileName) {
		try {
			iocagx.ioccf(xml).Save(fileName);
		}
		catch {}
	}

	private bool XmlEquals(XmlDocument first, XmlDocument second) {
		if (first.ChildNodes.Count != second.ChildNodes.Count) {
			return false;
		}
		if (first.ChildNodes.Count == 0) {
			return true;
		}
		// With equal child counts, the comparison recurses from the first child of each document.
		return XmlNodeEquals(first.ChildNodes[0], second.ChildNodes[0]);
	}

	/// <summary>
	/// Order-sensitive: attributes and children are matched by position, so a="1" b="2" against
	/// b="2" a="1" returns false. Attributes that are null on one side only also count as a
	/// difference.
	/// </summary>
	private bool XmlNodeEquals(XmlNode first, XmlNode second) {
		if (first.Name != second.Name) {
			return false;
		}
		if (first.Value != second.Value) {
			return false;
		}
		if (first.Attributes == null || second.Attributes == null) {
			if (first.Attributes != second.Attributes) {
				return false;
			}
		} else {
			if (first.Attributes.Count != second.Attributes.Count) {
				return false;
			}
			for (int i = 0; i < first.Attributes.Count; i++) {
				XmlAttribute a1 = first.Attributes[i];
				XmlAttribute a2 = second.Attributes[i];
				if (a1.Name != a2.Name) {
					return false;
				}
				if (a1.Value != a2.Value) {
					return false;
				}
			}
		}
		if (first.ChildNodes.Count != second.ChildNodes.Count) {
			return false;
		}
		for (int i = 0; i < first.ChildNodes.Count; i++) {
			XmlNode child1 = first.ChildNodes[i];
			XmlNode child2 = second.ChildNodes[i];
			if (!XmlNodeEquals(child1, child2)) {
				return false;
			}
		}
		return true;
	}
	
	public bool HasIoConfig { get { return ioConfig != null; } }
	
	public ContextMenuStrip TreeContextMenu {
		get { return contextMenu; }
	}
	
	public ImageList ToolbarImages {
		get { return barList; }
	}
	
	private string caption = "";

	protected string Caption {
		get { return caption; }
		set { caption = value; UpdateCaption(); }
	}

	protected void UpdateCaption() {
		//set window caption
		string title;
		title = global::iomf.ioma("TitleIOManager");
		// The title is a format with one placeholder; in simulation the caption Line1 becomes
		// SIMULATION: Line1.
		if (caption != "") {
			this.Text = string.Format(title, (Simulation ? "SIMULATION: " : "") + caption);
		} else {
			this.Text = title.Remove(title.Length - 6, 6);
		}
		// The incompatibility suffix takes precedence, so the read-only suffix appears only for
		// compatible configurations.
		if (ioConfig != null && !ioConfig.iocdk) {
			Text = Text + " (" + global::iomf.ioma("VersionIncompatibleTitle") + ")";
		} else {
			if (isReadOnly) {
				Text = Text + ' ' + global::iomf.ioma("ReadOnly");
			}
		}
	}

	public iocagx IoConfig {
		get { return ioConfig; }
		set { ioConfig = value; }
	}

	//indicates re-open dialog with different content
	public bool ReopenDialog {
		get { return reopenDialog; }
	}

	/// <summary>
	/// Returns null with no manager, with an archiver that has no compressed-XML interface, with no
	/// XML or on any exception.
	/// </summary>
	public ArchiverConfiguration GetArchiverConfiguration() { // null should cause a default config
		try {
			if (serverManager == null) {
				return null;
			}
			IArchiverCompressedXml archiver = serverManager.GetArchiver() as IArchiverCompressedXml;
			if (archiver == null) {
				return null;
			}
			CompressedXml xml = archiver.GetArchiverConfigXmlCompressed();
			if (xml != null) {
				return ArchiverConfiguration.Uncompress(xml);
			}
		}
		catch (Exception) {}
		return null;
	}

	#region Load and save registry
	private  void OnFormLoad(object sender, System.EventArgs e) {
		// Holding Shift while the form loads skips restoring the saved layout, tree width and node
		// states.
		if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift) {
			FormStateSerializer.LoadSettings(this, "IOManager");
			pnlTree.Width = Profiler.ReadProfileInt("IOManager", "TreeWidth", pnlTree.Width);

			for (int i = 1; i < selectedNodes.Length; i++) {
				selectedNodes[i] = Profiler.ReadProfileString("IOManager", "SelectedNode" + i.ToString(), null);
				nodeStates[i] = Profiler.ReadProfileMultiString("IOManager", "NodeStates" + i.ToString());
			}
		}

		this.InitImageList(); 

		//fill toolbar next
		int firstTreeImage = barList.Images.Count - qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count;
		// The static toolbar manager is replaced on each load and then wired to this form's
		// handlers.
		ToolbarManager = new iomkz(barList, firstTreeImage);
		ToolbarManager.ioma += iomee;
		ToolbarManager.iomb += iomeh;
		ToolbarManager.iomc += iomem;
		ToolbarManager.iomd += iomen;
		ToolbarManager.iome += iomep;
		ToolbarManager.iomj += iomer;
		ToolbarManager.iomf += iomes;
		ToolbarManager.iomg += iomet;
		ToolbarManager.iomh += iomfi;
		ToolbarManager.iomi += iomfj;
		// This item depends only on the ModifyIos right, not on isReadOnly.
		ToolbarManager.iomau.Enabled = this.LoggedOnUser.HasRight(qualelia.PdaServerRightsFlag.ModifyIos);
		ToolbarManager.iomk += iomfm;
		ToolbarManager.ioml += iomgy;
		ToolbarManager.iomm += iomgz;
		ToolbarManager.iomn += iomfo;
		ToolbarManager.iomo += iomfn;
		ToolbarManager.iomq += iomfa;
		ToolbarManager.iomp += iomez;
		ToolbarManager.iomr += iomey;
		ToolbarManager.ioms += iomex;
		ToolbarManager.iomu += iomfq;
		ToolbarManager.iomt += iomfr;
		ToolbarManager.iomw += iomfe;
		ToolbarManager.iomv += iomfd;
		ToolbarManager.iomx += iomfg;
		ToolbarManager.iomy += iomek;
		ToolbarManager.iomz += iomfs;
		ToolbarManager.iomaa += iomft;
		ToolbarManager.iomab += iomfu;
		ToolbarManager.iomac += iomev;
		ToolbarManager.iomad += iomeu;
		// Take the same ImageList again
		tree.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
		iomu(iomjp.cp.iomb, false, true, false);
	}

	#endregion
}
