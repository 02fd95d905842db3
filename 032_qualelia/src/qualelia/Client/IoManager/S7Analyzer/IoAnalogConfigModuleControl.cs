using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>The I/O manager's mode: Online while it is connected to a server that gives diagnostics.</summary>
public enum IoManagerMode
{
    Offline,
    Online,
}

/// <summary>The comment a module page shows for the configuration of its module (its Text).</summary>
public class IoConfigurationComment
{
    public string Text { get; set; } = "";
}

/// <summary>
/// The module page of an analog module under the names the S7 analyzer module page is written against: the
/// generic module page (ModuleControl) with a module box above its tabs (the module's number, name and comment,
/// and the configuration comment on the tab strip). Its hooks are the generic page's: the page's own tabs are
/// put in place after the pages were laid out (BeforeTabPagesClear), showing a module loads the page
/// (SetValues(config, module)), leaving it or applying stores the page (SetValues()), the diagnose provider and
/// its answers reach GetDiagnoseInfo and FillRequests.
/// </summary>
public class IoAnalogConfigModuleControl : ModuleControl
{
    protected GroupBox moduleBox;
    protected Label indexLabel;
    protected TextBox nameBox;
    protected TextBox commentBox;
    protected Label commentLabel;

    /// <summary>The configuration the module belongs to.</summary>
    protected object ioConfig;
    protected IoManagerMode managerMode = IoManagerMode.Offline;
    protected S7CPUType cpuType_global;
    /// <summary>The module's DefineControl when it was shown (a change alters the configuration).</summary>
    protected bool definedControl_global;

    /// <summary>The module shown.</summary>
    protected iocalv Module => iomcz;

    /// <summary>The grid of the module's analog signals.</summary>
    protected z grid => iomdd;

    /// <summary>The configuration changed in its structure (signals): the pages are laid out anew.</summary>
    public event EventHandler ConfigurationChanged;

    public IoAnalogConfigModuleControl()
    {
        moduleBox = new GroupBox();
        indexLabel = new Label();
        nameBox = new TextBox();
        commentBox = new TextBox();
        commentLabel = new Label();
        moduleBox.SuspendLayout();
        moduleBox.Dock = DockStyle.Top;
        moduleBox.Height = 78;
        moduleBox.Name = "moduleBox";
        moduleBox.Text = iomf.ioma("Module");
        indexLabel.AutoSize = true;
        indexLabel.Location = new Point(8, 25);
        indexLabel.Name = "indexLabel";
        nameBox.Location = new Point(8, 47);
        nameBox.Size = new Size(150, 20);
        nameBox.Name = "nameBox";
        commentBox.Location = new Point(172, 47);
        commentBox.Size = new Size(250, 20);
        commentBox.Name = "commentBox";
        commentBox.Visible = false;
        moduleBox.Controls.Add(indexLabel);
        moduleBox.Controls.Add(nameBox);
        moduleBox.Controls.Add(commentBox);
        commentLabel.AutoSize = true;
        commentLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        commentLabel.Location = new Point(420, 4);
        commentLabel.Name = "commentLabel";
        tabControl.Controls.Add(commentLabel);
        Controls.Add(moduleBox);
        tabControl.BringToFront();
        moduleBox.ResumeLayout(false);
        tabControl.SelectionChanged += (tabs, oldTab, newTab) => OnTabsSelectionChanged(tabs, oldTab, newTab);
    }

    // Showing a module: the pages are laid out (the page's own tabs after them), then the page is loaded.
    public override void Initialize(object obj, object obj2)
    {
        base.Initialize(obj, obj2);
        if (Module != null)
            SetValues(iomjp.ape?.IoConfig, Module);
    }

    protected override void OnCreationMode(bool creationmode)
    {
        if (Module != null)
            BeforeTabPagesClear(creationmode);
    }

    /// <summary>The page's own tabs are put in their places; reset: the module shown is another.</summary>
    protected virtual void BeforeTabPagesClear(bool reset) { }

    // Leaving the module or applying the configuration stores the page.
    public override void OnHide()
    {
        if (Module != null)
            SetValues();
    }

    /// <summary>Loads the page from the module of the configuration.</summary>
    public virtual void SetValues(object config, object module)
    {
        ioConfig = config;
        indexLabel.Text = iomf.ioma("Module") + " " + Module.ModuleNr;
        nameBox.Text = Module.Name ?? "";
        IOConfigurationAnalogYMulti multi = Module as IOConfigurationAnalogYMulti;
        definedControl_global = multi != null && multi.DefineControl;
        commentBox.Visible = definedControl_global;
        IoConfigurationComment com = new IoConfigurationComment();
        UpdateConfigComment(com, managerMode, managerMode == IoManagerMode.Online);
        commentLabel.Text = com.Text;
        UpdateControlsReadonly();
    }

    /// <summary>Stores the page into the module.</summary>
    public virtual void SetValues()
    {
        if (Module != null && !Module.IsReadOnly && nameBox.Text != "" && nameBox.Text != Module.Name)
        {
            Module.Name = nameBox.Text;
            iomba(Module);
        }
    }

