/*
 * Provides the settings page for an Inspectra-type module: a property grid with a panel of two
 * configure links, input and output signal monitor grids that show only non-disabled signals, and
 * an optional diagnostics tab. Initialize detaches handlers from the previous module, lets the
 * base bind the new one, builds or drops the diagnostics tab, and subscribes to profile and module
 * change events so later edits refresh the grid and signal sources. Subclasses supply behaviour
 * through virtual hooks such as Request, CreateDiagnoseRequest, UpdateProfileDisplay and the
 * link-click handlers. Profile and preprocessor edits open modal editors and afterwards may expand
 * the matching profile reference in the grid, which is found through a non-public PropertyGrid
 * method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace qualelia.Module.Inspectra
{
	/// <summary>
	/// Keeps the tab order properties, inputs, outputs (unless hidden), diagnostics (if any);
	/// ArrangeTabPages enforces it whenever tabs may have changed.
	/// </summary>
	internal class InspectraModuleControl : ModuleControlBase
	{
		#region Declarations

		/// <summary>
		/// Container disposed in Dispose; may stay null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Bottom strip of the properties tab holding the two configure links; AdjustConfigurePanel
		/// sizes it against the property grid.
		/// </summary>
		protected qualelia.qualeliaIO.IOManagerOui.ConfigurePanel configurePanel;
		protected LinkLabel editProfiles;
		protected LinkLabel editPreprocessors;

		/// <summary>
		/// Created and dropped together with diagnosticsTabPage in ETypeUpdated; both are null
		/// while diagnostics are disabled.
		/// </summary>
		protected InspectraDiagnosticsControl diagnosticsControl = null;
		protected TabPageEx diagnosticsTabPage = null;
		/// <summary>
		/// Holds the number returned by SetRequests in RequestDiagnose; Initialize resets it to -1.
		/// </summary>
		protected int diagnoseRequestNumber;

		/// <summary>
		/// When true, ArrangeTabPages removes the output tab and the diagnostics tab moves up one
		/// position.
		/// </summary>
		protected bool hideOutputTab = false;

		#endregion

		/// <summary>Declare the constructor</summary>
		public InspectraModuleControl()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it reads the configure panel's location and
			// the property grid's bottom edge.
			AdjustConfigurePanel();

			// Same filter on both grids, so rows whose Disabled column is true are hidden.
			string filter = "[Disabled] = false";
			inputSignals.SetFilter(filter);
			outputSignals.SetFilter(filter);

			// Column widths are recomputed whenever a grid becomes visible.
			inputSignals.Grid.VisibleChanged += inputSignals_GridVisibleChanged;
			outputSignals.Grid.VisibleChanged += outputSignals_GridVisibleChanged;

			// Publishes an info control whose tree holds only the Always special node, with that
			// name passed through ConvertNameToControlText.
			var info = new InfoUserControlNoBound();
			info.Tree.ClearSpecialNodes();
			info.Tree.AddSpecialNode(SpecialSignalValues.AlwaysId.CompactNr, global::qualelia.Module.Inspectra.MapSignalNameAttribute.ConvertNameToControlText("Always"), 73);
			info.SetOptions(true, false, false);
			InfoControlProvider.InfoControl = info;

			this.tabControl.SelectionChanged += tabControl_SelectionChanged;

			// The resource text replaces the designer text, so LinkArea is reset to the new
			// length; the designer value of 22 could cut the link short or run past the text.
			editProfiles.Text = IOManagerResources.ConfigureProfiles;
			editProfiles.LinkArea = new LinkArea(0, editProfiles.Text.Length);

			// The right edge is read before AutoSize and the new text change the width, then X is
			// moved so the link stays right-aligned; e.g. designer edge 209+128=337 and a new
			// width of 150 gives X=187.
			int right_x = editPreprocessors.Bounds.Right;
			editPreprocessors.AutoSize = true;
			editPreprocessors.Text = IOManagerResources.ConfigurePreprocessors;
			editPreprocessors.LinkArea = new LinkArea(0, editPreprocessors.Text.Length);
			editPreprocessors.Location = new Point(right_x - editPreprocessors.Size.Width, editPreprocessors.Location.Y);
			SetImageIndex(75);
			propertyGrid.ExpandAllGridItems();
		}

		protected override void Dispose(bool disposing)
		{
			// Unhooks profile and module events before the base dispose, so the module stops
			// calling into a disposed control.
			if (disposing)
			{
				InspectraModule module = m_module as InspectraModule;
				if (module != null)
				{
					DetachProfileHandlers(module);
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the configure panel to the properties tab and places the two links inside it; the
		/// runtime text and position of the links are reset in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.configurePanel = new qualelia.qualeliaIO.IOManagerOui.ConfigurePanel();
			this.editProfiles = new System.Windows.Forms.LinkLabel();
			this.editPreprocessors = new System.Windows.Forms.LinkLabel();

			this.tabControl.SuspendLayout();
			this.propertiesTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.moduleImage)).BeginInit();
			this.inputTabPage.SuspendLayout();
			this.outputTabPage.SuspendLayout();

			this.configurePanel.SuspendLayout();
			this.SuspendLayout();

			//
			// tabControl
			//
			this.tabControl.Controls.SetChildIndex(this.propertiesTabPage, 0);

			//
			// propertiesTabPage
			//
			this.propertiesTabPage.Controls.Add(this.configurePanel);
			this.propertiesTabPage.Selected = false;
			this.propertiesTabPage.Controls.SetChildIndex(this.configurePanel, 0);
			this.propertiesTabPage.Controls.SetChildIndex(this.propertyGrid, 0);
			this.propertiesTabPage.Controls.SetChildIndex(this.moduleImage, 0);

			//
			// moduleImage
			//
			this.moduleImage.Location = new System.Drawing.Point(377, 10);

			//
			// configurePanel
			//
			this.configurePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.configurePanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.configurePanel.Controls.Add(this.editProfiles);
			this.configurePanel.Controls.Add(this.editPreprocessors);
			this.configurePanel.Location = new System.Drawing.Point(16, 474);
			this.configurePanel.Name = "configurePanel";
			this.configurePanel.Size = new System.Drawing.Size(338, 32);
			this.configurePanel.TabIndex = 2;

			//
			// editProfiles
			//
			this.editProfiles.AutoSize = true;
			this.editProfiles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.editProfiles.LinkArea = new System.Windows.Forms.LinkArea(0, 22);
			this.editProfiles.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.editProfiles.Location = new System.Drawing.Point(5, 8);
			this.editProfiles.Name = "editProfiles";
			this.editProfiles.Size = new System.Drawing.Size(93, 17);
			this.editProfiles.TabIndex = 0;
			this.editProfiles.TabStop = true;
			this.editProfiles.Text = "Configure profiles";
			this.editProfiles.UseCompatibleTextRendering = true;
			this.editProfiles.LinkClicked += editProfiles_LinkClicked;

			//
			// editPreprocessors
			//
			this.editPreprocessors.AutoSize = true;
			this.editPreprocessors.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.editPreprocessors.LinkArea = new System.Windows.Forms.LinkArea(0, 22);
			this.editPreprocessors.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.editPreprocessors.Location = new System.Drawing.Point(209, 8);
			this.editPreprocessors.Name = "editPreprocessors";
			this.editPreprocessors.Size = new System.Drawing.Size(128, 17);
			this.editPreprocessors.TabIndex = 0;
			this.editPreprocessors.TabStop = true;
			this.editPreprocessors.Text = "Configure preprocessors";
			this.editPreprocessors.UseCompatibleTextRendering = true;
			this.editPreprocessors.LinkClicked += editPreprocessors_LinkClicked;

			//
			// InspectraModuleControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "InspectraModuleControl";

			this.tabControl.ResumeLayout(false);
			this.propertiesTabPage.ResumeLayout(false);
			this.propertiesTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.moduleImage)).EndInit();
			this.inputTabPage.ResumeLayout(false);
			this.outputTabPage.ResumeLayout(false);

			this.configurePanel.ResumeLayout(false);
			this.configurePanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lets subclasses reach the base provider logic that this class replaces with its own
		/// override.
		/// </summary>
		protected void BaseSetDiagnoseProvider(qualelia.IDiagnoseProvider provider)
		{
			base.SetDiagnoseProvider(provider);
		}

		/// <summary>
		/// Gives subclasses the base result handling, since the override below only forwards
		/// results to the diagnostics control.
		/// </summary>
		protected void BaseOnDiagnoseResult(string text, int index, object[] values)
		{
			base.OnDiagnoseResult(text, index, values);
		}

		/// <summary>
		/// The given provider is ignored; a request is sent instead, and only when a module is
		/// bound and its signals are not loaded.
		/// </summary>
		public override void SetDiagnoseProvider(qualelia.IDiagnoseProvider provider)
		{
			if (m_module == null || m_module.AreSignalsLoaded())
				return;

			RequestDiagnose();
		}

		/// <summary>
		/// Default returns null, so RequestDiagnose sends nothing unless a subclass supplies a
		/// request.
		/// </summary>
		public virtual qualelia.DiagnoseRequest CreateDiagnoseRequest()
		{
			return null;
		}

		public void RequestDiagnose()
		{
			if (m_module == null || m_module.AreSignalsLoaded())
				return;

			// Only a provider that also implements IDiagnoseProvider3 is used; any other provider
			// ends the call without a request.
			var diag_provider = ClientApp.Current.GetDiagnoseProvider(false) as qualelia.IDiagnoseProvider3;
			if (diag_provider == null)
				return;

			List<qualelia.DiagnoseRequest> diag_requests = new List<qualelia.DiagnoseRequest>();

			var request = CreateDiagnoseRequest();
			if (request != null)
				diag_requests.Add(request);

			if (diag_requests.Count == 0)
				return;

			var requestArray = diag_requests.ToArray();
			// The request is sent through the IDiagnoseProvider interface, and the number it
			// returns is kept.
			diagnoseRequestNumber = ((qualelia.IDiagnoseProvider)diag_provider).SetRequests(requestArray, 500);
		}

		public override void OnDiagnoseResult(string text, int index, object[] values)
		{
			// Results reach the diagnostics control only; with no diagnostics tab they are
			// dropped.
			if (diagnosticsControl != null)
				diagnosticsControl.OnDiagnoseResult(text, index, values);
		}

		public override void Initialize(object obj, object obj2)
		{
			// The editors' capturePda fields are set through the type name, so they point to
			// whichever control ran Initialize last.
			InspectraManualTriggerBehaviorEditor.capturePda = new ManualTriggerProfileOpener(propertyGrid, this);
			InspectraUserResetBehaviorEditor.capturePda = new UserResetProfileOpener(propertyGrid, this);

			InspectraModule module = m_module as InspectraModule;
			// m_module is read before base.Initialize, so handlers come off the previously bound
			// module and are not added twice on a repeat call.
			DetachProfileHandlers(module);
			ArrangeTabPages();
			base.Initialize(obj, obj2);

			// Runs ETypeUpdated by default, creating or removing the diagnostics tab for the
			// module that is now bound.
			OnModuleAssigned();

			// Expects m_module to be an InspectraModule here; only profiles already in the list
			// get the change handler.
			AttachProfileHandlers();

			UpdateProfileDisplay();

			AfterProfilesAttached();

			(m_module as InspectraModule).RefreshProfiles();

			RefreshSources();

			AfterInitialize();

			diagnoseRequestNumber = -1;
		}

		protected virtual void OnModuleAssigned()
		{
			ETypeUpdated();
		}

		protected virtual void AfterProfilesAttached()
		{

		}

		protected virtual void AfterInitialize()
		{

		}

		/// <summary>
		/// A null module is accepted; removing a handler that was never added does nothing on a
		/// .NET event.
		/// </summary>
		private void DetachProfileHandlers(InspectraModule module)
		{
			if (module == null)
				return;

			foreach (var prof in module.Profiles)
				prof.ProfileChanged -= profile_changed;

			module.Changed -= module_Changed;
		}

		private void AttachProfileHandlers()
		{
			InspectraModule profiles = m_module as InspectraModule;
			foreach (var prof in profiles.Profiles)
				prof.ProfileChanged += profile_changed;

			profiles.Changed += module_Changed;
		}

		/// <summary>
		/// After the monitor starts or stops, both grids are rebound or refreshed and the tabs are
		/// re-ordered.
		/// </summary>
		protected override void MonitorThreadUpdateControls(bool fStarted)
		{
			// Tab pages control
			UpdateMonitorSource(inputSignals, true, fStarted);
			UpdateMonitorSource(outputSignals, false, fStarted);
			ArrangeTabPages();
		}

		protected void UpdateMonitorSource(SignalMonitorControl monitorSource, bool fInput, bool fStarted)
		{
			// A grid bound to another module is rebound to the current one and gets no value
			// refresh in this call.
			if (m_module != monitorSource.Module)
			{
				monitorSource.Bind(m_module, fInput, fStarted, CHANNEL_TYPE.AI);
				return;
			}

			if (monitorSource == null || monitorSource.Grid?.DataSource == null)
			{
				// With no data source but with AI channels present, the grid is cleared and bound
				// again; input and output both bind as CHANNEL_TYPE.AI.
				if (m_module.GetChannels(CHANNEL_TYPE.AI, fStarted).Length > 0)
				{
					// Control.Clear() changes source group.
					monitorSource.Bind(null, fInput, fStarted, CHANNEL_TYPE.AI);
					// Rebind Control
					monitorSource.Bind(m_module, fInput, fStarted, CHANNEL_TYPE.AI);
					return;
				}
			}

			// Already bound with data: only the values are refreshed.
			monitorSource.UpdateValues();
		}

		private void ArrangeTabPages()
		{
			// The selection is saved because removing and inserting pages can change the selected
			// tab.
			Crownwood.DotNetMagic.Controls.TabPage o_old_selection = this.tabControl.SelectedTab;
			int index = 0;
			// Each page is moved only when it is not already at its expected index, so a correctly
			// ordered control is left untouched.
			if (this.tabControl.TabPages.IndexOf(propertiesTabPage) != index)
			{
				if (this.tabControl.TabPages.Contains(propertiesTabPage))
				{
					this.tabControl.TabPages.Remove(propertiesTabPage);
				}

				this.tabControl.TabPages.Insert(index, propertiesTabPage);
			}

			index++;
			if (this.tabControl.TabPages.IndexOf(inputTabPage) != index)
			{
				if (this.tabControl.TabPages.Contains(inputTabPage))
				{
					this.tabControl.TabPages.Remove(inputTabPage);
				}

				this.tabControl.TabPages.Insert(index, inputTabPage);
			}

			// e.g. hideOutputTab true with diagnostics: properties 0, inputs 1, diagnostics 2, and
			// 3 is passed to OnTabPagesArranged as the next free index.
			index++;
			if (!hideOutputTab)
			{
				if (this.tabControl.TabPages.IndexOf(outputTabPage) != index)
				{
					if (this.tabControl.TabPages.Contains(outputTabPage))
					{
						this.tabControl.TabPages.Remove(outputTabPage);
					}

					this.tabControl.TabPages.Insert(index, outputTabPage);
				}

				index++;
			}
			else
			{
				if (this.tabControl.TabPages.Contains(outputTabPage))
				{
					this.tabControl.TabPages.Remove(outputTabPage);
				}
			}

			if (diagnosticsTabPage != null)
			{
				if (this.tabControl.TabPages.IndexOf(diagnosticsTabPage) != index)
				{
					if (this.tabControl.TabPages.Contains(diagnosticsTabPage))
					{
						this.tabControl.TabPages.Remove(diagnosticsTabPage);
					}

					this.tabControl.TabPages.Insert(index, diagnosticsTabPage);
				}

				index++;
			}
			else
			{
				if (this.tabControl.TabPages.Contains(diagnosticsTabPage))
				{
					this.tabControl.TabPages.Remove(diagnosticsTabPage);
				}
			}

			OnTabPagesArranged(index);

			// Selecting index 0 first and then the saved page restores the user's tab after
			// reordering.
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedTab = o_old_selection;
		}

		/// <summary>
		/// Called by ArrangeTabPages().
		/// </summary>
		/// <param name="index"></param>
		protected virtual void OnTabPagesArranged(int index)
		{

		}

		protected virtual void tabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Diagnostics are requested only when their tab is opened, not on every arrangement.
			if (diagnosticsControl != null && newPage == diagnosticsTabPage)
				diagnosticsControl.RequestDiagnose();
		}

		private void inputSignals_GridVisibleChanged(object sender, EventArgs e)
		{
			inputSignals.AdjustColumns();
			inputSignals.RefreshLayout();
		}

		private void outputSignals_GridVisibleChanged(object sender, EventArgs e)
		{
			outputSignals.AdjustColumns();
			outputSignals.RefreshLayout();
		}

		protected virtual void editProfiles_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{

		}

		protected virtual void editPreprocessors_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{

		}

		protected virtual void UpdateProfileDisplay()
		{

		}

		protected override void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			base.propertyGrid_PropertyValueChanged(sender, e);
			InspectraModule module = this.propertyGrid.SelectedObject as InspectraModule;
			// Only a change of the Name property reloads profiles and signal sources.
			if (e.ChangedItem.PropertyDescriptor.Name == "Name" && module != null)
			{
				module.RefreshProfiles();
				RefreshSources();
			}
		}

		/// <summary>
		/// Opens an editor for the profile.
		/// </summary>
		/// <param name="start"></param>
		public void OpenProfileEditor(ProfileEditorStart start, InspectraProfileEntry selectedProfile)
		{
			IoConfigurationData io = this.m_pda.IoConfig;
			InspectraModule prof = m_module as InspectraModule;
			bool restart = false;
			// Each module type opens its own modal editor for the matching profile kind; only some
			// editors report a restart flag, through do_restart or result.
			if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.DiffusePro)
			{
				InspectraSpectrumProfile profile = selectedProfile.FilledProfile.SpectrumProfile;

				var form = new SpectrumProfileEditor(this, io, prof, false, profile, start);
				form.ShowDialog(this);
				restart = form.do_restart;
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.SpectralPro)
			{
				InspectraSpectrumTeachProfile profile = selectedProfile.FilledProfile.SpectrumTeachProfile;
				var form = new SpectrumTeachEditor(this, io, prof as SpectralProModule, false, profile, start);
				form.ShowDialog(this);
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.OrbiPro)
			{
				InspectraOrbitProfile profile = selectedProfile.FilledProfile.OrbitProfile;
				var form = new OrbitProfileEditor(this, io, prof as OrbiProModule, false, profile, start);
				form.ShowDialog(this);
				restart = form.do_restart;
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.CyclePro)
			{
				InspectraProcessConditionProfile profile = selectedProfile.FilledProfile.ProcessConditionProfile;
				var form = new ProcessConditionProfileEditor(this, io, prof as CycleProModule, false, profile);
				form.ShowDialog(this);
				restart = form.result;
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.CyclePro2)
			{
				InspectraCycleProfile profile = selectedProfile.FilledProfile.CycleProfile;
				var form = new CycleDetectorProfileEditor(this, io, prof as CyclePro2Module, false, profile, CycleDetectorMode.CyclePro2);
				form.ShowDialog(this);
				restart = form.result;
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.CyclePro2Expert)
			{
				InspectraCycleTeachProfile profile = selectedProfile.FilledProfile.CycleTeachProfile;
				var form = new CycleTeachDetectorEditor(this, io, prof as CyclePro2ExpertModule, false, profile, ProfileEditorStart.Teach);
				form.ShowDialog(this);
				form.Dispose();
			}
			else if (prof.ModuleType == qualelia.IoConfiguration.ModuleType.CyclePro4I1O)
			{
				InspectraCycleAIProfile profile = selectedProfile.FilledProfile.CycleAIProfile;
				var form = new CycleAIDetectorProfileEditor(this, io, prof as CyclePro4I1OModule, false, profile, CycleDetectorMode.CyclePro2);
				form.ShowDialog(this);
				form.Dispose();
			}
			else
			{
				// An unknown module type returns without refreshing the grid.
				return;
			}

			this.propertyGrid.Refresh();
			UpdateProfileDisplay();

			// When the editor asks for a restart, the grid item that references this profile is
			// expanded.
			if (restart)
			{
				ExpandCycleReference(selectedProfile);
			}
		}

		public void OpenPreprocessEditor(InspectraProfileEntry profile)
		{
			MachineConfiguration mc = m_module.Configuration.MachineConfiguration;
			InspectraProfileSettings settings = profile.Settings;

			// Settings are looked up in the machine configuration by the profile's PreprocessorId.
			CPreprocessSettings settingsLocal = mc.GetPreprocessSettings(settings.PreprocessorId);
			var form = new PreprocessEditor(mc, false, settingsLocal);
			form.StartPosition = FormStartPosition.CenterParent;
			form.ShowDialog(this);
			form.Dispose();

			this.propertyGrid.Refresh();
			// Only a changed preprocessor expands the trigger reference for the profile.
			if (form.SettingsChanged)
				ExpandTriggerReference(profile);
		}

		public void RefreshSources()
		{
			MonitorThreadUpdateControls();
			outputSignals.UpdateValues();
			inputSignals.UpdateValues();
		}

		protected virtual void profile_changed(object sender, InspectraProfileBase oldProf, InspectraProfileBase newProf, int profIndex)
		{
			// Repaint sources' tree representation
			OnProfileChanged();
		}

		/// <summary>
		/// Shared by all profile-change paths: redraws the profile display, both signal grids and
		/// the fully expanded property grid.
		/// </summary>
		protected virtual void OnProfileChanged()
		{
			UpdateProfileDisplay();
			RefreshSources();
			this.propertyGrid.Refresh();
			this.propertyGrid.ExpandAllGridItems();
		}

		private void module_Changed(object sender)
		{
			this.propertyGrid.Refresh();
			this.propertyGrid.ExpandAllGridItems();
		}

		public void ExpandTriggerReference(InspectraProfileEntry prof)
		{
			// The profile's index in its owner's list is matched later against
			// ProfileReferenceAttribute.ProfileIndex; -1 means it is not listed, and nothing
			// happens.
			int position = prof.Owner.Profiles.IndexOf(prof);
			if (position < 0)
				return;

			var o = this.propertyGrid.SelectedGridItem;
			// GetDefaultGridEntry is a non-public PropertyGrid method reached by reflection; if it
			// is absent, the expansion is skipped.
			MethodInfo methodInfo = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
			if (methodInfo == null)
				return;

			var selectedGridItem = methodInfo.Invoke(this.propertyGrid, new object[0]) as GridItem;
			if (selectedGridItem == null)
				return;

			var topLevelGridItem = selectedGridItem;
			// Walks up to the root item so the search covers the whole grid, not just the selected
			// branch.
			for (; topLevelGridItem.Parent != null; topLevelGridItem = topLevelGridItem.Parent)
				;

			// Fewer than three top-level items means nothing is searched.
			if (topLevelGridItem.GridItems.Count < 3)
				return;

			GridItem TriggerStartItem = null;
			// Searches two levels below the root and stops at the first property carrying a
			// matching ProfileReferenceAttribute.
			foreach (GridItem childItem in topLevelGridItem.GridItems)
			{
				foreach (GridItem inspectraChildItem in childItem.GridItems)
				{
					if (inspectraChildItem.PropertyDescriptor != null)
					{
						foreach (var a in inspectraChildItem.PropertyDescriptor.Attributes)
						{
							var attrib = a as ProfileReferenceAttribute;
							if (attrib != null && attrib.ProfileIndex == position)
							{
								TriggerStartItem = inspectraChildItem;
								break;
							}
						}
						if (TriggerStartItem != null)
							break;
					}
				}
				if (TriggerStartItem != null)
					break;
			}

			if (TriggerStartItem != null)
			{
				TriggerStartItem.Expanded = true; //so we go into the dropdown
			}
		}

		public void ExpandCycleReference(InspectraProfileEntry prof)
		{
			// Same search as ExpandTriggerReference, except it needs only two top-level items.
			int position = prof.Owner.Profiles.IndexOf(prof);
			if (position < 0)
				return;

			var o = this.propertyGrid.SelectedGridItem;
			MethodInfo methodInfo = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
			if (methodInfo == null)
				return;

			var selectedGridItem = methodInfo.Invoke(this.propertyGrid, new object[0]) as GridItem;
			if (selectedGridItem == null)
				return;

			var topLevelGridItem = selectedGridItem;
			for (; topLevelGridItem.Parent != null; topLevelGridItem = topLevelGridItem.Parent)
				;

			if (topLevelGridItem.GridItems.Count < 2)
				return;

			GridItem CycleRefItem = null;
			foreach (GridItem childItem in topLevelGridItem.GridItems)
			{
				foreach (GridItem inspectraChildItem in childItem.GridItems)
				{
					if (inspectraChildItem.PropertyDescriptor != null)
					{
						foreach (var a in inspectraChildItem.PropertyDescriptor.Attributes)
						{
							var attrib = a as ProfileReferenceAttribute;
							if (attrib != null && attrib.ProfileIndex == position)
							{
								CycleRefItem = inspectraChildItem;
								break;
							}
						}
						if (CycleRefItem != null)
							break;
					}
				}
				if (CycleRefItem != null)
					break;
			}

			if (CycleRefItem != null)
			{
				CycleRefItem.Expanded = true; //so we go into the dropdown
			}
		}

		private void AdjustConfigurePanel()
		{
			// Moves the grid's bottom to one Spacing above the panel and fills the gap with the
			// panel; e.g. panel Y 474 and grid bottom 506 give blank 45, the grid shrinks by 45,
			// and the panel height becomes 32.
			int lbDiagnoseListBottom = this.configurePanel.Location.Y - Spacing;
			int lnDiagnoseListBlankHeight = this.propertyGrid.Bottom - lbDiagnoseListBottom;
			int lnButtonPanelHeight = lnDiagnoseListBlankHeight - Spacing;
			// Math.Max keeps the grid height from going below zero when the gap exceeds it.
			this.propertyGrid.Height = Math.Max(0, this.propertyGrid.Height - lnDiagnoseListBlankHeight);
			this.configurePanel.Height = lnButtonPanelHeight;
		}

		public void HideConfigurePanel()
		{
			// The early return stops a second call from growing the grid again.
			if (!this.configurePanel.Visible)
				return;

			// The grid grows by the distance between the two bottom edges, taking over the panel's
			// space.
			int pixels = this.configurePanel.Bottom - this.propertyGrid.Bottom;
			this.propertyGrid.Height += pixels;
			this.configurePanel.Visible = false;
		}

		public virtual void ETypeUpdated()
		{
			// Four cases: enabled with a control re-targets it to the module; disabled without one
			// does nothing; enabled without one creates control and tab; disabled with one removes
			// both.
			if (DiagnoseEnabled && diagnosticsControl != null)
			{
				diagnosticsControl.Module = m_module as InspectraModule;
				return;
			}
			else
			{
				if (!DiagnoseEnabled && diagnosticsControl == null)
					return;

				if (DiagnoseEnabled && diagnosticsControl == null)
				{
					// DiagnoseVisible is read once here, so later changes to it do not affect an
					// existing control.
					diagnosticsControl = new InspectraDiagnosticsControl(Request, DiagnoseVisible);
					diagnosticsTabPage = new TabPageEx(IOManagerResources.Diagnostics, diagnosticsControl, 56);
					diagnosticsControl.Module = m_module as InspectraModule;
				}
				else if (!DiagnoseEnabled && diagnosticsControl != null)
				{
					if (this.tabControl.TabPages.Contains(diagnosticsTabPage))
					{
						this.tabControl.TabPages.Remove(diagnosticsTabPage);
					}
					diagnosticsControl = null;
					diagnosticsTabPage = null;
				}
			}

			// Reached only after a create or a removal, so the tab order includes or drops the
			// diagnostics page.
			ArrangeTabPages();
		}

		public virtual bool DiagnoseEnabled
		{
			get
			{
				// With the default Request of None, the base class never shows diagnostics.
				return (Request != DiagnoseRequestType.None);
			}
		}

		public virtual bool DiagnoseVisible
		{
			get
			{
				return true;
			}
		}

		public virtual qualelia.DiagnoseRequestType Request
		{
			get
			{
				// Subclasses override this to turn on the diagnostics tab and choose its request
				// type.
				return qualelia.DiagnoseRequestType.None;
			}
		}

		// Add spacing between the different objects (=> pixels).
		private static int Spacing = 13;
	}
}
