// The context an expert profile editor is opened from: the Inspectra page of the module, which shows the profiles
// again after the editor changed them.
global using IOManagerContext = iomaqj;
// The I/O configuration the profile editors write profiles and protection to.
global using IOConfig = iocagx;
global using StringHelper = qualelia.Utility.StringHelper;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls;

namespace qualelia
{
    /// <summary>
    /// The expert profile dialog of one profile type: the list of private copies of the manager's public profiles
    /// (add, clone, delete, rename in place), a File menu with the export entries, the editor pane on the right
    /// (the derived editor's tab control), OK and Cancel. The edits stay on the copies; OK hands them to the
    /// derived editor's PersistChanges, which writes them back to the manager.
    /// </summary>
    internal class InspectraEditExpertProfilesFormBase : Form
    {
        protected readonly ProfileBaseType m_profileType;
        /// <summary>The manager the dialog was opened for (the configuration's profiles).</summary>
        protected ProfileManagerBase m_profileManagerBase;
        /// <summary>The manager the changes are written to, with the configuration's profile users.</summary>
        protected TempProfileManager m_tempProfileManager;
        /// <summary>The private copies, edited in this dialog.</summary>
        protected ProfileManagerBase m_privateProfileManager;
        /// <summary>The protection schemes of the private copies (clones of the originals').</summary>
        protected CProtectedElementsOnlyProtectionManager m_protectedElements;
        /// <summary>The profile user the dialog was opened for (a module with its signals).</summary>
        protected ParameterSetElement m_iConfigObject;
        protected IOManagerContext m_context;
        protected readonly bool m_bUserCanDeploy;
        protected bool m_bIgnoreSelectionChanged;
        protected int m_iPreviousIndex = -1;
        /// <summary>Set by PersistChanges when the module must be deployed again (its profile got new placeholders).</summary>
        protected bool m_askForRedeployment;
        /// <summary>The profiles changed (OK wrote them back).</summary>
        public bool ProfilesChanged;

        protected EditableListBox m_listBox;
        protected SplitContainer m_splitContainer;
        protected MenuStrip m_menuStrip;
        protected ToolStrip m_toolStrip;
        protected ToolStripMenuItem m_menuFile;
        protected ToolStripMenuItem m_menuFileSave;
        protected ToolStripButton m_addButton;
        protected ToolStripButton m_cloneButton;
        protected ToolStripButton m_deleteButton;
        protected Button m_okButton;
        protected Button m_cancelButton;
        private Panel m_buttonPanel;
        private iomamr m_protectionPanel;
        private readonly ProfileBase m_profileToEdit;
        /// <summary>The name each copy had when it was made, to see renames.</summary>
        private readonly Dictionary<ProfileBase, string> m_originalNames = new Dictionary<ProfileBase, string>();

