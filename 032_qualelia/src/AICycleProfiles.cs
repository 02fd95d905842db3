// The AI profile dialog writes the protection of new profiles to the protection of the element it was opened for.
global using ProtectionSchemeManager = cytaRio.Shared.IProtectionManager;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace cytaRioPluginInterface
{
    /// <summary>The ONNX page of an AI cycle profile: its model's input samples and outputs.</summary>
    public class ONNXControl : UserControl
    {
        private readonly ListView m_list;

        public ONNXControl()
        {
            m_list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, Name = "onnxList" };
            m_list.Columns.Add("Name", 200);
            m_list.Columns.Add("Value", 150);
            Controls.Add(m_list);
        }

        /// <summary>Shows the model of the profile (nothing for null).</summary>
        public void LoadModelWithMetadata(InspectraCycleAIProfile profile)
        {
            m_list.Items.Clear();
            AIModelWithMetadata model = profile?.ModelWithMetadata;
            if (model == null)
                return;
            m_list.Items.Add(new ListViewItem(new[] { "Valid", model.Valid.ToString() }));
            m_list.Items.Add(new ListViewItem(new[] { "Input samples", model.NumberOfInputSamples.ToString() }));
            m_list.Items.Add(new ListViewItem(new[] { "Output signals", model.NumberOfOutputSignals.ToString() }));
            foreach (AIOutputMetadata output in model.OutputMetadata ?? new AIOutputMetadata[0])
                m_list.Items.Add(new ListViewItem(new[] { output.OutputIndex + ": " + output.Name, output.NumberOfSignals.ToString() }));
        }
    }
}

namespace qualelia.Data
{
    /// <summary>Which tab the AI profile dialog opens on.</summary>
    internal enum ProfileEditorStartMode
    {
        profiles,
        order
    }

    /// <summary>The dialog context a model dialog is opened in.</summary>
    internal class InspectraModelsDialogContext { }

    /// <summary>The context of the AI cycle profile dialog.</summary>
    internal class InspectraEditAICycleProfilesFormContext : InspectraModelsDialogContext { }

    /// <summary>An element using profiles whose protection it keeps.</summary>
    internal interface IProtectedAidContext
    {
        ProtectionSchemeManager Scheme { get; }
    }

    /// <summary>An element using profiles, with the protection its profiles go to.</summary>
    internal class AidContext : IProtectedAidContext
    {
        public AidContext(ProtectionSchemeManager scheme)
        {
            Scheme = scheme;
        }

        public ProtectionSchemeManager Scheme { get; private set; }
    }

    /// <summary>An Inspectra item of a group: the profile it is filled with and the profile types it takes.</summary>
    internal class InspectraExtra
    {
        public FilledInspectraProfile FilledProfile { get; } = new FilledInspectraProfile(null);

        public List<ProfileBaseType> ProfileTypes { get; } = new List<ProfileBaseType>();

        public bool HasProfile(ProfileBaseType type)
        {
            return ProfileTypes.Contains(type);
        }
    }

    /// <summary>A group of Inspectra items using profiles.</summary>
    internal class InspectraPropProfiles : AidContext
    {
        public InspectraPropProfiles(ProtectionSchemeManager scheme) : base(scheme) { }

        public List<InspectraExtra> Inspectra { get; } = new List<InspectraExtra>();

        /// <summary>Raised when the items took their profiles again.</summary>
        public event EventHandler ProfilesSynced;

