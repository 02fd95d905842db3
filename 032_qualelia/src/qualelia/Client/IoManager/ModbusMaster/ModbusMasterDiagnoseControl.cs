/*
 * Shows live signal values of one Modbus master module in two tabs, each hosting a table page.
 * setCurSignalNr must run first to store the module and page; until then, request does nothing.
 * request sends one live-signal request for the selected tab and remembers the number SetRequests
 * returns. DataResilt accepts only results carrying that number and routes the signal array to the
 * selected tab's table. Switching tabs triggers a fresh request, so the newly visible table gets
 * its own data.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;



#endregion

namespace qualelia.Client.IoManager.ModbusMaster
{
	public class ModbusMasterDiagnoseControl : System.Windows.Forms.UserControl
	{
		#region Fields

		// Use designer
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
		private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
		private System.ComponentModel.IContainer components;

		private ModbusMasterDiagnoseTablePageBase analog;
		private Panel analogPanel;
		private Panel digitalPanel;
		private ModbusMasterDiagnoseTablePageBase digital;

		/// <summary>
		/// Marks that no request has been sent yet.
		/// </summary>
		const int INVALID_REQUEST_NR = -1;
		int requestNr = INVALID_REQUEST_NR;

		ModbusMasterModuleInfo inf = null;
		ModbusMasterPage page;

		#endregion
		#region Constructors / Destructors
		public ModbusMasterDiagnoseControl()
		{
			InitializeComponent();

			analog = new ModbusMasterDiagnoseTablePageBase();
			analog.Dock = DockStyle.Fill;
			this.analogPanel.Controls.Add(analog);

			digital = new ModbusMasterDiagnoseTablePageBase();
			digital.Dock = DockStyle.Fill;
			this.digitalPanel.Controls.Add(digital);

			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl1);
			tabControl1.IDE2005PixelBorder = true;
            // select analog as default
            tabControl1.SelectedIndex = 0;

			tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
			this.tabAnalog.ImageIndex = 0;
			this.tabDigital.ImageIndex = 1;
		}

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
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusMasterDiagnoseControl));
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
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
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
			// ModbusMasterDiagnoseControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "ModbusMasterDiagnoseControl";
			this.tabControl1.ResumeLayout(false);
			this.tabAnalog.ResumeLayout(false);
			this.tabDigital.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public methods

		public void setCurSignalNr(ModbusMasterModuleInfo inf, ModbusMasterPage page)
		{
			this.inf = inf;
			this.page = page;

			// Both tables get the same module and page; only the final flag differs, false for the
			// analog table and true for the digital one.
			analog.setCurSignalNr(inf, page, false);
			digital.setCurSignalNr(inf, page, true);
		}

		public void requestInfo()
		{
			IDiagnoseProvider diag = ModbusMasterApplication.Instance.getDiagDataProvider(false);
			request(diag);
		}

		
		public void request(IDiagnoseProvider diag)
		{
			// Without a provider, or a module stored by setCurSignalNr, there is nothing to ask
			// for.
			if (diag == null || inf == null)
				return;

			try
			{
				int nr = inf.ModuleNr;
				int timeout = 250;
				DiagnoseRequest[] requests = new DiagnoseRequest[1];
				if (tabAnalog.Selected)
				{
					requests[0] = new DiagnoseRequest();
					requests[0].RequestType
						= DiagnoseRequestType.LiveSignals;
					requests[0].Id = nr;
					// Offset selects the signal block: analog uses 0, or 10 on the InputRegisters
					// page; digital adds 1 to each, giving 1 or 11.
					requests[0].Offset
						= (page == ModbusMasterPage.InputRegisters) ? 10 : 0;
				}
				else if (tabDigital.Selected)
				{
					requests[0] = new DiagnoseRequest();
					requests[0].RequestType 
						= DiagnoseRequestType.LiveSignals;
					requests[0].Id = nr;
					requests[0].Offset 
						= (page == ModbusMasterPage.InputRegisters) ? 11 : 1;
				}
				// The stored number lets DataResilt drop stale replies: if the user switches from
				// analog to digital, a new request replaces this number, and the analog reply
				// arriving later is ignored.
				requestNr = diag.SetRequests(requests, timeout);
			}
			catch (Exception)
			{
			}
		}

		public void DataResilt(string connection, int requestNr,
			object[] requestData)
		{
			// Only the reply to the newest request is accepted, and only if it carries at least
			// one element.
			if (requestNr != this.requestNr || requestData == null || requestData.Length < 1)
				return;

			if (tabAnalog.Selected)
			{
				// The as-cast yields null if element 0 is not a signal array, and that null is
				// passed on to UpdateData unchanged.
				qualelia.IoConfiguration.CModbusMasterSignalInfo[] signals
					= requestData[0] as qualelia.IoConfiguration.CModbusMasterSignalInfo[];

				analog.UpdateData(signals);
			}
			else if (tabDigital.Selected)
			{
				qualelia.IoConfiguration.CModbusMasterSignalInfo[] signals
					= requestData[0] as qualelia.IoConfiguration.CModbusMasterSignalInfo[];

				digital.UpdateData(signals);
			}
		}

		#endregion

		#region Event handlers

		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Each tab switch asks again, so the table now shown is filled using its own offset.
			requestInfo();
		}

		#endregion
	}
}
