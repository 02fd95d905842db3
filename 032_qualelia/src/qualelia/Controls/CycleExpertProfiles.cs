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
    internal class InspectraEditExpertProfilesFormBase : ProfileCopiesForm
    {
        protected EditProfileManager m_manager;
        protected object m_factoryManager;
        protected IoConfigFile m_config;
        protected ProfileComposite m_globalComposite;
        protected readonly bool m_userEditProfiles;

        public InspectraEditExpertProfilesFormBase(ProfileBaseType type, EditProfileManager manager, iomaqj client, IoConfigFile config, bool userEditProfiles, ProfileBase profileToEdit)
            : base(type, profileToEdit)
        {
            m_manager = manager;
            m_factoryManager = manager;
            m_config = config;
            m_globalComposite = manager?.Profiles;
            m_userEditProfiles = userEditProfiles;
            Load += (s, e) => EditProfilesForm_Load(s, e);
        }

        /// <summary>The copies shown in the list.</summary>
        protected BindingList<ProfileBase> m_boundProfiles => EditedProfiles;
        protected ListBox m_listBoxProfiles => listBox1;
        protected SplitContainer mainTable => splitContainer1;

        protected void InitTabControl(Control tabControl) => PlaceTabs(tabControl);

        protected void InitListBox() => BindList(null);

        /// <summary>The property grid of the derived editor: its description text and label column.</summary>
        protected void SetPropertyGridParams(PropertyGrid grid, int labelWidth)
        {
            SetGrid(grid, labelWidth);
            grid.Text = PropGridDescriptionText;
        }

        protected virtual string PropGridDescriptionText => string.Empty;

        protected virtual void SetFormIcon() { }

        /// <summary>Fills the list with copies of the shared profiles of the type and selects the one to edit.</summary>
        protected virtual void EditProfilesForm_Load(object sender, EventArgs e)
        {
            SetFormIcon();
            InitBandTables(m_config?.ConfigFile, m_userEditProfiles);
            newButton.Enabled = deleteButton.Enabled = m_userEditProfiles;
            ShowCopies(m_globalComposite?.PublicProfiles.Where(p => p.ProfileType == profileType), AddAndFetchProfile);
        }

        /// <summary>Adds a copy of the profile to the list; returns the copy.</summary>
        protected virtual ProfileBase AddAndFetchProfile(ProfileBase p, BindingList<ProfileBase> boundPr) => AddClone(p, boundPr);

        protected override void ShowNone() => FillEmptyFields();

        protected override void ShowProfile(ProfileBase profile) => profileListBox_SelectedValueChanged(profile);

        protected virtual void FillEmptyFields() => deleteButton.Enabled = false;

        protected virtual void profileListBox_SelectedValueChanged(ProfileBase profileToBeSelected) => deleteButton.Enabled = m_userEditProfiles;

        protected override bool ProfileInUse(ProfileBase profile, out string message) => IsUsedInOtherModules(profile, out message);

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

        protected void GetOverwriteConfirmation(ref bool save, ref bool ignore) => AskToSave(ref save, ref ignore);

        /// <summary>Writes the copies to the shared profiles (save) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool CheckAndSave(ref bool cancelPressed)
        {
            return false;
        }

        protected override bool SaveOnClose(ref bool save)
        {
            HideSettings();
            return CheckAndSave(ref save);
        }
    }
}
