using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.OpcUA;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

// The page framework of the readable OPC UA client/server/loggers module page
// (qualelia/Client/IoManager/OpcUA/OpcUAClientModuleControl.cs), joined to the built OPC UA pieces
// the window's page iomann uses: the connection page iomanh, the diagnostics control
// OpcUAClientDiagnoseControl, the address space browser OpcUAClientSymbolBrowser and the module iocanq.

internal static class OpcUAModulePageExtensions
{
    /// <summary>The analog or digital signals of an OPC UA module as node mappings (null: no OPC UA module).</summary>
    static OpcUAMapping[] Mappings(iocalv module, bool digital, bool includeInactive)
    {
        if (module == null)
            return null;
        return module.ioco<iocanh>(iocahb.All, !digital, digital, includeInactive)
            .Select(signal => new OpcUAMapping { NodeId = signal.iojr, NodeClass = signal.iojr.IsNullNodeId ? null : "Variable" })
            .ToArray();
    }

    extension(iocalv module)
    {
        public object GetAnalogSignals(ModuleControlType type, bool includeInactive) => Mappings(module, false, includeInactive);

        public object GetDigitalSignals(ModuleControlType type, bool includeInactive) => Mappings(module, true, includeInactive);

        /// <summary>The module's place in the configuration, which finds its loggers module.</summary>
        public OpcUAModuleParent Parent => new OpcUAModuleParent();
    }

    extension(ModuleItem item)
    {
        /// <summary>The module an item of an OPC UA module page stands for.</summary>
        public iocalv Module => (item as OpcUAModuleItem)?.Server ?? (item as OpcUALoggersMainModule)?.LoggersModule;
    }

    extension(DataTypeMode)
    {
        /// <summary>The OPC UA browser's mode for a server module: every tag.</summary>
        public static DataTypeMode AT => DataTypeMode.Auto;

        /// <summary>The OPC UA browser's mode for a client or loggers module: monitored items.</summary>
        public static DataTypeMode MT => DataTypeMode.Monitored;
    }
}

/// <summary>Where a loggers main module finds the loggers module it edits: the module itself.</summary>
internal class OpcUAModuleParent
{
    public OpcUALoggersModule GetLoggersModule(iocalv module) => module == null ? null : new OpcUALoggersModule(module);
}

namespace qualelia.Client.IoManager.OpcUA
{
    /// <summary>
    /// The module page base (the global ModuleControl) as the OPC UA pages of this namespace see it: its
    /// modTab is the tab control (elsewhere ModuleControl.modTab is the general page, which they call
    /// pdaTabPage), and the signal pages, grids and module under their names.
    /// </summary>
    internal class ModuleControl : global::ModuleControl
    {
        protected new CTabControl modTab => iomcv;
        protected CTabPage pdaTabPage => iomcw;
        protected PictureBox moduleGrid => iomcy;
        protected CTabPage dAnalogPage => iomdb;
        protected CTabPage dDigitalPage => iomdc;
        protected SignalGrid dGridAnalog => new SignalGrid(iomdd);
        protected SignalGrid dGrid => new SignalGrid(iomde);

        /// <summary>The module shown.</summary>
        protected iocalv module => iomcz;

        /// <summary>Which signals the page edits: a loggers module's, or a module's own.</summary>
        protected ModuleControlType controlType
        {
            get { return iomcz != null && iomcz.iojn == ModuleType.OpcUALoggersModule ? ModuleControlType.Loggers : ModuleControlType.Module; }
        }

        /// <summary>The id the page's diagnose requests were registered under.</summary>
        protected int diagFrom => iomdh;

        /// <summary>Sets the width of the property grid's name column (kept with the grid).</summary>
        protected void SetScaling(int labelWidth)
        {
            if (iomcx != null)
                iomcx.Tag = labelWidth;
        }

        /// <summary>Enables the page's controls again for the module and the tab shown.</summary>
        protected void UpdateButtons() { ionk(); }

        /// <summary>Shows the signals again after their number or types changed.</summary>
        protected void SetTypeAndDatatype() { iomr(); }

        /// <summary>The rows of a grid that are fixed signals of the module (none on an OPC UA module).</summary>
        protected int GetNrRealSignals(GridView view) { return 0; }

