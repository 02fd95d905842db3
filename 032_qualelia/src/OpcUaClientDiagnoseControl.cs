/*
 * Shows MQTT signal diagnostics for one module on two tabs, analog and digital, each holding an
 * MqttDiagnoseControl that receives the module through SetModule. InitializeDiagnosis appends one
 * GetMqttSignalInfo request and remembers its position in the shared request list.
 * SetDiagnosisResults later reads the result at that position and passes it to the control on the
 * selected tab. Switching tabs asks the owning ModuleControl to update diagnosis.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using qualelia;
using qualelia.IoConfiguration;
using System.Collections.Generic;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using IOModule = iocalv;

internal class OpcUaClientDiagnoseControl : UserControl
{
    #region Fields
    
    private MqttDiagnoseControl _analogControl;
    private MqttDiagnoseControl _digitalControl;
    private ModuleControl _owner;
    private IOModule _module;
    /// <summary>
    /// Position of this control's request in the shared list. It starts at int.MaxValue, so results
    /// that arrive before any request fail the bounds check and are ignored.
    /// </summary>
    private int _indexDiagnosis = int.MaxValue;

    private IContainer components;
    private TabControl _tabControl;
    private TabPage _tabAnalog;
    private Panel _analogPanel;
    private TabPage _tabDigital;
    private Panel _digitalPanel;

    public OpcUaClientDiagnoseControl()
        : this(null)
    {
    }
    /// <summary>
    /// The owner may be null, as with the parameterless constructor; OnTabSelect then skips the
    /// owner update.
    /// </summary>
    public OpcUaClientDiagnoseControl(ModuleControl otherConfiguratorBuddy)
    {
        InitializeComponent();

        _owner = otherConfiguratorBuddy;

        // The flag is false for the analog tab's control and true for the digital one, matching
        // SetModule below.
        _analogControl = new MqttDiagnoseControl(false);
        _analogControl.Dock = DockStyle.Fill;
        _analogPanel.Controls.Add(_analogControl);

        _digitalControl = new MqttDiagnoseControl(true);
        _digitalControl.Dock = DockStyle.Fill;
        _digitalPanel.Controls.Add(_digitalControl);

        TabControlStyle.Style(_tabControl);
        _tabControl.IDE2005PixelBorder = true;

        _tabControl.SelectedIndex = 0;

        _tabControl.ImageList = SignalTreeImageList.List;
        _tabAnalog.ImageIndex = 0;
        _tabDigital.ImageIndex = 1;

    }

    public Control ControlWindow
    {
        get
        {
            return this;
        }
    }

    public IOModule Module
    {
        get
        {
            return _module;
        }
    }

    public void SetModule(IOModule module)
    {
        _module = module;
        _analogControl.SetModule(_module, false);
        _digitalControl.SetModule(_module, true);
    }

    /// <summary>
    /// Does nothing without a provider or a module. The request carries the module number, and its
    /// Offset is 0 on the analog tab and 1 on the digital tab. The caller's offset is set to 250.
    /// </summary>
    public void InitializeDiagnosis(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int offset)
    {
        if (provider == null || _module == null)
            return;

        _indexDiagnosis = requests.Count;

        offset = 250;

        var offsetAnalog = 0;

        var request = new DiagnoseRequest();
        request.RequestType = DiagnoseRequestType.GetMqttSignalInfo;
        request.Id = ((MqttModule)_module).ModuleNr;
        request.Offset = offsetAnalog + (_tabDigital.Selected ? 1 : 0);
        requests.Add(request);

    }


    /// <summary>
    /// Both tabs read the same result slot, and the selected tab decides which control receives it.
    /// A result that is not a CMqttSignalInfo array is passed on as null.
    /// </summary>
    public void SetDiagnosisResults(object[] results)
    {
        if (results == null)
            return;

        if (_indexDiagnosis >= results.Length)
            return;

        if (_tabAnalog.Selected)
        {
            CMqttSignalInfo[] rslt = results[_indexDiagnosis] as CMqttSignalInfo[];
            _analogControl.SetDiagnosisResults(rslt);
        }
        else if (_tabDigital.Selected)
        {
            CMqttSignalInfo[] rslt = results[_indexDiagnosis] as CMqttSignalInfo[];
            _digitalControl.SetDiagnosisResults(rslt);
        }
    }

    private void OnTabSelect(TabControl sender, TabPage oldTab, TabPage newTab)
    {
        if (_owner != null)
            _owner.UpdateDiagnosis();
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUaClientDiagnoseControl));
        _tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
        _tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
        _analogPanel = new System.Windows.Forms.Panel();
        _tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
        _digitalPanel = new System.Windows.Forms.Panel();
        _tabControl.SuspendLayout();
        _tabAnalog.SuspendLayout();
        _tabDigital.SuspendLayout();
        SuspendLayout();
        // 
        // tabControl1
        // 
        _tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
        resources.ApplyResources(_tabControl, "tabControl1");
        _tabControl.IDEPixelBorder = true;
        _tabControl.MediaPlayerDockSides = false;
        _tabControl.Name = "tabControl1";
        _tabControl.OfficeDockSides = false;
        _tabControl.SelectedIndex = 0;
        _tabControl.ShowArrows = false;
        _tabControl.ShowClose = false;
        _tabControl.ShowDropSelect = false;
        _tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
        _tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            _tabAnalog,
            _tabDigital});
        _tabControl.TextTips = true;
        _tabControl.SelectionChanged += OnTabSelect;
        // 
        // _tabAnalog
        // 
        _tabAnalog.Controls.Add(_analogPanel);
        _tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
        _tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
        _tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(_tabAnalog, "tabAnalog");
        _tabAnalog.Name = "tabAnalog";
        _tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
        _tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
        _tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // analogPanel
        // 
        resources.ApplyResources(_analogPanel, "analogPanel");
        _analogPanel.Name = "analogPanel";
        // 
        // _tabDigital
        // 
        _tabDigital.Controls.Add(_digitalPanel);
        _tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
        _tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
        _tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(_tabDigital, "tabDigital");
        _tabDigital.Name = "tabDigital";
        _tabDigital.SelectBackColor = System.Drawing.Color.Empty;
        _tabDigital.Selected = false;
        _tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
        _tabDigital.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // digitalPanel
        // 
        resources.ApplyResources(_digitalPanel, "digitalPanel");
        _digitalPanel.Name = "digitalPanel";
        // 
        // OpcUaClientDiagnoseControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(_tabControl);
        Name = "OpcUAClientDiagnoseControl";
        _tabControl.ResumeLayout(false);
        _tabAnalog.ResumeLayout(false);
        _tabDigital.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion

}
