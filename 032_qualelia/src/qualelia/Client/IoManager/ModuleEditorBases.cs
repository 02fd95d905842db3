using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// The generic module control (iomjl) under the readable name the module panels derive from. The
/// panels were written against it under several names for the same widgets and hooks: each widget
/// name below is the iomjl widget, and each hook of iomjl calls every readable hook of its kind
/// (the base versions do nothing, a panel overrides the one it knows).
/// </summary>
public partial class ModuleControl : iomjl
{
    // The tab control and its pages, the property grid and the module picture.
    protected CTabControl tabControl1 => iomcv;
    protected CTabControl tabControl => iomcv;
    protected CTabControl _tabControl => iomcv;
    protected CTabControl tabs_main => iomcv;
    protected CTabControl m_tabFrame => iomcv;
    protected CTabPage modTab => iomcw;
    protected CTabPage tabGeneral => iomcw;
    protected CTabPage _generalPage => iomcw;
    protected CTabPage propertiesTabPage => iomcw;
    protected CTabPage analogTab => iomdb;
    protected CTabPage tabAnalog => iomdb;
    protected CTabPage m_analogTab => iomdb;
    protected CTabPage _analogSignalPage => iomdb;
    protected CTabPage inputTabPage => iomdb;
    protected CTabPage tabDigital => iomdc;
    protected CTabPage m_digitalTab => iomdc;
    protected CTabPage _digitalSignalPage => iomdc;
    protected CTabPage outputTabPage => iomdc;
    protected PropertyGrid propGrid => iomcx;
    protected PropertyGrid propertyGrid => iomcx;
    protected PropertyGrid _propertyGrid => iomcx;
    protected PropertyGrid m_PropertyGrid => iomcx;
    protected PictureBox pictureBox1 => iomcy;
    protected PictureBox _modulePictureBox => iomcy;

    /// <summary>The module shown.</summary>
    protected iocalv _module => iomcz;

    // The id the registered requests got; answers under another id are not this control's.
    protected int _diagnoseRequestId => iomdh;
    protected int m_diagnoseDeviceId => iomdh;
    protected int ModuleIndex => iomdh;

    /// <summary>Registers the requests of the shown page again (after a page switch).</summary>
    public void UpdateDiagnosis() { ioml(); }

    // Show the values of the module again.
    protected void RefreshGrid() { iomr(); }
    protected void RefreshView() { iomr(); }
    protected void RefreshSignalGrids() { iomr(); }

    /// <summary>The diagnose provider set last (null: none).</summary>
    protected IDiagnoseProvider DiagnoseProvider { get; private set; }

    // Showing a module.
    public override void iomax(object selectedObject, object module)
    {
        Initialize(selectedObject, module);
        ActivateView(module, selectedObject);
        Update(selectedObject, module);
        OnSelectionChanged(module, selectedObject);
        LoadModule(module, selectedObject);
        SetModuleData(module, selectedObject);
        SetModule(selectedObject, module);
        DoDataBind(module, selectedObject);
        DoExpert(module, selectedObject);
        onActivated(selectedObject, module);
        UpdateProcessor(CreateProcessor());
    }

    /// <summary>Shows the module: the selected object goes into the property grid.</summary>
    public virtual void Initialize(object obj, object obj2) { base.iomax(obj, obj2); }
    public virtual void ActivateView(object module, object context) { }
    public virtual void Update(object item, object propNode) { }
    public virtual void OnSelectionChanged(object sender, object item) { }
    public virtual void LoadModule(object sender, object data) { }
    public virtual void SetModuleData(object data, object runtimeData) { }
    public virtual void SetModule(object otherConfiguratorBuddy, object module) { }
    public virtual void DoDataBind(object cfg, object rootCfg) { }
    public virtual void DoExpert(object modToUse, object allDatForModule) { }
    public virtual void onActivated(object sender, object module) { }

