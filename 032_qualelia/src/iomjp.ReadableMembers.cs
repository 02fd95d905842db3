// The readable members of the main window iomjp (its readable names are aliased in MainFormAliases.cs):
// callers use its static Current and OpenPreprocessorManager, reach it through Instance, show
// dialogs over it and ask it for the diagnose provider (iomhb).

using System;
using System.Collections;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;

// The members callers use under readable names; each hands on to what the window holds.
public partial class iomjp : Form
{
    public static iomjp form => Instance;

    /// <summary>The configuration path or id of the open main window, null when none is open.</summary>
    public static string ConfigFile => Current?.configPath;

    public static bool IsLocalHost(string address) => iomjp.iomhu(address);

    public static string LangResString(string key) => global::iomf.ioma(key);


    // The diagnose provider of the connected server; true stops a running acquisition first (the
    // user confirms), null when there is no connection or the stop is refused.
    public IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider AcquireProvider(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider CheckConnection(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider CreateDiagnoseProvider(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetActiveDevice(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetConfigForm(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetCurrentPadu(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetDiagnosis(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetDiagnosticProvider(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetDocument(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetIDiag(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider Engine3(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetServer(bool stopIfRunning) => iomhb(stopIfRunning);
    public IDiagnoseProvider GetSelectedDiagnosticsProvider(bool stopIfRunning) => iomhb(stopIfRunning);

    public IPdaServerManager ServerManager => serverManager;
    public IPdaServerManager ServerMgr => serverManager;
    public IPdaServerManager Manager => serverManager;

    /// <summary>True while no server is connected.</summary>
    public bool IsOffline => serverManager == null || !serverManager.Connected;

    public ImageList ToolImages => ToolbarImages;
    public ImageList ToolbarImageList => ToolbarImages;
    public TreeControl ModuleTree => Tree;
    // The window's cache of module editors and interface views, keyed by control name (iomt).
    public Hashtable ConfigControls => iomt;
    public Hashtable PcInterfaceViews => iomt;

    // The configuration was applied (and kept as the window's copy of the server's): ConfigurationApplied.
    public event EventHandler Event_ConfigSavedLocally { add { ConfigurationApplied += value; } remove { ConfigurationApplied -= value; } }
    public event EventHandler VariablesChanged;
    public event EventHandler SolutionDialogClosed;

    // Server files: %serverpath% names the server folder.
    public void OpenServerFile(string pathName, string fileName) => iomhy(pathName, fileName);
    public void OpenFile(string pathName, string fileName) => iomhy(pathName, fileName);
    public void ShowServerTextFile(string pathName, string fileName) => iomhy(pathName, fileName);
    public void OpenSpecificServerLogFile(string pathName, string fileName) => iomhy(pathName, fileName);
    public void StartLogViewer(string pathName, string fileName) => iomhy(pathName, fileName);
    public bool CopyManyFiles(string localPath, string pathName, string[] patterns) => iomib(localPath, pathName, patterns);
    public void CopyFilesToServer(string pathName, string[] files) => iomig(pathName, files);

    public void ResetDevice(int processor) => this.iomhc(processor);
    public void SelectNode(string key) => this.iomho(key);

    // The address books are managed on the tree's Addressbooks node (as iomhn does for one PhysId);
    // its page (AddressbooksControl) has no option for the caller's setting, so it is not passed on.
    public void ManageAddressBooks(bool allowInaccessibleOperands) => this.iomho("Addressbooks");
    public void ManageAddressbook(bool allowInaccessibleOperands) => this.iomho("Addressbooks");
    public void ManageMicroSigmaAddressBooks(string configPath) => this.iomho("Addressbooks");
    public void ShowAdbManager(bool interfaceEnabled) => this.iomho("Addressbooks");
    public void ShowSymbolManager(iocagx config) => this.iomho("Addressbooks");
    public void OpenTextFileInEditor(string pathName, string fileName) => this.iomhy(pathName, fileName);

    // A changed bus number moves the link under another bus node of its master: DP slaves (iombq),
    // PROFINET devices (iombs).
    public void CheckForReset(iocals link) => iombq(link);
    public void HandleBusNrChange(iocals link) => iombq(link);
    public void UpdateLink(iocals link) => iombs(link);

    /// <summary>Rebuilds the tree of the current view, keeping collapsed nodes and the selection.</summary>
    public void UpdateModuleTree() => RefreshView(true, true);

    public void OnDeviceConfigChanged(object config) => UpdateModuleTree();
    public void UpdateModuleNode(object module) => UpdateModuleTree();
    public void UpdateLinkNode(object module, iocals link) => UpdateModuleTree();
    public void UpdateDeviceNode(iocarf device) => UpdateAssembly(device, true);

    public void OnModuleTypeChanged(object link)
    {
        UpdateModuleTree();
        SelectModule(link);
    }

    public void RefreshLink(object link, object oldTarget, object newTarget, bool changeSelection)
    {
        UpdateModuleTree();
        if (changeSelection)
            SelectModule(link);
    }

    // Selecting an item of the configuration selects its tree node (matched by reference on the node's
    // iomls tag), which shows its editor; false when the current view has no node for it.
    public bool SelectModule(object item) => SelectIOModuleInTree(item, false);
    public bool ShowModule(object item) => SelectIOModuleInTree(item, false);
    public bool ShowModuleDevice(object item) => SelectIOModuleInTree(item, false);
    public bool SelectInterface(object item) => SelectIOModuleInTree(item, false);

    public bool SelectIOModuleInTree(object item, bool expand)
    {
        Node node = FindItemNode(Tree.Nodes, item);
        if (node == null)
            return false;
        Tree.SelectedNode = node;
        if (expand)
            node.Expand();
        return true;
    }

    /// <summary>Expands the group's node and the nodes above it so the group shows in the tree.</summary>
    public void ScrollTreeViewToGroup(object group)
    {
        for (Node node = FindItemNode(Tree.Nodes, group); node != null; node = node.Parent)
            node.Expand();
    }

    static Node FindItemNode(NodeCollection nodes, object item)
    {
        if (item == null)
            return null;
        foreach (Node node in nodes)
        {
            if (node.Tag is iomls tag && ReferenceEquals(tag.ioma, item))
                return node;
            Node found = FindItemNode(node.Nodes, item);
            if (found != null)
                return found;
        }
        return null;
    }
    // The X-Pact address book manager (iomtq.cs) reaches the server and the module editors by these
    // names: the connected server's manager and the cache of editor panels.
    public IPdaServerManager m_server => serverManager;
    public Hashtable m_childrenForms => editorControls;

    // The SNMP page (iomace) reads the server's archiver configuration under the short name.
    public qualelia.Server.Archiver.ArchiverConfiguration iomq() => GetArchiverConfiguration();
}
