/*
 * Shows one module's signals in Analog and Digital tabs, each holding a SinumerikDiagGrid, and
 * links them to a polling diagnose cycle. SetModule passes the module to both grids.
 * AddDiagnoseRequests appends one SinumerikSignals request whose Offset marks the selected tab and
 * records its position in the list; UpdateDiagnose later takes the result at that position and
 * gives it to the selected tab's grid. Changing tabs asks the host to restart diagnosis, so the
 * next request matches the new tab.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

public class SinumerikDiagnoseControl : UserControl
{
  private readonly SinumerikDiagGrid analogGrid;
  private readonly SinumerikDiagGrid digitalGrid;
  private SignalFilter signalFilter;
  private DiagnoseHost host;
  private IoModule module;
  /// <summary>
  /// int.MaxValue until a request is added, so UpdateDiagnose ignores every result array before
  /// then.
  /// </summary>
  private int requestIndex = int.MaxValue;
  private System.ComponentModel.IContainer components;
  private TabControl tabControl;
  private TabPage tabAnalog;
  private Panel analogPanel;
  private TabPage tabDigital;
  private Panel digitalPanel;

  private SinumerikDiagGrid AnalogGrid => this.analogGrid;

  private SinumerikDiagGrid DigitalGrid => this.digitalGrid;

  /// <summary>
  /// Without a host, tab changes do not restart diagnosis.
  /// </summary>
  internal SinumerikDiagnoseControl()
    : this((DiagnoseHost) null)
  {
  }

  internal SinumerikDiagnoseControl(DiagnoseHost host)
  {
    this.InitializeComponent();
    this.host = host;
    SinumerikDiagGrid newAnalogGrid;
    this.analogPanel.Controls.Add((Control) (newAnalogGrid = new SinumerikDiagGrid()
    {
      Dock = DockStyle.Fill
    }));
    this.analogGrid = newAnalogGrid;
    SinumerikDiagGrid newDigitalGrid;
    this.digitalPanel.Controls.Add((Control) (newDigitalGrid = new SinumerikDiagGrid()
    {
      Dock = DockStyle.Fill
    }));
    this.digitalGrid = newDigitalGrid;
    cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl);
    this.tabControl.IDE2005PixelBorder = true;
    this.tabControl.SelectedIndex = 0;
    this.tabControl.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
    this.tabAnalog.ImageIndex = 0;
    this.tabDigital.ImageIndex = 1;
    this.signalFilter = SignalFilter.All;
  }

  public Control Control => this;

  public IoModule Module
  {
    get => this.module;
    private set => this.module = value;
  }

  public void SetModule(IoModule module, SignalFilter filter)
  {
    this.signalFilter = filter;
    this.Module = module;
    this.AnalogGrid.SetModule(this.Module, false);
    this.DigitalGrid.SetModule(this.Module, true);
  }

  public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int interval)
  {
    // Only a SinumerikModule adds a request; otherwise requestIndex keeps its earlier value.
    if (provider == null || this.Module == null || !(this.Module is SinumerikModule sinumerikModule))
      return;
    // The request's index in the shared list is the index of its result in UpdateDiagnose.
    this.requestIndex = requests.Count;
    // Overwrites the caller's interval with 250.
    interval = 250;
    int num = 0;
    // Offset is 0 while the Analog tab is selected and 1 while the Digital tab is selected.
    DiagnoseRequest diagnoseRequest = new DiagnoseRequest()
    {
      RequestType = DiagnoseRequestType.SinumerikSignals,
      Id = sinumerikModule.Id,
      Offset = num + (this.tabDigital.Selected ? 1 : 0)
    };
    requests.Add(diagnoseRequest);
  }

  public void UpdateDiagnose(object[] results)
  {
    // Also skips result arrays too short to hold this control's request.
    if (results == null || this.requestIndex >= results.Length)
      return;
    object obj = results[this.requestIndex];
    if (!(obj is SinumerikSignalInfo[] infos))
      return;
    if (this.tabAnalog.Selected)
      this.AnalogGrid.UpdateValues(infos);
    else
    {
      // If neither tab is selected, the result is dropped.
      if (!this.tabDigital.Selected)
        return;
      this.DigitalGrid.UpdateValues(infos);
    }
  }

  private void tabControl_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
  {
    if (this.host == null)
      return;
    this.host.RestartDiagnose();
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (SinumerikDiagnoseControl));
    this.tabControl = new TabControl();
    this.tabAnalog = new TabPage();
    this.analogPanel = new Panel();
    this.tabDigital = new TabPage();
    this.digitalPanel = new Panel();
    this.tabControl.SuspendLayout();
    this.tabAnalog.SuspendLayout();
    this.tabDigital.SuspendLayout();
    this.SuspendLayout();
    this.tabControl.Appearance = VisualAppearance.MultiDocument;
    componentResourceManager.ApplyResources((object) this.tabControl, "tabControl1");
    this.tabControl.IDEPixelBorder = true;
    this.tabControl.MediaPlayerDockSides = false;
    this.tabControl.Name = "tabControl1";
    this.tabControl.OfficeDockSides = false;
    this.tabControl.SelectedIndex = 0;
    this.tabControl.ShowArrows = false;
    this.tabControl.ShowClose = false;
    this.tabControl.ShowDropSelect = false;
    this.tabControl.Style = VisualStyle.IDE2005;
    this.tabControl.TabPages.AddRange(new TabPage[2]
    {
      this.tabAnalog,
      this.tabDigital
    });
    this.tabControl.TextTips = true;
    this.tabControl.SelectionChanged += new SelectTabHandler(this.tabControl_SelectionChanged);
    this.tabAnalog.Controls.Add((Control) this.analogPanel);
    this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
    this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
    this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
    componentResourceManager.ApplyResources((object) this.tabAnalog, "tabAnalog");
    this.tabAnalog.Name = "tabAnalog";
    this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
    this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
    this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
    componentResourceManager.ApplyResources((object) this.analogPanel, "analogPanel");
    this.analogPanel.Name = "analogPanel";
    this.tabDigital.Controls.Add((Control) this.digitalPanel);
    this.tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
    this.tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
    this.tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
    componentResourceManager.ApplyResources((object) this.tabDigital, "tabDigital");
    this.tabDigital.Name = "tabDigital";
    this.tabDigital.SelectBackColor = System.Drawing.Color.Empty;
    this.tabDigital.Selected = false;
    this.tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
    this.tabDigital.SelectTextColor = System.Drawing.Color.Empty;
    componentResourceManager.ApplyResources((object) this.digitalPanel, "digitalPanel");
    this.digitalPanel.Name = "digitalPanel";
    componentResourceManager.ApplyResources((object) this, "$this");
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add((Control) this.tabControl);
    this.Name = "SinumerikDiagnoseControl";
    this.tabControl.ResumeLayout(false);
    this.tabAnalog.ResumeLayout(false);
    this.tabDigital.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
