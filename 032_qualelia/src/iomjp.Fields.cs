// The address book managers the window resets, reached by their short names as the pieces use them.
global using iomvd = PcLinkAddressbookManager;
global using iomvk = qualelia.HD.PlugIn.iomvk;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.Plugin;
using qualelia.Server.Archiver;

// The main window's state under the short names its obfuscated pieces (iomjp.ViewsAndTreeInput.cs,
// iomjp.HardwareNodes.cs, iomjp.SignalTree.cs, iomjp.TreeAndToolbarEvents.cs, iomjp.ApplyExportAndDiagnostics.cs,
// iomjp.GroupEditsAndPropertyChecks.cs,
// iomjn/iomjp.cs, jallaNex/Client/iomjp.cs) use. Where the readable piece iomjp.cs holds the same
// thing under a readable name, the short name hands on to it; the rest is the pieces' own state.
public partial class iomjp
{
    // Same things as the readable fields of iomjp.cs.
    private TreeControl apc { get => tree; set => tree = value; }
    /// <summary>The configuration shown; replacing it (a configuration loaded from the server or a file) raises ConfigurationLoaded.</summary>
    private iocagx apr
    {
        get => ioConfig;
        set
        {
            ioConfig = value;
            ConfigurationLoaded?.Invoke(this, System.EventArgs.Empty);
        }
    }

    /// <summary>Another configuration was loaded (pages that keep state per configuration start anew).</summary>
    public event System.EventHandler ConfigurationLoaded;
    private IIoManager aqm { get => ioManager; set => ioManager = value; }
    private IPdaServerManager aqn { get => serverManager; set => serverManager = value; }
    private HelpProvider apz { get => helpProvider; set => helpProvider = value; }
    private OpenFileDialog aoo => openFileDialog;
    private SaveFileDialog aop => saveFileDialog;
    private ToolTip aoq => toolTip;
    private ToolTip aph => toolTip2;
    private ToolStrip apg => toolBar;
    private ImageList aoy => barList;
    private ContextMenuStrip api => contextMenu;
    private Panel aox => mainContainer;
    private Panel aoz => pnlTree;
    private Button aov => btOK;
    private Button aou => btCancel;
    private Button apf => btApply;
    private System.Windows.Forms.Timer aos => timer;
    private iomz apd => signalCount;
    private Pen apv => highlightPen;
    private Brush apw => pressedBrush;
    private cytaRioUser apx => loggedOnUser;
    private Node apm { get => currentNode; set => currentNode = value; }
    private cp apl { get => ActiveView; set => ActiveView = value; }
    private int app { get => configHash; set => configHash = value; }
    private CompressedXml apq { get => originalConfigXml; set => originalConfigXml = value; }
    private iocagv aqk { get => selectedItem; set => selectedItem = value; }
    private bool aqo { get => isLocalConfig; set => isLocalConfig = value; }
    // Simulation mode (a configuration loaded in simulation mode, iomd): OK and Apply are off.
    private bool arl { get => Simulation; set => Simulation = value; }
    // The cache of editor panels, keyed by control name.
    private Hashtable apk => editorControls;
    private static bool arp { get => staticInitDone; set => staticInitDone = value; }
    private static Type arq { get => pluginType; set => pluginType = value; }
    private IIoConfigValidationPlugin arr { get => validationPlugin; set => validationPlugin = value; }

    /// <summary>The toolbar and menu manager of the window (static, shared by its dialogs).</summary>
    public static iomkz apt { get => ToolbarManager; set => ToolbarManager = value; }

    // Per view (indexed by cp): the selected node's path and the expanded node paths, kept while
    // another view is shown and written to the profile on close.
    private readonly string[] apn = new string[5];
    private readonly string[][] apo = new string[5][];
    // Link nodes highlighted in the current view (the links of the selected module); emptied when the view changes.
    private readonly System.Collections.Generic.List<Node> aqe = new System.Collections.Generic.List<Node>();

    // Toolbar: file buttons, the export split button with its entries, the view buttons, copy/paste.
    private ToolStripButton aqs, aqt, aqu, aqv, aqw, arc, ard, are, arf, arg;
    private ToolStripSplitButton aqx;
    private ToolStripMenuItem aqy, aqz, ara, arb;
    // The group buttons at the tree's right edge: up, down, delete, delete invalid.
    private Button arh, ari, arj, ark;

    private EventHandler aqi;   // ConfigurationApplied
    private EventHandler aqr;   // iomb
    private EventHandler<HDConflictEventArgs> aro;  // iomc

    private string aqp = "";    // server name
    private string aqq;         // sub header text of the groups and hardware panels
    private string aqf;         // a signal's name before a label edit
    private Node aqc;           // node under the mouse
    private Control aqd;        // group button under the mouse
    private int aql;            // the server's rate, cached (0 = not fetched)
    private bool aqa;           // help opens topics chosen from the selection
    private bool aqb;           // node handling suppressed while nodes are moved
    private bool aqg, ars;      // flag for the next delete / signal reduction confirmation only
    private bool aqh;           // unapplied changes already settled on closing
    private bool aqj;           // swallow the next close request
    private bool arm, arn;

    private bool iomk() => IsModified();

    // The caption shows the simulation prefix, so it follows iomd.
    private void iomp() => UpdateCaption();
    /// <summary>Keeps a copy of the edited configuration in a file the user picks (Shift with Cancel on the apply question).</summary>
    private void ioml()
    {
        using (SaveFileDialog dialog = new SaveFileDialog { DefaultExt = "xml", Filter = "XML|*.xml", OverwritePrompt = true })
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
                apr.iocbo(dialog.FileName, true);
        }
    }
}