        public InspectraEditExpertProfilesFormBase(ProfileBaseType type, ProfileManagerBase manager, IOManagerContext context, ParameterSetElement config, bool userCanDeploy, ProfileBase profileToEdit)
        {
            m_profileType = type;
            m_profileManagerBase = manager;
            m_tempProfileManager = new TempProfileManager(manager, config?.Config);
            m_privateProfileManager = new ProfileManagerBase(config?.Config);
            m_protectedElements = new CProtectedElementsOnlyProtectionManager();
            m_iConfigObject = config;
            m_context = context;
            m_bUserCanDeploy = userCanDeploy;
            m_profileToEdit = profileToEdit;

            m_listBox = new EditableListBox { Name = "listBox1", Dock = DockStyle.Fill, AllowLabelEdit = true, IntegralHeight = false };
            m_splitContainer = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            m_menuStrip = new MenuStrip { Name = "menuStrip1" };
            m_menuFile = new ToolStripMenuItem("File") { Name = "menuFile" };
            m_menuFileSave = new ToolStripMenuItem("Export") { Name = "menuFileSave" };
            m_menuFile.DropDownItems.Add(m_menuFileSave);
            m_menuStrip.Items.Add(m_menuFile);
            m_toolStrip = new ToolStrip { Name = "toolStrip1", GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
            m_addButton = new ToolStripButton("Add profile") { Name = "addButton" };
            m_cloneButton = new ToolStripButton("Clone profile") { Name = "cloneButton" };
            m_deleteButton = new ToolStripButton("Delete profile") { Name = "deleteButton" };
            m_toolStrip.Items.AddRange(new ToolStripItem[] { m_addButton, m_cloneButton, m_deleteButton });
            m_okButton = new Button { Name = "buttonOk", Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right };
            m_cancelButton = new Button { Name = "buttonCancel", Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right };
            m_buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            m_okButton.Location = new Point(m_buttonPanel.Width - 170, 6);
            m_cancelButton.Location = new Point(m_buttonPanel.Width - 85, 6);
            m_buttonPanel.Controls.Add(m_okButton);
            m_buttonPanel.Controls.Add(m_cancelButton);
            m_splitContainer.Panel1.Controls.Add(m_listBox);
            m_splitContainer.Panel1.Controls.Add(m_toolStrip);
            Controls.Add(m_splitContainer);
            Controls.Add(m_buttonPanel);
            Controls.Add(m_menuStrip);
            MainMenuStrip = m_menuStrip;
            Size = new Size(900, 640);
            StartPosition = FormStartPosition.CenterParent;

            m_addButton.Click += (s, e) => AddProfile(null);
            m_cloneButton.Click += (s, e) => AddProfile(GetSelectedProfile());
            m_deleteButton.Click += (s, e) => DeleteSelectedProfile();
            m_okButton.Click += OnOkClick;
            m_cancelButton.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            m_listBox.SelectedIndexChanged += (s, e) => ProfileSelection_SelectedIndexChanging(s, e);
            m_listBox.ChangedItemText += OnChangedItemText;
            m_listBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.F2 && m_listBox.SelectedIndex >= 0) m_listBox.ShowLabelEdit(m_listBox.SelectedIndex); };
            Load += (s, e) => Form_Load(s, e);
        }

        /// <summary>The private copies shown in the list.</summary>
        public BindingList<ProfileBase> ProfileList => m_listBox.DataSource as BindingList<ProfileBase>;

        /// <summary>The derived editor's pane (its tab control), put beside the list inside the protection frame.</summary>
        protected virtual Control TabControlEdit => null;

        protected virtual string NameOfProfileType => m_profileType.ToString();

        /// <summary>The copies are made of the manager's public profiles (true) or of all its profiles.</summary>
        protected virtual bool UseManagerSettings => false;

        protected virtual void SetFormIcon()
        {
        }

        /// <summary>Styles the derived editor's tab control.</summary>
        protected void InitializeTabControl(Crownwood.DotNetMagic.Controls.TabControl tabControl)
        {
            tabControl.Dock = DockStyle.Fill;
        }

        /// <summary>Title, icon, the protection frame around the editor pane, the File menu.</summary>
        protected void SetupControl()
        {
            Text = NameOfProfileType;
            SetFormIcon();
            Control pane = TabControlEdit;
            if (pane != null)
            {
                m_protectionPanel = new iomamr(m_protectedElements, null) { Dock = DockStyle.Fill };
                if (pane.Parent != null)
                    pane.Parent.Controls.Remove(pane);
                pane.Dock = DockStyle.Fill;
                m_protectionPanel.Controls.Add(pane);
                m_splitContainer.Panel2.Controls.Add(m_protectionPanel);
            }
            PopulateMenuFileSave();
        }

        /// <summary>The copies of the manager's profiles of this type fill the list; the profile to edit is selected.</summary>
        protected virtual void Form_Load(object sender, EventArgs e)
        {
            // The list keeps its width; the editor pane takes the rest of the dialog.
            m_splitContainer.SplitterDistance = 300;
            var list = new BindingList<ProfileBase>();
            ProfileBase select = null;
            List<ProfileBase> originals = m_profileManagerBase == null ? new List<ProfileBase>()
                : m_profileManagerBase.GetInspectraProfiles(m_profileType, UseManagerSettings);
            m_bIgnoreSelectionChanged = true;
            foreach (ProfileBase original in originals)
            {
                ProfileBase copy = AddNewEmptyProfile(original, list);
                if (original == m_profileToEdit)
                    select = copy;
            }
            m_listBox.DataSource = list;
            m_listBox.DisplayMember = "ProfileName";
            m_bIgnoreSelectionChanged = false;
            if (list.Count > 0)
                m_listBox.SelectedItem = select ?? list[0];
            ShowSelection();
            SetDefaultSaveButton();
        }

