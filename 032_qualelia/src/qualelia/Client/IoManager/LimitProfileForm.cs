/*
 * Lets the user add, clone, rename and delete limit profiles in a dialog, and writes them back to
 * a LimitProfileManager only when the dialog closes. The constructor splits the manager's profiles
 * into the originals and editable clones, and the list box and the LimitProfileViewObjectEditor
 * work only on the clones. List box selection changes flow through notifySelectionChanged and
 * selectLimitProfile into the editor and the toolbar button states. On closing, OnFormClosing
 * either writes the clones straight into the manager (OK) or compares them with the originals and
 * asks whether to save them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Processing;
using qualelia.Processing.SignalOperations;
using qualelia.UCOUComm.DataTypeLimits;
using DevExpress.Utils;
using qualelia.Utility;
using qualelia.Utility.Controls;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The LimitProfileForm class is the GUI representation of the LimitProfileManager.
    /// </summary>
    internal partial class LimitProfileForm : Form
    {
        /// <summary>
        /// Supplies the profiles at construction and receives the edited set in
        /// applyLimitProfileChanges.
        /// </summary>
        protected LimitProfileManager manager;
        /// <summary>
        /// When true, selectDefaultLimitProfile creates a new uniquely named profile and selects it
        /// as the form loads.
        /// </summary>
        protected bool autoAdd;
        /// <summary>
        /// After manager_Initialize this refers to the clone of the requested profile, not the
        /// manager's own instance, so it can be found in the list box.
        /// </summary>
        protected Limitprofile limitProfileToSelect;
        /// <summary>
        /// The manager's original profiles, kept unchanged and used only to detect differences when
        /// the dialog closes without OK.
        /// </summary>
        protected List<Limitprofile> limitProfiles;
        /// <summary>
        /// Working clones shown in the list box; every add, clone, rename and delete acts on this
        /// list, and it replaces the manager's content on apply.
        /// </summary>
        protected List<Limitprofile> editedLimitProfiles;
        /// <summary>
        /// Set to true only when applyLimitProfileChanges writes the edited profiles into the
        /// manager, so callers can tell whether anything was stored.
        /// </summary>
        public bool Modified;
        /// <summary>
        /// The profile last created in this form (auto-add, add or clone), returned by
        /// getSelectedChild; reset to null if that profile is deleted.
        /// </summary>
        protected Limitprofile editingLimitProfile;
        protected LimitProfileViewObjectEditor editor;
        /// <summary>
        /// Set while newLimitProfile rebinds the DataSource, so the interim selection changes don't
        /// reach the editor.
        /// </summary>
        private bool ignoreSelectedIndexChanges;
        /// <summary>
        /// Records which button started the close; OnFormClosing resets it to Other, so a later
        /// close from the title bar is treated like Cancel.
        /// </summary>
        private CloseMotivation closingMotivation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitProfileForm"/> class with the supplied <see cref="LimitProfileManager"/> as the source of data.
        /// </summary>
        internal LimitProfileForm(LimitProfileManager manager, bool autoAdd, Limitprofile limitProfileToSelect)
        {
            this.manager = manager;
            this.autoAdd = autoAdd;
            this.limitProfileToSelect = limitProfileToSelect;

            // manager_Initialize needs no controls, but components_Initialize and
            // editor_Initialize use controls created by InitializeComponent, so they must run
            // after it.
            form_Initialize();
            manager_Initialize();
            InitializeComponent();
            components_Initialize();
            editor_Initialize();
        }

        private void form_Initialize()
        {
            // The icon comes from the shared signal tree image list at the index for the Limits
            // module type; the range check skips the icon when the index is negative or past the
            // list's end.
            if (IoManagerPro.App != null)
            {
                System.Windows.Forms.ImageList.ImageCollection imageCollection = SignalTreeImageList.List.Images;
                int imageIndex = Conversions.GetIndexForModuleType(ModuleType.Limits);
                if ((imageIndex >= 0) && (imageIndex < imageCollection.Count))
                {
                    var hIcon = ((System.Drawing.Bitmap)imageCollection[imageIndex]).GetHicon();
                    this.Icon = System.Drawing.Icon.FromHandle(hIcon);
                }
            }
        }

        protected void editor_Initialize()
        {
            // The editor starts empty and is added to the right-hand panel of the split container,
            // where it is brought in front of the OK/Cancel panel's z-order.
            editor = new LimitProfileViewObjectEditor();
            editor.LimitProfile = null;
            this.splitContainer1.Panel2.Controls.Add(editor);
            editor.BringToFront();
        }

        /// <summary>
        /// Picks the profile to select first: a fresh one when autoAdd is set, else the requested
        /// profile, else the first clone, else null.
        /// </summary>
        protected Limitprofile selectDefaultLimitProfile()
        {
            Limitprofile prof;
            if (autoAdd)
            {
                // The new profile is added to the working list before the list box is bound, so it
                // is shown along with the others.
                prof = createNewLimitProfile();
                editedLimitProfiles.Add(prof);
                editingLimitProfile = prof;
            }
            else if (limitProfileToSelect != null)
            {
                prof = limitProfileToSelect;
            }
            else if (editedLimitProfiles.Count > 0)
            {
                prof = editedLimitProfiles[0];
            }
            else
            {
                prof = null;
            }
            return prof;
        }

        protected void components_Initialize()
        {
            buttonAdd.ToolTipText = IOManagerResources.iomad;
            cloneButtonItem.ToolTipText = IOManagerResources.iomff;
            deleteButtonItem.ToolTipText = IOManagerResources.iomjy;
        }

        /// <summary>
        /// Each original goes into limitProfiles and its clone into editedLimitProfiles at the same
        /// position, so edits never touch the manager's objects until apply.
        /// </summary>
        protected void manager_Initialize()
        {
            limitProfiles = new List<Limitprofile>();
            editedLimitProfiles = new List<Limitprofile>();
            foreach (var variable in manager.LimitProfiles)
            {
                limitProfiles.Add(variable.Value);
                Limitprofile clone = variable.Value.Clone();
                editedLimitProfiles.Add(clone);
                // Reference comparison: a requested profile that is not one of the manager's own
                // instances stays unmapped and later fails the Contains check in
                // listBoxLimitProfiles_Initialize.
                if (limitProfileToSelect == variable.Value)
                {
                    limitProfileToSelect = clone;
                }
            }
        }

        private void LimitProfileForm_Load(object sender, EventArgs e)
        {
            listBoxLimitProfiles_Initialize();
            // Pushes the initial selection into the editor; ChangedItemText is hooked only after
            // the list is bound, so binding can't trigger a rename.
            selectLimitProfile(limitProfile_EditingProperties);
            listBoxLimitProfiles.ChangedItemText += new ChangedItemTextHandler(this.listBoxLimitProfiles_ChangedItemText);
        }

        private void LimitProfileForm_Shown(object sender, EventArgs e)
        {
            toolStrip1.Focus();
        }

        protected void listBoxLimitProfiles_Initialize()
        {
            Limitprofile allowedLimitProfileToSelect = selectDefaultLimitProfile();
            // The BindingList wraps editedLimitProfiles, so adds and removes on that list are seen
            // through the data source.
            BindingList<Limitprofile> dataSource = new BindingList<Limitprofile>(editedLimitProfiles);
            listBoxLimitProfiles.DataSource = dataSource;
            // A requested profile that is not in the list leaves the selection empty instead of
            // failing.
            if (dataSource.Contains(allowedLimitProfileToSelect))
                listBoxLimitProfiles.SelectedItem = allowedLimitProfileToSelect;
            else
                listBoxLimitProfiles.SelectedItem = null;
            listBoxLimitProfiles.EditBoxVisibleChanged += new EventHandler(this.listBoxLimitProfiles_editBox_VisibleChanged);
            listBoxLimitProfiles.Refresh();
        }

        protected void listBoxLimitProfiles_editBox_VisibleChanged(object sender, EventArgs e)
        {
            listBoxLimitProfiles_update();
        }

        /// <summary>
        /// Enables Add and Clone only while no name edit box is open, and Delete only for a profile
        /// that is not a module default; with nothing selected the buttons keep their previous
        /// states.
        /// </summary>
        protected void listBoxLimitProfiles_update()
        {
            Limitprofile selectedVO = listBoxLimitProfiles.SelectedItem as Limitprofile;
            if (selectedVO == null)
            {
                return;
            }
            bool hidden = listBoxLimitProfiles.EditBoxHidden;
            bool itemIsSelected = !(selectedVO == null);
            bool selectedProfileIsModuleDefault = !(selectedVO == null) && selectedVO.ModuleDefault;
            buttonAdd.Enabled = hidden;
            cloneButtonItem.Enabled = hidden && itemIsSelected;
            deleteButtonItem.Enabled = hidden && itemIsSelected && !selectedProfileIsModuleDefault;
        }

        /// <summary>
        /// The profile selected in the list box, or null when nothing (or a non-profile item) is
        /// selected.
        /// </summary>
        protected Limitprofile limitProfile_EditingProperties
        {
            get
            {
                return listBoxLimitProfiles.SelectedItem as Limitprofile;
            }
        }

        protected Limitprofile createNewLimitProfile()
        {
            return new Limitprofile(createUniqueName());
        }

        protected List<string> getNamesOfLimitProfiles()
        {
            List<string> names = new List<string>();
            foreach (Limitprofile limitProfile in editedLimitProfiles)
            {
                names.Add(limitProfile.Name);
            }
            return names;
        }

        protected Limitprofile get_by_name(string name)
        {
            // Returns the first working profile with that exact name, or null if none matches.
            return editedLimitProfiles.Find((Limitprofile x) => x.Name == name);
        }

        protected void listBoxLimitProfiles_KeyDown(object sender, KeyEventArgs e)
        {
            // Same rule as the Delete button: module default profiles are never deleted, and with
            // nothing selected the key is ignored without a message.
            if (e.KeyCode == Keys.Delete)
            {
                // first check if something selected.
                Limitprofile selectedLimitProfile = listBoxLimitProfiles.SelectedItem as Limitprofile;
                if (selectedLimitProfile != null)
                {
                    if (!selectedLimitProfile.ModuleDefault)
                    {
                        limitProfile_DeleteSelected();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a name for a new <see cref="Limitprofile"/> object which is conform to the conventions for <see cref="Limitprofile"/> name and does not already exist.
        /// </summary>
        private string createUniqueName()
        {
            // Tries template+"1", then template+"2" and so on; for example, with template+"1" and
            // template+"2" taken the result is template+"3".
            string template = Limitprofile.LimitProfileTemplateNameDefault;
            string name = template + "1";
            int count = 1;
            while (LimitProfileExists(name))
            {
                count++;
                name = template + count.ToString();
            }
            return name;
        }

        /// <summary>
        /// Checks whether a <see cref="Limitprofile"/> with the name supplied already exists in the local list of <see cref="Limitprofile"/>'s.
        /// </summary>
        /// <param name="name">Name of the <see cref="Limitprofile"/> to check for</param>
        /// <returns>true if a <see cref="Limitprofile"/> with the specified name already exists</returns>
        private bool LimitProfileExists(string name)
        {
            // Only the working list is checked, so a name deleted in this dialog can be reused;
            // null entries are skipped and the comparison is case-sensitive.
            foreach (Limitprofile limitprofile in editedLimitProfiles)
            {
                if (limitprofile != null)
                {
                    string limitProfileName = limitprofile.Name;
                    if (name.Equals(limitProfileName))
                        return true;
                }
            }
            return false;
        }

        private void listBoxLimitProfiles_ChangedItemText(object sender, ChangedItemTextEventArgs e)
        {
            Limitprofile LimitPrfile = e.Item as Limitprofile;
            if (LimitPrfile != null)
            {
                bool nameIsAlreadyUsed = false;
                // A new name is accepted only if the manager's naming rule allows it and no other
                // working profile already has it (case-sensitive comparison).
                bool nameIsCorrect = LimitProfileManager.IsLimitProfileNameCorrect(e.NewText);
                foreach (Limitprofile check in editedLimitProfiles)
                {
                    if ((check != LimitPrfile) && check.Name.Equals(e.NewText))
                    {
                        nameIsAlreadyUsed = true;
                    }
                }
                if (!nameIsAlreadyUsed && nameIsCorrect)
                {
                    LimitPrfile.Name = e.NewText;
                    listBoxLimitProfiles.HideEditBox();
                    // Keeps the selected profile across the refresh and selects it again
                    // afterwards, so the editor stays on it.
                    Limitprofile limitProfileToSelect = listBoxLimitProfiles.SelectedItem as Limitprofile;
                    listBoxLimitProfiles_RefreshDataSourceList();
                    listBoxLimitProfiles.SelectedItem = limitProfileToSelect;
                    listBoxLimitProfiles.Focus();
                }
                else
                {
                    // A rejected name reopens the edit box on the same row with the rejected text,
                    // so the user can correct it instead of losing the input.
                    listBoxLimitProfiles.ShowLabelEdit(e.Index);
                    listBoxLimitProfiles.ChangeEditBoxText(e.NewText);
                }
            }
        }

        /// <summary>
        /// Refreshing the CurrencyManager redraws item names after a rename or delete; if the
        /// refresh moved the selection, the handler is called by hand so the editor follows it.
        /// </summary>
        private void listBoxLimitProfiles_RefreshDataSourceList()
        {
            int selectedIndex1 = listBoxLimitProfiles.SelectedIndex;
            (this.listBoxLimitProfiles.BindingContext[this.listBoxLimitProfiles.DataSource] as CurrencyManager).Refresh();
            int selectedIndex2 = listBoxLimitProfiles.SelectedIndex;
            if (selectedIndex1 != selectedIndex2)
            {
                this.listBoxLimitProfiles_SelectedIndexChanged(listBoxLimitProfiles, EventArgs.Empty);
            }
        }

        /// <summary>
        /// returns the <see cref="Limitprofile"/> which was added last in this form, if it was not deleted.
        /// </summary>
        public Limitprofile getSelectedChild()
        {
            return editingLimitProfile;
        }

        /// <summary>
        /// Returns while newLimitProfile rebinds the data source; otherwise, with items present but
        /// no selection (for example after a delete), it selects the last item.
        /// </summary>
        private void listBoxLimitProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreSelectedIndexChanges)
                return;
            if
            (
                (listBoxLimitProfiles.SelectedIndex < 0) &&
                (listBoxLimitProfiles.Items.Count > 0)
            )
                listBoxLimitProfiles.SelectedItem = listBoxLimitProfiles.Items[listBoxLimitProfiles.Items.Count - 1];
            // selectLimitProfile returns early when the editor already shows this profile, so
            // repeated notifications from the selection set above do no extra work.
            notifySelectionChanged();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Adding is refused while a name is being edited, which matches
            // listBoxLimitProfiles_update disabling the Add button in that state.
            if (!listBoxLimitProfiles.EditBoxHidden)
                return;
            limitProfile_editDone();
            addLimitProfile();
        }

        private void addLimitProfile()
        {
            newLimitProfile(null);
        }

        /// <summary>
        /// A null argument creates a new profile with a unique name; otherwise the given profile (a
        /// clone) is added as is.
        /// </summary>
        private void newLimitProfile(Limitprofile limitprofile)
        {
            Limitprofile prof;
            if (limitprofile == null)
                prof = new Limitprofile(createUniqueName());
            else
                prof = limitprofile;

            // The DataSource is detached before the list changes and rebound afterwards, so the
            // list box rebuilds its items; the flag stops the selection events of the detach and
            // rebind from reaching the editor.
            ignoreSelectedIndexChanges = true;

            // uncouple data source from control
            listBoxLimitProfiles.DataSource = null;

            // alter data
            this.editedLimitProfiles.Add(prof);

            // restore data source with control
            listBoxLimitProfiles.DataSource = editedLimitProfiles;
            ignoreSelectedIndexChanges = false;

            // select the new item
            listBoxLimitProfiles.SelectAndShowLabelEdit(prof);

            // apply
            selectLimitProfile(prof);
            editingLimitProfile = prof;
        }

        private void limitProfile_CloneSelected(object sender, EventArgs e)
        {
            listBoxLimitProfiles.HideEditBox();
            Limitprofile prof = listBoxLimitProfiles.SelectedItem as Limitprofile;
            if (prof == null)
            {
                return;
            }
            Limitprofile clone = prof.Clone();
            // The copy of a module default profile becomes a normal profile, so it can be renamed
            // and deleted.
            clone.ModuleDefault = false;
            List<string> alreadyUsedNames = this.getNamesOfLimitProfiles();
            clone.Name = LimitProfileManager.createUniqueLimitProfileName(alreadyUsedNames);
            newLimitProfile(clone);
        }

        private void limitProfile_DeleteSelected(object sender, EventArgs e)
        {
            listBoxLimitProfiles.HideEditBox();
            limitProfile_DeleteSelected();
        }

        /// <summary>
        /// Removes the selected profile unless it is a module default; with nothing selected it
        /// shows a message instead.
        /// </summary>
        protected void limitProfile_DeleteSelected()
        {
            Limitprofile limitProfile = listBoxLimitProfiles.SelectedItem as Limitprofile;
            if (limitProfile != null)
            {
                if (!limitProfile.ModuleDefault)
                {
                    editedLimitProfiles.Remove(limitProfile);
                    listBoxLimitProfiles_RefreshDataSourceList();
                    if (limitProfile == editingLimitProfile)
                    {
                        // Clearing this means getSelectedChild no longer returns a profile that
                        // was deleted.
                        editingLimitProfile = null;
                    }
                }
            }
            else
            {
                MessageBox.Show(this, IOManagerResources.iomafa);
            }
            // Runs in every case, so the editor follows whatever is selected after the delete, or
            // empties when the list is empty.
            selectLimitProfile(limitProfile_EditingProperties);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            closingMotivation = CloseMotivation.ApplyRequest;
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            closingMotivation = CloseMotivation.CancelRequest;
            this.Close();
        }

        /// <summary>
        /// Cancels the close when applyLimitProfileChanges returns true, which happens only when
        /// the user picks Cancel in the save prompt.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool shouldApply = (closingMotivation == CloseMotivation.ApplyRequest);
            if (this.applyLimitProfileChanges(shouldApply))
            {
                e.Cancel = true;
            }
            closingMotivation = CloseMotivation.Other;
        }

        private SaveDialogResult getSaveChangesToLimitProfileDialogResult()
        {
            string mainInstruction = IOManagerResources.iomcz;
            string caption = IOManagerResources.iomhf;

            DialogResult dialogResult = MessageBox.Show(this, mainInstruction, caption, MessageBoxButtons.YesNoCancel);
            if (dialogResult == DialogResult.Yes)
            {
                return SaveDialogResult.Yes;
            }
            else if (dialogResult == DialogResult.No)
            {
                return SaveDialogResult.No;
            }
            else
            {
                return SaveDialogResult.Cancel;
            }
        }

        /// <summary>
        /// Asks the save question only when changes are not already being applied. No returns true
        /// with result false (close without saving); Cancel returns true with result true (stay
        /// open); Yes returns false with apply set to true.
        /// </summary>
        private bool cancelHandling(ref bool apply, ref bool result)
        {
            if (!apply)
            {
                SaveDialogResult decision = getSaveChangesToLimitProfileDialogResult();
                switch (decision)
                {
                    case SaveDialogResult.No:
                        result = false; // close without applying
                        return true; // break out
                    case SaveDialogResult.Cancel:
                        result = true; // don't close
                        return true; // break out
                }
                result = false;
                apply = true; // the user chose to save, so later changes are applied without asking again
            }
            return false; // default behavior
        }

        enum SaveDialogResult
        {
            Yes,
            No,
            Cancel
        };

        private enum CloseMotivation
        {
            Other,
            ApplyRequest,
            CancelRequest
        }

        /// <summary>
        /// With apply false it compares clones and originals by name and by their XML; the first
        /// difference asks the user. For example, originals A and B with B renamed to C: C has no
        /// original, so the prompt appears. If nothing differs it returns false without touching
        /// the manager.
        /// </summary>
        private bool applyLimitProfileChanges(bool apply)
        {
            // Closes any open name edit box before the profiles are compared or stored.
            limitProfile_editDone();
            // The document only serves as the owner for the XML elements; the comparison uses
            // their OuterXml strings.
            XmlDocument doc = new XmlDocument();
            if (!apply)
            {
                for (int i = 0; i < editedLimitProfiles.Count; i++)
                {
                    var profile = editedLimitProfiles[i];
                    string name = profile.Name;
                    Limitprofile LimitProfileByName = limitProfiles.Find((Limitprofile x) => x.Name == name);
                    if (LimitProfileByName == null)
                    {
                        bool result = false;
                        if (this.cancelHandling(ref apply, ref result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        XmlElement lpXml = LimitProfileByName.SaveToXml(doc);
                        XmlElement obj = profile.SaveToXml(doc);
                        if (lpXml.OuterXml != obj.OuterXml)
                        {
                            bool result = false;
                            if (this.cancelHandling(ref apply, ref result))
                            {
                                return result;
                            }
                        }
                    }
                }
                // The second pass finds originals with no clone of the same name, that is, deleted
                // or renamed profiles.
                for (int i = 0; i < limitProfiles.Count; i++)
                {
                    var lpInput = limitProfiles[i];
                    string name = lpInput.Name;
                    Limitprofile LimitProfileByName = editedLimitProfiles.Find((Limitprofile x) => x.Name == name);
                    if (LimitProfileByName == null)
                    {
                        bool result = false;
                        if (this.cancelHandling(ref apply, ref result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        XmlElement lpXml = lpInput.SaveToXml(doc);
                        XmlElement obj = LimitProfileByName.SaveToXml(doc);
                        if (lpXml.OuterXml != obj.OuterXml)
                        {
                            bool result = false;
                            if (this.cancelHandling(ref apply, ref result))
                            {
                                return result;
                            }
                        }
                    }
                }
                // Still false here means no difference was found, so the form closes without
                // writing or setting Modified.
                if (!apply)
                {
                    return false;
                }
            }

            Modified = true;

            // Replaces the manager's entire content with the working clones, keyed by name, so a
            // profile deleted in the dialog is removed there too.
            manager.LimitProfiles.Clear();
            foreach (Limitprofile profile in editedLimitProfiles)
            {
                manager.LimitProfiles[profile.Name] = profile;
            }

            return false;
        }

        /// <summary>
        /// The same-profile check avoids resetting the editor; label editing is allowed only for a
        /// selected, non-default profile.
        /// </summary>
        private void selectLimitProfile(Limitprofile profile)
        {
            if (editor.LimitProfile == profile)
            {
                return;
            }
            editor.LimitProfile = profile;
            listBoxLimitProfiles.AllowLabelEdit = profile != null && !profile.ModuleDefault;
            listBoxLimitProfiles_update();
        }

        protected void notifySelectionChanged()
        {
            selectLimitProfile(limitProfile_EditingProperties);
        }

        private void limitProfile_editDone()
        {
            listBoxLimitProfiles.HideEditBox();
        }

        /// <summary>
        /// Invalidates the <see cref="System.Windows.Forms.ListControl"/> int order to mark it for redraw.
        /// </summary>
        private void listBoxLimitProfiles_refreshUI(object sender, EventArgs e)
        {
            listBoxLimitProfiles.Invalidate();
        }
        #region Release Managed Resources
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
