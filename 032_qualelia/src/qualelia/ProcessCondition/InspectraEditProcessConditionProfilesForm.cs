/*
 * Lets the user edit the configured process condition profiles on working copies, and writes the
 * edits back only when the dialog closes with the user's approval. On load, each configured
 * process condition profile is cloned through an XML save and load, and the original and copy
 * pairs are kept in two reference maps. Each copy is also registered with a local protection
 * manager under its original's scheme. Add, clone, rename, delete and import change only the bound
 * list of copies. OnFormClosing calls ApplyChanges, which compares copies with originals as
 * serialized XML, asks whether to save unless OK was pressed, then updates changed originals in
 * place, removes deleted ones, adds new ones and refreshes each process condition module. Import
 * and export go through a separate cached profile list, which the form's profile manager members
 * expose so the import dialog can add to it before the bound list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Utility.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Protection;

namespace qualelia.ProcessCondition
{
    /// <summary>
    /// Implements the profile manager interfaces so the import dialog can be handed this form in
    /// InitFromDat; the list members of those interfaces work on cachedProfiles, not on the
    /// configuration's profiles.
    /// </summary>
    class InspectraEditProcessConditionProfilesForm : Form, IProfileManager, IProtectableElementsManager, IProfileGetter
    {
        /// <summary>
        /// Source of the configured profiles, of profile add and remove, and of the module lookups
        /// used when deleting and applying.
        /// </summary>
        protected IoConfigurationManager ioConfig;
        protected ProtectionPanel protectionPanel;
        /// <summary>
        /// Local protection manager for the copies: fillProfilesList registers each copy with its
        /// original's scheme, and clone, export and GetProtectionScheme consult it; its schemes
        /// reach the configuration only for profiles that ApplyChanges adds.
        /// </summary>
        protected CProtectedElementsOnlyProtectionManager protectionManager;
        /// <summary>
        /// Told through iome() after changes have been applied.
        /// </summary>
        internal InspectraProfilesManager profilesManager;
        /// <summary>
        /// Its configuration supplies the protection schemes, and DeleteSelectedProfile compares a
        /// profile's users against it.
        /// </summary>
        protected ProcessConditionModule module;
        /// <summary>
        /// When set, Shown adds a new profile and opens its name for editing.
        /// </summary>
        protected bool addProfileOnShow;

        protected cytaRio.Shared.Inspectra.InspectraProcessConditionProfile createdProfile; // profile created in dialog
        protected cytaRio.Shared.Inspectra.InspectraProcessConditionProfile selectedCopy; // profile selected in dialog
        /// <summary>
        /// Matched by reference against the configured originals in fillProfilesList; a match
        /// selects its copy, otherwise the first list item is selected.
        /// </summary>
        protected cytaRio.Shared.Inspectra.InspectraProcessConditionProfile requestedProfile; // profile asked by caller

        /// <summary>
        /// Filled once in fillProfilesList and not changed afterwards; profiles added, cloned or
        /// imported later have no entry, which is how ApplyChanges tells new profiles from edited
        /// ones.
        /// </summary>
        private Dictionary<InspectraProcessConditionProfile, InspectraProcessConditionProfile> originalToCopy;    // originalProfiles copiedProfiles mapping
        /// <summary>
        /// Lets DeleteSelectedProfile find the original of a copy to ask which modules use it; a
        /// copy without an entry was created in this dialog.
        /// </summary>
        private Dictionary<InspectraProcessConditionProfile, InspectraProcessConditionProfile> copyToOriginal;    // copiedProfiles originalProfiles mapping

        protected InspectraEditableProcessConditionTableControl tableControl;

        /// <summary>
        /// Set to true only at the end of an applied ApplyChanges; a discarded or unchanged close
        /// leaves it false.
        /// </summary>
        public bool ProfilesChanged;

        private int lastSelectedIndex;
        /// <summary>
        /// True while the list's DataSource is detached and rebound, so
        /// profilesList_SelectedIndexChanged ignores the selection events raised while ProfileList
        /// is null or being rebuilt.
        /// </summary>
        private bool updatingDataSource = false;

        /// <summary>
        /// Records which button started the close so OnFormClosing knows whether OK was pressed;
        /// Other covers closes started by neither button, such as the window's close box.
        /// </summary>
        enum CloseAction
        {
            Other,
            Ok,
            Cancel,
        }

        /// <summary>
        /// Reset to Other after every closing attempt, so a close that was vetoed does not leave a
        /// stale Ok for the next one.
        /// </summary>
        private CloseAction closeAction = CloseAction.Other;

        /// <summary>
        /// Chooses the source GetProtectionScheme reads: the configuration while importing
        /// (CacheProfiles(true)), the local protection manager while exporting
        /// (CacheProfiles(false)).
        /// </summary>
        private bool useConfigurationProtection;
        /// <summary>
        /// Snapshot of the bound list used during import and export; null until CacheProfiles first
        /// runs, and emptied by RestoreProfiles after an import.
        /// </summary>
        private List<ProfileBase> cachedProfiles;

        /// <summary>
        /// Fields are stored before InitializeComponent so CreateProtectionPanel can read
        /// module.Configuration. The setup steps then run in a fixed order: the protection panel
        /// needs tabControl1 from the designer code, AdjustTabSettings needs the table control
        /// created just before it, and UpdateExportButton copies the image that SetImageIcons gave
        /// the current-profile item. The list is only filled on Load, so UpdateExportButton here
        /// sees no data source and disables export.
        /// </summary>
        internal InspectraEditProcessConditionProfilesForm(InspectraProfilesManager newProfList, IoConfigurationManager ioCfg,
            ProcessConditionModule mod, bool addNewProfile, InspectraProcessConditionProfile selectedProfile)
        {
            // -1 means no item has been selected yet.
            lastSelectedIndex = -1;
            requestedProfile = selectedProfile;
            ioConfig = ioCfg;
            profilesManager = newProfList;
            module = mod;
            addProfileOnShow = addNewProfile;

            originalToCopy = new Dictionary<InspectraProcessConditionProfile, InspectraProcessConditionProfile>();
            copyToOriginal = new Dictionary<InspectraProcessConditionProfile, InspectraProcessConditionProfile>();

            InitializeComponent();
            SetDialogIcon();
            CreateProtectionPanel();
            CreateTableControl();
            InitializeToolStrip();
            AdjustTabSettings();
            UpdateExportButton();
            SetTabOrder();
        }

        private void SetDialogIcon()
        {
            // The icon is only set when the main window instance exists; otherwise the form keeps
            // its designer icon.
            if (MainForm.Instance == null)
                return;

            ImageList.ImageCollection smallImacgeList = SignalTreeImageList.List.Images;
            int imageIndex = iocalf.ioca(ModuleType.InspectraProcessCondition);

            // The index from iocalf.ioca is range checked against the image list; a negative or
            // too large index leaves the icon unchanged.
            if (imageIndex >= 0 && imageIndex < smallImacgeList.Count)
            {
                IntPtr icon = ((Bitmap)smallImacgeList[imageIndex]).GetHicon();
                this.Icon = System.Drawing.Icon.FromHandle(icon);
            }
        }

        private void AdjustTabSettings()
        {
            // The table control made in CreateTableControl becomes the content of the only tab
            // page added here, which is then selected.
            inputsTabPage = new TabPageEx(IOManagerResources.Inputs, tableControl, -1);
            tabControl1.TabPages.Add(inputsTabPage);
            tabControl1.SelectedIndex = 0;            
            TabControlStyle.Style(tabControl1);
            tabControl1.BackColor = SystemColors.ButtonFace;
            tabControl1.AllowDragReorder = false;
        }

        private void CreateTableControl()
        {
            tableControl = new InspectraEditableProcessConditionTableControl();
        }

        private void CreateProtectionPanel()
        {
            protectionManager = new CProtectedElementsOnlyProtectionManager(module.Configuration);
            // Reparents tabControl1: it is taken out of its designer parent, a ProtectionPanel
            // takes its place with the same bounds and dock style, and the tab control then fills
            // that panel. The bounds are read before removal and the dock is copied before
            // tabControl1 is set to Fill; swapping those steps would give the panel the wrong
            // layout.
            Control control = tabControl1.Parent;
            Rectangle bounds = tabControl1.Bounds;
            control.Controls.Remove(tabControl1);

            protectionPanel = new ProtectionPanel(protectionManager, null);
            protectionPanel.Dock = tabControl1.Dock;
            protectionPanel.Bounds = bounds;
            tabControl1.Dock = DockStyle.Fill;
            protectionPanel.Controls.Add(tabControl1);
            control.Controls.Add(protectionPanel);
            protectionPanel.Visible = true;
        }

        private void InitializeToolStrip()
        {
            this.SetImageIcons();
            addButtonItem.ToolTipText = IOManagerResources.AddProfileToolTip;
            cloneButtonItem.ToolTipText = IOManagerResources.CloneProfileToolTip;
            DeleteButtonItem.ToolTipText = IOManagerResources.DeleteProfileToolTip;
        }

        private void SetImageIcons()
        {
            // Images are taken from the main window's tool image list by fixed index.
            exportButton.Image = MainForm.Instance.ToolImages.Images[14];
            exportCurrentProfileItemToIO.Image = MainForm.Instance.ToolImages.Images[3];
            // Tag 3 is the export mode this item passes to ExportProfiles, where 3 means the given
            // list is exported without the selection dialog.
            exportCurrentProfileItemToIO.Tag = 3;
            importButton.Image = MainForm.Instance.ToolImages.Images[13];
        }

        // export button takes over the current profile export option
        private void UpdateExportButton()
        {
            Profiler.ReadProfileInt("IOManager", "InspectraProfileExportMode", 0);

            // The split button's face is made a copy of the current-profile item, Tag included, so
            // a click on the face runs exportButton_ButtonClick with mode 3.
            ToolStripItem currentProfileItemToIO = exportCurrentProfileItemToIO;

            exportButton.Tag = currentProfileItemToIO.Tag;
            exportButton.Image = currentProfileItemToIO.Image;
            exportButton.Text = currentProfileItemToIO.Text;
            // Export is enabled only when the bound list holds at least one profile; before
            // fillProfilesList binds it, ProfileList is null, so export stays disabled.
            var bool_enabled_export = (ProfileList != null && ProfileList.Count > 0);
            exportButton.Enabled = bool_enabled_export;
        }

        private void SetTabOrder()
        {
            // button3 is the Cancel button; it is wired to buttonCancel_Click.
            profilesList.TabIndex = 0;
            splitContainer1.TabIndex = 1;
            tabControl1.TabIndex = 2;
            buttonOk.TabIndex = 3;
            button3.TabIndex = 4;
        }

        public BindingList<InspectraProcessConditionProfile> ProfileList
        {
            get
            {
                // Returns null whenever the DataSource is not a BindingList of process condition
                // profiles, for instance while add_new_profile or RestoreProfiles have detached
                // it.
                if (profilesList != null)
                    return profilesList.DataSource as BindingList<InspectraProcessConditionProfile>;
                return null;
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Listbox events
        /////////////////////////////////////////////////////////////////////
        private void InspectraEditProcessConditionProfilesForm_Load(object sender, EventArgs e)
        {
            // The list must be filled before UpdateSelectedInfo so the table shows the initially
            // selected copy.
            fillProfilesList();
            UpdateSelectedInfo(); 
            profilesList.ChangedItemText += profilesList_ChangedItemText;

            panel1.BringToFront();
            panel1.SendToBack();
        }

        private void InspectraEditProcessConditionProfilesForm_Shown(object sender, EventArgs e)
        {
            // Adding on Shown rather than in the constructor means the list is already filled and
            // visible when the new profile's name editor opens.
            if (addProfileOnShow)
                add_new_profile();            
        }

        private InspectraProcessConditionProfile getCurrentProfile()
        {
            // Null when nothing is selected.
            return profilesList.SelectedItem as InspectraProcessConditionProfile;
        }

        private void profilesList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteSelectedProfile();
        }

        // fills the profilesList with copies of the configured profiles
        private void fillProfilesList()
        {
            // Without a configuration the list stays unbound, so ProfileList stays null and the
            // form shows no profiles.
            IoSystemConfiguration configuration = module.Configuration;
            if (configuration == null)
                return;
            // Clears earlier registrations so the local manager only knows the copies made here.
            protectionManager.ClearProtection();

            BindingList<InspectraProcessConditionProfile> bindingList =
                new BindingList<InspectraProcessConditionProfile>();

            // One XmlDocument serves as owner for all the saved elements; it is never saved
            // itself.
            var doc = new XmlDocument();
            List<ProfileBase> profiles = ioConfig.GetInspectraProfiles(ProfileBaseType.ProcessCondition, true);

            for (int i = 0; i < profiles.Count; i++)
            {
                InspectraProcessConditionProfile original = profiles[i] as InspectraProcessConditionProfile;
                // Entries of other profile types are skipped and get no copy or map entry.
                if (original == null)
                    continue;

                // Each copy is made by saving the original to XML and loading that into a new
                // profile, so edits in the dialog act on a separate object until ApplyChanges
                // writes them back.
                XmlElement elem = original.SaveToXml(doc);
                InspectraProcessConditionProfile id = new InspectraProcessConditionProfile();
                id.LoadFromXml(elem);
                bindingList.Add(id);

                if (requestedProfile == original)
                    selectedCopy = id;

                // Dictionary.Add throws on a key already present, so each original may occur only
                // once in the list returned by GetInspectraProfiles.
                originalToCopy.Add(original, id);
                copyToOriginal.Add(id, original);

                // Protection is registered on the copy, so IsProtected and GetProtectionScheme
                // answer for the objects the list actually holds.
                CProtectionScheme scheme = configuration.GetProtectionScheme(original);
                if (scheme != null)
                    protectionManager.AddProtectedElement(id, scheme.Clone());

                // The copy is marked unlocked when its original is; for a locked original the copy
                // keeps whatever LoadFromXml gave it.
                if (original.Unlocked)
                    id.Unlocked = true;
            }

            profilesList.DataSource = bindingList;
            // With no profiles nothing is selected; otherwise the copy of the requested profile is
            // selected, or else the first item.
            if (profilesList.Items.Count > 0)
            {
                if (selectedCopy != null)
                    profilesList.SelectedItem = selectedCopy;
                else
                    profilesList.SelectedItem = profilesList.Items[0];
            }
            profilesList.Refresh();
            UpdateExportButton();
        }

        // creates a new profile
        private InspectraProcessConditionProfile CreateProfile()
        {
            // New profiles are public and get the first free default name.
            return new InspectraProcessConditionProfile() { ProfileName = this.CreateProfileName(), IsPublic = true };
        }

        // creates a new profile name
        private String CreateProfileName()
        {
            // Tries the resource prefix followed by 1, 2, 3 and so on, and returns the first name
            // no listed profile has. With prefix P and profiles P1 and P2 present it returns P3;
            // with only P2 present it returns P1. It reads ProfileList, so it must run while the
            // list is bound.
            String profname = IOManagerResources.NewProfileName;
            String name = profname + "1";
            int idx = 1;
            while (ProfileNameExists(name))
            {
                ++idx;
                name = profname + idx.ToString();
            }
            return name;
        }

        // check if the profile name already exists
        private bool ProfileNameExists(String name)
        {
            // Compares with string.Equals, so the match is exact and case sensitive: P1 and p1
            // count as different names. Null entries are skipped.
            foreach (InspectraProcessConditionProfile it in ProfileList)
            {
                if (it != null && it.ProfileName.Equals(name))
                    return true;
            }
            return false;
        }

        // profile name changed > check uniqueness and change
        private void profilesList_ChangedItemText(object sender, ChangedItemTextEventArgs e)
        {
            // A rename is accepted only when the new text is non-empty and no other profile has
            // it. The edited profile itself is left out of the check, so keeping the same name is
            // accepted. Example: renaming A to the name of an existing B reopens the editor on A
            // showing B, so the user can correct it.
            if (e.Item is InspectraProcessConditionProfile itemClicked)
            {
                bool found = false;
                foreach (InspectraProcessConditionProfile it in ProfileList)
                {
                    if (it != itemClicked && it.ProfileName.Equals(e.NewText))
                        found = true;
                }
                if (e.NewText.Length > 0 && !found)
                {
                    itemClicked.ProfileName = e.NewText;
                    profilesList.HideEditBox();
                    // The selection is captured before the binding refresh and set back
                    // afterwards, so the renamed profile stays selected and the list keeps focus.
                    InspectraProcessConditionProfile prof = profilesList.SelectedItem as InspectraProcessConditionProfile;

                    refreshListBox();

                    // select it!
                    profilesList.SelectedItem = prof;
                    profilesList.Focus();
                }
                else
                {
                    profilesList.ShowLabelEdit(e.Index);
                    profilesList.ChangeEditBoxText(e.NewText);
                }
            }
        }

        // refresh the listbox
        private void refreshListBox()
        {
            ((CurrencyManager)profilesList.BindingContext[profilesList.DataSource]).Refresh();
        }

        public InspectraProcessConditionProfile GetCreatedProfile()
        {
            // Holds the latest profile made by add or clone in this dialog; DeleteSelectedProfile
            // sets it back to null when that profile is deleted.
            return createdProfile;
        }

        /////////////////////////////////////////////////////////////////////
        // Profile list buttons events
        /////////////////////////////////////////////////////////////////////

        // new button pressed to add a new profile
        private void addButton_Click(object sender, EventArgs e)
        {
            // Any open name editor is closed before the new profile is added.
            this.EndLabelEdit(false);
            add_new_profile();
        }

        // create a new profile entry
        private InspectraProcessConditionProfile add_new_profile()
        {
            // Creating the profile first lets CreateProfileName read ProfileList while it is still
            // bound.
            InspectraProcessConditionProfile prof = this.CreateProfile();
            BindingList<InspectraProcessConditionProfile> profiles = profilesList.DataSource as BindingList<InspectraProcessConditionProfile>;

            // suppress selection handling while the data source is rebound
            updatingDataSource = true;
            // Detaching and rebinding makes the control read the list again, now with the new
            // item.
            profilesList.DataSource = null;
            profiles.Add(prof);
            profilesList.DataSource = profiles;
            updatingDataSource = false;

            // The new profile is selected with its name editor open. createdProfile is updated on
            // every add, clones included, and the profile is returned so a clone can load data
            // into it.
            profilesList.SelectAndShowLabelEdit(prof);
            UpdateSelectedInfo();
            createdProfile = prof;
            UpdateExportButton();
            return prof;
        }

        // CLONE button pressed: create a new profile entry using current profile data!
        private void cloneButton_Click(object sender, EventArgs e)
        {
            this.EndLabelEdit(false);
            // Nothing happens without a selection.
            InspectraProcessConditionProfile prof = profilesList.SelectedItem as InspectraProcessConditionProfile;
            if (prof == null)
                return;

            // If profile is sealed and not unlocked, do nothing..just return
            if (protectionManager.IsProtected(prof) && !prof.Unlocked)
                return;
            // The selected profile is saved to XML and loaded into a freshly added profile; the
            // second LoadFromXml argument is passed as true here, unlike in fillProfilesList.
            XmlDocument doc = new XmlDocument();
            XmlElement elem = prof.SaveToXml(doc);

            add_new_profile().LoadFromXml((XmlNode)elem, true);
            // Called again after loading so the table shows the cloned content instead of the
            // empty new profile that add_new_profile displayed.
            UpdateSelectedInfo();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // The name editor is closed before the selected profile is removed.
            HideEditControls();
            DeleteSelectedProfile();
        }

        // used to hide the edit boxes
        private void HideEditControls()
        {
            profilesList.HideEditBox();
        }

        // remove button: remove the selected profile entry from the list
        private void DeleteSelectedProfile()
        {
            // Removes only the copy from the bound list; the original stays in the configuration
            // until ApplyChanges removes it.
            InspectraProcessConditionProfile profSelected = profilesList.SelectedItem as InspectraProcessConditionProfile;
            if (profSelected != null)
            {
                string strError = null;
                string caption = IOManagerResources.DeleteProfileCaption;

                // Only profiles with an original are checked for use by modules; profiles created
                // in this dialog are removed without a question.
                if (copyToOriginal.ContainsKey(profSelected))
                {
                    List<iocalv> modules = this.ioConfig.ioca(copyToOriginal[profSelected]);

                    // The question depends on which modules use the original: only this module,
                    // this and others, or only others; with no users, strError stays null and the
                    // profile is removed at once. Example: a list holding this module and one
                    // other picks the second question.
                    if (modules.Contains(this.module) && modules.Count == 1)
                    {
                        strError = IOManagerResources.ProfileUsedByThisModuleQuestion;
                    }
                    else if (modules.Contains(this.module) && modules.Count > 1)
                    {
                        strError = IOManagerResources.ProfileUsedByThisAndOtherModulesQuestion;
                    }
                    else if (modules.Count > 0)
                    {
                        strError = IOManagerResources.ProfileUsedByOtherModulesQuestion;
                    }
                }

                if (strError == null)
                {
                    ProfileList.Remove(profSelected);
                    if (createdProfile == profSelected)
                        createdProfile = null;

                    refreshListBox();
                }
                else
                {
                    // Only a Yes answer removes a profile that modules use; No keeps it.
                    if (MessageBox.Show(this, strError, caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        ProfileList.Remove(profSelected);
                        if (createdProfile == profSelected)
                            createdProfile = null;
                        refreshListBox();
                    }
                }
            }
            else
            {
                MessageBox.Show(this, IOManagerResources.NoProfileSelected);
            }

            // Runs in every case, so the table and the export button follow the new selection and
            // list size.
            UpdateSelectedInfo();
            UpdateExportButton();
        }

        // Profile Selected > update selected profile and table with inputs
        private void UpdateSelectedInfo()
        {
            // Loads the selected profile into the table and enables it; with no selection the
            // table is cleared and disabled, and the protection panel is left as it was.
            InspectraProcessConditionProfile prof = profilesList.SelectedItem as InspectraProcessConditionProfile;
            if (prof != null)
            {
                tableControl.ProcessConditionControl.LoadInputs(prof);
                tableControl.ProcessConditionControl.Enabled = true;

                protectionPanel.iomb(prof);
            }
            else
            {
                tableControl.ProcessConditionControl.LoadInputs(null);
                tableControl.ProcessConditionControl.Enabled = false;
            }
        }

        // the selected index is changed
        private void profilesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the data source is being rebound.
            if (updatingDataSource)
                return;

            // When the selection is lost but items remain, the last item is selected; that raises
            // this event again, which then takes the other branch. Example: three items with index
            // -1 selects index 2.
            if (profilesList.SelectedIndex < 0 && profilesList.Items.Count > 0)            
                profilesList.SelectedItem = profilesList.Items[profilesList.Items.Count - 1];
            else
            {
                lastSelectedIndex = profilesList.SelectedIndex;
                UpdateSelectedInfo();
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Form buttons events
        /////////////////////////////////////////////////////////////////////
        private void EndLabelEdit(bool applyChanges)
        {
            this.HideEditControls();
        }

        // dialog closed with ok...store back data to profileList
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Only records the action; writing back happens in OnFormClosing.
            closeAction = CloseAction.Ok;
            Close();
        }

        // dialog cancelled...undo all changes
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Records Cancel; OnFormClosing then treats it like any close other than OK, so the
            // save question is still asked when edits exist.
            closeAction = CloseAction.Cancel;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Every close, not only OK, passes through ApplyChanges, which returns true only when
            // the user cancels the save question; that vetoes the close.
            base.OnFormClosing(e);
            bool okPressed = closeAction == CloseAction.Ok; 
            if (this.ApplyChanges(okPressed))
                e.Cancel = true;
            closeAction = CloseAction.Other; 
        }

        private SaveAnswer AskSaveChanges()
        {
            // Yes maps to Save, No to Discard, and anything else, such as Cancel, to Cancel.
            string msg = IOManagerResources.SaveChangesQuestion;
            string caption = IOManagerResources.SaveChangesCaption;
            DialogResult res = MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNoCancel);
            if (res == DialogResult.Yes)
                return SaveAnswer.Save;
            if (res == DialogResult.No)
                return SaveAnswer.Discard;
            return SaveAnswer.Cancel;
        }

        enum SaveAnswer
        {
            Discard,
            Save,
            Cancel,
        }

        private bool ConfirmChanges(ref bool applyChanges, ref bool cancel)
        {
            // Returns true when ApplyChanges must stop and return cancel: Discard gives cancel
            // false, so the form closes unchanged; Cancel gives cancel true, so the close is
            // vetoed. Save sets applyChanges and returns false, so the scan continues to the apply
            // step. Once applyChanges is true the method returns false at once, so the question is
            // asked at most once per close.
            if (!applyChanges)
            {
                SaveAnswer ans = AskSaveChanges();
                if (ans == SaveAnswer.Discard)
                {
                    cancel = false;
                    return true;
                }
                if (ans == SaveAnswer.Cancel)
                {
                    cancel = true;
                    return true;
                }
                cancel = false;
                applyChanges = true;
            }
            return false;
        }

        // apply or discard the changes made to the process condition profiles
        private bool ApplyChanges(bool okPressed)
        {
            // Returns true only to keep the form open. With OK, hasChanges starts true, the
            // detection pass is skipped and changes are applied without asking; otherwise the
            // first difference found triggers the save question.
            bool hasChanges = okPressed;

            IoSystemConfiguration configuration = this.module.Configuration;
            if (configuration == null)
            {
                // Without a configuration nothing is compared or written and the close goes ahead.
                return false;
            }

            this.EndLabelEdit(hasChanges);

            List<InspectraProcessConditionProfile> toAdd = new List<InspectraProcessConditionProfile>();
            List<InspectraProcessConditionProfile> toDelete = new List<InspectraProcessConditionProfile>();
            List<InspectraProcessConditionProfile> toUndo = new List<InspectraProcessConditionProfile>();
            IEnumerable<ModuleBase> modules = this.ioConfig.ioca();

            XmlDocument doc = new XmlDocument();
            // The configured list is read again here, and each process condition profile in it is
            // looked up in originalToCopy with the indexer, which throws KeyNotFoundException for
            // a profile that was not present when the dialog filled its list.
            List<ProfileBase> profiles = ioConfig.GetInspectraProfiles(ProfileBaseType.ProcessCondition, true);

            if (!hasChanges)
            {
                for (int i = 0; i < profiles.Count; i++)
                {
                    InspectraProcessConditionProfile origProf = profiles[i] as InspectraProcessConditionProfile;
                    if (origProf == null)
                        continue;

                    InspectraProcessConditionProfile pop = originalToCopy[origProf];
                    if (this.ProfileList.Contains(pop))
                    {
                        // process profiles that exist in both current and original lists
                        XmlElement XElem = pop.SaveToXml(doc);
                        XmlElement elem2 = origProf.SaveToXml(doc);

                        // Both are serialized into the same document and compared as text, so any
                        // difference in the saved XML counts as a change.
                        if (XElem.OuterXml != elem2.OuterXml)
                        {
                            bool cancel2 = false;
                            if (this.ConfirmChanges(ref hasChanges, ref cancel2))
                                return cancel2;
                        }
                    }
                    else
                    {
                        // item deleted.. show question
                        bool cancel3 = false;
                        // An original whose copy is no longer in the list was deleted in the
                        // dialog, which also counts as a change.
                        if (this.ConfirmChanges(ref hasChanges, ref cancel3))
                            return cancel3;
                    }
                }

                for (int i = 0; i < this.ProfileList.Count; i++)
                {
                    InspectraProcessConditionProfile pop = this.ProfileList[i];
                    // A listed copy that is not a value of originalToCopy was added, cloned or
                    // imported in this dialog.
                    if (!this.originalToCopy.Values.Contains(pop))
                    {
                        bool cancel = false;
                        if (this.ConfirmChanges(ref hasChanges, ref cancel))
                            return cancel;
                    }
                }
                // No difference was found: nothing is written and ProfilesChanged stays false.
                if (!hasChanges)
                    return false;     // no changes
            }

            // apply the changes to the original profiles
            for (int i = 0; i < profiles.Count; i++)
            {
                InspectraProcessConditionProfile p1 = profiles[i] as InspectraProcessConditionProfile;
                if (p1 == null)
                    continue;

                // A kept copy whose XML differs is loaded into the original with
                // LoadFromXmlWithReuse, so the same original instance stays in the configuration;
                // an original whose copy is missing goes on the delete list.
                InspectraProcessConditionProfile p = this.originalToCopy[p1];
                if (this.ProfileList.Contains(p))
                {
                    XmlElement elem = p.SaveToXml(doc);
                    XmlElement elem2 = p1.SaveToXml(doc);
                    if (elem.OuterXml != elem2.OuterXml)
                    {
                        p1.LoadFromXmlWithReuse(elem);
                        toUndo.Add(p1);
                    }

                    // Unlocked is carried back to the original only from false to true.
                    if (p.Unlocked)
                        p1.Unlocked = true;
                }
                else
                {
                    toDelete.Add(p1);
                }
            }
            for (int i = 0; i < this.ProfileList.Count; i++)
            {
                InspectraProcessConditionProfile pop = this.ProfileList[i];
                // New profiles are collected for adding, and any scheme the local manager holds
                // for one of them is added to the configuration as well.
                if (!this.originalToCopy.Values.Contains(pop))
                {
                    toAdd.Add(pop);

                    CProtectionScheme protectionScheme = protectionManager.GetProtectionScheme(pop);
                    if (protectionScheme != null)
                        configuration.AddProtectedElement(pop, protectionScheme);
                }
            }

            foreach (InspectraProcessConditionProfile pop in toDelete)
            {
                // Deleted originals are removed from the configuration before the new profiles are
                // added.
                ioConfig.RemoveProfile(pop);
            }

            foreach (InspectraProcessConditionProfile pop in toAdd)
            {
                ioConfig.AddProfile(pop);
            }

            // Every ProcessConditionModule in the configuration is refreshed, not only this one,
            // since a profile can be used by several modules; other module types are skipped.
            foreach (ModuleBase moduleBase in modules)
            {
                if (!(moduleBase is ProcessConditionModule processConditionModule))
                    continue;

                processConditionModule.iofp();
                processConditionModule.FilledProfile.GeneratedNamesToValues(null);
            }            

            // The profiles manager is told through iome(), ProfilesChanged is set, and returning
            // false lets the close go on.
            this.profilesManager.iome();
            ProfilesChanged = true;
            return false;
        }

        // set height of PropertyGrid size
        protected void SetPropertyGridCommentHeight(PropertyGrid grid, int height)
        {
            // Reaches private PropertyGrid members by reflection: the doccomment field, its
            // userSized field and Size property, and the grid's OnLayoutInternal method. Each
            // lookup that finds nothing returns at once, so the grid keeps its layout, or keeps
            // only the steps already done.
            Type grdType = grid.GetType();
            FieldInfo fi = grdType.GetField("doccomment", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi == null)
                return;
            object docComment = fi.GetValue(grid);
            Type doctype = docComment.GetType();
            FieldInfo fi2 = doctype.GetField("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi2 == null)
                return;
            // userSized is set before the size, and the new size is the grid's width by the given
            // height: for a 300 pixel wide grid and height 60, the comment area becomes 300 by 60.
            fi2.SetValue(docComment, true);
            PropertyInfo pi = doctype.GetProperty("Size");
            if (pi == null)
                return;
            Size size = new Size(grid.Width, height);
            pi.SetValue(docComment, size, null);
            MethodInfo mi = grdType.GetMethod("OnLayoutInternal", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi == null)
                return;
            // OnLayoutInternal is invoked with true to lay the grid out again with the new comment
            // size.
            mi.Invoke(grid, new object[] { true });
        }
        /////////////////////////////////////////////////////////////////////
        // Form resize
        /////////////////////////////////////////////////////////////////////

        // redraw the profile list when its panel is resized
        private void panel1_Resize(object sender, EventArgs e)
        {
            // Wired to the first split panel, which holds the list; the list is owner drawn, so it
            // is invalidated to repaint its items at the new size.
            profilesList.Invalidate();
        }

        /////////////////////////////////////////////////////////////////////
        // Export and import of profiles
        /////////////////////////////////////////////////////////////////////

        // export the current profile
        private void exportCurrentProfileItemToIO_Click(object sender, EventArgs e)
        {
            // Exports only the selected profile. Without a selection, or when the sender is not a
            // menu item with a Tag, nothing happens. The Tag must be a boxed int, as SetImageIcons
            // sets it.
            this.HideEditControls();
            InspectraProcessConditionProfile cpf = this.getCurrentProfile();
            if (cpf == null)
                return;
            List<ProfileBase> currentProfile = new List<ProfileBase>();
            currentProfile.Add(cpf);

            ToolStripMenuItem tsitem = sender as ToolStripMenuItem;

            if (tsitem == null || tsitem.Tag == null)
                return;

            if (currentProfile.Count > 0)
                this.ExportProfiles(currentProfile, (int)tsitem.Tag);
        }

        // export all profiles of the list
        private void exportAllProfilesItemToIO_Click(object sender, EventArgs e)
        {
            // Copies the bound list into a new list, since ExportProfiles may clear and refill the
            // list it receives.
            this.HideEditControls();
            List<ProfileBase> profilesToExport = new List<ProfileBase>();

            foreach (ProfileBase q1 in this.ProfileList)
                profilesToExport.Add(q1);

            if (!(sender is ToolStripMenuItem tsitem))
                return;

            if (tsitem.Tag == null)
                return;

            if (profilesToExport.Count > 0)
                this.ExportProfiles(profilesToExport, (int)tsitem.Tag);
        }

        private void exportButton_ButtonClick(object sender, EventArgs e)
        {
            // Only mode 3 is handled: it forwards to the current-profile item with that item as
            // sender, so its Tag is used; any other tag does nothing.
            if (exportButton.Tag == null)
                return;

            if ((int)exportButton.Tag == 3)
                exportCurrentProfileItemToIO_Click(exportCurrentProfileItemToIO, EventArgs.Empty);
        }

        private void ExportProfiles(List<ProfileBase> profilesToExport, int exportMode)
        {
            if (module.Configuration == null)
                return; // Should not occur

            this.EndLabelEdit(false);
            // The chosen mode is saved in the IOManager settings under InspectraProfileExportMode,
            // and the split button is refreshed.
            Profiler.WriteProfileInt("IOManager", "InspectraProfileExportMode", exportMode);
            this.UpdateExportButton();

            // For modes other than 3, the list is emptied and replaced by the profiles chosen in
            // ExportInspectraProfilesForm; if that dialog is not confirmed, the list stays empty
            // and the method returns below. Mode 3 exports the list as given.
            if (exportMode != 3)
            {
                using (var dlg = new ExportInspectraProfilesForm(profilesToExport))
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    profilesToExport.Clear();
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        profilesToExport.AddRange(dlg.ioma());
                }
            }

            if (profilesToExport.Count == 0)
                return;

            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = "processCondProfile";
                // The filter and title come from shared Inspectra resource strings, with the
                // extension replaced by processCondProfile and, in the filter, the word InSpectra
                // replaced by the localized process condition name.
                dialog.Filter = ResourceStrings.GetString("IOInspectraFileFilter_InspectraProfile").Replace("*.inSpectraProfile", "*.processCondProfile").Replace("InSpectra", EnumUtilityShared.GetStringById("ProcessCondition"));
                dialog.AddExtension = true;
                dialog.Title = ResourceStrings.GetString("ExportToInspectraProfile").Replace("*.inSpectraProfile", "*.processCondProfile");
                dialog.OverwritePrompt = true;
                dialog.ValidateNames = true;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // CacheProfiles(false) makes GetProtectionScheme read the local protection
                // manager, which holds the schemes of the dialog's copies.
                this.CacheProfiles(false);               
                cachedProfiles.Clear();
                cachedProfiles.AddRange(this.ProfileList);

                try
                {
                    // arrange profiles in dictionary of protectionscheme > profiles list
                    Dictionary<CProtectionScheme, List<ProfileBase>> protectionSchemeProfileLookup = new Dictionary<CProtectionScheme, List<ProfileBase>>();

                    // Groups the profiles by protection scheme; profiles without a scheme stay out
                    // of the lookup and are exported without a question.
                    foreach (ProfileBase profile in profilesToExport)
                    {
                        CProtectionScheme ps = GetProtectionScheme(profile);
                        if (ps != null)
                        {
                            List<ProfileBase> list;
                            if (!protectionSchemeProfileLookup.TryGetValue(ps, out list))
                            {
                                list = new List<ProfileBase>();
                                protectionSchemeProfileLookup.Add(ps, list);
                            }
                            list.Add(profile);
                        }
                    }

                    // first assemble complete list of elements to export, removing unconfirmed and unprotected elements
                    var protectables = new List<IProtectableElement>();
                    foreach (ProfileBase prof in profilesToExport)
                        protectables.Add(prof);

                    // Each scheme is confirmed once for all of its profiles, and any answer other
                    // than OK removes that scheme's profiles. Example: A and B under one scheme
                    // plus an unprotected C; declining leaves only C.
                    foreach (var entry in protectionSchemeProfileLookup)
                    {                        
                        var ps = entry.Key; //protection scheme
                        var profiles = new List<IProtectableElement>();
                        profiles.AddRange(entry.Value); //profiles that are part of this protection scheme.
                        var dlgExport = new ConfirmExportWithoutProtection(MainForm.Instance);
                        DialogResult dr = dlgExport.GetPasswordConfirmation(ps, profiles);
                        if (dr != DialogResult.OK)
                            foreach (IProtectableElement p in profiles)
                                protectables.Remove(p);
                    }
                    // now we can export the profiles
                    var exportProtectionManager = new CProtectedElementsOnlyProtectionManager();
                    // Writes the remaining elements to the chosen file; an exception from
                    // confirmation or export is shown as a message.
                    new cytaRio.Shared.CExportInspectraProfilesToIO(protectables, exportProtectionManager).Export(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        // Select input file to import in profile list
        private void importButton_Click(object sender, EventArgs e)
        {
            // Nothing happens without a configuration.
            if (module.Configuration == null)
                return; // Should not occur

            this.EndLabelEdit(false);
            OpenFileDialog OpenDlg = new OpenFileDialog();
            OpenDlg.DefaultExt = "*.processCondProfile";
            OpenDlg.Filter = ResourceStrings.GetString("IoImportInspectraFilter_InspectraOtherProfile").Replace("*.inSpectraProfile", "*.processCondProfile").Replace("InSpectra", EnumUtilityShared.GetStringById("ProcessCondition"));
            OpenDlg.AddExtension = true;
            OpenDlg.Title = importButton.ToolTipText;
            if (OpenDlg.ShowDialog(this) == DialogResult.OK)
            {
                ProcessConditionProfileOtherImportForm otherProfileImportForm = null;
                bool profilesAdded = false;
                try
                {
                    // CacheProfiles(true) makes GetProtectionScheme read the configuration's
                    // schemes, and the import form, given this form as its profile manager, works
                    // on cachedProfiles rather than on the bound list.
                    this.CacheProfiles(true);
                    string fileName = OpenDlg.FileName;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // validate if profiles can be added to existing list 
                        otherProfileImportForm = new ProcessConditionProfileOtherImportForm();
                        otherProfileImportForm.ProfileType = ProfileBaseType.ProcessCondition;

                        // When InitFromDat returns false, an import error is shown; otherwise
                        // profiles count as added only when the import form closes with OK.
                        if (otherProfileImportForm.InitFromDat(this, protectionManager, fileName, false, true))
                        {
                            otherProfileImportForm.StartPosition = FormStartPosition.CenterParent;
                            otherProfileImportForm.ShowDialog(this);

                            if (otherProfileImportForm.DialogResult == DialogResult.OK)
                                profilesAdded = true;
                        }
                        else
                        {
                            MessageBox.Show(this, IOManagerResources.ImportProfilesFailed, IOManagerResources.ImportProfilesCaption);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Runs after success, failure or exception alike: the list is rebuilt only
                    // when profiles were added, and the cache is cleared.
                    this.RestoreProfiles(profilesAdded, otherProfileImportForm.LoadedProfile as InspectraProcessConditionProfile);
                    if (otherProfileImportForm != null)
                        otherProfileImportForm.Dispose();
                }
            }
            OpenDlg.Dispose();
        }

        // cache the current profile list
        private void CacheProfiles(bool useConfiguration)
        {
            // Takes a new snapshot on each call, so the import form's additions and removals do
            // not touch the bound list until RestoreProfiles.
            useConfigurationProtection = useConfiguration;
            cachedProfiles = new List<ProfileBase>(this.ProfileList);
        }

        // rebuild the profile list from the cache after an import
        private void RestoreProfiles(bool profilesAdded, InspectraProcessConditionProfile profileToSelect)
        {
            // Only after an accepted import is the bound list replaced by a new one built from the
            // cache, keeping only process condition profiles; profiles the import removed from the
            // cache therefore leave the list too. The imported profiles have no entry in
            // originalToCopy, so ApplyChanges will add them.
            if (profilesAdded)
            {
                updatingDataSource = true;
                profilesList.DataSource = null;
                BindingList<InspectraProcessConditionProfile> profiles = new BindingList<InspectraProcessConditionProfile>();    

                foreach (InspectraProcessConditionProfile profile in cachedProfiles.Where(p => p.ProfileType == ProfileBaseType.ProcessCondition))
                    profiles.Add(profile);

                profilesList.DataSource = profiles;
                updatingDataSource = false;
                lastSelectedIndex = -1;
                // The imported LoadedProfile is selected when it is in the new list.
                if (profileToSelect != null && profilesList.Items.Contains(profileToSelect))
                    profilesList.SelectedItem = profileToSelect;
                UpdateSelectedInfo();
            }

            // The cache is emptied in both cases, so the list members return empty results until
            // the next CacheProfiles.
            cachedProfiles.Clear();

            UpdateExportButton();
        }
        /////////////////////////////////////////////////////////////////////
        // IProfileManager implementation
        /////////////////////////////////////////////////////////////////////
        public IReadOnlyList<ProfileBase> Profiles
        {
            // Null before the first CacheProfiles.
            get { return cachedProfiles; }
        }

        public ProfileBase GetProfile(int index)
        {
            // Out-of-range indices and a missing cache give null.
            if (cachedProfiles == null || index < 0 || index >= cachedProfiles.Count)
                return null;

            return cachedProfiles[index];
        }

        public ProfileBase GetProfile(string name, ProfileBaseType type)
        {
            if (cachedProfiles == null)
                return null;

            // Only process condition lookups are answered; any other type gives null.
            if (type != ProfileBaseType.ProcessCondition)
                return null;

            // Returns the first cached profile whose name matches exactly, or null.
            return cachedProfiles.Find(profile => profile.ProfileName == name);
        }

        public int GetProfileIndex(ProfileBase profile)
        {
            // Profiles of another class give -1, as do profiles not in the cache.
            cytaRio.Shared.Inspectra.InspectraProcessConditionProfile p = profile as cytaRio.Shared.Inspectra.InspectraProcessConditionProfile;
            if (p == null)
                return -1;
            return cachedProfiles.IndexOf(p);
        }

        public ProfileBase GetProfile(string name, ProfileBaseType type, ref int index)
        {
            if (cachedProfiles == null)
                return null;

            if (type != ProfileBaseType.ProcessCondition)
                return null;

            // index is set to the found profile's position, or to -1 when no profile has that
            // name.
            var pp2 = GetProfile(name, type) as InspectraProcessConditionProfile;
            index = cachedProfiles.IndexOf(pp2);
            return pp2;
        }

        public void AddProfile(ProfileBase profile)
        {
            // AddProfile, ContainsProfile and RemoveProfile act on the cache only; the bound list
            // sees the result after RestoreProfiles with an accepted import.
            cachedProfiles.Add(profile);
        }

        public bool ContainsProfile(ProfileBase profile)
        {
            return cachedProfiles.Contains(profile);
        }

        public void RemoveProfile(ProfileBase profile)
        {
            cachedProfiles.Remove(profile);
        }

        public CProtectionScheme GetProtectionScheme(ProfileBase profile)
        {
            // During import the scheme comes from the configuration, during export from the local
            // manager's copies; with no configuration or manager the result is null.
            if (useConfigurationProtection)
            {
                if (module == null || module.Configuration == null)
                    return null;
                return module.Configuration.GetProtectionScheme(profile);
            }
            else
            {
                if (protectionManager != null)
                    return protectionManager.GetProtectionScheme(profile);
            }
            return null;
        }

        public void CollectProtectionSchemes(List<IProtectableElement> elements, Dictionary<IProtectableElement, CProtectionScheme> schemes)
        {
        }

        /////////////////////////////////////////////////////////////////////
        // IProtectableElementsManager implementation
        /////////////////////////////////////////////////////////////////////
        public void AddProtectableElement(IProtectableElement element)
        {
            // Only process condition profiles are added to the cache; other elements are ignored.
            cytaRio.Shared.Inspectra.InspectraProcessConditionProfile p = element as InspectraProcessConditionProfile;
            if (p != null)
                cachedProfiles.Add(p);
        }        

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists, then the form itself.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraEditProcessConditionProfilesForm));
            label1 = new System.Windows.Forms.Label();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            profilesList = new EditableListBox();
            panel2 = new System.Windows.Forms.Panel();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            addButtonItem = new System.Windows.Forms.ToolStripButton();
            cloneButtonItem = new System.Windows.Forms.ToolStripButton();
            DeleteButtonItem = new System.Windows.Forms.ToolStripButton();
            importButton = new System.Windows.Forms.ToolStripButton();
            exportButton = new System.Windows.Forms.ToolStripSplitButton();
            exportCurrentProfileItemToIO = new System.Windows.Forms.ToolStripMenuItem();
            panel3 = new System.Windows.Forms.Panel();
            tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            panel1 = new System.Windows.Forms.Panel();
            buttonOk = new System.Windows.Forms.Button();
            button3 = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            panel2.SuspendLayout();
            toolStrip1.SuspendLayout();
            panel3.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(profilesList);
            splitContainer1.Panel1.Controls.Add(panel2);
            splitContainer1.Panel1.Controls.Add(panel3);
            splitContainer1.Panel1.Resize += panel1_Resize;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(tabControl1);
            splitContainer1.Panel2.Controls.Add(panel1);
            // 
            // profilesList
            // 
            profilesList.AllowLabelEdit = true;
            resources.ApplyResources(profilesList, "listBox1");
            profilesList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            profilesList.FormattingEnabled = true;
            profilesList.Name = "listBox1";
            profilesList.Sorted = true;
            profilesList.SelectedIndexChanged += profilesList_SelectedIndexChanged;
            profilesList.KeyDown += profilesList_KeyDown;
            // 
            // panel2
            // 
            panel2.Controls.Add(toolStrip1);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(toolStrip1, "toolStrip1");
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { addButtonItem, cloneButtonItem, DeleteButtonItem, importButton, exportButton });
            toolStrip1.Name = "toolStrip1";
            toolStrip1.TabStop = true;
            // 
            // addButtonItem
            // 
            addButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            addButtonItem.Image = IOManagerResources.Add;
            resources.ApplyResources(addButtonItem, "addButtonItem");
            addButtonItem.Name = "addButtonItem";
            addButtonItem.Click += addButton_Click;
            // 
            // cloneButtonItem
            // 
            cloneButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            cloneButtonItem.Image = IOManagerResources.clone;
            resources.ApplyResources(cloneButtonItem, "cloneButtonItem");
            cloneButtonItem.Name = "cloneButtonItem";
            cloneButtonItem.Click += cloneButton_Click;
            // 
            // DeleteButtonItem
            // 
            DeleteButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            DeleteButtonItem.Image = IOManagerResources.Delete;
            resources.ApplyResources(DeleteButtonItem, "DeleteButtonItem");
            DeleteButtonItem.Name = "DeleteButtonItem";
            DeleteButtonItem.Click += deleteButton_Click;
            // 
            // importButton
            // 
            resources.ApplyResources(importButton, "importButton");
            importButton.Name = "importButton";
            importButton.Click += importButton_Click;
            // 
            // exportButton
            // 
            exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            exportButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { exportCurrentProfileItemToIO });
            resources.ApplyResources(exportButton, "exportButton");
            exportButton.Name = "exportButton";
            exportButton.ButtonClick += exportButton_ButtonClick;
            // 
            // exportCurrentProfileItemToIO
            // 
            exportCurrentProfileItemToIO.Name = "exportCurrentProfileItemToIO";
            resources.ApplyResources(exportCurrentProfileItemToIO, "exportCurrentProfileItemToIO");
            exportCurrentProfileItemToIO.Click += exportCurrentProfileItemToIO_Click;
            // 
            // panel3
            // 
            panel3.Controls.Add(label1);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // tabControl1
            // 
            tabControl1.Appearance = VisualAppearance.MultiDocument;
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.MediaPlayerDockSides = false;
            tabControl1.Name = "tabControl1";
            tabControl1.OfficeDockSides = false;
            tabControl1.ShowArrows = false;
            tabControl1.ShowClose = false;
            tabControl1.ShowDropSelect = false;
            tabControl1.TextInactiveColor = SystemColors.ControlText;
            tabControl1.TextTips = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(buttonOk);
            panel1.Controls.Add(button3);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // button3
            // 
            resources.ApplyResources(button3, "button3");
            button3.Name = "button3";
            button3.UseVisualStyleBackColor = true;
            button3.Click += buttonCancel_Click;
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // InspectraEditProcessConditionProfilesForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(splitContainer1);
            MinimizeBox = false;
            Name = "InspectraEditProcessConditionProfilesForm";
            Load += InspectraEditProcessConditionProfilesForm_Load;
            Shown += InspectraEditProcessConditionProfilesForm_Shown;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Editable, sorted and owner-drawn list bound to the copies; its label editor renames
        /// profiles.
        /// </summary>
        private EditableListBox profilesList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel2;
        private ToolStrip toolStrip1;
        private ToolStripButton addButtonItem;
        private ToolStripButton cloneButtonItem;
        private ToolStripButton DeleteButtonItem;
        private ToolStripButton importButton;
        /// <summary>
        /// Split button whose face repeats exportCurrentProfileItemToIO, as set by
        /// UpdateExportButton.
        /// </summary>
        private ToolStripSplitButton exportButton;
        private ToolStripMenuItem exportCurrentProfileItemToIO;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Moved into protectionPanel by CreateProtectionPanel and set to fill it there.
        /// </summary>
        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        /// <summary>
        /// Created by AdjustTabSettings to hold the table control.
        /// </summary>
        protected TabPageEx inputsTabPage;
    }
}
