/*
 * Edits the list of profiles of one type as working copies, in a dialog. On Load, LoadProfiles
 * rebuilds each of the server's public profiles of that type from XML into a BindingList bound to
 * lbOperators, and registers a clone of each protection scheme in a local protection manager. Add,
 * clone, rename and delete act on that list, while import and export go through file dialogs and
 * protection-password confirmation. LoadProfiles does nothing until _protectionManager exists,
 * which only CreateProtectionManager sets (called from EmbedInProtectionFrame). _dontTouchCb is
 * raised while the DataSource is swapped so that selection events fired by the rebinding are
 * ignored, and the OK/Cancel close state decides whether SelectedServerProfile returns anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using System.Reflection;
using qualelia.Utility;
using System.Drawing;

using cytaRio.Shared;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Protection;

using qualelia.Client;

using qualelia.Utility.Controls;
using DevExpress.XtraEditors;

namespace qualelia.IO
{
    public partial class GenericProfileForm : Form, IEditPreprocessors
    {
        /// <summary>
        /// With _con, _server and _protectionManager left null, LoadProfiles returns at its first
        /// guard.
        /// </summary>
        internal GenericProfileForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// selectedProfile is matched by reference against the server's PublicProfiles entries in
        /// LoadProfiles, so only one of those instances can be preselected.
        /// </summary>
        internal GenericProfileForm(ProfileBaseType type, ProfileLibrary lib, ProfileServer serv, ServerConnection conn, bool enableButtons, ProfileBase selectedProfile = null)
        {
            InitializeComponent();             

            _type = type;
            _con = conn;
            _lib = lib;
            _server = serv;
            _enableButtons = enableButtons;
            _selectedProfile = selectedProfile;
            StartPosition = FormStartPosition.CenterParent;
        }

        #region Fields

        public bool m_dialogOK = false;

        internal ProfileLibrary _lib;
        protected ServerConnection _con;
        protected ProfileServer _server;
        protected bool _enableButtons;
        /// <summary>
        /// Profile most recently made by AddNewProfile, directly or through a clone;
        /// DeleteSelectedProfile clears it when that profile is removed, and GetCreatedProfile
        /// returns it.
        /// </summary>
        protected ProfileBase m_creationOperator;

        /// <summary>
        /// profile selected before the dialog was opened 
        /// </summary>
        protected ProfileBase _selectedProfile;

        /// <summary>
        /// Wraps a control in the form and is handed the selected profile on every
        /// ShowSelectedProfile; created by EmbedInProtectionFrame.
        /// </summary>
        protected ProtectFrame _protectionFrame;
        /// <summary>
        /// Local manager holding cloned schemes for the working copies; it stays null until
        /// CreateProtectionManager runs, and LoadProfiles does nothing while it is null.
        /// </summary>
        protected IProtectionManager _protectionManager;
        protected ProfileBaseType _type;
        /// <summary>
        /// True while DataSource is being replaced, so that lbOperators_SelectedIndexChanged
        /// ignores the selection changes the list box raises during the swap.
        /// </summary>
        protected bool _dontTouchCb;

        private const string TextExtension = "txt";
        /// <summary>
        /// Texts that appear in the shared resource strings; export and import replace them with
        /// ProfileExt and qualeliaSoftware when building dialog filters and titles.
        /// </summary>
        private const string DefaultProfileExtension = "inSpectraProfile";
        private const string DefaultSoftwareName = "InSpectra";

        /// <summary>
        /// Mode codes kept in menu item Tag values: 1 and 3 export only the selected profile, 0 and
        /// 2 export the whole list, 0 and 1 write text, and 2 and 3 write the profile file format.
        /// </summary>
        protected const int ExportCurrentText = 1;
        protected const int ExportAllText = 0;
        protected const int ExportCurrentXml = 3;
        protected const int ExportAllXml = 2;

        /// <summary>
        /// Set only by the OK and Cancel buttons and reset to Other when a close is cancelled; it
        /// stays Other when the form is closed any other way.
        /// </summary>
        private DialogCloseState _closeState;

        /// <summary>
        /// Last mode used; ExportProfiles stores each mode it runs, so the split button repeats
        /// that choice.
        /// </summary>
        protected int _exportMode = ExportCurrentXml;
        /// <summary>
        /// Recorded on each handled selection change and reset to -1 after an import.
        /// </summary>
        protected int _lastSelectedIndex = -1;

        #endregion Fields 

        #region Properties

        /// <summary>
        /// Null before LoadProfiles binds a list, or whenever the DataSource is not a
        /// BindingList&lt;ProfileBase&gt;.
        /// </summary>
        public BindingList<ProfileBase> ProfileList
        {
            get
            {
                if (lbOperators != null)
                {
                    return lbOperators.DataSource as BindingList<ProfileBase>;
                }

                return null;
            }
        }

        /// <summary>
        /// Optional subclass editor; when it is non-null, SetTabOrder places it between the split
        /// container and the OK button.
        /// </summary>
        protected virtual Control CustomFrame
        {
            get { return null; }
        }

        /// <summary>
        /// Non-null only after closing through OK with a selection; the selected working copy is
        /// mapped back to the server's instance through InternalId.
        /// </summary>
        public ProfileBase SelectedServerProfile
        {
            get
            {
                if (_closeState != DialogCloseState.Ok)
                {
                    return null;
                }

                ProfileBase profile = GetSelectedProfile();
                if (profile == null)
                {
                    return null;
                }

                return _server.GetProfile(profile.InternalId);
            }
        }

        #endregion Properties 

        #region Methods

        /// <summary>
        /// The list gets focus first and the buttons come last, with the optional custom frame
        /// between them.
        /// </summary>
        protected void SetTabOrder()
        {
            lbOperators.TabIndex = 0;
            splitContainer1.TabIndex = 1;
            if (CustomFrame != null)
            {
                CustomFrame.TabIndex = 2;
            }
            btnOk.TabIndex = 3;
            btnCancel.TabIndex = 4;
        }

        /// <summary>
        /// Called on Load after SetTabOrder and before LoadProfiles, so controls created here exist
        /// by the time the first profile is shown.
        /// </summary>
        protected virtual void InitializeCustomControls()
        {

        }

        /// <summary>
        /// The local manager wraps the connection's protection manager; subclasses may supply
        /// another one.
        /// </summary>
        protected virtual void CreateProtectionManager()
        {
            _protectionManager = new CProtectedElementsOnlyProtectionManager(_con.ProtectionManager);
        }

        /// <summary>
        /// Swaps control for a ProtectFrame in the same parent, which keeps the control's dock
        /// style and bounds, and fills the frame with the control. Because it creates
        /// _protectionManager first, it has to run before LoadProfiles (for example from
        /// InitializeCustomControls, which Load calls earlier) for any profile to load.
        /// </summary>
        protected void EmbedInProtectionFrame(Control control)
        {
            CreateProtectionManager();

            Control parent = control.Parent;

            // Bounds are captured before the control leaves its parent, so the frame takes over
            // its old place.
            Rectangle bounds = control.Bounds;
            parent.Controls.Remove(control);

            _protectionFrame = new ProtectFrame(_protectionManager, null) { Dock = control.Dock,Bounds = bounds };
            control.Dock = DockStyle.Fill;
            
            
            _protectionFrame.Controls.Add(control);
            parent.Controls.Add(_protectionFrame);

            _protectionFrame.Visible = true;
        }

        /// <summary>
        /// The list box events are attached only after the first load and selection, so the
        /// SelectedItem assignments inside LoadProfiles never reach
        /// lbOperators_SelectedIndexChanged.
        /// </summary>
        protected virtual void GenericProfileForm_Load(object sender, EventArgs e)
        {
            SetTabOrder();

            InitializeCustomControls();

            LoadProfiles();
            
            ShowSelectedProfile();

            lbOperators.ChangedItemText += new ChangedItemTextHandler(lbOperators_ChangedItemText);
            lbOperators.EditBoxVisibleChanged += lbOperators_EditBoxVisibleChanged;
            lbOperators.SelectedIndexChanged += lbOperators_SelectedIndexChanged;

            pnlButtons.BringToFront();
            pnlButtons.SendToBack();
        }

        /// <summary>
        /// With buttons enabled, the dialog opens with a fresh profile already added and its name
        /// editor open.
        /// </summary>
        private void GenericProfileForm_Shown(object sender, EventArgs e)
        {
            if (_enableButtons)
            {
                AddNewProfile();
            }
        }

        /// <summary>
        /// On each user selection change, closes the name editor, records the index, shows the
        /// profile and refreshes the toolbar; changes raised during a DataSource swap are skipped.
        /// </summary>
        protected virtual void lbOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_dontTouchCb)
            {
                return;
            }

            // When the selection is lost while items remain, for example after a delete, the last
            // item is selected. That assignment raises this event again, and the second call does
            // the actual work: with three items and none selected, item index 2 becomes selected.
            if (lbOperators.SelectedIndex < 0 && lbOperators.Items.Count > 0)
            {
                lbOperators.SelectedItem = lbOperators.Items[lbOperators.Items.Count - 1];
                return;
            }

            // Any open name editor is closed before another profile is shown.
            EndEdit();

            _lastSelectedIndex = lbOperators.SelectedIndex;

            ShowSelectedProfile();

            UpdateButtons();
        }

        /// <summary>
        /// Delete key removes the selected profile, like the toolbar button but without hiding the
        /// edit box first.
        /// </summary>
        private void lbOperators_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedProfile();
            }
        }

        protected virtual void ClearProtection()
        {
            _protectionManager.ClearProtection();
        }

        /// <summary>
        /// Rebuilds the working list. Example: if the server holds A (this type), null, B (another
        /// type) and C (this type), and _selectedProfile is C, the list receives copies of A and C
        /// and the copy of C is selected.
        /// </summary>
        protected virtual void LoadProfiles()
        {
            if (_con?.ProtectionManager == null)
            {
                return;
            }

            if (_server == null)
            {
                return;
            }

            if (_protectionManager == null)
            {
                return;
            }

            // Protection entries from an earlier load are dropped before the new copies register
            // theirs.
            ClearProtection();

            var profiles = new BindingList<ProfileBase>();
            ProfileBase profileToSelect = null;

            List<ProfileBase> profs = _server.PublicProfiles;
            for (int i = 0; i < profs.Count; i++)
            {
                ProfileBase profile = profs[i];
                if (profile == null)
                    continue;

                if (profile.ProfileType != _type)
                {
                    continue;
                }

                // The list holds new instances rebuilt from XML, not the server objects; the
                // original is still used for the preselection check below.
                ProfileBase newProfile = AddProfileCopy(profile, profiles);

                if (profile == _selectedProfile)
                {
                    profileToSelect = newProfile;
                }
            }

            lbOperators.DataSource = profiles;

            // The copy of the preselected profile wins; without one, item 0 is selected, and an
            // empty list gets no selection.
            if (lbOperators.Items.Count > 0)
            {
                if (profileToSelect != null)
                {
                    lbOperators.SelectedItem = profileToSelect;
                }
                else
                {
                    lbOperators.SelectedItem = lbOperators.Items[0];
                }
            }

            lbOperators.Refresh();

            UpdateButtons();
        }

        /// <summary>
        /// Opening or closing the name editor changes which toolbar actions are allowed.
        /// </summary>
        private void lbOperators_EditBoxVisibleChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Commits a rename only when the new text is non-empty and no other profile has exactly
        /// that name (case-sensitive Equals). Example: with "profile1" and "profile2", renaming
        /// profile2 to "profile1" or to "" reopens the editor at the same index with the rejected
        /// text.
        /// </summary>
        private void lbOperators_ChangedItemText(object sender, ChangedItemTextEventArgs e)
        {
            ProfileBase item = e.Item as ProfileBase;
            if (item != null)
            {
                bool found = false;
                //check if a profile with this name already exists
                foreach (ProfileBase prof in ProfileList)
                {
                    if (prof != item && prof.ProfileName.Equals(e.NewText))
                        found = true;
                }

                if (e.NewText.Length > 0 && !found)
                {
                    item.ProfileName = e.NewText;

                    lbOperators.HideEditBox();

                    //remember selected index
                    ProfileBase selectedObj = lbOperators.SelectedItem as ProfileBase;
                    RefreshList();
                    lbOperators.SelectedItem = selectedObj;
                    lbOperators.Focus();
                }
                else
                {
                    lbOperators.ShowLabelEdit(e.Index);
                    lbOperators.ChangeEditBoxText(e.NewText);
                }
            }            
        }

        /// <summary>
        /// Copies by XML round trip into a new profile of the dialog's type and appends it to
        /// bindingList. When the connection has a scheme for the original, a clone of it is
        /// registered for the copy in the local manager; Unlocked is carried over only when it is
        /// true.
        /// </summary>
        protected virtual ProfileBase AddProfileCopy(ProfileBase operatorProfile, BindingList<ProfileBase> bindingList)
        {
            var xmlDoc = new XmlDocument();
            var xmlNode = operatorProfile.SaveToXml(xmlDoc);

            var profile = ProfileBase.CreateProfile(true, _type);
            profile.LoadFromXml(xmlNode);
            
            bindingList.Add(profile);
            var scheme = _con.ProtectionManager.GetProtectionScheme(operatorProfile);
            if (scheme != null)
            {
                _protectionManager.AddProtectedElement(profile, scheme.Clone());
            }
            if (operatorProfile.Unlocked)
            {
                profile.Unlocked = true;
            }

            return profile;
        }

        /// <summary>
        /// Makes the CurrencyManager behind the list box re-read the data source, so renamed or
        /// removed items show; the DataSource must be non-null.
        /// </summary>
        protected void RefreshList()
        {
            ((CurrencyManager) lbOperators.BindingContext[lbOperators.DataSource]).Refresh();
        }

        protected ProfileBase GetSelectedProfile()
        {
 	        return lbOperators.SelectedItem as ProfileBase;
        }

        /// <summary>
        /// New profile of the dialog's type with the first free generated name.
        /// </summary>
        private ProfileBase CreateNewProfile()
        {
            ProfileBase newprofile = ProfileBase.CreateProfile(true, _type);
            newprofile.ProfileName = GetUniqueProfileName();
            return newprofile;
        }

        protected virtual string NewProfileBaseName
        {
            // The localized string is lowercased; if the lookup gives null, generated names become
            // "1", "2" and so on, because concatenating null yields only the number.
            get { return EnumUtilityShared.GetStringById("Profile")?.ToLower(); }
        }

        /// <summary>
        /// Tries baseName followed by 1, 2, 3 and so on, and takes the first one not in use.
        /// Example: with "profile1" and "profile3" present it returns "profile2"; with "profile1"
        /// and "profile2" present it returns "profile3".
        /// </summary>
        private string GetUniqueProfileName()
        {
            string baseName = NewProfileBaseName;
            string name = baseName + "1";

            int cnt = 1;
            while (ProfileNameExists(name))
            {
                cnt++;
                name = baseName + cnt;
            }

            return name;
        }

        /// <summary>
        /// Linear scan with an exact, case-sensitive match that skips null entries; it needs
        /// ProfileList to be bound.
        /// </summary>
        private bool ProfileNameExists(string name)
        {
            foreach (ProfileBase profile in ProfileList)
            {
                if (profile==null)
                    continue;

                if (profile.ProfileName.Equals(name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the selected profile to both the editor hook and the protection frame; with no
        /// selection, only ShowNoProfile runs.
        /// </summary>
        protected virtual void ShowSelectedProfile()
        {
            ProfileBase profile = lbOperators.SelectedItem as ProfileBase;
            if (profile != null)
            {
                ShowProfile(profile);
                _protectionFrame.iomb(profile);
            }
            else
            {
                ShowNoProfile();
            }
        }

        protected virtual void ShowNoProfile()
        {

        }

        protected virtual void ShowProfile(ProfileBase profile)
        {
                
        }

        /// <summary>
        /// Subclass helper that wires the export menu and tooltips, then sets the enabled state; it
        /// needs MainForm.Current.
        /// </summary>
        protected void InitializeToolbar()
        {
            InitializeExportButtons();
            _tbAdd.ToolTipText = qualelia.Client.IOManagerResources.AddProfileToolTip;
            _tbClone.ToolTipText = qualelia.Client.IOManagerResources.CloneProfileToolTip;
            _tbDelete.ToolTipText = qualelia.Client.IOManagerResources.DeleteProfileToolTip;
            UpdateButtons();
        }

        /// <summary>
        /// The split button's Tag starts at the current _exportMode. The XML menu item gets mode 3,
        /// and its text shows this type's extension in place of the default one.
        /// </summary>
        protected virtual void InitializeExportButtons()
        {
            _tbbSave.Image = MainForm.Current.ToolbarImageList.Images[14];
            _tbbSave.Tag = _exportMode;

            m_tbbXmlSave.Image = MainForm.Current.ToolbarImageList.Images[3];
            m_tbbXmlSave.Tag = ExportCurrentXml;
            m_tbbXmlSave.Text = m_tbbXmlSave.Text.Replace("*." + DefaultProfileExtension, "*." + ProfileExt);
            // Export_Click serves both the split button's main part and this item, and the Tag of
            // the clicked item picks the mode.
            _tbbSave.DropDownItems.Add(m_tbbXmlSave);
            
            _tbImport.Image = MainForm.Current.ToolbarImageList.Images[13];
        }

        /// <summary>
        /// enable/disable elements
        /// </summary>
        protected virtual void UpdateExportButton()
        {
            // Export needs a selection and a closed name editor. The split button then mirrors the
            // menu item whose Tag matches _exportMode, and falls back to the XML item when no item
            // matches, for instance for a text mode that no subclass added an item for.
            _tbbSave.Enabled = GetSelectedProfile() != null && lbOperators.EditBoxHidden;
            
            ToolStripMenuItem menu = FindExportMenuItem(_exportMode);
            if (menu == null)
            {
                menu = m_tbbXmlSave;
            }
            _tbbSave.Tag = menu.Tag;
            _tbbSave.Image = menu.Image;
            _tbbSave.Text = menu.Text;
        }

		/// <summary>
		/// Tags are compared by their string form, so an int 3 matches a stored 3 or "3"; a null
		/// tag or no match gives null.
		/// </summary>
		protected ToolStripMenuItem FindExportMenuItem(object tag)
		{
			if (tag == null)
			{
				return null;
			}
			foreach (var tsmi in _tbbSave.DropDownItems.OfType<ToolStripMenuItem>())
			{
				if (tsmi.Tag == null)
				{
					continue;
				}
				if (tsmi.Tag.ToString() == tag.ToString())
				{
					return tsmi;
				}
			}
			return null;
		}

		/// <summary>
		/// enable/disable elements
		/// </summary>
		protected void UpdateButtons()
        {
            // While a name is being edited, every toolbar action is disabled; clone and delete
            // also need a selection.
            _tbAdd.Enabled = lbOperators.EditBoxHidden;
            _tbImport.Enabled = lbOperators.EditBoxHidden;
            _tbClone.Enabled = lbOperators.EditBoxHidden && GetSelectedProfile() != null;
            _tbDelete.Enabled = lbOperators.EditBoxHidden && GetSelectedProfile() != null;
            UpdateExportButton();
        }

        private void tbAdd_Click(object sender, EventArgs e)
        {
            EndEdit(false);
            AddNewProfile();
        }

        /// <summary>
        /// The DataSource is detached, appended to and reattached under _dontTouchCb, so the
        /// rebinding does not run the selection handler. The new item is then selected with its
        /// name editor open and recorded as the created profile. This needs LoadProfiles to have
        /// bound a BindingList first.
        /// </summary>
        protected virtual ProfileBase AddNewProfile()
        {
            ProfileBase newprofile = CreateNewProfile();

            BindingList<ProfileBase> bindingList = lbOperators.DataSource as BindingList<ProfileBase>;
            _dontTouchCb = true;
            lbOperators.DataSource = null;
            bindingList.Add(newprofile);
            lbOperators.DataSource = bindingList;
            _dontTouchCb = false;
            lbOperators.SelectAndShowLabelEdit(newprofile);

            ShowSelectedProfile();
            m_creationOperator = newprofile;
            UpdateButtons();
            return newprofile;
        }

        /// <summary>
        /// Protected profiles that are still locked are not cloned. The source is serialized before
        /// AddNewProfile changes the selection, and its XML is then loaded into the new uniquely
        /// named profile; no protection scheme is registered for the clone.
        /// </summary>
        private void tbClone_Click(object sender, EventArgs e)
        {
            EndEdit(false);
            ProfileBase profile = lbOperators.SelectedItem as ProfileBase;

            if (profile == null)
                return;

            if (_protectionManager.IsProtected(profile) && !profile.Unlocked)
                return;

            var doc = new XmlDocument();  
            var root = profile.SaveToXml(doc);

            ProfileBase copy = AddNewProfile();
            copy.LoadFromXml(root, true);
            
            OnProfileCloned();
        }

        /// <summary>
        /// Hook after a clone; by default the selection is shown again so the editor reflects the
        /// loaded data.
        /// </summary>
        protected virtual void OnProfileCloned()
        {
            ShowSelectedProfile();
        }

	    private void tbDelete_Click(object sender, EventArgs e)
        {
            HideEditBox();
		    DeleteSelectedProfile();
        }

        /// <summary>
        /// Null when nothing was created or when the created profile was deleted.
        /// </summary>
        public ProfileBase GetCreatedProfile()
        {
            return m_creationOperator;
        }

        /// <summary>
        /// Default: deletion never asks for confirmation.
        /// </summary>
        protected virtual bool NeedsDeleteConfirmation(ProfileBase profile, out string reason)
        {
            reason = null;
            return false;
        }

        /// <summary>
        /// ask user and delete profile
        /// </summary>
        protected virtual ProfileBase DeleteSelectedProfile()
        {
            // Returns the removed profile, or null when nothing was selected or the user declined.
            // Removal may clear the selection, and the selection handler then picks the last
            // remaining item.
            ProfileBase profile = lbOperators.SelectedItem as ProfileBase;

            if (profile != null)
            {
                string fail;
                if (!NeedsDeleteConfirmation(profile, out fail))
                {
                    ProfileList.Remove(profile);
                    if (m_creationOperator == profile)
                        m_creationOperator = null;
                    RefreshList();
                }
                else
                {
                    string cap = qualelia.Client.IOManagerResources.DeleteProfileCaption;

                    // The reason from NeedsDeleteConfirmation is the message body, and only Yes
                    // deletes.
                    if (MessageBox.Show(this, fail, cap, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        ProfileList.Remove(profile);
                        if (m_creationOperator == profile)
                            m_creationOperator = null;
                        RefreshList();
                    }
                    else
                        profile = null;
                }
            }
            else
            {
                MessageBox.Show(this, qualelia.Client.IOManagerResources.NoProfileSelected);
            }

            UpdateButtons();

            ShowSelectedProfile();

            return profile;
        }

        private void HideEditBox()
        {
            lbOperators.HideEditBox();
        }

        /// <summary>
        /// An int Tag on the sender selects the mode; otherwise _exportMode is used. Modes 1 and 3
        /// export the selection and stop silently without one, while 0 and 2 export the whole
        /// ProfileList.
        /// </summary>
        protected void Export_Click(object sender, EventArgs e)
        {
            HideEditBox();
            var menuItem = sender as ToolStripItem;
            if (menuItem == null) return;

            object tag = menuItem.Tag;
            int mode = tag is int ? (int) tag : _exportMode;
            
            var exportProfiles = new List<ProfileBase>();
            if (mode == ExportCurrentXml || mode == ExportCurrentText)
            {
                ProfileBase selectedProfile = GetSelectedProfile();
                if (selectedProfile == null)
			        return;

                exportProfiles.Add(selectedProfile);
            }
            else
            {                
                exportProfiles.AddRange(ProfileList);
            }
            ExportProfiles(exportProfiles, tag);
        }

        /// <summary>
        /// Extension for the dialog's type, put in place of the default extension in filters and
        /// titles.
        /// </summary>
        protected string ProfileExt
        {
            get { return ProfileBase.GetExtension(_type); }
        }

        /// <summary>
        /// Display name for the type, or empty; it takes the place of the default software name in
        /// filter strings.
        /// </summary>
        protected string qualeliaSoftware
        {
            get { return EnumUtilityShared.GetStringByEnum(_type) ?? string.Empty; }
        }

        /// <summary>
        /// Resolves the mode the same way as Export_Click and stores it. With more than one
        /// profile, the user picks a subset first, then a target file is chosen and the profiles
        /// are written as text or in the profile format.
        /// </summary>
        protected virtual void ExportProfiles(List<ProfileBase> exportProfiles, object tag)
        {
            if (_con.ProtectionManager == null)
                return;

            EndEdit(false);
            int mode = tag is int ? (int) tag : _exportMode;
            _exportMode = mode;

            bool asText = mode == ExportCurrentText || mode == ExportAllText;

            UpdateExportButton();

            if (exportProfiles.Count > 1)
            {
                using (var dlg = new MultiProfileSaveDialog(exportProfiles))
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    // The list is emptied before the picker opens, so cancelling leaves nothing to
                    // export and the method returns below.
                    exportProfiles.Clear();
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        exportProfiles.AddRange(dlg.ioma());
                    }
                }
            }
            if (exportProfiles.Count == 0)
            {
                return;
            }

            using (var dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "*." + (asText ? TextExtension : ProfileExt);
                dlg.Filter = asText ? ResourceStrings.Get("TextFileFilter")
                    : ResourceStrings.Get("IOInspectraFileFilter_InspectraProfile").Replace("*." + DefaultProfileExtension, "*." + ProfileExt).Replace(DefaultSoftwareName, qualeliaSoftware);
                dlg.AddExtension = true;
                dlg.Title = asText ? ResourceStrings.Get("ExportToText")
                    : ResourceStrings.Get("ExportToInspectraProfile").Replace("*." + DefaultProfileExtension, "*." + ProfileExt);
                dlg.OverwritePrompt = true;
                dlg.ValidateNames = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        if (asText)
                        {
                            ExportProfilesToText(exportProfiles, dlg.FileName);
                        }
                        else
                        {
                            // Groups the profiles by their scheme in the local manager, so that
                            // each scheme asks for one password confirmation; unprotected profiles
                            // go straight through. Example: if A and B use S1, C uses S2 and D has
                            // no scheme, declining S1 exports C and D.
                            Dictionary<CProtectionScheme, List<ProfileBase>> protections = new Dictionary<CProtectionScheme, List<ProfileBase>>();

                            foreach (ProfileBase element in exportProfiles)
                            {
                                var scheme = _protectionManager.GetProtectionScheme(element);
                                if (scheme != null)
                                {
                                    var elementList = new List<ProfileBase>();
                                    if (!protections.TryGetValue(scheme, out elementList))
                                    {
                                        elementList = new List<ProfileBase>();
                                        protections.Add(scheme, elementList);
                                    }
                                    elementList.Add(element);
                                }
                            }

                            List<IProtectableElement> protectedElements = new List<IProtectableElement>();
                            foreach (ProfileBase profile in exportProfiles)
                                protectedElements.Add(profile);

                            foreach (var kv in protections)
                            {
                                CProtectionScheme scheme = kv.Key;
                                var elementsToConfirm = new List<IProtectableElement>();
                                elementsToConfirm.AddRange(kv.Value);
                                ConfirmExportWithoutProtection dialog
                                    = new ConfirmExportWithoutProtection(MainForm.Current);

                                DialogResult confirmed = dialog.GetPasswordConfirmation(scheme, elementsToConfirm);
                                if (confirmed != DialogResult.OK)
                                {
                                    foreach (IProtectableElement element in elementsToConfirm)
                                        protectedElements.Remove(element);
                                }
                            }
                            
                            // The exporter gets a new manager built without arguments, not the
                            // dialog's local one.
                            CProtectedElementsOnlyProtectionManager protectionManager 
                                = new CProtectedElementsOnlyProtectionManager();

                            CExportInspectraProfilesToIO export 
                                = new CExportInspectraProfilesToIO(protectedElements, protectionManager);

                            export.Export(dlg.FileName);
                        }
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(x.Message);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Does nothing by default; subclasses that write text override it.
        /// </summary>
        protected virtual void ExportProfilesToText(List<ProfileBase> exportProfiles, string textFile)
        {
            return;
        }

        /// <summary>
        /// When true, the open dialog uses the filter string that also lists text files.
        /// </summary>
        protected virtual bool SupportsTextImport
        {
            get
            {
                return false;
            }

        }

        /// <summary>
        /// A chosen file name ending in "txt" (case-sensitive) is read as text and any other as a
        /// profile file. ImportProfileContainer starts as a copy of the current list, and
        /// OnImportFinished rebuilds the list from it.
        /// </summary>
        protected virtual void Import_Click(object sender, EventArgs e)
        {
            if (_con.ProtectionManager == null)
                return;

            EndEdit(false);
            using (var dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = "*." + ProfileExt;
                if (SupportsTextImport)
                    dlg.DefaultExt = dlg.DefaultExt + ";*.txt";
                if (SupportsTextImport)
                    dlg.Filter = ResourceStrings.Get("IoImportInspectraFilter_InspectraProfile").Replace("*." + DefaultProfileExtension, "*." + ProfileExt).Replace(DefaultSoftwareName, qualeliaSoftware);
                else
                    dlg.Filter = ResourceStrings.Get("IoImportInspectraFilter_InspectraOtherProfile").Replace("*." + DefaultProfileExtension, "*." + ProfileExt).Replace(DefaultSoftwareName, qualeliaSoftware);
                dlg.AddExtension = true;
                dlg.Title = _tbImport.ToolTipText;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ProfileImportDialog dialog = null;
                    bool change = false;
                    var pVerifier = new ImportProfileContainer(_con.ProtectionManager, _type, ProfileList);
                    
                    try
                    {
                        string file = dlg.FileName;
                        if (!string.IsNullOrEmpty(file))
                        {
                            dialog = new ProfileImportDialog();
                            dialog.ProfileType = _type;
                            bool isText = file.EndsWith(TextExtension);
                            bool canOpen = false;
                            if (isText)
                            {
                                if (dialog.InitFromText(pVerifier, file))
                                    canOpen = true;
                            }
                            else
                            {                               
                                if (dialog.InitFromDat(pVerifier, _protectionManager, file, false, true))
                                    canOpen = true;
                            }
                            
                            // When the dialog cannot be initialized, a failure message is shown;
                            // otherwise only an OK result counts as a change.
                            if (canOpen)
                            {
                                dialog.StartPosition = FormStartPosition.CenterParent;
                                dialog.ShowDialog(this);
                                if (dialog.DialogResult == DialogResult.OK)
                                {
                                    change = true;
                                }
                            }
                            else
                            {
                                MessageBox.Show(this, qualelia.Client.IOManagerResources.ImportFailedMessage, qualelia.Client.IOManagerResources.ImportFailedCaption);
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // Runs after success and failure alike; change stays false unless the
                        // import dialog returned OK.
                        OnImportFinished(change, dialog.LoadedProfile, pVerifier);
                        if (dialog != null)
                            dialog.Dispose();
                    }
                    
                }
            }
        }

        /// <summary>
        /// After an accepted import, rebinds the list to the container's profiles of this type,
        /// removing others from the end backwards so the indexes stay valid. The rebinding happens
        /// under _dontTouchCb, and selProf is selected only when it is in the new list.
        /// </summary>
        protected virtual void OnImportFinished(bool change, ProfileBase selProf, ImportProfileContainer pVerifier)
        {
            if (change)
            {
                // refresh datasource
                var profiles = new List<ProfileBase>(pVerifier.Profiles);
                // remove profiles of other types
                for (int i = profiles.Count - 1; i >= 0; i--)
                {
                    if (profiles[i].ProfileType != _type)
                        profiles.RemoveAt(i);
                }
                // update datasource
                _dontTouchCb = true;//prevent action in selected event
                lbOperators.DataSource = null;
                lbOperators.DataSource = new BindingList<ProfileBase>(profiles);
                _dontTouchCb = false;
                _lastSelectedIndex = -1;
                if (selProf!=null && lbOperators.Items.Contains(selProf))
                    lbOperators.SelectedItem = selProf;
                ShowSelectedProfile();
            }
            UpdateButtons();
        }

        /// <summary>
        /// Yes maps to save and No to no; every other result, including closing the box, maps to
        /// cancel.
        /// </summary>
        private openAnswer AskSaveChanges()
        {
            string msg = qualelia.Client.IOManagerResources.SaveChangesMessage;
            string caption = qualelia.Client.IOManagerResources.SaveChangesCaption;
            DialogResult rslt = MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNoCancel);

            if (rslt == DialogResult.Yes)
            {
                return openAnswer.save;
            }
            else if (rslt == DialogResult.No)
            {
                return openAnswer.no;
            } 
            else
            {
                return openAnswer.cancel;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            _closeState = DialogCloseState.Ok;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _closeState = DialogCloseState.Cancel;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // ValidateOnClose returns true to keep the form open. Only the OK button counts as
            // accepted; the close state is reset to Other when the form stays open, so a later
            // close any other way is treated as not accepted.
            bool accepted = _closeState == DialogCloseState.Ok;
            if (ValidateOnClose(ref accepted))
            {
                e.Cancel = true;
            }
            // Also catches a cancel set by FormClosing event handlers, which base.OnFormClosing
            // raises.
            if (e.Cancel)
            {
                _closeState = DialogCloseState.Other;
            }
        }

        /// <summary>
        /// Helper for ValidateOnClose overrides. When the close was not accepted it asks about
        /// saving: No sets cancel to false, Cancel sets it to true, and Yes marks the close
        /// accepted and leaves cancel unchanged. Nothing is asked when accepted is already true.
        /// </summary>
        protected void HandleUnsavedChanges(ref bool accepted, ref bool cancel)
        {
            if (!accepted)
            {
                var ans = AskSaveChanges();
                if (ans== openAnswer.no)
                {
                    cancel = false;
                    return;
                }
                if (ans== openAnswer.cancel)
                {
                    cancel = true;
                    return;
                }
                accepted = true;
            }
        }

        /// <summary>
        /// Default never keeps the form open and leaves accepted unchanged.
        /// </summary>
        protected virtual bool ValidateOnClose(ref bool accepted)
        {
            return false;
        }

        /// <summary>
        /// Reaches non-public PropertyGrid members by reflection: it sets the description pane's
        /// userSized field, sizes the pane to the grid width by newSize, then calls the grid's
        /// internal layout. It stops silently at the first member it cannot find.
        /// </summary>
        protected void SetDescriptionHeight(PropertyGrid grid, int newSize)
        {                   
          Type typeGrid = grid.GetType();
          FieldInfo doccomment = typeGrid.GetField("doccomment", BindingFlags.NonPublic | BindingFlags.Instance);
          if (doccomment == null)
             return;
          object doc = doccomment.GetValue(grid);
          Type typeDoc = doc.GetType();
          FieldInfo userSized = typeDoc.GetField("userSized", BindingFlags.NonPublic | BindingFlags.Instance);
          if (userSized == null)
             return;
          userSized.SetValue(doc, true);
          PropertyInfo size = typeDoc.GetProperty("Size");
          if (size == null)
             return;
          size.SetValue(doc, new Size(grid.Width, newSize), null);
          MethodInfo onlay = typeGrid.GetMethod("OnLayoutInternal", BindingFlags.NonPublic | BindingFlags.Instance);
          if (onlay == null)
             return;
          onlay.Invoke(grid, new Object[] { true });
        }

        public bool OpenPreprocessorManager(string param)
        {
            // False when no main form exists.
            return MainForm.Current?.OpenPreprocessorManager(param) ?? false;
        }

        /// <summary>
        /// Here both overloads only hide the name editor; subclasses can override to commit more
        /// than the name.
        /// </summary>
        protected virtual void EndEdit(bool onlyLabel)
        {
            HideEditBox();
        }

        protected virtual void EndEdit()
        {
            EndEdit(false);
        }

        #endregion Methods 

        #region custom classes

        /// <summary>
        /// Holds its own list of profiles for one type. Lookups go by index or by name, and
        /// additions accept only elements whose protection type matches the one for that type.
        /// </summary>
        protected abstract class ProfileContainer : IProfileManager, IProtectableElementsManager, IProfileGetter
        {
            #region Fields

            protected List<ProfileBase> m_profiles;
            protected ProfileBaseType _type;
            protected IProtectionManager _protectionManager;

            #endregion Fields 

            #region Properties

            public IReadOnlyList<ProfileBase> Profiles
            {
                get { return m_profiles; }
            }

            #endregion Properties 

            #region Constructors

            public ProfileContainer(IProtectionManager protectionManager, ProfileBaseType type, IReadOnlyList<ProfileBase> profiles)
            {
                _type = type;
                _protectionManager = protectionManager;
                // A new list with the same profile references, so adding or removing here leaves
                // the caller's list unchanged.
                m_profiles = new List<ProfileBase>(profiles);
            }

            #endregion Constructors 

            #region Methods
            public ProfileBase GetProfile(int index)
            {
                // An index out of range gives null.
                if (m_profiles == null || index < 0 || index >= m_profiles.Count)
                    return null;
                return m_profiles[index];
            }

            public int GetProfileIndex(ProfileBase profile)
            {
                if (profile == null)
                    return -1;
                return m_profiles.IndexOf(profile);
            }

            /// <summary>
            /// Exact, case-sensitive name match that returns the first hit; any other type gives
            /// null.
            /// </summary>
            public ProfileBase GetProfile(string name, ProfileBaseType type)
            {
                if (m_profiles == null) return null;
                if (type != _type)
                    return null;
                return m_profiles.Find(p => p.ProfileName == name);
            }

            /// <summary>
            /// index is -1 when no profile has the name, unless the list holds a null entry; on a
            /// type mismatch index is left unchanged.
            /// </summary>
            public ProfileBase GetProfile(string name, ProfileBaseType type, ref int index)
            {
                if (m_profiles == null) return null;
                if (type != _type)
                    return null;
                var match = GetProfile(name, type);
                index = m_profiles.IndexOf(match);
                return match;
            }

            /// <summary>
            /// Goes through the same filtering as AddProtectableElement.
            /// </summary>
            public void AddProfile(ProfileBase profile)
            {
                AddProtectableElement(profile);
            }

            public bool ContainsProfile(ProfileBase profile)
            {
                return m_profiles?.Contains(profile) ?? false;
            }

            public void RemoveProfile(ProfileBase profile)
            {
                m_profiles?.Remove(profile);
            }

            /// <summary>
            /// Null elements, mismatched protection types and elements that are not ProfileBase are
            /// ignored; duplicates are not checked.
            /// </summary>
            public virtual void AddProtectableElement(IProtectableElement element)
            {
                if (element == null)
                    return;

                if (ProfileBase.GetProtectionType(_type) != element.ProtectionType)
                    return;

                if (element is ProfileBase profile)
                    m_profiles?.Add(profile);
            }

            public CProtectionScheme GetProtectionScheme(ProfileBase element)
            {
                return _protectionManager?.GetProtectionScheme(element);
            }

            #endregion Methods 
        }

        /// <summary>
        /// Also records which profiles came in through AddProtectableElement.
        /// </summary>
        protected class ImportProfileContainer : ProfileContainer
        {
            #region Fields

            private readonly List<ProfileBase> _importedProfiles = new List<ProfileBase>();

            #endregion Fields 

            #region Constructors

            public ImportProfileContainer(ServerProtectionManager api, ProfileBaseType type, IReadOnlyList<ProfileBase> profiles) : 
                base(api, type, profiles)
            {
            }

            #endregion Constructors 

            #region Properties

            public List<ProfileBase> ImportedProfiles
            {
                get { return _importedProfiles; }
            }

            #endregion Properties 

            #region Methods

            public override void AddProtectableElement(IProtectableElement element)
            {
                base.AddProtectableElement(element);
                // Recorded once, and only when the profile is in the list after the base call.
                if (m_profiles.Contains(element as ProfileBase)
                    && !_importedProfiles.Contains(element as ProfileBase))
                {
                    _importedProfiles.Add(element as ProfileBase);
                }
            }

            #endregion Methods 
        }

        /// <summary>
        /// Container without extra behavior.
        /// </summary>
        protected class SimpleProfileContainer : ProfileContainer
        {
            public SimpleProfileContainer(IProtectionManager protectionManager, ProfileBaseType type, IReadOnlyList<ProfileBase> profiles) : 
                base(protectionManager, type, profiles)
            {
            }
        }

        private enum DialogCloseState
        {
            /// <summary>
            /// Default value, kept until a button sets the state and restored when a close is
            /// cancelled.
            /// </summary>
            Other = 0,
            Ok = 1,
            Cancel = 2,
        }

        private enum openAnswer
        {
            no = 0,
            save = 1,
            cancel = 2,
        }

        #endregion custom classes
    }
}
