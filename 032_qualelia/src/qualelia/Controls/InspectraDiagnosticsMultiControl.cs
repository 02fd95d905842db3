/*
 * Shows an Inspectra profile's calculations, bands, markers, linked modules and live diagnostics
 * as tabs, with link labels that call into the main form. The owning InspectraDiagnosticsControl
 * constructs it. InitControl must then supply the main form and module before any update.
 * UpdateInfoTabPages is called by the owner after it has computed the status that Status reads
 * back. Status and module type decide which tab pages are present and in what order, and the
 * selected tab index lives in a static field, so it carries over to later instances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using qualelia;
using qualelia.Utility;
using qualelia.Controls;
using qualelia.Processing;
using qualelia.Data;
using qualelia.Data.Serializing;
using qualelia.Plugins;

using qualelia.IoConfiguration;
using DevExpress.XtraEditors;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Controls;
using qualelia.Processing.Calculations.Rendering;
using cytaRio.Manager.Inspectra.Algorithms;

namespace qualelia.Controls
{
	internal class InspectraDiagnosticsMultiControl : UserControl
	{
      /// <summary>
      /// Tab index used when no tab has been selected yet.
      /// </summary>
      private const int DefaultTabIndex = 2;
      private iomaqj mainForm;
      private iocafq module;
      private PropertyGridInspectraProfile profileGridObject;
      private InspectraSpectrumProfile     lastProfile;
      private InspectraDiagnosticsControl  ownerControl;

      private IContainer             components     = null;
      private Crownwood.DotNetMagic.Controls.TabControl tabControl;
      public  qualelia.Client.iomapy             realDiagnosticsControl;
      private cytaRio.Shared.Gui.Controls.TabPageEx        realDiagnosticsTabPage;
      private cytaRio.Shared.Gui.Controls.TabPageEx        bandsTabPage;
      private cytaRio.Shared.Gui.Controls.TabPageEx        markersTabPage;
      private cytaRio.Shared.Gui.Controls.TabPageEx        calculationsTabPage;
      private cytaRio.Shared.Gui.Controls.TabPageEx        linkedModulesTabPage;
      protected cytaRio.Shared.Gui.Inspectra.Controls.InspectraBandTableControl bandControl;
      protected cytaRio.Shared.Gui.Inspectra.Controls.InspectraMarkerTableControl markerControl;
      private iomw                bandsettingspanel;
      private iomw                markersettingspanel;
      protected System.Windows.Forms.LinkLabel configurebandsettingslabel;
      protected System.Windows.Forms.LinkLabel configuremarkersettingslabel;
      protected PropertyGrid             calculationsGrid;
      private iomw                configurecalculationspanel;
      protected System.Windows.Forms.LinkLabel editcalculationslabel;
      protected qualelia.Client.InspectraLinkedModulesControl linkedModulesControl;

		public InspectraDiagnosticsMultiControl(InspectraDiagnosticsControl ownerControl)
		{
			InitializeComponent();
			this.ownerControl = ownerControl;
         TabControlStyle.Style(tabControl);
			// selectedTabIndex is static, so a new instance reopens on the tab last chosen in any
			// earlier one.
			if (selectedTabIndex == -1)
				selectedTabIndex = DefaultTabIndex;

         tabControl.SelectionChanged += OnTabSelectionChanged;
         // Replaces the SelectedIndex of 4 set in InitializeComponent with the stored or default
         // index.
         tabControl.SelectedIndex = selectedTabIndex;
			tabControl.ImageList = SignalTreeImageList.List;
			tabControl.AllowDragReorder = false;
         bandsTabPage.ImageIndex = 167;
			markersTabPage.ImageIndex = 186;
			calculationsTabPage.ImageIndex = 168;
         realDiagnosticsTabPage.ImageIndex = 178;
         linkedModulesTabPage.ImageIndex = 186;

			// One grid object is kept; UpdateInfoTabPages swaps its Profile and rebinds it to
			// calculationsGrid.
			profileGridObject = new PropertyGridInspectraProfile(null, null, true, false, false);
			calculationsGrid.PropertySort = PropertySort.Categorized;
			calculationsGrid.CategoryForeColor = Color.Black;
			calculationsGrid.UseCompatibleTextRendering = true;
			calculationsGrid.LineColor = SystemColors.ScrollBar;
			calculationsGrid.ToolbarVisible = false;

			bandControl.OnlyShowUsedBands(true);
			markerControl.OnlyShowUsedMarkers(true);

			// Makes the whole label text the clickable link.
			configurebandsettingslabel.LinkArea = new LinkArea(0, configurebandsettingslabel.Text.Length);
         configuremarkersettingslabel.LinkArea = new LinkArea(0, configuremarkersettingslabel.Text.Length);
			editcalculationslabel.LinkArea = new LinkArea(0, editcalculationslabel.Text.Length);
		}

		/// <summary>
		/// Must run before UpdateInfoTabPages or UpdateTabPageVisibility, both of which read
		/// module.
		/// </summary>
		public void InitControl(iomaqj pMainForm, iocafq sumCalcModule)
		{
			mainForm = pMainForm;
			module = sumCalcModule;

			// Both table controls receive the module's iocc configuration before any profile is
			// loaded into them.
			bandControl.InitAfterConfigIsAvailable(sumCalcModule.iocc, false);
			markerControl.InitAfterConfigIsAvailable(sumCalcModule.iocc, false);

			UpdateTabPageVisibility();

         realDiagnosticsControl.SetModule(sumCalcModule);
		}

		public iomapw         Status
		{
			get { return ownerControl.Status; }
		}

		public void ClearRealDiagnostics()
		{
			realDiagnosticsControl.Clear();
		}

      public void RestoreSelectedTab()
		{
			if (selectedTabIndex == -1)
				selectedTabIndex = DefaultTabIndex;

			tabControl.SelectedIndex = selectedTabIndex;
		}

		private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl source, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Records every selection change into the shared static index.
			selectedTabIndex = source.SelectedIndex;
		}

		private void UpdateTabPageVisibility()
		{
			configurecalculationspanel.Visible = (Status == iomapw.ioma || Status == iomapw.iomb);
			// Pages are placed in order at index: calculations, then bands, markers and linked
			// modules for spectrum modules, then real diagnostics. A page already at its slot is
			// left alone; otherwise it is removed and reinserted there. A spectrum module gets
			// calculations at 0 through real diagnostics at 4; any other module gets calculations
			// at 0 and real diagnostics at 1.
			int index = 0;
			if (Status != iomapw.iomc)
			{
				if ((tabControl.TabPages.IndexOf(calculationsTabPage) != index))
				{
					if (tabControl.TabPages.Contains(calculationsTabPage))
						tabControl.TabPages.Remove(calculationsTabPage);

               tabControl.TabPages.Insert(index, calculationsTabPage);
				}
				++index;
				#region Spectrum
				if (module.iojn == ModuleType.Spectrum)
				{
					if (tabControl.TabPages.IndexOf(bandsTabPage) != index)
					{
						if (tabControl.TabPages.Contains(bandsTabPage))
							tabControl.TabPages.Remove(bandsTabPage);

						tabControl.TabPages.Insert(index, bandsTabPage);
					}
					++index;
					if ((tabControl.TabPages.IndexOf(markersTabPage) != index))
					{
						if (tabControl.TabPages.Contains(markersTabPage))
							tabControl.TabPages.Remove(markersTabPage);

						tabControl.TabPages.Insert(index, markersTabPage);
					}
					++index;
					if (tabControl.TabPages.IndexOf(linkedModulesTabPage) != index)
					{
						if (tabControl.TabPages.Contains(linkedModulesTabPage))
							tabControl.TabPages.Remove(linkedModulesTabPage);

						tabControl.TabPages.Insert(index, linkedModulesTabPage);
					}
					++index;
				}
				#endregion
				if (tabControl.TabPages.IndexOf(realDiagnosticsTabPage) != index)
				{
					if (tabControl.TabPages.Contains(realDiagnosticsTabPage))
						tabControl.TabPages.Remove(realDiagnosticsTabPage);

					tabControl.TabPages.Insert(index, realDiagnosticsTabPage);
				}
				++index;
			}
			// Drops every page past the last placed one; with status iomc, index is still 0, so
			// all pages are removed.
			while (index < tabControl.TabPages.Count)
				tabControl.TabPages.RemoveAt(index);
		}

		internal void UpdateInfoTabPages(qualelia.Client.EditedInspectraProfile info)
		{
			if (info != null)
			{
				linkedModulesControl.ConfigurationControlLink(mainForm, info);

            InspectraSpectrumProfile profile = info.Profile;

				if (module.iojn == ModuleType.Spectrum)
				{
               // Bands and markers are reloaded only when they differ from the previously shown
               // profile, or when there was none.
               if (lastProfile == null || !lastProfile.HasEqualBands(profile))
						bandControl.LoadBands(profile, true);

               if (lastProfile == null || !lastProfile.HasEqualMarkers(profile))
						markerControl.LoadMarkers(profile, true);
				}

            lastProfile = profile;
			}
         else
            lastProfile = null;

			// info is non-null here when the owner computed the status from this same info, since
			// a null info yields iomc.
			if (Status != iomapw.iomc)
			{
				profileGridObject.Profile = info.Profile;
				calculationsGrid.SelectedObject = profileGridObject;
				if (module.iojn == ModuleType.Spectrum)
				{
					bandControl.UpdateColumnNames();
					markerControl.UpdateColumnNames();
				}
				UpdateTabPageVisibility();
			}
		}

		/// <summary>
		/// Passes the given counters and groups on to the real diagnostics tab.
		/// </summary>
		public void ListDropped(List<iomapz> outputCounters, List<iomaqa> outputGroups)
		{
			realDiagnosticsControl.UpdateValues(outputCounters, outputGroups);
		}

		private void OnConfigureBandSettingsClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			iocafq spectrum = mainForm.iomt() as iocafq;
			// The three link handlers differ only in the iomaqh value passed, together with the
			// current module's ioca, to the main form's ioma.
			mainForm.ioma(iomaqh.ioma, spectrum.ioca);
		}

		private void OnConfigureMarkerSettingsClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			iocafq spectrum = mainForm.iomt() as iocafq;
			mainForm.ioma(iomaqh.iomb, spectrum.ioca);
		}

		private void OnEditCalculationsClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			iocafq spectrum = mainForm.iomt() as iocafq;
			mainForm.ioma(iomaqh.iomc, spectrum.ioca);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
         // Detaches the handler added in the constructor.
         tabControl.SelectionChanged -= OnTabSelectionChanged;
			base.Dispose (disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraDiagnosticsMultiControl));
         this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
         this.bandsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx();
         this.bandsettingspanel = new iomw();
         this.configurebandsettingslabel = new System.Windows.Forms.LinkLabel();
         this.bandControl = new cytaRio.Shared.Gui.Inspectra.Controls.InspectraBandTableControl();
         this.markersTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx();
         this.markersettingspanel = new iomw();
         this.configuremarkersettingslabel = new System.Windows.Forms.LinkLabel();
         this.markerControl = new cytaRio.Shared.Gui.Inspectra.Controls.InspectraMarkerTableControl();
         this.linkedModulesControl = new qualelia.Client.InspectraLinkedModulesControl();
         this.linkedModulesTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx();
         this.calculationsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx();
         this.calculationsGrid = new System.Windows.Forms.PropertyGrid();
         this.configurecalculationspanel = new iomw();
         this.editcalculationslabel = new System.Windows.Forms.LinkLabel();
         this.realDiagnosticsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx();
         this.realDiagnosticsControl = new iomapy();
         this.tabControl.SuspendLayout();
         this.bandsTabPage.SuspendLayout();
         this.bandsettingspanel.SuspendLayout();
         this.markersTabPage.SuspendLayout();
         this.markersettingspanel.SuspendLayout();
         this.linkedModulesTabPage.SuspendLayout();
         this.calculationsTabPage.SuspendLayout();
         this.configurecalculationspanel.SuspendLayout();
         this.realDiagnosticsTabPage.SuspendLayout();
         this.SuspendLayout();
         // 
         // tabControl1
         // 
         this.tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
         resources.ApplyResources(this.tabControl, "tabControl1");
         this.tabControl.MediaPlayerDockSides = false;
         this.tabControl.Name = "tabControl1";
         this.tabControl.OfficeDockSides = false;
         this.tabControl.SelectedIndex = 4;
         this.tabControl.ShowArrows = false;
         this.tabControl.ShowClose = false;
         this.tabControl.ShowDropSelect = false;
         this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.bandsTabPage,
            this.markersTabPage,
            this.linkedModulesTabPage,
            this.calculationsTabPage,
            this.realDiagnosticsTabPage});
         this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
         this.tabControl.TextTips = true;
         // 
         // bandControlTabPage
         // 
         this.bandsTabPage.Controls.Add(this.bandsettingspanel);
         this.bandsTabPage.Controls.Add(this.bandControl);
         this.bandsTabPage.InactiveBackColor = System.Drawing.Color.Empty;
         this.bandsTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
         this.bandsTabPage.InactiveTextColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.bandsTabPage, "bandControlTabPage");
         this.bandsTabPage.Name = "bandControlTabPage";
         this.bandsTabPage.OverlayIndex = 0;
         this.bandsTabPage.SelectBackColor = System.Drawing.Color.Empty;
         this.bandsTabPage.Selected = false;
         this.bandsTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
         this.bandsTabPage.SelectTextColor = System.Drawing.Color.Empty;
         this.bandsTabPage.Title = qualelia.Client.IOManagerResources.iombu;
         // 
         // bandsettingspanel
         // 
         this.bandsettingspanel.ioma = System.Drawing.SystemColors.ControlDark;
         this.bandsettingspanel.Controls.Add(this.configurebandsettingslabel);
         resources.ApplyResources(this.bandsettingspanel, "bandsettingspanel");
         this.bandsettingspanel.Name = "bandsettingspanel";
         // 
         // configurebandsettingslabel
         // 
         resources.ApplyResources(this.configurebandsettingslabel, "configurebandsettingslabel");
         this.configurebandsettingslabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
         this.configurebandsettingslabel.Name = "configurebandsettingslabel";
         this.configurebandsettingslabel.TabStop = true;
         this.configurebandsettingslabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnConfigureBandSettingsClick);
         // 
         // bandControl
         // 
         this.bandControl.BMWizardWrapper = null;
         resources.ApplyResources(this.bandControl, "bandControl");
         this.bandControl.Name = "bandControl";
         this.bandControl.Profile = null;
         // 
         // markerControlTabPage
         // 
         this.markersTabPage.Controls.Add(this.markersettingspanel);
         this.markersTabPage.Controls.Add(this.markerControl);
         this.markersTabPage.InactiveBackColor = System.Drawing.Color.Empty;
         this.markersTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
         this.markersTabPage.InactiveTextColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.markersTabPage, "markerControlTabPage");
         this.markersTabPage.Name = "markerControlTabPage";
         this.markersTabPage.OverlayIndex = 0;
         this.markersTabPage.SelectBackColor = System.Drawing.Color.Empty;
         this.markersTabPage.Selected = false;
         this.markersTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
         this.markersTabPage.SelectTextColor = System.Drawing.Color.Empty;
         this.markersTabPage.Title = qualelia.Client.IOManagerResources.iomagi;
         // 
         // markersettingspanel
         // 
         this.markersettingspanel.ioma = System.Drawing.SystemColors.ControlDark;
         this.markersettingspanel.Controls.Add(this.configuremarkersettingslabel);
         resources.ApplyResources(this.markersettingspanel, "markersettingspanel");
         this.markersettingspanel.Name = "markersettingspanel";
         // 
         // configuremarkersettingslabel
         // 
         resources.ApplyResources(this.configuremarkersettingslabel, "configuremarkersettingslabel");
         this.configuremarkersettingslabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
         this.configuremarkersettingslabel.Name = "configuremarkersettingslabel";
         this.configuremarkersettingslabel.TabStop = true;
         this.configuremarkersettingslabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnConfigureMarkerSettingsClick);
         // 
         // markerControl
         // 
         this.markerControl.BMWizardWrapper = null;
         resources.ApplyResources(this.markerControl, "markerControl");
         this.markerControl.Name = "markerControl";
         this.markerControl.Profile = null;
         // 
         // linkedModulesTabPage
         // 
         this.linkedModulesTabPage.Controls.Add(this.linkedModulesControl);
         this.linkedModulesTabPage.InactiveBackColor = System.Drawing.Color.Empty;
         this.linkedModulesTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
         this.linkedModulesTabPage.InactiveTextColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.linkedModulesTabPage, "linkedModulesTabPage");
         this.linkedModulesTabPage.Name = "linkedModulesTabPage";
         this.linkedModulesTabPage.OverlayIndex = 0;
         this.linkedModulesTabPage.SelectBackColor = System.Drawing.Color.Empty;
         this.linkedModulesTabPage.Selected = false;
         this.linkedModulesTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
         this.linkedModulesTabPage.SelectTextColor = System.Drawing.Color.Empty;
         this.linkedModulesTabPage.Title = qualelia.Client.IOManagerResources.iomafh;
         // 
         // linkedModulesControl
         // 
         resources.ApplyResources(this.linkedModulesControl, "linkedModulesControl");
         this.linkedModulesControl.Name = "linkedModulesControl";
         // 
         // calculationsTabPage
         // 
         this.calculationsTabPage.Controls.Add(this.calculationsGrid);
         this.calculationsTabPage.Controls.Add(this.configurecalculationspanel);
         this.calculationsTabPage.InactiveBackColor = System.Drawing.Color.Empty;
         this.calculationsTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
         this.calculationsTabPage.InactiveTextColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.calculationsTabPage, "calculationsTabPage");
         this.calculationsTabPage.Name = "calculationsTabPage";
         this.calculationsTabPage.OverlayIndex = 0;
         this.calculationsTabPage.SelectBackColor = System.Drawing.Color.Empty;
         this.calculationsTabPage.Selected = false;
         this.calculationsTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
         this.calculationsTabPage.SelectTextColor = System.Drawing.Color.Empty;
         this.calculationsTabPage.Title = qualelia.Client.IOManagerResources.iomct;
         // 
         // calculationsGrid
         // 
         resources.ApplyResources(this.calculationsGrid, "calculationsGrid");
         this.calculationsGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
         this.calculationsGrid.Name = "calculationsGrid";
         this.calculationsGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
         this.calculationsGrid.ToolbarVisible = false;
         this.calculationsGrid.UseCompatibleTextRendering = true;
         // 
         // configurecalculationspanel
         // 
         this.configurecalculationspanel.ioma = System.Drawing.SystemColors.ControlDark;
         this.configurecalculationspanel.Controls.Add(this.editcalculationslabel);
         resources.ApplyResources(this.configurecalculationspanel, "configurecalculationspanel");
         this.configurecalculationspanel.Name = "configurecalculationspanel";
         // 
         // editcalculationslabel
         // 
         resources.ApplyResources(this.editcalculationslabel, "editcalculationslabel");
         this.editcalculationslabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
         this.editcalculationslabel.Name = "editcalculationslabel";
         this.editcalculationslabel.TabStop = true;
         this.editcalculationslabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEditCalculationsClick);
         // 
         // realDiagnosticsTabPage
         // 
         this.realDiagnosticsTabPage.Controls.Add(this.realDiagnosticsControl);
         this.realDiagnosticsTabPage.InactiveBackColor = System.Drawing.Color.Empty;
         this.realDiagnosticsTabPage.InactiveTextBackColor = System.Drawing.Color.Empty;
         this.realDiagnosticsTabPage.InactiveTextColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.realDiagnosticsTabPage, "realDiagnosticsTabPage");
         this.realDiagnosticsTabPage.Name = "realDiagnosticsTabPage";
         this.realDiagnosticsTabPage.OverlayIndex = 0;
         this.realDiagnosticsTabPage.SelectBackColor = System.Drawing.Color.Empty;
         this.realDiagnosticsTabPage.SelectTextBackColor = System.Drawing.Color.Empty;
         this.realDiagnosticsTabPage.SelectTextColor = System.Drawing.Color.Empty;
         // 
         // RealDiagnosticsControl
         // 
         resources.ApplyResources(this.realDiagnosticsControl, "RealDiagnosticsControl");
         this.realDiagnosticsControl.Name = "RealDiagnosticsControl";
         // 
         // InspectraDiagnosticsMultiControl
         // 
         this.Controls.Add(this.tabControl);
         this.Name = "InspectraDiagnosticsMultiControl";
         resources.ApplyResources(this, "$this");
         this.tabControl.ResumeLayout(false);
         this.bandsTabPage.ResumeLayout(false);
         this.bandsettingspanel.ResumeLayout(false);
         this.bandsettingspanel.PerformLayout();
         this.markersTabPage.ResumeLayout(false);
         this.markersettingspanel.ResumeLayout(false);
         this.linkedModulesTabPage.ResumeLayout(false);
         this.calculationsTabPage.ResumeLayout(false);
         this.configurecalculationspanel.ResumeLayout(false);
         this.configurecalculationspanel.PerformLayout();
         this.realDiagnosticsTabPage.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared by all instances; -1 means no tab has been selected yet and is replaced by
		/// DefaultTabIndex.
		/// </summary>
		private static int selectedTabIndex = -1;
	}
}
