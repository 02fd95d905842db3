/*
 * Lets the user edit the orbit profiles held by a profile manager, working only on copies until
 * the dialog closes. LoadProfiles copies each orbit profile through an XML round-trip into a
 * BindingList that feeds the list box. It records original↔copy maps and clones each protection
 * scheme into a local manager. The selected copy is shown in two property grids. Add, clone,
 * rename, delete and import all change only the copies. On closing, ApplyChanges compares copies
 * with originals, may prompt to save, then writes changes back, removes deleted originals and adds
 * new copies. Import and export dialogs reach a temporary list, tempProfiles, through the
 * interface members near the end.
 */
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.Utility.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Gui.Protection;
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

internal class InspectraEditOrbitProfilesForm : Form, IProfileManager, IProtectableElementsManager, IProfileGetter
{
	/// <summary>
	/// Set to true only at the end of a completed write in ApplyChanges, so after the dialog closes
	/// it tells callers whether the profile manager was changed.
	/// </summary>
	public bool ProfilesChanged;

	private enum CloseAction
	{
		Other,
		Ok,
		Cancel
	}

	private enum SaveChangesAnswer
	{
		No = 0,
		Yes,
		Cancel
	}

	/// <summary>
	/// Source of the original orbit profiles: read when loading and when applying, and changed only
	/// by RemoveProfile and AddProfile calls inside ApplyChanges.
	/// </summary>
	protected iocjx profileManager;

	protected iomamr protectionPanel;

	/// <summary>
	/// Holds cloned protection schemes keyed by the working copies, so protection state can change
	/// in the dialog without touching the module's own store.
	/// </summary>
	protected CProtectedElementsOnlyProtectionManager protectionManager;

	internal iomaqj ownerControl;

	protected iocagd module;

	protected bool createNewOnShow;

	/// <summary>
	/// Last profile created by AddNewProfile; cleared again if that profile is deleted, and
	/// returned by GetNewProfile.
	/// </summary>
	protected InspectraOrbitProfile newProfile;

	/// <summary>
	/// The copy whose original equals profileToSelect, found during LoadProfiles and selected
	/// first.
	/// </summary>
	protected InspectraOrbitProfile initialSelection;

	protected InspectraOrbitProfile profileToSelect;

	/// <summary>
	/// Filled only in LoadProfiles, so profiles created later by add, clone or import never appear
	/// among its values; ApplyChanges uses that to tell new profiles from edited ones.
	/// </summary>
	private Dictionary<InspectraOrbitProfile, InspectraOrbitProfile> originalToCopy;

	/// <summary>
	/// Reverse of originalToCopy; DeleteSelectedProfile uses it to find the original and ask which
	/// modules use it.
	/// </summary>
	private Dictionary<InspectraOrbitProfile, InspectraOrbitProfile> copyToOriginal;

	protected PropertyGridInspectraOrbitProfile calculationsGridObject;

	protected PropertyGridInspectraOrbitProfile signalsGridObject;

	private int lastSelectedIndex = -1;

	/// <summary>
	/// True while the list box DataSource is being swapped, so OnSelectedIndexChanged ignores the
	/// selection changes the swap raises.
	/// </summary>
	private bool suppressSelectionChange;

	/// <summary>
	/// Set by the OK and Cancel buttons just before Close so OnFormClosing knows the route; reset
	/// to Other after every closing attempt, so closing by any other route prompts.
	/// </summary>
	private CloseAction closeAction;

	/// <summary>
	/// Chooses the source GetProtectionScheme consults: the module's scheme store during import
	/// (true), or the local protectionManager during export (false).
	/// </summary>
	private bool useModuleProtection;

	/// <summary>
	/// Scratch list exposed through Profiles, GetProfile, AddProfile and the related members while
	/// the import or export dialogs run; it is seeded from EditedProfiles.
	/// </summary>
	private List<ProfileBase> tempProfiles;

	private System.ComponentModel.IContainer components;

	private EditableListBox profileListBox;

	private Label titleLabel;

	private SplitContainer splitContainer;

	private Panel labelPanel;

	private Panel toolStripPanel;

	private Panel buttonPanel;

	private Button extraButton;

	private Button okButton;

	private Button cancelButton;

	protected Crownwood.DotNetMagic.Controls.TabControl tabControl;

	protected cytaRio.Shared.Gui.Controls.TabPageEx calculationsTabPage;

	protected cytaRio.Shared.Gui.Controls.TabPageEx signalsTabPage;

	protected PropertyGrid calculationsGrid;

	protected PropertyGrid signalsGrid;

	private ToolStrip toolStrip;

	private ToolStripButton addButton;

	private ToolStripButton cloneButton;

	private ToolStripButton deleteButton;

	private ToolStripSplitButton exportSplitButton;

	private ToolStripButton importButton;

	private ToolStripMenuItem exportCurrentItem;

	/// <summary>
	/// Returns the list box's data source, which after LoadProfiles is the list of working copies.
	/// It returns null before the list box exists, or when the source is not a BindingList of orbit
	/// profiles.
	/// </summary>
	public BindingList<InspectraOrbitProfile> EditedProfiles
	{
		get
		{
			if (profileListBox != null)
			{
				return profileListBox.DataSource as BindingList<InspectraOrbitProfile>;
			}
			return null;
		}
	}

	/// <summary>
	/// The order matters: InitializeComponent creates every control, InitializeProtection then
	/// moves tabControl into the protection panel, and the tabs are built from the grids created
	/// earlier. UpdateExportButton runs before any profile is loaded, so export starts disabled
	/// until LoadProfiles runs from OnFormLoad.
	/// </summary>
	internal InspectraEditOrbitProfilesForm(iomaqj owner, iocjx manager, iocagd moduleItem, bool createNew, InspectraOrbitProfile selectProfile, iomaqh selectOrbit)
	{
		profileToSelect = selectProfile;
		profileManager = manager;
		ownerControl = owner;
		module = moduleItem;
		createNewOnShow = createNew;
		originalToCopy = new Dictionary<InspectraOrbitProfile, InspectraOrbitProfile>();
		copyToOriginal = new Dictionary<InspectraOrbitProfile, InspectraOrbitProfile>();
		InitializeComponent();
		InitializeIcon();
		InitializeProtection();
		InitializePropertyGrids();
		InitializeToolStrip();
		InitializeTabs(selectOrbit);
		UpdateExportButton();
		SetTabOrder();
	}

