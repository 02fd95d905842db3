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
    internal class InspectraEditTeachProfilesForm : ProfileCopiesForm
    {
        protected ProfileManagerInternalForms _manager;
        protected IocSession _session;
        protected object _editLogic;
        protected IocEditorLogic _logic;
        protected CProtectedElementsOnlyProtectionManager _protectionData = new CProtectedElementsOnlyProtectionManager();

        public InspectraEditTeachProfilesForm(ProfileBaseType type, ProfileManagerInternalForms manager, IocSession session, ConfigurationModule module, bool lockConfigAfterExit, ProfileBase profile)
            : base(type, profile)
        {
            _manager = manager;
            _session = session;
            _editLogic = session?.EditorLogic;
            _logic = new InspectraOneProfileEditorLogic(session?.Ioc) { Profile = module?.Profile };
        }

        protected BindingList<ProfileBase> _profileList => EditedProfiles;
        protected ListBox listBoxProfiles => listBox1;
        protected Button buttonCancel => button3;

        protected void FillTabs(Control tabControl) => PlaceTabs(tabControl);

        /// <summary>Binds the list; the copies are made when the dialog loads (after the derived editor made its controls).</summary>
        protected void Initialize()
        {
            BindList(listBoxProfiles_DoubleClick);
            Load += (s, e) => LoadProfiles();
        }

        protected void ConfigurePropertyGridProperties(PropertyGrid grid, int labelWidth) => SetGrid(grid, labelWidth);

        protected virtual string FormText => Text;

        protected virtual void AssignConfigurationIcon() { }

        private void LoadProfiles()
        {
            Text = FormText;
            AssignConfigurationIcon();
            InitBandTables(_session?.Ioc, true);
            _manager?.Items.Add(_logic);
            ShowCopies(_manager?.GetInspectraProfiles(profileType, includePsm2: true), InitializeWorkingProfile);
        }

        /// <summary>Adds a copy of the profile to the working profiles; returns the copy.</summary>
        protected virtual ProfileBase InitializeWorkingProfile(ProfileBase originalProfile, BindingList<ProfileBase> workingProfiles) => AddClone(originalProfile, workingProfiles);

        protected override void ShowNone() => InitControlValues();

        protected override void ShowProfile(ProfileBase profile) => SelectListBoxProfile(profile);

        protected virtual void InitControlValues() => deleteButton.Enabled = false;

        protected virtual void SelectListBoxProfile(ProfileBase profile) => deleteButton.Enabled = true;

        protected virtual void listBoxProfiles_DoubleClick(object sender, EventArgs e) { }

        protected override bool ProfileInUse(ProfileBase profile, out string message) => ShowProfileIsInUseDlg(profile, out message);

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

        protected void ConfirmSaveChanges(ref bool save, ref bool appliedChanges) => AskToSave(ref save, ref appliedChanges);

        /// <summary>Writes the copies to the manager (save) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool UpdateModifiedProfiles(ref bool save)
        {
            return false;
        }

        /// <summary>The dialog's editor logic leaves the manager's items when the dialog closes.</summary>
        protected override bool SaveOnClose(ref bool save)
        {
            GridModifications();
            if (UpdateModifiedProfiles(ref save))
                return true;
            _manager?.Items.Remove(_logic);
            return false;
        }
    }
}
