global using ModuleTypeImages = qualelia.Utility.ImageProvider;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.SystemMonitor;

namespace qualelia.Client
{
    /// <summary>
    /// The profile dialog of one profile type of a system monitor configuration: the list of its profiles
    /// (new, copy, delete, rename), the editor pane of the derived dialog (ControlN) and OK, Test and Cancel.
    /// The editors change the configuration's profiles in place; Test and OK hand the list to the configuration
    /// (UpdateProfiles), Cancel puts back what the dialog changed unless the user keeps it (UpdateManifest).
    /// </summary>
    public class IOManagerFormProfiles : Form
    {
        protected ProfileBaseType m_type;
        protected IIOManagerMain m_main;
        protected SystemMonitorServer m_server;
        protected Acquisition m_acquisition;
        protected SystemMonitorConfiguration m_configuration;
        protected IProtectionManager m_configProtection;
        protected bool m_allowProtectedSave;
        /// <summary>The profiles of the type the configuration holds.</summary>
        protected BindingList<ProfileBase> m_profiles = new BindingList<ProfileBase>();
        protected bool m_batchEditing;
        protected int previousListBoxIndex = -1;
        /// <summary>The dialog changed the configuration's profiles (Test or OK).</summary>
        public bool profilesChanged;

        protected ListBox m_profileListBox;
        protected SplitContainer m_splitContainer;
        protected Panel m_bottomPanel;
        protected FlowLayoutPanel m_buttonPanel;
        protected Button m_newButton, m_copyButton, m_deleteButton, m_renameButton, m_okButton, m_testButton, m_cancelButton;
        private readonly ProfileBase m_selectProfile;
        private readonly BindingList<ProfileBase> m_listProfiles = new BindingList<ProfileBase>();

        public IOManagerFormProfiles()
        {
            CreateControls();
        }

        internal IOManagerFormProfiles(ProfileBaseType type, IIOManagerMain main, SystemMonitorServer server, Acquisition acquisition, bool allowprotectedsave, ProfileBase selectProfile)
        {
            m_type = type;
            m_main = main;
            m_server = server;
            m_acquisition = acquisition;
            m_configuration = acquisition?.Configuration;
            m_configProtection = m_configuration;
            m_allowProtectedSave = allowprotectedsave;
            m_selectProfile = selectProfile;
            CreateControls();
            ReadProfiles();
            foreach (ProfileBase profile in m_profiles)
                m_listProfiles.Add(profile);
            FillDataSources();
            Dump();
            LinkProfiles();
        }