        /// <summary>A copy of the profile (made through its XML) is added to the list.</summary>
        protected virtual ProfileBase AddNewEmptyProfile(ProfileBase a_proto, BindingList<ProfileBase> a_bindingList)
        {
            ProfileBase copy = Copy(a_proto);
            a_bindingList.Add(copy);
            m_privateProfileManager.AddProfile(copy);
            m_originalNames[copy] = a_proto.ProfileName;
            return copy;
        }

        /// <summary>A copy with the original's id (so an unchanged copy saves as the original does).</summary>
        private static ProfileBase Copy(ProfileBase profile)
        {
            return profile.Clone();
        }

        /// <summary>A new profile of the type (or a clone of the given one) under an unused name, selected.</summary>
        private void AddProfile(ProfileBase template)
        {
            BindingList<ProfileBase> list = ProfileList;
            if (list == null)
                return;
            ProfileBase profile = template != null ? template.Clone(true, false) : NewProfile();
            if (profile == null)
                return;
            profile.ProfileName = UniqueName(template != null ? template.ProfileName : NameOfProfileType);
            profile.IsPublic = true;
            list.Add(profile);
            m_privateProfileManager.AddProfile(profile);
            m_listBox.SelectedItem = profile;
            ShowSelection();
            SetDefaultSaveButton();
        }

        private ProfileBase NewProfile()
        {
            switch (m_profileType)
            {
                case ProfileBaseType.Spectrum: return new cytaRio.Shared.Inspectra.InspectraSpectrumProfile();
                case ProfileBaseType.Cycle: return new cytaRio.Shared.Inspectra.InspectraCycleProfile();
                default: return null;
            }
        }

        private string UniqueName(string baseName)
        {
            for (int i = 1; ; i++)
            {
                string name = baseName + i;
                if (!ProfileList.Any(p => p.ProfileName == name))
                    return name;
            }
        }

        private void DeleteSelectedProfile()
        {
            ProfileBase profile = GetSelectedProfile();
            if (profile == null)
                return;
            int index = m_listBox.SelectedIndex;
            ProfileList.Remove(profile);
            m_privateProfileManager.RemoveProfile(profile);
            m_iPreviousIndex = -1;
            if (ProfileList.Count > 0)
                m_listBox.SelectedIndex = Math.Min(index, ProfileList.Count - 1);
            ShowSelection();
            SetDefaultSaveButton();
        }

        private void OnChangedItemText(object sender, ChangedItemTextEventArgs e)
        {
            if (e.Item is ProfileBase profile && !string.IsNullOrWhiteSpace(e.NewText) && !ProfileList.Any(p => p != profile && p.ProfileName == e.NewText))
            {
                profile.ProfileName = e.NewText;
                ProfileList.ResetItem(ProfileList.IndexOf(profile));
            }
        }

        protected ProfileBase GetSelectedProfile()
        {
            return m_listBox.SelectedItem as ProfileBase;
        }

        /// <summary>Another profile was selected: the editor shows it (the derived editor commits the previous one first).</summary>
        protected virtual void ProfileSelection_SelectedIndexChanging(object sender, EventArgs e)
        {
            if (m_bIgnoreSelectionChanged)
                return;
            ShowSelection();
        }

        private void ShowSelection()
        {
            ProfileBase profile = GetSelectedProfile();
            m_iPreviousIndex = m_listBox.SelectedIndex;
            if (profile == null)
                ResetGuiForNoProfileSelected();
            else
                ConfigureGuiForProfileSelection(profile);
            UpdateColumnNamesOfCharacteristcControls();
        }

        protected virtual void UpdateColumnNamesOfCharacteristcControls()
        {
        }

        protected virtual void ResetGuiForNoProfileSelected()
        {
            m_protectionPanel?.iomb(null);
            m_cloneButton.Enabled = m_deleteButton.Enabled = false;
        }

        protected virtual void ConfigureGuiForProfileSelection(ProfileBase a_profile)
        {
            m_protectionPanel?.iomb(a_profile);
            m_cloneButton.Enabled = m_deleteButton.Enabled = true;
        }

        /// <summary>The File menu's save (export) entry; the derived editor adds its export entries below it.</summary>
        protected virtual void PopulateMenuFileSave()
        {
            m_menuFileSave.DropDownItems.Clear();
        }

