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
    internal class EditProfilesBaseForm : Form
    {
        protected readonly ProfileBaseType profileType;
        protected InspectraModelsDialogContext context;
        protected IoProfileManager profileManager;
        protected AidContext aidContext;
        protected readonly bool saveImmediately;
        protected CProtectedElementsOnlyProtectionManager editProtectionScheme = new CProtectedElementsOnlyProtectionManager();
        /// <summary>The copies shown in the list.</summary>
        protected BindingList<ProfileBase> EditedProfiles = new BindingList<ProfileBase>();

        protected ListBox listBox1;
        protected SplitContainer splitContainer1;
        protected Panel panel1, panel2, panel3;
        protected Button buttonOk, button3;
        private Button newButton, deleteButton;
        private Label availableLabel;
        private readonly ProfileBase selectedProfile;
        private bool okPressed;

        public EditProfilesBaseForm(ProfileBaseType type, InspectraModelsDialogContext context, IoProfileManager manager, AidContext aidContext, bool bSaveImmediately, ProfileBase selected)
        {
            profileType = type;
            this.context = context;
            profileManager = manager;
            this.aidContext = aidContext;
            saveImmediately = bSaveImmediately;
            selectedProfile = selected;

            listBox1 = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false };
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            panel2 = new FlowLayoutPanel { Name = "panel2", Dock = DockStyle.Top, Height = 52 };
            availableLabel = new Label { AutoSize = true };
            newButton = new Button { Name = "newButton" };
            deleteButton = new Button { Name = "deleteButton" };
            newButton.Click += (s, e) => NewProfile();
            deleteButton.Click += (s, e) => DeleteProfile();
            panel2.Controls.Add(availableLabel);
            ((FlowLayoutPanel)panel2).SetFlowBreak(availableLabel, true);
            panel2.Controls.Add(newButton);
            panel2.Controls.Add(deleteButton);
            splitContainer1.Panel1.Controls.Add(listBox1);
            splitContainer1.Panel1.Controls.Add(panel2);
            buttonOk = new Button { Name = "buttonOk" };
            button3 = new Button { Name = "button3" };
            buttonOk.Click += (s, e) => { okPressed = true; Close(); };
            button3.Click += (s, e) => { okPressed = false; Close(); };
            panel3 = new FlowLayoutPanel { Name = "panel3", Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, Width = 170 };
            panel3.Controls.Add(button3);
            panel3.Controls.Add(buttonOk);
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Bottom, Height = 32 };
            panel1.Controls.Add(panel3);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
        }

        /// <summary>Puts the derived editor's tab control beside the list and binds the list; the copies are made when the dialog loads.</summary>
        protected void InitializeProfileControllerForm(Control tabControl)
        {
            tabControl.Dock = DockStyle.Fill;
            if (tabControl.Parent == null)
                splitContainer1.Panel2.Controls.Add(tabControl);
            listBox1.DisplayMember = "ProfileName";
            listBox1.DataSource = EditedProfiles;
            listBox1.SelectedIndexChanged += (s, e) => ShowSelected();
            listBox1.DoubleClick += (s, e) => ListBox1DoubleClick(s, e);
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

        protected void FlatProperties(PropertyGrid grid, int labelWidth)
        {
            grid.HelpVisible = true;
            grid.Tag = labelWidth;
        }

        protected virtual string MsgAvailableProfile => string.Empty;

        protected virtual void SetIcon() { }

        private void LoadProfiles()
        {
            SetIcon();
            if (profileManager != null)
            {
                foreach (ProfileBase profile in profileManager.PublicProfiles.Where(p => p.ProfileType == profileType))
                {
                    ProfileBase copy = AddProfileInternal(profile, EditedProfiles);
                    if (profile == selectedProfile)
                        listBox1.SelectedItem = copy;
                }
            }
            ShowSelected();
        }

        /// <summary>Adds a copy of the profile to the list; returns the copy.</summary>
        protected virtual ProfileBase AddProfileInternal(ProfileBase p, BindingList<ProfileBase> list)
        {
            ProfileBase copy = p.Clone();
            list.Add(copy);
            return copy;
        }

        private void ShowSelected()
        {
            ProfileBase profile = listBox1.SelectedItem as ProfileBase;
            if (profile == null)
                OnCleared();
            else
                OnSelectedIndexChanged(profile);
        }

        protected virtual void OnCleared()
        {
            deleteButton.Enabled = false;
        }

        protected virtual void OnSelectedIndexChanged(ProfileBase p)
        {
            deleteButton.Enabled = true;
        }

        protected virtual void ListBox1DoubleClick(object sender, EventArgs e) { }

        private void NewProfile()
        {
            ProfileBase profile = ProfileBase.CreateProfile(true, profileType);
            profile.ProfileName = ProfileBase.GetUniqueName(EditedProfiles.ToList(), profileType, profile.ProfileName);
            EditedProfiles.Add(profile);
            listBox1.SelectedItem = profile;
            ShowSelected();
        }

        private void DeleteProfile()
        {
            ProfileBase profile = listBox1.SelectedItem as ProfileBase;
            string error;
            if (profile == null)
                return;
            if (CanRemove(profile, out error))
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            EditedProfiles.Remove(profile);
            ShowSelected();
        }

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

        /// <summary>The copies changed and the dialog closes without OK: save them (modified), drop them, or go on editing (cancel).</summary>
        protected void CheckModifiedProfile(ref bool modified, ref bool cancel)
        {
            DialogResult answer = MessageBox.Show(this, IOManagerResources.iomcx, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            modified = answer == DialogResult.Yes;
            cancel = answer == DialogResult.Cancel;
        }

        /// <summary>Writes the copies to the manager (modified) or asks when they changed; true keeps the dialog open.</summary>
        protected virtual bool SaveEditedProfiles(ref bool modified)
        {
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool modified = okPressed || saveImmediately && okPressed;
            OnProfileEditorClosing();
            if (SaveEditedProfiles(ref modified))
                e.Cancel = true;
            else
                DialogResult = modified ? DialogResult.OK : DialogResult.Cancel;
            okPressed = false;
        }
    }
}