        /// <summary>A signal grid (z) with its view under the name the OPC UA page uses.</summary>
        protected struct SignalGrid
        {
            readonly z control;

            public SignalGrid(z control) { this.control = control; }

            public GridView grid => control.iomb;
        }
    }

    /// <summary>The kind of signals a module page edits.</summary>
    internal enum ModuleControlType
    {
        Module,
        Loggers,
    }

    /// <summary>What the OPC UA browser calls on the page that opened it.</summary>
    internal interface IOpcUAMappingSignalEditControl
    {
        void SetOpcUATags(List<OpcUATag> tags);

        void CreateAndWriteDbinfo(IQualeliaDialogCallback cb);

        COpcUAClientConnectionArgs GetOpcUAConnectioninfo();

        bool editingLoggers { get; }
    }

    /// <summary>An OPC UA client or server module (iocanq) as the page's item: its server and its node mappings.</summary>
    internal class OpcUAModuleItem : ModuleItem
    {
        public OpcUAModuleItem(iocanq server)
        {
            Server = server;
            ModuleName = server.Name;
            MappingsChanged = true;
        }

        /// <summary>The module holding the server connection.</summary>
        public iocanq Server { get; }

        /// <summary>The signals' node mappings, as last read from the module.</summary>
        public List<OpcUAMapping> Mappings { get; } = new List<OpcUAMapping>();

        /// <summary>Whether the module's signals changed since the mappings were read.</summary>
        public bool MappingsChanged { get; set; }

        public void UpdateMappings()
        {
            Mappings.Clear();
            foreach (iocanh signal in Server.ioco<iocanh>(iocahb.All, true, true, true))
                Mappings.Add(new OpcUAMapping { NodeId = signal.iojr });
            MappingsChanged = false;
        }

        public static implicit operator iocanq(OpcUAModuleItem item) => item?.Server;
    }

    /// <summary>The main module of an OPC UA loggers module as the page's item.</summary>
    internal class OpcUALoggersMainModule : ModuleItem
    {
        public OpcUALoggersMainModule(iocalv module)
        {
            LoggersModule = module;
            ModuleName = module.Name;
        }

        public iocalv LoggersModule { get; }
    }

    /// <summary>The loggers module whose tags the browser offers.</summary>
    internal class OpcUALoggersModule
    {
        public OpcUALoggersModule(iocalv module) { Module = module; }

        public iocalv Module { get; }
    }

    /// <summary>The connection tab: the built connection page iomanh.</summary>
    internal class OpcUAConnectionControl
    {
        readonly iomanh page = new iomanh() { Dock = DockStyle.Fill };

        public Control ConnectionPanel => page;

        public void SetModule(ModuleItem item) { page.ioma(item?.Module); }

        public void SetReadOnly(bool readOnly) { page.ioma(readOnly); }

        /// <summary>Stores the edits of the page in the module.</summary>
        public void ApplyChanges() { page.ioma(); }

        public void DoDiagnosis(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int responseFrom) { page.ioma(provider, requests, ref responseFrom); }

        public void UpdateDiagnosis(object[] responses) { page.ioma(responses); }
    }

    /// <summary>The diagnostics tab: the built OPC UA client diagnose control.</summary>
    internal class OpcUADiagnosticsControl
    {
        readonly qualelia.Utility.OpcUAClientDiagnoseControl control = new qualelia.Utility.OpcUAClientDiagnoseControl();

        public OpcUADiagnosticsControl(IOpcUAMappingSignalEditControl owner) { }

        public Control opcuaDiagPanel => control;

        public void SetModule(ModuleItem item, ModuleControlType type)
        {
            if (item?.Module != null)
                control.SetDataProvider(item.Module, SignalListMode.ecsalRealTime);
        }

        public void DoDiagnosis(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int responseFrom) { control.AddRequests(provider, requests, ref responseFrom); }

        public void UpdateDiagnosis(object[] responses) { control.SetDiagnoseData(responses); }
    }

