/*
 * Shows live CoDeSys signal diagnostics for one module on two tabs, Analog and Digital, each
 * holding a CodesysSignalPanel. AddRequests appends one module-diagnose request to the shared list
 * and remembers its position. HandleReplies then takes the reply at that position and passes it to
 * the panel of the selected tab. Tab changes are passed on to the parent diagnose form.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using System.ComponentModel;
using System.Drawing;

namespace qualelia.Driver.Controls
{
	internal class CodesysDiagControl : UserControl, IDiagnoseControl
	{
		/// <summary>
		/// With no parent form, tab changes notify nobody.
		/// </summary>
		public CodesysDiagControl()
			: this(null)
		{
		}

		/// <summary>
		/// Stays at int.MaxValue until AddRequests runs, so replies that arrive before any request
		/// are ignored.
		/// </summary>
		private int m_requestDataIndex = int.MaxValue;

		public CodesysDiagControl(DiagnoseForm parent)
		{
			InitializeComponent();

			m_parent = parent;
			m_panelAnalog = new CodesysSignalPanel();
			m_panelAnalog.Dock = DockStyle.Fill;
			analogPanel.Controls.Add(m_panelAnalog);
			m_panelDigital = new CodesysSignalPanel();
			m_panelDigital.Dock = DockStyle.Fill;
			digitalPanel.Controls.Add(m_panelDigital);

			TabControlStyle.Style(tabControl1);
			tabControl1.IDE2005PixelBorder = true;
			tabControl1.SelectedIndex = 0;
			tabControl1.ImageList = IoConfiguration.SignalTreeImageList.List;
			tabAnalog.ImageIndex = 0;
			tabDigital.ImageIndex = 1;
		}


		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CodesysDiagControl));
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
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabAnalog, this.tabDigital });
			this.tabControl1.TextTips = true;
			this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
			// 
			// tabAnalog
			// 
			this.tabAnalog.Controls.Add(this.analogPanel);
			this.tabAnalog.InactiveBackColor = Color.Empty;
			this.tabAnalog.InactiveTextBackColor = Color.Empty;
			this.tabAnalog.InactiveTextColor = Color.Empty;
			resources.ApplyResources(this.tabAnalog, "tabAnalog");
			this.tabAnalog.Name = "tabAnalog";
			this.tabAnalog.SelectBackColor = Color.Empty;
			this.tabAnalog.SelectTextBackColor = Color.Empty;
			this.tabAnalog.SelectTextColor = Color.Empty;
			// 
			// analogPanel
			// 
			resources.ApplyResources(this.analogPanel, "analogPanel");
			this.analogPanel.Name = "analogPanel";
			// 
			// tabDigital
			// 
			this.tabDigital.Controls.Add(this.digitalPanel);
			this.tabDigital.InactiveBackColor = Color.Empty;
			this.tabDigital.InactiveTextBackColor = Color.Empty;
			this.tabDigital.InactiveTextColor = Color.Empty;
			resources.ApplyResources(this.tabDigital, "tabDigital");
			this.tabDigital.Name = "tabDigital";
			this.tabDigital.SelectBackColor = Color.Empty;
			this.tabDigital.Selected = false;
			this.tabDigital.SelectTextBackColor = Color.Empty;
			this.tabDigital.SelectTextColor = Color.Empty;
			// 
			// digitalPanel
			// 
			resources.ApplyResources(this.digitalPanel, "digitalPanel");
			this.digitalPanel.Name = "digitalPanel";
			// 
			// CodesysDiagControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "CodesysAnalyzerDiagnoseControl";
			this.tabControl1.ResumeLayout(false);
			this.tabAnalog.ResumeLayout(false);
			this.tabDigital.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region handle tab changes
		void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			if (m_parent != null)
				m_parent.OnTabSelectionChanged();
		}
		#endregion

		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
		private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
		private IContainer components;
		private CodesysSignalPanel m_panelAnalog;
		private System.Windows.Forms.Panel analogPanel;
		private System.Windows.Forms.Panel digitalPanel;
		private CodesysSignalPanel m_panelDigital;

		private DiagnoseForm m_parent;
		public System.Windows.Forms.Control DiagnoseUI { get { return this; } }

		IoModule m_module;
		public IoModule Module
		{
			get { return m_module; }
			set
			{
				// Both panels get the same module; the flag tells each whether it shows digital
				// signals.
				m_module = value;
				m_panelAnalog.SetModule(m_module, false);
				m_panelDigital.SetModule(m_module, true);
			}
		}

		public void AddRequests(IDiagnoseProvider prov, List<DiagnoseRequest> requests, ref int distanceMs)
		{
			if (prov == null || m_module == null) return;

			m_requestDataIndex = requests.Count;
			// Asks for a polling interval of 250 ms.
			distanceMs = 250;

			DiagnoseRequest pd = new DiagnoseRequest();
			pd.RequestType = DiagnoseRequestType.CodesysModDiag;
			// The device number goes in the upper 16 bits and the module number in the lower:
			// device 2, module 5 gives 0x20005.
			pd.Id = ((int)m_module.DeviceNr << 16) | m_module.ModuleNr;
			// Offset 1 asks for digital signals when the Digital tab is selected, otherwise 0 asks
			// for analog.
			pd.Offset = (tabDigital.Selected) ? 1 : 0;
			requests.Add(pd);
		}

		public void HandleReplies(object[] replies)
		{
			// Replies are matched by the position recorded in AddRequests, so a shorter reply
			// array is skipped.
			if (replies == null || m_requestDataIndex >= replies.Length) return;
			if (tabAnalog.Selected)
			{
				CCodesysSignalInfo[] di = replies[m_requestDataIndex] as CCodesysSignalInfo[];
				m_panelAnalog.UpdateSignals(di);
			}
			else if (tabDigital.Selected)
			{
				CCodesysSignalInfo[] di = replies[m_requestDataIndex] as CCodesysSignalInfo[];
				m_panelDigital.UpdateSignals(di);
			}
		}

	}
}
