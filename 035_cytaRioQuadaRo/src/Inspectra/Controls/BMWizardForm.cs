using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using DevExpress.XtraEditors.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// type of wizard dialog
    /// dialog works both for bands and markers
    /// </summary>
    public enum WizardFormMode
    {
        /// <summary>
        /// None leaves the title and labels unchanged and disables the form through the WizardMode
        /// setter.
        /// </summary>
        None = -1,
        Band = 0,
        Marker,
        Bands = Band
    } 


    /// <summary>
    /// class to assign band/marker wizard dialog to another object
    /// remarks: the assigned clients are responsible to clean up because 
    /// this class does not implement IDisposable
    /// </summary>
    public class BMWizardWrapper
    {
        /// <summary>
        /// parent control which shall own the wizard dialog
        /// </summary>
        public Control ParentControl;
        internal InspectraBandTableControl BandControl;
        internal InspectraMarkerTableControl MarkerControl;

        private BMWizardForm currentBMWizardForm;

        /// <summary>
        /// BMWizardWrapper constructor
        /// typically called from parent control
        /// </summary>
        public BMWizardWrapper(Control parent, InspectraBandTableControl bandControl, InspectraMarkerTableControl markerControl)
        {
            ParentControl = parent;
            CurrentBMWizardForm = null;
            BandControl = bandControl;
            MarkerControl = markerControl;
            // Both table controls point back to this wrapper, so they share a single wizard.
            bandControl.BMWizardWrapper = this;
            markerControl.BMWizardWrapper = this;
            // The handler closes an open wizard when the parent goes away and then unsubscribes
            // itself.
            ParentControl.Disposed += ParentControl_Disposed;
        }

        private void ParentControl_Disposed(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which resets CurrentBMWizardForm to null through
            // value_FormClosing.
            if (CurrentBMWizardForm != null)
                CurrentBMWizardForm.Close();
            ParentControl.Disposed -= ParentControl_Disposed;
        }

           /// <summary>
        /// the wizard form assigned to this instance
        /// </summary>
        public BMWizardForm CurrentBMWizardForm
        {
            get { return currentBMWizardForm; }
            set { 
                // Setting the same form again is ignored, so its FormClosing handler is never
                // added twice.
                if (currentBMWizardForm == value) return;

                // The handler moves from the old form to the new one, so a closing old form cannot
                // clear the newer reference.
                if (currentBMWizardForm != null)
                    currentBMWizardForm.FormClosing -= value_FormClosing;

                if (value != null)
                    value.FormClosing += value_FormClosing;

                currentBMWizardForm = value;
            }
        }

        private void value_FormClosing(object sender, FormClosingEventArgs e)
        {
            CurrentBMWizardForm = null;
        }
    }

    /// <summary>
    /// Wizard dialog for harmonic bands or markers. The base combobox picks the fundamental, and
    /// the insert combobox picks the item before which new items go, or the bottom.
    /// </summary>
    public class BMWizardForm : Form
    {
        /// <summary>
        /// banner color in DarkBlue
        /// </summary>
        public static Color CurrentBandColor = ControlPaint.Light(Color.DarkBlue, 100);

        /// <summary>
        /// banner color in Green
        /// </summary>
        public static Color InsertBandColor = Color.Green;

        /// <summary>
        /// parent for contained wizard dialogs for bands and markers
        /// make sure that this is updated for all instances
        /// </summary>
        public static Form ParentFormForWizards = null;

        /// <summary>
        /// general panel - base for split container below
        /// </summary>
        private Panel generalPanel;

        /// <summary>
        /// split container to handle tab control and elements
        /// </summary>
        private SplitContainer splitContainer;

        /// <summary>
        /// tab control to handle harmonics wizard 
        /// </summary>
        private TabControl tabControl;

        /// <summary>
        /// tab page control for harmonics wizard
        /// </summary>
        private TabPageEx tabPageHarmonics;

        /// <summary>
        /// control for all amplitude related tasks for band wizard
        /// </summary>
        private BMWizardControl tabPageHarmonicsBandWizardControl;

        /// <summary>
        /// control for all harmonic-generation related tasks
        /// </summary>
        private BMWizardHarmonicControl elementWizardHarmonicControl;

        /// <summary>
        /// basic panel containing the comboboxes etc. 
        /// </summary>
        private Panel elementPanel;

        /// <summary>
        /// combobox for fundamental band selection
        /// </summary>
        private ComboBoxEdit baseCombobox;

        /// <summary>
        /// label for fundamental band combobox
        /// </summary>
        private Label lbBaseCombobox;

        /// <summary>
        /// combobox for insert band
        /// </summary>
        private ComboBoxEdit insertCombobox;

        /// <summary>
        /// label for insert band combobox
        /// </summary>
        private Label lbInsertCombobox;

        private Button closeButton;

        private IConfig config;

        /// <summary>
        /// fundamental band assigned to this wizard form
        /// </summary>
        private CInspectraBand callingBand;
        private InspectraBandTableControl bandControl;

        /// <summary>
        /// fundamental marker assigned to this wizard form
        /// </summary>
        private CInspectraMarker callingMarker;
        private InspectraMarkerTableControl markerControl;

        /// <summary>
        /// wizard mode, band or marker generation
        /// </summary>
        private WizardFormMode wizardMode;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// constructor 
        /// </summary>
        internal BMWizardForm(CInspectraBand callingBand,
            InspectraBandTableControl bandControl,
            CInspectraMarker callingMarker,
            InspectraMarkerTableControl markerControl,
            WizardFormMode wizardMode,
            IConfig config)
        {
            InitializeComponent();
            
            // The mode must be set before InitControls, because SetLabels inside it reads
            // WizardMode.
            this.wizardMode = wizardMode;
            InitIconAndFormText();
            this.config = config;
            // This runs before InitFields, so the band control is passed in because the field is
            // still null at this point.
            InitControls(bandControl);
            InitFields(bandControl, callingBand, markerControl, callingMarker);
            InitEvents();

            // initialize comboboxes
            InitComboboxes(callingBand, null, callingMarker, null, true);
            // Button states are refreshed only after the comboboxes have a selection.
            tabPageHarmonicsBandWizardControl.UpdateButtonsState(); 
        }

        private void InitIconAndFormText()
        {
            if (this.wizardMode == WizardFormMode.None)
            {
                //do not set text
                return;
            }

            if (this.wizardMode == WizardFormMode.Band)
            {
                this.Text = Properties.Resources.BandGenerationWizard;
                this.Icon = Properties.Resources.bands;
            }
            else if (this.wizardMode == WizardFormMode.Marker)
            {
                this.Text = Properties.Resources.MarkerGenerationWizard;
                this.Icon = Properties.Resources.markerIcon;
            }
        }

        private void InitFields(InspectraBandTableControl bandControl, CInspectraBand callingBand,
            InspectraMarkerTableControl markerControl, CInspectraMarker callingMarker)
        {
            this.bandControl = bandControl;
            this.callingBand = callingBand;
            this.markerControl = markerControl;
            this.callingMarker = callingMarker;
        }

        /// <summary>
        /// method to create and configure all controls and wizard dialogs
        /// </summary>
        private void InitControls(InspectraBandTableControl bandControl)
        {
            generalPanel = new Panel();
            generalPanel.Dock = DockStyle.Fill;
            this.Controls.Add(generalPanel);

            int closeButtonPanelHeight = 50;

            // initialize SplitContainer
            splitContainer = new SplitContainer();
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Orientation = Orientation.Horizontal;
            // The height here is the default one, not the final one. FixedPanel.Panel2 then keeps
            // the 50 px button strip fixed when the form is resized.
            splitContainer.SplitterDistance = splitContainer.Height - closeButtonPanelHeight;
            splitContainer.FixedPanel = FixedPanel.Panel2;
            splitContainer.IsSplitterFixed = true;
            generalPanel.Controls.Add(splitContainer);

            // element panel stuff
            int elementPanelHeight = 90;
            elementPanel = new Panel();
            elementPanel.Height = elementPanelHeight;
            baseCombobox = new ComboBoxEdit();
            baseCombobox.Properties.TextEditStyle = TextEditStyles.DisableTextEditor; // readonly mode
            baseCombobox.Width = 250;
            baseCombobox.ForeColor = CurrentBandColor;
            baseCombobox.Properties.HotTrackItems = true;
            lbBaseCombobox = new Label();
            lbBaseCombobox.Width = 125;
            lbBaseCombobox.ForeColor = CurrentBandColor;
            insertCombobox = new ComboBoxEdit();
            insertCombobox.Properties.TextEditStyle = TextEditStyles.DisableTextEditor; // readonly mode
            insertCombobox.Width = 250;
            insertCombobox.ForeColor = InsertBandColor;
            insertCombobox.Properties.HotTrackItems = true;
            lbInsertCombobox = new Label();
            lbInsertCombobox.Width = 125;
            lbInsertCombobox.ForeColor = InsertBandColor;
            elementPanel.Controls.Add(lbBaseCombobox);
            elementPanel.Controls.Add(baseCombobox);
            elementPanel.Controls.Add(lbInsertCombobox);
            elementPanel.Controls.Add(insertCombobox);
            baseCombobox.TabIndex = 0;
            insertCombobox.TabIndex = 1;
            lbBaseCombobox.Location = new Point(20, 18);
            baseCombobox.Location = new Point(150, 16);
            lbInsertCombobox.Location = new Point(20, 51);
            insertCombobox.Location = new Point(150, 49);
            // Width 0 means no width limit. The height stays capped at 90 px.
            elementPanel.MaximumSize = new Size(0, elementPanelHeight);
            elementPanel.Dock = DockStyle.Top;

            // tab page stuff
            tabPageHarmonics = new TabPageEx();
            tabPageHarmonics.Title = Properties.Resources.Harmonics;
            tabControl = new TabControl();
            tabControl.PositionTop = true;
            tabControl.MediaPlayerDockSides = false;
            tabControl.OfficeDockSides = false;
            tabControl.ShowArrows = false;
            tabControl.ShowClose = false;
            tabControl.ShowDropSelect = false;
            tabControl.TextInactiveColor = SystemColors.ControlText;
            tabControl.TextTips = true;
            elementWizardHarmonicControl = new BMWizardHarmonicControl();

            // The wizard control gets the profile from the band control, so bandControl must not
            // be null.
            tabPageHarmonicsBandWizardControl = new BMWizardControl(this, elementWizardHarmonicControl, bandControl.Profile);

            tabControl.TabPages.Add(tabPageHarmonics);
            tabControl.SelectedIndex = 0;

            tabPageHarmonicsBandWizardControl.Dock = DockStyle.Fill;
            tabPageHarmonics.Controls.Add(tabPageHarmonicsBandWizardControl);

            TabControlStyle.Style(tabControl);

            tabControl.Dock = DockStyle.Fill;
            tabControl.BackColor = SystemColors.ButtonFace;

            // close button 
            closeButton = new Button();
            closeButton.Text = Resources.Close;
            closeButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            // Right-aligned with an 18 px margin. The anchor keeps it there when the form is
            // resized.
            closeButton.Location = new Point(splitContainer.Panel2.Width - 18 - closeButton.Width, 15);
            splitContainer.Panel2.Controls.Add(closeButton);

            // add controls to split container panels
            splitContainer.Panel1.Controls.Add(tabControl);
            // Added last, so it is docked first and takes the top 90 px; the tab control fills the
            // rest of Panel1.
            splitContainer.Panel1.Controls.Add(elementPanel);
            elementPanel.TabIndex = 0;
            tabControl.TabIndex = 1;

            SetLabels();
        }

        private void SetLabels()
        {
            if (this.WizardMode == WizardFormMode.None)
            {
                //no wizard form, return
                return;
            }

            if (this.WizardMode == WizardFormMode.Band)
            {
                lbInsertCombobox.Text = Properties.Resources.InsertBand + ":";
                lbBaseCombobox.Text = Properties.Resources.FundamentalBand + ":";
            }
            else if (this.WizardMode == WizardFormMode.Marker)
            {
                lbInsertCombobox.Text = Properties.Resources.InsertMarker + ":";
                lbBaseCombobox.Text = Properties.Resources.FundamentalMarker + ":";
            }
        }

        /// <summary>
        /// method to initialize all events
        /// </summary>
        private void InitEvents()
        {
            closeButton.Click += closeButton_Click;

            // comboboxed events
            insertCombobox.EditValueChanged += Combobox_EditValueChanged;
            baseCombobox.EditValueChanged += Combobox_EditValueChanged;
        }

        /// <summary>
        /// method to handle the event band is changed on base or insert combobox
        /// </summary>
        private void Combobox_EditValueChanged(object sender, EventArgs e)
        {
            if (this.WizardMode == WizardFormMode.Band)
            {
                // Each selection change repaints the table of the active mode. Mode None repaints
                // nothing.
                bandControl.InvalidateGridview();
            }
            else if (WizardFormMode.Marker == this.wizardMode)
            {
                markerControl.InvalidateGridview();
            }
        }

        /// <summary>
        /// event to close this dialog
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// get the wizard mode
        /// </summary>
        public WizardFormMode WizardMode
        {
            get { return this.wizardMode; }
            set {
                if (this.wizardMode != value)
                {
                    this.wizardMode = value;
                    // Both lists are rebuilt for the new mode. Items from the previous mode are
                    // not found in them, so the fundamental falls back to the first item.
                    InitComboboxes(callingBand, this.InsertBand, callingMarker, this.InsertMarker, true);
                    tabPageHarmonicsBandWizardControl.UpdateButtonsState(); 
                    SetLabels();
                    InitIconAndFormText();
                    // Disables the form for mode None; otherwise it is enabled only when a
                    // fundamental exists.
                    DisableForm(this.WizardMode == WizardFormMode.None);
                }
            }
        }    

        /// <summary>
        /// the current fundamental band
        /// </summary>
        public CInspectraBand CurrentBand
        {
            // This is an as-cast, so it returns null in marker mode and for the bottom entry.
            get { return baseCombobox.SelectedItem as CInspectraBand; }
            set
            {
                // The early return avoids a needless grid invalidation. A value not in the list,
                // including null, clears the selection.
                if (baseCombobox.SelectedItem == value) return;
                if (baseCombobox.Properties.Items.Contains(value))
                    baseCombobox.SelectedItem = value;
                else
                    baseCombobox.SelectedItem = null;
                bandControl.InvalidateGridview();
            }
        }

        /// <summary>
        /// the current insert band
        /// </summary>
        public CInspectraBand InsertBand
        {
            get { return insertCombobox.SelectedItem as CInspectraBand; }
            set
            {
                // The insert list also holds the bottom string. A band not in the list clears the
                // selection instead of selecting the bottom entry.
                if (insertCombobox.SelectedItem == value) return;

                if (insertCombobox.Properties.Items.Contains(value))
                    insertCombobox.SelectedItem = value;
                else
                    insertCombobox.SelectedItem = null;
                bandControl.InvalidateGridview();
            }
        }

        /// <summary>
        /// the current fundamental marker
        /// </summary>
        public CInspectraMarker CurrentMarker
        {
            // This returns null in band mode, because the items there are bands.
            get { return baseCombobox.SelectedItem as CInspectraMarker; }
            set
            {
                if (baseCombobox.SelectedItem == value) return;
                if (baseCombobox.Properties.Items.Contains(value))
                    baseCombobox.SelectedItem = value;
                else
                    baseCombobox.SelectedItem = null;
                markerControl.InvalidateGridview();
            }
        }

        /// <summary>
        /// the current insert marker
        /// </summary>
        public CInspectraMarker InsertMarker
        {
            get { return insertCombobox.SelectedItem as CInspectraMarker; }
            set
            {
                if (insertCombobox.SelectedItem == value) return;

                if (insertCombobox.Properties.Items.Contains(value))
                    insertCombobox.SelectedItem = value;
                else
                    insertCombobox.SelectedItem = null;
                markerControl.InvalidateGridview();
            }
        }

        public IConfig Config { get { return config; } }

        public BindingList<CInspectraBand> Bands { get { return this.bandControl.Bands; } }

        public BindingList<CInspectraMarker> Markers { get { return this.markerControl.Markers; } }

        internal InspectraBandTableControl BandControl { get { return this.bandControl; } }

        internal InspectraBandTableControl MarkerControl { get { return this.bandControl; } }

        /// <summary>
        /// disable/enable form
        /// </summary>
        /// <param name="disable"></param>
        public void DisableForm(bool disable)
        {
            // Only Panel1 (combos and tabs) is affected, so the close button in Panel2 stays
            // usable. Panel1 is enabled only when not forced off and the active mode has a
            // fundamental; mode None passes both mode checks.
            splitContainer.Panel1.Enabled = !disable &&
                (WizardMode != WizardFormMode.Band || CurrentBand != null) &&
                (WizardMode != WizardFormMode.Marker || CurrentMarker != null);
        }

        /// <summary>
        /// notify wizards of the profile change
        /// </summary>
        public void ProfileChanged()
        {
            tabPageHarmonicsBandWizardControl.ProfileChanged(bandControl.Profile);

            // init comboboxes
            ReInitComboboxes(true);
            bandControl.InvalidateGridview();
            markerControl.InvalidateGridview();
        }

        /// <summary>
        /// notify wizards of a change in the bands collection.
        /// </summary>
        public void BandsChanged()
        {
            BandsChanged(false);
        }

        /// <summary>
        /// notify wizards of a change in bands collection.
        /// </summary>
        /// <param name="initMode">whether will use init mode or not for the comboboxes change</param>
        public void BandsChanged(bool initMode)
        {
            // Rebuilds both lists from the collections and keeps the current items where they
            // still exist.
            ReInitComboboxes(initMode);

            // The lists were rebuilt above. Clearing and then restoring both selections forces
            // EditValueChanged on each combobox, so dependent views refresh for the same items.
            object baseItem = baseCombobox.SelectedItem;
            object insertItem = insertCombobox.SelectedItem;
            baseCombobox.SelectedItem = null;
            insertCombobox.SelectedItem = null;
            baseCombobox.SelectedItem = baseItem;
            insertCombobox.SelectedItem = insertItem;

            bandControl.InvalidateGridview();
        }

        /// <summary>
        /// notify wizards of a change in the markers collection.
        /// </summary>
        public void MarkersChanged()
        {
            MarkersChanged(false);
        }

        /// <summary>
        /// notify wizards of a change in markers collection.
        /// </summary>
        /// <param name="initMode">whether will use init mode or not for the comboboxes change</param>
        public void MarkersChanged(bool initMode)
        {
            ReInitComboboxes(initMode);

            // Same reselect trick as in BandsChanged, here after the marker list is rebuilt.
            object baseItem = baseCombobox.SelectedItem;
            object insertItem = insertCombobox.SelectedItem;
            baseCombobox.SelectedItem = null;
            insertCombobox.SelectedItem = null;
            baseCombobox.SelectedItem = baseItem;
            insertCombobox.SelectedItem = insertItem;

            markerControl.InvalidateGridview();
        }

        /// <summary>
        /// update comboboxes from bands / marker collection and current items
        /// </summary>
        public void ReInitComboboxes(bool initMode)
        {
            InitComboboxes(CurrentBand, InsertBand, CurrentMarker, InsertMarker, initMode);
        }

        public string GetBottomInsertItemString()
        {
            // The text is built from resources on each call. It is compared by value when
            // selected, so each new string still matches the list entry.
            return "<" + Resources.AtTheBottom + ">";
        }

        /// <summary>
        /// initialize band and insert comboboxes with current value of bands collection
        /// </summary>
        private void InitComboboxes(CInspectraBand currentBand, CInspectraBand insertionBand, CInspectraMarker currentMarker, CInspectraMarker insertionMarker, bool initMode)
        {
            baseCombobox.Properties.Items.Clear();
            insertCombobox.Properties.Items.Clear();
            baseCombobox.SelectedItem = null;
            // Selections are cleared together with the items, so no stale item stays selected.
            insertCombobox.SelectedItem = null;
            if (this.wizardMode == WizardFormMode.Band)
            {
                // Both lists receive the same items in collection order, so an index in the base
                // list matches the same item in the insert list.
                foreach (CInspectraBand band in bandControl.Bands)
                {
                    baseCombobox.Properties.Items.Add(band);
                    insertCombobox.Properties.Items.Add(band);
                }
            }
            else if (this.wizardMode == WizardFormMode.Marker)
            {
                foreach (CInspectraMarker marker in markerControl.Markers)
                {
                    baseCombobox.Properties.Items.Add(marker);
                    insertCombobox.Properties.Items.Add(marker);
                }
            }
            // The "at the bottom" entry is added only to the insert list and always last. The
            // insert list therefore holds one more item than the base list, and insertion falls
            // back to this entry whenever no item is found.
            insertCombobox.Properties.Items.Add(GetBottomInsertItemString()); // add "at the bottom"
            if (this.WizardMode == WizardFormMode.Band)
            {
                int currentBandIndex = baseCombobox.Properties.Items.IndexOf(currentBand);
                // Setting null first makes the following assignment a real change, so
                // EditValueChanged fires and the grid is invalidated even when the same item is
                // selected again.
                baseCombobox.SelectedItem = null;
                // An index found by IndexOf is checked again by reference, so only the same band
                // object stays selected. Otherwise the first band is selected, or nothing when the
                // list is empty.
                baseCombobox.SelectedItem = (currentBandIndex >= 0 && baseCombobox.Properties.Items[currentBandIndex] == currentBand) ? currentBand :
                    (bandControl.Bands.Count > 0 ? bandControl.Bands[0] : null);

                int insertIndex = baseCombobox.Properties.Items.IndexOf(insertionBand);
                if (insertionBand == null || insertIndex < 0 || insertCombobox.Properties.Items[insertIndex] != insertionBand)
                {
                    insertionBand = null;

                    // calculate insert band
                    // only when necessary
                    // initial mode or if maximum band number is equal or larger than current band count
                    // insert takes place before active profile's or calling band
                    // del will be added if necessary
                    if (initMode || (bandControl.Profile != null && bandControl.Bands.Count >= bandControl.Profile.CurrentMaximumNumberOfBands))
                    {
                        // The default insert position is the item after the fundamental. Example:
                        // with 3 bands and the fundamental at index 2, index 3 is not below the
                        // base count of 3, so insertion goes to the bottom.
                        int insertIndexCalc = baseCombobox.SelectedIndex + 1;
                        if (insertIndexCalc < baseCombobox.Properties.Items.Count)
                            insertionBand = baseCombobox.Properties.Items[insertIndexCalc] as CInspectraBand;
                    }
                }

                if (insertionBand != null)
                    insertCombobox.SelectedItem = insertionBand;
                else
                    insertCombobox.SelectedItem = GetBottomInsertItemString();
            }
            else if (this.wizardMode == WizardFormMode.Marker)
            {
                int currentMarkerIndex = baseCombobox.Properties.Items.IndexOf(currentMarker);
                baseCombobox.SelectedItem = null;
                baseCombobox.SelectedItem = (currentMarkerIndex >= 0 && baseCombobox.Properties.Items[currentMarkerIndex] == currentMarker) ? currentMarker :
                    (markerControl.Markers.Count > 0 ? markerControl.Markers[0] : null);

                int insertIndex = baseCombobox.Properties.Items.IndexOf(insertionMarker);
                if (insertionMarker == null || insertIndex < 0 || insertCombobox.Properties.Items[insertIndex] != insertionMarker)
                {
                    insertionMarker = null;

                    // calculate insert markers
                    // only when necessary
                    // initial mode or if maximum marker number is equal or larger than current marker count
                    // insert takes place before active profile's or calling marker
                    // del will be added if necessary
                    if (initMode || (markerControl.Markers.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfMarkers))
                    {
                        // The item after the fundamental marker, or the bottom entry when the
                        // fundamental is last.
                        int insertIndexCalc = baseCombobox.SelectedIndex + 1;
                        if (insertIndexCalc < baseCombobox.Properties.Items.Count)
                            insertionMarker = baseCombobox.Properties.Items[insertIndexCalc] as CInspectraMarker;
                    }
                }

                if (insertionMarker != null)
                    insertCombobox.SelectedItem = insertionMarker;
                else
                    insertCombobox.SelectedItem = GetBottomInsertItemString();
            }

            // This only disables the form, when there is no fundamental for the active mode or no
            // profile. It never enables it again; enabling happens through DisableForm(false).
            if (((this.WizardMode == WizardFormMode.Band) && CurrentBand == null)
                || (this.WizardMode == WizardFormMode.Marker) && CurrentMarker == null
                || bandControl.Profile == null)
            {
                DisableForm(true);
            }
        }

        /// <summary>
        /// method called by caller to reinit / reload band collection of control
        /// </summary>
        public void UpdateBandControl(int selectionStart = -1, int selectionCount = 0)
        {
            bandControl.ReloadBands();
            // Selection is applied only for a positive count; the default of 0 just reloads.
            if (selectionCount > 0)
                bandControl.SelectBands(selectionStart, selectionCount);
        }

        /// <summary>
        /// method called by caller to reinit / reload marker collection of control
        /// </summary>
        public void UpdateMarkerControl(int selectionStart = -1, int selectionCount = 0)
        {
            markerControl.ReloadMarkers();
            // Selection is applied only for a positive count; the default of 0 just reloads.
            if (selectionCount > 0)
                markerControl.SelectMarkers(selectionStart, selectionCount);
        }

        /// <summary>
        /// method to save all registry data of this wizard
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Settings are saved after the base handler, even when a handler has set e.Cancel.
            base.OnClosing(e);

            foreach (TabPageEx tabPage in tabControl.TabPages)
            {
                foreach (Control control in tabPage.Controls)
                {
                    // Only direct children of each tab page are asked to save; nested controls are
                    // not visited.
                    if (control is ISaveToRegistry)
                        (control as ISaveToRegistry).SaveToRegistry();
                }
            }
        }

        /// <summary>
        /// method to handle esc key while focus on this dialog
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is detected from WParam. Returning true consumes the key so it is not
            // processed further.
            if (msg.WParam.ToInt32() == (int)Keys.Escape)
            {
                // close
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }



        /// <summary>
        /// clean up any resources being used - deletes child controls etc.
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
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
        /// initialize all controls
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 325);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BMWizardForm";
            this.Text = "BandWizardForm";
            this.ResumeLayout(false);
        }

    #endregion
    }
}