    /// <summary>
    /// The address space browser of the page: the built browser OpcUAClientSymbolBrowser, whose
    /// owner hands the picked tags to the page and reads the address space through it.
    /// </summary>
    internal class OpcUABrowserForm : OpcUAClientSymbolBrowser
    {
        public OpcUABrowserForm(IOpcUAMappingSignalEditControl page) : base(new Owner(page)) { }

        public bool isSingleSelect { get { return !AddMode; } set { AddMode = !value; } }

        public bool editingLoggers { get; set; }

        public DataTypeMode Mode { get { return TypeMode; } set { TypeMode = value; } }

        /// <summary>Whether the browser offers the tags of a loggers module instead of a server's.</summary>
        public bool pubserverMode { get; set; }

        public string ServerName { get; private set; }

        public OpcUALoggersModule LoggersModule { get; private set; }

        public void SetServer(string name) { ServerName = name; LoggersModule = null; }

        public void SetLoggersModule(OpcUALoggersModule loggers) { LoggersModule = loggers; }

        /// <summary>Selects the node a mapping points at (none: a null node).</summary>
        public void setOpcUATag(global::Opc.Ua.NodeId nodeId, string nodeClass, string dataType)
        {
            SelectNode(nodeId, null, null);
        }

        /// <summary>Closes the browser for good.</summary>
        public void Shutdown() { Dispose(); }

        sealed class Owner : iomanm
        {
            readonly IOpcUAMappingSignalEditControl page;

            public Owner(IOpcUAMappingSignalEditControl page) { this.page = page; }

            public void iorg(List<OpcUATag> tags) { page.SetOpcUATags(tags); }

            public void iook() { }

            public void iory(IQualeliaCallback callback)
            {
                IQualeliaDialogCallback dialogCallback = callback as IQualeliaDialogCallback;
                if (dialogCallback != null)
                    page.CreateAndWriteDbinfo(dialogCallback);
                else if (callback != null)
                    callback.Finished();
            }

            public COpcUAClientConnectionArgs ioso() { return page.GetOpcUAConnectioninfo(); }
        }
    }

    /// <summary>
    /// Whether an open browser must be closed when a page shows a module: after a module was
    /// renamed (or on a page's first module) the browser may still show the old server.
    /// </summary>
    internal class OpcUABrowserState
    {
        public static OpcUABrowserState Instance { get; } = new OpcUABrowserState();

        public bool CheckReset(bool isNew) { return isNew; }
    }

    /// <summary>The server's commands beyond DiagCommandType, under the numbers the server takes.</summary>
    internal enum DiagCommandTypeExtended2
    {
        /// <summary>Has the server read an OPC UA server's address space (the connection page's "Create ADB").</summary>
        CreateOpcUAClientDiagnose = DiagCommandType.CreateAdbForOpcUAServer,
    }
}

namespace qualelia.Client.LicInfo
{
    /// <summary>Flags the licence information reads: whether the configuration holds an OPC UA server module.</summary>
    internal static class GlobalFlags
    {
        public static bool OpcUAServerUsed { get; set; }
    }
}

namespace qualelia.Controls
{
    /// <summary>The add panel (AddPanel) under the name the PLC-5 module page (src-lorderelPlcModuleControl.cs) gives it;
    /// a class, not an alias, since the OPC UA module page names a namespace ControlPanel.</summary>
    internal class ControlPanel : AddPanel
    {
    }
}

namespace ControlPanel
{
    /// <summary>The client host of the module pages: the I/O manager's main window (iomjp.ape).</summary>
    internal class JadeClientHost
    {
        public static JadeClientHost client { get; } = new JadeClientHost();

        /// <summary>A module was renamed (the main window raises no such event yet, so a page's browser is reset only on its first module).</summary>
#pragma warning disable 67
        public event EventHandler ModuleRenamed;
#pragma warning restore 67

        public void AddOwnedForm(Form form)
        {
            if (iomjp.ape != null)
                iomjp.ape.AddOwnedForm(form);
        }

        public void RemoveOwnedForm(Form form)
        {
            if (iomjp.ape != null)
                iomjp.ape.RemoveOwnedForm(form);
        }

        public void Activate()
        {
            if (iomjp.ape != null)
                iomjp.ape.Activate();
        }

        public IDiagnoseProvider GetProvider(bool create) { return iomjp.ape?.iomhb(create); }
    }
}
