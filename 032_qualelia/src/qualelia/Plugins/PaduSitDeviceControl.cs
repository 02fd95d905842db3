/*
 * A device configuration page that adds a read-configuration link, shades rows of inactive signals
 * in two grids, and adds a diagnostics tab. When iomax activates it, it loads the server's
 * non-loopback network adapters into iocboh.ioca and passes the first link's module to
 * iomjp.ape.iomhe. In iomar, one PaduSitDiagnoseSignals request is appended and its list position
 * stored in diagnoseResultIndex. iomac later reads the bool array at that position and writes each
 * signal's state into CurrentValue. The tab page is created only in iomag, so iomag must run
 * before iomar, which reads diagnosticsPage.Selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid; // GridView
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using qualelia.Utility;
using qualelia.IoConfiguration; // NetworkConfiguration, NetworkAdapter
using qualelia.Logging;

namespace qualelia.Plugins
{
	// device control with reading of the configuration from the device and a diagnostics page
	internal class PaduSitDeviceControl : iomjl
	{
		private qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag.GenericDeviceModuleDiagCtrl diagnosticsControl;
		private Crownwood.DotNetMagic.Controls.TabPage diagnosticsPage;
		/// <summary>
		/// Position of the signal request in the request list; iomac uses it as the index into
		/// diagData.
		/// </summary>
		private int diagnoseResultIndex;
		private System.ComponentModel.IContainer components;
		private iomw addPanel;
		private System.Windows.Forms.LinkLabel linkReadConfig;

		public PaduSitDeviceControl()
		{
			InitializeComponent();
			linkReadConfig.Text = global::iomf.ioma("DPMSReadConfig");
			// Makes the link span the whole localized text, since the designer's LinkArea of 30
			// characters fits only the default text.
			linkReadConfig.LinkArea = new LinkArea(0, linkReadConfig.Text.Length);

			// Turning off built-in even/odd appearance lets OnGridRowStyle alternate colours
			// itself, so inactive rows can override the colour.
			iomdd.iomc = false;
			iomdd.iomb.OptionsView.EnableAppearanceEvenRow = false;
			iomdd.iomb.OptionsView.EnableAppearanceOddRow = false;
			iomdd.iomb.RowStyle += new RowStyleEventHandler(OnGridRowStyle);

			iomde.iomc = false;
			iomde.iomb.OptionsView.EnableAppearanceEvenRow = false;
			iomde.iomb.OptionsView.EnableAppearanceOddRow = false;
			iomde.iomb.RowStyle += new RowStyleEventHandler(OnGridRowStyle);

			diagnosticsControl = new qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag.GenericDeviceModuleDiagCtrl(this);
			iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnTabSelectionChanged);
			// Both grids ask for a group row type; a type is returned only when iomdf is
			// iocahb.Sit, otherwise null.
			iomde.ioma += GetFirstGroupRowType;
			iomdd.ioma += GetSecondGroupRowType;
			iomi(190);
		}

		private Type GetFirstGroupRowType(object item)
		{
			if (iomdf == iocahb.Sit)
				return typeof(iocapw);
			return null;
		}

		private Type GetSecondGroupRowType(object item)
		{
			if (iomdf == iocahb.Sit)
				return typeof(iocapt);
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ConfigPage Members
		public override void iomax(object objectInfo, object eventInfo)
		{
			base.iomax(objectInfo, eventInfo);
			LoadNetworkAdapters();
			// Only a first-link object of type iocwt is passed on; anything else skips the iomhe
			// call.
			iocwt module = iomcz.Links[0].ioch as iocwt;
			if (module != null)
			{
				iomjp.ape.iomhe(module);
			}
		}

		public override void iomay()
		{
			base.iomay();
			diagnosticsControl.Deactivate();
		}
		#endregion

		protected override void ionk()
		{
			base.ionk();
			linkReadConfig.Enabled = !iomcz.IsReadOnly;
		}

		private void OnReadConfigClick(object sender, EventArgs e)
		{
			// Deactivates the page, including the diagnostics control, before reading from the
			// device.
			iomay();
			iomhr reader = new iomhr(iomcz as iocaoz);
			try
			{
				// A false result shows no message; an exception is logged in full, and only its
				// message is shown to the user.
				if (reader.ioma())
				{
					MessageBox.Show(global::iomf.ioma("DPMSReadOk"));
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error reading configuration from cytaRio-S-IT: {0}", ex.ToString());
				MessageBox.Show(this, ex.Message, iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		// collects the network adapters of the server, without loopback adapters
		private void LoadNetworkAdapters()
		{
			using (new WaitCursor())
			{
				// If there is no IDiagnoseProvider3 or no NetworkConfiguration result, iocboh.ioca
				// keeps its previous value.
				IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
				if (provider != null)
				{
					NetworkConfiguration networkConfig = provider.DoCommandEx(DiagCommandType.GetNetworkConfiguration, null) as NetworkConfiguration;
					if (networkConfig != null)
					{
						List<NetworkAdapter> adapters = new List<NetworkAdapter>();
						foreach (NetworkAdapter adapter in networkConfig.Adapters)
						{
							if (adapter.ItfType != NetworkInterfaceType.Loopback)
							{
								adapters.Add(adapter);
							}
						}
						iocboh.ioca = adapters.ToArray();
					}
				}
			}
		}

		private void OnGridRowStyle(object sender, RowStyleEventArgs e)
		{
			GridView view = sender as GridView;
			// Group rows keep their default appearance.
			if (view.IsGroupRow(e.RowHandle))
				return;

			iocbao signal = view.GetRow(e.RowHandle) as iocbao;
			if (signal != null && !signal.Active)
			{
				e.Appearance.BackColor = SystemColors.Control;
				return;
			}
			// Handle 0 gets OddRow and handle 1 gets EvenRow, so the first data row counts as odd.
			e.CombineAppearance(e.RowHandle % 2 == 0 ? view.Appearance.OddRow : view.Appearance.EvenRow);
		}

		#region Diagnostics
		protected override void iomag(bool enable)
		{
			base.iomag(enable);
			// Adds the tab only once, however often iomag runs.
			if (diagnosticsPage == null)
			{
				diagnosticsPage = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Diagnostics"), diagnosticsControl, iomcv.ImageList, 56);
				iomcv.TabPages.Add(diagnosticsPage);
			}
		}

		protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
		{
			base.iomar(provider, requests, ref index);
			// Count is taken before the Add, so it is the new request's index; for example, 3
			// requests from base give index 3.
			diagnoseResultIndex = requests.Count;
			iocaoz device = iomcz as iocaoz;
			if (device != null)
			{
				int linkNr = (int)device.Links[0].iocj;
				DiagnoseRequest request = new DiagnoseRequest(DiagnoseRequestType.PaduSitDiagnoseSignals, linkNr, 0, 0);
				requests.Add(request);
			}
			if (diagnosticsPage.Selected)
			{
				diagnosticsControl.SelectModuleType(iomcz);
			}
		}

		public override void iomac(string name, int tag, object[] diagData)
		{
			base.iomac(name, tag, diagData);
			iocaoz device = iomcz as iocaoz;
			if (device != null && diagnoseResultIndex >= 0 && diagnoseResultIndex < diagData.Length)
			{
				bool[] states = diagData[diagnoseResultIndex] as bool[];
				// The array is used only when its length equals iocape.ioctt.
				if (states != null && states.Length == iocape.ioctt)
				{
					for (int i = 0; i < device.Links[0].iocah.Length; i++)
					{
						// Elements that are not iocaqm are skipped.
						iocbao signal = device.Links[0].iocah[i] as iocaqm;
						if (signal != null)
						{
							uint signalNr = signal.iocw.SignalNr;
							// Signal numbers at or above ioctt are ignored; true becomes 1 and
							// false becomes 0.
							if (signalNr < iocape.ioctt)
							{
								signal.CurrentValue = states[signalNr] ? 1 : 0;
							}
						}
					}
				}
			}
		}

		protected void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			if (diagnosticsControl != null)
			{
				// Showing the diagnostics tab activates the control for the current module, and
				// any other tab deactivates it.
				if (newPage == diagnosticsPage)
				{
					diagnosticsControl.SelectModuleType(iomcz);
					return;
				}
				diagnosticsControl.Deactivate();
			}
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.addPanel = new iomw();
			this.linkReadConfig = new System.Windows.Forms.LinkLabel();
			this.iomcv.SuspendLayout();
			this.iomcw.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
			this.iomdb.SuspendLayout();
			this.iomdc.SuspendLayout();
			this.addPanel.SuspendLayout();
			this.SuspendLayout();
			this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
			this.iomcw.Controls.Add(this.addPanel);
			this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
			this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
			this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
			this.iomcx.Size = new System.Drawing.Size(338, 470);
			// 
			// addPanel
			// 
			this.addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
			this.addPanel.Controls.Add(this.linkReadConfig);
			this.addPanel.Location = new System.Drawing.Point(16, 483);
			this.addPanel.Name = "addPanel";
			this.addPanel.Size = new System.Drawing.Size(338, 30);
			this.addPanel.TabIndex = 7;
			// 
			// linkReadConfig
			// 
			this.linkReadConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.linkReadConfig.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
			this.linkReadConfig.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkReadConfig.Location = new System.Drawing.Point(3, 8);
			this.linkReadConfig.Name = "linkReadConfig";
			this.linkReadConfig.Size = new System.Drawing.Size(325, 17);
			this.linkReadConfig.TabIndex = 1;
			this.linkReadConfig.TabStop = true;
			this.linkReadConfig.Text = "Read configuration from device";
			this.linkReadConfig.Click += new System.EventHandler(this.OnReadConfigClick);
			// 
			// PaduSitDeviceControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PaduSitDeviceControl";
			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomcw.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
			this.iomdb.ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			this.addPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
