/*
 * A WinForms dialog for editing a list of inspection cycle-teach profiles as working copies of the
 * originals held by the profile manager. Each original is paired with its working copy in two
 * dictionaries when it is loaded. Selecting a profile binds it to two property grids and a band
 * table, which sit on three tabs. On close, the working copies are compared with the originals by
 * their serialized XML. Only if the user agrees to save are changed originals reloaded, deleted
 * ones removed and new ones added, after which other open editors are refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Manager.IOManagerInspectra;
using qualelia.Shared;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;

internal class InspectraEditTeachCycleProfilesForm : InspectraEditTeachProfilesForm
{
	protected PropertyGridInspectraCycleProfile _cycleProperties;

	protected PropertyGridInspectraTeachProfilePart _teachProperties;

	/// <summary>
	/// Despite its name, this map is keyed by the original profile and holds its working copy as
	/// the value, as filled in InitializeWorkingProfile.
	/// </summary>
	private Dictionary<InspectraCycleTeachProfile, InspectraCycleTeachProfile> _workingProfilesToOriginalProfiles;

	/// <summary>
	/// Keyed the other way round from its name: working copy to original.
	/// </summary>
	private Dictionary<InspectraCycleTeachProfile, InspectraCycleTeachProfile> _originalProfilesToWorkingProfiles;

	protected InspectraEditableBandTableControl _calculationsCyclebandTableControl;

	protected TabPageEx _calculationsInputsTabPage;

	protected TabPageEx _TeachJudgmentInputsTabPage;

	protected TabPageEx _calculationsCycleTabPage;

	private System.ComponentModel.IContainer components;

	protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;

	protected PropertyGrid propGridCalculations_cycle;

	protected PropertyGrid propGridCalculation_teach;

	/// <summary>
	/// Returns the profiles currently bound to the list box, which can include new copies that have
	/// no original; returns null when the list box does not exist.
	/// </summary>
	public IEnumerable<InspectraCycleTeachProfile> WorkingProfiles
	{
		get
		{
			if (base.listBoxProfiles != null)
			{
				return Enumerable.Cast<InspectraCycleTeachProfile>((base.listBoxProfiles.DataSource as IList<ProfileBase>) ?? null);
			}
			return null;
		}
	}

	private EditorLogic EdLogic => _editLogic as EditorLogic;

	private InspectraOneProfileEditorLogic OneProfileLogic => _logic as InspectraOneProfileEditorLogic;

	/// <summary>
	/// Order matters: the grids must exist from InitializeComponent before InitializeTabPages
	/// configures them, and the band table must be created before InitializeTabs wraps it in a tab
	/// page.
	/// </summary>
	internal InspectraEditTeachCycleProfilesForm(ProfileManagerInternalForms manager, IocSession session, ConfigurationModule module, bool lockConfigAfterExit, InspectraCycleTeachProfile profile, ConfigEditMode mode)
		: base((ProfileBaseType)6, manager, session, module, lockConfigAfterExit, (ProfileBase)profile)
	{
		_workingProfilesToOriginalProfiles = new Dictionary<InspectraCycleTeachProfile, InspectraCycleTeachProfile>();
		_originalProfilesToWorkingProfiles = new Dictionary<InspectraCycleTeachProfile, InspectraCycleTeachProfile>();
		InitializeComponent();
		FillTabs(tabControl1);
		Initialize();
		InitializeTabPages();
		AddBandTableControlConfigurations();
		InitializeTabs(mode);
	}

	private void InitializeTabPages()
	{
		_cycleProperties = new PropertyGridInspectraCycleProfile(null);
		_teachProperties = new PropertyGridInspectraTeachProfilePart(null, bLockAll: false);
		propGridCalculations_cycle.UseCompatibleTextRendering = true;
		propGridCalculation_teach.UseCompatibleTextRendering = true;
		ConfigurePropertyGridProperties(propGridCalculations_cycle, 115);
		ConfigurePropertyGridProperties(propGridCalculation_teach, 115);
	}

	/// <summary>
	/// Tab index 0 shows the teach grid, 1 the cycle grid and 2 the band table; TeachJudgment mode
	/// opens on tab 0 and every other mode opens on tab 1.
	/// </summary>
	private void InitializeTabs(ConfigEditMode mode)
	{
		tabControl1.AllowDragReorder = false;
		TabControlStyle.Style(tabControl1);
		tabControl1.BackColor = SystemColors.ButtonFace;
		_TeachJudgmentInputsTabPage = new TabPageEx(IOManagerResources.iombcz, propGridCalculation_teach);
		_calculationsInputsTabPage = new TabPageEx(IOManagerResources.iomct, propGridCalculations_cycle);
		_calculationsCycleTabPage = new TabPageEx(IOManagerResources.iombx, _calculationsCyclebandTableControl);
		tabControl1.TabPages.Add(_TeachJudgmentInputsTabPage);
		tabControl1.TabPages.Add(_calculationsInputsTabPage);
		tabControl1.TabPages.Add(_calculationsCycleTabPage);
		if (mode == ConfigEditMode.TeachJudgment)
		{
			tabControl1.SelectedIndex = 0;
		}
		else
		{
			tabControl1.SelectedIndex = 1;
		}
		tabControl1.SelectionChanging += tabControl1_tabSelectionChanged;
	}

	protected override void AssignConfigurationIcon()
	{
		if (EditorHost.Current == null)
		{
			return;
		}
		ImageList.ImageCollection imageCollection = SignalTreeImageList.List.Images;
		// The index is range-checked against the image list, so an unknown module type or a short
		// list leaves the form icon unchanged.
		int num = ModuleNames.GetIndex((ModuleType)347);
		if (num >= 0 && num < imageCollection.Count)
		{
			IntPtr hicon = ((Bitmap)imageCollection[num]).GetHicon();
			base.Icon = Icon.FromHandle(hicon);
		}
	}

	private void AddBandTableControlConfigurations()
	{
		_calculationsCyclebandTableControl = new InspectraEditableBandTableControl((ProfileBaseType)6);
		_calculationsCyclebandTableControl.Dock = DockStyle.Fill;
	}

	protected override void listBoxProfiles_DoubleClick(object sender, EventArgs e)
	{
		base.listBoxProfiles_DoubleClick(sender, e);
		propGridCalculations_cycle.PropertyValueChanged += propGridCalculations_cycle_PropertyValueChanged;
	}

	/// <summary>
	/// Records the original/working pair in both maps, so later lookups can go from either side.
	/// The protection scheme is cloned so that edits to the working copy's protection stay separate
	/// from the original's scheme until saving. Unlocked is carried over only when it is true.
	/// </summary>
	protected override ProfileBase InitializeWorkingProfile(ProfileBase originalProfile, BindingList<ProfileBase> workingProfiles)
	{
		InspectraCycleTeachProfile inspectraCycleTeachProfile = base.InitializeWorkingProfile(originalProfile, workingProfiles) as InspectraCycleTeachProfile;
		_workingProfilesToOriginalProfiles.Add(originalProfile as InspectraCycleTeachProfile, inspectraCycleTeachProfile);
		_originalProfilesToWorkingProfiles.Add(inspectraCycleTeachProfile, originalProfile as InspectraCycleTeachProfile);
		CProtectionScheme protectionScheme = _logic.Ioc.GetProtectionScheme(originalProfile as IProtectableElement);
		if (protectionScheme != null)
		{
			_protectionData.AddProtectedElement(inspectraCycleTeachProfile, protectionScheme.Clone());
		}
		if (originalProfile.Unlocked)
		{
			inspectraCycleTeachProfile.Unlocked = true;
		}
		return inspectraCycleTeachProfile;
	}

	protected override string FormText => IOManagerResources.iomajr;

	protected override void InitControlValues()
	{
		base.InitControlValues();
		propGridCalculations_cycle.SelectedObject = null;
		propGridCalculation_teach.SelectedObject = null;
		propGridCalculations_cycle.Enabled = false;
		propGridCalculation_teach.Enabled = false;
		_calculationsCyclebandTableControl.LoadNoBands();
	}

	/// <summary>
	/// Profiles that are not cycle-teach profiles leave the grids as they are, disabled and empty
	/// after InitControlValues.
	/// </summary>
	protected override void SelectListBoxProfile(ProfileBase profile)
	{
		base.SelectListBoxProfile(profile);
		InspectraCycleTeachProfile inspectraCycleTeachProfile = profile as InspectraCycleTeachProfile;
		if (inspectraCycleTeachProfile != null)
		{
			_teachProperties.Profile = inspectraCycleTeachProfile;
			_cycleProperties.Profile = inspectraCycleTeachProfile;
			propGridCalculations_cycle.SelectedObject = _cycleProperties;
			propGridCalculation_teach.SelectedObject = _teachProperties;
			propGridCalculations_cycle.Enabled = true;
			propGridCalculation_teach.Enabled = true;
			_calculationsCyclebandTableControl.LoadBands(inspectraCycleTeachProfile, true);
		}
	}

	private void tabControl1_tabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl source, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
	{
	}

	/// <summary>
	/// The working profile is mapped back to its original, and the manager reports which items use
	/// that original. If only this editor uses it, the iomaci message is chosen; if this editor and
	/// others use it, iomacj; if only others use it, iomack. A profile with no original yields no
	/// message and false.
	/// </summary>
	protected override bool ShowProfileIsInUseDlg(ProfileBase profile, out string msg)
	{
		msg = null;
		InspectraCycleTeachProfile key = profile as InspectraCycleTeachProfile;
		if (_originalProfilesToWorkingProfiles.ContainsKey(key))
		{
			List<IocItem> list = _manager.UsedByItems(_originalProfilesToWorkingProfiles[key]);
			if (list.Contains(_logic) && list.Count == 1)
			{
				msg = IOManagerResources.iomaci;
			}
			else if (list.Contains(_logic) && list.Count > 1)
			{
				msg = IOManagerResources.iomacj;
			}
			else if (list.Count > 0)
			{
				msg = IOManagerResources.iomack;
			}
		}
		return msg != null;
	}

	/// <summary>
	/// The property wrappers are told the profile changed outside the grid before the base
	/// processing runs.
	/// </summary>
	protected override void GridModifications()
	{
		_cycleProperties.ProfileUpdatedOutsidePropertyGrid();
		_teachProperties.ProfileUpdatedOutsidePropertyGrid();
		base.GridModifications();
	}

	/// <summary>
	/// First phase, entered only when save is false: the profiles are scanned for any changed,
	/// deleted or new working copy, and at the first one the user is asked through
	/// ConfirmSaveChanges. If save is still false afterwards, the method returns the flag that call
	/// produced. If nothing differs, it returns false without asking. Second phase: the changes are
	/// committed to the manager.
	/// </summary>
	protected override bool UpdateModifiedProfiles(ref bool save)
	{
		IocCore ioCore = _logic.Ioc;
		if (ioCore == null)
		{
			return false;
		}
		SaveChangesToProfileIfUserClicksSaveButton(save);
		List<InspectraCycleTeachProfile> list = new List<InspectraCycleTeachProfile>();
		List<InspectraCycleTeachProfile> list2 = new List<InspectraCycleTeachProfile>();
		List<InspectraCycleTeachProfile> list3 = new List<InspectraCycleTeachProfile>();
		IEnumerable<IocEditorLogic> openEditorsExceptSelf = _manager.UsedByItems();
		XmlDocument xmlFactory = new XmlDocument();
		List<ProfileBase> inspectraProfiles = _manager.GetInspectraProfiles((ProfileBaseType)6, includePsm2: true);
		if (!save)
		{
			for (int i = 0; i < inspectraProfiles.Count; i++)
			{
				if (!(inspectraProfiles[i] is InspectraCycleTeachProfile inspectraCycleTeachProfile))
				{
					continue;
				}
				// A profile from the manager is an original; this lookup gives its working copy.
				InspectraCycleTeachProfile inspectraCycleTeachProfile2 = _workingProfilesToOriginalProfiles[inspectraCycleTeachProfile];
				// A working copy missing from _profileList means the user deleted it in this
				// dialog.
				if (_profileList.Contains(inspectraCycleTeachProfile2))
				{
					XmlElement xmlElement = inspectraCycleTeachProfile2.SaveToXml(xmlFactory);
					XmlElement xmlElement2 = inspectraCycleTeachProfile.SaveToXml(xmlFactory);
					// Serialized XML is used as the equality test, so any differing attribute
					// counts as a change.
					if (xmlElement.OuterXml != xmlElement2.OuterXml)
					{
						bool appliedChanges = false;
						ConfirmSaveChanges(ref save, ref appliedChanges);
						if (!save)
						{
							return appliedChanges;
						}
					}
				}
				else
				{
					bool appliedChanges2 = false;
					ConfirmSaveChanges(ref save, ref appliedChanges2);
					if (!save)
					{
						return appliedChanges2;
					}
				}
			}
			foreach (InspectraCycleTeachProfile workingProfile in WorkingProfiles)
			{
				if (!_workingProfilesToOriginalProfiles.Values.Contains(workingProfile))
				{
					bool appliedChanges3 = false;
					ConfirmSaveChanges(ref save, ref appliedChanges3);
					if (!save)
					{
						return appliedChanges3;
					}
				}
			}
			if (!save)
			{
				return false;
			}
		}
		// Commit pass. For example, if a working copy's XML differs from its original's, the
		// original is reloaded from the working XML in place. If the copy was deleted, the
		// original is queued for removal.
		for (int j = 0; j < inspectraProfiles.Count; j++)
		{
			if (!(inspectraProfiles[j] is InspectraCycleTeachProfile inspectraCycleTeachProfile3))
			{
				continue;
			}
			InspectraCycleTeachProfile inspectraCycleTeachProfile4 = _workingProfilesToOriginalProfiles[inspectraCycleTeachProfile3];
			if (_profileList.Contains(inspectraCycleTeachProfile4))
			{
				XmlElement xmlElement3 = inspectraCycleTeachProfile4.SaveToXml(xmlFactory);
				XmlElement xmlElement4 = inspectraCycleTeachProfile3.SaveToXml(xmlFactory);
				if (xmlElement3.OuterXml != xmlElement4.OuterXml)
				{
					inspectraCycleTeachProfile3.LoadFromXmlWithReuse(xmlElement3);
					list3.Add(inspectraCycleTeachProfile3);
				}
				if (inspectraCycleTeachProfile4.Unlocked)
				{
					inspectraCycleTeachProfile3.Unlocked = true;
				}
			}
			else
			{
				list.Add(inspectraCycleTeachProfile3);
			}
		}
		// Working copies that are not values in the map were created in this dialog; they are
		// queued for adding, and their protection scheme is registered with the IocCore.
		foreach (InspectraCycleTeachProfile workingProfile2 in WorkingProfiles)
		{
			if (!_workingProfilesToOriginalProfiles.Values.Contains(workingProfile2))
			{
				list2.Add(workingProfile2);
				CProtectionScheme protectionScheme = _protectionData.GetProtectionScheme(workingProfile2);
				if (protectionScheme != null)
				{
					ioCore.AddProtectedElement(workingProfile2, protectionScheme);
				}
			}
		}
		// Removals and additions are applied only after both scans have finished, so the manager's
		// profile set changes only once every comparison is done.
		foreach (InspectraCycleTeachProfile item in list)
		{
			_manager.RemoveProfile(item);
		}
		foreach (InspectraCycleTeachProfile item2 in list2)
		{
			_manager.AddProfile(item2);
		}
		// Other open one-profile editors reload their profile so they show the committed state
		// before the edited profiles are applied.
		foreach (InspectraOneProfileEditorLogic item3 in from l in openEditorsExceptSelf
			where l is InspectraOneProfileEditorLogic
			select l as InspectraOneProfileEditorLogic)
		{
			item3.RefreshProfile();
		}
		EdLogic.ApplyEditedProfiles();
		return false;
	}

	private void propGridCalculations_cycle_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
	{
		_ = (propGridCalculations_cycle.SelectedObject as PropertyGridInspectraCycleProfile).Profile;
		string name = e.ChangedItem.PropertyDescriptor.Name;
		// Only these four property names trigger a full grid refresh; other edits leave the
		// displayed grid as it is.
		if (name == "NrCyclesPerCalculation" || name == "UseSubCycles" || name == "BandFunctions" || name == "BandConfigurationType")
		{
			propGridCalculations_cycle.Refresh();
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

	/// <summary>
	/// The base form's panels and split container are suspended while resources are applied, and
	/// the tab control is placed in the right-hand panel of the split container.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraEditTeachCycleProfilesForm));
		tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		propGridCalculations_cycle = new System.Windows.Forms.PropertyGrid();
		propGridCalculation_teach = new System.Windows.Forms.PropertyGrid();
		panel1.SuspendLayout();
		panel3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
		splitContainer1.Panel1.SuspendLayout();
		splitContainer1.Panel2.SuspendLayout();
		splitContainer1.SuspendLayout();
		SuspendLayout();
		resources.ApplyResources(buttonOk, "buttonOk");
		resources.ApplyResources(buttonCancel, "button3");
		resources.ApplyResources(panel1, "panel1");
		resources.ApplyResources(panel3, "panel3");
		resources.ApplyResources(listBoxProfiles, "listBox1");
		resources.ApplyResources(panel2, "panel2");
		splitContainer1.Panel2.Controls.Add(tabControl1);
		resources.ApplyResources(splitContainer1, "splitContainer1");
		tabControl1.Appearance = (Crownwood.DotNetMagic.Controls.VisualAppearance)0;
		resources.ApplyResources(tabControl1, "tabControl1");
		tabControl1.MediaPlayerDockSides = false;
		tabControl1.Name = "tabControl1";
		tabControl1.OfficeDockSides = false;
		tabControl1.ShowArrows = false;
		tabControl1.ShowClose = false;
		tabControl1.ShowDropSelect = false;
		tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		tabControl1.TextTips = true;
		propGridCalculations_cycle.LineColor = System.Drawing.SystemColors.ScrollBar;
		resources.ApplyResources(propGridCalculations_cycle, "propGridCalculations_cycle");
		propGridCalculations_cycle.Name = "propGridCalculations_cycle";
		propGridCalculations_cycle.PropertySort = System.Windows.Forms.PropertySort.Categorized;
		propGridCalculations_cycle.ToolbarVisible = false;
		propGridCalculation_teach.LineColor = System.Drawing.SystemColors.ScrollBar;
		resources.ApplyResources(propGridCalculation_teach, "propGridCalculation_teach");
		propGridCalculation_teach.Name = "propGridCalculation_teach";
		propGridCalculation_teach.PropertySort = System.Windows.Forms.PropertySort.Categorized;
		propGridCalculation_teach.ToolbarVisible = false;
		resources.ApplyResources(this, "$this");
		Name = "InspectraEditTeachCycleProfilesForm";
		panel1.ResumeLayout(false);
		panel3.ResumeLayout(false);
		panel3.PerformLayout();
		splitContainer1.Panel1.ResumeLayout(false);
		splitContainer1.Panel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
		splitContainer1.ResumeLayout(false);
		ResumeLayout(false);
	}
}
