/*
 * Places two SinamicsDiagGrid tables on analog and digital tabs and links them to a diagnosis
 * polling cycle. SetModule hands the module to both grids. AddDiagnoseRequests then appends one
 * request and remembers its position, and ProcessDiagnoseResults reads the result at that position
 * into the grid of the selected tab. When isfid is set the digital tab is removed, and a tab
 * change calls mainForm.ioml().
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

public class SinamicsDiagnoseControl : UserControl
{
	private SinamicsDiagGrid analogGrid;

	private SinamicsDiagGrid digitalGrid;

	private iocahb deviceType;

	private iomjl mainForm;

	private bool isFid;

	private iocalv module;

	private int resultIndex;

	private IContainer components;

	private TabControl tabControl1;

	private TabPage tabAnalog;

	private Panel analogPanel;

	private TabPage tabDigital;

	private Panel digitalPanel;

	public Control ViewControl => this;

	public iocalv Module => module;

	internal SinamicsDiagnoseControl()
		: this((iomjl)null, isfid: false)
	{
	}

	internal SinamicsDiagnoseControl(iomjl mainform, bool isfid)
	{
		// int.MaxValue makes ProcessDiagnoseResults ignore results until AddDiagnoseRequests has
		// recorded a position.
		resultIndex = int.MaxValue;
		this.InitializeComponent();
		mainForm = mainform;
		isFid = isfid;
		analogGrid = new SinamicsDiagGrid(isfid);
		analogGrid.Dock = DockStyle.Fill;
		analogPanel.Controls.Add(analogGrid);
		digitalGrid = new SinamicsDiagGrid(isfid);
		digitalGrid.Dock = DockStyle.Fill;
		digitalPanel.Controls.Add(digitalGrid);
		TabControlStyle.Style(tabControl1);
		tabControl1.IDE2005PixelBorder = true;
		tabControl1.SelectedIndex = 0;
		tabControl1.ImageList = SignalTreeImageList.List;
		tabAnalog.ImageIndex = 0;
		tabDigital.ImageIndex = 1;
		deviceType = iocahb.QUALELIA;
		if (isfid)
		{
			tabControl1.TabPages.Remove(tabDigital);
		}
	}

	public void SetModule(iocalv o, iocahb device)
	{
		deviceType = device;
		module = o;
		analogGrid.SetModule(module, digital: false);
		digitalGrid.SetModule(module, digital: true);
	}

	public void AddDiagnoseRequests(qualelia.IDiagnoseProvider provider, List<DiagnoseRequest> diagnoseRequests, ref int readInterval)
	{
		// Only a module that is an iocbdn adds a request; otherwise the list and read interval are
		// left unchanged.
		if (provider == null || module == null || !(module is iocbdn drive))
		{
			return;
		}
		// The request goes at the current end of the list, so its result comes back at this index.
		resultIndex = diagnoseRequests.Count;
		// The caller's read interval is overwritten with 250.
		readInterval = 250;
		int num = 0;
		DiagnoseRequest diagnoseRequest = new DiagnoseRequest();
		diagnoseRequest.RequestType = (isFid ? DiagnoseRequestType.GetSinamicsInfoDigital : DiagnoseRequestType.GetSinamicsInfoAnalog);
		diagnoseRequest.Id = drive.DeviceNr;
		// Offset is 0 while the analog tab is selected and 1 while the digital one is.
		diagnoseRequest.Offset = num + (tabDigital.Selected ? 1 : 0);
		diagnoseRequests.Add(diagnoseRequest);
	}

	public void ProcessDiagnoseResults(object[] results)
	{
		if (results == null || resultIndex >= results.Length)
		{
			return;
		}
		if (tabAnalog.Selected)
		{
			// A result that is not a CSinamicsSignalInfo array becomes null, which leaves every
			// row of the grid showing "?".
			CSinamicsSignalInfo[] infoarray = results[resultIndex] as CSinamicsSignalInfo[];
			analogGrid.UpdateValues(infoarray);
		}
		else if (tabDigital.Selected)
		{
			CSinamicsSignalInfo[] infoarray2 = results[resultIndex] as CSinamicsSignalInfo[];
			digitalGrid.UpdateValues(infoarray2);
		}
	}

	private void tabControl1_SelectionChanged(TabControl sender, TabPage firstPage, TabPage secondPage)
	{
		if (mainForm != null)
		{
			mainForm.ioml();
		}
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinamicsDiagnoseControl));
		tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
		analogPanel = new System.Windows.Forms.Panel();
		tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
		digitalPanel = new System.Windows.Forms.Panel();
		tabControl1.SuspendLayout();
		tabAnalog.SuspendLayout();
		tabDigital.SuspendLayout();
		SuspendLayout();
		tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		resources.ApplyResources(tabControl1, "tabControl1");
		tabControl1.IDEPixelBorder = true;
		tabControl1.MediaPlayerDockSides = false;
		tabControl1.Name = "tabControl1";
		tabControl1.OfficeDockSides = false;
		tabControl1.SelectedIndex = 0;
		tabControl1.ShowArrows = false;
		tabControl1.ShowClose = false;
		tabControl1.ShowDropSelect = false;
		tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[2] { tabAnalog, tabDigital });
		tabControl1.TextTips = true;
		tabControl1.SelectionChanged += tabControl1_SelectionChanged;
		tabAnalog.Controls.Add(analogPanel);
		tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
		tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
		tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(tabAnalog, "tabAnalog");
		tabAnalog.Name = "tabAnalog";
		tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
		tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
		tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(analogPanel, "analogPanel");
		analogPanel.Name = "analogPanel";
		tabDigital.Controls.Add(digitalPanel);
		tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
		tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
		tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(tabDigital, "tabDigital");
		tabDigital.Name = "tabDigital";
		tabDigital.SelectBackColor = System.Drawing.Color.Empty;
		tabDigital.Selected = false;
		tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
		tabDigital.SelectTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(digitalPanel, "digitalPanel");
		digitalPanel.Name = "digitalPanel";
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(tabControl1);
		Name = "SinamicsDiagnoseControl";
		tabControl1.ResumeLayout(false);
		tabAnalog.ResumeLayout(false);
		tabDigital.ResumeLayout(false);
		ResumeLayout(false);
	}
}
