/*
 * Edits Inspectra computation profiles in a dialog with three tabs: general computations, bandwise
 * computations and placeholders. The base form handles profile selection, adding and saving. The
 * overrides here load the selected profile into the tab controls, commit pending edits when the
 * list selection or the tab changes, and recompile expressions against the current placeholders.
 * Each profile added to the list has its initial placeholder strings recorded in
 * m_initialProfilePlaceholders, and UpdateManifest compares them with the current strings to
 * rename changed placeholders in every source using that profile. ApplyProfileChanges also prunes
 * and adds placeholders across all profiles, based on the strings their expressions use.
 */
namespace qualelia.Client
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using cytaRio.Shared;
    using cytaRio.Shared.Inspectra;
    using cytaRio.Shared.Gui;
    using cytaRio.Shared.Gui.Controls;
    using cytaRio.Shared.Gui.Inspectra.Controls;

    using Crownwood.DotNetMagic.Controls;

    using qualelia.IoConfiguration;

    /// <summary>
    /// Form where Inspectra computation profiles are edited together with their computations and placeholders.
    /// </summary>
    internal class InspectraComputationProfilesForm : InspectraProfilesFormBase
	{
		/// <summary>
		/// Control for displaying and configuring the available calculations in the profile for categories other than <see cref="InspectraCategory.Bandwise"/>.
		/// </summary>
		protected InspectraEditableComputationTableControl m_computationControlGeneral;

		/// <summary>
		/// Control for displaying and configuring the available calculations in the profile for <see cref="InspectraCategory.Bandwise"/>.
		/// </summary>
		protected InspectraEditableComputationTableControl m_computationControlBandwise;

		/// <summary>
		/// Control for displaying and configuring Placeholders in the profile <see cref="PlaceholderDefinition"/>.
		/// </summary>
		protected InspectraEditablePlaceholderTableControl m_placeholderControl;

		/// <summary>The tab page which contains <see cref="m_computationControlGeneral"/>.</summary>
		protected TabPageEx m_computationTabGeneral;

		/// <summary>The tab page which contains <see cref="m_computationControlBandwise"/>.</summary>
		protected TabPageEx m_computationTabBandwise;

		/// <summary>The tab page which contains <see cref="m_placeholderControl"/>.</summary>
		protected TabPageEx m_configurePLaceholderTab;


		/// <summary>
		/// Dictionary which maps all profiles that were in the list when the #form was opened to a dictionary
		/// mapping the current (new) placeholders in the profile to the initial (loaded) ones <seealso cref="PlaceholderDefinition" />.
		/// </summary>
		private Dictionary<InspectraComputationProfile, Dictionary<PlaceholderDefinition, string>> m_initialProfilePlaceholders;

		private IContainer components;

		private System.Windows.Forms.Button button1;

		/// <summary>The tab control holding the computation and placeholder tabs.</summary>
		protected Crownwood.DotNetMagic.Controls.TabControl m_tabControl;

		#region ctor dtor

		/// <inheritdoc />
		internal InspectraComputationProfilesForm()
		{
			// This parameterless path does not create the computation and placeholder controls, so
			// those fields stay null here.
			InitializeComponent();
			InitCommon(m_tabControl);
			InitOverride();
		}

		/// <inheritdoc />
		internal InspectraComputationProfilesForm(
			InspectraFeaturesPanel main,
			SystemMonitorServer server,
			IInspectraData acquisition,
			bool allowprotectedsave,
			cytaRio.Shared.Inspectra.InspectraComputationProfile selectProfile = null)
			: base(ProfileBaseType.Computation, main, server, acquisition, allowprotectedsave, selectProfile)
		{
			// InitializeComponent has to run first because it creates m_tabControl, which
			// InitCommon receives.
			InitializeComponent();
			InitCommon(m_tabControl);
			InitOverride();

			// Tabs are added in the order general, bandwise, placeholders, so the general tab has
			// index 0; the two computation controls differ only in the first constructor flag,
			// true for general and false for bandwise.
			m_computationControlGeneral = new InspectraEditableComputationTableControl(true, false);
			m_computationControlGeneral.Dock = DockStyle.Fill;
			m_computationTabGeneral = new TabPageEx(IOManagerResources.NormalCalculation, m_computationControlGeneral);
			m_tabControl.TabPages.Add(m_computationTabGeneral);

			m_computationControlBandwise = new InspectraEditableComputationTableControl(false, false);
			m_computationControlBandwise.Dock = DockStyle.Fill;
			m_computationTabBandwise = new TabPageEx(IOManagerResources.BandwiseCalculation, m_computationControlBandwise);
			m_tabControl.TabPages.Add(m_computationTabBandwise);

			m_placeholderControl = new InspectraEditablePlaceholderTableControl(m_type, true);
			m_placeholderControl.Dock = DockStyle.Fill;
			m_configurePLaceholderTab = new TabPageEx(IOManagerResources.ConfigurePlaceholders, m_placeholderControl);
			m_tabControl.TabPages.Add(m_configurePLaceholderTab);

			// The SelectionChanging handler is attached only after index 0 is set, so this initial
			// selection does not run it.
			m_tabControl.SelectedIndex = 0;
			m_tabControl.SelectionChanging += m_tabControl_SelectionChange;

			// Reads m_acquisition.Configuration and both computation controls, so it can only run
			// after they were created above.
			InitComputationTableControls();

			m_initialProfilePlaceholders = new Dictionary<InspectraComputationProfile, Dictionary<PlaceholderDefinition, string>>();

			TabControlStyle.Style(m_tabControl);
			m_tabControl.BackColor = SystemColors.ButtonFace;
			m_tabControl.AllowDragReorder = false;
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <inheritdoc/>
		protected override void SetFormIcon()
		{
			// The icon is looked up in the shared signal tree image list by the index registered
			// for the computation-profile module type.
			var icon = (Bitmap)SignalTreeImageList.List.Images[ModuleTypeImages.GetImageIndex(ModuleType.InspectraComputationProfile)];
			this.Icon = Icon.FromHandle(icon.GetHicon());
		}

		/// <inheritdoc/>
        protected override Control ControlN { get { return m_tabControl; } }

        /// <summary>
        /// Sets the correct <see cref="ExpressionCompiler"/> for the computation control.
        /// </summary>
        private void InitComputationTableControls()
		{
			// Both controls get the same setup; InitAfterConfigIsAvailable ties each one to the
			// acquisition's configuration.
			m_computationControlGeneral.ComputationControl.SetNewItemAtBottom(true);
			m_computationControlGeneral.ComputationControl.InitAfterConfigIsAvailable(m_acquisition.Configuration, true);
			m_computationControlGeneral.ComputationControl.SetNewItemAtBottom(true);
			m_computationControlGeneral.ComputationControl.Dock = DockStyle.Fill;

			m_computationControlBandwise.ComputationControl.SetNewItemAtBottom(true);
			m_computationControlBandwise.ComputationControl.InitAfterConfigIsAvailable(m_acquisition.Configuration, true);
			m_computationControlBandwise.ComputationControl.SetNewItemAtBottom(true);
			m_computationControlBandwise.ComputationControl.Dock = DockStyle.Fill;
		}

		/// <inheritdoc />
		protected override void OnSelectedIndexChanged(object sender, EventArgs e)
		{
            if (m_batchEditing)
                return;  // Disable events handler due the batch editing

            // Pending placeholder edits belong to the previously selected profile; they are
            // committed only while that index still points into the list, so -1 (nothing selected
            // before) commits nothing.
            if (previousListBoxIndex >= 0 && previousListBoxIndex < m_profileListBox.Items.Count)
				m_placeholderControl.PlaceholderControl.CommitChanges();

			base.OnSelectedIndexChanged(sender, e);

			// Null when the new selection is not a computation profile; it is still passed to both
			// compilations.
			InspectraComputationProfile profile = m_profileListBox.SelectedItem as InspectraComputationProfile;

			m_computationControlGeneral.ComputationControl.CompileExpressions(m_computationControlGeneral.ComputationControl.Computations, profile);
			m_computationControlBandwise.ComputationControl.CompileExpressions(m_computationControlBandwise.ComputationControl.Computations, profile);
		}

		/// <inheritdoc />
		protected override ProfileBase AddToDataSource(ProfileBase newProfile, BindingList<ProfileBase> list)
		{
			// The base adds the profile to the list and returns the same object.
			InspectraComputationProfile profile = base.AddToDataSource(newProfile, list) as InspectraComputationProfile;

			//save the placeholders in order to be able to rename them later if the user changes them
			Dictionary<PlaceholderDefinition, string> placeholdersDic = new Dictionary<PlaceholderDefinition, string>();
			// Each placeholder definition object is keyed to the string it has now, so a later
			// rename from "A" to "B" shows up in UpdateManifest as the pair A to B.
			foreach (var placeholder in profile.Placeholders)
			{
				placeholdersDic.Add(placeholder, placeholder.PlaceholderString);
			}
			// Dictionary.Add throws if the same profile object is added a second time.
			m_initialProfilePlaceholders.Add(profile, placeholdersDic);

			return profile;
		}

		/// <summary>Empties and disables the controls when no profile is selected.</summary>
		protected override void ClearProfileControls()
		{
			base.ClearProfileControls();
			// All three tabs are emptied and disabled, so no edits can be made while no profile is
			// selected.
			m_computationControlGeneral.LoadNoComputations();
			m_computationControlGeneral.EnableControls(false);
			m_computationControlBandwise.LoadNoComputations();
			m_computationControlBandwise.EnableControls(false);
			m_placeholderControl.PlaceholderControl.LoadData(null);
			m_placeholderControl.Enabled = false;
		}

		/// <summary>Loads the computations and placeholders of the given profile into the controls.</summary>
		protected override void LoadProfileControls(ProfileBase profile)
		{
			base.LoadProfileControls(profile);
			InspectraComputationProfile computationProfile = profile as InspectraComputationProfile;
			// A profile of another type leaves the controls as the base left them.
			if (computationProfile == null)
				return;

			// For each computation control the placeholder list is refreshed before the
			// computations are loaded, and the control is enabled only once its data is in place.
			m_computationControlGeneral.ComputationControl.UpdatePlaceholders();
			m_computationControlGeneral.LoadComputations(computationProfile, true);
			m_computationControlGeneral.EnableControls(true);
			m_computationControlBandwise.ComputationControl.UpdatePlaceholders();
			m_computationControlBandwise.LoadComputations(computationProfile, true);
			m_computationControlBandwise.EnableControls(true);
			m_placeholderControl.PlaceholderControl.LoadData(computationProfile);
			m_placeholderControl.Enabled = true;
		}

		/// <summary>
		/// Commits the edits of the tab that is left and refreshes the tab that is entered.
		/// </summary>
		private void m_tabControl_SelectionChange(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Without a selected computation profile nothing is committed or refreshed.
			InspectraComputationProfile profile = GetSelectedProfile() as InspectraComputationProfile;
			if (profile == null)
				return;

			// Finishing the edit on the tab being left writes it into the profile, so the tab
			// being entered reads the edited values.
			if (oldPage == m_configurePLaceholderTab)
				m_placeholderControl.PlaceholderControl.CommitChanges();
			else if (oldPage == m_computationTabGeneral)
				m_computationControlGeneral.ComputationControl.CloseEditor();
			else if (oldPage == m_computationTabBandwise)
				m_computationControlBandwise.ComputationControl.CloseEditor();

			// Re-reading placeholders and recompiling makes the computation tab use placeholders
			// as they stand after edits on the placeholder tab.
			if (newPage == m_computationTabGeneral)
			{
				m_computationControlGeneral.ComputationControl.UpdatePlaceholders();
				m_computationControlGeneral.ComputationControl.CompileExpressions(m_computationControlGeneral.ComputationControl.Computations, profile);
			}
			else if (newPage == m_computationTabBandwise)
			{
				m_computationControlBandwise.ComputationControl.UpdatePlaceholders();
				m_computationControlBandwise.ComputationControl.CompileExpressions(m_computationControlBandwise.ComputationControl.Computations, profile);
			}
			else if (newPage == m_configurePLaceholderTab)
			{
				// Placeholders known to the acquisition's configuration are added to the profile
				// before the table is reloaded from it.
				profile.AddNewPlaceholdersToProfile(m_acquisition.Configuration);
				m_placeholderControl.PlaceholderControl.LoadData(profile);
			}
		}

		/// <summary>
		/// Brings each profile's placeholder list in line with the placeholder strings its
		/// expressions use. The shared expression compiler gets a filter allowing placeholders but
		/// no signals, open editors are closed so their values are in the profiles, then for each
		/// profile the used strings are collected, unused placeholders are optionally pruned and
		/// missing ones are added. With calledByCloseSave true nothing is pruned and no question is
		/// asked.
		/// </summary>
		private void UpdatePlaceholders(IEnumerable<ProfileBase> profiles, bool calledByCloseSave = false)
		{
            var compiler = InspectraBandTableControl.SetAndGetExpressionCompiler(m_acquisition.Configuration, null);

            compiler.InputFilter = new ExpressionInputFilter()
			{
				ResultPlaceholdersSupported = true,
				PlaceholdersSupported = true,
				SignalsSupported = false
			};

			//close editors
			if (m_computationControlGeneral != null)
				m_computationControlGeneral.ComputationControl.CloseEditor();
			if (m_computationControlBandwise != null)
				m_computationControlBandwise.ComputationControl.CloseEditor();
			if (m_placeholderControl != null)
				m_placeholderControl.PlaceholderControl.CloseEditor();

			bool stop = false;
			bool asked = false;
			foreach (InspectraComputationProfile profile in profiles)
			{
				// The strings come from compiling the profile's expressions with the filter set
				// above.
				List<string> newPlaceholders = profile.GetUsedPlaceholderStrings(compiler, false);

				if (!calledByCloseSave)
				{
					//check placeholders
					if (!asked)
					{
						// The user is asked at most once, at the first profile that has
						// placeholders to prune; the answer kept in stop then applies to that
						// profile and every later one, while earlier profiles had nothing to
						// prune.
						List<string> toRemove = profile.GetPlaceholdersToRemoveWhenPruning(newPlaceholders);
						if (toRemove.Count > 0)
						{
							string mess = IOManagerResources.RemoveUnusedPlaceholders;

							string caption = IOManagerResources.CalcDialog;
							stop = MessageBox.Show(this, mess, caption, MessageBoxButtons.YesNo) == DialogResult.Yes;
							asked = true;
						}
					}


					//remove not used placeholders
					if (stop)
						profile.PrunePlaceholders(newPlaceholders);
				}
				//add new placeholders to the profile
				profile.AddNewPlaceholdersToProfile(newPlaceholders);
			}

			// clean up
			InspectraBandTableControl.SetAndGetExpressionCompiler(m_acquisition.Configuration, null);
		}

		/// <summary>
		/// After the base checks, renames changed placeholders in all sources that use the edited
		/// computation profiles and updates the generated names of those sources.
		/// </summary>
		/// <param name="restore"> should the form be closed? </param>
		protected override bool UpdateManifest(ref bool restore)
		{
			// Placeholder renaming runs only when the base did not ask for a reset and restore is
			// true.
			bool reset = base.UpdateManifest(ref restore);
			if (!reset && restore)
			{
				foreach (InspectraData data in m_configuration.EnumerateAcquisitions())
				{
					bool profileSet = false;
					foreach (InspectraSource source in data.Sources)
					{
						// A fresh map for each source, from old placeholder string to new string,
						// holding only placeholders whose string changed since the profile was
						// added to the form. Example: initial "Gain" now "GainA" gives {"Gain":
						// "GainA"}; an unchanged placeholder adds nothing, and when two
						// placeholders started with the same string the first one met wins.
						Dictionary<string, string> placeholdersDic = new Dictionary<string, string>();
						InspectraComputationProfile computationProfileToProcess = source.FilledProfile.ComputationProfile;
						// A source whose profile was not listed in this form gets an empty map, so
						// GeneratedNamesToValues runs with no renames.
						if (computationProfileToProcess != null && m_initialProfilePlaceholders.ContainsKey(computationProfileToProcess))
						{
							Dictionary<PlaceholderDefinition, string> placeholdersDicToProcess = m_initialProfilePlaceholders[computationProfileToProcess];
							foreach (var placeholder in computationProfileToProcess.Placeholders)
							{
								if ((placeholdersDicToProcess.ContainsKey(placeholder)) && //check if our list is not corrupt somehow
									(placeholdersDicToProcess[placeholder] != placeholder.PlaceholderString) &&
									(!placeholdersDic.ContainsKey(placeholdersDicToProcess[placeholder])))
								{
									placeholdersDic.Add(placeholdersDicToProcess[placeholder], placeholder.PlaceholderString);
								}
							}
						}
						//rename the placeholders in the profile
						source.FilledProfile.GeneratedNamesToValues(placeholdersDic);
						// If any source has a profile set, the acquisition regenerates its filled
						// names once, after all of its sources are processed.
						if (source.FilledProfile.Profile != null)
							profileSet = true;
					}

					if (profileSet)
						data.GeneratedNamesToFilledNames();
				}
			}
			return reset;
		}

		/// <summary>Commits the placeholder edits and updates the placeholders of all profiles.</summary>
		protected override void ApplyProfileChanges(bool test)
		{
			base.ApplyProfileChanges(test);
			// Placeholder edits are committed before UpdatePlaceholders reads the profiles; when
			// test is false it runs with calledByCloseSave true, so it neither asks nor prunes.
			m_placeholderControl.PlaceholderControl.CommitChanges();
			UpdatePlaceholders(m_profiles, !test);
		}

		/// <summary>
		/// Designer layout: the tab control sits in the second panel of the split container, and
		/// its texts and sizes come from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(InspectraComputationProfilesForm));
			this.m_tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
			this.button1 = new System.Windows.Forms.Button();
			this.m_bottomPanel.SuspendLayout();
			this.m_buttonPanel.SuspendLayout();
			((ISupportInitialize)this.m_splitContainer).BeginInit();
			this.m_splitContainer.Panel1.SuspendLayout();
			this.m_splitContainer.Panel2.SuspendLayout();
			this.m_splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_profileListBox
			// 
			resources.ApplyResources(this.m_profileListBox, "listBox1");
			// 
			// m_splitContainer
			// 
			this.m_splitContainer.Panel2.Controls.Add(this.m_tabControl);
			resources.ApplyResources(this.m_splitContainer, "splitContainer1");
			// 
			// m_tabControl
			// 
			this.m_tabControl.Appearance = VisualAppearance.MultiDocument;
			resources.ApplyResources(this.m_tabControl, "tabControl1");
			this.m_tabControl.MediaPlayerDockSides = false;
			this.m_tabControl.Name = "tabControl1";
			this.m_tabControl.OfficeDockSides = false;
			this.m_tabControl.ShowArrows = false;
			this.m_tabControl.ShowClose = false;
			this.m_tabControl.ShowDropSelect = false;
			this.m_tabControl.TextInactiveColor = SystemColors.ControlText;
			this.m_tabControl.TextTips = true;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// InspectraComputationProfilesForm
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "InspectraComputationProfilesForm";
			this.m_bottomPanel.ResumeLayout(false);
			this.m_buttonPanel.ResumeLayout(false);
			this.m_buttonPanel.PerformLayout();
			this.m_splitContainer.Panel1.ResumeLayout(false);
			this.m_splitContainer.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.m_splitContainer).EndInit();
			this.m_splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