    // Leaving the module (also before the window applies the configuration: the page takes in what its own tabs hold).
    public override void iomay()
    {
        ResetModule();
        OnHide();
        onDeactivated();
        KillFocus();
        OnDataValidated();
    }

    /// <summary>Leaves the module: its diagnose requests are withdrawn.</summary>
    public virtual void ResetModule() { base.iomay(); }
    public virtual void OnHide() { }
    public virtual void onDeactivated() { }
    public virtual void KillFocus() { }

    // A property of the shown object changed.
    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        OnPropertyValueChanged(sender, e);
        OnPropertyGridChanged(sender, e);
        OnPropGridChanged(sender, e);
        PropertyGrid_PropertyValueChanged(sender, e);
        propertyGrid_PropertyValueChanged(sender, e);
    }

    /// <summary>The grid and the read-only state follow the changed property.</summary>
    protected virtual void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e) { base.iomae(s, e); }
    protected virtual void OnPropertyGridChanged(object s, PropertyValueChangedEventArgs e) { }
    protected virtual void OnPropGridChanged(object s, PropertyValueChangedEventArgs e) { }
    protected virtual void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) { }
    protected virtual void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e) { }

    // Laying out the pages.
    protected override void iomag(bool flag = false)
    {
        UpdateTabPages(flag);
        AddPages(flag);
        InitializeTabpages(flag);
        SetTabPagesVisibility(flag);
        AddDiagnosticTab(flag);
        OnCreationMode(flag);
        SwitchConnectionLayout(flag);
        manageRights(iomcz != null); // the page's own tabs (connection, diagnostics) for the module shown
    }

    /// <summary>Lays out the general, analog and binary pages.</summary>
    protected virtual void UpdateTabPages(bool force) { base.iomag(force); }
    protected virtual void AddPages(bool fillInModules) { }
    protected virtual void InitializeTabpages(bool add) { }
    protected virtual void SetTabPagesVisibility(bool replace) { }
    protected virtual void AddDiagnosticTab(bool setDefaultPage) { }
    /// <summary>The page's own tabs (a connection tab, a diagnostics tab) are put in their places.</summary>
    protected virtual void OnCreationMode(bool creationmode) { }
    protected void UpdateTabPages() { UpdateTabPages(false); }
    protected void AddDiagnosticTab() { AddDiagnosticTab(false); }
    /// <summary>Pages added after a change of the signal counts get their modules' signals.</summary>
    protected void AddPages() { AddPages(true); }

    // Read-only state.
    protected override void ionk()
    {
        ReadOnlyChange();
        DoReadOnChange();
        manageEnableState();
        UpdateControls();
        UpdateLook();
    }

    /// <summary>Read-only modules can't be edited in the property grid.</summary>
    protected virtual void ReadOnlyChange() { base.ionk(); }
    protected virtual void DoReadOnChange() { }
    protected virtual void manageEnableState() { }
    protected virtual void UpdateControls() { }
    protected virtual void UpdateLook() { }

    // Diagnose provider, requests and answers.
    public override void ionl(IDiagnoseProvider provider)
    {
        SetDiagnoseProvider(provider);
    }

    /// <summary>Keeps the provider and registers the module's requests with it.</summary>
    public virtual void SetDiagnoseProvider(IDiagnoseProvider provider)
    {
        DiagnoseProvider = provider;
        base.ionl(provider);
    }

    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        AddDiagnoseRequests(provider, requests, ref updateTime);
        ModifyDiagnoseRequestsSocket(provider, requests, ref updateTime);
        DoDiagnosis(provider, requests, ref updateTime);
        OnDiagTick(provider, requests, ref updateTime);
        InitializeDiagnosticsControl(provider, requests, ref updateTime);
        onGetDiagnosisValues(provider, requests, ref updateTime);
        DiagnosticsPane_OnSomethingToRead(provider, requests, ref updateTime);
    }

    protected virtual void AddDiagnoseRequests(IDiagnoseProvider diag, List<DiagnoseRequest> diagRequest, ref int shorten) { base.iomar(diag, diagRequest, ref shorten); }
    protected virtual void ModifyDiagnoseRequestsSocket(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int interval) { }
    protected virtual void DoDiagnosis(IDiagnoseProvider diagProv, List<DiagnoseRequest> requests, ref int responseFrom) { }
    protected virtual void OnDiagTick(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index) { }
    protected virtual void InitializeDiagnosticsControl(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int offset) { }
    protected virtual void onGetDiagnosisValues(IDiagnoseProvider prov, List<DiagnoseRequest> makeRequest, ref int nr) { }
    protected virtual void DiagnosticsPane_OnSomethingToRead(IDiagnoseProvider sender, List<DiagnoseRequest> requests, ref int idCounter) { }

    public override void iomac(string name, int id, object[] results)
    {
        // Answers registered under another id are not this control's.
        if (iomdh >= 0 && id != iomdh)
            return;
        DiagnoseResponse(name, id, results);
        OnDiagnoseResult(name, id, results);
        OnDiagnoseReceived(name, id, results);
        OnDiagnoseEvent(name, id, results);
        OnValuesReceived(name, id, results);
        MustUpdateDiagnosis(name, id, results);
        OnValuesChanged(name, id, results);
        TraceFromXml(name, id, results);
        SetDiagnosisResults(name, id, results);
        onDiagnosticValues(name, id, results);
    }

    public virtual void DiagnoseResponse(string networkId, int diagId, object[] data) { }
    public virtual void OnDiagnoseResult(string text, int index, object[] values) { }
    public virtual void OnDiagnoseReceived(string command, int ID, object[] data) { }
    public virtual void OnDiagnoseEvent(string target, int deviceId, object[] args) { }
    public virtual void OnValuesReceived(string name, int moduleIndex, object[] values) { }
    public virtual void MustUpdateDiagnosis(string modId, int responseFrom, object[] reqResponses) { }
    public virtual void OnValuesChanged(string text, int index, object[] values) { }
    public virtual void TraceFromXml(string node, int iLine, object[] attr) { }
    public virtual void SetDiagnosisResults(string moduleName, int moduleUniqueId, object[] results) { }
    public virtual void onDiagnosticValues(string IP, int id, object[] values) { }

    // Reloading what the pages show.
    public override void iong()
    {
        base.iong();
        UpdateSignalGrid();
        AddDiagnosisInfo();
    }

    protected virtual void UpdateSignalGrid() { }
    public virtual void AddDiagnosisInfo() { }

    // Hooks the panels override for their own events; the generic control has none of these.
    public virtual void ExecuteCommand(string command, int index, object[] args) { }
    public virtual void SetLink(object sender, object e) { }
    protected virtual void AddDiagnosticsPane(bool vertical) { }
    protected virtual void MonitorThreadUpdateControls(bool fStarted) { }
    /// <summary>Monitoring runs while a diagnose provider is set.</summary>
    protected void MonitorThreadUpdateControls() { MonitorThreadUpdateControls(DiagnoseProvider != null); }
    public virtual void RetranslateUi(object sender, object data) { }
    protected virtual void CreatePassport() { }
    protected virtual void btSeparateConfig_LinkClicked(object sender, EventArgs e) { }
    public virtual void ApplyChanges() { }
    protected virtual void UpdateLicensing() { }
    public virtual void OnDataValidated() { }
    /// <summary>The page's connection and diagnostics tabs are put in their places (after the pages were laid out).</summary>
    protected virtual void SwitchConnectionLayout(bool networkLayout) { }
    protected virtual void manageRights(bool seemsActive) { }
}

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Module control of a node of the module tree: the settings panel of the module (the generic
    /// module control, or a shared panel the subclass picks in CreateDerivedControl) and the
    /// node's context menu. Built for a module and the configuration object (LorderelComponent) it shows.
    /// </summary>
    public partial class ModuleControlBase : ModuleControl
    {
        /// <summary>The module of the tree the control was made for.</summary>
        protected IoModule m_moduleController;

        /// <summary>Whether the panel puts its diagnostics pane beside the grids (not below).</summary>
        protected readonly bool m_verticalDiagnostics;

        public ModuleControlBase()
        {
        }

        public ModuleControlBase(ModuleBase module, IocBase lorderelObject)
        {
            m_moduleController = module as IoModule;
            LorderelComponent = lorderelObject;
        }

        /// <summary>For a node whose object is no configuration object of its own (a link, an empty slot).</summary>
        protected ModuleControlBase(ModuleBase module, object lorderelObject)
        {
            m_moduleController = module as IoModule;
            LorderelComponent = lorderelObject;
        }

        /// <summary>The configuration object the node stands for.</summary>
        public object LorderelComponent { get; protected set; }

        /// <summary>The object whose settings the node edits; the configuration object itself unless a subclass says otherwise.</summary>
        public virtual object ConfigurationObject
        {
            get { return LorderelComponent; }
        }

        /// <summary>The object drawn for the node.</summary>
        public virtual object DrawingObject
        {
            get { return LorderelComponent; }
        }

        /// <summary>Whether the node's menu gets the entries common to all modules.</summary>
        public virtual bool ContextMenuForBasicData
        {
            get { return true; }
        }

        /// <summary>A module type of the "new module" submenu was chosen.</summary>
        public event Action<ModuleControlBase, ModuleType> NewModuleRequested;

        /// <summary>The settings panel of the node: this control unless a subclass shows a shared panel.</summary>
        public virtual Control CreateDerivedControl()
        {
            return this;
        }

        /// <summary>Fills the node's context menu; the base adds only the subclass's own entries.</summary>
        public virtual void ContextMenuPopup(ContextMenuStrip menu)
        {
            AddCustomMenuItems(menu);
        }

        protected virtual void AddCustomMenuItems(ContextMenuStrip menu)
        {
        }

        /// <summary>The child module types offered; subclasses drop or add types.</summary>
        protected virtual ModuleType[] ChildModuleTypesFromXML(ModuleType[] mTC)
        {
            return mTC;
        }

        /// <summary>
        /// Adds a "New" submenu with one entry per allowed child module type (none for no types);
        /// choosing one raises NewModuleRequested. separate puts a separator above it.
        /// </summary>
        protected void AddNewModuleSubmenu(ModuleType[] types, ContextMenuStrip menu, bool separate)
        {
            if (types == null)
                return;
            types = ChildModuleTypesFromXML(types);
            if (types == null || types.Length == 0)
                return;
            ToolStripMenuItem sub = new ToolStripMenuItem(iomf.ioma("New"));
            foreach (ModuleType type in types)
            {
                ModuleType chosen = type;
                sub.DropDownItems.Add(new ToolStripMenuItem(type.ToString(), null, (s, e) => NewModuleRequested?.Invoke(this, chosen)));
            }
            if (separate && menu.Items.Count > 0)
                menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(sub);
        }
    }

    /// <summary>Module control of a node whose object is not a configuration object itself (a link, an empty slot).</summary>
    public class ObjectModuleControlBase : ModuleControlBase
    {
        public ObjectModuleControlBase(ModuleBase module, object lorderelObject)
            : base(module, lorderelObject)
        {
        }
    }

    /// <summary>Settings panels shared by all module controls of a kind, cached under one key per panel.</summary>
    public static class ModuleControlCache
    {
        public static readonly Hashtable Controls = new Hashtable();
    }

    /// <summary>Settings panels shared by all explorer nodes of a kind, cached under one key per panel.</summary>
    public static class SharedObjects
    {
        public static readonly Hashtable Cache = new Hashtable();
    }
}