        /// <summary>The items keep the values of the placeholders their profiles still have.</summary>
        public void SyncProfilesFromData()
        {
            foreach (InspectraExtra extra in Inspectra)
                extra.FilledProfile.GeneratedNamesToValues(null);
            ProfilesSynced?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The profiles and the groups using them.</summary>
    internal class IoProfileManager : ProfileManagerBase
    {
        public IoProfileManager() : base(null) { }

        public List<InspectraPropProfiles> Groups { get; } = new List<InspectraPropProfiles>();

        public IEnumerable<InspectraPropProfiles> GetProfileGroups()
        {
            return Groups;
        }

        public List<AidContext> GetElementsUsingProfile(ProfileBase profile)
        {
            return Groups.Where(g => g.Inspectra.Any(e => e.FilledProfile.Profile == profile)).Cast<AidContext>().ToList();
        }
    }

    /// <summary>The environment the profile editors run in (none outside the editor host).</summary>
    internal class ProfileEditorEnvironment
    {
        public static ProfileEditorEnvironment Instance { get; set; }
    }

    /// <summary>The signal tree image of a module type.</summary>
    internal static class IconList
    {
        public static int GetIconIndex(ModuleType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }

    /// <summary>
    /// The profile dialog of the models: copies of the manager's public profiles of one type (New, Delete), the derived
    /// editor's tabs, OK and Cancel; a close without OK asks to keep the changes; SaveEditedProfiles writes them.
    /// </summary>
    internal class EditProfilesBaseForm : ProfileCopiesForm
    {
        protected InspectraModelsDialogContext context;
        protected IoProfileManager profileManager;
        protected AidContext aidContext;
        protected CProtectedElementsOnlyProtectionManager editProtectionScheme = new CProtectedElementsOnlyProtectionManager();
        private Label availableLabel = new Label { AutoSize = true };

        /// <summary>The dialog saves on OK whether or not bSaveImmediately asks it to.</summary>
        public EditProfilesBaseForm(ProfileBaseType type, InspectraModelsDialogContext context, IoProfileManager manager, AidContext aidContext, bool bSaveImmediately, ProfileBase selected)
            : base(type, selected)
        {
            this.context = context;
            profileManager = manager;
            this.aidContext = aidContext;
            // the available profiles' label stands above New and Delete
            panel2.Height = 52;
            panel2.Controls.Add(availableLabel);
            panel2.Controls.SetChildIndex(availableLabel, 0);
            ((FlowLayoutPanel)panel2).SetFlowBreak(availableLabel, true);
        }

        /// <summary>Puts the derived editor's tab control beside the list and binds the list; the copies are made when the dialog loads.</summary>
        protected void InitializeProfileControllerForm(Control tabControl)
        {
            PlaceTabs(tabControl);
            BindList(ListBox1DoubleClick);
            Load += (s, e) => LoadProfiles();
        }

        /// <summary>The texts of the dialog's own controls.</summary>
        protected void TranslateStrings()
        {
            availableLabel.Text = MsgAvailableProfile;
            newButton.Text = "New";
            deleteButton.Text = "Delete";
            buttonOk.Text = "OK";
            button3.Text = "Cancel";
        }

        protected void FlatProperties(PropertyGrid grid, int labelWidth) => SetGrid(grid, labelWidth);

        protected virtual string MsgAvailableProfile => string.Empty;

        protected virtual void SetIcon() { }

        private void LoadProfiles()
        {
            SetIcon();
            ShowCopies(profileManager?.PublicProfiles.Where(p => p.ProfileType == profileType), AddProfileInternal);
        }

        /// <summary>Adds a copy of the profile to the list; returns the copy.</summary>
        protected virtual ProfileBase AddProfileInternal(ProfileBase p, BindingList<ProfileBase> list) => AddClone(p, list);

        protected override void ShowNone() => OnCleared();

        protected override void ShowProfile(ProfileBase profile) => OnSelectedIndexChanged(profile);

        protected virtual void OnCleared() => deleteButton.Enabled = false;

        protected virtual void OnSelectedIndexChanged(ProfileBase p) => deleteButton.Enabled = true;

        protected virtual void ListBox1DoubleClick(object sender, EventArgs e) { }

        protected override bool ProfileInUse(ProfileBase profile, out string message) => CanRemove(profile, out message);

        /// <summary>True (with the error) when elements use the profile, which then is not removed.</summary>
        protected virtual bool CanRemove(ProfileBase p, out string error)
        {
            error = null;
            return false;
        }

        /// <summary>The editor is left: the derived dialog writes its controls to the profile.</summary>
        protected virtual void OnProfileEditorClosing() { }

        /// <summary>The shown profile keeps what its controls hold (when the profiles are saved).</summary>
        protected void SaveProfilesIfAsked(bool modified)
        {
            if (modified)
                OnProfileEditorClosing();
        }

        protected void CheckModifiedProfile(ref bool modified, ref bool cancel) => AskToSave(ref modified, ref cancel);

        /// <summary>Writes the copies to the manager (modified) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool SaveEditedProfiles(ref bool modified)
        {
            return false;
        }

        protected override bool SaveOnClose(ref bool save)
        {
            OnProfileEditorClosing();
            return SaveEditedProfiles(ref save);
        }
    }
}
