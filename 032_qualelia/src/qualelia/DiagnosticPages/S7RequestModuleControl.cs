using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Data;
using qualelia.Manager;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.DiagnosticPages
{
	/// <summary>
	/// Provide diagnosis of a real-time interface module
	/// of the qualelia protocol S7 Driver.
	/// </summary>
	internal class S7RequestModuleControl : S7MemoryModuleControl
	{
		private System.ComponentModel.IContainer components;

		private TabPage diag_RequestsPage;
		private S7RequestsPage diag_RequestsPageControl;

		/// <summary>
		/// Default c'tor.
		/// </summary>
		public S7RequestModuleControl()
		{
			InitializeComponent();

			// The requests page control is built here rather than in InitializeComponent, so it
			// exists before any base-class call can reach AddDiagnosticPages or DoSetModule.
			diag_RequestsPageControl = new S7RequestsPage(true, false);
			diag_RequestsPageControl.Dock = DockStyle.Fill;
			AutoScaleMode = AutoScaleMode.None;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			// 
			// S7RequestModuleControl
			// 
			this.Name = "S7RequestModuleControl";
			this.ResumeLayout(false);

		}



		protected override void AddDiagnosticPages(bool useDedicatedDiagnosticsThread)
		{
			base.AddDiagnosticPages(useDedicatedDiagnosticsThread);

			// Add new tab:
			if (diag_RequestsPage == null)
			{
                diag_RequestsPage = new Crownwood.DotNetMagic.Controls.TabPage(
                    IOManager.TranslateText("Diagnostics"),
                    diag_RequestsPageControl, tp_main.ImageList, 56);
				tp_main.TabPages.Add(diag_RequestsPage);
			}
		}

		public override bool HasMemoryAccess
		{
			// Returning false tells the base class this page offers no memory view.
			get { return false; /*no memory access for this diagnose page*/ }
		}

		public override void DoSetModule(object module, object gs)
		{
			base.DoSetModule(module, gs);

			// Module connected to new GlobalSettings element?
			diag_RequestsPageControl.Init(DiagModule, moduleProperties);
		}


		public override void DiagProviderChanged(IDiagnoseProvider diagProvider)
		{
			InitProvider(diagProvider);
		}


		/// <summary>
		/// Values from the provider are passed on only while the Diagnostics tab is selected, so
		/// hidden tabs are not redrawn.
		/// </summary>
		public override void DiagProviderItem(string name, int handle, object[] values)
		{
			// Nur zustaendige Seite updaten.
			if (diag_RequestsPage.Selected)
			{
				diag_RequestsPageControl.UpdatePage(name, handle, values);
			}
		}


		protected void Lorderel_PageDoResetDiagnosticValues()
		{
			IDiagnoseProvider provider = IOManager.ActiveIOManager.GetDiagnosticsProvider(false);

			// Which provider we have?
			InitProvider(provider);
		}


		/// <summary>
		/// A null provider or an empty module leaves the page unchanged. Only the visible
		/// Diagnostics tab keeps live requests; otherwise all provider requests are cleared.
		/// </summary>
		protected void InitProvider(IDiagnoseProvider diagProvider)
		{
			if (diagProvider == null || DiagModule == null || DiagModule.IsEmpty)
				return; // nothing to show

			// The module can disappear while a request is being set up, so any exception here is
			// dropped and the page simply stays stale.
			try
			{
				if( diag_RequestsPage.Selected)
				{
					diag_RequestsPageControl.UpdateProvider(diagProvider);
				}
				else
				{
					// Deactivate requests for non visible tabpages
					diagProvider.ClearRequests();
				}
			}
			catch (System.Exception)
			{
				// possible, catch exception if module was e.g. deleted
				// ignore here
			}
		}

		protected override void SelectedTreeviewPageChanged(TabControl sender, TabPage oldPage, TabPage newPage)
		{
			// Every change to a real page re-registers or clears the requests, so polling follows
			// the tab the user can see.
			if (newPage != null)
				Lorderel_PageDoResetDiagnosticValues();  // new page selected

			base.SelectedTreeviewPageChanged(sender, oldPage, newPage);
		}


		/// <summary>
		/// Process changed items of the Property grid.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="e"></param>
		protected override void OnPropertyGridChanged(object s, PropertyValueChangedEventArgs e)
		{
			base.OnPropertyGridChanged( s, e );

			// Beim Wechsel der SLOT-Number muss man eigentlich auch den Treiber anhalten und
			// neu starten (Reset).
			// Da der IOManager hier allerdings kein starten / Stoppen / Treiber reset machen kann,
			// wird hier nur upgedated, wenn man z.B. den Node-Name angibt.
			if( e.ChangedItem.PropertyDescriptor.Name == "CPUName")
			{
				diag_RequestsPageControl.Init(DiagModule, moduleProperties);
			}
		}
	}
}
