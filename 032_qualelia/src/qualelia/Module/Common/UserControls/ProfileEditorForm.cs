using System;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.IoConfiguration;

namespace qualelia.Module.Common.UserControls
{
    /// <summary>
    /// Dialog base of the profile editors of one profile type (the lookup table editor): the profiles of that type
    /// the owner (ProfileManagerBox) holds in a list on the left, the editor's MainControl on the right, OK and Cancel
    /// (button3) at the bottom. When shown it edits a new profile (isNew: OnCreateNewProfile, then the creator's new
    /// profile goes to OnProfileToEditSet) or the given one; choosing another profile in the list commits the shown one
    /// (OnBeforeSaving) and edits that one. OK commits the shown profile, adds a new one to the owner and keeps it as
    /// Profile. The profiles are edited in place.
    /// </summary>
    internal class ProfileEditorForm : Form
    {
        protected Button buttonOk;
        protected Button button3;
        protected Panel panel1;
        protected Panel panel2;
        protected Panel panel3;
        protected ListBox listBox1;
        protected SplitContainer splitContainer1;
        private Label moduleLabel;

        private readonly ProfileBaseType type;
        private readonly LookupTableProfileAdapter creator;
        private readonly ProfileManagerBox owner;
        private readonly CDeviceModuleItem module;
        private readonly bool isNew;
        private readonly ProfileBase toEdit;
        private bool loading;

        public ProfileEditorForm()
        {
            InitializeComponent();
        }

        public ProfileEditorForm(ProfileBaseType type, LookupTableProfileAdapter creator, ProfileManagerBox owner, CDeviceModuleItem module, bool isNew, ProfileBase toEdit)
            : this()
        {
            this.type = type;
            this.creator = creator;
            this.owner = owner;
            this.module = module;
            this.isNew = isNew;
            this.toEdit = toEdit;
        }

        /// <summary>The profile edited when OK was pressed (null before).</summary>
        public ProfileBase Profile { get; private set; }

        /// <summary>The profile shown.</summary>
        protected ProfileBase ProfileToEdit { get; private set; }

        /// <summary>The control that edits the profile.</summary>
        protected virtual Control MainControl => null;

        protected virtual void SetFormIcon()
        {
        }

        /// <summary>The new profile the dialog edits: the creator's.</summary>
        protected virtual ProfileBase CreateNewProfile(ProfileManagerBox owner)
        {
            return creator.CreateProfile(owner);
        }

        /// <summary>A new profile is started: the editor empties its controls.</summary>
        protected virtual void OnCreateNewProfile()
        {
        }

        /// <summary>The profile to edit was set: the editor shows it.</summary>
        protected virtual void OnProfileToEditSet(ProfileBase toEdit)
        {
        }

        /// <summary>The shown profile is about to be kept: the editor writes its edits into it.</summary>
        protected virtual void OnBeforeSaving()
        {
        }

        /// <summary>The header above the editor names the module the profile is edited for; the editor gets the focus.</summary>
        protected void loadSignalTree(Control target)
        {
            moduleLabel.Text = module == null ? "" : module.DisplayName;
            target.BringToFront();
            ActiveControl = target;
        }

        /// <summary>OK and Cancel close the dialog; OK needs a profile to keep.</summary>
        protected void InitButtons()
        {
            AcceptButton = buttonOk;
            CancelButton = button3;
            buttonOk.Enabled = ProfileToEdit != null || isNew || owner != null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (owner == null)
                return;
            SetFormIcon();
            loading = true;
            try
            {
                foreach (ProfileBase p in owner.GetProfiles(type))
                    listBox1.Items.Add(p);
                if (isNew || toEdit == null)
                {
                    OnCreateNewProfile();
                    ProfileBase created = CreateNewProfile(owner);
                    listBox1.Items.Add(created);
                    Edit(created);
                }
                else
                    Edit(toEdit);
                listBox1.SelectedItem = ProfileToEdit;
            }
            finally
            {
                loading = false;
            }
            buttonOk.Enabled = ProfileToEdit != null;
        }

        private void Edit(ProfileBase profile)
        {
            ProfileToEdit = profile;
            OnProfileToEditSet(profile);
        }

        private void OnListSelectionChanged(object sender, EventArgs e)
        {
            ProfileBase selected = listBox1.SelectedItem as ProfileBase;
            if (loading || selected == null || selected == ProfileToEdit)
                return;
            OnBeforeSaving();
            Edit(selected);
        }

        private void OnOk(object sender, EventArgs e)
        {
            if (ProfileToEdit == null)
                return;
            OnBeforeSaving();
            foreach (ProfileBase p in listBox1.Items)
                owner.Add(p);
            Profile = ProfileToEdit;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            buttonOk = new Button { Name = "buttonOk", Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(420, 8), Size = new Size(80, 25) };
            button3 = new Button { Name = "button3", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(508, 8), Size = new Size(80, 25) };
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Bottom, Size = new Size(600, 40) };
            panel2 = new Panel { Name = "panel2", Dock = DockStyle.Top, Height = 24 };
            panel3 = new Panel { Name = "panel3", Dock = DockStyle.Fill };
            listBox1 = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill };
            moduleLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            buttonOk.Click += OnOk;
            listBox1.SelectedIndexChanged += OnListSelectionChanged;

            panel1.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();

            panel1.Controls.Add(buttonOk);
            panel1.Controls.Add(button3);
            panel2.Controls.Add(moduleLabel);
            panel3.Controls.Add(listBox1);
            splitContainer1.Panel1.Controls.Add(panel3);
            splitContainer1.Panel2.Controls.Add(panel2);

            ClientSize = new Size(600, 420);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ProfileEditorForm";

            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