        private void CreateControls()
        {
            m_profileListBox = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
            m_splitContainer = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            m_splitContainer.Panel1.Controls.Add(m_profileListBox);
            m_buttonPanel = new FlowLayoutPanel { Name = "buttonPanel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            m_bottomPanel = new Panel { Name = "bottomPanel", Dock = DockStyle.Bottom, Height = 64 };
            FlowLayoutPanel listButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            m_newButton = AddButton(listButtons, "New", (s, e) => NewItem());
            m_copyButton = AddButton(listButtons, "Copy", (s, e) => SelectProfile(NewItemCopyProfile()));
            m_deleteButton = AddButton(listButtons, "Delete", (s, e) => RunDelete());
            m_renameButton = AddButton(listButtons, "Rename", (s, e) => Rename());
            m_cancelButton = AddButton(m_buttonPanel, "Cancel", (s, e) => CloseDialog(false));
            m_testButton = AddButton(m_buttonPanel, "Test", (s, e) => Apply(true));
            m_okButton = AddButton(m_buttonPanel, "OK", (s, e) => CloseDialog(true));
            m_bottomPanel.Controls.Add(m_buttonPanel);
            m_bottomPanel.Controls.Add(listButtons);
            Controls.Add(m_splitContainer);
            Controls.Add(m_bottomPanel);
            ClientSize = new System.Drawing.Size(800, 500);
        }

        private static Button AddButton(Control parent, string text, EventHandler click)
        {
            Button button = new Button { Text = text, Name = text.ToLowerInvariant() + "Button" };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>Puts the editor pane beside the list and hears the list's selection.</summary>
        protected void InitCommon(Control editor)
        {
            editor.Dock = DockStyle.Fill;
            if (editor.Parent == null)
                m_splitContainer.Panel2.Controls.Add(editor);
            m_profileListBox.DataSource = m_listProfiles;
            m_profileListBox.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        /// <summary>What the derived dialog sets up on its own (its icon).</summary>
        protected void InitOverride()
        {
            SetFormIcon();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SelectProfile(m_selectProfile != null && m_listProfiles.Contains(m_selectProfile) ? m_selectProfile : m_listProfiles.FirstOrDefault());
            if (GetSelectedProfile() == null)
                ClearProfileControls();
        }

        protected virtual void SetFormIcon() { }

        /// <summary>The editor pane of the derived dialog.</summary>
        protected virtual Control ControlN { get { return null; } }

        protected virtual void FillDataSources() { }

        /// <summary>Stores the state the dialog may have to return to.</summary>
        protected virtual void Dump() { }

        protected virtual void LinkProfiles() { }

        private void ReadProfiles()
        {
            m_profiles = new BindingList<ProfileBase>(m_configuration != null ? m_configuration.Profiles.GetInspectraProfiles(m_type, false) : new List<ProfileBase>());
        }

        protected ProfileBase GetSelectedProfile()
        {
            return m_profileListBox.SelectedItem as ProfileBase;
        }

        private void SelectProfile(ProfileBase profile)
        {
            if (profile != null)
                m_profileListBox.SelectedItem = profile;
            OnSelectedIndexChanged(m_profileListBox, EventArgs.Empty);
        }

        protected virtual void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_batchEditing)
                return;
            previousListBoxIndex = m_profileListBox.SelectedIndex;
            ProfileBase profile = GetSelectedProfile();
            if (profile == null)
                ClearProfileControls();
            else
                LoadProfileControls(profile);
        }

        protected virtual void ClearProfileControls()
        {
            m_copyButton.Enabled = m_deleteButton.Enabled = m_renameButton.Enabled = false;
        }

        protected virtual void LoadProfileControls(ProfileBase profile)
        {
            m_copyButton.Enabled = m_deleteButton.Enabled = m_renameButton.Enabled = true;
        }

        protected virtual ProfileBase AddToDataSource(ProfileBase newProfile, BindingList<ProfileBase> list)
        {
            list.Add(newProfile);
            return newProfile;
        }

        private void NewItem()
        {
            ProfileBase profile = ProfileBase.CreateProfile(true, m_type);
            profile.ProfileName = ProfileBase.GetUniqueName(m_listProfiles.ToList(), m_type, profile.ProfileName);
            SelectProfile(AddToDataSource(profile, m_listProfiles));
        }

        /// <summary>Adds a copy (new id, unique name) of the selected profile; null when none is selected.</summary>
        protected virtual ProfileBase NewItemCopyProfile()
        {
            ProfileBase selected = GetSelectedProfile();
            if (selected == null)
                return null;
            ProfileBase copy = selected.Clone(true, false);
            copy.ProfileName = ProfileBase.GetUniqueName(m_listProfiles.ToList(), m_type, selected.ProfileName);
            m_listProfiles.Add(copy);
            return copy;
        }

        /// <summary>Removes the selected profile from the list; returns it (null when none is selected).</summary>
        protected virtual ProfileBase RunDelete()
        {
            ProfileBase selected = GetSelectedProfile();
            if (selected == null)
                return null;
            m_listProfiles.Remove(selected);
            OnSelectedIndexChanged(m_profileListBox, EventArgs.Empty);
            return selected;
        }

        protected virtual bool OnBeforeRenameClick(ProfileBase profile, out string errString)
        {
            errString = null;
            return true;
        }

        private void Rename()
        {
            ProfileBase profile = GetSelectedProfile();
            string error;
            if (profile == null)
                return;
            if (!OnBeforeRenameClick(profile, out error))
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (Form ask = new Form { Text = Text, ClientSize = new System.Drawing.Size(300, 60), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                TextBox name = new TextBox { Text = profile.ProfileName, Dock = DockStyle.Top };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                ask.Controls.Add(name);
                ask.Controls.Add(ok);
                ask.AcceptButton = ok;
                if (ask.ShowDialog(this) == DialogResult.OK && name.Text.Trim().Length > 0)
                {
                    profile.ProfileName = name.Text.Trim();
                    m_listProfiles.ResetBindings();
                }
            }
        }

        /// <summary>The editors' pending changes are written to the profiles (the derived dialogs commit their editors).</summary>
        protected virtual void ApplyProfileChanges(bool test)
        {
        }

        /// <summary>After the profiles went to the configuration (test) it is read again; the list keeps its profiles.</summary>
        protected virtual void UpdateProfiles(bool test, ProfileBase selected_profile, CancelMode cancel)
        {
            if (cancel == CancelMode.None)
                profilesChanged |= test;
            ReadProfiles();
        }

        /// <summary>Ends the dialog's toggles: batch editing and the remembered selection.</summary>
        protected void RestoreToggles()
        {
            m_batchEditing = false;
            previousListBoxIndex = -1;
        }

        /// <summary>The profiles changed: asks whether to keep the changes (restore), drop them, or go on editing (reset).</summary>
        protected void CheckProfilesBeforeEnable(ref bool restore, ref bool reset)
        {
            DialogResult answer = MessageBox.Show(this, IOManagerResources.CalcDialog, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
                restore = true;
            else if (answer == DialogResult.Cancel)
                reset = true;
        }

        /// <summary>Acquisitions whose profile of the type is no longer in the configuration measure with the one of the same name.</summary>
        protected void FixReferences()
        {
            if (m_configuration == null)
                return;
            List<ProfileBase> profiles = m_configuration.Profiles.GetInspectraProfiles(m_type, false);
            foreach (MeasurementList acquisition in m_configuration.Acquisitions.OfType<MeasurementList>())
            {
                ProfileBase profile = acquisition.FilledProfile.Profile;
                if (profile != null && profile.ProfileType == m_type && !profiles.Contains(profile))
                    acquisition.FilledProfile.Profile = profiles.FirstOrDefault(p => p.ProfileName == profile.ProfileName);
            }
        }

        /// <summary>Checks what the dialog leaves; true when the dialog must stay open.</summary>
        protected virtual bool UpdateManifest(ref bool restore)
        {
            return false;
        }

        private void Apply(bool test)
        {
            ApplyProfileChanges(test);
            UpdateProfiles(true, GetSelectedProfile(), CancelMode.None);
            m_main?.OnConfigurationChanged();
        }

        private void CloseDialog(bool ok)
        {
            bool restore = ok;
            if (ok)
                Apply(false);
            else
                UpdateProfiles(false, GetSelectedProfile(), CancelMode.Cancel);
            if (UpdateManifest(ref restore))
                return;
            DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
    }
}
