using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>The signal tree image of a module type.</summary>
    internal static class ModuleTypeImageIndex
    {
        public static int GetImageIndex(this ModuleType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }

    /// <summary>Which tab the cycle expert profile dialog opens on.</summary>
    internal enum TabToShow
    {
        SettingsTab,
        BandsTab
    }

    /// <summary>The factory manager of the profile editors (the editors' creator).</summary>
    internal interface IEM_FactoryManager { }

    /// <summary>A configuration file of the cycle model: its I/O configuration and its modules with their filled profiles.</summary>
    internal class IoConfigFile
    {
        public IoConfigFile(iocagx configFile)
        {
            ConfigFile = configFile;
        }

        public iocagx ConfigFile { get; private set; }

        public List<ProfiledModule> AllModules { get; } = new List<ProfiledModule>();

        /// <summary>Raised when the configuration was replaced (its modules' profiles changed).</summary>
        public event EventHandler ConfigReplaced;

        public void TriggerConfigReplacedEvent()
        {
            ConfigReplaced?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The configuration file of an Inspectra client.</summary>
    internal class InspectraConfig : IoConfigFile
    {
        public InspectraConfig(iocagx configFile) : base(configFile) { }
    }

    /// <summary>The profiles all configuration files share and the files using them.</summary>
    internal class ProfileComposite : ProfileManagerBase
    {
        public ProfileComposite() : base(null) { }

        public List<IoConfigFile> Files { get; } = new List<IoConfigFile>();

        /// <summary>The files whose modules use a profile.</summary>
        public List<IoConfigFile> GetProfileUsage()
        {
            return Files.Where(f => f.AllModules.Any(m => m.FilledProfile.Profile != null)).ToList();
        }

        /// <summary>The files whose modules use the profile.</summary>
        public List<IoConfigFile> GetProfileUsage(ProfileBase profile)
        {
            return Files.Where(f => f.AllModules.Any(m => m.FilledProfile.Profile == profile)).ToList();
        }
    }

    /// <summary>The protection of the profiles being edited, with the shared profiles they are copies of.</summary>
    internal class EditProfileManager : CProtectedElementsOnlyProtectionManager, IEM_FactoryManager
    {
        public EditProfileManager(ProfileComposite profiles)
        {
            Profiles = profiles;
        }

        public ProfileComposite Profiles { get; private set; }
    }

    /// <summary>The cycle profile dialogs ask the main window (MainForm is iomjp) for the configuration file it shows.</summary>
    internal static class MainFormConfigFile
    {
        extension(iomjp)
        {
            public static iocagx ConfigFile => iomjp.Instance?.IoConfig;
        }
    }

    /// <summary>
    /// The expert profile dialog of the cycle model: the list of copies of the shared profiles of one type (New,
    /// Delete), the derived editor's tab control beside it, OK and Cancel. The edits stay on the copies; OK or a
    /// confirmed close hands them to the derived dialog's CheckAndSave.
    /// </summary>
    internal class InspectraEditExpertProfilesFormBase : Form
    {
        protected readonly ProfileBaseType m_profileType;
        protected EditProfileManager m_manager;
        protected object m_factoryManager;
        protected iomaqj m_client;
        protected IoConfigFile m_config;
        protected ProfileComposite m_globalComposite;
        protected readonly bool m_userEditProfiles;
        /// <summary>The copies shown in the list.</summary>
        protected BindingList<ProfileBase> m_boundProfiles = new BindingList<ProfileBase>();

        protected ListBox m_listBoxProfiles;
        protected SplitContainer mainTable;
        protected Panel panel1, panel2, panel3;
        protected Button buttonOk, button3;
        private Button m_newButton, m_deleteButton;
        private readonly ProfileBase m_profileToEdit;
        private bool m_save;

        public InspectraEditExpertProfilesFormBase(ProfileBaseType type, EditProfileManager manager, iomaqj client, IoConfigFile config, bool userEditProfiles, ProfileBase profileToEdit)
        {
            m_profileType = type;
            m_manager = manager;
            m_factoryManager = manager;
            m_client = client;
            m_config = config;
            m_globalComposite = manager?.Profiles;
            m_userEditProfiles = userEditProfiles;
            m_profileToEdit = profileToEdit;

            m_listBoxProfiles = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false };
            mainTable = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            panel2 = new FlowLayoutPanel { Name = "panel2", Dock = DockStyle.Top, Height = 30 };
            m_newButton = new Button { Name = "newButton", Text = "New" };
            m_deleteButton = new Button { Name = "deleteButton", Text = "Delete" };
            m_newButton.Click += (s, e) => NewProfile();
            m_deleteButton.Click += (s, e) => DeleteProfile();
            panel2.Controls.Add(m_newButton);
            panel2.Controls.Add(m_deleteButton);
            mainTable.Panel1.Controls.Add(m_listBoxProfiles);
            mainTable.Panel1.Controls.Add(panel2);
            buttonOk = new Button { Name = "buttonOk", Text = "OK" };
            button3 = new Button { Name = "button3", Text = "Cancel" };
            buttonOk.Click += (s, e) => { m_save = true; Close(); };
            button3.Click += (s, e) => { m_save = false; Close(); };
            panel3 = new FlowLayoutPanel { Name = "panel3", Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, Width = 170 };
            panel3.Controls.Add(button3);
            panel3.Controls.Add(buttonOk);
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Bottom, Height = 32 };
            panel1.Controls.Add(panel3);
            Controls.Add(mainTable);
            Controls.Add(panel1);
            Load += (s, e) => EditProfilesForm_Load(s, e);
        }

        /// <summary>Puts the derived editor's tab control beside the list.</summary>
        protected void InitTabControl(Control tabControl)
        {
            tabControl.Dock = DockStyle.Fill;
            if (tabControl.Parent == null)
                mainTable.Panel2.Controls.Add(tabControl);
        }

        protected void InitListBox()
        {
            m_listBoxProfiles.DisplayMember = "ProfileName";
            m_listBoxProfiles.DataSource = m_boundProfiles;
            m_listBoxProfiles.SelectedIndexChanged += (s, e) => ShowSelected();
        }

        /// <summary>The property grid of the derived editor: its description text and label column.</summary>
        protected void SetPropertyGridParams(PropertyGrid grid, int labelWidth)
        {
            grid.HelpVisible = true;
            grid.Tag = labelWidth;
            grid.Text = PropGridDescriptionText;
        }

        protected virtual string PropGridDescriptionText => string.Empty;

        protected virtual void SetFormIcon() { }

        /// <summary>Fills the list with copies of the shared profiles of the type and selects the one to edit.</summary>
        protected virtual void EditProfilesForm_Load(object sender, EventArgs e)
        {
            SetFormIcon();
            // the derived editor's band tables compile their expressions against the configuration file
            foreach (cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl table in Descendants(this).OfType<cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl>())
                table.BandControl.InitAfterConfigIsAvailable(m_config?.ConfigFile, m_userEditProfiles);
            if (m_globalComposite != null)
            {
                foreach (ProfileBase profile in m_globalComposite.PublicProfiles.Where(p => p.ProfileType == m_profileType))
                {
                    ProfileBase copy = AddAndFetchProfile(profile, m_boundProfiles);
                    if (profile == m_profileToEdit)
                        m_listBoxProfiles.SelectedItem = copy;
                }
            }
            m_newButton.Enabled = m_deleteButton.Enabled = m_userEditProfiles;
            ShowSelected();
        }

        /// <summary>The control's descendants, the Crownwood tab pages and their controls among them.</summary>
        internal static IEnumerable<Control> Descendants(Control parent)
        {
            IEnumerable<Control> children = parent.Controls.Cast<Control>();
            if (parent is Crownwood.DotNetMagic.Controls.TabControl tabs)
                children = children.Concat(tabs.TabPages.Cast<Control>());
            if (parent is Crownwood.DotNetMagic.Controls.TabPage page && page.Control != null)
                children = children.Concat(new[] { page.Control });
            return children.Distinct().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>Adds a copy of the profile to the list; returns the copy.</summary>
        protected virtual ProfileBase AddAndFetchProfile(ProfileBase p, BindingList<ProfileBase> boundPr)
        {
            ProfileBase copy = p.Clone();
            boundPr.Add(copy);
            return copy;
        }

        private void ShowSelected()
        {
            ProfileBase profile = m_listBoxProfiles.SelectedItem as ProfileBase;
            if (profile == null)
                FillEmptyFields();
            else
                profileListBox_SelectedValueChanged(profile);
        }

        protected virtual void FillEmptyFields()
        {
            m_deleteButton.Enabled = false;
        }

        protected virtual void profileListBox_SelectedValueChanged(ProfileBase profileToBeSelected)
        {
            m_deleteButton.Enabled = m_userEditProfiles;
        }

        private void NewProfile()
        {
            ProfileBase profile = ProfileBase.CreateProfile(true, m_profileType);
            profile.ProfileName = ProfileBase.GetUniqueName(m_boundProfiles.ToList(), m_profileType, profile.ProfileName);
            m_boundProfiles.Add(profile);
            m_listBoxProfiles.SelectedItem = profile;
            ShowSelected();
        }

        private void DeleteProfile()
        {
            ProfileBase profile = m_listBoxProfiles.SelectedItem as ProfileBase;
            string message;
            if (profile == null)
                return;
            if (IsUsedInOtherModules(profile, out message))
            {
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            m_boundProfiles.Remove(profile);
            ShowSelected();
        }

        /// <summary>True (with the message) when modules use the profile, which then is not deleted.</summary>
        protected virtual bool IsUsedInOtherModules(ProfileBase profileOriginal, out string message)
        {
            message = null;
            return false;
        }

        /// <summary>The editor is left: the derived dialog writes its controls to the profile.</summary>
        protected virtual void HideSettings() { }

        /// <summary>The shown profile takes what its controls hold (unless the dialog is given up).</summary>
        protected void SetProfileToView(bool save)
        {
            Validate();
        }

        /// <summary>The copies changed and the dialog closes without OK: save them (save), drop them, or go on editing (ignore).</summary>
        protected void GetOverwriteConfirmation(ref bool save, ref bool ignore)
        {
            DialogResult answer = MessageBox.Show(this, IOManagerResources.iomcx, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            save = answer == DialogResult.Yes;
            ignore = answer == DialogResult.Cancel;
        }

        /// <summary>Writes the copies to the shared profiles (save) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool CheckAndSave(ref bool cancelPressed)
        {
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool save = m_save;
            HideSettings();
            if (CheckAndSave(ref save))
                e.Cancel = true;
            else
                DialogResult = save ? DialogResult.OK : DialogResult.Cancel;
            m_save = false;
        }
    }
}
