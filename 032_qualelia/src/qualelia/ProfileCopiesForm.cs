using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Inspectra.Controls;
using qualelia.Client;

namespace qualelia
{
    /// <summary>
    /// The core of the profile dialogs of the Inspectra models (cycle teach, cycle expert, AI cycle): the list of copies
    /// of one type's profiles (New, Delete), the derived editor's tab control beside it, OK and Cancel. The edits stay
    /// on the copies; a close hands them to SaveOnClose. Each dialog base forwards the hooks under the names its
    /// dialog overrides. The controls are named as the dialogs' resources name them.
    /// </summary>
    internal abstract class ProfileCopiesForm : Form
    {
        protected readonly ProfileBaseType profileType;
        /// <summary>The copies shown in the list.</summary>
        protected BindingList<ProfileBase> EditedProfiles = new BindingList<ProfileBase>();

        protected ListBox listBox1;
        protected SplitContainer splitContainer1;
        protected Panel panel1, panel2, panel3;
        protected Button buttonOk, button3, newButton, deleteButton;
        private readonly ProfileBase profileToEdit;
        private bool okPressed;

        protected ProfileCopiesForm(ProfileBaseType type, ProfileBase profileToEdit)
        {
            profileType = type;
            this.profileToEdit = profileToEdit;

            listBox1 = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false };
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            panel2 = new FlowLayoutPanel { Name = "panel2", Dock = DockStyle.Top, Height = 30 };
            newButton = new Button { Name = "newButton", Text = "New" };
            deleteButton = new Button { Name = "deleteButton", Text = "Delete" };
            newButton.Click += (s, e) => NewProfile();
            deleteButton.Click += (s, e) => DeleteProfile();
            panel2.Controls.Add(newButton);
            panel2.Controls.Add(deleteButton);
            splitContainer1.Panel1.Controls.Add(listBox1);
            splitContainer1.Panel1.Controls.Add(panel2);
            buttonOk = new Button { Name = "buttonOk", Text = "OK" };
            button3 = new Button { Name = "button3", Text = "Cancel" };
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

        /// <summary>Puts the derived editor's tab control beside the list.</summary>
        protected void PlaceTabs(Control tabControl)
        {
            tabControl.Dock = DockStyle.Fill;
            if (tabControl.Parent == null)
                splitContainer1.Panel2.Controls.Add(tabControl);
        }

        /// <summary>Binds the list to the copies; a selection shows its profile, a double click goes to the handler (if any).</summary>
        protected void BindList(EventHandler doubleClick)
        {
            listBox1.DisplayMember = "ProfileName";
            listBox1.DataSource = EditedProfiles;
            listBox1.SelectedIndexChanged += (s, e) => ShowSelected();
            listBox1.DoubleClick += doubleClick;
        }

        /// <summary>The property grid of the derived editor: its help shown, its label column width kept.</summary>
        protected static void SetGrid(PropertyGrid grid, int labelWidth)
        {
            grid.HelpVisible = true;
            grid.Tag = labelWidth;
        }

        /// <summary>The derived editor's band tables compile their expressions against the configuration.</summary>
        protected void InitBandTables(iocagx config, bool editable)
        {
            foreach (InspectraEditableBandTableControl table in Descendants(this).OfType<InspectraEditableBandTableControl>())
                table.BandControl.InitAfterConfigIsAvailable(config, editable);
        }

        /// <summary>The control's descendants, the Crownwood tab pages and their controls among them.</summary>
        private static IEnumerable<Control> Descendants(Control parent)
        {
            IEnumerable<Control> children = parent.Controls.Cast<Control>();
            if (parent is Crownwood.DotNetMagic.Controls.TabControl tabs)
                children = children.Concat(tabs.TabPages.Cast<Control>());
            if (parent is Crownwood.DotNetMagic.Controls.TabPage page && page.Control != null)
                children = children.Concat(new[] { page.Control });
            return children.Distinct().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>Fills the list with copies of the originals (none for null), selects the copy of the one to edit and shows it.</summary>
        protected void ShowCopies(IEnumerable<ProfileBase> originals, Func<ProfileBase, BindingList<ProfileBase>, ProfileBase> addCopy)
        {
            foreach (ProfileBase profile in originals ?? Enumerable.Empty<ProfileBase>())
            {
                ProfileBase copy = addCopy(profile, EditedProfiles);
                if (profile == profileToEdit)
                    listBox1.SelectedItem = copy;
            }
            ShowSelected();
        }

        /// <summary>Adds a copy of the profile to the list; returns the copy.</summary>
        protected static ProfileBase AddClone(ProfileBase profile, BindingList<ProfileBase> list)
        {
            ProfileBase copy = profile.Clone();
            list.Add(copy);
            return copy;
        }

        private void ShowSelected()
        {
            ProfileBase profile = listBox1.SelectedItem as ProfileBase;
            if (profile == null)
                ShowNone();
            else
                ShowProfile(profile);
        }

        /// <summary>No profile is selected.</summary>
        protected abstract void ShowNone();

        /// <summary>The profile is selected.</summary>
        protected abstract void ShowProfile(ProfileBase profile);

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
            string message;
            if (profile == null)
                return;
            if (ProfileInUse(profile, out message))
            {
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            EditedProfiles.Remove(profile);
            ShowSelected();
        }

        /// <summary>True (with the message) when others use the profile, which then is not deleted.</summary>
        protected abstract bool ProfileInUse(ProfileBase profile, out string message);

        /// <summary>The copies changed and the dialog closes without OK: save them (save), drop them, or go on editing (stay).</summary>
        protected void AskToSave(ref bool save, ref bool stay)
        {
            DialogResult answer = MessageBox.Show(this, IOManagerResources.iomcx, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            save = answer == DialogResult.Yes;
            stay = answer == DialogResult.Cancel;
        }

        /// <summary>The dialog closes (save: with OK, or as the user answered): the editor is left and the copies written; true keeps it open.</summary>
        protected abstract bool SaveOnClose(ref bool save);

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool save = okPressed;
            if (SaveOnClose(ref save))
                e.Cancel = true;
            else
                DialogResult = save ? DialogResult.OK : DialogResult.Cancel;
            okPressed = false;
        }
    }
}