        /// <summary>Exporting is possible while the list holds profiles.</summary>
        protected virtual void SetDefaultSaveButton()
        {
            m_menuFileSave.Enabled = ProfileList != null && ProfileList.Count > 0;
        }

        /// <summary>An export entry was clicked: its tag 0 exports the selected profile, 1 all, into a chosen folder.</summary>
        protected void ExportButtonClick(object sender, EventArgs e)
        {
            List<ProfileBase> selection = (sender as ToolStripItem)?.Tag is int tag && tag == 0
                ? new List<ProfileBase> { GetSelectedProfile() }.Where(p => p != null).ToList()
                : ProfileList.ToList();
            if (selection.Count == 0)
                return;
            using (var dialog = new FolderBrowserDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportSelectedItemsImpl(selection, dialog.SelectedPath);
        }

        /// <summary>The open editors commit into the profiles before they are exported (the derived editor writes the files).</summary>
        protected virtual void ExportSelectedItemsImpl(List<ProfileBase> selection, string saveBasedir)
        {
            CommitChanges(false);
        }

        /// <summary>Whether saving the renamed copy of a profile needs a warning (the derived editor words it).</summary>
        protected virtual bool HasProfileBeenRenamed(ProfileBase a_orig_profile, out string o_strWarning)
        {
            o_strWarning = null;
            return false;
        }

        /// <summary>
        /// Before the changes are written back: each renamed copy whose rename needs a warning asks the user; OK (or
        /// no warning) lets the save go ahead (a_bSave), Cancel keeps the dialog open (a_bCancelDialog).
        /// </summary>
        protected void DisplayWarningMessageIfProfileHasBeenRenamed(ref bool a_bSave, ref bool a_bCancelDialog)
        {
            foreach (ProfileBase copy in ProfileList)
            {
                string originalName;
                if (!m_originalNames.TryGetValue(copy, out originalName) || originalName == copy.ProfileName)
                    continue;
                string warning;
                if (HasProfileBeenRenamed(copy, out warning) &&
                    MessageBox.Show(this, warning, NameOfProfileType, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    a_bCancelDialog = true;
                    return;
                }
            }
            a_bSave = true;
        }

        /// <summary>The open editors commit into the copies (a_ignorePrompt: no questions).</summary>
        protected virtual void CommitChanges(bool a_ignorePrompt)
        {
            m_listBox.HideEditBox();
        }

        /// <summary>Writes the copies back to the manager; true keeps the dialog open.</summary>
        protected virtual bool PersistChanges(ref bool a_bCancel)
        {
            return false;
        }

        protected virtual void OnClosed()
        {
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            bool save = false;
            if (PersistChanges(ref save))
                return;
            ProfilesChanged = save;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            OnClosed();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The manager the dialog's changes are written to: the configuration's profiles and their users (the
        /// Inspectra modules of the configuration, each a profile user with its signals).
        /// </summary>
        public class TempProfileManager
        {
            private readonly ProfileManagerBase manager;
            private readonly iocagx config;

            public TempProfileManager(ProfileManagerBase manager, iocagx config)
            {
                this.manager = manager;
                this.config = config;
            }

            public List<ProfileBase> PublicProfiles => manager == null ? new List<ProfileBase>() : manager.PublicProfiles;

            public void AddProfile(ProfileBase profile) => manager.AddProfile(profile);

            public void RemoveProfile(ProfileBase profile) => manager.RemoveProfile(profile);

            /// <summary>The profile users of the configuration of that kind (each spectrum module is one).</summary>
            public List<T> GetSimpleProfile<T>() where T : ParameterSetElement
            {
                if (config == null)
                    return new List<T>();
                return config.ioccm.OfType<iocafq>().Select(m => new CPdaSimpleCombinedProfileIO(m)).OfType<T>().ToList();
            }

            /// <summary>The profile users whose signals use the profile.</summary>
            public List<ParameterSetElement> GetAllAssignedProfileManagers(ProfileBase profile)
            {
                return GetSimpleProfile<CPdaSimpleCombinedProfileIO>().Where(c => c.Signals.Any(s => s.FilledProfile.SpectrumProfile == profile)).Cast<ParameterSetElement>().ToList();
            }
        }
    }
}
