/*
 * Lets the user review, add, clone and delete envelopes per module, working on cloned copies and
 * writing changes back only when the form closes. The constructor clones the holders whose source
 * matches the form's Source into editedEnvelopes, keyed by module number, then fills the module
 * and profile combo boxes. Choosing a module reloads its profiles and rebuilds a sorted list,
 * optionally filtered to envelopes whose profile hash matches the chosen profile; choosing a list
 * row shows that envelope in an embedded editor control. On closing, FindChanges compares the
 * edited lists with the originals, and SaveChanges either asks the user, applies the changed
 * modules to the envelope store, or keeps the form open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace IOManagerDialog
{
    /// <summary>
    /// Serves as the ISimpleProfileGetter handed to the embedded editor, answering GetProfile with
    /// the profile chosen in the profile combo box.
    /// </summary>
    internal class EnvelopeForm : Form, ISimpleProfileGetter
    {
        /// <summary>
        /// The caller's holders, keyed by module number; the form only reads them, and they are the
        /// baseline for change detection.
        /// </summary>
        protected Dictionary<int, List<InspectraEnvelopeHolder>> originalEnvelopes;
        /// <summary>
        /// Cloned holders being edited, keyed by module number; after CopyEnvelopes every key of
        /// moduleNames has a list here, possibly empty.
        /// </summary>
        protected Dictionary<int, List<InspectraEnvelopeHolder>> editedEnvelopes;
        /// <summary>
        /// Module number to display name; its keys are the modules offered in comboModules.
        /// </summary>
        protected Dictionary<int, string> moduleNames;
        protected EnvelopeEditorControl envelopeEditor;
        /// <summary>
        /// Receives the changed and removed modules on save; its Source also decides which profile
        /// type is listed.
        /// </summary>
        private IEnvelopeStore envelopeStore;
        private ProfileManager profileManager;
        private IoConfigurationData configuration;
        /// <summary>
        /// Left at its default value when the form is opened without a module.
        /// </summary>
        private ModuleType moduleType;
        /// <summary>
        /// While true, list selection changes are ignored so a rebuild of the list does not show
        /// envelopes halfway through.
        /// </summary>
        private bool suppressSelectionEvents;
        /// <summary>
        /// Records which button started the close; OnFormClosing reads it and resets it to Other.
        /// </summary>
        private CloseAction closeAction;
        private bool suppressModuleEvents;
        private bool suppressFilterEvents;

        /// <summary>
        /// A null module is checked before moduleType is read; without a module the application
        /// configuration is used and no module is preselected.
        /// </summary>
        internal EnvelopeForm(ModuleConfig module, Dictionary<int, List<InspectraEnvelopeHolder>> envelopes, IEnvelopeStore store)
        {
            if (module != null)
            {
                moduleType = module.ModuleType;
            }
            envelopeStore = store;
            originalEnvelopes = envelopes;
            configuration = module != null ? module.Configuration : IoManagerApp.Instance.Configuration;
            profileManager = configuration.ProfileManager;
            // Handlers for the list, module combo and filter box are muted until every control is
            // filled, so setting cbFilter.Checked and the module selection below does not trigger
            // refreshes against a half-built form; LoadProfiles and RefreshEnvelopeList then run
            // once explicitly.
            suppressSelectionEvents = true;
            suppressModuleEvents = true;
            suppressFilterEvents = true;
            // BuildModuleNames must precede CopyEnvelopes, which adds an empty list for each named
            // module; neither touches controls, so both may run before InitializeComponent.
            BuildModuleNames();
            CopyEnvelopes();
            InitializeComponent();
            SetupIconAndTitle();
            // The profile filter starts on only when the form is opened for a specific module.
            cbFilter.Checked = module != null;
            FillModules(module != null ? module.ModuleNr : -1, moduleNames);
            SetToolTips();
            CreateEnvelopeEditor();
            suppressSelectionEvents = false;
            suppressModuleEvents = false;
            suppressFilterEvents = false;
            LoadProfiles();
            RefreshEnvelopeList();
        }

        /// <summary>
        /// Envelopes are handled as spectrum envelopes only for InspectraExpert modules; every
        /// other module type yields Cycle.
        /// </summary>
        private EnvelopeSource Source
        {
            get
            {
                if (moduleType != ModuleType.InspectraExpert)
                {
                    return EnvelopeSource.Cycle;
                }
                return EnvelopeSource.Spectrum;
            }
        }

        /// <summary>
        /// Collects the modules to offer: each configured module of the form's type or with an
        /// entry in originalEnvelopes, plus any envelope key missing from the configuration, named
        /// by lookup or with an empty string. The short-circuit means TryGetValue only runs for
        /// modules of another type.
        /// </summary>
        private void BuildModuleNames()
        {
            moduleNames = new Dictionary<int, string>();
            foreach (ModuleConfig module in IoManagerApp.Instance.Configuration.Modules)
            {
                List<InspectraEnvelopeHolder> holders = null;
                if (module.ModuleType == moduleType || originalEnvelopes.TryGetValue(module.ModuleNr, out holders))
                {
                    moduleNames[module.ModuleNr] = module.Name;
                }
            }
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> entry in originalEnvelopes)
            {
                if (!moduleNames.ContainsKey(entry.Key))
                {
                    ModuleConfig module = IoManagerApp.Instance.Configuration.GetModule(entry.Key);
                    moduleNames[entry.Key] = (module != null ? module.Name : null) ?? string.Empty;
                }
            }
        }

        private void SetupIconAndTitle()
        {
            // Without an application instance neither icon nor title is changed.
            if (IoManagerApp.Instance == null)
            {
                return;
            }
            ImageList.ImageCollection images = SignalTreeImageList.List.Images;
            int imageIndex = ModuleImages.GetImageIndex(moduleType);
            // An image index outside the image list leaves the default icon in place.
            if (imageIndex >= 0 && imageIndex < images.Count)
            {
                IntPtr iconHandle = ((Bitmap)images[imageIndex]).GetHicon();
                Icon = Icon.FromHandle(iconHandle);
            }
            // The title is replaced only for spectrum envelopes; cycle envelopes keep the designer
            // title.
            if (Source == EnvelopeSource.Spectrum)
            {
                this.Text = IOManagerResources.iomqn;
            }
        }

        /// <summary>
        /// Clones only holders whose envelope source equals Source, so editing never alters the
        /// caller's holders; holders of the other source are left out of editedEnvelopes.
        /// </summary>
        protected void CopyEnvelopes()
        {
            editedEnvelopes = new Dictionary<int, List<InspectraEnvelopeHolder>>();
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> entry in originalEnvelopes)
            {
                List<InspectraEnvelopeHolder> copies = new List<InspectraEnvelopeHolder>();
                // The list is registered before filling, so a module whose holders all have the
                // other source still gets an empty list.
                editedEnvelopes[entry.Key] = copies;
                foreach (InspectraEnvelopeHolder holder in entry.Value)
                {
                    if (holder.Envelope.Source == Source)
                    {
                        copies.Add(holder.Clone());
                    }
                }
            }
            // Gives every selectable module a list, which lets AddEnvelope and
            // DeleteSelectedEnvelope find one for any module in the combo box.
            foreach (KeyValuePair<int, string> entry in moduleNames)
            {
                if (!editedEnvelopes.ContainsKey(entry.Key))
                {
                    editedEnvelopes[entry.Key] = new List<InspectraEnvelopeHolder>();
                }
            }
        }

        /// <summary>
        /// Items appear in dictionary order; only the item whose number equals selectedModuleNr is
        /// selected, so passing -1 selects nothing and SelectedModuleNr stays -1.
        /// </summary>
        private void FillModules(int selectedModuleNr, Dictionary<int, string> names)
        {
            foreach (KeyValuePair<int, string> entry in names)
            {
                ModuleItem item = new ModuleItem();
                item.ModuleName = entry.Value;
                item.ModuleNr = entry.Key;
                comboModules.Items.Add(item);
                if (item.ModuleNr == selectedModuleNr)
                {
                    comboModules.SelectedItem = item;
                }
            }
        }

        protected void CreateEnvelopeEditor()
        {
            // The editor receives this form as its profile getter and the form's Source.
            envelopeEditor = new EnvelopeEditorControl(this, Source);
            envelopeEditor.SetEnvelope(null);
            envelopeEditor.EnvelopeChanged += new EventHandler(this.envelopeEditor_EnvelopeChanged);
            splitContainer1.Panel2.Controls.Add(envelopeEditor);
            // The list's top-left corner is mapped through screen coordinates into Panel2 so the
            // editor starts at the list's height and fills the rest of the panel; a list top at
            // y=30 in a 400-pixel-high panel gives bounds (0, 30, width, 370).
            Point screenPoint = listBox1.PointToScreen(new Point(0, 0));
            Point clientPoint = splitContainer1.Panel2.PointToClient(screenPoint);
            envelopeEditor.Bounds = new Rectangle(0, clientPoint.Y, splitContainer1.Panel2.Width, splitContainer1.Panel2.Height - clientPoint.Y);
            envelopeEditor.BringToFront();
        }

        protected void SetToolTips()
        {
            addButtonItem.ToolTipText = IOManagerResources.iomad;
            cloneButtonItem.ToolTipText = IOManagerResources.iomff;
            deleteButtonItem.ToolTipText = IOManagerResources.iomjy;
        }

        private void RefreshEnvelopeList()
        {
            RefreshEnvelopeList(null);
        }

        /// <summary>
        /// Rebinds the list to the sorted, optionally filtered holders of the selected module and
        /// picks a selection in this order: holderToSelect, the previously selected item, the row
        /// at the previous index, the first holder, or nothing.
        /// </summary>
        private void RefreshEnvelopeList(InspectraEnvelopeHolder holderToSelect)
        {
            // Captured before rebinding, because assigning DataSource changes the selection.
            object previousItem = listBox1.SelectedItem;
            int previousIndex = listBox1.SelectedIndex;
            List<InspectraEnvelopeHolder> holders = null;
            if (editedEnvelopes.TryGetValue(SelectedModuleNr, out holders))
            {
                List<InspectraEnvelopeHolder> sorted;
                if (cbFilter.Checked)
                {
                    // With the filter on and the blank profile entry chosen, profileHash is null
                    // and no holder passes, so the list is empty.
                    string profileHash = SelectedProfile?.HashValue;
                    holders = holders.FindAll(h => profileHash != null && h.Envelope.ProfileHash == profileHash);
                }
                sorted = new List<InspectraEnvelopeHolder>(holders);
                // Sorting uses the holders' own default comparison; the filtered list itself keeps
                // its unsorted order.
                sorted.Sort();
                // Muted so that rebinding and the fallback assignments below do not each run
                // HandleSelectionChanged; it is called once afterwards.
                suppressSelectionEvents = true;
                listBox1.DataSource = new System.ComponentModel.BindingList<InspectraEnvelopeHolder>(sorted);
                if (holders.Contains(holderToSelect))
                {
                    listBox1.SelectedItem = holderToSelect;
                }
                else if (((IEnumerable<object>)holders).Contains(previousItem))
                {
                    listBox1.SelectedItem = previousItem;
                }
                else if (previousIndex >= 0 && previousIndex < listBox1.Items.Count)
                {
                    listBox1.SelectedItem = listBox1.Items[previousIndex];
                }
                else if (holders.Count > 0)
                {
                    listBox1.SelectedItem = holders[0];
                }
                else
                {
                    listBox1.SelectedItem = null;
                }
                suppressSelectionEvents = false;
                HandleSelectionChanged();
            }
            else
            {
                // No module selected, or a number without a list: the list is emptied and no
                // selection handling runs.
                listBox1.DataSource = new List<InspectraEnvelopeHolder>();
            }
            listBox1.Refresh();
            listBox1.Invalidate();
        }

        /// <summary>
        /// Enables all three toolbar buttons when a holder is selected; otherwise it returns and
        /// leaves their state as it was.
        /// </summary>
        private void UpdateButtons()
        {
            if (!(listBox1.SelectedItem is InspectraEnvelopeHolder))
            {
                return;
            }
            addButtonItem.Enabled = true;
            deleteButtonItem.Enabled = true;
            cloneButtonItem.Enabled = true;
        }

        public string SelectedModuleName
        {
            get
            {
                ModuleItem item = comboModules.SelectedItem as ModuleItem;
                if (item == null)
                {
                    return string.Empty;
                }
                return item.ModuleName;
            }
        }

        /// <summary>
        /// Returns -1 when no module is selected.
        /// </summary>
        public int SelectedModuleNr
        {
            get
            {
                ModuleItem item = comboModules.SelectedItem as ModuleItem;
                if (item == null)
                {
                    return -1;
                }
                return item.ModuleNr;
            }
        }

        /// <summary>
        /// Returns null when the blank string entry is chosen, because the string fails the cast.
        /// </summary>
        public InspectraProfileBase SelectedProfile
        {
            get
            {
                return comboProfiles.SelectedItem as InspectraProfileBase;
            }
        }

        protected InspectraEnvelopeHolder SelectedHolder
        {
            get
            {
                return listBox1.SelectedItem as InspectraEnvelopeHolder;
            }
        }

        /// <summary>
        /// The new holder belongs to the currently selected module and carries the form's Source.
        /// </summary>
        protected InspectraEnvelopeHolder CreateHolder()
        {
            return new InspectraEnvelopeHolder(SelectedModuleNr, Source);
        }

        /// <summary>
        /// Looks up by exact name within the module's edited list; returns null when the module has
        /// no list.
        /// </summary>
        protected InspectraEnvelope FindEnvelope(int moduleNr, string name)
        {
            List<InspectraEnvelopeHolder> holders;
            if (editedEnvelopes.TryGetValue(moduleNr, out holders))
            {
                return holders.Find(h => h.Envelope.Name == name).Envelope;
            }
            return null;
        }

        /// <summary>
        /// Until Load, the editor was given null; this shows whatever row is selected once the form
        /// appears.
        /// </summary>
        protected void EnvelopeForm_Load(object sender, EventArgs e)
        {
            envelopeEditor.SetEnvelope(SelectedHolder?.Envelope);
        }

        protected void EnvelopeForm_Shown(object sender, EventArgs e)
        {
            toolStrip1.Focus();
        }

        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && listBox1.SelectedItem is InspectraEnvelopeHolder)
            {
                DeleteSelectedEnvelope();
            }
        }

        /// <summary>
        /// Wired to the list's SelectedIndexChanged and ignored while RefreshEnvelopeList is
        /// rebinding.
        /// </summary>
        private void NotifyIntentChanged(object sender, EventArgs e)
        {
            if (suppressSelectionEvents)
            {
                return;
            }
            HandleSelectionChanged();
        }

        private void HandleSelectionChanged()
        {
            // With rows present but none selected, the last row is chosen. That assignment raises
            // SelectedIndexChanged again, so ShowSelectedEnvelope can run twice; ShowEnvelope's
            // reference check makes the second call do nothing.
            if (listBox1.SelectedIndex < 0 && listBox1.Items.Count > 0)
            {
                listBox1.SelectedItem = listBox1.Items[listBox1.Items.Count - 1];
            }
            ShowSelectedEnvelope();
        }

        private void deleteButtonItem_Click(object sender, EventArgs e)
        {
            DeleteSelectedEnvelope();
        }

        private void addButtonItem_Click(object sender, EventArgs e)
        {
            AddEnvelope();
        }

        private void AddEnvelope()
        {
            AddEnvelope(null);
        }

        /// <summary>
        /// Adds a fresh holder, or one carrying the given envelope, to the selected module's edited
        /// list and selects it.
        /// </summary>
        private void AddEnvelope(InspectraEnvelope envelope)
        {
            InspectraEnvelopeHolder holder = CreateHolder();
            if (envelope != null)
            {
                holder.Envelope = envelope;
            }
            // The filter is cleared first so the new holder, whose profile hash may not match, is
            // visible; when the box was checked this itself rebuilds the list through
            // ReloadModules.
            cbFilter.Checked = false;
            List<InspectraEnvelopeHolder> holders;
            // With no list for the selected module, for example when no module is chosen, the new
            // holder is dropped.
            if (!editedEnvelopes.TryGetValue(SelectedModuleNr, out holders))
            {
                return;
            }
            holders.Add(holder);
            RefreshEnvelopeList(holder);
        }

        private void cloneButtonItem_Click(object sender, EventArgs e)
        {
            InspectraEnvelopeHolder holder = listBox1.SelectedItem as InspectraEnvelopeHolder;
            if (holder == null)
            {
                return;
            }
            // The copy gets ConditionNumber -1 and a default name made unique among the names
            // currently bound to the list.
            InspectraEnvelope clone = holder.Envelope.Clone();
            clone.ConditionNumber = -1;
            clone.Name = GetDefaultUniqueName(GetEnvelopeNames());
            AddEnvelope(clone);
        }

        /// <summary>
        /// Reads names from whatever the list box is bound to, so with the filter on only the shown
        /// envelopes count. The Select is lazy and is evaluated again on each enumeration; a source
        /// that is not a holder list yields an empty list.
        /// </summary>
        public IEnumerable<string> GetEnvelopeNames()
        {
            IList<InspectraEnvelopeHolder> holders = listBox1.DataSource as IList<InspectraEnvelopeHolder>;
            IEnumerable<string> names;
            if (holders == null)
            {
                names = null;
            }
            else
            {
                names = holders.Select(h => h.Envelope.Name);
            }
            if (names == null)
            {
                names = new List<string>();
            }
            return names;
        }

        public static bool IsValidName(string name)
        {
            // Null and empty names are rejected before the pattern is tried.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            Regex regex = new Regex("^[a-zA-Z0-9 *-_]");
            return regex.IsMatch(name);
        }

        public static string GetDefaultUniqueName(IEnumerable<string> existingNames)
        {
            return GetUniqueName(InspectraEnvelope.DefaultName, existingNames);
        }

        /// <summary>
        /// Appends 1, 2, 3 and so on until the name is free: with existing names Env and Env1, base
        /// Env gives Env2; a free base name is returned unchanged.
        /// </summary>
        public static string GetUniqueName(string baseName, IEnumerable<string> existingNames)
        {
            if (!existingNames.Contains(baseName))
            {
                return baseName;
            }
            int counter = 1;
            string name = baseName + counter.ToString();
            while (existingNames.Contains(name))
            {
                counter++;
                name = baseName + counter.ToString();
            }
            return name;
        }

        /// <summary>
        /// Removes the selected holder from the module's edited list and rebuilds; with no holder
        /// selected, a message box is shown instead.
        /// </summary>
        private void DeleteSelectedEnvelope()
        {
            InspectraEnvelopeHolder holder = SelectedHolder;
            if (holder != null)
            {
                List<InspectraEnvelopeHolder> holders;
                if (!editedEnvelopes.TryGetValue(SelectedModuleNr, out holders))
                {
                    return;
                }
                holders.Remove(holder);
                RefreshEnvelopeList();
                return;
            }
            MessageBox.Show(this, IOManagerResources.iomrj);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            closeAction = CloseAction.Ok;
            Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            closeAction = CloseAction.Cancel;
            Close();
        }

        /// <summary>
        /// Every close path ends here. SaveChanges returns true when the form must stay open,
        /// either because the user cancelled the prompt or applying failed, and that cancels the
        /// close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool save = closeAction == CloseAction.Ok;
            if (SaveChanges(save))
            {
                e.Cancel = true;
            }
            // Reset so a later close via the title bar counts as not-OK and prompts again when
            // changes exist.
            closeAction = CloseAction.Other;
        }

        /// <summary>
        /// Yes maps to Save, No to Discard, and any other result, including dismissing the box, to
        /// Cancel.
        /// </summary>
        private SaveAnswer AskSaveChanges()
        {
            string text = IOManagerResources.iomcx;
            string caption = IOManagerResources.iomcx;
            DialogResult result = MessageBox.Show(this, text, caption, MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Yes)
            {
                return SaveAnswer.Save;
            }
            if (result == DialogResult.No)
            {
                return SaveAnswer.Discard;
            }
            return SaveAnswer.Cancel;
        }

        /// <summary>
        /// Returns true when the caller must stop and return cancel: Discard gives cancel false,
        /// closing without saving, and Cancel gives cancel true, keeping the form open. A Save
        /// answer sets save to true and returns false so the caller goes on to apply. When save is
        /// already true nothing is asked.
        /// </summary>
        private bool HandleUnsavedChanges(ref bool save, ref bool cancel)
        {
            if (!save)
            {
                SaveAnswer answer = AskSaveChanges();
                if (answer == SaveAnswer.Discard)
                {
                    cancel = false;
                    return true;
                }
                if (answer == SaveAnswer.Cancel)
                {
                    cancel = true;
                    return true;
                }
                cancel = false;
                save = true;
            }
            return false;
        }

        /// <summary>
        /// Fills the two sets in place and reports whether either is non-empty. Per module, lists
        /// of different length are changed; lists of equal length are compared by two-way
        /// membership using EqualsNotOverride, so order is ignored: [A,B] against [B,A] is
        /// unchanged, [A,B] against [A,C] is changed.
        /// </summary>
        private bool FindChanges(Dictionary<int, List<InspectraEnvelopeHolder>> original, Dictionary<int, List<InspectraEnvelopeHolder>> edited, ref HashSet<int> changedModules, ref HashSet<int> removedModules)
        {
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> entry in original)
            {
                int moduleNr = entry.Key;
                List<InspectraEnvelopeHolder> originalList = new List<InspectraEnvelopeHolder>(entry.Value);
                List<InspectraEnvelopeHolder> editedList;
                // A module present in the original but absent from the edited dictionary counts as
                // removed, not changed.
                if (!edited.TryGetValue(entry.Key, out editedList))
                {
                    removedModules.Add(moduleNr);
                }
                else if (originalList.Count != editedList.Count)
                {
                    changedModules.Add(moduleNr);
                }
                else
                {
                    bool changed = false;
                    // Only membership is checked, not how often a holder occurs, so [A,A,B] and
                    // [A,B,B] count as equal.
                    for (int i = 0; i < originalList.Count; i++)
                    {
                        InspectraEnvelopeHolder originalHolder = originalList[i];
                        if (editedList.Find(h => h.EqualsNotOverride(originalHolder)) == null)
                        {
                            changedModules.Add(moduleNr);
                            changed = true;
                            break;
                        }
                    }
                    if (!changed)
                    {
                        // The reverse pass catches edited holders without a counterpart, such as
                        // [A,A] against [A,B].
                        for (int i = 0; i < editedList.Count; i++)
                        {
                            InspectraEnvelopeHolder editedHolder = editedList[i];
                            if (originalList.Find(h => h.EqualsNotOverride(editedHolder)) == null)
                            {
                                changedModules.Add(moduleNr);
                                break;
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> entry in edited)
            {
                List<InspectraEnvelopeHolder> originalList;
                // Every new non-empty module is added to changedModules.
                if (!original.TryGetValue(entry.Key, out originalList) && entry.Value.Count > 0)
                {
                    changedModules.Add(entry.Key);
                }
            }
            return changedModules.Count > 0 || removedModules.Count > 0;
        }

        /// <summary>
        /// Returns true when the form must stay open. Without save, unchanged data closes at once
        /// and changed data prompts; a Save answer, like the OK button, proceeds to apply.
        /// </summary>
        private bool SaveChanges(bool save)
        {
            HashSet<int> changedModules = new HashSet<int>();
            HashSet<int> removedModules = new HashSet<int>();
            bool hasChanges = FindChanges(originalEnvelopes, editedEnvelopes, ref changedModules, ref removedModules);
            if (!save)
            {
                if (hasChanges)
                {
                    bool cancel = false;
                    if (HandleUnsavedChanges(ref save, ref cancel))
                    {
                        return cancel;
                    }
                }
                if (!save)
                {
                    return false;
                }
            }
            // Only modules in changedModules are handed to the store, through a lazy filter over
            // editedEnvelopes; if applying fails, a message is shown, the form stays open and
            // removals are not carried out.
            if (!envelopeStore.ApplyEnvelopes(editedEnvelopes.Where(entry => changedModules.Contains(entry.Key))))
            {
                MessageBox.Show(this, IOManagerResources.iomia, IOManagerResources.iomrt);
                return true;
            }
            envelopeStore.RemoveEnvelopes(removedModules);
            return false;
        }

        protected void ShowEnvelope(InspectraEnvelope envelope)
        {
            // Skips reloading the editor when it already shows this exact instance.
            if (ReferenceEquals(envelopeEditor.Envelope, envelope))
            {
                return;
            }
            envelopeEditor.SetEnvelope(envelope);
            UpdateButtons();
        }

        protected void ShowSelectedEnvelope()
        {
            ShowEnvelope(SelectedHolder?.Envelope);
        }

        private void comboModules_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (suppressModuleEvents)
            {
                return;
            }
            // Profiles load first because the filter in RefreshEnvelopeList reads the selected
            // profile's hash.
            LoadProfiles();
            RefreshEnvelopeList();
        }

        private void comboProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The blank entry yields an empty hash box.
            tbProfileHash.Text = SelectedProfile?.HashValue ?? string.Empty;
        }

        /// <summary>
        /// Derived from the envelope store's Source, not from the form's own Source; anything other
        /// than Cycle lists spectrum profiles.
        /// </summary>
        private ProfileBaseType ProfileType
        {
            get
            {
                if (envelopeStore.Source != EnvelopeSource.Cycle)
                {
                    return ProfileBaseType.Spectrum;
                }
                return ProfileBaseType.Cycle;
            }
        }

        /// <summary>
        /// Fills the profile combo with profiles of the current type plus a trailing blank entry,
        /// then preselects the selected module's current profile if it is of that type and in the
        /// list, else the blank entry.
        /// </summary>
        private void LoadProfiles()
        {
            comboProfiles.Items.Clear();
            ProfileBase currentProfile;
            foreach (ProfileBase profile in profileManager.GetInspectraProfiles(ProfileType, true))
            {
                comboProfiles.Items.Add(profile);
            }
            comboProfiles.Items.Add("");
            // Modules that are not profiled modules, or that have no filled profile, give null
            // here.
            currentProfile = (configuration.GetModule(SelectedModuleNr) as ProfiledModule)?.FilledProfile?.Profile;
            if (currentProfile != null && ProfileType == currentProfile.ProfileType && comboProfiles.Items.Contains(currentProfile))
            {
                comboProfiles.SelectedItem = currentProfile;
            }
            if (comboProfiles.SelectedItem == null)
            {
                comboProfiles.SelectedItem = "";
            }
        }

        /// <summary>
        /// Runs when the filter box is toggled and rebuilds the list with or without the profile
        /// filter.
        /// </summary>
        private void ReloadModules(object sender, EventArgs e)
        {
            if (suppressFilterEvents)
            {
                return;
            }
            RefreshEnvelopeList();
        }

        /// <summary>
        /// Returns null when the blank entry is chosen.
        /// </summary>
        public ProfileBase GetProfile()
        {
            return SelectedProfile;
        }

        /// <summary>
        /// Rebuilds and re-sorts the list after an edit; the edited holder stays selected through
        /// the previous-item rule as long as it still passes the filter.
        /// </summary>
        private void envelopeEditor_EnvelopeChanged(object sender, EventArgs e)
        {
            RefreshEnvelopeList();
        }

        /// <summary>
        /// Other covers any close not started by the OK or Cancel buttons, such as the title bar.
        /// </summary>
        private enum CloseAction
        {
            Other = 0,
            Ok = 1,
            Cancel = 2,
        }

        /// <summary>
        /// The three answers the save prompt can give, as mapped by AskSaveChanges.
        /// </summary>
        private enum SaveAnswer
        {
            Discard = 0,
            Save = 1,
            Cancel = 2,
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvelopeForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addButtonItem = new System.Windows.Forms.ToolStripButton();
            this.cloneButtonItem = new System.Windows.Forms.ToolStripButton();
            this.deleteButtonItem = new System.Windows.Forms.ToolStripButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbFilter = new System.Windows.Forms.CheckBox();
            this.tbProfileHash = new System.Windows.Forms.TextBox();
            this.comboProfiles = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboModules = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.gbCurrentModule = new System.Windows.Forms.GroupBox();
            this.gbSpectrums = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.gbCurrentModule.SuspendLayout();
            this.gbSpectrums.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listBox1);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.panel3);
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.NotifyIntentChanged);
            this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addButtonItem,
            this.cloneButtonItem,
            this.deleteButtonItem});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.TabStop = true;
            // 
            // addButtonItem
            // 
            this.addButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addButtonItem.Image = global::qualelia.Client.IOManagerResources.iomn;
            resources.ApplyResources(this.addButtonItem, "addButtonItem");
            this.addButtonItem.Name = "addButtonItem";
            this.addButtonItem.Click += new System.EventHandler(this.addButtonItem_Click);
            // 
            // cloneButtonItem
            // 
            this.cloneButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cloneButtonItem.Image = global::qualelia.Client.IOManagerResources.iomfe;
            resources.ApplyResources(this.cloneButtonItem, "cloneButtonItem");
            this.cloneButtonItem.Name = "cloneButtonItem";
            this.cloneButtonItem.Click += new System.EventHandler(this.cloneButtonItem_Click);
            // 
            // deleteButtonItem
            // 
            this.deleteButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteButtonItem.Image = global::qualelia.Client.IOManagerResources.iomjw;
            resources.ApplyResources(this.deleteButtonItem, "deleteButtonItem");
            this.deleteButtonItem.Name = "deleteButtonItem";
            this.deleteButtonItem.Click += new System.EventHandler(this.deleteButtonItem_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cbFilter);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // cbFilter
            // 
            resources.ApplyResources(this.cbFilter, "cbFilter");
            this.cbFilter.Name = "cbFilter";
            this.cbFilter.UseVisualStyleBackColor = true;
            this.cbFilter.CheckedChanged += new System.EventHandler(this.ReloadModules);
            // 
            // tbProfileHash
            // 
            resources.ApplyResources(this.tbProfileHash, "tbProfileHash");
            this.tbProfileHash.Name = "tbProfileHash";
            this.tbProfileHash.ReadOnly = true;
            // 
            // comboProfiles
            // 
            this.comboProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboProfiles, "comboProfiles");
            this.comboProfiles.FormattingEnabled = true;
            this.comboProfiles.Name = "comboProfiles";
            this.comboProfiles.SelectedIndexChanged += new System.EventHandler(this.comboProfiles_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboModules
            // 
            this.comboModules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboModules.FormattingEnabled = true;
            resources.ApplyResources(this.comboModules, "comboModules");
            this.comboModules.Name = "comboModules";
            this.comboModules.SelectedIndexChanged += new System.EventHandler(this.comboModules_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.gbCurrentModule);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // gbCurrentModule
            // 
            this.gbCurrentModule.Controls.Add(this.label3);
            this.gbCurrentModule.Controls.Add(this.label2);
            this.gbCurrentModule.Controls.Add(this.tbProfileHash);
            this.gbCurrentModule.Controls.Add(this.comboModules);
            this.gbCurrentModule.Controls.Add(this.comboProfiles);
            this.gbCurrentModule.Controls.Add(this.label4);
            resources.ApplyResources(this.gbCurrentModule, "gbCurrentModule");
            this.gbCurrentModule.Name = "gbCurrentModule";
            this.gbCurrentModule.TabStop = false;
            // 
            // gbSpectrums
            // 
            this.gbSpectrums.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.gbSpectrums, "gbSpectrums");
            this.gbSpectrums.Name = "gbSpectrums";
            this.gbSpectrums.TabStop = false;
            // 
            // EnvelopeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.button3);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.gbSpectrums);
            this.Controls.Add(this.panel4);
            this.MinimizeBox = false;
            this.Name = "EnvelopeForm";
            this.Load += new System.EventHandler(this.EnvelopeForm_Load);
            this.Shown += new System.EventHandler(this.EnvelopeForm_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.gbCurrentModule.ResumeLayout(false);
            this.gbCurrentModule.PerformLayout();
            this.gbSpectrums.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Bound to the sorted holders of the selected module; its SelectedIndexChanged goes
        /// through NotifyIntentChanged.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addButtonItem;
        private System.Windows.Forms.ToolStripButton cloneButtonItem;
        private System.Windows.Forms.ToolStripButton deleteButtonItem;
        /// <summary>
        /// Holds profile objects plus one empty string as the blank entry.
        /// </summary>
        private System.Windows.Forms.ComboBox comboProfiles;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds ModuleItem entries built by FillModules.
        /// </summary>
        private System.Windows.Forms.ComboBox comboModules;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbProfileHash;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox gbCurrentModule;
        private System.Windows.Forms.GroupBox gbSpectrums;
        /// <summary>
        /// When checked, only envelopes whose profile hash equals the selected profile's hash are
        /// listed.
        /// </summary>
        private CheckBox cbFilter;
    }
}
