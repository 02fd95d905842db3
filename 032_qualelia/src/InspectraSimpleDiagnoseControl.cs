/*
 * Shows the diagnostic signals of one module in an analog tab and a digital tab, each hosting its
 * own grid. Selecting a tab or calling RequestDiagnostics sends one request for the active tab to
 * a diagnose provider and stores the returned request id. OnDiagnoseResult then accepts only
 * results carrying that id and passes the signal array to the grid of the tab selected at that
 * moment. Module must be set before anything is sent.
 */
using System;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

public class InspectraSimpleDiagnoseControl : UserControl
{
	private Crownwood.DotNetMagic.Controls.TabControl tabControl;
	private Crownwood.DotNetMagic.Controls.TabPage analogTab;
	private Crownwood.DotNetMagic.Controls.TabPage digitalTab;
	private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
	private System.ComponentModel.IContainer components;
	private DiagnoseRequestType requestType;
	private InspectraSimpleDiagnoseGrid analogGrid;
	private Panel analogPanel;
	private InspectraSimpleDiagnoseGrid digitalGrid;
	private Panel digitalPanel;
	private iocagb module;
	private int requestId;

	public InspectraSimpleDiagnoseControl(DiagnoseRequestType type, bool showUnit)
	{
		requestId = -1;
		InitializeComponent();
		analogGrid = new InspectraSimpleDiagnoseGrid(true, showUnit);
		analogGrid.Dock = DockStyle.Fill;
		analogPanel.Controls.Add(analogGrid);
		// The digital grid never shows the unit column, whatever showUnit says.
		digitalGrid = new InspectraSimpleDiagnoseGrid(false, false);
		digitalGrid.Dock = DockStyle.Fill;
		digitalPanel.Controls.Add(digitalGrid);
		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl);
		tabControl.IDE2005PixelBorder = true;
		tabControl.SelectedIndex = 0;
		tabControl.ImageList = SignalTreeImageList.List;
		analogTab.ImageIndex = 0;
		digitalTab.ImageIndex = 1;
		requestType = type;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraSimpleDiagnoseControl));
		tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
		analogTab = new Crownwood.DotNetMagic.Controls.TabPage();
		analogPanel = new System.Windows.Forms.Panel();
		digitalTab = new Crownwood.DotNetMagic.Controls.TabPage();
		digitalPanel = new System.Windows.Forms.Panel();
		persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(components);
		tabControl.SuspendLayout();
		analogTab.SuspendLayout();
		digitalTab.SuspendLayout();
		SuspendLayout();
		tabControl.AllowDragReorder = false;
		tabControl.AllowDrop = false;
		tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		resources.ApplyResources(tabControl, "tabControl1");
		tabControl.IDEPixelBorder = true;
		tabControl.MediaPlayerDockSides = false;
		tabControl.Name = "tabControl1";
		tabControl.OfficeDockSides = false;
		tabControl.SelectedIndex = 0;
		tabControl.ShowArrows = false;
		tabControl.ShowClose = false;
		tabControl.ShowDropSelect = false;
		tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;
		tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
		analogTab,
		digitalTab});
		tabControl.TextTips = true;
		tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnTabSelectionChanged);
		analogTab.Controls.Add(analogPanel);
		analogTab.InactiveBackColor = System.Drawing.Color.Empty;
		analogTab.InactiveTextBackColor = System.Drawing.Color.Empty;
		analogTab.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(analogTab, "tabAnalog");
		analogTab.Name = "tabAnalog";
		analogTab.SelectBackColor = System.Drawing.Color.Empty;
		analogTab.SelectTextBackColor = System.Drawing.Color.Empty;
		analogTab.SelectTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(analogPanel, "analogPanel");
		analogPanel.Name = "analogPanel";
		digitalTab.Controls.Add(digitalPanel);
		digitalTab.InactiveBackColor = System.Drawing.Color.Empty;
		digitalTab.InactiveTextBackColor = System.Drawing.Color.Empty;
		digitalTab.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(digitalTab, "tabDigital");
		digitalTab.Name = "tabDigital";
		digitalTab.SelectBackColor = System.Drawing.Color.Empty;
		digitalTab.Selected = false;
		digitalTab.SelectTextBackColor = System.Drawing.Color.Empty;
		digitalTab.SelectTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(digitalPanel, "digitalPanel");
		digitalPanel.Name = "digitalPanel";
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(tabControl);
		Name = "InspectraSimpleDiagnoseControl";
		tabControl.ResumeLayout(false);
		analogTab.ResumeLayout(false);
		digitalTab.ResumeLayout(false);
		ResumeLayout(false);
	}

	public iocagb Module
	{
		get
		{
			return module;
		}
		set
		{
			// Setting the module lays out both grids again but does not request any data.
			module = value;
			analogGrid.SetModule(value);
			digitalGrid.SetModule(value);
		}
	}

	public void RequestDiagnostics()
	{
		IDiagnoseProvider provider = iomjp.ape.iomhb(false);
		RequestDiagnostics(provider);
	}

	public void RequestDiagnostics(IDiagnoseProvider provider)
	{
		// Without a provider or a module nothing is sent, and requestId keeps its old value.
		if (provider == null || module == null)
		{
			return;
		}
		// Exceptions from building or sending the request are caught and ignored, so requestId
		// stays unchanged.
		try
		{
			int msgTimeOut = 500;
			DiagnoseRequest[] diagnoseRequests = new DiagnoseRequest[1];
			// Offset 0 goes with the analog tab and offset 1 with the digital tab. If neither tab
			// is selected, the single array entry stays null.
			if (analogTab.Selected)
			{
				diagnoseRequests[0] = new DiagnoseRequest();
				diagnoseRequests[0].RequestType = requestType;
				diagnoseRequests[0].Id = ((iocalv)module).ModuleNr;
				diagnoseRequests[0].Offset = 0;
			}
			else if (digitalTab.Selected)
			{
				diagnoseRequests[0] = new DiagnoseRequest();
				diagnoseRequests[0].RequestType = requestType;
				diagnoseRequests[0].Id = ((iocalv)module).ModuleNr;
				diagnoseRequests[0].Offset = 1;
			}
			requestId = provider.SetRequests(diagnoseRequests, msgTimeOut);
		}
		catch (Exception)
		{
		}
	}

	public void OnDiagnoseResult(string source, int id, object[] results)
	{
		// Results from older or foreign requests are dropped by comparing id with the last stored
		// requestId.
		if (id != requestId || results == null || results.Length < 1 || results[0] == null)
		{
			return;
		}
		if (analogTab.Selected)
		{
			SimpleInspectraRequestSignalInfo[] value = results[0] as SimpleInspectraRequestSignalInfo[];
			analogGrid.SetSignals(value);
		}
		else if (digitalTab.Selected)
		{
			SimpleInspectraRequestSignalInfo[] value2 = results[0] as SimpleInspectraRequestSignalInfo[];
			digitalGrid.SetSignals(value2);
		}
	}

	private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
	{
		RequestDiagnostics();
	}
}
