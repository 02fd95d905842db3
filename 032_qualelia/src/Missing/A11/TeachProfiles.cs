// The teach profile editors write the protection of the profiles to the I/O configuration (the editor logic's Ioc).
global using IocCore = iocagx;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace qualelia.Manager.IOManagerInspectra
{
    /// <summary>Which part of a teach profile its dialog opens on.</summary>
    internal enum ConfigEditMode
    {
        Calculations,
        TeachJudgment
    }

    /// <summary>An item of the configuration measuring with a profile.</summary>
    internal class IocItem
    {
        public ProfileBase Profile { get; set; }
    }

    /// <summary>A module of the configuration whose profile is edited.</summary>
    internal class ConfigurationModule : IocItem
    {
        public string Name { get; set; }
    }

    /// <summary>The logic of an open profile editor: the I/O configuration it writes to.</summary>
    internal class IocEditorLogic : IocItem
    {
        public IocEditorLogic(IocCore ioc)
        {
            Ioc = ioc;
        }

        public IocCore Ioc { get; private set; }
    }

    /// <summary>The logic of an editor of one profile: it shows its profile again when the profiles changed elsewhere.</summary>
    internal class InspectraOneProfileEditorLogic : IocEditorLogic
    {
        public InspectraOneProfileEditorLogic(IocCore ioc) : base(ioc) { }

        public event EventHandler ProfileRefreshed;

        public void RefreshProfile()
        {
            ProfileRefreshed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The editing session's logic: it hears that edited profiles were applied.</summary>
    internal class EditorLogic
    {
        public event EventHandler EditedProfilesApplied;

        public void ApplyEditedProfiles()
        {
            EditedProfilesApplied?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>An editing session on an I/O configuration.</summary>
    internal class IocSession
    {
        public IocSession(IocCore ioc)
        {
            Ioc = ioc;
        }

        public IocCore Ioc { get; private set; }

        public EditorLogic EditorLogic { get; } = new EditorLogic();
    }

    /// <summary>The session the profile editors are opened in (none outside the editor host).</summary>
    internal static class EditorHost
    {
        public static IocSession Current { get; set; }
    }

    /// <summary>The signal tree image of a module type.</summary>
    internal static class ModuleNames
    {
        public static int GetIndex(ModuleType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }

    /// <summary>The profiles of the internal profile forms and the items (modules, open editors) using them.</summary>
    internal class ProfileManagerInternalForms : ProfileManagerBase
    {
        public ProfileManagerInternalForms() : base(null) { }

        public List<IocItem> Items { get; } = new List<IocItem>();

        public List<IocItem> UsedByItems(ProfileBase profile)
        {
            return Items.Where(i => i.Profile == profile).ToList();
        }

        /// <summary>The open editors.</summary>
        public IEnumerable<IocEditorLogic> UsedByItems()
        {
            return Items.OfType<IocEditorLogic>().ToList();
        }

        /// <summary>The profiles of the type: all of them (includePsm2) or the public ones.</summary>
        public List<ProfileBase> GetInspectraProfiles(ProfileBaseType type, bool includePsm2)
        {
            return base.GetInspectraProfiles(type, !includePsm2);
        }
    }

    /// <summary>
    /// The teach profile dialog: copies of the manager's profiles of one type (New, Delete), the derived editor's tabs,
    /// OK and Cancel. The dialog's editor logic stands among the manager's items while it is open (with the module's
    /// profile); a close without OK asks to keep the changes; UpdateModifiedProfiles writes them.
    /// </summary>
    internal class InspectraEditTeachProfilesForm : Form
    {
        protected readonly ProfileBaseType _profileType;
        protected ProfileManagerInternalForms _manager;
        protected IocSession _session;
        protected ConfigurationModule _module;
        protected readonly bool _lockConfigAfterExit;
        protected object _editLogic;
        protected IocEditorLogic _logic;
        protected CProtectedElementsOnlyProtectionManager _protectionData = new CProtectedElementsOnlyProtectionManager();
        protected BindingList<ProfileBase> _profileList = new BindingList<ProfileBase>();

        protected ListBox listBoxProfiles;
        protected SplitContainer splitContainer1;
        protected Panel panel1, panel2, panel3;
        protected Button buttonOk, buttonCancel;
        private Button newButton, deleteButton;
        private readonly ProfileBase _profileToEdit;
        private bool _save;

        public InspectraEditTeachProfilesForm(ProfileBaseType type, ProfileManagerInternalForms manager, IocSession session, ConfigurationModule module, bool lockConfigAfterExit, ProfileBase profile)
        {
            _profileType = type;
            _manager = manager;
            _session = session;
            _module = module;
            _lockConfigAfterExit = lockConfigAfterExit;
            _profileToEdit = profile;
            _editLogic = session?.EditorLogic;
            _logic = new InspectraOneProfileEditorLogic(session?.Ioc) { Profile = module?.Profile };

            listBoxProfiles = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false };
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            panel2 = new FlowLayoutPanel { Name = "panel2", Dock = DockStyle.Top, Height = 30 };
            newButton = new Button { Name = "newButton", Text = "New" };
            deleteButton = new Button { Name = "deleteButton", Text = "Delete" };
            newButton.Click += (s, e) => NewProfile();
            deleteButton.Click += (s, e) => DeleteProfile();
            panel2.Controls.Add(newButton);
            panel2.Controls.Add(deleteButton);
            splitContainer1.Panel1.Controls.Add(listBoxProfiles);
            splitContainer1.Panel1.Controls.Add(panel2);
            buttonOk = new Button { Name = "buttonOk", Text = "OK" };
            buttonCancel = new Button { Name = "button3", Text = "Cancel" };
            buttonOk.Click += (s, e) => { _save = true; Close(); };
            buttonCancel.Click += (s, e) => { _save = false; Close(); };
            panel3 = new FlowLayoutPanel { Name = "panel3", Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, Width = 170 };
            panel3.Controls.Add(buttonCancel);
            panel3.Controls.Add(buttonOk);
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Bottom, Height = 32 };
            panel1.Controls.Add(panel3);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
        }

        /// <summary>Puts the derived editor's tab control beside the list.</summary>
        protected void FillTabs(Control tabControl)
        {
            tabControl.Dock = DockStyle.Fill;
            if (tabControl.Parent == null)
                splitContainer1.Panel2.Controls.Add(tabControl);
        }

        /// <summary>Binds the list; the copies are made when the dialog loads (after the derived editor made its controls).</summary>
        protected void Initialize()
        {
            listBoxProfiles.DisplayMember = "ProfileName";
            listBoxProfiles.DataSource = _profileList;
            listBoxProfiles.SelectedIndexChanged += (s, e) => ShowSelected();
            listBoxProfiles.DoubleClick += (s, e) => listBoxProfiles_DoubleClick(s, e);
            Load += (s, e) => LoadProfiles();
        }

        protected void ConfigurePropertyGridProperties(PropertyGrid grid, int labelWidth)
        {
            grid.HelpVisible = true;
            grid.Tag = labelWidth;
        }

        protected virtual string FormText => Text;

        protected virtual void AssignConfigurationIcon() { }

        private void LoadProfiles()
        {
            Text = FormText;
            AssignConfigurationIcon();
            foreach (cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl table in qualelia.Controls.InspectraEditExpertProfilesFormBase.Descendants(this).OfType<cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl>())
                table.BandControl.InitAfterConfigIsAvailable(_session?.Ioc, true);
            if (_manager != null)
            {
                _manager.Items.Add(_logic);
                foreach (ProfileBase profile in _manager.GetInspectraProfiles(_profileType, includePsm2: true))
                {
                    ProfileBase copy = InitializeWorkingProfile(profile, _profileList);
                    if (profile == _profileToEdit)
                        listBoxProfiles.SelectedItem = copy;
                }
            }
            ShowSelected();
        }

        /// <summary>Adds a copy of the profile to the working profiles; returns the copy.</summary>
        protected virtual ProfileBase InitializeWorkingProfile(ProfileBase originalProfile, BindingList<ProfileBase> workingProfiles)
        {
            ProfileBase copy = originalProfile.Clone();
            workingProfiles.Add(copy);
            return copy;
        }

        private void ShowSelected()
        {
            ProfileBase profile = listBoxProfiles.SelectedItem as ProfileBase;
            if (profile == null)
                InitControlValues();
            else
                SelectListBoxProfile(profile);
        }

        protected virtual void InitControlValues()
        {
            deleteButton.Enabled = false;
        }

        protected virtual void SelectListBoxProfile(ProfileBase profile)
        {
            deleteButton.Enabled = true;
        }

        protected virtual void listBoxProfiles_DoubleClick(object sender, EventArgs e) { }

        private void NewProfile()
        {
            ProfileBase profile = ProfileBase.CreateProfile(true, _profileType);
            profile.ProfileName = ProfileBase.GetUniqueName(_profileList.ToList(), _profileType, profile.ProfileName);
            _profileList.Add(profile);
            listBoxProfiles.SelectedItem = profile;
            ShowSelected();
        }

        private void DeleteProfile()
        {
            ProfileBase profile = listBoxProfiles.SelectedItem as ProfileBase;
            string message;
            if (profile == null)
                return;
            if (ShowProfileIsInUseDlg(profile, out message))
            {
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _profileList.Remove(profile);
            ShowSelected();
        }

        /// <summary>True (with the message) when items use the profile, which then is not deleted.</summary>
        protected virtual bool ShowProfileIsInUseDlg(ProfileBase profile, out string msg)
        {
            msg = null;
            return false;
        }

        /// <summary>The derived editor's grids are written to the profile.</summary>
        protected virtual void GridModifications() { }

        /// <summary>The shown profile keeps what its controls hold (when it is saved).</summary>
        protected void SaveChangesToProfileIfUserClicksSaveButton(bool save)
        {
            if (save)
                GridModifications();
        }

        /// <summary>The copies changed and the dialog closes without OK: save them (save), drop them, or go on editing (appliedChanges).</summary>
        protected void ConfirmSaveChanges(ref bool save, ref bool appliedChanges)
        {
            DialogResult answer = MessageBox.Show(this, IOManagerResources.iomcx, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            save = answer == DialogResult.Yes;
            appliedChanges = answer == DialogResult.Cancel;
        }

        /// <summary>Writes the copies to the manager (save) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool UpdateModifiedProfiles(ref bool save)
        {
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool save = _save;
            GridModifications();
            if (UpdateModifiedProfiles(ref save))
                e.Cancel = true;
            else
            {
                DialogResult = save ? DialogResult.OK : DialogResult.Cancel;
                _manager?.Items.Remove(_logic);
            }
            _save = false;
        }
    }
}
