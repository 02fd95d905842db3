/*
 * Edits the spectrum profiles shown in the base form's list, with one tab for grid properties, one
 * for bands and combinations, one for markers and one for placeholders. The list holds editable
 * copies: AddNewEmptyProfile pairs each public profile with its copy and snapshots the copy's
 * placeholder strings. Switching tabs commits the tab being left and refreshes placeholders and
 * compiled expressions in the tab being entered. PersistChanges compares each copy with its
 * original as XML, writes changes back, adds and removes profiles, recompiles them, and passes
 * renamed placeholder values to the spectrum signals of combined profiles. A property-grid context
 * menu copies one property or one copy group to every other profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;
using qualelia.Client;

namespace qualelia.Manager.Inspectra
{
/// <summary>
/// Dialog for editing Inspectra spectrum profiles.
/// </summary>
internal class InspectraEditExpertProfilesForm : InspectraEditExpertProfilesFormBase
{
	/// <summary>
	/// Wrapper shown in the property grid. ConfigureGuiForProfileSelection swaps its Profile, and
	/// the Apply To command reads values to copy from it.
	/// </summary>
	protected PropertyGridInspectraProfile m_propGridProfile;
	/// <summary>
	/// Key is the public profile passed to AddNewEmptyProfile as the prototype; value is the
	/// editable copy placed in the list. A listed profile that is not among the values was created
	/// in this dialog.
	/// </summary>
	private Dictionary<InspectraSpectrumProfile, InspectraSpectrumProfile> m_dPublicPrivateProfiles = new Dictionary<InspectraSpectrumProfile, InspectraSpectrumProfile>();
	/// <summary>
	/// Reverse of the map above: editable copy to public profile. HasProfileBeenRenamed uses it to
	/// find where the public profile is assigned.
	/// </summary>
	private Dictionary<InspectraSpectrumProfile, InspectraSpectrumProfile> m_dPrivatePublicProfiles = new Dictionary<InspectraSpectrumProfile, InspectraSpectrumProfile>();
	
	protected InspectraEditableBandTableControl m_bandEditControl;
	protected InspectraEditableCombinationTableControl m_combinationEditControl;
	
	protected TabPageEx m_tabBands;
	
	protected InspectraEditableMarkerTableControl m_markerEditControl;
	
	protected TabPageEx m_tabMarkers;
	
	protected InspectraEditablePlaceholderTableControl m_placeholderEditControl;
	
	protected TabPageEx m_tabPlaceholders;
	
	/// <summary>
	/// Per copy, each PlaceholderDefinition's string as it was when the copy was made.
	/// PersistChanges compares these with the current strings to find renamed placeholders.
	/// </summary>
	protected Dictionary<InspectraSpectrumProfile, Dictionary<PlaceholderDefinition, string>> m_dPlaceholdersOrigProfiles = new Dictionary<InspectraSpectrumProfile, Dictionary<PlaceholderDefinition, string>>();
    protected Dictionary<PlaceholderDefinition, string> m_dPlaceholdersCurrProfile = new Dictionary<PlaceholderDefinition, string>();

	protected BMWizardWrapper m_myBMWizardWrapper;

	/// <summary>
	/// Placeholder count taken in the constructor, before any edit. PersistChanges compares it with
	/// the count after saving to decide whether to ask for redeployment.
	/// </summary>
	private int m_count;

	private System.ComponentModel.IContainer components;
	protected Crownwood.DotNetMagic.Controls.TabControl m_tabControlEdit;
	protected TabPageEx m_tabPageProperties;
	protected PropertyGrid m_propGrid;
	private ToolStripMenuItem m_miFileSaveOptions;
	private ToolStripMenuItem m_miFileSaveOptionCurrent;

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="a_manager"></param>
	/// <param name="a_context"></param>
	/// <param name="a_config"></param>
	/// <param name="a_bUserCanDeploy"></param>
	/// <param name="a_profileToEdit"></param>
	/// <param name="a_PageToActivate"></param>
	internal InspectraEditExpertProfilesForm(iocjx a_manager, IOManagerContext a_context, CPdaSimpleCombinedProfileIO a_config, bool a_bUserCanDeploy, InspectraSpectrumProfile a_profileToEdit = null, PageToActivate a_PageToActivate = PageToActivate.Properties)
		: base(ProfileBaseType.Spectrum, a_manager, a_context, a_config, a_bUserCanDeploy, a_profileToEdit)
	{
		// Required for Windows Form Designer support
        InitializeComponent();		

		// Reads the configuration object that the base constructor set, so the count reflects the
		// state before the user edits anything.
		m_count = GetOldPlaceholderCount();

		InitializeTabControl(m_tabControlEdit);

		// Order matters. AddTabPageProperties creates the band, combination and marker editors
		// that SetupBasicControls and SetupMyBMWizardWrapper use, so it must run before them.
		SetupControl();
		InitializeAdditional();
		AddTabPageProperties(a_PageToActivate);

		SetupBasicControls();
		SetupMyBMWizardWrapper();

        SetupContextMenu();
	}

	private void InitializeAdditional()
	{
		// Created without a profile. ConfigureGuiForProfileSelection assigns the selected profile
		// later.
		m_propGridProfile = new PropertyGridInspectraProfile((InspectraSpectrumProfile)null, (IInputTimebase)null, false, false, false);
		m_propGrid.UseCompatibleTextRendering = true;
		// Sets the grid's description pane to 115 pixels high through reflection on the grid's
		// private members.
		AdjustHeightOfDescriptionPane(115);
	}

	private void AddTabPageProperties(PageToActivate a_PageToActivate)
	{
		TabControlStyle.Style(m_tabControlEdit);
		m_tabControlEdit.BackColor = SystemColors.ButtonFace;
		m_tabControlEdit.AllowDragReorder = false;

		m_tabPageProperties = new TabPageEx(IOManagerResources.tabProperties, m_propGrid, -1);
		m_tabControlEdit.TabPages.Add(m_tabPageProperties);

		m_bandEditControl = new InspectraEditableBandTableControl(ProfileBaseType.Spectrum);
		m_bandEditControl.SpecialPlaceholdersChanged += m_bandEditControl_SpecialPlaceholdersChanged;
		m_bandEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
		m_combinationEditControl = new InspectraEditableCombinationTableControl();
		m_combinationEditControl.Dock = System.Windows.Forms.DockStyle.Fill;

		// Band table in the upper panel and combination table in the lower one, both on the single
		// Bands tab.
		var splitContainer = new SplitContainer();		
		splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
		splitContainer.Panel1.Controls.Add(m_bandEditControl);
		splitContainer.Panel2.Controls.Add(m_combinationEditControl);
		splitContainer.Dock = DockStyle.Fill;

		m_tabBands = new TabPageEx(IOManagerResources.editBands, splitContainer, -1);
		m_tabControlEdit.TabPages.Add(m_tabBands);

		m_markerEditControl = new InspectraEditableMarkerTableControl();
		m_markerEditControl.Dock = System.Windows.Forms.DockStyle.Fill;

		m_tabMarkers = new TabPageEx(IOManagerResources.editMarkers, m_markerEditControl, -1);
		m_tabControlEdit.TabPages.Add(m_tabMarkers);

		m_placeholderEditControl = new InspectraEditablePlaceholderTableControl(ProfileBaseType.Spectrum, false);
		m_placeholderEditControl.Dock = System.Windows.Forms.DockStyle.Fill;

		m_tabPlaceholders = new TabPageEx(IOManagerResources.tabPlaceholders, m_placeholderEditControl, -1);
		m_tabControlEdit.TabPages.Add(m_tabPlaceholders);

		// switch to bands/markers/properties
		if (a_PageToActivate == PageToActivate.BandTable)
		{
			m_tabControlEdit.SelectedIndex = m_tabControlEdit.TabPages.IndexOf(m_tabBands);
			m_bandEditControl.BandControl.UpdateColumnNames();
		}
		else if (a_PageToActivate == PageToActivate.MarkerTable)
		{
			m_tabControlEdit.SelectedIndex = m_tabControlEdit.TabPages.IndexOf(m_tabMarkers);
			m_markerEditControl.MarkerControl.UpdateColumnNames();
		}
		else
		{
			m_tabControlEdit.SelectedIndex = m_tabControlEdit.TabPages.IndexOf(m_tabPageProperties);
		}

		// The handler is attached after the initial SelectedIndex is set, so the opening tab
		// choice does not run the commit and refresh logic.
		m_tabControlEdit.SelectionChanging += new Crownwood.DotNetMagic.Controls.SelectTabHandler(m_tabControlEdit_SelectionChanging);
	}

	protected override void SetFormIcon()
	{
		this.Icon = IOManagerResources.PropertiesDialog;
	}

	private void SetupMyBMWizardWrapper()
	{
		m_myBMWizardWrapper = new BMWizardWrapper(this, m_bandEditControl.BandControl, m_markerEditControl.MarkerControl);
	}

	private void SetupBasicControls()
	{
		// Each of the three tables gets the same setup: new rows at the bottom, binding to the
		// configuration's Config, and fill docking.
		m_bandEditControl.BandControl.SetNewItemAtBottom(true);
		m_bandEditControl.BandControl.InitAfterConfigIsAvailable(m_iConfigObject.Config, true);
		m_bandEditControl.BandControl.SetNewItemAtBottom(true);
		m_bandEditControl.BandControl.Dock = DockStyle.Fill;	

		m_combinationEditControl.CombinationControl.SetNewItemAtBottom(true);
		m_combinationEditControl.CombinationControl.InitAfterConfigIsAvailable(m_iConfigObject.Config, true);
		m_combinationEditControl.CombinationControl.SetNewItemAtBottom(true);
		m_combinationEditControl.CombinationControl.Dock = DockStyle.Fill;	

		m_markerEditControl.MarkerControl.SetNewItemAtBottom(true);
		m_markerEditControl.MarkerControl.InitAfterConfigIsAvailable(m_iConfigObject.Config, true);
		m_markerEditControl.MarkerControl.SetNewItemAtBottom(true);
		m_markerEditControl.MarkerControl.Dock = DockStyle.Fill;	
	}

    /// <summary>
    /// Casts the list box's data source to spectrum profiles and is null while there is no list
    /// box. The data source must be an IList&lt;ProfileBase&gt; that holds only
    /// InspectraSpectrumProfile items, or the cast fails.
    /// </summary>
    public IEnumerable<InspectraSpectrumProfile> InspectraProfiles => m_listBox != null ? ( m_listBox.DataSource as IList<ProfileBase> ).Cast<InspectraSpectrumProfile>() : null;

    protected override Control TabControlEdit=> m_tabControlEdit;

    private iocjx Manager => m_profileManagerBase as iocjx;

	private CPdaSimpleCombinedProfileIO Config => m_iConfigObject as CPdaSimpleCombinedProfileIO;

    protected override void Form_Load(object sender, EventArgs e)
	{
		base.Form_Load(sender, e);
        // Attached after the base load, so changes the base makes to the grid while loading do not
        // trigger a refresh.
        m_propGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(m_propGrid_PropertyValueChanged);
	}

	protected InspectraSpectrumProfile GetFilledProfile()
	{
		return m_listBox.SelectedItem as InspectraSpectrumProfile;
	}

	#region Control Events
	/// <summary>
	/// Called if a new profile got selected, before the new profile gets actually selected
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected override void ProfileSelection_SelectedIndexChanging(object sender, System.EventArgs e)
	{
		// The base class sets this flag to suppress selection handling while it changes the list
		// itself.
		if ( m_bIgnoreSelectionChanged )
		{
			return;
		}

		// Commits pending placeholder edits only when the previous index points to a real row; -1,
		// or an index past the end after a removal, skips the commit.
		if ( m_iPreviousIndex >= 0 && m_iPreviousIndex < m_listBox.Items.Count )
		{
			m_placeholderEditControl.PlaceholderControl.CommitChanges();
		}

		base.ProfileSelection_SelectedIndexChanging(sender, e);

		// configure band editor and marker editor
		InspectraSpectrumProfile profile = m_listBox.SelectedItem as InspectraSpectrumProfile;
		// Recompiles the expressions of all three tables against the list's current SelectedItem.
		// This may be null.
		m_bandEditControl.BandControl.CompileExpressions(m_bandEditControl.BandControl.Bands, profile);
		m_combinationEditControl.CombinationControl.CompileExpressions(m_combinationEditControl.CombinationControl.Combinations, profile);
		m_markerEditControl.MarkerControl.CompileExpressions(m_markerEditControl.MarkerControl.Markers, profile);
	}

	protected override ProfileBase AddNewEmptyProfile(ProfileBase a_proto, BindingList<ProfileBase> a_bindingList)
	{
		// Called once for each public profile to build its editable copy. Both maps use
		// Dictionary.Add, so the same prototype passed twice throws. The copy also gets a clone of
		// the prototype's protection scheme, if it has one, and the prototype's unlocked state.
		InspectraSpectrumProfile newProfile = base.AddNewEmptyProfile(a_proto, a_bindingList) as InspectraSpectrumProfile;
		
		m_dPublicPrivateProfiles.Add(a_proto as InspectraSpectrumProfile, newProfile);
		m_dPrivatePublicProfiles.Add(newProfile, a_proto as InspectraSpectrumProfile);

		var protection = m_iConfigObject.Config.GetProtectionScheme(a_proto);
		if (protection != null)
		{
			m_protectedElements.AddProtectedElement(newProfile, protection.Clone());
		}
		
		if ( a_proto.Unlocked )
			newProfile.Unlocked = true;

		// Snapshot keyed by the placeholder object itself. For example, a placeholder holding "A"
		// is stored as A; if the user later changes it to "B", PersistChanges builds the rename
		// pair A to B.
		Dictionary<PlaceholderDefinition, string> originalData = new Dictionary<PlaceholderDefinition, string>();
		foreach (PlaceholderDefinition ph in newProfile.Placeholders)
		{
			originalData.Add(ph, ph.PlaceholderString);
		}
		m_dPlaceholdersOrigProfiles.Add(newProfile, originalData);

		return newProfile;
	}

	protected override string NameOfProfileType
	{
		get { return IOManagerResources.spectrumProfile; }
	}
	
	protected override void UpdateColumnNamesOfCharacteristcControls()
	{
		base.UpdateColumnNamesOfCharacteristcControls();
		
		m_markerEditControl.MarkerControl.UpdateColumnNames();
		m_bandEditControl.BandControl.UpdateColumnNames();
	}

	protected override void ResetGuiForNoProfileSelected()
	{
		// Clears every editor's content, then disables each editor, so no table or grid stays
		// bound to the previous profile.
		base.ResetGuiForNoProfileSelected();

		//configure band editor
		m_bandEditControl.LoadBands((InspectraProfileBase)null, false);
		
		//configure marker editor
		m_markerEditControl.MarkerControl.LoadMarkers((InspectraSpectrumProfile)null, false);

		//configure combination editor
		m_combinationEditControl.CombinationControl.LoadCombinations((InspectraSpectrumProfile)null, false);

		//configure placeholder editor
		m_placeholderEditControl.PlaceholderControl.LoadData((InspectraProfileBase)null);

		//configure property editor
		m_propGrid.SelectedObject = null;

		//disable them all
		m_bandEditControl.BandControl.Enabled = false;
		m_markerEditControl.MarkerControl.Enabled = false;
		m_combinationEditControl.CombinationControl.Enabled = false;
		m_propGrid.Enabled = false;
		m_placeholderEditControl.PlaceholderControl.Enabled = false;

	}
		
	protected override void ConfigureGuiForProfileSelection(ProfileBase a_profile)
	{
		base.ConfigureGuiForProfileSelection(a_profile);

		// For a profile that is not a spectrum profile, only the base configuration applies and
		// the editors are left untouched.
		InspectraSpectrumProfile filledProfile = a_profile as InspectraSpectrumProfile;
		if ( filledProfile == null )
		{
			return;
		}

		//configure property and placeholder editor
		m_propGridProfile.Profile = filledProfile;
		m_propGrid.SelectedObject = m_propGridProfile;
		m_placeholderEditControl.PlaceholderControl.LoadData(filledProfile);

		//configure band editor
		m_bandEditControl.BandControl.UpdatePlaceholders(filledProfile);
		m_bandEditControl.LoadBands(filledProfile, true);
		m_bandEditControl.BandControl.Enabled = true;

        //configure combination editor
        m_combinationEditControl.CombinationControl.UpdatePlaceholders();
        m_combinationEditControl.CombinationControl.LoadCombinations(filledProfile, true);
        m_combinationEditControl.CombinationControl.Enabled = true;

		//configure marker editor
		m_markerEditControl.MarkerControl.UpdatePlaceholders(filledProfile);
		m_markerEditControl.MarkerControl.LoadMarkers(filledProfile, true);
		m_markerEditControl.MarkerControl.Enabled = true;


		m_propGrid.Enabled = true;
		m_placeholderEditControl.PlaceholderControl.Enabled = true;
		// An open wizard form is told about the new profile. Without an open wizard form nothing
		// happens.
		if ( m_myBMWizardWrapper != null && m_myBMWizardWrapper.CurrentBMWizardForm != null )
		{
			m_myBMWizardWrapper.CurrentBMWizardForm.ProfileChanged();
		}
	}
	#endregion

	/// <summary>
	/// Runs before a tab change. The tab being left saves its state: placeholder edits are
	/// committed, and band or marker cell editors are closed. Entering the Bands or Markers tab
	/// refreshes placeholders and recompiles expressions in all three tables, so placeholder-tab
	/// edits reach them. The wizard mode follows the new tab.
	/// </summary>
	private void m_tabControlEdit_SelectionChanging(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
	{
		InspectraSpectrumProfile profile = GetSelectedProfile() as InspectraSpectrumProfile;
		if ( profile == null )
		{
			return;
		}

		//save data in tabs contents (bands, markers)
		if ( oldTab == m_tabPlaceholders )
		{
			m_placeholderEditControl.PlaceholderControl.CommitChanges();
		}
		else if ( oldTab == m_tabBands )
		{
			m_bandEditControl.BandControl.CloseEditor();
		}
		else if ( oldTab == m_tabMarkers )
		{
			m_markerEditControl.MarkerControl.CloseEditor();
		}


		//configure new tab content
		if ( newTab == m_tabBands )
		{
			m_bandEditControl.BandControl.UpdatePlaceholders(profile);
			m_bandEditControl.BandControl.CompileExpressions(m_bandEditControl.BandControl.Bands, profile);
			m_bandEditControl.BandControl.UpdateColumnNames();

			m_combinationEditControl.CombinationControl.UpdatePlaceholders();
			m_combinationEditControl.CombinationControl.CompileExpressions(m_combinationEditControl.CombinationControl.Combinations, profile);

			m_markerEditControl.MarkerControl.UpdatePlaceholders(profile);
			m_markerEditControl.MarkerControl.CompileExpressions(m_markerEditControl.MarkerControl.Markers, profile);
			m_markerEditControl.MarkerControl.UpdateColumnNames();


			SetWizardMode(WizardFormMode.Band);
		}
		else if ( newTab == m_tabMarkers )
		{
			m_markerEditControl.MarkerControl.UpdatePlaceholders(profile);
			m_markerEditControl.MarkerControl.CompileExpressions(m_markerEditControl.MarkerControl.Markers, profile);
			m_markerEditControl.MarkerControl.UpdateColumnNames();

			m_combinationEditControl.CombinationControl.UpdatePlaceholders();
			m_combinationEditControl.CombinationControl.CompileExpressions(m_combinationEditControl.CombinationControl.Combinations, profile);

			m_bandEditControl.BandControl.UpdatePlaceholders(profile);
			m_bandEditControl.BandControl.CompileExpressions(m_bandEditControl.BandControl.Bands, profile);
			m_bandEditControl.BandControl.UpdateColumnNames();

			SetWizardMode(WizardFormMode.Marker);
		}
		else
		{
			SetWizardMode(WizardFormMode.None);
			if ( newTab == m_tabPlaceholders )
			{
				// update placeholders
				profile.AddNewPlaceholdersToProfile(m_iConfigObject.Config);

				m_placeholderEditControl.PlaceholderControl.LoadData(profile);
			}
		}

	}

	protected override void PopulateMenuFileSave()
	{
		base.PopulateMenuFileSave();

		// Both export items share one click handler and differ only in Tag: 1 on the
		// several-profiles item and 0 on the current-profile item.
		m_miFileSaveOptions.Image = iomjp.ape.ToolbarImages.Images[(int)ImageIndex.ExportSomeProfiles_Small];
		m_miFileSaveOptions.Tag = 1;
		m_menuFileSave.DropDownItems.Add(m_miFileSaveOptions);
		
		m_miFileSaveOptionCurrent.Image = iomjp.ape.ToolbarImages.Images[(int)ImageIndex.ExportCurrentProfile_Small];
		m_miFileSaveOptionCurrent.Tag = 0;
		m_menuFileSave.DropDownItems.Add(m_miFileSaveOptionCurrent);
		m_miFileSaveOptions.Click += ExportButtonClick;
		m_miFileSaveOptionCurrent.Click += ExportButtonClick;
	}

	protected override void SetDefaultSaveButton()
	{
		base.SetDefaultSaveButton();
		// The two export items follow the enabled state of the Save menu that the base just set.
		m_miFileSaveOptionCurrent.Enabled = m_menuFileSave.Enabled;
		m_miFileSaveOptions.Enabled = m_menuFileSave.Enabled;
	}

	/// <summary>
	/// Checks only copies that have a public original. The warning depends on the original's
	/// assigned managers. If only this configuration is assigned (count 1 and contains it), the
	/// first warning applies. If this configuration plus others are assigned, the second applies.
	/// If only others are assigned, the third applies. With no assignments there is no warning and
	/// the result is false.
	/// </summary>
	protected override bool HasProfileBeenRenamed(ProfileBase a_orig_profile, out string o_strWarning)
	{

		o_strWarning = null;

		InspectraSpectrumProfile filled = a_orig_profile as InspectraSpectrumProfile;
		
		if ( m_dPrivatePublicProfiles.ContainsKey(filled) )
		{			
			var assignedProfileManagers = m_tempProfileManager.GetAllAssignedProfileManagers(m_dPrivatePublicProfiles[filled]);
			if ( assignedProfileManagers.Contains(m_iConfigObject) && ( assignedProfileManagers.Count == 1 ) )
			{
				o_strWarning = IOManagerResources.strInspectraIsRenamedAssignedInSignalsOnlyInThisView; 
			}
			else if ( assignedProfileManagers.Contains(m_iConfigObject) && ( assignedProfileManagers.Count > 1 ) )
			{
				o_strWarning = IOManagerResources.strInspectraIsRenamedAssignedInSignalsAndOtherViews;
			}
			else if ( assignedProfileManagers.Count > 0 ) //assigned in _some_ other view
			{
				o_strWarning = IOManagerResources.strInspectraIsRenamedAssignedInSignalsInOtherViews;
			}
		}
		return ( o_strWarning != null );
	}


	protected override void OnClosed()
	{
		// The grid wrapper is told that its profile changed outside the grid before the base
		// closes the form.
		m_propGridProfile.ProfileUpdatedOutsidePropertyGrid();

		base.OnClosed();
	}


	protected override bool UseManagerSettings
	{
		get
		{
			return true;
		}
	}

	protected override void ExportSelectedItemsImpl(List<ProfileBase> selection, string saveBasedir)
	{
		base.ExportSelectedItemsImpl(selection, saveBasedir);
		// After the base export, the selection is saved with dialogs through a container built
		// from this form's protection schemes, private manager and profile list.
		new SensorProfileFileSaver(selection, new ProfileContainer(m_protectedElements, m_privateProfileManager, ProfileList)).SaveProfilesWithDialogs(saveBasedir);
	}

	/// <summary>
	/// Writes the edited copies back to the profile manager and returns true only when a warning
	/// box asked to cancel. With a_bCancel false on entry, the prompt block returns early unless a
	/// warning call for a changed, removed or new profile sets a_bCancel to true. If no profile
	/// changed, it returns false there. With a_bCancel true on entry, the prompts are skipped and
	/// the write-back runs directly.
	/// </summary>
	protected override bool PersistChanges( ref bool a_bCancel )
	{
		IOConfig config = m_iConfigObject.Config;
		if ( config == null )
		{
			return false;
		}

		// Pending table and placeholder edits are committed first, so the XML comparison below
		// sees them.
		CommitChanges(a_bCancel);

		CIOExpressionCompiler compiler = new CIOExpressionCompiler(config );
		List<InspectraSpectrumProfile> profilesToAdd = new List<InspectraSpectrumProfile>();
		List<InspectraSpectrumProfile> profilesToOverWrite = new List<InspectraSpectrumProfile>();
		List<InspectraSpectrumProfile> profilesWithChangedExpressions = new List<InspectraSpectrumProfile>();

		// The elements affected in each parameter set are recorded before profiles change and
		// restored at the end. Sets with nothing affected are not stored, and restoring them
		// receives null.
		Dictionary<ParameterSetElement,List<ParameterSetElement>> dAffectedParamSets = new Dictionary<ParameterSetElement,List<ParameterSetElement>>();
		var parameterSets = m_tempProfileManager.GetSimpleProfile<ParameterSetElement>();
        var configs = m_tempProfileManager.GetSimpleProfile<CPdaSimpleCombinedProfileIO>(); // get all simple profiles
		foreach( ParameterSetElement param in parameterSets )
		{
			var affected = param.GetAffectedElements();
			if ( affected.Count > 0 )
				dAffectedParamSets.Add(param, affected);
		}

		XmlDocument xmlDoc = new XmlDocument();
		// Only public profiles of type Spectrum take part in the comparison and write-back.
		List<ProfileBase> PublicProfiles = m_tempProfileManager.PublicProfiles.FindAll( (profileBase) => profileBase.ProfileType == ProfileBaseType.Spectrum );
		if ( !a_bCancel )
		{
		    for (int index = 0; index < PublicProfiles.Count; ++index)
		    {
                InspectraSpectrumProfile origProfile = PublicProfiles[index] as InspectraSpectrumProfile;
                if (origProfile != null)
		        {
		            // Every public spectrum profile must have a copy recorded by
		            // AddNewEmptyProfile, or this lookup throws.
		            InspectraSpectrumProfile newProfile = m_dPublicPrivateProfiles[origProfile];
		            if ( ProfileList.Contains( newProfile ) )
		            {
		                // A change is detected by comparing the serialized XML text of the copy
		                // and the original; identical text counts as unchanged.
		                XmlElement xmlCopy = newProfile.SaveToXml(xmlDoc);
		                XmlElement xmlOrig = origProfile.SaveToXml(xmlDoc);
		                if ( !xmlCopy.OuterXml.Equals(xmlOrig.OuterXml) )
		                {
		                    bool bCancelDueToMessageBox = false;
		                    DisplayWarningMessageIfProfileHasBeenRenamed(ref a_bCancel, ref bCancelDueToMessageBox);
		                    if ( !a_bCancel )
		                        return bCancelDueToMessageBox;
		                }
		            }
		            else
		            {
		                bool bCancelDueToMessageBox = false;
		                DisplayWarningMessageIfProfileHasBeenRenamed(ref a_bCancel, ref bCancelDueToMessageBox);
		                if ( !a_bCancel )
		                    return bCancelDueToMessageBox;
		            }
		        }
		    }
			foreach (InspectraSpectrumProfile profile in InspectraProfiles )
				if ( !m_dPublicPrivateProfiles.Values.Contains(profile) )
				{
					bool bCancelDueToMessageBox = false;
					DisplayWarningMessageIfProfileHasBeenRenamed(ref a_bCancel, ref bCancelDueToMessageBox);
					if ( !a_bCancel )
						return bCancelDueToMessageBox;
				};
			if ( !a_bCancel)
				return false;

			// Runs only after a warning set a_bCancel to true. It may ask whether unused
			// placeholders should be pruned.
			DisplayWarningMessagePlaceholdersDeleted();
		}

		// Changed copies are loaded back into their originals and queued for recompiling. The
		// unlocked state only moves from copy to original. An original whose copy was removed from
		// the list goes to profilesToAdd, and those originals are removed from the manager below.
		for ( int index = 0; index < PublicProfiles.Count; ++index)
		{
			InspectraSpectrumProfile origProfile = PublicProfiles[index] as InspectraSpectrumProfile;
            if ( origProfile != null )
			{
                InspectraSpectrumProfile newProfile = m_dPublicPrivateProfiles[origProfile];
				if ( ProfileList.Contains( newProfile ) )
				{
                    XmlElement xmlCopy = newProfile.SaveToXml(xmlDoc);
                    XmlElement xmlOrig = origProfile.SaveToXml(xmlDoc);
                    if (!xmlCopy.OuterXml.Equals(xmlOrig.OuterXml))
					{
                        origProfile.LoadFromXmlWithReuse(xmlCopy);
						profilesWithChangedExpressions.Add(origProfile);
					}
					if ( newProfile.Unlocked )
						origProfile.Unlocked = true;
				}
				else
				{
					profilesToAdd.Add(origProfile);
				}
			}
		}
		// Profiles created in this dialog join the manager, are compiled, and hand their
		// protection scheme to the configuration.
		foreach ( InspectraSpectrumProfile profile in ProfileList )
			if ( !m_dPublicPrivateProfiles.Values.Contains(profile) )
			{
				profilesToOverWrite.Add(profile);
				var protection = m_protectedElements.GetProtectionScheme(profile);
				if (protection != null)
				{
					config.AddProtectedElement(profile, protection);
				}
			}

		foreach (InspectraSpectrumProfile profile in profilesToAdd)
		{
			m_tempProfileManager.RemoveProfile(profile);
		}

		foreach (InspectraSpectrumProfile profile in profilesToOverWrite)
		{
			m_tempProfileManager.AddProfile(profile); 
			profile.Compile(compiler);
		}

		// For every spectrum signal in every combined profile, builds a map from old to new
		// placeholder string out of the snapshot. For example, a snapshot A and a current B give A
		// to B. If two placeholders share an old string, the first one wins. The map is applied
		// even when empty, and a profile is saved when any of its spectrum signals has a non-null
		// Profile.
		foreach ( CPdaSimpleCombinedProfileIO combinedProfile in configs )
		{	
			bool bNeedsSave = false;
			foreach (CProtectedInputSignal signal in combinedProfile.Signals)
			{
				if ( signal.IsFromProfileType(ProfileBaseType.Spectrum) == false )
					continue;
                Dictionary<string, string> generatedNameToValue = new Dictionary<string, string>();
				InspectraSpectrumProfile sensorProfile = signal.FilledProfile.SpectrumProfile;
				if (sensorProfile != null && m_dPublicPrivateProfiles.ContainsKey(sensorProfile))
				{
					var sensorProfile2 = m_dPublicPrivateProfiles[sensorProfile];
					var phToName = m_dPlaceholdersOrigProfiles[sensorProfile2];

					foreach ( var ph in sensorProfile2.Placeholders )
					{
						if ( phToName.ContainsKey(ph) && phToName[ph] != ph.PlaceholderString )
						{
							if ( !generatedNameToValue.ContainsKey(phToName[ph]))
								generatedNameToValue.Add(phToName[ph], ph.PlaceholderString);
						}
					}
				}
                signal.FilledProfile.GeneratedNamesToValues(generatedNameToValue);
				if ( signal.FilledProfile.Profile != null )
					bNeedsSave = true;
			}
			if ( bNeedsSave )
				combinedProfile.SaveLib();
		}

		// Originals that received changed XML are compiled only after the placeholder values have
		// been passed to the signals.
		foreach (InspectraSpectrumProfile profile in profilesWithChangedExpressions)
		{
			profile.Compile(compiler);
		}

		foreach ( ParameterSetElement param in parameterSets )
		{
			List<ParameterSetElement> affected = null;
			dAffectedParamSets.TryGetValue(param, out affected);
			param.RestoreAffectedElements(affected);
		}

		m_profileManagerBase.DeleteAllInitArrays();
        ( m_profileManagerBase as iocjx )?.CleanupImageManagerForInspectraProfiles();

		//check if amount placeholders changed
		//new placeholders were added?
		if ( Config.Signals.Count == 1 && m_count < GetOldPlaceholderCount() )
		{
			m_askForRedeployment = true;
		}

		return false;
	}

	private void DisplayWarningMessagePlaceholdersDeleted()
	{
		// Passes false for a_pruneWarning, so the pruning question can appear while new
		// placeholders are added to every listed profile.
		AddNewPlaceholdersToSpectrumProfiles(InspectraProfiles, false);
	}

	private void m_propGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
	{
		// Changing one of these listed properties redraws the whole grid. Changing any other
		// property leaves the grid as it is.
		string propertyName = e.ChangedItem.PropertyDescriptor.Name;
		switch ( propertyName )
		{
			case "AveragingType":
			case "SensorType":
			case "SpectrumType":
			case "SensorMeasurementSystem":
			case "SensorUnit":
			case "MultiplicationFactor":
			case "SpectrumMethod":
			case "EvaluationAveragingType":
			case "OrderEnable":
			case "SpeedType":
			case "SpeedSignalUnit":
			case "OrderResolution":
			case "OrderSamplesPerRevolution":
			case "OrderPulsesPerRevolution":
			case "OrderMode":
			case "NumberOfLines":
				m_propGrid.Refresh();
				break;
		}
	}

	/// <summary>
	/// Reaches the grid's private description pane by reflection. It marks the pane as user sized,
	/// sets its size to the grid width by a_height, and runs the grid's internal layout. If any of
	/// these members is not found, it stops without changing anything further.
	/// </summary>
	protected void AdjustHeightOfDescriptionPane(int a_height)
	{
		Type gridType = m_propGrid.GetType();
		FieldInfo docCommentField = gridType.GetField("doccomment", BindingFlags.Instance | BindingFlags.NonPublic);
		if ( docCommentField == null )
			return;

		object docComment = docCommentField.GetValue(m_propGrid);
		Type docCommentType = docComment.GetType();
		FieldInfo userSizedField = docCommentType.GetField("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
		if ( userSizedField == null )
			return;

		userSizedField.SetValue(docComment, true);
		PropertyInfo sizeProperty = docCommentType.GetProperty("Size");
		if ( sizeProperty == null )
			return;

		Size newSize = new Size(m_propGrid.Width, a_height);
		sizeProperty.SetValue(docComment, newSize, null);
		MethodInfo layoutMethod = gridType.GetMethod("OnLayoutInternal", BindingFlags.Instance | BindingFlags.NonPublic);
		if ( layoutMethod == null )
			return;

		layoutMethod.Invoke(m_propGrid, new object[] { true });
	}

	/// <summary>
	/// The menu has a single item. Its text is set each time the menu opens, and the menu is
	/// cancelled when there is nothing to apply.
	/// </summary>
	private void SetupContextMenu()
	{
		ContextMenuStrip menu = new ContextMenuStrip();
		m_miApplyTo = menu.Items.Add(string.Empty, null, OnClickMenuItemApplyTo);
        m_propGrid.ContextMenuStrip = menu;
		menu.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
	}

	/// <summary>
	/// Selection state captured in ContextMenuStrip_Opening and read by OnClickMenuItemApplyTo. At
	/// most one of property, copy group or category text drives the copy.
	/// </summary>
	GridItem    m_selectedGridItem;
	PropertyDescriptor m_targetProperty;
	CopyGroupAttribute    m_category;
	string m_categoryString;
	private ToolStripItem m_miApplyTo;
	private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
	{
		// Cancelled by default and opened only when a profile and a grid item are selected and the
		// list holds at least two profiles, since otherwise there is no other profile to copy to.
		e.Cancel = true;
		m_selectedGridItem = null;
		m_targetProperty = null;
		m_category = null;
		m_categoryString = null;
		
		if ( GetFilledProfile() == null ) //no profile selected nothing to do here
			return;

		m_selectedGridItem = m_propGrid.SelectedGridItem;
		
		if ( m_selectedGridItem == null ) //nothing selected probably clicked on description field
			return;
		
		BindingList<ProfileBase> data = m_listBox.DataSource as BindingList<ProfileBase>;
		
		if ( data == null || data.Count < 2 ) //only one profile available
			return;

		m_targetProperty = m_selectedGridItem.PropertyDescriptor;
		m_categoryString = string.Empty;

		if ( m_targetProperty != null ) //not a category of properties selected
		{
			PropertyInfo targetInfo = typeof(cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraProfile).GetProperty( m_targetProperty.Name );
			if ( targetInfo == null || targetInfo.CanWrite == false ) //property not found or not writable --> should not happen
			{
				return;
			}
			m_category = GetCategory( m_targetProperty );
			// A property that belongs to a copy group is copied as its whole group, so the
			// single-property target is cleared.
			if ( m_category != null )  //property belongs to a category
				m_targetProperty = null;

		}
		else
		{
			// A category row has no descriptor of its own, so its copy group and category name are
			// taken from its first child.
			if ( m_selectedGridItem.GridItems.Count == 0 ) //should not happen
			{
				return;
			}
			GridItem firstChild = m_selectedGridItem.GridItems[0];
			if ( firstChild.PropertyDescriptor == null ) //This grid item is not a property but a category...
				return;
			PropertyDescriptor propDescFirstChild = firstChild.PropertyDescriptor as PropertyDescriptor;
			m_category = GetCategory( propDescFirstChild );
			m_categoryString = propDescFirstChild.Category;
			m_categoryString = m_categoryString.Replace("\t", string.Empty);
		}

		if ( m_category != null ) //we clicked on the category cell of a property belonging to a category
		{
			string temp = StringHelper.StringConvertDoubleSlash(m_category.LocalizableStringPath );
			temp = temp.Replace("\t", string.Empty);
			m_miApplyTo.Text = string.Format(IOManagerResources.miApplyCopyCategory, temp); //adjust context menu entry text
		}
		else if ( m_targetProperty != null ) //we clicked on the property name of a property belonging to no category
		{
			string temp = m_targetProperty.DisplayName;
			temp = temp.Replace("\t", string.Empty);
			m_miApplyTo.Text = string.Format(IOManagerResources.miApplyCopyProperty, temp); //adjust context menu entry text
		}
		else //we clicked on a category without a attribute for copying
		{
			m_miApplyTo.Text = string.Format(IOManagerResources.miApplyCopyCategory, m_categoryString);
		}

		e.Cancel = false;
	}

	/// <summary>
	/// Returns the first CopyGroupAttribute on the property, or null if it has none.
	/// </summary>
	private CopyGroupAttribute GetCategory( PropertyDescriptor a_propDesc )
	{
		foreach (Attribute attr in a_propDesc.Attributes )
		{
			CopyGroupAttribute category = attr as CopyGroupAttribute;
			if ( category != null )
			{
				return category;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects the properties to copy in priority order: the single property, then every
	/// grid-wrapper property whose first CopyGroupAttribute equals the captured group, then the
	/// grid entries with the captured category name. Each writable property's value is read from
	/// the current wrapper and written into every other profile through a temporary wrapper around
	/// that profile. Null values are not copied.
	/// </summary>
	private void OnClickMenuItemApplyTo( object sender, EventArgs e)
	{
		InspectraSpectrumProfile profile = GetSelectedProfile() as InspectraSpectrumProfile;
		if ( profile == null )
		{
			return;
		}


		Type pgipType = typeof(cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraProfile);
		List<PropertyDescriptor> targetPropertyDescriptors = new List<PropertyDescriptor>();
		if ( m_targetProperty != null )
		{
			targetPropertyDescriptors.Add(m_targetProperty);
		}
		else if ( m_category != null )
		{
			foreach (PropertyDescriptor pdesc in TypeDescriptor.GetProperties(m_propGridProfile))
			{
				foreach ( Attribute attr in pdesc.Attributes)
				{
					CopyGroupAttribute cg = attr as CopyGroupAttribute;
					if ( cg != null )
					{
						// Only the first CopyGroupAttribute of each property is compared; a
						// different group ends the check for that property.
						if ( !cg.Equals(m_category) ) 
							break;
						targetPropertyDescriptors.Add(pdesc);
						break;	
					}
				}
			}

		}
		else if ( m_categoryString != null )
		{
			foreach (GridItem item in GetReflectionObjects(GetAllGridEntries(m_propGrid), m_categoryString))
			{
				targetPropertyDescriptors.Add(item.PropertyDescriptor);
			}
		}


		BindingList<ProfileBase> data = m_listBox.DataSource as BindingList<ProfileBase>;
	
		if ( data == null )
		{
			return;
		}
		
		foreach (PropertyDescriptor pd in targetPropertyDescriptors )
		{
			PropertyInfo pinfo = pgipType.GetProperty(pd.Name);
			if ( pinfo == null || pinfo.CanWrite == false)
				continue;

			object valueToCopy = pd.GetValue(m_propGridProfile);

			if ( valueToCopy != null  )
			{
				foreach (InspectraSpectrumProfile item in data)
				{
					if(item != profile)
					{
						// The temporary wrapper exists only to route the setter to the other
						// profile. The configuration is passed as a ParameterSetElement and is
						// null if it is not one.
						var tempSpecPropGridProf = new cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraProfile(
							item, m_iConfigObject as ParameterSetElement, false, false, false);

						pinfo.SetValue(tempSpecPropGridProf, valueToCopy);		
					}
				}
			}
		}

	}

	public static GridItemCollection GetAllGridEntries(PropertyGrid grid)
	{
		GridItemCollection retValue;
		// Reads the grid's private gridView field and invokes its non-public GetAllGridEntries to
		// get every entry, including collapsed ones.
		object view = grid.GetType().GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
		retValue = (GridItemCollection)(view.GetType().InvokeMember("GetAllGridEntries", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, null, view, null));

		return retValue;
	}
	
	/// <summary>
	/// Keeps entries whose descriptor's Category equals the given text exactly. Category rows have
	/// no descriptor and are skipped.
	/// </summary>
	public static List<GridItem> GetReflectionObjects(GridItemCollection itemCollection, string category)
	{
		List<GridItem> retValue = new List<GridItem>();
		foreach(GridItem gridItem in itemCollection)
			if(gridItem.PropertyDescriptor != null && gridItem.PropertyDescriptor.Category == category)
					retValue.Add(gridItem);
				
		return retValue;
	}

	/// <summary>
	/// Does nothing while no wizard form is open.
	/// </summary>
	private void SetWizardMode(WizardFormMode a_mode)
	{
		if ( m_myBMWizardWrapper.CurrentBMWizardForm != null  )
		{
			m_myBMWizardWrapper.CurrentBMWizardForm.WizardMode = a_mode;
		}
	}

	/// <summary>
	/// Returns the placeholder count of the single signal's spectrum profile. It returns 0 when the
	/// configuration has more than one signal, when the signal has no spectrum profile, or when the
	/// configuration object is not a CPdaSimpleCombinedProfileIO.
	/// </summary>
	private int GetOldPlaceholderCount()
	{
		if ( m_iConfigObject is CPdaSimpleCombinedProfileIO )
		{
			CPdaSimpleCombinedProfileIO profileIO = m_iConfigObject as CPdaSimpleCombinedProfileIO;
			if(profileIO.Signals.Count > 1)
				return 0;
			InspectraSpectrumProfile profile = profileIO.Signals[0].FilledProfile.SpectrumProfile;
			if ( profile != null )
				return profile.Placeholders.Count;
		}
		return 0;
	}

	private void m_bandEditControl_SpecialPlaceholdersChanged(object sender, EventArgs e)
	{
		// Band special-placeholder changes are forwarded so the combination table can react to
		// them.
		m_combinationEditControl.CombinationControl.OnBandSpecialPlaceholdersChanged();
	}

	private void PruneAndAddPlaceholdersToSpectrumProfiles(BindingList<InspectraSpectrumProfile> a_profiles)
	{
		foreach (InspectraSpectrumProfile profile in a_profiles)
		{
			profile.AddNewPlaceholdersToProfile(m_iConfigObject.Config);
		}
	}

	/// <summary>
	/// Lists the placeholders that each profile's expressions use, with the compiler set to accept
	/// all placeholders, and adds those that are missing. Open cell editors are closed first. When
	/// a_pruneWarning is false, the question is asked once, at the first profile that has something
	/// to prune, and the answer applies to that profile and every later one. For example, with
	/// three profiles where only the second has something to prune, the question comes at the
	/// second.
	/// </summary>
	private void AddNewPlaceholdersToSpectrumProfiles(IEnumerable<InspectraSpectrumProfile> a_profiles, bool a_pruneWarning = false )
	{
		CExpressionCompilerBase expressionCompiler = InspectraBandTableControl.SetAndGetExpressionCompiler(m_iConfigObject.Config, null);
		expressionCompiler.InputFilter = new ExpressionInputFilter { AllPlaceholders = true };

		if ( m_bandEditControl != null )
			m_bandEditControl.BandControl.CloseEditor();
		if (m_markerEditControl != null)
			m_markerEditControl.MarkerControl.CloseEditor();
		if (m_placeholderEditControl != null)
			m_placeholderEditControl.PlaceholderControl.CloseEditor();

		List<string> expressionStrings;
		bool placeholdersPruned = false;
		bool pruningDecision = false;

		foreach (InspectraSpectrumProfile profile in a_profiles)
		{
			expressionStrings = profile.GetUsedPlaceholderStrings(expressionCompiler, false, false, false, false);

			if (!a_pruneWarning)
			{
				if ( !placeholdersPruned && profile.GetPlaceholdersToRemoveWhenPruning(expressionStrings).Count > 0 )
				{
					string message = IOManagerResources.strPlaceholderPruningMessage;
					string caption = IOManagerResources.placeholderPruningTitle; 

					pruningDecision = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo) == DialogResult.Yes;
					placeholdersPruned = true;
				}
				if ( pruningDecision == true )
				{
					profile.PrunePlaceholders(expressionStrings);
				}
			}

			profile.AddNewPlaceholdersToProfile(expressionStrings);

		}

		// Repeats the starting call once the loop ends. Its returned compiler is not kept.
		InspectraBandTableControl.SetAndGetExpressionCompiler(m_iConfigObject.Config, null);
	}

	/// <summary>
	/// Base commit, then the placeholder table's commit, then the placeholder update.
	/// a_ignorePrompt true passes false for a_pruneWarning, which lets the pruning question appear.
	/// </summary>
	protected override void CommitChanges(bool a_ignorePrompt)
	{
		base.CommitChanges(a_ignorePrompt);

		m_placeholderEditControl.PlaceholderControl.CommitChanges();
		AddNewPlaceholdersToSpectrumProfiles(InspectraProfiles, !a_ignorePrompt);
	}

	protected override void Dispose(bool disposing)
	{
		// Releases the designer container only on an explicit dispose, not during finalization.
		if ( disposing && components != null )
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer setup: creates the export menu items, the tab control and the property grid, places
	/// the tab control in the second panel of the base split container, and applies resources.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraEditExpertProfilesForm));
		this.m_miFileSaveOptionCurrent = new System.Windows.Forms.ToolStripMenuItem();
		this.m_miFileSaveOptions = new System.Windows.Forms.ToolStripMenuItem();
		this.m_tabControlEdit = new Crownwood.DotNetMagic.Controls.TabControl();
		this.m_propGrid = new System.Windows.Forms.PropertyGrid();
		this.m_menuStrip.SuspendLayout();
		this.m_toolStrip.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
		this.m_splitContainer.Panel1.SuspendLayout();
		this.m_splitContainer.Panel2.SuspendLayout();
		this.m_splitContainer.SuspendLayout();
		this.SuspendLayout();
		// 
		// m_listBox
		// 
		resources.ApplyResources(this.m_listBox, "listBox1");
		// 
		// m_splitContainer
		// 
		this.m_splitContainer.Panel2.Controls.Add(this.m_tabControlEdit);
		resources.ApplyResources(this.m_splitContainer, "splitContainer1");
		// 
		// m_miFileSaveOptionCurrent
		// 
		this.m_miFileSaveOptionCurrent.Name = "exportCurrentProfile_Text";
		resources.ApplyResources(this.m_miFileSaveOptionCurrent, "exportCurrentProfile_Text");
		// 
		// m_miFileSaveOptions
		// 
		this.m_miFileSaveOptions.Name = "exportSomeProfiles_Text";
		resources.ApplyResources(this.m_miFileSaveOptions, "exportSomeProfiles_Text");
		// 
		// m_tabControlEdit
		// 
		this.m_tabControlEdit.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		resources.ApplyResources(this.m_tabControlEdit, "tabControl1");
		this.m_tabControlEdit.MediaPlayerDockSides = false;
		this.m_tabControlEdit.Name = "tabControl1";
		this.m_tabControlEdit.OfficeDockSides = false;
		this.m_tabControlEdit.ShowArrows = false;
		this.m_tabControlEdit.ShowClose = false;
		this.m_tabControlEdit.ShowDropSelect = false;
		this.m_tabControlEdit.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.m_tabControlEdit.TextTips = true;
		// 
		// m_propGrid
		// 
		resources.ApplyResources(this.m_propGrid, "propGrid");
		this.m_propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
		this.m_propGrid.Name = "propGrid";
		this.m_propGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
		this.m_propGrid.ToolbarVisible = false;
		// 
		// InspectraEditExpertProfilesForm
		// 
		resources.ApplyResources(this, "$this");
		this.Name = "InspectraEditExpertProfilesForm";
		this.m_menuStrip.ResumeLayout(false);
		this.m_toolStrip.ResumeLayout(false);
		this.m_toolStrip.PerformLayout();
		this.m_splitContainer.Panel1.ResumeLayout(false);
		this.m_splitContainer.Panel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
		this.m_splitContainer.ResumeLayout(false);
		this.ResumeLayout(false);
	}

}

}
