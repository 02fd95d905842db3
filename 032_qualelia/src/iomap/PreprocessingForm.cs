/*
 * Lets the user add, clone, delete, rename, import and edit the public preprocessing settings held
 * in the owning IoMapForm's dictionary, working on clones so the dictionary is untouched until the
 * dialog closes with saving. The constructor copies the public entries into a list of originals
 * and a list of editable clones, then Load binds the clones to a sorted, editable list box whose
 * selection drives a property grid. Toolbar actions change the clone list and rebind or refresh
 * the list box, and each selection change updates the grid and which toolbar buttons are enabled.
 * On closing, OK writes the clones back at once, while any other close compares clones with
 * originals by name and serialized XML and asks whether to save, keep editing or discard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls;
using cytaRio.Shared.Gui.Filters.PropertyGrid;

using PropertyGrid = System.Windows.Forms.PropertyGrid;
using cytaRio.Shared.Preprocessing;

namespace iomap
{
  internal class PreprocessingForm : Form
  {
    protected static string PreprocessorExportModeKey = "PreprocessorExportMode";

    /// <summary>
    /// Owner form; its PreprocessSettingsDictionary is read when the dialog is built and has its
    /// public entries replaced when changes are saved.
    /// </summary>
    protected IoMapForm m_ioMapForm;
    protected bool m_createNew;
    /// <summary>
    /// Item to preselect; FillListBox swaps it for its clone when it is one of the dictionary's
    /// public objects, so selection works on the edited list.
    /// </summary>
    protected CPreprocessSettings m_initiallyCheckedPreprocess;
    /// <summary>
    /// Holds the dictionary's own public settings objects, not clones; DoCloseWork compares the
    /// edited clones against these as the unchanged baseline.
    /// </summary>
    protected List<CPreprocessSettings> m_clonedCPreprocessSettingsList;
    /// <summary>
    /// Editable clones bound to the list box; add, clone, import, delete and rename all act on this
    /// list, and it is what gets written back on save.
    /// </summary>
    protected List<CPreprocessSettings> m_cPreprocessSettingsListCopy;
    /// <summary>
    /// Set to true when DoCloseWork writes the edited list back into the owner's dictionary.
    /// </summary>
    public bool m_gotTheMsg;
    /// <summary>
    /// Last item added in this session (new, cloned or imported); cleared when that item is deleted
    /// and returned by ReturnChecked.
    /// </summary>
    protected CPreprocessSettings m_newlyCreatedPreprocessSettings;
    /// <summary>
    /// True while ObjectAdd swaps the list box DataSource, so the intermediate selection changes do
    /// not update the grid or toolbar.
    /// </summary>
    private bool m_doNotSignalSelectedItemChanged;
    /// <summary>
    /// How the current close was requested; reset to Other after every FormClosing, so a close by
    /// any other route, such as the window's close box, takes the asking path.
    /// </summary>
    private CloseType DialogCloseType;

    private System.ComponentModel.IContainer components = null;
    private EditableListBox m_preprocessSettingsListBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Button button3;
    protected System.Windows.Forms.PropertyGrid m_propGrid;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton m_addButtonItem;
    private System.Windows.Forms.ToolStripButton m_cloneButtonItem;
    private System.Windows.Forms.ToolStripButton m_deleteButtonItem;
    private System.Windows.Forms.ToolStripButton m_importButton;

    /// <summary>
    /// FillListBox only builds lists, so it can run before the controls exist, while SetToolTips
    /// and InitializePropertyGrid need them; the grid must get its view object here, before Load
    /// calls PreProcessingProperties.
    /// </summary>
    internal PreprocessingForm(IoMapForm frm, bool createNew, CPreprocessSettings initiallyCheckedPreprocess)
    {
      m_ioMapForm = frm;
      m_createNew = createNew;
      m_initiallyCheckedPreprocess = initiallyCheckedPreprocess;

      SetIcon();
      FillListBox();
      InitializeComponent();
      SetToolTips();
      InitializePropertyGrid();
    }

    private void SetIcon()
    {
      if (IomaFormManager.TheIoMAFormManager == null)
        return;
      ImageList.ImageCollection imgs = SignalTreeImageList.List.Images;
      int index = IomaStartupGuiController.GetSignalTreeIndex(PcInterfaceType.PreferredPC);

      // The bounds check leaves the default form icon when the image list has no entry at that
      // index.
      if (index >= 0 && index < imgs.Count)
      {
        IntPtr intPtr = ((Bitmap)imgs[index]).GetHicon();
        Icon = Icon.FromHandle(intPtr);
      }
    }

	protected void InitializePropertyGrid()
	{
	  m_propGrid.UseCompatibleTextRendering = true;

      // Fixes the grid's description area at 115 pixels through reflection; see
      // SetPropertyGridHeightTo.
      SetPropertyGridHeightTo(115);

	  // Stays hidden until an item with a nonzero preprocess type is selected.
	  m_propGrid.Visible = false;
      m_propGrid.SelectedObject = new PreprocessingViewObject(this, null);   //bij de aanmaak een preprocessing object gebruiken zonder naam (anders title van grid niet goed)
	  m_propGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propGrid_PropertyValueChanged);
	}

	/// <summary>
	/// Precedence: a new item when createNew is set, then the preselected clone, then the first
	/// clone, else null. The new item gets a type-based name and is recorded as newly created, so a
	/// later close without OK sees it as a change.
	/// </summary>
	protected CPreprocessSettings GetCheckedPreprocess()
    {
      CPreprocessSettings toBeChecked;

      if (m_createNew)
      {
        toBeChecked = CreateNewPreprocessSettings(false);
        m_cPreprocessSettingsListCopy.Add(toBeChecked);
        m_newlyCreatedPreprocessSettings = toBeChecked;
      }
      else if (m_initiallyCheckedPreprocess != null)
      {
        toBeChecked = m_initiallyCheckedPreprocess;
      }
      else if (m_cPreprocessSettingsListCopy.Count > 0)
      {
        toBeChecked = m_cPreprocessSettingsListCopy[0];
      }
      else
      {
        toBeChecked = null;
      }
      return toBeChecked;
    }

    protected void SetToolTips()
    {
      m_addButtonItem.ToolTipText = IOManagerResources.TtNew;
      m_cloneButtonItem.ToolTipText = IOManagerResources.TtClone;
      m_deleteButtonItem.ToolTipText = IOManagerResources.TtDelete;
      // The import image is only set when the form manager exists.
      if (IomaFormManager.TheIoMAFormManager != null)
        m_importButton.Image = IomaFormManager.TheIoMAFormManager.ToolbarImages.Images[13];
    }

    /// <summary>
    /// Only touches the two lists, not the list box; non-public entries are left out of both and
    /// stay in the dictionary untouched on save.
    /// </summary>
    protected void FillListBox()
    {
      m_clonedCPreprocessSettingsList = new List<CPreprocessSettings>(); 
      m_cPreprocessSettingsListCopy = new List<CPreprocessSettings>(); 
      foreach (KeyValuePair<string, CPreprocessSettings> kvp in m_ioMapForm.PreprocessSettingsDictionary)
        if (kvp.Value.IsPublic)            // do not add clients preprocessing settings to our list
        {
          m_clonedCPreprocessSettingsList.Add(kvp.Value);
          CPreprocessSettings newItem = kvp.Value.Clone();
          m_cPreprocessSettingsListCopy.Add(newItem);
          // Reference comparison, so only the very object passed in is replaced by its clone.
          if (m_initiallyCheckedPreprocess == kvp.Value)
            m_initiallyCheckedPreprocess = newItem;
        } 
    }

    private void FillCopyListBox()
    {
      CPreprocessSettings initialChecked = GetCheckedPreprocess();
      // The BindingList wraps the clone list itself, so later direct changes to that list are seen
      // after a CurrencyManager refresh (see DoSort).
      BindingList<CPreprocessSettings> datasource = new BindingList<CPreprocessSettings>(m_cPreprocessSettingsListCopy);
      m_preprocessSettingsListBox.DataSource = datasource;

      // Covers a null result and an item not in the list; either way nothing is selected.
      if (datasource.Contains(initialChecked))
        m_preprocessSettingsListBox.SelectedItem = initialChecked;
      else
        m_preprocessSettingsListBox.SelectedItem = null;
      
	  // Keeps the toolbar in step with the rename box appearing and disappearing.
	  m_preprocessSettingsListBox.EditBoxVisibleChanged += new EventHandler(editBox_TextBoxVisibleChanged);

      m_preprocessSettingsListBox.Refresh();
    }

    void editBox_TextBoxVisibleChanged(object sender, EventArgs e)
    {
        SetToolAndMenu();
    }

    private void SetToolAndMenu()
    {
      bool boxhidden = m_preprocessSettingsListBox.EditBoxHidden;
      bool selected = m_preprocessSettingsListBox.SelectedItem != null;

      // While the rename box is open every toolbar button is disabled; clone and delete also need
      // a selected item.
      m_addButtonItem.Enabled = boxhidden;
      m_importButton.Enabled = boxhidden;
      m_cloneButtonItem.Enabled = boxhidden && selected;
      m_deleteButtonItem.Enabled = boxhidden && selected;
    }

    protected CPreprocessSettings SelectedPreprocess
    {
      get
      {
         return m_preprocessSettingsListBox.SelectedItem as CPreprocessSettings;
      }
    }

    /// <summary>
    /// The new item is always a Filter with the default configuration; all current names are handed
    /// to the name generator, and useRandomName picks between its random and type-based variants.
    /// </summary>
    protected CPreprocessSettings CreateNewPreprocessSettings(bool useRandomName)
    {
        SpecificPreprocessType preprocessType = SpecificPreprocessType.Filter;
        CPreprocessSettings newCProcessSettings = new CPreprocessSettings(preprocessType);
        newCProcessSettings.ConfigurationType = PreprocessConfigurationType.Default;

        // nieuwe naam kiezen
        List<string> names = new List<string>();
        foreach (CPreprocessSettings settings in m_cPreprocessSettingsListCopy) {
            names.Add(settings.Name);
        }
        if (useRandomName)
            newCProcessSettings.Name = IoMapForm.GetNewRandomName(names);
        else
            newCProcessSettings.Name = IoMapForm.GetNewName(preprocessType, names);
        
        return newCProcessSettings;
    }
    
    protected List<string> GetNames()
    {
        List<string> names = new List<string>();
        foreach (CPreprocessSettings settings in m_cPreprocessSettingsListCopy) {
            names.Add(settings.Name);
        }
        return names;
    }

    /// <summary>
    /// Returns the first clone whose name matches exactly, or null.
    /// </summary>
    protected CPreprocessSettings FindCPreprocessSettingsWithName(string name)
    {   
      return m_cPreprocessSettingsListCopy.Find(delegate(CPreprocessSettings a)
      {                 //elk object met naam x
        return a.Name == name;
      });

    }

    private void PreprocessingForm_Shown(object sender, EventArgs e)
    {
      toolStrip1.Focus();
    }

    private void listBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
        DeleteSelected();
    }

    /// <summary>
    /// Appends a counter to the resource prefix until unused: with prefix1 and prefix2 present it
    /// returns prefix3.
    /// </summary>
    private string GetDefaultName()
    {
      string prefix = IOManagerResources.PreprocessingDefaultName;
      string name = prefix + "1";
      int nr = 1;
      while (NameExists(name))
      {
        nr++;
        name = prefix + nr.ToString();
      }
      return name;
    }

    private bool NameExists(string name)
    {
      foreach (CPreprocessSettings settings in m_cPreprocessSettingsListCopy)
      {
        // Null entries are skipped; the match is case-sensitive.
        if (settings != null)
        {
          string settingsName = settings.Name;
          if (name.Equals(settingsName))
            return true;
        }
      }
      return false;
    }
                         
    // als de gebruiker de naam in de editbox veranderd
    void csettingslistbox_ChangedItemText(object sender, ChangedItemTextEventArgs e)
    {
      // Rename handler: the new text is accepted only if it is a valid name and no other clone
      // already has it.
      CPreprocessSettings settings = e.Item as CPreprocessSettings;
      if (settings != null)
      {
        bool changed = false;
        bool isValidName = IoMapForm.IsValidName(e.NewText);
        foreach (CPreprocessSettings ckey in m_cPreprocessSettingsListCopy)
        {
          // The item itself is excluded, so keeping the same name is accepted; the comparison is
          // case-sensitive, so Abc and abc can coexist.
          if (ckey != settings && ckey.Name.Equals(e.NewText))
          {
            changed = true;
          }
        }

        if (!changed && isValidName)
        {//naam OK?
          settings.Name = e.NewText;
          m_preprocessSettingsListBox.HideEditBox();
          // Remembered before DoSort because re-sorting moves the renamed item.
          CPreprocessSettings temp = m_preprocessSettingsListBox.SelectedItem as CPreprocessSettings;
          DoSort();
          m_preprocessSettingsListBox.SelectedItem = temp;
          m_preprocessSettingsListBox.Focus();
        }
        else
        {
          // On rejection the rename box reopens on the same row with the typed text, so the user
          // can correct it.
          m_preprocessSettingsListBox.ShowLabelEdit(e.Index);
          m_preprocessSettingsListBox.ChangeEditBoxText(e.NewText);
        }
      }
    }

    /// <summary>
    /// The list box is Sorted, so refreshing the CurrencyManager reorders items; if the selected
    /// index moved (renaming Z to A can move it from 2 to 0), the selection handler is called by
    /// hand so the grid and toolbar follow.
    /// </summary>
    protected void DoSort()
    {
      int selBefore = m_preprocessSettingsListBox.SelectedIndex;
      ( m_preprocessSettingsListBox.BindingContext[m_preprocessSettingsListBox.DataSource] as CurrencyManager).Refresh();
      int selAfter = m_preprocessSettingsListBox.SelectedIndex;
      if (selBefore != selAfter)
        ListBox_SelectedIndexChanged(m_preprocessSettingsListBox, EventArgs.Empty);
    }

    public CPreprocessSettings ReturnChecked()
    {
      // Null when nothing was added in this session or the added item was deleted again.
      return m_newlyCreatedPreprocessSettings;
    }

    private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (m_doNotSignalSelectedItemChanged)
            return;
        // When nothing is selected but items remain, such as after a delete, the last item is
        // selected.
        if (m_preprocessSettingsListBox.SelectedIndex < 0 && m_preprocessSettingsListBox.Items.Count > 0)
           m_preprocessSettingsListBox.SelectedItem = 
               m_preprocessSettingsListBox.Items[m_preprocessSettingsListBox.Items.Count -1];
        PreProcessingProperties();
        SetToolAndMenu();
    }

    private void addButtonItem_Click(object sender, EventArgs e)
    {
      // Adding is ignored while a rename is in progress.
      if (!m_preprocessSettingsListBox.EditBoxHidden) 
        return;
  
      CancelEdit();
      AddNewPreprocess();
    }

    private void AddNewPreprocess()
    {
        ObjectAdd(null);
    }

    /// <summary>
    /// A null argument means a brand-new item with a random name; clone and import pass a ready
    /// item.
    /// </summary>
    void ObjectAdd(CPreprocessSettings newPreprocess)
    {
        CPreprocessSettings newCPreprocessSettings;
        if (newPreprocess == null)
            newCPreprocessSettings = CreateNewPreprocessSettings(true);
        else
            newCPreprocessSettings = newPreprocess;

        m_doNotSignalSelectedItemChanged = true;
        // Detaching before the add makes the list box re-read the list on rebinding; from here the
        // plain list, not the BindingList, is the data source.
        m_preprocessSettingsListBox.DataSource = null;
        m_cPreprocessSettingsListCopy.Add(newCPreprocessSettings);  
        m_preprocessSettingsListBox.DataSource = m_cPreprocessSettingsListCopy;
        m_doNotSignalSelectedItemChanged = false;
        // Opens the rename box on the new item at once, which also disables the toolbar via
        // SetToolAndMenu.
        m_preprocessSettingsListBox.SelectAndShowLabelEdit(newCPreprocessSettings);
        PreProcessingProperties(newCPreprocessSettings);
        m_newlyCreatedPreprocessSettings = newCPreprocessSettings;
    }

    private void CloneSelected(object sender, EventArgs e)
    {
      CancelEdit();
      
      CPreprocessSettings tobeCloned = m_preprocessSettingsListBox.SelectedItem as CPreprocessSettings;
      if (tobeCloned == null)  return;

      CPreprocessSettings newCSettings = tobeCloned.Clone();
      List<string> names = GetNames(); // alle namen
      // The clone keeps the source's settings but gets a new name derived from its preprocess
      // type.
      newCSettings.Name = IoMapForm.GetNewName(newCSettings.SpecificPreprocessType, names);     
      ObjectAdd(newCSettings);      
    }

	/// <summary>
	/// Load handler; the rename event is hooked only after the list is bound and the grid is
	/// filled.
	/// </summary>
	protected void csettingslistbox_Load(object sender, EventArgs e)
	{
		FillCopyListBox();
		PreProcessingProperties();
		m_preprocessSettingsListBox.ChangedItemText += new ChangedItemTextHandler(
					csettingslistbox_ChangedItemText);
	}

	private void DeleteSelected(object sender, EventArgs e)
	{
		// The toolbar path closes the rename box first; the Delete key path in listBox_KeyDown
		// calls DeleteSelected() directly.
		HideEditBox();
		DeleteSelected();
	}

	private void HideEditBox()
	{
		m_preprocessSettingsListBox.HideEditBox();
	}

	private void DeleteSelected()
	{
		CPreprocessSettings selectedPreprocess = SelectedPreprocess;
		if (selectedPreprocess != null)
		{
			m_cPreprocessSettingsListCopy.Remove(selectedPreprocess);
			DoSort();
			// Deleting the session's new item means ReturnChecked then yields null.
			if (selectedPreprocess == m_newlyCreatedPreprocessSettings)
				m_newlyCreatedPreprocessSettings = null; 
		}
		else
			MessageBox.Show(this, IOManagerResources.LbSelectFirst);

		// Runs after a failed delete too, keeping the grid in step with the selection.
		PreProcessingProperties();
	}

	private void CancelEdit()
	{
		HideEditBox();
  }

  private void button4_Click(object sender, System.EventArgs e)
  {
    // Wired to buttonOk; Close raises FormClosing, where the result is decided.
    DialogCloseType = CloseType.OkPressed;
    this.Close();
  }

  private void button3_Click(object sender, System.EventArgs e)
  {
    DialogCloseType = CloseType.CancelPressed;
    this.Close();
  }

  /// <summary>
  /// DoCloseWork returning true cancels the close and keeps the dialog open; otherwise the recorded
  /// button sets DialogResult.
  /// </summary>
  protected override void OnFormClosing(FormClosingEventArgs e)
  {
    base.OnFormClosing(e);

    bool okPressed = (DialogCloseType == CloseType.OkPressed);

    if (DoCloseWork(okPressed))
      e.Cancel = true;
    else 
    {
      if (DialogCloseType == CloseType.OkPressed)
        this.DialogResult = DialogResult.OK;
      else
        this.DialogResult = DialogResult.Cancel;
    }

    DialogCloseType = CloseType.Other;
    }

	/// <summary>
	/// Vraag aan de gebruiker of hij de wijzigingen wil opslaan
	/// </summary>
	private MsgResult AskForSaveChanges()
	{
		string txt = IOManagerResources.AvSaveChanges;
		string caption = IOManagerResources.AvIoMap;
		DialogResult res = MessageBox.Show(this,
			txt,
			caption,
			MessageBoxButtons.YesNoCancel);

		// Escape or the box's close button yields Cancel, which maps to CancelPressed.
		if (res == DialogResult.Yes)
			return MsgResult.YesPressed;
		else if (res == DialogResult.No)
			return MsgResult.NoPressed;
		else
			return MsgResult.CancelPressed;
	}

    /// <summary>
    /// Returns true when the caller must stop at once with returnValue: No gives false (close
    /// without saving) and Cancel gives true (stay open). Yes sets askAboutChanges, so later calls
    /// return false without asking and the caller goes on to save.
    /// </summary>
    private bool AskForSave(ref bool askAboutChanges, ref bool returnValue)
    {
        if (!askAboutChanges)
		{
			MsgResult msgResult = AskForSaveChanges();

			if (msgResult == MsgResult.NoPressed)
			{
				returnValue = false;
				return true;
			}
			else if (msgResult == MsgResult.CancelPressed)
			{
				returnValue = true;
				return true;
			}
			//else yes pressed -> proceed to save data
			else
			{
				returnValue = false;
				askAboutChanges = true;
			}
		}
		return false;
	}

    /// <summary>
    /// Returns true to keep the dialog open. OK skips all comparison and saves; any other close
    /// looks for the first difference, asks once, and then saves, discards or stays open.
    /// </summary>
    private bool DoCloseWork(bool saveWithoutAsking)
    {
        CancelEdit();
        bool returnValue = false;

        bool askAboutChanges = saveWithoutAsking;

		if (!saveWithoutAsking)
		{
            // Only acts as owner document for serializing both versions into comparable XML.
            XmlDocument dummyDoc = new XmlDocument();

            for(int i = 0; i < m_cPreprocessSettingsListCopy.Count; i++)
            {
                CPreprocessSettings settingsCopy = m_cPreprocessSettingsListCopy[i];
                CPreprocessSettings initialSettings = m_clonedCPreprocessSettingsList.Find(delegate(CPreprocessSettings checkMatch)
                {
                    //elk object met naam x
                    return checkMatch.Name == settingsCopy.Name;
                });
                // No original with this name means the item is new or was renamed.
                if (initialSettings == null)
                {
                    // de setting kan nieuw zijn of een naam change
                    if (AskForSave(ref askAboutChanges, ref returnValue))
                        return returnValue;
                }
                else
                {
					XmlElement initElem = initialSettings.SaveToXml(dummyDoc);
                    XmlElement newElem = settingsCopy.SaveToXml(dummyDoc);
                    // Changes are found by comparing the serialized XML text of both versions.
                    if (initElem.OuterXml != newElem.OuterXml)
                    {
                        if (AskForSave(ref askAboutChanges, ref returnValue))
                            return returnValue;
                    }
                }
            }
            // heeft de gebruiker namen verandert?
            for (int i = 0; i < m_clonedCPreprocessSettingsList.Count; i++)
            {
                // The second pass catches originals that were deleted or renamed, which the first
                // pass cannot see.
                CPreprocessSettings initSettingsOriginal = m_clonedCPreprocessSettingsList[i];
				CPreprocessSettings copyWithSameName = m_cPreprocessSettingsListCopy.Find(delegate(CPreprocessSettings checkMatch)
				{
					//elk object met naam x
					return checkMatch.Name == initSettingsOriginal.Name;
				});
				if (copyWithSameName == null)
				{
					// niet aanwezig dus ook gewijzigd
					if (AskForSave(ref askAboutChanges, ref returnValue))
						return returnValue;
				}
				else
				{
					XmlElement initElem = initSettingsOriginal.SaveToXml(dummyDoc);
                    XmlElement newElem = copyWithSameName.SaveToXml(dummyDoc);
					if (initElem.OuterXml != newElem.OuterXml)
					{
						if (AskForSave(ref askAboutChanges, ref returnValue))
							return returnValue;
					}
				}
			}
			// Nothing differed, so the dialog closes without writing anything back.
			if (!askAboutChanges)
                return false;
		}

		// Show the changes in the Preprocessing list
		m_gotTheMsg = true;
        // Every public entry is removed first, so deleted and renamed items leave the dictionary.
        List<string> keysToRemove = new List<string>();
        foreach(KeyValuePair<string, CPreprocessSettings> kvp in m_ioMapForm.PreprocessSettingsDictionary)
        {
          if (kvp.Value.IsPublic)
            keysToRemove.Add(kvp.Key);
        }

        foreach (string s in keysToRemove)
            m_ioMapForm.PreprocessSettingsDictionary.Remove(s);

		foreach (CPreprocessSettings settings in m_cPreprocessSettingsListCopy)
		{
            // Keyed by name; this overwrites any non-public entry with the same name, and among
            // clones sharing a name the last one wins.
            m_ioMapForm.PreprocessSettingsDictionary[settings.Name] = settings;
		}
        // Always false on this path, so the dialog closes.
        return returnValue;
    }

    protected void PreProcessingProperties(CPreprocessSettings preprocessSettings)
    {
      // Relies on InitializePropertyGrid having set a PreprocessingViewObject as the grid's
      // object.
      PreprocessingViewObject pvo = m_propGrid.SelectedObject as PreprocessingViewObject;

      if (pvo.Settings == preprocessSettings)      // als het zelfde object is de constructor/implementatie niet opnieuw instellen
        return;

      pvo.Settings = preprocessSettings;

      bool show = pvo.Settings != null && pvo.Settings.SpecificPreprocessType != 0;   // geen instellingen voor "geen preprocessing"

      // Hidden for null or a zero-valued preprocess type, so an empty grid is never shown.
      m_propGrid.Visible = show;
      if (show)
      {   
        m_propGrid.Refresh();
      }
    }

    protected void PreProcessingProperties()
    {
      PreProcessingProperties(SelectedPreprocess);
    }

    /// <summary>
    /// Reaches into the grid's non-public doccomment object, marks it user-sized, sets its size to
    /// the grid width by the given height, and forces a layout. If any of these members is missing
    /// it returns silently and the default layout stays.
    /// </summary>
    protected void SetPropertyGridHeightTo(int heightToBeSetTo)
    {
        Type type = m_propGrid.GetType();
        System.Reflection.FieldInfo fi = type.GetField("doccomment", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        if (fi == null)
            return;

        Object doccomment = fi.GetValue(m_propGrid);
        Type docCommentType = doccomment.GetType();

        System.Reflection.FieldInfo fi2 = docCommentType.GetField("userSized", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        if (fi2 == null)
            return;
        fi2.SetValue(doccomment, true);

        System.Reflection.PropertyInfo fi3 = docCommentType.GetProperty("Size");
        if (fi3 == null)
            return;
        Size sz = new Size(m_propGrid.Width, heightToBeSetTo);
        fi3.SetValue(doccomment, sz, null);

        System.Reflection.MethodInfo fi4 = type.GetMethod("OnLayoutInternal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        if (fi4 == null)
            return;
        fi4.Invoke(m_propGrid, new Object[] { true });
    }

    private void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        // Refreshes the whole grid when the changed property is one of the three listed or has
        // Stop or Pass in its name, so the other displayed values are redrawn.
        if (e.ChangedItem.PropertyDescriptor.Name == "SpecificPreprocessType"
            || e.ChangedItem.PropertyDescriptor.Name == "Implementation"
            || e.ChangedItem.PropertyDescriptor.Name == "PreprocessConfigurationType"
            || e.ChangedItem.PropertyDescriptor.Name.Contains("Stop")
            || e.ChangedItem.PropertyDescriptor.Name.Contains("Pass")
            || e.ChangedItem.PropertyDescriptor.Name.Contains("Stop"))

            m_propGrid.Refresh();
    }

    private void splitContainer1_Resize(object sender, EventArgs e)
    {
      // The owner-drawn list box is repainted whenever its panel resizes.
      m_preprocessSettingsListBox.Invalidate();
    }

    private void importButton_Click(object sender, EventArgs e)
    {
      CancelEdit();

      // A new FileDialog
      OpenFileDialog openFileDialog = new OpenFileDialog();

      // Fields
      openFileDialog.DefaultExt = "fil";
      // The filter text comes from the shared GuiStrings table; .fil is the default extension.
      openFileDialog.Filter = GuiStrings.Get("FilterFileFilter");
      openFileDialog.AddExtension = true;
      openFileDialog.Title = m_importButton.ToolTipText;

      // Test result.
      if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
      {
        try
        {
          // Read in .fil file
          FilterConfiguration config =
            new FilterConfiguration();

          try
          {
            config.LoadFromFile(openFileDialog.FileName);
          }
          catch (System.IO.FileFormatException fe)
          {
            // A format error shows the message and stops; any other failure falls to the outer
            // catch.
            MessageBox.Show(fe.Message, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            openFileDialog.Dispose();
            return;
          }

          var newCSettings = new CPreprocessSettings(config);

          List<string> names = GetNames(); // alle namen
          bool isDuplicate = names.Contains(newCSettings.Name);

          bool isValidName = IoMapForm.IsValidName(newCSettings.Name);
          // A duplicate name gets a variant derived from itself, while an invalid but unique name
          // is replaced by a type-based one.
          if (isDuplicate || !isValidName)
            newCSettings.Name = isDuplicate ? IoMapForm.GetNewName(newCSettings.Name, names)
                                            : IoMapForm.GetNewName(newCSettings.SpecificPreprocessType, names);

          ObjectAdd(newCSettings);
        }
        catch (Exception excep)
        {
          // Any other failure while loading or adding shows its message and leaves the list
          // unchanged unless ObjectAdd already ran.
          MessageBox.Show(excep.Message);
        }
      }
      openFileDialog.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        // Frees the designer components container when the form is disposed.
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls: a sorted, owner-drawn, editable list box with a toolbar on the left and
    /// the property grid with OK and Cancel on the right, with Load and Shown wired to this form's
    /// handlers.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreprocessingForm));
      this.label1 = new System.Windows.Forms.Label();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.m_preprocessSettingsListBox = new EditableListBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.m_addButtonItem = new System.Windows.Forms.ToolStripButton();
      this.m_cloneButtonItem = new System.Windows.Forms.ToolStripButton();
      this.m_deleteButtonItem = new System.Windows.Forms.ToolStripButton();
      this.m_importButton = new System.Windows.Forms.ToolStripButton();
      this.panel3 = new System.Windows.Forms.Panel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.buttonOk = new System.Windows.Forms.Button();
      this.button3 = new System.Windows.Forms.Button();
      this.m_propGrid = new System.Windows.Forms.PropertyGrid();
      this.button1 = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.m_preprocessSettingsListBox);
      this.splitContainer1.Panel1.Controls.Add(this.panel2);
      this.splitContainer1.Panel1.Controls.Add(this.panel3);
      this.splitContainer1.Panel1.Resize += new System.EventHandler(this.splitContainer1_Resize);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.m_propGrid);
      this.splitContainer1.Panel2.Controls.Add(this.panel1);
      // 
      // listBox1
      // 
      this.m_preprocessSettingsListBox.AllowLabelEdit = true;
      resources.ApplyResources(this.m_preprocessSettingsListBox, "listBox1");
      this.m_preprocessSettingsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.m_preprocessSettingsListBox.FormattingEnabled = true;
      this.m_preprocessSettingsListBox.Name = "listBox1";
      this.m_preprocessSettingsListBox.Sorted = true;
      this.m_preprocessSettingsListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
      this.m_preprocessSettingsListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_KeyDown);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.toolStrip1);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // toolStrip1
      // 
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addButtonItem,
            this.m_cloneButtonItem,
            this.m_deleteButtonItem,
            this.m_importButton});
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.TabStop = true;
      // 
      // addButtonItem
      // 
      this.m_addButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_addButtonItem.Image = IOManagerResources.IconNew;
      resources.ApplyResources(this.m_addButtonItem, "addButtonItem");
      this.m_addButtonItem.Name = "addButtonItem";
      this.m_addButtonItem.Click += new System.EventHandler(this.addButtonItem_Click);
      // 
      // cloneButtonItem
      // 
      this.m_cloneButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_cloneButtonItem.Image = IOManagerResources.IconClone;
      resources.ApplyResources(this.m_cloneButtonItem, "cloneButtonItem");
      this.m_cloneButtonItem.Name = "cloneButtonItem";
      this.m_cloneButtonItem.Click += new System.EventHandler(this.CloneSelected);
      // 
      // deleteButtonItem
      // 
      this.m_deleteButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_deleteButtonItem.Image = IOManagerResources.IconDelete;
      resources.ApplyResources(this.m_deleteButtonItem, "deleteButtonItem");
      this.m_deleteButtonItem.Name = "deleteButtonItem";
      this.m_deleteButtonItem.Click += new System.EventHandler(this.DeleteSelected);
      // 
      // importButton
      // 
      resources.ApplyResources(this.m_importButton, "importButton");
      this.m_importButton.Name = "importButton";
      this.m_importButton.Click += new System.EventHandler(this.importButton_Click);
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.label1);
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.buttonOk);
      this.panel1.Controls.Add(this.button3);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new System.EventHandler(this.button4_Click);
      // 
      // button3
      // 
      resources.ApplyResources(this.button3, "button3");
      this.button3.Name = "button3";
      this.button3.UseVisualStyleBackColor = true;
      this.button3.Click += new System.EventHandler(this.button3_Click);
      // 
      // propGrid
      // 
      resources.ApplyResources(this.m_propGrid, "propGrid");
      this.m_propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
      this.m_propGrid.Name = "propGrid";
      this.m_propGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.m_propGrid.ToolbarVisible = false;
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.Name = "button1";
      this.button1.UseVisualStyleBackColor = true;
      // 
      // PreprocessingForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.splitContainer1);
      this.MinimizeBox = false;
      this.Name = "PreprocessingForm";
      this.Load += new System.EventHandler(this.csettingslistbox_Load);
      this.Shown += new System.EventHandler(this.PreprocessingForm_Shown);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Why the dialog is closing: Other covers every close not started by the OK or Cancel button.
    /// </summary>
    private enum CloseType : int
    {
      Other = 0,
      OkPressed = 1,
      CancelPressed = 2,
    }

    /// <summary>
    /// The user's answer to the save prompt, as mapped by AskForSaveChanges.
    /// </summary>
    private enum MsgResult : int
    {
      NoPressed = 0,
      YesPressed = 1,
      CancelPressed = 2,
    }
  }
}