    /// <summary>The configuration comment of the module: its kind.</summary>
    protected virtual void UpdateConfigComment(IoConfigurationComment com, IoManagerMode mode, bool run)
    {
        com.Text = Module.ModuleType.ToString();
    }

    protected override void ReadOnlyChange()
    {
        base.ReadOnlyChange();
        UpdateControlsReadonly();
    }

    /// <summary>The page's controls follow the module's read-only state.</summary>
    protected virtual void UpdateControlsReadonly()
    {
        nameBox.ReadOnly = commentBox.ReadOnly = Module == null || Module.IsReadOnly;
    }

    protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        base.OnPropertyValueChanged(s, e);
        if (e.ChangedItem != null && e.ChangedItem.PropertyDescriptor != null)
            OnPropertyValueChangedWhenOK(s, e);
    }

    /// <summary>A property of the module was changed in the property grid.</summary>
    protected virtual void OnPropertyValueChangedWhenOK(object s, PropertyValueChangedEventArgs e) { }

    /// <summary>The configuration changed in its structure: the pages are laid out anew.</summary>
    protected void OnConfigurationChanged()
    {
        IOConfigurationAnalogYMulti multi = Module as IOConfigurationAnalogYMulti;
        definedControl_global = multi != null && multi.DefineControl;
        iomag(false);
        ConfigurationChanged?.Invoke(this, EventArgs.Empty);
    }

    // With a diagnose provider the manager is online: the diagnostics tab is shown.
    public override void SetDiagnoseProvider(IDiagnoseProvider provider)
    {
        base.SetDiagnoseProvider(provider);
        IoManagerMode mode = provider != null ? IoManagerMode.Online : IoManagerMode.Offline;
        if (mode != managerMode && Module != null)
        {
            managerMode = mode;
            BeforeTabPagesClear(false);
        }
        managerMode = mode;
        GetDiagnoseInfo(provider);
    }

    /// <summary>The page registers its diagnose requests with the provider.</summary>
    public virtual void GetDiagnoseInfo(IDiagnoseProvider dp) { }

    // The answers to the page's own requests come under their own ids.
    public override void iomac(string name, int id, object[] results)
    {
        FillRequests(name, id, results);
        base.iomac(name, id, results);
    }

    /// <summary>An answer of the diagnose provider.</summary>
    public virtual void FillRequests(string name, int channelIndex, object[] typesValues) { }

    /// <summary>Another tab was selected.</summary>
    protected virtual void OnTabsSelectionChanged(CTabControl sender, CTabPage oldTab, CTabPage newTab) { }

    /// <summary>The column of a grid view that holds the measurement list.</summary>
    protected virtual int MeasurementListColumn(GridView view)
    {
        return 0;
    }
}

/// <summary>The signal grid under the names the S7 analyzer module page uses: its view and a rebind of its rows.</summary>
public partial class z
{
    public GridView grd => iomb;

    public void ChangeDataSource() => iombw();
}

namespace qualelia.Client.IoManager.S7Analyzer
{
    /// <summary>
    /// The CPU families as the S7 analyzer module page names them: S7_PACPU is a CPU of a TIA project (its comment is
    /// marked ".TIA"). Not a value of the enum qualelia.IoConfiguration.S7CPUType, whose CPU type lists would show it twice.
    /// </summary>
    internal static class S7CPUType
    {
        public const qualelia.IoConfiguration.S7CPUType S7_PACPU = qualelia.IoConfiguration.S7CPUType.S7_TIA;
    }

    /// <summary>The client as the S7 analyzer module page reaches it: Program.provider is the I/O manager's main window.</summary>
    internal static class Client
    {
        internal static class Program
        {
            internal static iomjp provider => iomjp.Instance;
        }
    }
}

public static class S7AnalyzerPageJoins
{
    extension(iocalv module)
    {
        /// <summary>The module shows diagnostics when the manager is online.</summary>
        public bool HasDiagnostics(IoManagerMode mode) => mode == IoManagerMode.Online;

        /// <summary>True when the module is on no interface (its first link belongs to none): there is nothing to diagnose.</summary>
        public bool CheckNets() => module.Links.Length == 0 || module.Links[0].ioch == null;
    }

    extension(iocals link)
    {
        /// <summary>The interface the link is on (null: none).</summary>
        public iocarg Destination => link.ioch?.iocax;
    }

    extension(iocarg itf)
    {
        /// <summary>The kind of the interface.</summary>
        public PcInterfaceType Type => itf.iokf;
    }

    extension(iomjp window)
    {
        /// <summary>Opens the node of the key: the first interface of the kind the key names.</summary>
        public void SelectNode(string key)
        {
            PcInterfaceType type;
            if (Enum.TryParse(key, out type))
                window.GoToModuleType(type);
        }

        /// <summary>Opens the page of the first interface of the kind (its diagnostic overview).</summary>
        public void GoToModuleType(PcInterfaceType type)
        {
            iocagx config = iomjp.ape?.IoConfig;
            if (config == null)
                return;
            foreach (iocarg itf in config.iocd)
            {
                if (itf.iokf == type)
                {
                    window.OpenAssembly(itf);
                    return;
                }
            }
        }
    }
}