	/// <summary>
	/// Takes the image registered for the InspectraOrbit module type from the signal tree image
	/// list. The index is bounds-checked, so a missing image leaves the default form icon.
	/// </summary>
	private void InitializeIcon()
	{
		if (iomjp.ape == null)
		{
			return;
		}
		System.Windows.Forms.ImageList.ImageCollection images = IoConfiguration.SignalTreeImageList.List.Images;
		int num = iocalf.ioca(ModuleType.InspectraOrbit);
		if (num >= 0 && num < images.Count)
		{
			nint hIcon = ((Bitmap)images[num]).GetHicon();
			Icon = Icon.FromHandle(hIcon);
		}
	}

	/// <summary>
	/// The signals page goes in at index 0 and the calculations page at index 1. When selectOrbit
	/// is iomc, the calculations page opens first; otherwise the signals page does.
	/// </summary>
	private void InitializeTabs(iomaqh selectOrbit)
	{
		signalsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx(IOManagerResources.iomaxq, signalsGrid, -1);
		tabControl.TabPages.Add(signalsTabPage);
		calculationsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx(IOManagerResources.iomct, calculationsGrid, -1);
		tabControl.TabPages.Add(calculationsTabPage);
		tabControl.SelectedIndex = 0;
		tabControl.SelectionChanging += OnTabSelectionChanging;
		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl);
		tabControl.BackColor = SystemColors.ButtonFace;
		tabControl.AllowDragReorder = false;
		if (selectOrbit == iomaqh.iomc)
		{
			tabControl.SelectedIndex = 1;
		}
		else
		{
			tabControl.SelectedIndex = 0;
		}
	}

	private void InitializePropertyGrids()
	{
		// Both wrappers start with no profile, in different modes, Current for calculations and
		// NotCurrent for signals. UpdatePropertyGrids later points both at the same selected
		// profile.
		calculationsGridObject = new PropertyGridInspectraOrbitProfile(null, PropertyGridOrbitMode.Current);
		signalsGridObject = new PropertyGridInspectraOrbitProfile(null, PropertyGridOrbitMode.NotCurrent);
		calculationsGrid.UseCompatibleTextRendering = true;
		signalsGrid.UseCompatibleTextRendering = true;
		// Sets each grid's description pane to 115 pixels high through the reflection helper
		// SetDescriptionHeight.
		SetDescriptionHeight(calculationsGrid, 115);
		SetDescriptionHeight(signalsGrid, 115);
	}

	/// <summary>
	/// Seeds the local manager from the module's iocc. It then wraps tabControl in a protection
	/// panel that takes the tab control's place: same dock and bounds, with the tab control filling
	/// the panel.
	/// </summary>
	private void InitializeProtection()
	{
		protectionManager = new CProtectedElementsOnlyProtectionManager(((iocalv)module).iocc);
		Control parent = tabControl.Parent;
		Rectangle bounds = tabControl.Bounds;
		parent.Controls.Remove(tabControl);
		protectionPanel = new iomamr(protectionManager, null);
		protectionPanel.Dock = tabControl.Dock;
		protectionPanel.Bounds = bounds;
		tabControl.Dock = DockStyle.Fill;
		protectionPanel.Controls.Add(tabControl);
		parent.Controls.Add(protectionPanel);
		protectionPanel.Visible = true;
	}

	private void InitializeToolStrip()
	{
		InitializeToolStripImages();
		addButton.ToolTipText = IOManagerResources.iomaj;
		cloneButton.ToolTipText = IOManagerResources.iomfh;
		deleteButton.ToolTipText = IOManagerResources.iomka;
	}

	private void InitializeToolStripImages()
	{
		// Images are picked by position in the shared toolbar image list. The Tag value 3 on
		// exportCurrentItem is the export mode that OnExportButtonClick checks and that
		// ExportProfiles treats as exporting the given profiles directly.
		exportSplitButton.Image = iomjp.ape.ToolbarImages.Images[14];
		exportCurrentItem.Image = iomjp.ape.ToolbarImages.Images[3];
		exportCurrentItem.Tag = 3;
		importButton.Image = iomjp.ape.ToolbarImages.Images[13];
	}

	private void UpdateExportButton()
	{
		Profiler.ReadProfileInt("IOManager", "InspectraProfileExportMode", 0);
		// The split button copies the Tag, image and text of the current-profile item, so clicking
		// its main part repeats that export. It is enabled only when at least one profile is being
		// edited.
		ToolStripItem toolStripItem = exportCurrentItem;
		exportSplitButton.Tag = toolStripItem.Tag;
		exportSplitButton.Image = toolStripItem.Image;
		exportSplitButton.Text = toolStripItem.Text;
		bool enabled = EditedProfiles != null && EditedProfiles.Count > 0;
		exportSplitButton.Enabled = enabled;
	}

	private void SetTabOrder()
	{
		profileListBox.TabIndex = 0;
		splitContainer.TabIndex = 1;
		tabControl.TabIndex = 2;
		okButton.TabIndex = 3;
		cancelButton.TabIndex = 4;
	}

	/// <summary>
	/// Grid value-change and rename handlers are attached only after the profiles are loaded and
	/// shown, so the initial fill does not trigger them.
	/// </summary>
	private void OnFormLoad(object sender, EventArgs e)
	{
		LoadProfiles();
		UpdatePropertyGrids();
		calculationsGrid.PropertyValueChanged += OnPropertyValueChanged;
		signalsGrid.PropertyValueChanged += OnPropertyValueChanged;
		profileListBox.ChangedItemText += OnChangedItemText;
		buttonPanel.BringToFront();
		buttonPanel.SendToBack();
	}

	private void OnFormShown(object sender, EventArgs e)
	{
		// Adding in Shown rather than in the constructor means the list is loaded and visible, so
		// the new profile can open straight into its rename editor.
		if (createNewOnShow)
		{
			AddNewProfile();
		}
	}

	/// <summary>
	/// Both grids show the same profile, so a change on one tab can alter values shown on the
	/// other. An AngleX change refreshes the signals grid, a NrOrbitsPerCalculation or
	/// NrSamplesPerRevolution change refreshes the calculations grid, and any other property
	/// refreshes nothing.
	/// </summary>
	private void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
	{
		InspectraOrbitProfile profile = (calculationsGrid.SelectedObject as PropertyGridInspectraOrbitProfile).Profile;
		string text = e.ChangedItem.PropertyDescriptor.Name;
		if (!(text == "AngleX"))
		{
			if (!(text == "NrOrbitsPerCalculation") && !(text == "NrSamplesPerRevolution"))
			{
				return;
			}
		}
		else
		{
			signalsGrid.Refresh();
			return;
		}
		calculationsGrid.Refresh();
	}

	private InspectraOrbitProfile GetSelectedProfile()
	{
		return profileListBox.SelectedItem as InspectraOrbitProfile;
	}

	private void OnListKeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Delete)
		{
			DeleteSelectedProfile();
		}
	}

	/// <summary>
	/// Copies each orbit profile by saving it to XML and loading the XML into a new instance, so
	/// edits reach only the copies. If the module has no iocc, nothing is loaded and the list box
	/// keeps no data source. Non-orbit profiles from the manager are skipped.
	/// </summary>
	private void LoadProfiles()
	{
		iocagx iocc = ((iocalv)module).iocc;
		if (iocc == null)
		{
			return;
		}
		protectionManager.ClearProtection();
		BindingList<InspectraOrbitProfile> bindingList = new BindingList<InspectraOrbitProfile>();
		XmlDocument xmlDocument = new XmlDocument();
		List<ProfileBase> inspectraProfiles = profileManager.GetInspectraProfiles(ProfileBaseType.Orbit, true);
		for (int i = 0; i < inspectraProfiles.Count; i++)
		{
			if (inspectraProfiles[i] is InspectraOrbitProfile inspectraOrbitProfile)
			{
				XmlElement node = inspectraOrbitProfile.SaveToXml(xmlDocument);
				InspectraOrbitProfile inspectraOrbitProfile2 = new InspectraOrbitProfile();
				inspectraOrbitProfile2.LoadFromXml(node);
				bindingList.Add(inspectraOrbitProfile2);
				if (profileToSelect == inspectraOrbitProfile)
				{
					initialSelection = inspectraOrbitProfile2;
				}
				// The maps are not cleared here; LoadProfiles runs once per form, from OnFormLoad,
				// and Dictionary.Add throws if an original is added twice.
				originalToCopy.Add(inspectraOrbitProfile, inspectraOrbitProfile2);
				copyToOriginal.Add(inspectraOrbitProfile2, inspectraOrbitProfile);
				CProtectionScheme protectionScheme = iocc.GetProtectionScheme(inspectraOrbitProfile);
				if (protectionScheme != null)
				{
					// The scheme is cloned, so protection changes in the dialog stay on the local
					// manager until ApplyChanges registers schemes for new profiles.
					protectionManager.AddProtectedElement(inspectraOrbitProfile2, protectionScheme.Clone());
				}
				if (inspectraOrbitProfile.Unlocked)
				{
					inspectraOrbitProfile2.Unlocked = true;
				}
			}
		}
		profileListBox.DataSource = bindingList;
		// Selects the copy of the requested profile when there is one, else the first item, so the
		// grids have something to show after loading.
		if (profileListBox.Items.Count > 0)
		{
			if (initialSelection != null)
			{
				profileListBox.SelectedItem = initialSelection;
			}
			else
			{
				profileListBox.SelectedItem = profileListBox.Items[0];
			}
		}
		profileListBox.Refresh();
		UpdateExportButton();
	}

	private InspectraOrbitProfile CreateNewProfile()
	{
		return new InspectraOrbitProfile
		{
			ProfileName = GetUniqueProfileName(),
			IsPublic = true
		};
	}

	/// <summary>
	/// Appends a counter to the resource base name, starting at 1. Example: if base+"1" and
	/// base+"2" exist, the loop tries 2, then 3, and returns base+"3". Matching uses case-sensitive
	/// Equals against every edited profile.
	/// </summary>
	private string GetUniqueProfileName()
	{
		string text = IOManagerResources.iomajs;
		string text2 = text + "1";
		int num = 1;
		while (ProfileNameExists(text2))
		{
			num++;
			text2 = text + num;
		}
		return text2;
	}

	private bool ProfileNameExists(string name)
	{
		foreach (InspectraOrbitProfile io in EditedProfiles)
		{
			if (io != null && io.ProfileName.Equals(name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A rename is accepted only when the new text is non-empty and no other profile already has
	/// that exact name. Otherwise the editor reopens at the same index holding the rejected text.
	/// On success the list is refreshed so the display text is re-read, and the selection, which
	/// the refresh may move, is restored.
	/// </summary>
	private void OnChangedItemText(object sender, ChangedItemTextEventArgs e)
	{
		if (e.Item is InspectraOrbitProfile inspectraOrbitProfile)
		{
			bool flag = false;
			foreach (InspectraOrbitProfile item2 in EditedProfiles)
			{
				if (item2 != inspectraOrbitProfile && item2.ProfileName.Equals(e.NewText))
				{
					flag = true;
				}
			}
			if (e.NewText.Length > 0 && !flag)
			{
				inspectraOrbitProfile.ProfileName = e.NewText;
				profileListBox.HideEditBox();
				InspectraOrbitProfile selectedItem = profileListBox.SelectedItem as InspectraOrbitProfile;
				RefreshList();
				profileListBox.SelectedItem = selectedItem;
				profileListBox.Focus();
			}
			else
			{
				profileListBox.ShowLabelEdit(e.Index);
				profileListBox.ChangeEditBoxText(e.NewText);
			}
		}
	}

	/// <summary>
	/// Makes the bound list box re-read its items after a name change or a removal without
	/// replacing the data source.
	/// </summary>
	private void RefreshList()
	{
		((CurrencyManager)profileListBox.BindingContext[profileListBox.DataSource]).Refresh();
	}

	public InspectraOrbitProfile GetNewProfile()
	{
		return newProfile;
	}

	private void OnAddClick(object sender, EventArgs e)
	{
		CommitEdits(false);
		AddNewProfile();
	}

	/// <summary>
	/// The DataSource is detached while the profile is added and then reattached, so the list box
	/// rebuilds from the list. The suppress flag keeps the transient selection changes from
	/// reaching the grids. The new profile is not in originalToCopy, so ApplyChanges adds it to the
	/// manager.
	/// </summary>
	private InspectraOrbitProfile AddNewProfile()
	{
		InspectraOrbitProfile inspectraOrbitProfile = CreateNewProfile();
		BindingList<InspectraOrbitProfile> bindingList = profileListBox.DataSource as BindingList<InspectraOrbitProfile>;
		suppressSelectionChange = true;
		profileListBox.DataSource = null;
		bindingList.Add(inspectraOrbitProfile);
		profileListBox.DataSource = bindingList;
		suppressSelectionChange = false;
		profileListBox.SelectAndShowLabelEdit(inspectraOrbitProfile);
		UpdatePropertyGrids();
		newProfile = inspectraOrbitProfile;
		UpdateExportButton();
		return inspectraOrbitProfile;
	}

	private void OnCloneClick(object sender, EventArgs e)
	{
		CommitEdits(false);
		// Does nothing when nothing is selected, or when the selection is protected and not
		// unlocked.
		if (!(profileListBox.SelectedItem is InspectraOrbitProfile inspectraOrbitProfile))
		{
			return;
		}
		if (protectionManager.IsProtected(inspectraOrbitProfile) && !inspectraOrbitProfile.Unlocked)
		{
			return;
		}
		// Creates a new profile with a unique name, then loads the source's XML into it. Both grid
		// wrappers are told the profile changed outside them before being reassigned.
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement node = inspectraOrbitProfile.SaveToXml(xmlDocument);
		AddNewProfile().LoadFromXml(node, true);
		calculationsGridObject.ProfileUpdatedOutsidePropertyGrid();
		signalsGridObject.ProfileUpdatedOutsidePropertyGrid();
		UpdatePropertyGrids();
	}

	private void OnDeleteClick(object sender, EventArgs e)
	{
		EndLabelEdit();
		DeleteSelectedProfile();
	}

	private void EndLabelEdit()
	{
		profileListBox.HideEditBox();
	}

	/// <summary>
	/// Only copies of existing originals can produce a warning. The text depends on who uses the
	/// original: this module alone, this module among several, or only other modules. A profile
	/// with no users, or one created in this dialog, is removed without asking. Removal affects
	/// only the edited list; the original leaves the manager in ApplyChanges. With no selection a
	/// message is shown, and the grids and export button are updated in every case.
	/// </summary>
	private void DeleteSelectedProfile()
	{
		if (profileListBox.SelectedItem is InspectraOrbitProfile inspectraOrbitProfile)
		{
			string text = null;
			string caption = IOManagerResources.iomach;
			if (copyToOriginal.ContainsKey(inspectraOrbitProfile))
			{
				List<iocalv> list = profileManager.ioca(copyToOriginal[inspectraOrbitProfile]);
				if (list.Contains(module) && list.Count == 1)
				{
					text = IOManagerResources.iomaci;
				}
				else if (list.Contains(module) && list.Count > 1)
				{
					text = IOManagerResources.iomacj;
				}
				else if (list.Count > 0)
				{
					text = IOManagerResources.iomack;
				}
			}
			if (text == null)
			{
				EditedProfiles.Remove(inspectraOrbitProfile);
				if (newProfile == inspectraOrbitProfile)
				{
					newProfile = null;
				}
				RefreshList();
			}
			else if (MessageBox.Show(this, text, caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				EditedProfiles.Remove(inspectraOrbitProfile);
				if (newProfile == inspectraOrbitProfile)
				{
					newProfile = null;
				}
				RefreshList();
			}
		}
		else
		{
			MessageBox.Show(this, IOManagerResources.iomacl);
		}
		UpdatePropertyGrids();
		UpdateExportButton();
	}

	private void OnTabSelectionChanging(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
	{
		GetSelectedProfile();
	}

	/// <summary>
	/// Points both grid wrappers at the selected copy and tells the protection panel which element
	/// is now current. With no selection both grids are cleared and disabled.
	/// </summary>
	private void UpdatePropertyGrids()
	{
		if (profileListBox.SelectedItem != null)
		{
			InspectraOrbitProfile inspectraOrbitProfile = profileListBox.SelectedItem as InspectraOrbitProfile;
			calculationsGridObject.Profile = inspectraOrbitProfile;
			signalsGridObject.Profile = inspectraOrbitProfile;
			calculationsGrid.SelectedObject = calculationsGridObject;
			signalsGrid.SelectedObject = signalsGridObject;
			calculationsGrid.Enabled = true;
			signalsGrid.Enabled = true;
			protectionPanel.iomb(inspectraOrbitProfile);
		}
		else
		{
			calculationsGrid.SelectedObject = null;
			signalsGrid.SelectedObject = null;
			calculationsGrid.Enabled = false;
			signalsGrid.Enabled = false;
		}
	}

	private void OnSelectedIndexChanged(object sender, EventArgs e)
	{
		if (suppressSelectionChange)
		{
			return;
		}
		// When the selection is lost (index -1) while items remain, for example after a delete, it
		// selects the last item. That assignment raises this event again and the else branch then
		// updates the grids.
		if (profileListBox.SelectedIndex < 0 && profileListBox.Items.Count > 0)
		{
			profileListBox.SelectedItem = profileListBox.Items[profileListBox.Items.Count - 1];
		}
		else
		{
			lastSelectedIndex = profileListBox.SelectedIndex;
			UpdatePropertyGrids();
		}
	}

	/// <summary>
	/// Closes any open rename editor so pending label editing ends before adding, cloning,
	/// exporting, importing or applying.
	/// </summary>
	private void CommitEdits(bool apply)
	{
		EndLabelEdit();
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		closeAction = CloseAction.Ok;
		Close();
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		closeAction = CloseAction.Cancel;
		Close();
	}

	/// <summary>
	/// ApplyChanges returns true only when the user picks Cancel in the save prompt, and that keeps
	/// the form open. OK forces a write without any prompt.
	/// </summary>
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		bool forceApply = closeAction == CloseAction.Ok;
		if (ApplyChanges(forceApply))
		{
			e.Cancel = true;
		}
		closeAction = CloseAction.Other;
	}

	private SaveChangesAnswer AskSaveChanges()
	{
		string text = IOManagerResources.iomdb;
		string caption = IOManagerResources.iomhh;
		switch (MessageBox.Show(this, text, caption, MessageBoxButtons.YesNoCancel))
		{
		case DialogResult.Yes:
			return SaveChangesAnswer.Yes;
		case DialogResult.No:
			return SaveChangesAnswer.No;
		default:
			return SaveChangesAnswer.Cancel;
		}
	}

	/// <summary>
	/// Returns true when the caller should stop and return cancel: No closes without saving, Cancel
	/// keeps the form open. Yes sets apply to true and returns false, so the caller goes on writing
	/// and later checks no longer prompt. When apply is already true it returns false without
	/// asking.
	/// </summary>
	private bool CheckSaveChanges(ref bool apply, ref bool cancel)
	{
		if (!apply)
		{
			SaveChangesAnswer answer = AskSaveChanges();
			switch (answer)
			{
			case SaveChangesAnswer.No:
				cancel = false;
				return true;
			case SaveChangesAnswer.Cancel:
				cancel = true;
				return true;
			case SaveChangesAnswer.Yes:
				cancel = false;
				apply = true;
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns whether closing should be cancelled. Without a forced apply, the first difference
	/// found prompts once. A difference is a copy whose XML differs from its original, an original
	/// whose copy was deleted, or a copy with no original. If nothing differs it returns false
	/// without writing. Example: with originals A and B, editing A, deleting B and adding C updates
	/// A, removes B and adds C.
	/// </summary>
	private bool ApplyChanges(bool apply)
	{
		bool flag = apply;
		iocagx iocc = ((iocalv)module).iocc;
		if (iocc == null)
		{
			return false;
		}
		CommitEdits(flag);
		List<InspectraOrbitProfile> list = new List<InspectraOrbitProfile>();
		List<InspectraOrbitProfile> list2 = new List<InspectraOrbitProfile>();
		List<InspectraOrbitProfile> list3 = new List<InspectraOrbitProfile>();
		profileManager.ioca();
		// Modules from the profile manager; every iocagd among them is refreshed after the
		// profiles change.
		IEnumerable<iocagb> enumerable = profileManager.ioca();
		XmlDocument xmlDocument = new XmlDocument();
		List<ProfileBase> inspectraProfiles = profileManager.GetInspectraProfiles(ProfileBaseType.Orbit, true);
		if (!apply)
		{
			for (int i = 0; i < inspectraProfiles.Count; i++)
			{
				if (inspectraProfiles[i] is InspectraOrbitProfile inspectraOrbitProfile)
				{
					// The indexer throws for an orbit profile that was not in the manager when
					// LoadProfiles ran, so the manager's orbit profiles must match the loaded set.
					InspectraOrbitProfile inspectraOrbitProfile2 = originalToCopy[inspectraOrbitProfile];
					if (EditedProfiles.Contains(inspectraOrbitProfile2))
					{
						XmlElement xmlElement = inspectraOrbitProfile2.SaveToXml(xmlDocument);
						XmlElement xmlElement2 = inspectraOrbitProfile.SaveToXml(xmlDocument);
						if (xmlElement.OuterXml != xmlElement2.OuterXml)
						{
							bool cancel = false;
							if (CheckSaveChanges(ref apply, ref cancel))
							{
								return cancel;
							}
						}
					}
					else
					{
						bool cancel = false;
						if (CheckSaveChanges(ref apply, ref cancel))
						{
							return cancel;
						}
					}
				}
			}
			for (int j = 0; j < EditedProfiles.Count; j++)
			{
				InspectraOrbitProfile item = EditedProfiles[j];
				if (!originalToCopy.Values.Contains(item))
				{
					bool cancel = false;
					if (CheckSaveChanges(ref apply, ref cancel))
					{
						return cancel;
					}
				}
			}
			if (!apply)
			{
				return false;
			}
		}
		for (int k = 0; k < inspectraProfiles.Count; k++)
		{
			if (!(inspectraProfiles[k] is InspectraOrbitProfile inspectraOrbitProfile3))
			{
				continue;
			}
			InspectraOrbitProfile inspectraOrbitProfile4 = originalToCopy[inspectraOrbitProfile3];
			if (EditedProfiles.Contains(inspectraOrbitProfile4))
			{
				XmlElement xmlElement3 = inspectraOrbitProfile4.SaveToXml(xmlDocument);
				XmlElement xmlElement4 = inspectraOrbitProfile3.SaveToXml(xmlDocument);
				if (xmlElement3.OuterXml != xmlElement4.OuterXml)
				{
					// The original is updated in place, so anything holding a reference to it sees
					// the new values.
					inspectraOrbitProfile3.LoadFromXmlWithReuse(xmlElement3);
					list3.Add(inspectraOrbitProfile3);
				}
				if (inspectraOrbitProfile4.Unlocked)
				{
					inspectraOrbitProfile3.Unlocked = true;
				}
			}
			else
			{
				list.Add(inspectraOrbitProfile3);
			}
		}
		for (int l = 0; l < EditedProfiles.Count; l++)
		{
			InspectraOrbitProfile inspectraOrbitProfile5 = EditedProfiles[l];
			// Copies without an original are new profiles; their local protection scheme is
			// registered in the module store before the profile is added to the manager.
			if (!originalToCopy.Values.Contains(inspectraOrbitProfile5))
			{
				list2.Add(inspectraOrbitProfile5);
				CProtectionScheme protectionScheme = protectionManager.GetProtectionScheme(inspectraOrbitProfile5);
				if (protectionScheme != null)
				{
					iocc.AddProtectedElement(inspectraOrbitProfile5, protectionScheme);
				}
			}
		}
		foreach (InspectraOrbitProfile item2 in list)
		{
			profileManager.RemoveProfile(item2);
		}
		foreach (InspectraOrbitProfile item3 in list2)
		{
			profileManager.AddProfile(item3);
		}
		// After the removals and additions each iocagd module runs iofp and regenerates its
		// generated names; the owner control is then notified through iome.
		foreach (iocagb item4 in enumerable)
		{
			if (item4 is iocagd iocagd)
			{
				iocagd.iofp();
				iocagd.FilledProfile.GeneratedNamesToValues(null);
			}
		}
		ownerControl.iome();
		ProfilesChanged = true;
		return false;
	}

	/// <summary>
	/// Sets the description pane height through reflection on non-public PropertyGrid members. It
	/// reads the "doccomment" field, marks it userSized, sets its Size to the grid width by height,
	/// and calls OnLayoutInternal(true) to lay the grid out again. If any member is missing it
	/// returns silently and the default height stays.
	/// </summary>
	protected void SetDescriptionHeight(PropertyGrid grid, int height)
	{
		Type type = grid.GetType();
		FieldInfo field = type.GetField("doccomment", BindingFlags.Instance | BindingFlags.NonPublic);
		if (field == null)
		{
			return;
		}
		object value = field.GetValue(grid);
		Type type2 = value.GetType();
		FieldInfo field2 = type2.GetField("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
		if (field2 != null)
		{
			field2.SetValue(value, true);
			PropertyInfo property = type2.GetProperty("Size");
			if (!(property == null))
			{
				Size value2 = new Size(grid.Width, height);
				property.SetValue(value, value2, null);
				MethodInfo method = type.GetMethod("OnLayoutInternal", BindingFlags.Instance | BindingFlags.NonPublic);
				if (!(method == null))
				{
					method.Invoke(grid, new object[1] { true });
				}
			}
		}
	}

	private void OnListPanelResize(object sender, EventArgs e)
	{
		// The list box is owner-drawn, so it repaints its items whenever the list panel resizes.
		profileListBox.Invalidate();
	}

	/// <summary>
	/// Exports the selected copy using the export mode stored in the menu item's Tag; nothing
	/// happens without a selection or a Tag.
	/// </summary>
	private void OnExportCurrentClick(object sender, EventArgs e)
	{
		EndLabelEdit();
		InspectraOrbitProfile inspectraOrbitProfile = GetSelectedProfile();
		if (inspectraOrbitProfile != null)
		{
			List<ProfileBase> list = new List<ProfileBase>();
			list.Add(inspectraOrbitProfile);
			if (sender is ToolStripMenuItem { Tag: not null } toolStripMenuItem && list.Count > 0)
			{
				ExportProfiles(list, (int)toolStripMenuItem.Tag);
			}
		}
	}

	/// <summary>
	/// Collects every edited profile and exports them with the mode taken from the sender's Tag.
	/// </summary>
	private void OnExportAllClick(object sender, EventArgs e)
	{
		EndLabelEdit();
		List<ProfileBase> list = new List<ProfileBase>();
		foreach (ProfileBase item in EditedProfiles)
		{
			list.Add(item);
		}
		if (sender is ToolStripMenuItem { Tag: not null } toolStripMenuItem && list.Count > 0)
		{
			ExportProfiles(list, (int)toolStripMenuItem.Tag);
		}
	}

	/// <summary>
	/// Repeats the mode copied onto the split button by UpdateExportButton; only mode 3, the
	/// current profile, is handled.
	/// </summary>
	private void OnExportButtonClick(object sender, EventArgs e)
	{
		if (exportSplitButton.Tag == null)
		{
			return;
		}
		if ((int)exportSplitButton.Tag == 3)
		{
			OnExportCurrentClick(exportCurrentItem, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Saves the chosen mode in the profile settings. For any mode other than 3, a selection dialog
	/// replaces the list with the profiles picked, or leaves it empty when cancelled. An empty list
	/// or a cancelled save dialog ends the export.
	/// </summary>
	private void ExportProfiles(List<ProfileBase> profiles, int exportMode)
	{
		if (((iocalv)module).iocc == null)
		{
			return;
		}
		CommitEdits(false);
		Profiler.WriteProfileInt("IOManager", "InspectraProfileExportMode", exportMode);
		UpdateExportButton();
		if (exportMode != 3)
		{
			using iomapd iomapd = new iomapd(profiles);
			iomapd.StartPosition = FormStartPosition.CenterParent;
			profiles.Clear();
			if (iomapd.ShowDialog(this) == DialogResult.OK)
			{
				profiles.AddRange(iomapd.ioma());
			}
		}
		if (profiles.Count == 0)
		{
			return;
		}
		using SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.DefaultExt = "inSpectraOrbitProfile";
		saveFileDialog.Filter = global::iomf.ioma("IOInspectraFileFilter_InspectraProfile").Replace("*.inSpectraProfile", "*.inSpectraOrbitProfile");
		saveFileDialog.AddExtension = true;
		saveFileDialog.Title = global::iomf.ioma("ExportToInspectraProfile").Replace("*.inSpectraProfile", "*.inSpectraOrbitProfile");
		saveFileDialog.OverwritePrompt = true;
		saveFileDialog.ValidateNames = true;
		if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
		{
			return;
		}
		// With useModuleProtection false, scheme lookups come from the local protectionManager,
		// which matches the working copies.
		BeginTemporaryProfiles(false);
		tempProfiles.Clear();
		tempProfiles.AddRange(EditedProfiles);
		try
		{
			// Groups the profiles by their scheme object, so profiles sharing a scheme need one
			// password confirmation. Example: P1 and P2 share scheme S and P3 has none; one prompt
			// covers P1 and P2, P3 is always exported, and if S is not confirmed only P3 is
			// written.
			Dictionary<CProtectionScheme, List<ProfileBase>> dictionary = new Dictionary<CProtectionScheme, List<ProfileBase>>();
			foreach (ProfileBase item in profiles)
			{
				CProtectionScheme protectionScheme = GetProtectionScheme(item);
				if (protectionScheme != null)
				{
					if (!dictionary.TryGetValue(protectionScheme, out var value))
					{
						value = new List<ProfileBase>();
						dictionary.Add(protectionScheme, value);
					}
					value.Add(item);
				}
			}
			List<IProtectableElement> list = new List<IProtectableElement>();
			foreach (ProfileBase item2 in profiles)
			{
				list.Add(item2);
			}
			foreach (KeyValuePair<CProtectionScheme, List<ProfileBase>> item3 in dictionary)
			{
				CProtectionScheme key = item3.Key;
				List<IProtectableElement> list2 = new List<IProtectableElement>();
				list2.AddRange(item3.Value);
				if (new ConfirmExportWithoutProtection(iomjp.ape).GetPasswordConfirmation(key, list2) != DialogResult.OK)
				{
					foreach (IProtectableElement item4 in list2)
					{
						list.Remove(item4);
					}
				}
			}
			// The export gets a new, empty protection manager; any exception is shown in a message
			// box.
			CProtectedElementsOnlyProtectionManager exportProtectionManager = new CProtectedElementsOnlyProtectionManager();
			new CExportInspectraProfilesToIO(list, exportProtectionManager).Export(saveFileDialog.FileName);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}

	/// <summary>
	/// Imports from a chosen file. BeginTemporaryProfiles(true) makes scheme lookups use the
	/// module's store. The import form is given this form and reads the file through InitFromDat;
	/// profiles it adds go into tempProfiles through AddProfile or AddProtectableElement. Only an
	/// OK result marks the import as accepted for EndTemporaryProfiles.
	/// </summary>
	private void OnImportClick(object sender, EventArgs e)
	{
		if (((iocalv)module).iocc == null)
		{
			return;
		}
		CommitEdits(false);
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.DefaultExt = "*.inSpectraOrbitProfile";
		openFileDialog.Filter = global::iomf.ioma("IoImportInspectraFilter_InspectraOtherProfile").Replace("*.inSpectraProfile", "*.inSpectraOrbitProfile");
		openFileDialog.AddExtension = true;
		openFileDialog.Title = importButton.ToolTipText;
		if (openFileDialog.ShowDialog(this) == DialogResult.OK)
		{
			InspectraProfileImportForm iomapn = null;
			bool flag = false;
			try
			{
				BeginTemporaryProfiles(true);
				string fileName = openFileDialog.FileName;
				if (!string.IsNullOrEmpty(fileName))
				{
					iomapn = new InspectraProfileImportForm();
					iomapn.ProfileType = ProfileBaseType.Orbit;
					if (iomapn.InitFromDat(this, protectionManager, fileName, false, true))
					{
						iomapn.StartPosition = FormStartPosition.CenterParent;
						iomapn.ShowDialog(this);
						if (iomapn.DialogResult == DialogResult.OK)
						{
							flag = true;
						}
					}
					else
					{
						MessageBox.Show(this, IOManagerResources.iomacs, IOManagerResources.iomact);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				EndTemporaryProfiles(flag, iomapn.LoadedProfile as InspectraOrbitProfile);
				iomapn?.Dispose();
			}
		}
		openFileDialog.Dispose();
	}

	/// <summary>
	/// Takes a snapshot of the edited list; the interface members below then work on this snapshot
	/// instead of the list box.
	/// </summary>
	private void BeginTemporaryProfiles(bool useModule)
	{
		useModuleProtection = useModule;
		tempProfiles = new List<ProfileBase>(EditedProfiles);
	}

	/// <summary>
	/// When accepted, the list box gets a new BindingList of the orbit-type entries in
	/// tempProfiles, swapped under the suppress flag. The loaded profile is selected if it is
	/// present. Copies that already existed are the same objects, so the original↔copy maps stay
	/// valid, while imported profiles are missing from them, so ApplyChanges adds them.
	/// tempProfiles is cleared either way.
	/// </summary>
	private void EndTemporaryProfiles(bool accepted, InspectraOrbitProfile selectProfile)
	{
		_ = EditedProfiles.Count;
		if (accepted)
		{
			suppressSelectionChange = true;
			profileListBox.DataSource = null;
			BindingList<InspectraOrbitProfile> bindingList = new BindingList<InspectraOrbitProfile>();
			foreach (InspectraOrbitProfile item in tempProfiles.Where((ProfileBase io) => io.ProfileType == ProfileBaseType.Orbit))
			{
				bindingList.Add(item);
			}
			profileListBox.DataSource = bindingList;
			suppressSelectionChange = false;
			lastSelectedIndex = -1;
			if (selectProfile != null && profileListBox.Items.Contains(selectProfile))
			{
				profileListBox.SelectedItem = selectProfile;
			}
			UpdatePropertyGrids();
		}
		tempProfiles.Clear();
		UpdateExportButton();
	}

	/// <summary>
	/// tempProfiles is null until the first temporary session and is cleared when a session ends.
	/// </summary>
	public IReadOnlyList<ProfileBase> Profiles => tempProfiles;

	/// <summary>
	/// Returns null for an index out of range or before any temporary session has started.
	/// </summary>
	public ProfileBase GetProfile(int index)
	{
		if (tempProfiles == null || index < 0 || index >= tempProfiles.Count)
		{
			return null;
		}
		return tempProfiles[index];
	}

	/// <summary>
	/// Looks up by exact, case-sensitive name, and only when the type is Spectrum; every other type
	/// returns null.
	/// </summary>
	public ProfileBase GetProfile(string name, ProfileBaseType type)
	{
		if (tempProfiles == null)
		{
			return null;
		}
		if (type != ProfileBaseType.Spectrum)
		{
			return null;
		}
		return tempProfiles.Find((ProfileBase io) => io.ProfileName == name);
	}

	/// <summary>
	/// Returns -1 for anything that is not an InspectraSpectrumProfile, otherwise its position in
	/// tempProfiles.
	/// </summary>
	public int GetProfileIndex(ProfileBase profile)
	{
		if (!(profile is InspectraSpectrumProfile item))
		{
			return -1;
		}
		return tempProfiles.IndexOf(item);
	}

	/// <summary>
	/// index receives the IndexOf result, so it is -1 when no profile of that name is found.
	/// </summary>
	public ProfileBase GetProfile(string name, ProfileBaseType type, ref int index)
	{
		if (tempProfiles == null)
		{
			return null;
		}
		if (type != ProfileBaseType.Spectrum)
		{
			return null;
		}
		InspectraSpectrumProfile inspectraSpectrumProfile = GetProfile(name, type) as InspectraSpectrumProfile;
		index = tempProfiles.IndexOf(inspectraSpectrumProfile);
		return inspectraSpectrumProfile;
	}

	/// <summary>
	/// This member and the two that follow act on tempProfiles, so they need a temporary session to
	/// have started.
	/// </summary>
	public void AddProfile(ProfileBase profile)
	{
		tempProfiles.Add(profile);
	}

	public bool ContainsProfile(ProfileBase profile)
	{
		return tempProfiles.Contains(profile);
	}

	public void RemoveProfile(ProfileBase profile)
	{
		tempProfiles.Remove(profile);
	}

	/// <summary>
	/// During import, schemes are read from the module's iocc store, returning null if the module
	/// or store is missing. Otherwise they come from the local protectionManager.
	/// </summary>
	public CProtectionScheme GetProtectionScheme(ProfileBase profile)
	{
		if (useModuleProtection)
		{
			if (module == null || ((iocalv)module).iocc == null)
			{
				return null;
			}
			return ((iocalv)module).iocc.GetProtectionScheme(profile);
		}
		if (protectionManager != null)
		{
			return protectionManager.GetProtectionScheme(profile);
		}
		return null;
	}

	public void AddProtectionSchemes(List<IProtectableElement> elements, Dictionary<IProtectableElement, CProtectionScheme> schemes)
	{
	}

	/// <summary>
	/// Only orbit profiles are added to the temporary list; any other element is ignored.
	/// </summary>
	public void AddProtectableElement(IProtectableElement element)
	{
		if (element is InspectraOrbitProfile item)
		{
			tempProfiles.Add(item);
		}
	}

	/// <summary>
	/// Disposes the designer container before the base form is disposed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the designer layout and applies localized resources by key. It wires the list
	/// selection and key events, the toolbar and export clicks, OK and Cancel, and the Load and
	/// Shown handlers that drive loading and the initial add.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(InspectraEditOrbitProfilesForm));
		titleLabel = new Label();
		splitContainer = new SplitContainer();
		profileListBox = new EditableListBox();
		toolStripPanel = new Panel();
		toolStrip = new ToolStrip();
		addButton = new ToolStripButton();
		cloneButton = new ToolStripButton();
		deleteButton = new ToolStripButton();
		importButton = new ToolStripButton();
		exportSplitButton = new ToolStripSplitButton();
		exportCurrentItem = new ToolStripMenuItem();
		labelPanel = new Panel();
		tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
		buttonPanel = new Panel();
		okButton = new Button();
		cancelButton = new Button();
		calculationsGrid = new PropertyGrid();
		signalsGrid = new PropertyGrid();
		extraButton = new Button();
		((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
		splitContainer.Panel1.SuspendLayout();
		splitContainer.Panel2.SuspendLayout();
		splitContainer.SuspendLayout();
		toolStripPanel.SuspendLayout();
		toolStrip.SuspendLayout();
		labelPanel.SuspendLayout();
		buttonPanel.SuspendLayout();
		SuspendLayout();
		componentResourceManager.ApplyResources(titleLabel, "label1");
		titleLabel.Name = "label1";
		componentResourceManager.ApplyResources(splitContainer, "splitContainer1");
		splitContainer.Name = "splitContainer1";
		splitContainer.Panel1.Controls.Add(profileListBox);
		splitContainer.Panel1.Controls.Add(toolStripPanel);
		splitContainer.Panel1.Controls.Add(labelPanel);
		splitContainer.Panel1.Resize += OnListPanelResize;
		splitContainer.Panel2.Controls.Add(tabControl);
		splitContainer.Panel2.Controls.Add(buttonPanel);
		profileListBox.AllowLabelEdit = true;
		componentResourceManager.ApplyResources(profileListBox, "listBox1");
		profileListBox.DrawMode = DrawMode.OwnerDrawFixed;
		profileListBox.FormattingEnabled = true;
		profileListBox.Name = "listBox1";
		profileListBox.Sorted = true;
		profileListBox.SelectedIndexChanged += OnSelectedIndexChanged;
		profileListBox.KeyDown += OnListKeyDown;
		toolStripPanel.Controls.Add(toolStrip);
		componentResourceManager.ApplyResources(toolStripPanel, "panel2");
		toolStripPanel.Name = "panel2";
		componentResourceManager.ApplyResources(toolStrip, "toolStrip1");
		toolStrip.Items.AddRange(new ToolStripItem[] { addButton, cloneButton, deleteButton, importButton, exportSplitButton });
		toolStrip.Name = "toolStrip1";
		toolStrip.TabStop = true;
		addButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		addButton.Image = qualelia.Client.IOManagerResources.iomn;
		componentResourceManager.ApplyResources(addButton, "addButtonItem");
		addButton.Name = "addButtonItem";
		addButton.Click += OnAddClick;
		cloneButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		cloneButton.Image = qualelia.Client.IOManagerResources.iomfe;
		componentResourceManager.ApplyResources(cloneButton, "cloneButtonItem");
		cloneButton.Name = "cloneButtonItem";
		cloneButton.Click += OnCloneClick;
		deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		deleteButton.Image = qualelia.Client.IOManagerResources.iomjw;
		componentResourceManager.ApplyResources(deleteButton, "DeleteButtonItem");
		deleteButton.Name = "DeleteButtonItem";
		deleteButton.Click += OnDeleteClick;
		componentResourceManager.ApplyResources(importButton, "importButton");
		importButton.Name = "importButton";
		importButton.Click += OnImportClick;
		exportSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		exportSplitButton.DropDownItems.AddRange(new ToolStripItem[1] { exportCurrentItem });
		componentResourceManager.ApplyResources(exportSplitButton, "exportButton");
		exportSplitButton.Name = "exportButton";
		exportSplitButton.ButtonClick += OnExportButtonClick;
		exportCurrentItem.Name = "exportCurrentProfileItemToIO";
		componentResourceManager.ApplyResources(exportCurrentItem, "exportCurrentProfileItemToIO");
		exportCurrentItem.Click += OnExportCurrentClick;
		labelPanel.Controls.Add(titleLabel);
		componentResourceManager.ApplyResources(labelPanel, "panel3");
		labelPanel.Name = "panel3";
		tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		componentResourceManager.ApplyResources(tabControl, "tabControl1");
		tabControl.MediaPlayerDockSides = false;
		tabControl.Name = "tabControl1";
		tabControl.OfficeDockSides = false;
		tabControl.ShowArrows = false;
		tabControl.ShowClose = false;
		tabControl.ShowDropSelect = false;
		tabControl.TextInactiveColor = SystemColors.ControlText;
		tabControl.TextTips = true;
		buttonPanel.Controls.Add(okButton);
		buttonPanel.Controls.Add(cancelButton);
		componentResourceManager.ApplyResources(buttonPanel, "panel1");
		buttonPanel.Name = "panel1";
		componentResourceManager.ApplyResources(okButton, "buttonOk");
		okButton.Name = "buttonOk";
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += OnOkClick;
		componentResourceManager.ApplyResources(cancelButton, "button3");
		cancelButton.Name = "button3";
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += OnCancelClick;
		componentResourceManager.ApplyResources(calculationsGrid, "propGridCalculations");
		calculationsGrid.LineColor = SystemColors.ScrollBar;
		calculationsGrid.Name = "propGridCalculations";
		calculationsGrid.PropertySort = PropertySort.Categorized;
		calculationsGrid.ToolbarVisible = false;
		signalsGrid.LineColor = SystemColors.ScrollBar;
		componentResourceManager.ApplyResources(signalsGrid, "propGridSignals");
		signalsGrid.Name = "propGridSignals";
		signalsGrid.PropertySort = PropertySort.Categorized;
		signalsGrid.ToolbarVisible = false;
		componentResourceManager.ApplyResources(extraButton, "button1");
		extraButton.Name = "button1";
		extraButton.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = SystemColors.Control;
		Controls.Add(splitContainer);
		MinimizeBox = false;
		Name = "InspectraEditOrbitProfilesForm";
		Load += OnFormLoad;
		Shown += OnFormShown;
		splitContainer.Panel1.ResumeLayout(false);
		splitContainer.Panel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
		splitContainer.ResumeLayout(false);
		toolStripPanel.ResumeLayout(false);
		toolStripPanel.PerformLayout();
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		labelPanel.ResumeLayout(false);
		labelPanel.PerformLayout();
		buttonPanel.ResumeLayout(false);
		ResumeLayout(false);
	}
}
