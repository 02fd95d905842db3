/*
 * Lets the user choose which loaded profiles to import, under what name, and what happens when a
 * name clashes. InitFromText or InitFromDat must run first. Each hands this form to a loader as
 * the profile and protection manager, so loaded elements, schemes and element-to-scheme links
 * collect in the form's own lists, while the caller's managers are kept for the final import.
 * FillGrid then wraps each loaded profile in an ImportProfileViewObject bound to the grid, where
 * the user edits the new name and the import flag. On OK, btOk_Click walks the ticked rows and
 * merges, overwrites, copies or adds each profile into the caller's profile manager, carrying its
 * scheme across to the caller's protection manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.DriverObjects.Pda;
using qualelia.View.Utility.TaskDialog;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

#region X64Project
public partial class InspectraProfileImportForm : Form, IProtectionManager, IProfileManager, IProtectableElementsManager, IProfileGetter
{
	/// <summary>
	/// One grid row holds the loaded profile, its scheme if any, the name from the file, the name
	/// it will get and whether it is imported. Id is the profile index as text, or empty when the
	/// index is negative, as for every row InitFromDat builds.
	/// </summary>
	public class ImportProfileViewObject
	{
		/// <summary>
		/// Captions shown on the import check box while editing during a text import;
		/// GetOperationString picks one of them per row.
		/// </summary>
		public static string NewOperation = qualelia.Client.IOManagerResources.iomaju;
		public static string MergeOperation = qualelia.Client.IOManagerResources.iomahd;

		protected CLoadedInspectraProfile loadedProfileFromTextFile;
		protected CProtectionScheme protectionScheme;
		protected string id;
		protected string textFileName;
		protected string newName;
		protected bool bImport;

		public ImportProfileViewObject(CLoadedInspectraProfile loadedProfileFromTextFile)
		{
			this.loadedProfileFromTextFile = loadedProfileFromTextFile;
			this.protectionScheme = null;
			Init();
		}

		public ImportProfileViewObject(CLoadedInspectraProfile loadedProfileFromTextFile, CProtectionScheme protectionScheme)
		{
			this.loadedProfileFromTextFile = loadedProfileFromTextFile;
			this.protectionScheme = protectionScheme;
			Init();
		}

		/// <summary>
		/// The file name and the new name both start as the profile's own name, and every row
		/// starts ticked for import.
		/// </summary>
		private void Init()
		{
			int profileIndex = loadedProfileFromTextFile.ProfileIndex;
			id = ((profileIndex >= 0) ? profileIndex.ToString() : string.Empty);
			textFileName = loadedProfileFromTextFile.Profile.ProfileName;
			newName = loadedProfileFromTextFile.Profile.ProfileName;
			bImport = true;
		}

		/// <summary>
		/// Writes NewName into the loaded profile only when the user changed it. btOk_Click calls
		/// this before it looks up existing profiles by NewName.
		/// </summary>
		public void ApplyNameChange()
		{
			if (newName != textFileName)
			{
				loadedProfileFromTextFile.Profile.ProfileName = newName;
			}
		}

		public CLoadedInspectraProfile LoadedProfileFromTextFile
		{
			get
			{
				return loadedProfileFromTextFile;
			}
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public string Name
		{
			get
			{
				return textFileName;
			}
		}

		public string NewName
		{
			get
			{
				return newName;
			}
			set
			{
				newName = value;
			}
		}

		public bool Import
		{
			get
			{
				return bImport;
			}
			set
			{
				bImport = value;
			}
		}

		/// <summary>
		/// Empty when the row was built without a scheme, so the scheme column shows a blank cell.
		/// </summary>
		public string SchemeName
		{
			get
			{
				if (protectionScheme == null)
					return string.Empty;
				return protectionScheme.Name;
			}
		}
	}

	/// <summary>
	/// The lists start empty and both managers null; only InitFromText or InitFromDat fill them, so
	/// one of those must run before FillGrid or OK.
	/// </summary>
	public InspectraProfileImportForm()
	{
		InitializeComponent();

		m_elementsToProtect = new List<IProtectableElement>();
		m_protectedElements = new Dictionary<IProtectableElement, CProtectionScheme>();
		m_protectionSchemeList = new List<CProtectionScheme>();
		m_profiles = null;
		m_protectionManager = null;

		gridView.MouseUp += gridView_MouseUp;
		gridView.HiddenEditor += gridView_LeaveEditor;
		gridView.ShowingEditor += gridView_ShowEditor;
		gridView.CustomDrawCell += gridView_CustomDrawCell;
		gridView.ShownEditor += gridView_EditorShown;
		repositoryItemComboBox1.Validating += repositoryItemComboBox1_Validating;
		repositoryItemCheckEdit1.EditValueChanged += repositoryItemCheckedit1_EditValueChanged;

		UpdateProfileTypeIcon();
	}

	private ProfileBaseType m_loadedProfileType;
	/// <summary>
	/// Setting the type also filters which profiles InitFromDat lists, where Any lets all through,
	/// and it refreshes the window icon.
	/// </summary>
	public ProfileBaseType ProfileType
	{
		set
		{
			m_loadedProfileType = value;
			UpdateProfileTypeIcon();
		}
		get { return m_loadedProfileType; }
	}

	/// <summary>
	/// Any and the spectrum types use a fixed resource icon. The other listed types borrow the
	/// matching image from the signal tree list, converted to an icon handle. A type not listed
	/// here leaves the icon as it was.
	/// </summary>
	private void UpdateProfileTypeIcon()
	{
		if (m_loadedProfileType == ProfileBaseType.Any ||
		    m_loadedProfileType == ProfileBaseType.InspectraSpectrumProfile ||
		    m_loadedProfileType == ProfileBaseType.InspectraSpectrumCalc || 
		    m_loadedProfileType == ProfileBaseType.InspectraAnalogInputSignal)
		{
			Icon = IOManagerResources.iomaca;
		}
		else
		{
			Image img = null;
			if (m_loadedProfileType == ProfileBaseType.FtOutput ||
			    m_loadedProfileType == ProfileBaseType.FtOutputSelectionSettings)
			{
				img = SignalTreeImageList.List.Images[(int)SignalTreeImageList.MapPcInterfaceTypeToIndex(PcInterfaceType.Ethernet)];
			}
			else if (m_loadedProfileType == ProfileBaseType.FtsPointer)
			{
				img = SignalTreeImageList.List.Images[(int)SignalTreeImageList.MapModuleTypeToIndex(ModuleType.PdaFts)];
			}
			else if (m_loadedProfileType == ProfileBaseType.FtoPointer)
			{
				img = SignalTreeImageList.List.Images[(int)SignalTreeImageList.MapModuleTypeToIndex(ModuleType.PdaFto)];
			}
			else if (m_loadedProfileType == ProfileBaseType.Controller)
			{
				img = SignalTreeImageList.List.Images[(int)SignalTreeImageList.MapModuleTypeToIndex(ModuleType.PdaController)];
			}
			else if (m_loadedProfileType == ProfileBaseType.InspectraAnalogInputModule)
			{
				img = SignalTreeImageList.List.Images[(int)SignalTreeImageList.MapModuleTypeToIndex(ModuleType.PdaInspectraSpectrumAnalogInput)];
			}
			if (img != null)
			{
				Icon = Icon.FromHandle(((Bitmap)img).GetHicon());
			}
		}
	}

	/// <summary>
	/// The first profile that OK merges into, overwrites or adds; it stays null when nothing was
	/// imported.
	/// </summary>
	protected ProfileBase m_loadedProfile;
	public ProfileBase LoadedProfile
	{
		get { return m_loadedProfile; }
	}

	/// <summary>
	/// Only the new-name column is checked. An edit value that is null or empty text is rejected
	/// unless it is a ProfileBase object.
	/// </summary>
	private void repositoryItemComboBox1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
	{
		BaseEdit edit = gridView.ActiveEditor;
		if (edit == null)
			return;
		if (gridView.FocusedColumn == colImportProfileName)
		{
			// if empty does not accept change
			e.Cancel = string.IsNullOrEmpty(edit.EditValue as string) && !(edit.EditValue is ProfileBase);
		}
	}

	/// <summary>
	/// A left click whose hit info lies in the import column copies the focused row's import flag
	/// to every visible row after it. Rows are walked by visible index, so the grid's ascending
	/// sort by name decides which rows come after.
	/// </summary>
	private void gridView_MouseUp(object sender, MouseEventArgs e)
	{
		GridHitInfo hitInfo = gridView.CalcHitInfo(e.Location);

		int iFocusedHandle = gridView.FocusedRowHandle;
		// Nothing happens without a focused data row, on the new-item row, while the cursor is not
		// the default one, or for other buttons.
		if (gridView == null || iFocusedHandle < 0 || gridView.IsNewItemRow(iFocusedHandle) ||
				(Cursor.Current != Cursors.Default) || e.Button != MouseButtons.Left)
			return;

		if (hitInfo.InColumn && hitInfo.Column == colImport)
		{
			// check/uncheck all below
			ImportProfileViewObject profVal = gridView.GetRow(iFocusedHandle) as ImportProfileViewObject;
			if (profVal != null)
			{
				bool enable = profVal.Import;
				for (int iRow = gridView.GetVisibleIndex(iFocusedHandle) + 1; iRow < gridView.RowCount; iRow++)
				{
					int iRowHandle = gridView.GetVisibleRowHandle(iRow);
					ImportProfileViewObject p = gridView.GetRow(iRowHandle) as ImportProfileViewObject;
					if (p != null && p.Import != enable)
					{
						p.Import = enable;
						gridView.RefreshRow(iRowHandle);
					}
				}
			}
		}
	}

	/// <summary>
	/// True while a placeholder entry added by gridView_ShowEditor sits at the end of the combo box
	/// list.
	/// </summary>
	private bool m_bEditorShown;

	/// <summary>
	/// Relies on the placeholder still being the last item, since gridView_ShowEditor appended it.
	/// </summary>
	private void gridView_LeaveEditor(object sender, EventArgs e)
	{
		// remove the placeholder added when the editor was shown
		if (m_bEditorShown)
		{
			repositoryItemComboBox1.Items.RemoveAt(repositoryItemComboBox1.Items.Count - 1);
			m_bEditorShown = false;
		}
	}

	/// <summary>
	/// Makes the combo box offer the row's name from the file. FillGrid fills the list with the
	/// caller's profile names; when the row's name is not among them, it is appended and flagged
	/// for removal when the editor closes. Example: with profiles A and B and a row named C, the
	/// list reads A, B, C while editing and A, B afterwards.
	/// </summary>
	private void gridView_ShowEditor(object sender, CancelEventArgs e)
	{
		int iFocusedHandle = gridView.FocusedRowHandle;
		ImportProfileViewObject profVal = gridView.GetRow(iFocusedHandle) as ImportProfileViewObject;
		if (profVal == null)
			return;
		string name = profVal.Name;
		foreach (var it in repositoryItemComboBox1.Items)
		{
			if (it.ToString() == name)
				return;
		}
		// add as placeholder in combobox 
		repositoryItemComboBox1.Items.Add(profVal.Name);
		m_bEditorShown = true;
	}

	/// <summary>
	/// Returns the merge caption only when the merge box is ticked and the caller's manager already
	/// holds a spectrum profile with the row's new name. Otherwise it returns the new caption, or
	/// empty for a null row.
	/// </summary>
	private string GetOperationString(ImportProfileViewObject importProfile)
	{
		string operation = string.Empty;
		if (importProfile != null)
		{
			ProfileBase profile = m_profiles.GetProfile(importProfile.NewName, ProfileBaseType.InspectraSpectrumProfile);
			if (profile is InspectraSpectrumProfile && cbMerge.Checked)
			{
				operation = ImportProfileViewObject.MergeOperation;
			}
			else
			{
				operation = ImportProfileViewObject.NewOperation;
			}
		}
		return operation;
	}

	/// <summary>
	/// The caption is set only during a text import and only for the import column, so that it
	/// describes what OK will do with the row.
	/// </summary>
	private void gridView_EditorShown(object sender, EventArgs e)
	{
		if (!m_bNewImport)
			return;
		GridView view = sender as GridView;
		if (view.FocusedColumn != colImport)
			return;
		ImportProfileViewObject importProfile = gridView.GetRow(gridView.FocusedRowHandle) as ImportProfileViewObject;
		string description = GetOperationString(importProfile);
		CheckEdit checkedit = view.ActiveEditor as CheckEdit;
		if (checkedit != null)
			checkedit.Properties.Caption = description;
	}

	/// <summary>
	/// Repaints the grid so captions that depend on the merge choice can change.
	/// </summary>
	private void cbMerge_CheckedChanged(object sender, EventArgs e)
	{
		gridView.Invalidate();
	}

	/// <summary>
	/// Posts the edit at once so the row's Import value is current before the OK state is
	/// recomputed.
	/// </summary>
	private void repositoryItemCheckedit1_EditValueChanged(object sender, EventArgs e)
	{
		gridView.PostEditor();
		UpdateButtonStates();
	}

	/// <summary>
	/// OK is enabled only while at least one row is ticked.
	/// </summary>
	private void UpdateButtonStates()
	{
		if (m_bindingList == null || btOk.IsDisposed)
			return;
		bool enabled = false;
		foreach (ImportProfileViewObject ipvo in m_bindingList)
		{
			if (ipvo.Import)
			{
				enabled = true;
				break;
			}
		}
		btOk.Enabled = enabled;
	}

	/// <summary>
	/// Rows are handled in binding list order. A duplicate is looked up by the new name and the
	/// imported profile's own type in the caller's manager, and it opens a command box. The finally
	/// block closes the form on every path, but only the path that reaches the end sets
	/// DialogResult to OK.
	/// </summary>
	private void btOk_Click(object sender, EventArgs e)
	{
		try
		{
			bool atLeastOneReplaced = false;
			string message = IOManagerResources.iomadh;
			string title = IOManagerResources.iomadb;
			string options = IOManagerResources.iomadg;
			// The command box texts have their Windows line breaks reduced to bare newlines before
			// use.
			string subOverwrite = IOManagerResources.iomadc.Replace("\r\n", "\n");
			string subKeep = IOManagerResources.iomadd.Replace("\r\n", "\n");
			string subMakeCopy = IOManagerResources.iomade.Replace("\r\n", "\n");
			string subFooter = IOManagerResources.iomadf.Replace("\r\n", "\n");
			// Taken from the command box's verification box; while true, the last chosen action is
			// applied to every later duplicate without asking.
			bool always = false;
			
			string footer = IOManagerResources.iomada;
			int action = -1;
			bool elementsSkipped = false;

			foreach (ImportProfileViewObject ip in m_bindingList)
			{
				if (ip.Import)
				{
					ip.ApplyNameChange();

					ProfileBase profile = ip.LoadedProfileFromTextFile.Profile;
					ProfileBaseType type = profile.ProfileType;
					ProfileBase existingProfile = m_profiles.GetProfile(ip.NewName, type);

					//If import profile is 'InspectraSpectrumProfile' and 'Merge' option has been selected, merge profiles with same name.
					if (cbMerge.Checked && cbMerge.Visible && 
					    existingProfile is InspectraSpectrumProfile trendProfile &&
						ip.LoadedProfileFromTextFile is CLoadedInspectraTrendItemProfile loadedTrendProfileFromTextFile)
					{
						// Merging needs the merge box both ticked and visible (InitFromDat hides
						// it), an existing spectrum profile with that name, and a row loaded as a
						// trend item profile. The items are appended into the existing profile,
						// and nothing else is done for this row.
						loadedTrendProfileFromTextFile.AppendTrendItemsToTrendProfile(null, trendProfile);
						if (m_loadedProfile == null)
							m_loadedProfile = trendProfile;
						continue;
					}

					// always overwrite or keep if no duplicate names
					if (!always)
					{
						// Reset for each row so that a row without a duplicate falls through to
						// the plain add.
						action = -1;
						if (existingProfile != null)
						{
							//make unique name
							string uniqueName = ProfileBase.GetUniqueName(m_profiles.Profiles, type, existingProfile.Name);

							// Returns the chosen index, or a negative value when cancelled, which
							// stops the loop without setting OK. The unique name only appears in
							// the choice texts.
							action = cTaskDialog.ShowCommandBox(
								this,
								message,
								string.Format(title, existingProfile.ProfileName),
								options, "", "",
								footer,
								subOverwrite + "|" + string.Format(subKeep, uniqueName) + "|" + string.Format(subMakeCopy, uniqueName) + "|" + subFooter,
								//if cancelled then -1
								// 0                     : overwrite
								// 1                     : keep both (make copy)
								// 2                     : keep only new from dat file
								// 3                     : keep only existing from client file
								true, eSysIcons.Question, eSysIcons.Question);
							if (action < 0)
								return;
							always = cTaskDialog.VerificationChecked;
						}
					}

					CProtectionScheme scheme = null;

					// get protection scheme if any
					m_protectedElements.TryGetValue(profile, out scheme);
					// When the last action is being reused and this row has no duplicate,
					// existingProfile is null, so the row is added as new.
					if (action >= 0 && existingProfile != null)
					{
						if (action == 0) // overwrite
						{
							// Overwrite copies the imported profile into the existing object
							// through an XML round trip, so references to the existing profile
							// stay valid. Its old protection link is dropped and replaced by the
							// imported scheme, if any.
							XmlDocument doc = new XmlDocument();
							XmlElement element = profile.SaveToXml(doc);
							existingProfile.LoadFromXml(element, false);

							if (m_loadedProfile == null)
								m_loadedProfile = existingProfile;

							if (m_protectionManager != null)
							{
								m_protectionManager.RemoveProtectedElement(existingProfile);

								if (scheme != null)
									m_protectionManager.AddProtectedElement(existingProfile, scheme);
							}
							atLeastOneReplaced = true;
						}
						else if (action == 1 || action == 2) // keep both or keep new
						{
							if (action == 1) // keep both
							{
								// rename the text file to a new unique profile name
								profile.ProfileName = ProfileBase.GetUniqueName(
									m_profiles.Profiles, type,
									IOManagerResources.iomabm + "_" + existingProfile.Name);
							}
							else  // keep only new: rename existing
							{
								// This choice moves the existing profile to a unique name so the
								// imported one can take the name.
								existingProfile.ProfileName = ProfileBase.GetUniqueName(
									m_profiles.Profiles, type,
									existingProfile.Name);
							}

							// Both choices add the imported object itself and link it to the
							// imported scheme.
							m_profiles.AddProfile(profile);

							if (m_loadedProfile == null)
								m_loadedProfile = profile;

							if (scheme != null && m_protectionManager != null)
								m_protectionManager.AddProtectedElement(profile, scheme);

							atLeastOneReplaced = true;
						}
						else // skip
						{
							// Any other action skips the row and unticks it; a skip still counts
							// as a change in the final check.
							ip.Import = false;
							elementsSkipped = true;
						}
					}

					else // complete new
					{
						// With no duplicate, or no action chosen, the imported profile is added as
						// it is.
						atLeastOneReplaced = true;
						m_profiles.AddProfile(profile);

						if (m_loadedProfile == null)
							m_loadedProfile = profile;

						if (scheme != null && m_protectionManager != null)
							m_protectionManager.AddProtectedElement(profile, scheme);

					}
				}
			}
			// With nothing replaced and nothing skipped, the form closes without setting OK.
			if (!elementsSkipped && ! atLeastOneReplaced)
			{
				// don't change anything
				// so no save or reload needed
				return;
			}

			//make all names unique per profiletype
			ProfileBase.ApplyDifferentNamesPerProfileType(m_profiles.Profiles);
			// Names are made distinct per profile type across all the caller's profiles before
			// success is reported.
			DialogResult = DialogResult.OK;
		}
		finally
		{
			Close();
		}


	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	// import from a dat file
	public bool InitFromDat(IProfileManager profileManager, IProtectionManager protectionManager, string str, bool bImportDat, bool bImportSchemes)
	{
		// Returns false at once when neither profiles nor schemes are to be imported. The loader
		// gets this form as both managers, plus a flag that is true only for profiles without
		// schemes, and fills m_elementsToProtect and m_protectedElements through the interface
		// methods below.
		if (!bImportDat & !bImportSchemes)
			return false;

		m_bNewImport = false;
		cbMerge.Visible = false;
		colImportProfileName.Visible = false; //elements saved with the current name in dat file.
		colProtectionScheme.Visible = bImportDat;

		m_elementsToProtect.Clear();

		m_profiles = profileManager;
		m_protectionManager = protectionManager;
		try
		{
			if (!CExportToXmlWithProtection.LoadFromXml(str, this, this, bImportDat && !bImportSchemes))
				return false;
			//set loaded profile
			m_loadedProfileFiles = new List<CLoadedInspectraProfile>();
			// Elements are walked in load order. When only schemes are imported, elements that
			// carry a scheme in the file are left out.
			for (int i = 0; i < m_elementsToProtect.Count; i++)
			{
				IProtectableElement iElement = m_elementsToProtect[i];
				bool bIsProtectedInfoinDatFile = m_protectedElements.ContainsKey(iElement);

				if (!bImportDat && bIsProtectedInfoinDatFile)
					continue;

				ProfileBase profileBase = iElement as ProfileBase;
				// calculation properties without a profile are wrapped in a new spectrum profile
				if (profileBase == null)
				{
					InspectraSpectrumCalculationProperties calculationProfile = iElement as InspectraSpectrumCalculationProperties;
					if (calculationProfile == null)
						continue; //not trend or calculation profile

					// The wrapper takes the name of the calculation properties. Its scheme link is
					// moved to the wrapper so FillGrid and OK find it by the profile object.
					InspectraSpectrumProfile newTrendProfile = new InspectraSpectrumProfile { ProfileName = calculationProfile.Name };
					newTrendProfile.OverruleCalculationProperties(calculationProfile);
					profileBase = newTrendProfile;
					//update the protection list
					if (bIsProtectedInfoinDatFile)
					{
						//change the key to include the profilename in the protection scheme
						m_protectedElements[profileBase] = m_protectedElements[iElement];
						m_protectedElements.Remove(iElement);
					}
				}

				// Only profiles of ProfileType are listed, or all of them with Any. Spectrum
				// profiles get the trend item wrapper, which the merge path in btOk_Click needs,
				// and index -1 leaves the Id cell empty.
				if (ProfileType == ProfileBaseType.Any || profileBase.ProfileType == ProfileType)
				{
					CLoadedInspectraProfile newProfile = profileBase.ProfileType == ProfileBaseType.InspectraSpectrumProfile ? new CLoadedInspectraTrendItemProfile{IsFromDatFile = true} : new CLoadedInspectraProfile();
					newProfile.Profile = profileBase;
					newProfile.ProfileIndex = -1;
					m_loadedProfileFiles.Add(newProfile);
				}
			}
		}
		catch (Exception e)
		{
			// Any exception while loading is shown in a message box and reported as a failed init.
			MessageBox.Show(e.Message);
			return false;
		}

		// fill grid
		FillGrid();

		UpdateButtonStates();

		// True only when at least one profile got through the filters.
		return m_loadedProfileFiles.Count > 0;
	}


	// import from a text file
	public bool InitFromText(IProfileManager profileManager, string fileName)
	{
		// A text import turns on the operation captions. The file importer gets this form as its
		// manager, and the result is true only when it added at least one element to
		// m_elementsToProtect.
		m_bNewImport = true;
		m_elementsToProtect.Clear();

		m_profiles = profileManager;

		try
		{
			// import the text file
			m_exportImport = new CExportImportInspectraProfiles(fileName);
			m_exportImport.ImportInspectraProfiles(this, false);
			m_loadedProfileFiles = m_exportImport.LoadedInspectraProfiles;
		}
		catch (Exception e)
		{
			MessageBox.Show(e.Message);
			return false;
		}

		// fill grid
		FillGrid();

		UpdateButtonStates();

		return m_elementsToProtect.Count > 0;
	}

	/// <summary>
	/// Rebuilds the grid from m_loadedProfileFiles. The name combo box lists the caller's profiles
	/// by their ToString text, and each loaded profile becomes a row with the scheme linked to that
	/// profile object, if any. m_profiles and m_loadedProfileFiles must be set first.
	/// </summary>
	public void FillGrid()
	{
		// Sorting m_elementsToProtect changes the order that the lookups below search; the grid
		// rows follow m_loadedProfileFiles, and the view sorts them by name.
		m_elementsToProtect.Sort((a, b) => a.Name.CompareTo(b.Name));

		// clear combobox

		repositoryItemComboBox1.Items.Clear();
		foreach (ProfileBase profile in m_profiles.Profiles)
		{
			repositoryItemComboBox1.Items.Add(profile.ToString());
		}
		m_bindingList = new BindingList<ImportProfileViewObject>();
		gridControl.DataSource = m_bindingList;
		//colId only visible if at least one profile has an index in the text file
		colId.Visible = m_loadedProfileFiles.Find(p => p.ProfileIndex >= 0) != null;

		foreach (CLoadedInspectraProfile profile in m_loadedProfileFiles)
		{
			ImportProfileViewObject ipvo;
			CProtectionScheme scheme;

			if (m_protectedElements.TryGetValue(profile.Profile, out scheme))
				ipvo = new ImportProfileViewObject(profile, scheme);
			else
				ipvo = new ImportProfileViewObject(profile);

			m_bindingList.Add(ipvo);
		}
	}

	#region IProfileManager Members

	/// <summary>
	/// These lookups work on the elements collected for the loaders during an init call; the
	/// caller's profiles are reached only through m_profiles. The list is rebuilt on every read and
	/// holds only the elements that are profiles.
	/// </summary>
	public IReadOnlyList<ProfileBase> Profiles => (from prof in m_elementsToProtect let pb = prof as ProfileBase where pb != null select pb).ToList();

	public ProfileBase GetProfile(int index)
	{
		if (m_elementsToProtect == null || index < 0 || index >= m_elementsToProtect.Count)
			return null;
		return m_elementsToProtect[index] as ProfileBase;
	}

	/// <summary>
	/// Matches by name and by the protection type derived from the requested profile type, and
	/// returns the first hit; a match that is not a ProfileBase gives null.
	/// </summary>
	public ProfileBase GetProfile(string name, ProfileBaseType type)
	{
		if (m_elementsToProtect == null)
			return null;
		foreach (IProtectableElement obj in m_elementsToProtect)
		{
			if (obj.Name == name && ProfileBase.GetProtectionType(type) == obj.ProtectionType)
				return obj as ProfileBase;
		}
		return null;
	}

	public int GetProfileIndex(ProfileBase profile)
	{
		if (m_elementsToProtect == null)
			return -1;

		return m_elementsToProtect.IndexOf(profile);
	}

	/// <summary>
	/// index is the position of the found profile among the collected elements.
	/// </summary>
	public ProfileBase GetProfile(string name, ProfileBaseType type, ref int index)
	{
		if (m_elementsToProtect == null)
			return null;
		ProfileBase profile = GetProfile(name, type);
		index = m_elementsToProtect.IndexOf(profile);
		return profile;
	}

	public void AddProfile(ProfileBase profile)
	{
		m_elementsToProtect.Add(profile);
	}

	public bool ContainsProfile(ProfileBase profile)
	{
		return m_elementsToProtect.Contains(profile);
	}

	public void RemoveProfile(ProfileBase profile)
	{
		m_elementsToProtect.Remove(profile);
	}

	/// <summary>
	/// Unlike the other members of this group, this one asks the caller's profile manager, not the
	/// collected elements.
	/// </summary>
	public CProtectionScheme GetProtectionScheme(ProfileBase profile)
	{
		return m_profiles.GetProtectionScheme(profile);

	}

	#endregion

	#region ProtectionImportFromTextFile

	// IProtectableElementsManager Members

	public void AddProtectableElement(IProtectableElement element)
	{
		// Null elements are ignored.
		if (element != null)
			m_elementsToProtect.Add(element);
	}

	// IProtectionManager Members

	public void AddProtectedElement(IProtectableElement element, CProtectionScheme scheme)
	{
		//check if scheme already exists
		CProtectionScheme scheme1 = m_protectionSchemeList.Find(item => item.Identifier.FullId == scheme.Identifier.FullId);

		//else add it
		if (scheme1 == null)
		{
			//link to existing protection scheme
			scheme1 = scheme;
			// Schemes are kept once per full identifier. The first scheme object seen with an id
			// is stored, and later elements whose scheme has the same id link to that first
			// object.
			m_protectionSchemeList.Add(scheme);
		}

		// An element linked more than once keeps only its latest link.
		m_protectedElements[element] = scheme1;
	}

	/// <summary>
	/// Same per-identifier check, without linking any element.
	/// </summary>
	public void AddProtectionScheme(CProtectionScheme scheme)
	{
		if (m_protectionSchemeList.Find(item => item.Identifier.FullId == scheme.Identifier.FullId) == null)
			m_protectionSchemeList.Add(scheme);
	}

	public void ClearProtection()
	{
		m_protectedElements.Clear();
		m_protectionSchemeList.Clear();
	}

	/// <summary>
	/// Copies the map itself; the element and scheme objects are shared with the form's map.
	/// </summary>
	public Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements()
	{
		return new Dictionary<IProtectableElement, CProtectionScheme>(m_protectedElements);
	}

	/// <summary>
	/// Linear search by identifier; returns null when none matches.
	/// </summary>
	public IProtectableElement GetProtectableElement(Guid identifier)
	{
		foreach (IProtectableElement element in m_elementsToProtect)
		{
			if (element.Identifier == identifier)
				return element;
		}
		return null;
	}

	/// <summary>
	/// Returns the live map, so the caller's changes affect this form.
	/// </summary>
	public Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements()
	{
		return m_protectedElements;
	}

	/// <summary>
	/// The name is compared with the text form of the scheme's full identifier.
	/// </summary>
	public CProtectionScheme GetProtectionScheme(string name)
	{
		foreach (CProtectionScheme scheme in m_protectionSchemeList)
		{
			if (scheme.Identifier.FullId.ToString() == name)
				return scheme;
		}
		return null;
	}

	public CProtectionScheme GetProtectionScheme(IProtectableElement element)
	{
		CProtectionScheme scheme;
		if (m_protectedElements.TryGetValue(element, out scheme))
			return scheme;
		return null;
	}

	public List<CProtectionScheme> GetProtectionSchemes()
	{
		return m_protectionSchemeList;
	}

	/// <summary>
	/// An element linked to an empty scheme counts as unprotected.
	/// </summary>
	public bool IsProtected(IProtectableElement element)
	{
		CProtectionScheme scheme;
		return m_protectedElements.TryGetValue(element, out scheme) && !scheme.IsEmpty;
	}

	public bool RemoveProtectedElement(IProtectableElement element)
	{
		return m_protectedElements.Remove(element);
	}

	#endregion

	#region Vars

	/// <summary>
	/// Everything the loaders handed over, profiles and other elements alike; InitFromDat wraps
	/// calculation properties found here into spectrum profiles.
	/// </summary>
	protected List<IProtectableElement> m_elementsToProtect;
	//link element to protection scheme
	private Dictionary<IProtectableElement, CProtectionScheme> m_protectedElements;
	//list containing the scheme
	private List<CProtectionScheme> m_protectionSchemeList;
	//for binding
	protected List<CLoadedInspectraProfile> m_loadedProfileFiles;
	//for the dat file information
	protected IProtectionManager m_protectionManager;
	/// <summary>
	/// The caller's profile manager: OK writes into it, and the name combo box is filled from it.
	/// </summary>
	protected IProfileManager m_profiles;

	//import from text file
	protected CExportImportInspectraProfiles m_exportImport;
	/// <summary>
	/// Grid data source, rebuilt on each FillGrid call.
	/// </summary>
	protected BindingList<ImportProfileViewObject> m_bindingList;
	/// <summary>
	/// True for a text import and false for a dat import; it decides whether the import check box
	/// shows an operation caption.
	/// </summary>
	private bool m_bNewImport;

	#endregion

	#region Designer

	private IContainer components;
	private Panel panel1;
	private Panel panel2;
	private Panel panel4;
	private Button btCancel;
	private Button btOk;
	private CheckBox cbMerge;
	protected GridControl gridControl;
	private BandedGridView gridView;
	private BandedGridColumn colId;
	private BandedGridColumn colName;
	private BandedGridColumn colImportProfileName;
	private RepositoryItemComboBox repositoryItemComboBox1;
	private BandedGridColumn colImport;
	private RepositoryItemCheckEdit repositoryItemCheckEdit1;
	private BandedGridColumn colProtectionScheme;
	private GridBand gridBand1;
	private GridBand gridBand2;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Columns bind by field name to the row properties Id, Name, NewName, SchemeName and Import.
	/// The view sorts by Name ascending and does not let the user sort, group, filter or move
	/// columns.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(InspectraProfileImportForm));
		panel1 = new Panel();
		cbMerge = new CheckBox();
		btCancel = new Button();
		btOk = new Button();
		panel2 = new Panel();
		panel4 = new Panel();
		gridControl = new GridControl();
		gridView = new BandedGridView();
		gridBand1 = new GridBand();
		colId = new BandedGridColumn();
		colName = new BandedGridColumn();
		gridBand2 = new GridBand();
		colProtectionScheme = new BandedGridColumn();
		colImportProfileName = new BandedGridColumn();
		repositoryItemComboBox1 = new RepositoryItemComboBox();
		colImport = new BandedGridColumn();
		repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
		panel1.SuspendLayout();
		panel2.SuspendLayout();
		panel4.SuspendLayout();
		((ISupportInitialize)gridControl).BeginInit();
		((ISupportInitialize)gridView).BeginInit();
		((ISupportInitialize)repositoryItemComboBox1).BeginInit();
		((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
		SuspendLayout();
		// 
		// panel1
		// 
		panel1.Controls.Add(cbMerge);
		panel1.Controls.Add(btCancel);
		panel1.Controls.Add(btOk);
		resources.ApplyResources(panel1, "panel1");
		panel1.Name = "panel1";
		// 
		// cbMerge
		// 
		resources.ApplyResources(cbMerge, "cbMerge");
		cbMerge.Name = "cbMerge";
		cbMerge.UseVisualStyleBackColor = true;
		cbMerge.CheckedChanged += cbMerge_CheckedChanged;
		// 
		// btCancel
		// 
		resources.ApplyResources(btCancel, "btCancel");
		btCancel.Name = "btCancel";
		btCancel.UseVisualStyleBackColor = true;
		btCancel.Click += btCancel_Click;
		// 
		// btOk
		// 
		resources.ApplyResources(btOk, "btOk");
		btOk.Name = "btOk";
		btOk.UseVisualStyleBackColor = true;
		btOk.Click += btOk_Click;
		// 
		// panel2
		// 
		panel2.Controls.Add(panel4);
		resources.ApplyResources(panel2, "panel2");
		panel2.Name = "panel2";
		// 
		// panel4
		// 
		panel4.Controls.Add(gridControl);
		resources.ApplyResources(panel4, "panel4");
		panel4.Name = "panel4";
		// 
		// gridControl
		// 
		resources.ApplyResources(gridControl, "grid");
		gridControl.MainView = gridView;
		gridControl.Name = "grid";
		gridControl.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemComboBox1, repositoryItemCheckEdit1 });
		gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
		// 
		// gridView
		// 
		gridView.Appearance.Row.BackColor = (Color)resources.GetObject("gridView.Appearance.Row.BackColor");
		gridView.Appearance.Row.Options.UseBackColor = true;
		gridView.Appearance.Row.Options.UseTextOptions = true;
		gridView.Appearance.Row.TextOptions.HAlignment = HorzAlignment.Center;
		gridView.Bands.AddRange(new GridBand[] { gridBand1, gridBand2 });
		gridView.Columns.AddRange(new BandedGridColumn[] { colName, colId, colImportProfileName, colProtectionScheme, colImport });
		gridView.FocusRectStyle = DrawFocusRectStyle.None;
		gridView.GridControl = gridControl;
		gridView.HorzScrollVisibility = ScrollVisibility.Never;
		gridView.IndicatorWidth = 24;
		gridView.Name = "gridView";
		gridView.OptionsBehavior.AutoPopulateColumns = false;
		gridView.OptionsBehavior.AutoSelectAllInEditor = false;
		gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
		gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		gridView.OptionsCustomization.AllowColumnMoving = false;
		gridView.OptionsCustomization.AllowFilter = false;
		gridView.OptionsCustomization.AllowGroup = false;
		gridView.OptionsCustomization.AllowSort = false;
		gridView.OptionsDetail.AllowZoomDetail = false;
		gridView.OptionsDetail.EnableMasterViewMode = false;
		gridView.OptionsMenu.EnableColumnMenu = false;
		gridView.OptionsMenu.EnableFooterMenu = false;
		gridView.OptionsMenu.EnableGroupPanelMenu = false;
		gridView.OptionsNavigation.AutoMoveRowFocus = false;
		gridView.OptionsNavigation.UseTabKey = false;
		gridView.OptionsPrint.AutoWidth = false;
		gridView.OptionsPrint.ExpandAllGroups = false;
		gridView.OptionsPrint.PrintFooter = false;
		gridView.OptionsPrint.PrintGroupFooter = false;
		gridView.OptionsPrint.PrintHeader = false;
		gridView.OptionsPrint.PrintHorzLines = false;
		gridView.OptionsPrint.PrintVertLines = false;
		gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
		gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
		gridView.OptionsSelection.EnableAppearanceHideSelection = false;
		gridView.OptionsView.ShowDetailButtons = false;
		gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
		gridView.OptionsView.ShowGroupPanel = false;
		gridView.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
		gridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(colName, ColumnSortOrder.Ascending) });
		// 
		// gridBand1
		// 
		resources.ApplyResources(gridBand1, "gridBand1");
		gridBand1.Columns.Add(colId);
		gridBand1.Columns.Add(colName);
		gridBand1.OptionsBand.AllowMove = false;
		gridBand1.VisibleIndex = 0;
		// 
		// colId
		// 
		resources.ApplyResources(colId, "colId");
		colId.FieldName = "Id";
		colId.Name = "colId";
		colId.OptionsColumn.AllowMove = false;
		// 
		// colName
		// 
		resources.ApplyResources(colName, "colName");
		colName.FieldName = "Name";
		colName.Name = "colName";
		colName.OptionsColumn.AllowMove = false;
		// 
		// gridBand2
		// 
		resources.ApplyResources(gridBand2, "gridBand2");
		gridBand2.Columns.Add(colProtectionScheme);
		gridBand2.Columns.Add(colImportProfileName);
		gridBand2.Columns.Add(colImport);
		gridBand2.OptionsBand.AllowMove = false;
		gridBand2.VisibleIndex = 1;
		// 
		// colProtectionScheme
		// 
		resources.ApplyResources(colProtectionScheme, "colProtectionScheme");
		colProtectionScheme.FieldName = "SchemeName";
		colProtectionScheme.Name = "colProtectionScheme";
		colProtectionScheme.OptionsColumn.AllowMove = false;
		// 
		// colImportProfileName
		// 
		colImportProfileName.AppearanceCell.BackColor = (Color)resources.GetObject("colImportProfileName.AppearanceCell.BackColor");
		colImportProfileName.AppearanceCell.Options.UseBackColor = true;
		resources.ApplyResources(colImportProfileName, "colImportProfileName");
		colImportProfileName.ColumnEdit = repositoryItemComboBox1;
		colImportProfileName.FieldName = "NewName";
		colImportProfileName.Name = "colImportProfileName";
		colImportProfileName.OptionsColumn.AllowMove = false;
		// 
		// repositoryItemComboBox1
		// 
		resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
		repositoryItemComboBox1.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons")) });
		repositoryItemComboBox1.Name = "repositoryItemComboBox1";
		// 
		// colImport
		// 
		colImport.AppearanceCell.BackColor = (Color)resources.GetObject("colImport.AppearanceCell.BackColor");
		colImport.AppearanceCell.Options.UseBackColor = true;
		resources.ApplyResources(colImport, "colImport");
		colImport.ColumnEdit = repositoryItemCheckEdit1;
		colImport.FieldName = "Import";
		colImport.Name = "colImport";
		colImport.OptionsColumn.AllowMove = false;
		// 
		// repositoryItemCheckEdit1
		// 
		resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
		repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
		// 
		// InspectraProfileImportForm
		// 
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(panel2);
		Controls.Add(panel1);
		MinimizeBox = false;
		Name = "InspectraProfileImportForm";
		panel1.ResumeLayout(false);
		panel1.PerformLayout();
		panel2.ResumeLayout(false);
		panel4.ResumeLayout(false);
		((ISupportInitialize)gridControl).EndInit();
		((ISupportInitialize)gridView).EndInit();
		((ISupportInitialize)repositoryItemComboBox1).EndInit();
		((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
		ResumeLayout(false);
	}

	#endregion
}
#endregion
