/*
 * Hosts two MelsecDiagGrid controls in tabs, the first grid in analog mode and the second in
 * digital mode. ShowConfigurationGroup initializes both for a module. AddRequests then appends one
 * request carrying the module number and whether the digital tab is selected, and remembers that
 * request's index in the list. DiagnoseResponse takes the result at that index and gives it to the
 * grid of the selected tab only. Changing tabs asks the provider to refresh all requests so the
 * next request asks for the other signal kind.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace qualelia.Dynamic.Profinet
{
	/// <summary>
	/// Diagnostic view with one tab for the analog and one for the digital signals of a module.
	/// </summary>
	public class MelsecDiagnoseControl : UserControl
	{
        private MelsecDiagGrid m_InputGrid;
        private MelsecDiagGrid m_OutputGrid;

		internal MelsecDiagnoseControl() : this(null)
		{
		}

		internal MelsecDiagnoseControl(SlaveIoDiagnostics provider)
		{
			// Int32.MaxValue is at least any array length, so DiagnoseResponse ignores responses
			// until AddRequests has recorded a real index.
			m_requestCount = Int32.MaxValue;
			InitializeComponent();

			m_provider = provider;

            m_InputGrid = new MelsecDiagGrid();
            m_InputGrid.Dock = DockStyle.Fill;
			analogPanel.Controls.Add(m_InputGrid);

            m_OutputGrid = new MelsecDiagGrid();
            m_OutputGrid.Dock = DockStyle.Fill;
			digitalPanel.Controls.Add(m_OutputGrid);
            
			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
			tabControl1.IDE2005PixelBorder = true;

			// Select the Analog tab
			tabControl1.SelectedIndex = 0;

			// Tab images come from the signal tree image list, indexes 0 and 1.
			tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
			// setting the images
			tabAnalog.ImageIndex = 0;
			tabDigital.ImageIndex = 1;
			m_curGroupType = IoGroupType.Input; 
		}

		public Control ViewControl
		{
			get { return this; }
		}

		public CIoModule Configuration { get { return m_configuration;}}

		/// <summary>
		/// Must be called before AddRequests, which adds nothing while no module is set.
		/// </summary>
		public void ShowConfigurationGroup(CIoModule group, IoGroupType type)
		{
			m_curGroupType = type;
			m_configuration = group;
			m_InputGrid.Init(m_configuration, false, m_provider);
			m_OutputGrid.Init(m_configuration, true, m_provider);
		}

		/// <summary>
		/// Adds a requests to the provided collection
		/// </summary>
		/// <param name="provider">diagnoseprovider</param>
		/// <param name="requests">The list to which the requests shoould be added</param>
		/// <param name="timeout">Timeout to be set by the function</param>
		public void AddRequests(
			IDiagnoseProvider provider,
			System.Collections.Generic.List<DiagnoseRequest> requests,
			ref int timeout)
		{
			if (provider == null || m_configuration == null) return;

			CMelsecModule module = m_configuration as CMelsecModule;
			// Modules that are not CMelsecModule add no request.
			if (module == null) return;
			// The count before Add is the index the new request gets: with 3 requests already
			// listed it lands at index 3, and its result is read from bins[3].
			m_requestCount = requests.Count;

			// The caller's timeout is overwritten with 250.
			timeout = m_TIMEOUT;

			int offset = 0;// effectivly not used, actua nr has validation and therefor we always need nr0
			DiagnoseRequest req = new DiagnoseRequest();
			req.RequestType = m_CONFIG_REQUEST;  
			req.Id = module.ModuleNr;
			// Offset is 0 for the analog tab and 1 for the digital tab.
			req.Offset = offset  + (tabDigital.Selected ? 1 : 0); // tell what we want
			requests.Add(req);
		}

		/// <summary>
		/// After reading the diagnose data this function distributes the data between the various grids
		/// </summary>
		/// <param name="bins"></param>
		public void DiagnoseResponse(object[] bins)
		{
			if (bins == null || m_requestCount >= bins.Length) return;

			// only the selected analog or digital grid is being updated
			if (tabAnalog.Selected)
			{
                // A result that is not a CMelsecSignalInfo array becomes null, which clears the
                // grid's rows to "?".
                qualelia.IoConfiguration.CMelsecSignalInfo[] signals = bins[m_requestCount] as qualelia.IoConfiguration.CMelsecSignalInfo[];
                m_InputGrid.SetConfiguredSignals(signals);
			}
			else if (tabDigital.Selected)
			{
                qualelia.IoConfiguration.CMelsecSignalInfo[] signals = bins[m_requestCount] as qualelia.IoConfiguration.CMelsecSignalInfo[];
                m_OutputGrid.SetConfiguredSignals(signals);
			}
		}

		/// <summary>
		/// Fires on every tab switch, so the provider rebuilds requests with the new tab's offset.
		/// </summary>
		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage e, Crownwood.DotNetMagic.Controls.TabPage tabPage)
		{
			// update all requests
			if (m_provider != null)
				m_provider.RefreshAll();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelsecDiagnoseControl));
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
			this.analogPanel = new System.Windows.Forms.Panel();
			this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
			this.digitalPanel = new System.Windows.Forms.Panel();
			this.tabControl1.SuspendLayout();
			this.tabAnalog.SuspendLayout();
			this.tabDigital.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.IDEPixelBorder = true;
			this.tabControl1.MediaPlayerDockSides = false;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowArrows = false;
			this.tabControl1.ShowClose = false;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
			this.tabAnalog,
			this.tabDigital});
			this.tabControl1.TextTips = true;
			this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
			// 
			// tabAnalog
			// 
			this.tabAnalog.Controls.Add(this.analogPanel);
			this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabAnalog, "tabAnalog");
			this.tabAnalog.Name = "tabAnalog";
			this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
			this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// analogPanel
			// 
			resources.ApplyResources(this.analogPanel, "analogPanel");
			this.analogPanel.Name = "analogPanel";
			// 
			// tabDigital
			// 
			this.tabDigital.Controls.Add(this.digitalPanel);
			this.tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabDigital, "tabDigital");
			this.tabDigital.Name = "tabDigital";
			this.tabDigital.SelectBackColor = System.Drawing.Color.Empty;
			this.tabDigital.Selected = false;
			this.tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabDigital.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// digitalPanel
			// 
			resources.ApplyResources(this.digitalPanel, "digitalPanel");
			this.digitalPanel.Name = "digitalPanel";
			// 
			// MelsecDiagnoseControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "MelsecDiagnoseControl";
			this.tabControl1.ResumeLayout(false);
			this.tabAnalog.ResumeLayout(false);
			this.tabDigital.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Private data

		private const int m_TIMEOUT = 250;
		private const DiagnoseRequestType m_CONFIG_REQUEST = (DiagnoseRequestType)129;

		private IoGroupType m_curGroupType;
		private SlaveIoDiagnostics m_provider;
		private CIoModule m_configuration;
		private int m_requestCount;

		private System.ComponentModel.IContainer components = null;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
		private System.Windows.Forms.Panel analogPanel;
		private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
		private System.Windows.Forms.Panel digitalPanel;
		
		#endregion
	}
}
