/*
 * Shows the bands of one spectrum profile in an editable grid with name, center and delta
 * expression, events and used-flag columns, bound directly to the profile's own BindingList.
 * InitAfterConfigIsAvailable must run before anything else: it stores the config, sets up the
 * static compiler that all instances share, and creates the expression and events editors that
 * later calls use without null checks. LoadBands then binds a profile, pushes it to the editors
 * and can recompile every band expression. Cell edits, header clicks, paste, move and delete all
 * write into the profile's bands. After that they refresh placeholders, notify any open wizard
 * form and raise Changed. While a paste or delete runs, the pastingOrDeleting flag makes the
 * per-cell and selection handlers step aside, and the bulk operation does one final refresh when
 * it ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Expressions;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Inspectra.Controls.Grid;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using qualelia.IoConfiguration;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
	/// <summary>
	/// Band configuration table shared between qualeliaQDaqPda configuration and qualeliaInspectra bandmapping configuration.
	/// Config object must be set via InitAfterConfigIsAvailable before this control is used.
	/// This class is part of the shared library project because this project is shared between the plugin
	/// cytaRio.Plugin and the jobmanager qualeliaDatCoordinator, because configuration must/should be identical.
	/// </summary>
	public class InspectraBandTableControl : UserControl, ICopyPasteHandler, ITableWithWizard, IChanged
    {
        /// <summary>
        /// Config passed to InitAfterConfigIsAvailable. It is used to reconfigure the shared
        /// compiler and is handed to the profile's band switch, remove and placeholder renumbering
        /// calls.
        /// </summary>
        private IConfig ioConfig;

        /// <summary>
        /// Editor for the events column. InitRepositoryItems creates it, so it stays null until
        /// InitAfterConfigIsAvailable has run, which is why the Profile setter and LoadNoBands
        /// check it.
        /// </summary>
        private EventsRepositoryItemButtonEdit eventsRepositoryItemButtonEdit;
        /// <summary>
        /// Expression editor for the center column, created once in InitRepositoryItems. Its button
        /// visibility is fixed by the editable flag in force at creation.
        /// </summary>
        private RepositoryItemExpressionEdit selectCenterFrequencyEdit;
        /// <summary>
        /// Expression editor for the delta column, created and configured the same way as the
        /// center editor.
        /// </summary>
        private RepositoryItemExpressionEdit selectDeltaFrequencyEdit;
        /// <summary>
        /// Static, so every instance shares it. The static constructor adds the alert icon first
        /// and the alarm icon second, which puts them at indices 0 and 1.
        /// </summary>
        public static ImageList BandEventsImageList;

        private DevExpress.Utils.ToolTipController toolTipController1;

        /// <summary>
        /// Shared by all instances and reconfigured on every SetAndGetExpressionCompiler call, so
        /// the profile and config of the latest caller apply to all. Null means compilation is
        /// skipped.
        /// </summary>
        private static CExpressionCompilerBase compiler;
        private InspectraSpectrumProfile profile;
        private InspectraEditableBandTableControl editableTableControl;
        private BMWizardWrapper bmWizardWrapper;
        /// <summary>
        /// Public delegate field, invoked with the profile as sender, not this control, after band
        /// names, order or count change.
        /// </summary>
        public EventHandler SpecialPlaceholdersUpdated;
        /// <summary>
        /// Only lets DecideOnNewRowVisibility show the bottom new-item row; a full profile still
        /// hides it.
        /// </summary>
        private bool newItemAtBottomAllowed;
        /// <summary>
        /// When false, InitAfterConfigIsAvailable makes every column read-only and hides the editor
        /// buttons, and the context menu disables its editing entries.
        /// </summary>
        private bool editable;
        /// <summary>
        /// InnerXml of the focused band, captured when the events popup opens and compared when it
        /// closes.
        /// </summary>
        private string xmlBeforeEventPopupShown;
        /// <summary>
        /// Set when a name edit is validated and cleared once CellValueChanged has recompiled all
        /// bands. This way the recompile sees the new name already stored in the band.
        /// </summary>
        private bool recompileAfterValidate;
        private MouseEventArgs tempMouseEventArgs;
        /// <summary>
        /// True while edit_MouseUp is attached to an editor. Whichever comes first, the first
        /// mouse-up or the editor hiding, detaches the handler exactly once.
        /// </summary>
        private bool bEditorEventHandlerPresent;
        /// <summary>
        /// Set for the whole of Paste and DeleteCurrentBands so the focus, selection and
        /// cell-change handlers don't react to each intermediate row change.
        /// </summary>
        private bool pastingOrDeleting;
        /// <summary>
        /// The replace dialog currently open, or null. OnReplaceFormClose clears it only if the
        /// closing form is this one.
        /// </summary>
        private ReplaceForm replaceForm;

        private System.ComponentModel.IContainer components;
        protected DevExpress.XtraGrid.GridControl gridBands;
        protected DevExpress.XtraGrid.Views.Grid.GridView viewBands;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colCenterFreq;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaFreq;
        private DevExpress.XtraGrid.Columns.GridColumn colEvents;
        private DevExpress.XtraGrid.Columns.GridColumn colUseBand;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit testing;

        /// <summary>
        /// Row handle that RowStyle paints green regardless of IsUsed; -1 means none. RowStyle only
        /// looks at handles &gt;= 0, so -1 never matches.
        /// </summary>
        private int rowHandleInGreenColorTemp = -1;

        /// <summary>
        /// Parameterless delegate used with BeginInvoke to run UpdateExternalButtons after the
        /// current grid event has finished.
        /// </summary>
        private delegate void InvokeDelegate();

        /// <summary>
        /// Without an editable wrapper, UpdateExternalButtons does nothing because
        /// editableTableControl stays null.
        /// </summary>
        public InspectraBandTableControl()
        {
            InitializeComponent();

            AdditionalInitialize();
        }

        /// <summary>
        /// The wrapper receives move, delete and wizard button states through UpdateExternalButtons
        /// whenever focus, selection or bands change.
        /// </summary>
        public InspectraBandTableControl(InspectraEditableBandTableControl editableTableControl)
        {
            this.editableTableControl = editableTableControl; 
            InitializeComponent();

            AdditionalInitialize();
        }

        /// <summary>
        /// Fills the shared image list once per process with 24-bit images at 16 by 16, with
        /// magenta as the transparent colour.
        /// </summary>
        static InspectraBandTableControl()
        {
            BandEventsImageList = new ImageList();
            BandEventsImageList.ColorDepth = ColorDepth.Depth24Bit;
            BandEventsImageList.TransparentColor = System.Drawing.Color.Magenta;
            BandEventsImageList.ImageSize = new Size(16, 16);

            Icon alertEventIcon = Resources.AlertEvent;
            Icon alarmEventIcon = Resources.AlarmEvent;

            BandEventsImageList.Images.Add(alertEventIcon);
            BandEventsImageList.Images.Add(alarmEventIcon);
        }

        /// <summary>
        /// Returns null while the grid is bound to anything other than a BindingList of bands, for
        /// example before any load. Callers that use Count need a load first.
        /// </summary>
        public BindingList<CInspectraBand> Bands
        {
            get { return gridBands.DataSource as BindingList<CInspectraBand>; }
        }

        /// <summary>
        /// Setting the profile also passes it to the events editor when that editor exists. It does
        /// not rebind the grid; LoadBands does that.
        /// </summary>
        public InspectraSpectrumProfile Profile
        {
            get
            {
                return profile;
            }
            set
            {
                profile = value;
                if (eventsRepositoryItemButtonEdit != null)
                {
                    eventsRepositoryItemButtonEdit.Profile = value;
                }
            }
        }

        public BMWizardWrapper BMWizardWrapper
        {
            set
            {
                bmWizardWrapper = value;
            }
            get { return bmWizardWrapper; }
        }

        /// <summary>
        /// Only hides the button; passing false leaves it as it is. Must be called after
        /// InitAfterConfigIsAvailable, because the events editor is created there and is used
        /// without a null check.
        /// </summary>
        public void setHideEventsButton(bool hideEventsButton)
        {
            if (hideEventsButton)
            {
                HideEventsButtonNow();
            }
        }

        private void HideEventsButtonNow()
        {
            eventsRepositoryItemButtonEdit.HideButton();
        }

        /// <param name="newItemAtBottom">
        /// If true, new items can be inserted at bottom if wanted ("New Item allowed" row at bottom)
        /// </param>
        public void SetNewItemAtBottom(bool newItemAtBottom)
        {
            // Applied at once through DecideOnNewRowVisibility, which still hides the row when the
            // profile already holds its maximum number of bands.
            newItemAtBottomAllowed = newItemAtBottom;
            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Attaches the handlers the designer code does not set, and creates a tooltip controller
        /// for the events-cell hints.
        /// </summary>
        private void AdditionalInitialize()
        {
            viewBands.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(viewBands_RowStyle);

            // The designer code never assigns components, so a container is created here. It owns
            // the tooltip controller, and Dispose releases it.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            toolTipController1 = new DevExpress.Utils.ToolTipController(components);

            gridBands.ToolTipController = toolTipController1;
            toolTipController1.GetActiveObjectInfo += toolTipController1_GetActiveObjectInfo;

            viewBands.CustomDrawRowIndicator += viewBands_CustomDrawRowIndicator;
            // Overrides the designer's false, so a cell editor opens with its text fully selected.
            viewBands.OptionsBehavior.AutoSelectAllInEditor = true;
            viewBands.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;

            viewBands.MouseDown += new System.Windows.Forms.MouseEventHandler(viewBands_MouseDown);
            viewBands.HiddenEditor += new EventHandler(viewBands_HiddenEditor);

            viewBands.SelectionChanged += new SelectionChangedEventHandler(viewBands_SelectionChanged);
            viewBands.FocusedRowChanged += new FocusedRowChangedEventHandler(viewBands_FocusedRowChanged);
            viewBands.CellValueChanging += new CellValueChangedEventHandler(viewBands_CellValueChanging);
            viewBands.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(viewBands_CellValueChanged);
            viewBands.ValidatingEditor += new BaseContainerValidateEditorEventHandler(viewBands_ValidatingEditor);
            repositoryItemCheckEdit.CheckedChanged += new EventHandler(repositoryItemCheckEdit_CheckedChanged);

            viewBands.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(viewBands_PopupMenuShowing);

            viewBands.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(viewBands_InitNewRow);
            viewBands.LostFocus += new EventHandler(viewBands_LostFocus);
            viewBands.KeyDown += new KeyEventHandler(viewBands_KeyDown);
            viewBands.ShownEditor += new EventHandler(viewBands_ShownEditor);

            // newItemAtBottomAllowed is still false here, so the grid starts without a new-item
            // row until SetNewItemAtBottom(true) is called.
            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Creates the shared compiler on the first call only, then on every call reapplies band
        /// filter functions, the bands input filter, the io configuration and the profile. For
        /// example, LoadBands(p, true) leaves compiler.Profile equal to p for all instances, while
        /// InitAfterConfigIsAvailable leaves it null.
        /// </summary>
        public static CExpressionCompilerBase SetAndGetExpressionCompiler(IConfig ioconfig, InspectraSpectrumProfile profile)
        {
            if (compiler == null)
            {
                compiler = ioconfig.CreateCompiler(false);
            }
            compiler.FilterFunctions = CBandsAndMarkersFunctions.Instance;
            compiler.InputFilter = InspectraSpectrumProfile.InputFilterBands;
            compiler.UpdateIoConfiguration(ioconfig, true);
            compiler.Profile = profile;
            return compiler;
        }

        /// <summary>
        /// Drops the shared compiler. The next SetAndGetExpressionCompiler builds a new one, and
        /// until then every CompileExpressions overload returns without compiling.
        /// </summary>
        public static void RemoveExpressionCompiler()
        {
            compiler = null;
        }

        /// <summary>
        /// shortcut for all three components of InspectraBandTableControl (this, selectCenterFrequencyEdit, selectDeltaFrequencyEdit)
        /// </summary>
        /// <param name="profile"></param>
        public void UpdatePlaceholders(InspectraSpectrumProfile profile)
        {
            selectCenterFrequencyEdit.Profile = profile;
            selectDeltaFrequencyEdit.Profile = profile;
            eventsRepositoryItemButtonEdit.Profile = profile;
            // Raised after all three editors have the new profile, so handlers see the updated
            // placeholder sources.
            SpecialPlaceholdersUpdated?.Invoke(profile, EventArgs.Empty);
        }

        /// <summary>
        /// The order matters. editable is stored before InitRepositoryItems because the expression
        /// editors read it for their buttons on creation, and the compiler is built first so it can
        /// be handed to all three editors.
        /// </summary>
        public void InitAfterConfigIsAvailable(IConfig config, bool editable)
        {
            this.editable = editable;

            this.ioConfig = config;
            compiler = SetAndGetExpressionCompiler(config, null);

            if (!editable)
            {
                // Makes every column read-only. Nothing in this method sets AllowEdit back to true
                // if a later call passes editable true.
                foreach (GridColumn col in viewBands.Columns)
                {
                    col.OptionsColumn.AllowEdit = false;
                }
            }

            // Creates the three editors only if they do not exist yet. A repeated call keeps the
            // existing editors and their first button visibility.
            InitRepositoryItems();
            if (!editable)
            {
                eventsRepositoryItemButtonEdit.HideButton();
            }
            else
            {
                eventsRepositoryItemButtonEdit.ShowButton();
            }
            eventsRepositoryItemButtonEdit.ExpressionCompiler = compiler;
            eventsRepositoryItemButtonEdit.GridView = viewBands;
            eventsRepositoryItemButtonEdit.Config = config;
            eventsRepositoryItemButtonEdit.Profile = null; // event handler registered before

            // The events editor calls this with true when its popup opens and with false when it
            // closes.
            eventsRepositoryItemButtonEdit.EventPopupShownHandler = EventPopupShown;

            selectCenterFrequencyEdit.ExpressionCompiler = compiler;
            selectCenterFrequencyEdit.Config = config;
            selectCenterFrequencyEdit.Profile = null; // event handler registered before

            selectDeltaFrequencyEdit.ExpressionCompiler = compiler;
            selectDeltaFrequencyEdit.Config = config;
            selectDeltaFrequencyEdit.Profile = null; // event handler registered before
        }

        /// <summary>
        /// Keeps an open wizard form disabled while the events popup is shown and enables it again
        /// when the popup closes. It raises Changed only if the focused band's XML differs before
        /// and after.
        /// </summary>
        private void EventPopupShown(bool shownTrueHiddenFalse)
        {
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null)
            {
                bmWizardWrapper.CurrentBMWizardForm.DisableForm(shownTrueHiddenFalse);
            }
            var band = viewBands.GetFocusedRow() as CInspectraBand;
            if (band != null)
            {
                // The document only serves as a factory for SaveToXml. Comparing the InnerXml
                // strings detects any change the band writes to XML, events included.
                var doc = new System.Xml.XmlDocument();

                if (shownTrueHiddenFalse)
                {
                    xmlBeforeEventPopupShown = band.SaveToXml(doc).InnerXml;
                }
                else
                {
                    var bandChangeCheck = band.SaveToXml(doc).InnerXml;
                    if (xmlBeforeEventPopupShown != bandChangeCheck)
                    {
                        // Closing the popup without altering anything leaves the strings equal, so
                        // no Changed is raised.
                        FireChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Creates each editor only when its field is null and registers it with the grid so the
        /// columns can use it. This makes the method safe to repeat.
        /// </summary>
        private void InitRepositoryItems()
        {
            if (eventsRepositoryItemButtonEdit == null)
            {
                eventsRepositoryItemButtonEdit = new EventsRepositoryItemButtonEdit();
                eventsRepositoryItemButtonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
                eventsRepositoryItemButtonEdit.Appearance.BackColor = System.Drawing.Color.Gainsboro;
                gridBands.RepositoryItems.Add(eventsRepositoryItemButtonEdit);
                colEvents.ColumnEdit = eventsRepositoryItemButtonEdit;
            }

            if (selectCenterFrequencyEdit == null)
            {
                selectCenterFrequencyEdit = new RepositoryItemExpressionEdit();
                selectCenterFrequencyEdit.FilterFunctions = CBandsAndMarkersFunctions.Instance;
                selectCenterFrequencyEdit.ForbidDisablingFilterFunctions = true;
                colCenterFreq.ColumnEdit = selectCenterFrequencyEdit;

                // The two expression-editor buttons are shown only in editable mode. This is fixed
                // here on creation and not updated later.
                selectCenterFrequencyEdit.Buttons[0].Visible = editable;
                selectCenterFrequencyEdit.Buttons[1].Visible = editable;

                selectCenterFrequencyEdit.CompileAlways = true;
                gridBands.RepositoryItems.Add(selectCenterFrequencyEdit);
                // Restricts the editor to the same bands input filter that
                // SetAndGetExpressionCompiler gives the shared compiler.
                selectCenterFrequencyEdit.Init(InspectraSpectrumProfile.InputFilterBands, false);
                selectCenterFrequencyEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            }

            if (selectDeltaFrequencyEdit == null)
            {
                selectDeltaFrequencyEdit = new RepositoryItemExpressionEdit();
                selectDeltaFrequencyEdit.FilterFunctions = CBandsAndMarkersFunctions.Instance;
                selectDeltaFrequencyEdit.ForbidDisablingFilterFunctions = true;
                colDeltaFreq.ColumnEdit = selectDeltaFrequencyEdit;

                selectDeltaFrequencyEdit.Buttons[0].Visible = editable;
                selectDeltaFrequencyEdit.Buttons[1].Visible = editable;

                selectDeltaFrequencyEdit.CompileAlways = true;
                gridBands.RepositoryItems.Add(selectDeltaFrequencyEdit);
                selectDeltaFrequencyEdit.Init(InspectraSpectrumProfile.InputFilterBands, false);
                selectDeltaFrequencyEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            }
        }

        /// <summary>
        /// Configures the view to show all bands or only the used ones.
        /// </summary>
        /// <param name="showUsedBandsOnly">true if only used bands should be shown</param>
        public void OnlyShowUsedBands(bool showUsedBandsOnly)
        {
            // Filters rows on the IsUsed property and hides the checkbox column, since every
            // remaining row would show it checked. Passing false clears the filter and shows the
            // column again.
            if (showUsedBandsOnly)
            {
                viewBands.ActiveFilterString = "[IsUsed] = true";
                colUseBand.Visible = false;
            }
            else
            {
                viewBands.ActiveFilterString = string.Empty;
                colUseBand.Visible = true;
            }
        }

        /// <summary>
        /// Recompiles center and delta expressions of the bound bands against the current profile,
        /// then repaints. With no band list bound it only repaints.
        /// </summary>
        public void CompileAndInvalidate()
        {
            BindingList<CInspectraBand> listWithBands = gridBands.DataSource as BindingList<CInspectraBand>;
            if (listWithBands != null)
            {
                CompileExpressions(listWithBands, profile);
            }
            viewBands.Invalidate();
        }

        /// <summary>
        /// Compiles the expressions specified in one list of ExpressionInfo objects
        /// </summary>
        /// <param name="expressionInfosToCompile">list of infos to compile</param>
        public void CompileExpressions(List<ExpressionInfo> expressionInfosToCompile, InspectraSpectrumProfile profile)
        {
            if (compiler == null)
            {
                return;
            }

            if (compiler.Profile != profile)
            {
                compiler.Profile = profile; // profile could have been changed
            }

            foreach (ExpressionInfo expressionInfo in expressionInfosToCompile)
            {
                // All overloads pass the same two flags, so expressions from bands, markers and
                // events compile alike.
                compiler.CompileExpression(expressionInfo, false, true);
            }
        }

        /// <summary>
        /// Compiles the expressions found in several bands.
        /// For each band the center expression is compiled, and then the delta expression
        /// </summary>
        /// <param name="listWithBands">list of bands</param>
        public void CompileExpressions(BindingList<CInspectraBand> listWithBands, InspectraSpectrumProfile profile)
        {
            if (compiler == null)
            {
                return;
            }

            if (compiler.Profile != profile)
            {
                compiler.Profile = profile; // profile could have been changed
            }

            foreach (CInspectraBand band in listWithBands)
            {
                compiler.CompileExpression(band.CenterExpressionInfo, false, true);
                compiler.CompileExpression(band.DeltaExpressionInfo, false, true);
            }
        }

        /// <summary>
        /// Compiles the expressions found in several markers.
        /// </summary>
        /// <param name="listWithMarkers">list of markers</param>
        public void CompileExpressions(BindingList<CInspectraMarker> listWithMarkers, InspectraSpectrumProfile profile)
        {
            if (compiler == null)
            {
                return;
            }

            if (compiler.Profile != profile)
            {
                compiler.Profile = profile; // profile could have been changed
            }

            foreach (CInspectraMarker marker in listWithMarkers)
            {
                compiler.CompileExpression(marker.CenterExpressionInfo, false, true);
            }
        }


        /// <summary>
        /// Binds a fresh empty list and clears the profile, so the grid shows no rows. An open
        /// wizard form is told that the profile changed.
        /// </summary>
        public void LoadNoBands()
        {
            gridBands.DataSource = new BindingList<CInspectraBand>();
            if (eventsRepositoryItemButtonEdit != null)
            {
                eventsRepositoryItemButtonEdit.Bands = gridBands.DataSource as BindingList<CInspectraBand>;
            }

            // Going through the property also clears the events editor's profile.
            Profile = null;
            gridBands.RefreshDataSource();
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null) bmWizardWrapper.CurrentBMWizardForm.ProfileChanged();

            UpdateExternalButtons();
            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Reloads the current profile with compilation forced, for example after the config or
        /// placeholders changed.
        /// </summary>
        public void ReloadBands()
        {
            LoadBands(profile, true);
        }

        /// <summary>
        /// Needs InitAfterConfigIsAvailable first, because UpdateIntellisensePlaceholders uses the
        /// editors without null checks. A null profile falls back to LoadNoBands and locks the
        /// grid.
        /// </summary>
        public void LoadBands(InspectraSpectrumProfile profile, bool compileExpressions = false)
        {
            if (compileExpressions)
            {
                // Reconfigures the shared compiler for this profile only when compiling. Otherwise
                // the compiler keeps whatever profile the last caller set.
                SetAndGetExpressionCompiler(this.ioConfig, profile);
            }

            Profile = profile;

            UpdateIntellisensePlaceholders();
            if (profile != null)
            {
                // Binds the profile's own list rather than a copy, so every grid edit, added row
                // or removal changes profile.ProfileBands directly.
                gridBands.DataSource = profile.ProfileBands;
                if (eventsRepositoryItemButtonEdit != null)
                {
                    eventsRepositoryItemButtonEdit.Bands = gridBands.DataSource as BindingList<CInspectraBand>;
                }

                if (compileExpressions)
                {
                    CompileExpressions(profile.ProfileBands, profile);
                }

                gridBands.RefreshDataSource();

                // A previously locked grid becomes usable again as soon as a real profile is
                // loaded.
                SetLocked(false);
                DecideOnNewRowVisibility();
                UpdateExternalButtons();
            }
            else
            {
                // LoadNoBands sets Profile to null again and binds an empty list. The grid is then
                // disabled so nothing can be typed into it.
                LoadNoBands();
                SetLocked(true);
            }
        }

        /// <summary>
        /// Uses the order captions only when a profile is loaded and has OrderEnable set; with no
        /// profile the Hz captions are used.
        /// </summary>
        public void UpdateColumnNames()
        {
            if (profile == null || !profile.OrderEnable)
            {
                colCenterFreq.Caption = Resources.CenterFrequencyHz;
                colDeltaFreq.Caption = Resources.DeltaFrequencyHz;
            }
            else
            {
                colCenterFreq.Caption = Resources.CenterFrequencyOrder;
                colDeltaFreq.Caption = Resources.DeltaFrequencyOrder;
            }
        }

        /// <summary>
        /// Enables or disables the entire grid, covering scrolling and the context menu, not just
        /// editing.
        /// </summary>
        public void SetLocked(bool locked)
        {
            if (locked)
            {
                gridBands.Enabled = false;
            }
            else
            {
                gridBands.Enabled = true;
            }
        } //SetLocked

        #region Properties

        public event EventHandler Changed;

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Raised after any user change the control detects: cell edits, event popup changes,
        /// paste, move, delete and a confirmed maximum-band dialog.
        /// </summary>
        internal void FireChanged()
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Supplies a hint only for events cells of data rows. The hint shows the band's alerts
        /// text and alarms text on two lines.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this.gridBands) return;

            DevExpress.Utils.ToolTipControlInfo info = null;
            //Get the view at the current mouse position
            GridView view = this.gridBands.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null) return;
            //Get the view's element information that resides at the current position
            GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            //Display a hint for the events cells
            int rowHandle = hi.RowHandle;
            // GetDataSourceRowIndex is negative for the new-item row or for no row, and index >= 0
            // excludes those.
            int index = view.GetDataSourceRowIndex(rowHandle);
            if (hi.Column != null && hi.Column == this.colEvents && index >= 0)
            {
                // Indexes the bound list by data source index, not by row handle, because the
                // IsUsed filter can make the two differ.
                CInspectraBand band = (view.DataSource as BindingList<CInspectraBand>)[index];
                Point hitPoint = hi.HitPoint;
                Rectangle bounds = view.GetViewInfo().GetGridCellInfo(rowHandle, hi.Column).Bounds;
                //Determine whether the cursor resides over the cell
                if (bounds.Contains(hitPoint))
                {
                    //Create a unique object that identifies the hovered cell
                    string SuperTip = hi.HitTest.ToString() + hi.RowHandle.ToString();
                    string toolTip = band.DefinedAlertsString + "\n" + band.DefinedAlarmsString;
                    //Initialize the ToolTipControlInfo object
                    info = new DevExpress.Utils.ToolTipControlInfo(SuperTip, toolTip);
                    e.Info = info;
                }
            }
        }

        /// <summary>
        /// Deferred with BeginInvoke so the button states are computed after the grid has finished
        /// moving focus. The call is skipped before the window handle exists, because BeginInvoke
        /// would throw, and during paste or delete.
        /// </summary>
        private void viewBands_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (IsHandleCreated && !pastingOrDeleting)
            {
                this.BeginInvoke(new InvokeDelegate(UpdateExternalButtons));
            }
        }

        /// <summary>
        /// Commits a half-typed band name when the grid loses focus, so the name isn't left only in
        /// the editor.
        /// </summary>
        private void viewBands_LostFocus(object sender, System.EventArgs e)
        {
            if (viewBands.FocusedColumn == colName)
            {
                viewBands.CloseEditor();
            }
        }

        /// <summary>
        /// Paste and delete refresh the buttons once when they finish, so per-row selection changes
        /// are ignored while they run.
        /// </summary>
        private void viewBands_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (pastingOrDeleting)
            {
                return;
            }
            UpdateExternalButtons();
        }

        /// <summary>
        /// Runs on every keystroke. For the name column it keeps IsUsed in step with the text: a
        /// non-empty name sets IsUsed true and an empty one sets it false. Typing "A" into the
        /// empty name of an unused band turns it used, and deleting the last character turns it
        /// unused.
        /// </summary>
        private void viewBands_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == colUseBand)
            {
                //The calculated "Color" field has to be updated. It will show the row in light green
                viewBands.RefreshRow(e.RowHandle);
            }
            else if (e.Column == colName)
            {
                if (pastingOrDeleting)
                {
                    return;
                }
                // Acts only when the changing row is the focused one and it has a value, so the
                // edit belongs to the active editor.
                bool valueChanged = (viewBands.FocusedValue != null) && viewBands.FocusedRowHandle == e.RowHandle;
                if (valueChanged)
                {
                    int index = viewBands.GetDataSourceRowIndex(e.RowHandle);

                    // check if after editing the band name there is something in it. If so: IsUsed must be set
                    //->New name -> Set IsUsed to true.
                    //->Name cleared -> Set IsUsed to false (Unused)
                    BindingList<CInspectraBand> worklist = viewBands.DataSource as BindingList<CInspectraBand>;
                    // The index bounds check also covers the new-item row, whose data source index
                    // is negative.
                    if (index >= 0 && worklist.Count > index)
                    {
                        CInspectraBand iBand = worklist[index];
                        bool wasUsedCheck = iBand.IsUsed;
                        if (!string.IsNullOrEmpty(e.Value as string))
                        {
                            iBand.IsUsed = true;
                        }
                        else
                        {
                            iBand.IsUsed = false;
                        }
                        // The editor is cycled only when IsUsed actually flips, so ordinary typing
                        // is not disturbed.
                        if (wasUsedCheck != iBand.IsUsed)
                        {
                            // HideEditor and ShowEditor replace the editor, so caret position and
                            // selection are saved first and restored afterwards.
                            var te1 = viewBands.ActiveEditor as TextEdit;
                            var gui_cachedStart = te1.SelectionStart;
                            var gui_cachedlength = te1.SelectionLength;
                            viewBands.HideEditor();
                            // While UpdateCurrentRow commits the row, RowStyle paints it green
                            // whatever IsUsed is. Resetting to -1 right after restores normal
                            // colouring.
                            rowHandleInGreenColorTemp = e.RowHandle;
                            viewBands.UpdateCurrentRow();
                            rowHandleInGreenColorTemp = -1;
                            viewBands.ShowEditor();
                            var te2 = viewBands.ActiveEditor as TextEdit;
                            te2.EditValue = e.Value; // coloring of table messed the editor up
                            te2.SelectionStart = gui_cachedStart;
                            te2.SelectionLength = gui_cachedlength;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler used to close the editor when the checkbox state changes
        /// </summary>
        private void repositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            //If the editor calling this event is active,finish editing
            if (sender as BaseEdit != null)
            {
                // Closing the editor posts the checkbox value at once, so CellValueChanged
                // refreshes the row colour and raises Changed without waiting for the user to
                // leave the cell.
                viewBands.CloseEditor();
            }
        }

        /// <summary>
        /// Skipped during paste, which refreshes placeholders, compiles and raises Changed once at
        /// its end, and skipped when no profile is loaded.
        /// </summary>
        private void viewBands_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (pastingOrDeleting)
            {
                return;
            }
            if (profile == null)
            {
                return;
            }

            //doing this on each value change does not matter (still extremely fast)
            //in case band name was changed all special placeholders i.e. intellisense 
            //must be updated, so to prevent "forgetting" to update special
            //placeholders, this is done here, and we don't care whether the "name"
            //cell has really changed it's value
            if (e.Column == colName)
            {
                UpdatePlaceholders(profile);
                // Recompiles all bands only when ValidatingEditor flagged a name edit. The flag is
                // cleared so the next value change does not recompile again.
                if (recompileAfterValidate)
                {
                    CompileExpressions(this.Bands, profile);
                    recompileAfterValidate = false;
                }
                UpdateWizardBecauseBandsChanged();
            }
            // Refreshing the row re-runs RowStyle, so the green marking follows the changed IsUsed
            // or name at once.
            viewBands.RefreshRow(e.RowHandle);
            FireChanged();
        }

        /// <summary>
        /// Handles only the name cell of an existing data row. When a named band gets a different
        /// name, it builds the old-to-new placeholder ID map and asks whether references in the
        /// profile should be rewritten.
        /// </summary>
        private void viewBands_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (viewBands.FocusedColumn == colName && viewBands.FocusedRowHandle >= 0 && !viewBands.IsNewItemRow(viewBands.FocusedRowHandle))
            {
                CInspectraBand curBand = (CInspectraBand)viewBands.GetRow(viewBands.FocusedRowHandle);
                string curBandName = curBand.BandName;
                string newBandName = e.Value as string;
                // A band that had no name is renamed without a question.
                if (!string.IsNullOrEmpty(curBandName) && curBandName != newBandName)
                {
                    Dictionary<string, string> nameChanges = new Dictionary<string, string>();
                    FillNameChanges(nameChanges, curBand, curBandName, newBandName);

                    if (profile != null && profile.PlaceholderNameChangesRequired(nameChanges))
                    {
                        string message = String.Format(Resources.ReplaceBandPlaceholdersMessage, curBandName, newBandName);
                        string caption = Resources.ReplacePlaceholders;
                        // Answering No leaves existing references as they are; the rename itself
                        // still goes through.
                        if (DialogResult.Yes == MessageBox.Show(this.FindForm(), message, caption, MessageBoxButtons.YesNo))
                        {
                            profile.PerformPlaceholderNameChangesInProfile(nameChanges);
                        }
                    }
                }
                // Set for every validated name edit of a data row, even when the name did not
                // change.
                recompileAfterValidate = true;
            }
        }

        /// <summary>
        /// For each of the seven band placeholder kinds (center, delta, peak, peak frequency, RMS,
        /// peak phase, crest), it builds the ID for the old name with the third argument true and
        /// false. A mapping old ID to new ID is added only when those two results differ.
        /// </summary>
        private void FillNameChanges(Dictionary<string, string> nameChanges, CInspectraBand band, string oldValue, string newValue)
        {
            string oldIdCenter = BandPlaceholderDefinition.GetCenterBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetCenterBandId(band.Number, oldValue, false) != oldIdCenter)
            {
                nameChanges.Add(oldIdCenter, BandPlaceholderDefinition.GetCenterBandId(band.Number, newValue, true));
            }
            string oldIdDelta = BandPlaceholderDefinition.GetDeltaBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetDeltaBandId(band.Number, oldValue, false) != oldIdDelta)
            {
                nameChanges.Add(oldIdDelta, BandPlaceholderDefinition.GetDeltaBandId(band.Number, newValue, true));
            }
            string oldIdPeak = BandPlaceholderDefinition.GetPeakBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetPeakBandId(band.Number, oldValue, false) != oldIdPeak)
            {
                nameChanges.Add(oldIdPeak, BandPlaceholderDefinition.GetPeakBandId(band.Number, newValue, true));
            }
            string oldIdPeakFrequency = BandPlaceholderDefinition.GetPeakFrequencyBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetPeakFrequencyBandId(band.Number, oldValue, false) != oldIdPeakFrequency)
            {
                nameChanges.Add(oldIdPeakFrequency, BandPlaceholderDefinition.GetPeakFrequencyBandId(band.Number, newValue, true));
            }
            string oldIdRMS = BandPlaceholderDefinition.GetRMSBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetRMSBandId(band.Number, oldValue, false) != oldIdRMS)
            {
                nameChanges.Add(oldIdRMS, BandPlaceholderDefinition.GetRMSBandId(band.Number, newValue, true));
            }
            string oldIdPeakPhase = BandPlaceholderDefinition.GetPeakPhaseBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetPeakPhaseBandId(band.Number, oldValue, false) != oldIdPeakPhase)
            {
                nameChanges.Add(oldIdPeakPhase, BandPlaceholderDefinition.GetPeakPhaseBandId(band.Number, newValue, true));
            }
            string oldIdCrest = BandPlaceholderDefinition.GetCrestBandId(band.Number, oldValue, true);
            if (BandPlaceholderDefinition.GetCrestBandId(band.Number, oldValue, false) != oldIdCrest)
            {
                nameChanges.Add(oldIdCrest, BandPlaceholderDefinition.GetCrestBandId(band.Number, newValue, true));
            }

        }


        /// <summary>
        /// Paints used bands, plus the row temporarily forced during a name edit, light green.
        /// Negative handles such as the new-item row keep the default colour.
        /// </summary>
        private void viewBands_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            int rowHandle = e.RowHandle;
            if (rowHandle >= 0)
            {
                int index = viewBands.GetDataSourceRowIndex(rowHandle);
                if (index >= 0 && ((viewBands.DataSource as BindingList<CInspectraBand>)[index].IsUsed || rowHandleInGreenColorTemp == rowHandle))
                {
                    e.Appearance.BackColor = Color.LightGreen;
                }
            }
        }

        /// <summary>
        /// Fills a right-pointing triangle with corners top-left, middle-right and bottom-left of
        /// the bounds. For bounds (0,0,35,20) the points are (0,0), (35,10) and (0,20). Alpha 150
        /// lets the indicator background show through.
        /// </summary>
        private void DrawArrow(Rectangle bounds, Graphics graphics, Color color)
        {
            color = Color.FromArgb(150, color.R, color.G, color.B);
            using (GraphicsPath path = new GraphicsPath())
            {
                Point p2 = new Point(bounds.Right, (bounds.Top + bounds.Bottom) / 2);
                Point p3 = new Point(bounds.Left, bounds.Bottom);

                // create the arrow path from the three points
                path.AddLine(bounds.Location, p2);
                path.AddLine(p2, p3);
                path.AddLine(p3, bounds.Location);

                graphics.FillPath(new SolidBrush(color), path);
            }
        }

        /// <summary>
        /// Paints the row indicator in three steps. First the default background is drawn without
        /// text or image. Next the wizard's markers are added: an insert arrow on the new-item row,
        /// or a current-band fill and insert arrow on data rows. Last comes the band number.
        /// </summary>
        protected void viewBands_CustomDrawRowIndicator(object sender,
            DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            RectangleF clipBounds = e.Graphics.ClipBounds;
            // Rows outside the area being repainted are skipped entirely.
            if (!clipBounds.IntersectsWith(e.Bounds))
            {
                return;
            }

            GridView view = sender as GridView;
            if (view == null) return;
            // Clearing text and image makes the default painter draw only the background and
            // border.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (view.IsNewItemRow(e.RowHandle))
            {
                if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null && bmWizardWrapper.CurrentBMWizardForm.InsertBand == null)
                {
                    DrawArrow(e.Bounds, e.Graphics, BMWizardForm.InsertBandColor);

                    e.Handled = true;
                }
                // e.Handled is set only when the arrow is drawn. Otherwise the grid's own
                // indicator drawing also runs for the new-item row.
                return;
            }

            if (e.RowHandle < 0)
            {
                return;
            }
            CInspectraBand currentBand = (CInspectraBand)view.GetRow(e.RowHandle);
            if (currentBand == null)
            {
                return;
            }
            // Markers appear only while a wizard form exists and is enabled, so a wizard that the
            // events popup has disabled hides them.
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null && bmWizardWrapper.CurrentBMWizardForm.Enabled)
            {
                if (currentBand == bmWizardWrapper.CurrentBMWizardForm.CurrentBand)
                {
                    e.Graphics.FillRectangle(new SolidBrush(BMWizardForm.CurrentBandColor), e.Bounds);
                }
                if (currentBand == bmWizardWrapper.CurrentBMWizardForm.InsertBand)
                {
                    DrawArrow(e.Bounds, e.Graphics, BMWizardForm.InsertBandColor);
                }
            }

            // The text area starts 2 px lower and ends 4 px before the right edge. With the 35 px
            // indicator, a right-aligned number ends 31 px from the left.
            RectangleF drawRect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);

            // Shows the band's Number rather than its row position, so the used-only filter keeps
            // the real band numbers visible.
            UInt32 nValue = (uint)currentBand.Number;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(nValue.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), drawRect, format);
            e.Handled = true;
        }

        /// <summary>
        /// A click on the row indicator commits any open editor and posts the row before the
        /// selection changes. The event args are kept in tempMouseEventArgs.
        /// </summary>
        private void viewBands_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view.CalcHitInfo(e.X, e.Y).HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator)
            {
                //The row indicator is clicked. Stop editing.
                view.CloseEditor();
                view.UpdateCurrentRow();
            }
            tempMouseEventArgs = e;
        }

        /// <summary>
        /// The first editor shown after a Ctrl+V paste is closed again and its row changes
        /// cancelled, and the flag is reset. In other cases, when the sender is an editor,
        /// edit_MouseUp is attached so the first click selects all text.
        /// </summary>
        private void viewBands_ShownEditor(object sender, EventArgs e)
        {
            if (bPastedViaKeyboard)
            {
                bPastedViaKeyboard = false;
                viewBands.CancelUpdateCurrentRow();
                viewBands.CloseEditor();
                return;
            }
            var edit = sender as BaseEdit;
            if (edit != null)
            {
                edit.MouseUp += new MouseEventHandler(edit_MouseUp);
                bEditorEventHandlerPresent = true;
            }
        }

        /// <summary>
        /// Detaches the select-all handler if it is still attached, so it never stays on an editor
        /// that has been hidden.
        /// </summary>
        private void viewBands_HiddenEditor(object sender, EventArgs e)
        {
            var edit = sender as BaseEdit;
            if (bEditorEventHandlerPresent && edit != null)
            {
                bEditorEventHandlerPresent = false;
                edit.MouseUp -= new MouseEventHandler(edit_MouseUp);
            }
        }

        /// <summary>
        /// Detaches itself on the first mouse-up, so only that click selects all text and later
        /// clicks place the caret normally.
        /// </summary>
        private void edit_MouseUp(object sender, MouseEventArgs e)
        {
            BaseEdit edit = sender as BaseEdit;
            if (edit != null && bEditorEventHandlerPresent)
            {
                bEditorEventHandlerPresent = false;
                edit.MouseUp -= new MouseEventHandler(edit_MouseUp);
            }
            edit.SelectAll();
        }

        /// <summary>
        /// Header clicking: clicking a column header while a data row is focused copies that row's
        /// value down to the following rows. There is no handling for the center column.
        /// </summary>
        private void viewBands_MouseUp(object sender, MouseEventArgs e)
        {
            Point ppt = PointToClient(Control.MousePosition);

            GridHitInfo hitInfo = viewBands.CalcHitInfo(ppt);
            int row = viewBands.FocusedRowHandle;

            // Nothing happens without a focused data row, on the new-item row, while the cursor
            // shows a busy state, or for any button but the left one.
            if ((viewBands == null) || (row < 0) || viewBands.IsNewItemRow(row) ||
                (Cursor.Current != Cursors.Default) || (e.Button != System.Windows.Forms.MouseButtons.Left))
            {
                return;
            }

            CInspectraBand band = viewBands.GetRow(row) as CInspectraBand;

            bool shiftPressed = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

            if (hitInfo.InColumn)
            {
                if (hitInfo.Column == colName)
                {
                    // Name copying is delegated; holding Shift is passed on as its inverted flag.
                    HeaderClicking.HandleNameHeaderClicking(viewBands, row, colName, !shiftPressed, false);
                }
                else if (hitInfo.Column == colDeltaFreq)
                {
                    // Copies a clone of the focused delta expression downwards and compiles each
                    // copy. It stops at the end of the rows or, unless Shift is held, at the first
                    // band whose delta is neither empty nor "0". Example: focused row 1 and
                    // following deltas "", "0", "x" fill rows 2 and 3 and stop at 4.
                    ExpressionInfo infoToCopy = band.DeltaExpressionInfo;
                    CExpressionCompilerBase localCompiler = SetAndGetExpressionCompiler(this.ioConfig, profile);
                    while (band != null)
                    {
                        ++row;
                        band = viewBands.GetRow(row) as CInspectraBand;
                        if (band == null)
                        {
                            break;
                        }
                        if (!ReplaceExprAllowedByHeaderClicking(shiftPressed,
                                                         band.DeltaExpressionInfo.Expression))
                        {
                            break;
                        }
                        band.DeltaExpressionInfo = infoToCopy.Clone();
                        localCompiler.CompileExpression(band.DeltaExpressionInfo, false, true);
                    }
                }
                else if (hitInfo.Column == colEvents)
                {
                    // Copies alerts and alarms from the focused band downwards. Unless Shift is
                    // held, it stops at the first band that already has used events.
                    CInspectraBand referenceBand = band;
                    while (band != null)
                    {
                        ++row;
                        band = viewBands.GetRow(row) as CInspectraBand;
                        if (band == null)
                        {
                            break;
                        }
                        if (!shiftPressed && band.HasUsedEvents())
                        {
                            break;
                        }
                        band.CopyAlertsAndAlarmsFrom(referenceBand);
                    }
                }
                else if (hitInfo.Column == colUseBand)
                {
                    // Gives every following band the focused band's IsUsed value. There is no stop
                    // condition other than the end of the rows.
                    bool oldIsUsed = band.IsUsed;
                    while (band != null)
                    {
                        ++row;
                        band = viewBands.GetRow(row) as CInspectraBand;
                        if (band == null)
                        {
                            break;
                        }
                        band.IsUsed = oldIsUsed;
                    }
                }
                // Runs after any header click, so changes to bands that were not edited through
                // the grid become visible.
                gridBands.RefreshDataSource();
            }
        }

        /// <summary>
        /// determines whether header-clicking should replace an expression
        /// </summary>
        /// <param name="bIgnoreExistingValues"></param>
        /// <param name="expression"></param>
        public static bool ReplaceExprAllowedByHeaderClicking(bool bIgnoreExistingValues, string expression)
        {
            // Without the ignore flag only an empty expression or exactly "0" counts as
            // replaceable; "0.0" or " 0" do not.
            return (bIgnoreExistingValues || string.IsNullOrEmpty(expression) || expression == "0");
        }
        #endregion //Methods

        #region ICopyPasteHandler Members

        #region IOCopyPaste

        /// <summary>
        /// Defaults to checking whether any band exists at all.
        /// </summary>
        public bool CanCopy()
        {
            return CanCopy(true);
        }
        /// <summary>
        /// With true it only needs the bound list to be non-empty. With false at least one selected
        /// row must be a band, so a selection made only of the new-item row does not count.
        /// </summary>
        public bool CanCopy(bool copyAllTrueSelectedRowsFalse)
        {
            int[] selectedRows = viewBands.GetSelectedRows();
            int selectedCInspectraBands = Array.FindAll(selectedRows, x => viewBands.GetRow(x) is CInspectraBand)
                .Length;

            if (copyAllTrueSelectedRowsFalse)
            {
                return (Bands.Count > 0);
            }
            else
            {
                return (selectedCInspectraBands > 0);
            }
        }

        public void Copy(bool bSelectedRows)
        {
            // Lets the helper copy every column. For events cells of band rows, the callback
            // writes the band's events itself and returns true.
            GridCopyPasteHelper.Copy(viewBands, bSelectedRows, null, (sb, col, rowHandle) =>
            {
                if (col == colEvents)
                {
                    CInspectraBand band = viewBands.GetRow(rowHandle) as CInspectraBand;
                    if (band != null)
                    {
                        InspectraEventsSubControl.CopyEventsFromBandTable(band, sb);
                        return true;
                    }
                }
                return false;
            });
        }

        public void Copy()
        {
            Copy(false);
        }

        #endregion //IOCopyPaste

        #region IOPaste

        /// <summary>
        /// When focus is not on a data row, such as the new-item row, pasting would add bands, so
        /// it is refused once the profile's maximum is reached. Clipboard text and a loaded profile
        /// are required as well.
        /// </summary>
        public bool CanPaste()
        {
            if (!viewBands.IsDataRow(viewBands.FocusedRowHandle))
            {
                if (profile != null && Bands.Count >= profile.CurrentMaximumNumberOfBands)
                {
                    return false;
                }
            }


            if (!Clipboard.ContainsText())
            {
                return false;
            }

            return (profile != null);
        }

        public virtual void Paste()
        {
            Paste(true);
        }

        /// <summary>
        /// Reads tab-separated clipboard lines and writes one line per band row, starting at the
        /// focused row. It starts at the focused column when startOnSelectedCol is true, and at the
        /// first visible column otherwise.
        /// </summary>
        public virtual void Paste(bool startOnSelectedCol)
        {
            GridView gridView = viewBands;
            if (gridView == null)
            {
                return;
            }

            if (profile == null)
            {
                return;
            }

            if (!Clipboard.ContainsText())
            {
                return;
            }

            StringReader sr = new StringReader(Clipboard.GetText());

            // An invalid focused handle (int.MinValue) is replaced by the first row, so the paste
            // has a starting row.
            if (gridView.FocusedRowHandle == int.MinValue)
            {
                gridView.MoveFirst();
            }

            int row = gridView.FocusedRowHandle;
            int startColumn = 0;

            if ((gridView.FocusedColumn != null) && startOnSelectedCol)
            {
                startColumn = gridView.FocusedColumn.VisibleIndex;
            }

            List<GridColumn> copyCols = new List<GridColumn>();

            // GetVisibleColumn returns null past the last visible column, so the list holds the
            // visible columns from startColumn to the end. With five visible columns and
            // startColumn 2 these are indices 2, 3 and 4.
            for (int j = 0; j < gridView.Columns.Count; j++)
            {
                GridColumn gcCopy = gridView.GetVisibleColumn(startColumn + j);

                if (gcCopy != null)
                {
                    copyCols.Add(gcCopy);
                }
            }

            if (copyCols.Count == 0)
            {
                return;
            }

            //prevent frequent deleting- and creating of bands
            pastingOrDeleting = true;
            GridColumn[] myCols = copyCols.ToArray();
            // Attached only for the duration of the paste. The normal end and the exception path
            // both detach it.
            gridView.InvalidValueException += new InvalidValueExceptionEventHandler(view_InvalidValueException);
            bPasteAbort = false;
            bPasteFirstError = true;

            BindingList<CInspectraBand> listWithBandsWithPaste = new BindingList<CInspectraBand>();
            List<ExpressionInfo> listOfEventExpressions = new List<ExpressionInfo>();
            Dictionary<string, CInspectraBand> nameChanges = new Dictionary<string, CInspectraBand>();
            // Number of clipboard fields the events column takes up, which shifts the field
            // positions of the columns after it.
            int totalNrOfFieldsInEvents = InspectraEventsSubControl.GetNbFieldsToCopy();
            // Suppresses repainting during the row loop. Each exit path pairs it with EndUpdate.
            gridView.BeginUpdate();
            bool newRowAdded = false;

            // Stops at the end of the text or at the first empty line, so a trailing newline adds
            // no band.
            for (string line = sr.ReadLine(); line != null && line.Length > 0; line = sr.ReadLine())
            {
                // On the new-item row a real band is added while the profile is below its maximum.
                // Otherwise a message is shown and pasting stops, and the lines read so far remain
                // pasted.
                if (gridView.IsNewItemRow(row))
                {
                    if (Bands.Count < profile.CurrentMaximumNumberOfBands)
                    {
                        gridView.AddNewRow();
                        newRowAdded = true;
                    }
                    else
                    {
                        // Updating is resumed around the message box so the grid can repaint while
                        // the dialog is open.
                        gridView.EndUpdate();
                        MessageBox.Show(this,
                                        String.Format(Resources.MaxNbBandsReachedMessage,
                                                      profile.CurrentMaximumNumberOfBands),
                                        Resources.MaxNbBandsReachedCaption);
                        gridView.BeginUpdate();
                        break;
                    }
                }

                string[] strTab = line.Split('\t');

                for (int j = 0; j < myCols.Length; j++)
                {
                    // Read-only columns are skipped, except the events column. It is read-only in
                    // the designer but is filled by its own paste routine.
                    if (myCols[j].ReadOnly && myCols[j] != colEvents) continue;

                    CInspectraBand band = gridView.GetRow(row) as CInspectraBand;
                    if (band != null)
                    {
                        // Bands whose center or delta were touched are gathered for the final
                        // compile. A band pasted into both columns is listed twice.
                        if (myCols[j] == this.colCenterFreq || myCols[j] == this.colDeltaFreq)
                        {
                            listWithBandsWithPaste.Add(band);
                        }
                        // The field index is the column's visible index minus startColumn. When
                        // the events column lies inside the pasted range and before this column,
                        // its extra fields are added. For example, start 0, events at index 3 with
                        // 4 fields, and the used column at index 4 give field 4 + 3 = 7.
                        int copyRow = myCols[j].VisibleIndex - startColumn;
                        if (startColumn <= colEvents.VisibleIndex && colEvents.Visible && myCols[j].VisibleIndex > colEvents.VisibleIndex)
                        {
                            copyRow += totalNrOfFieldsInEvents - 1;
                        }
                        // A line with fewer fields leaves the remaining cells of that row
                        // unchanged.
                        if (copyRow < strTab.Length)
                        {
                            if (myCols[j] == colEvents)
                            {
                                // The events routine reports problems through the shared
                                // first-error and abort flags, and collects the expressions it
                                // creates for the final compile.
                                InspectraEventsSubControl.PasteEventsFromBandTable(strTab, copyRow, band, ref bPasteFirstError, ref bPasteAbort, true, colEvents, row, listOfEventExpressions);
                            }
                            else
                            {
                                try
                                {
                                    // Before a name is overwritten, the band is recorded under its
                                    // old non-empty name. Only the first band with a given old
                                    // name is kept.
                                    if (myCols[j] == colName)
                                    {
                                        //check in advance the stuff
                                        string oldBandName = gridView.GetRowCellValue(row, colName) as string;
                                        string newBandName = strTab[copyRow];
                                        if (oldBandName != newBandName && !string.IsNullOrEmpty(oldBandName))
                                        {
                                            if (!nameChanges.ContainsKey(oldBandName))
                                            {
                                                nameChanges.Add(oldBandName, viewBands.GetRow(row) as CInspectraBand);
                                            }
                                        }
                                    }
                                    // Row and column are remembered so view_InvalidValueException
                                    // can name them in its message.
                                    pasteRow = row;
                                    pasteColumn = myCols[j];
                                    // Expression columns hold ExpressionInfo objects, which are
                                    // updated in place rather than replaced through the grid.
                                    ExpressionInfo currentInfoValue = gridView.GetRowCellValue(row, myCols[j]) as ExpressionInfo;
                                    if (currentInfoValue != null)
                                    {
                                        currentInfoValue.Expression = strTab[copyRow]; // setting the string on the expressioninfo starts compilation, BandName too -> use order!!
                                    }
                                    else
                                    {
                                        gridView.SetRowCellValue(row, myCols[j], strTab[copyRow]); // string does
                                    }
                                }
                                catch (Exception)
                                {
                                    // On an unexpected exception the paste stops at once.
                                    // pastingOrDeleting is cleared and the BeginUpdate is
                                    // closed before returning.
                                    gridView.InvalidValueException -= new InvalidValueExceptionEventHandler(view_InvalidValueException);
                                    pastingOrDeleting = false;
                                    gridView.EndUpdate();
                                    return;
                                }
                            }
                            // An abort from the error dialog or from the events routine leaves the
                            // column loop here and the line loop just below.
                            if (bPasteAbort) break;
                        }
                    }
                }
                if (bPasteAbort) break;
                // Advances to the next row for the next clipboard line. An invalid handle
                // afterwards means there is no further row.
                gridView.MoveNext();
                row = gridView.FocusedRowHandle;
                if (row == int.MinValue) break;//end of table, stop pasting
            }

            gridView.InvalidValueException -= new InvalidValueExceptionEventHandler(view_InvalidValueException);
            pasteColumn = null;
            // After adding rows, moving focus away and back posts the last added row to the data
            // source.
            if (newRowAdded)
            {
                gridView.MovePrev();
                gridView.MoveNext();
            }

            ////compile if not compiled yet
            ////   but insert band placeholders now
            //*** final compilation happens here,
            //*** note: already a compiler inside of ExpressionEditor is compiling, but not all cases are covered by that obviously.
            //*** Expressions are compiled over and over until they remain unchanged
            //*** Initializing the compiler is necessary if, e.g. when pasting, the file configuration has changed
            //***    different channels are used in the pasted text, and more placeholders must be cleared
            //***  
            SetAndGetExpressionCompiler(this.ioConfig, profile);
            //profile had a placeholder of type band, possibly with different IDs: they are in listWithBandsWithPaste only
            Dictionary<string, string> finalNameChanges = new Dictionary<string, string>();
            // Builds placeholder ID mappings from each renamed band's old name to the name it
            // holds after the paste.
            foreach (KeyValuePair<string, CInspectraBand> kvp in nameChanges)
            {
                FillNameChanges(finalNameChanges, kvp.Value, kvp.Key, kvp.Value.BandName);
            }
            // All renames from one paste are confirmed with a single question, and No leaves the
            // references unchanged.
            if (profile.PlaceholderNameChangesRequired(finalNameChanges))
            {
                string message2 = Resources.ReplaceBandPlaceholdersMessage2;
                string caption = Resources.ReplacePlaceholders;
                if (DialogResult.Yes == MessageBox.Show(this.FindForm(), message2, caption, MessageBoxButtons.YesNo))
                {
                    profile.PerformPlaceholderNameChangesInProfile(finalNameChanges);
                }
            }
            // Touched bands are compiled first, then event expressions, both against the profile
            // the compiler was just set to.
            CompileExpressions(listWithBandsWithPaste, profile);
            CompileExpressions(listOfEventExpressions, profile);

            gridBands.RefreshDataSource();

            UpdateWizardBecauseBandsChanged();

            DecideOnNewRowVisibility();
            UpdateExternalButtons();

            UpdateIntellisensePlaceholders();
            FireChanged();
            // The flag is cleared before EndUpdate so that handlers triggered by the final repaint
            // run normally again.
            pastingOrDeleting = false;
            gridView.EndUpdate();
        }

        /// <summary>
        /// Row being pasted when the error handler runs. A negative value is reported as the new
        /// row.
        /// </summary>
        private int pasteRow;
        /// <summary>
        /// Column being pasted, or null outside a paste. With null the error handler shows no
        /// message.
        /// </summary>
        private GridColumn pasteColumn;
        /// <summary>
        /// Only the first invalid value of a paste shows a dialog; later ones are ignored without a
        /// message.
        /// </summary>
        private bool bPasteFirstError;
        /// <summary>
        /// Set by a Yes answer in the error dialog or by the events paste routine. It ends the
        /// paste loop.
        /// </summary>
        private bool bPasteAbort;

        /// <summary>
        /// Catches the InvalidValueException event of the grid view, 
        /// to display a customized message containing the column, row and type of error.
        /// Paste will be aborted by OnPaste.
        /// </summary>
        private void view_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // Shows a single message per paste naming column, row, value and error text, and a Yes
            // answer aborts the paste. Each invalid value is marked Ignore so the grid raises no
            // error of its own and the paste continues.
            if (bPasteFirstError)
            {
                bPasteFirstError = false;

                if (pasteColumn != null)
                {
                    string sRow = pasteRow < 0 ? Resources.NewRow : pasteRow.ToString();
                    // Updating is resumed while the dialog is open and suspended again afterwards,
                    // matching the BeginUpdate in Paste.
                    gridBands.EndUpdate();
                    bPasteAbort = (DialogResult.Yes ==
                        MessageBox.Show(this, String.Format(Resources.SignalGridPasteError, pasteColumn.Caption, sRow, e.Value != null ? e.Value.ToString() : "NULL", e.ErrorText), "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error));
                    gridBands.BeginUpdate();
                }
            }

            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.Ignore;
        }

        /// <summary>
        /// Set by Ctrl+V so that the editor the grid opens afterwards is closed again by
        /// viewBands_ShownEditor.
        /// </summary>
        private bool bPastedViaKeyboard;

        private void viewBands_KeyDown(object sender, KeyEventArgs e)
        {
            GridView gridView = sender as GridView;
            // Shortcuts act only while no editor is open, so inside a cell Ctrl+C and Ctrl+V keep
            // their usual text meaning.
            if (gridView != null && gridView.IsDefaultState)
            {
                if (e.KeyData == (Keys.Control | Keys.C))
                {
                    Copy(true);
                    e.Handled = true;
                }
                else if (e.KeyData == (Keys.Control | Keys.V))
                {
                    if (!gridView.OptionsBehavior.Editable)
                    {
                        return;
                    }

                    // Keyboard paste always begins at the first visible column, matching
                    // Paste(false), which ignores the focused column.
                    gridView.FocusedColumn = gridView.GetVisibleColumn(0);
                    bPastedViaKeyboard = true;
                    Paste(false);
                    e.Handled = true;
                }
            }

        }

        #endregion //IOPaste

        #endregion //ICopyPasteHandler Members

        #region rightclickmenu

        /// <summary>
        /// Builds the context menu. Move, delete, copy and paste are enabled only on a row menu,
        /// and read-only mode disables every editing entry. A menu for an empty area replaces the
        /// default one.
        /// </summary>
        private void viewBands_PopupMenuShowing(object sender,
            DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            bool gui_OnlyViewing = !editable;
            bool usedColumn = e.MenuType == GridMenuType.Row;
            if (e.MenuType == GridMenuType.User)
            {
                e.Menu = new GridViewMenu(viewBands);
            }

            DXMenuItem rowUpMenu = null;

            rowUpMenu = new DXMenuItem(Resources.MoveUp, MoveBandsUp, Resources.up16);
            e.Menu.Items.Add(rowUpMenu);
            // Moving needs editable mode, a movable selection and a right-click on a row; move
            // down uses the same rule.
            rowUpMenu.Enabled = (!gui_OnlyViewing && CanMoveCurrentBands(false)) && usedColumn;

            rowUpMenu = new DXMenuItem(Resources.MoveDown, MoveBandsDown, Resources.down16);
            e.Menu.Items.Add(rowUpMenu);
            rowUpMenu.Enabled = (!gui_OnlyViewing && CanMoveCurrentBands(true)) && usedColumn;


            rowUpMenu = new DXMenuItem(Resources.Delete, DeleteBands, Resources.remove);
            e.Menu.Items.Add(rowUpMenu);
            rowUpMenu.Enabled = (!gui_OnlyViewing && CanDeleteCurrentBands()) && usedColumn;

            // rowUpMenu has just been assigned, so the replace item starts a new menu group.
            bool beginGroup = rowUpMenu != null;

            Image menuItemIconReplace = Resources.replace16;
            Image menuItemIconCopy = Resources.copy16;
            Image menuItemIconPaste = Resources.paste16;
            Image menuItemIconWizard = SignalTreeImageList.List.Images[26];
            Image menuItemIconBandChannels = Resources.bands.ToBitmap();

            rowUpMenu = new DXMenuItem(Resources.GridReplace, new EventHandler(ReplacePopupHandler), menuItemIconReplace);
            rowUpMenu.BeginGroup = beginGroup;
            beginGroup = false;
            rowUpMenu.Enabled = !gui_OnlyViewing;
            e.Menu.Items.Add(rowUpMenu);

            rowUpMenu = new DXMenuItem("&" + Resources.CopyBands, OnCopyRows, menuItemIconCopy);
            e.Menu.Items.Add(rowUpMenu);
            rowUpMenu.Enabled = usedColumn && CanCopy(false);

            rowUpMenu = new DXMenuItem("&" + Resources.PasteBands, OnPasteRows, menuItemIconPaste);
            e.Menu.Items.Add(rowUpMenu);
            rowUpMenu.Enabled = usedColumn && !gui_OnlyViewing && CanPaste();

            rowUpMenu = new DXMenuItem(Resources.ConfigureMaximumBands, OnShowMaxNumberOfBandsDialog, menuItemIconWizard);
            rowUpMenu.BeginGroup = true;
            e.Menu.Items.Add(rowUpMenu);
            rowUpMenu.Enabled = (!gui_OnlyViewing) && bmWizardWrapper != null && profile != null;

            DXMenuItem convertHarmonicToBandWizardMenu = new DXMenuItem(Resources.SetFundamental, BandWizardCurrentBandHandler, Resources.blueSquare);
            // Null when the right-click was not on a band row, which disables the wizard entries
            // that depend on a band.
            CInspectraBand hitBand = viewBands.GetRow(e.HitInfo.RowHandle) as CInspectraBand;
            convertHarmonicToBandWizardMenu.Tag = hitBand;
            convertHarmonicToBandWizardMenu.BeginGroup = true;
            e.Menu.Items.Add(convertHarmonicToBandWizardMenu);
            // Setting the fundamental or the insert position needs an open wizard form, while
            // opening a wizard further down requires that none is open.
            convertHarmonicToBandWizardMenu.Enabled = (!gui_OnlyViewing) && hitBand != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null;

            DXMenuItem convertMarker2BandWizardInsertBandMenu = new DXMenuItem(Resources.SetInsertPosition, BandWizardInsertionBandHandler, Resources.greenArrow);
            convertMarker2BandWizardInsertBandMenu.Tag = hitBand;
            e.Menu.Items.Add(convertMarker2BandWizardInsertBandMenu);
            convertMarker2BandWizardInsertBandMenu.Enabled = (!gui_OnlyViewing) && hitBand != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null;

            rowUpMenu = new DXMenuItem(Resources.OpenWizard, WizardHandler, menuItemIconBandChannels);
            rowUpMenu.BeginGroup = true;
            rowUpMenu.Tag = viewBands.GetRow(e.HitInfo.RowHandle) as CInspectraBand;
            rowUpMenu.Enabled = (!gui_OnlyViewing) && rowUpMenu.Tag != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm == null && profile != null;
            e.Menu.Items.Add(rowUpMenu);

        }

        private void OnCopyRows(object sender, EventArgs e)
        {
            Copy(true);
        }

        private void OnPasteRows(object sender, EventArgs e)
        {
            Paste(false);
        }

        private void ReplacePopupHandler(object sender, EventArgs e)
        {
            // Opens a non-modal replace dialog owned by the parent form and centred over it. For a
            // parent at (100,100) of 800 by 600 and a 300 by 200 dialog, it is placed at (350,
            // 300).
            replaceForm = new ReplaceForm(viewBands, null);
            replaceForm.FormClosing += new FormClosingEventHandler(OnReplaceFormClose);
            ParentForm.AddOwnedForm(replaceForm);
            var currentParentLocation = ParentForm.Location;
            var currentParentSize = ParentForm.Size;
            replaceForm.Location = new Point(currentParentLocation.X + currentParentSize.Width / 2 - replaceForm.Width / 2, 
                    currentParentLocation.Y+currentParentSize.Height / 2 - replaceForm.Height / 2);
            replaceForm.Show();

        }

        /// <summary>
        /// Uses the sender when it is a ReplaceForm and the stored form otherwise. Ownership and
        /// the handler are removed, and the parent is activated again.
        /// </summary>
        private void OnReplaceFormClose(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ReplaceForm closingForm = sender as ReplaceForm ?? replaceForm;
            ParentForm.RemoveOwnedForm(closingForm);
            closingForm.FormClosing -= new FormClosingEventHandler(OnReplaceFormClose);
            if (replaceForm == closingForm)
                replaceForm = null;
            ParentForm.Activate();
        }

        #endregion //rightclickmenu

        #region intellisense

        /// <summary>
        /// Closes the editor, if active.
        /// </summary>
        public void CloseEditor()
        {
            viewBands.CloseEditor();
        }

        /// <summary>
        /// Same as UpdatePlaceholders without raising SpecialPlaceholdersUpdated. It needs the
        /// editors that InitAfterConfigIsAvailable creates.
        /// </summary>
        private void UpdateIntellisensePlaceholders()
        {
            //chanel info must be up to date for expression edit controls!
            selectCenterFrequencyEdit.Profile = profile;
            selectDeltaFrequencyEdit.Profile = profile;
            eventsRepositoryItemButtonEdit.Profile = profile;
        }

        #endregion //intellisense

        #region Grid-related stuff

        private void viewBands_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            // The new row is already in the bound list. With three bands, Count becomes 4 and the
            // new band gets Number 3. It also takes the profile's event mode and starts as used.
            CInspectraBand inspectraBand = (CInspectraBand)viewBands.GetRow(e.RowHandle);
            if (inspectraBand == null)
            {
                return;
            }

            inspectraBand.EventMode = profile.EventMode;
            inspectraBand.Number = Bands.Count - 1;
            inspectraBand.IsUsed = true;
            UpdateWizardBecauseBandsChanged();

            UpdateIntellisensePlaceholders();
            SpecialPlaceholdersUpdated?.Invoke(profile, EventArgs.Empty);
            // Adding a band can fill the profile, which hides the new-item row.
            DecideOnNewRowVisibility();
        }

        private void MoveBandsUp(object sender, EventArgs args)
        {
            MoveCurrentBandsUp();
        }

        private void MoveBandsDown(object sender, EventArgs args)
        {
            MoveCurrentBandsDown();
        }

        private void DeleteBands(object sender, EventArgs args)
        {
            DeleteCurrentBands();
        }

        /// <summary>
        /// Without permission the new-item row is never shown. With permission it is hidden once
        /// the bands reach the maximum (for example 32 bands with a maximum of 32) and shown at the
        /// bottom otherwise, including when no profile is loaded.
        /// </summary>
        public void DecideOnNewRowVisibility()
        {
            if (!newItemAtBottomAllowed)
            {
                viewBands.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
            }
            else
            {
                if (profile != null && profile.ProfileBands.Count >= profile.CurrentMaximumNumberOfBands)
                {
                    viewBands.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                }
                else
                {
                    viewBands.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
                }
            }
        }

        #endregion //Grid-related stuff

        #region Button-related Code

        /// <summary>
        /// Pushes move up, move down, delete and wizard availability to the wrapper control.
        /// Without a wrapper it does nothing.
        /// </summary>
        private void UpdateExternalButtons()
        {
            if (editableTableControl != null)
            {
                bool canMoveUp = CanMoveCurrentBands(false);
                bool canMoveDown = CanMoveCurrentBands(true);
                bool canDelete = CanDeleteCurrentBands();
                bool canOpenWizard = CanOpenWizard();

                editableTableControl.UpdateButtons(canMoveUp, canMoveDown, canDelete, canOpenWizard);
            }
        }

        /// <summary>
        /// Uses the selection only when it contains the focused row. Otherwise only the focused row
        /// counts. For example, selected rows {2,3} with focus on 5 yield {5}.
        /// </summary>
        private void GetSelectedAndFocusedRows(out int focusedRowHandle, out int[] selectedRows)
        {
            focusedRowHandle = viewBands.FocusedRowHandle;
            selectedRows = viewBands.GetSelectedRows();

            bool handleIsInSelected = false;
            foreach (int currentFocusedRow in selectedRows)
            {
                if (currentFocusedRow == viewBands.FocusedRowHandle)
                {
                    handleIsInSelected = true;
                    break;
                }
            }
            if (!handleIsInSelected)
            {
                selectedRows = new int[] { focusedRowHandle };
            }
        }

        /// <summary>
        /// True only when the focused row and every row in the effective selection are data rows
        /// with a band behind them.
        /// </summary>
        public bool CanDeleteCurrentBands()
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            if (selectedRows.Length == 0)
            {
                return false;
            }
            if (focusedRowHandle < 0)
            {
                return false;
            }
            if (viewBands.GetRow(focusedRowHandle) == null)
            {
                return false;
            }
            foreach (int currentRow in selectedRows)
            {
                if (currentRow < 0)
                {
                    return false;
                }
                if (viewBands.GetRow(currentRow) == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks band numbers rather than row positions. Moving up needs every Number above 0, and
        /// moving down needs Number + 1 below the maximum, so with a maximum of 10 band 9 cannot
        /// move down.
        /// </summary>
        public bool CanMoveCurrentBands(bool moveDown)
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            if (selectedRows.Length == 0)
            {
                return false;
            }
            foreach (var currRow in selectedRows)
            {
                if (currRow < 0)
                {
                    return false;
                }
                CInspectraBand band = (CInspectraBand)viewBands.GetRow(currRow);
                if (band == null)
                {
                    return false;
                }

                int bandIndex = band.Number;
                if (!moveDown && bandIndex <= 0)
                {
                    return false;
                }
                else if (moveDown && bandIndex + 1 >= profile.CurrentMaximumNumberOfBands)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Swaps each selected band with its neighbour through the profile. Sorting upward moves
        /// process the top band first, and downward moves the bottom band first, so a block keeps
        /// its order. Moving bands 3 and 4 up swaps 3 with 2, then 4 with 3, leaving them at 2 and
        /// 3. The reverse order would move the same band twice.
        /// </summary>
        public void MoveCurrentBands(bool moveDown)
        {
            if (profile == null)
            {
                return;
            }

            viewBands.CloseEditor();

            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

            Array.Sort(selectedRows);
            if (moveDown)
            {
                Array.Reverse(selectedRows);
            }
            if (focusedRowHandle < 0)
            {
                return;
            }
            CInspectraBand lowerReferenceBand = (CInspectraBand)viewBands.GetRow(focusedRowHandle);
            if (lowerReferenceBand == null)
            {
                return;
            }

            // Tracks the focused band's number so focus can follow it to its new place.
            int bandIndex = lowerReferenceBand.Number;
            List<int> newRows = new List<int>();
            foreach (int currentRowHandle in selectedRows)
            {
                if (currentRowHandle < 0)
                {
                    return;
                }
                CInspectraBand currentBand = (CInspectraBand)viewBands.GetRow(currentRowHandle);
                if (currentBand == null)
                {
                    return;
                }
                int currentBandIndex = currentBand.Number;
                // The band swaps with the one above. Its new index is recorded for reselection.
                if (!moveDown && currentBandIndex > 0)
                {
                    //	upper band  -  lower band
                    //	Num i-1		  Num i	
                    int newBandIndex = currentBandIndex - 1;
                    newRows.Add(newBandIndex);
                    profile.SwitchBands(ioConfig, currentBandIndex, newBandIndex);
                    if (currentRowHandle == focusedRowHandle)
                    {
                        bandIndex = newBandIndex;
                    }
                }
                else if (moveDown && currentBandIndex <= Bands.Count - 1)
                {
                    //	upper band  -  lower band
                    //	Num i		  Num i+1
                    int newBandIndex = currentBandIndex + 1;
                    newRows.Add(newBandIndex);
                    if (currentBandIndex == Bands.Count - 1)
                    {
                        if (Bands.Count > profile.CurrentMaximumNumberOfBands)
                        {
                            continue; //not allowed to create a new band!!!
                        }
                        //extend index accordingly and add default band
                        var band = new CInspectraBand();
                        band.EventMode = profile.EventMode;
                        band.Number = profile.ProfileBands.Count;
                        profile.ProfileBands.Add(band);
                    }
                    profile.SwitchBands(ioConfig, currentBandIndex, newBandIndex);
                    if (currentRowHandle == focusedRowHandle)
                    {
                        bandIndex = newBandIndex;
                    }
                }
                else
                {
                    // A band that cannot move keeps its own index, so it stays selected.
                    newRows.Add(currentBandIndex);
                }
            }
            viewBands.ClearSelection();
            // The new data indices are turned back into row handles, so the moved bands are
            // selected again.
            foreach (int newRow in newRows)
            {
                viewBands.SelectRow(viewBands.GetRowHandle(newRow));
            }
            viewBands.FocusedRowHandle = viewBands.GetRowHandle(bandIndex);
            viewBands.Focus();
            if (newRows.Count > 0)
                viewBands.MakeRowVisible(newRows[0], false);

            UpdateWizardBecauseBandsChanged();
            UpdateExternalButtons();
            UpdateIntellisensePlaceholders();
            SpecialPlaceholdersUpdated?.Invoke(profile, EventArgs.Empty);
            FireChanged();
        }

        public void MoveCurrentBandsUp()
        {
            MoveCurrentBands(false);
            UpdateExternalButtons();
        }

        public void MoveCurrentBandsDown()
        {
            MoveCurrentBands(true);
            UpdateExternalButtons();
        }

        /// <summary>
        /// Removes the selected bands from the highest index down, so indices not yet handled stay
        /// valid. Placeholder numbers are lowered once per run of consecutive indices. Deleting 7,
        /// 6, 5 and 2 calls the decrease with (8, 3) when 2 breaks the run, and with (3, 1) after
        /// the loop: one past the run, then the run length.
        /// </summary>
        public void DeleteCurrentBands()
        {
            pastingOrDeleting = true;
            try
            {
                int focusedRowHandle;
                int[] selectedRows;
                GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

                if (selectedRows.Length == 0)
                {
                    return;
                }
                if (focusedRowHandle < 0)
                {
                    return;
                }
                Array.Sort(selectedRows);
                Array.Reverse(selectedRows);

                //clean placeholders
                //     placeholders which refer to same band ID, but different channels, must be updated: 
                //        -  only one entry is necessary for all of these entries
                //        -  sum up group size for these entries 
                int nrOfEntriesWithSameBandID = 0;
                int lastBandIndex = -1;
                foreach (var rowHandle in selectedRows)
                {
                    if (viewBands.GetRow(rowHandle) == null)
                    {
                        continue;
                    }
                    int bandIndex = viewBands.GetDataSourceRowIndex(rowHandle);
                    if (bandIndex < 0 || bandIndex >= Bands.Count)
                    {
                        continue;
                    }
                    // The run ends when the next index is not exactly one below the last, and the
                    // finished run is renumbered before the next band is removed.
                    if (nrOfEntriesWithSameBandID > 0 && bandIndex != lastBandIndex - 1)
                    {
                        //old group is ready
                        profile.DecreaseBandNumberOfPlaceholders(ioConfig, lastBandIndex + nrOfEntriesWithSameBandID, nrOfEntriesWithSameBandID);
                        nrOfEntriesWithSameBandID = 0;
                    }
                    profile.RemoveBand(bandIndex, false, ioConfig);
                    nrOfEntriesWithSameBandID++;
                    lastBandIndex = bandIndex;
                }

                //Need to handle the last group as well
                if (nrOfEntriesWithSameBandID > 0)
                {
                    profile.DecreaseBandNumberOfPlaceholders(ioConfig, lastBandIndex + nrOfEntriesWithSameBandID, nrOfEntriesWithSameBandID);
                }

                viewBands.LayoutChanged();
                viewBands.ClearSelection();
                // Focus is cleared because the focused band may be gone.
                viewBands.FocusedRowHandle = -1;
                viewBands.Focus();

                UpdateWizardBecauseBandsChanged();

                DecideOnNewRowVisibility();
                UpdateIntellisensePlaceholders();
                FireChanged();
                SpecialPlaceholdersUpdated?.Invoke(profile, EventArgs.Empty);
            }
            finally
            {
                // Runs even after an early return, so the flag can never stay set and the buttons
                // always match the remaining bands.
                pastingOrDeleting = false;
                UpdateExternalButtons();
            }
        }
        #endregion //Button-related Code

        #region Button-related Code

        public bool CanOpenWizard()
        {
            // Only checks that the focused row is a band. Whether a wizard is already open is
            // checked later, in WizardHandler.
            bool isBand = viewBands.GetFocusedRow() is CInspectraBand;
            return isBand;
        }

        private void OnShowMaxNumberOfBandsDialog(object sender, EventArgs e)
        {
            ShowMaxNumberOfBandsDialog();
        }

        /// <summary>
        /// Lets the user change the profile's maximum number of bands. The form gets the larger of
        /// 10 and the profile's band count (14 gives 14, 3 gives 10) plus the global maximum.
        /// Changed is raised only on OK, and new-row visibility is re-evaluated afterwards.
        /// </summary>
        public void ShowMaxNumberOfBandsDialog()
        {
            if (Profile == null)
            {
                return;
            }

            int nonEmptyBandCount = Profile.GetNumberOfBands();
            MaxNumberForm maxNumberForm = new MaxNumberForm(Math.Max(10, nonEmptyBandCount), InspectraSpectrumProfile.GlobalMaxNumberOfBands);
            maxNumberForm.Value = Profile.CurrentMaximumNumberOfBands;
            if (maxNumberForm.ShowDialog(this) == DialogResult.OK)
            {
                Profile.CurrentMaximumNumberOfBands = maxNumberForm.Value;
                FireChanged();
            }
            maxNumberForm.Dispose();
            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Treats bandNumberStart as a data index and ignores it when outside the bound list. A
        /// count of 0 only clears the selection; otherwise row handles from the start handle to
        /// start + count - 1 are selected.
        /// </summary>
        public void SelectBands(int bandNumberStart, int selectionCount)
        {
            if (bandNumberStart < 0 || bandNumberStart >= Bands.Count)
            {
                return;
            }
            int rowHandleStart = viewBands.GetRowHandle(bandNumberStart);
            viewBands.ClearSelection();
            if (selectionCount > 0)
            {
                viewBands.SelectRows(rowHandleStart, rowHandleStart + selectionCount - 1);
            }
        }

        #endregion //Button-related Code

        #region ITableWithWizard Members

        /// <summary>
        /// Opens at most one wizard form. The band comes from the menu item's tag, or from the
        /// focused row when OpenWizard passes a null sender. The form is registered and shown only
        /// if it is still enabled after construction.
        /// </summary>
        private void WizardHandler(object sender, EventArgs e)
        {
            if (bmWizardWrapper == null)
            {
                return;
            }
            if (bmWizardWrapper.CurrentBMWizardForm != null)
            {
                return;
            }
            DXMenuItem item = sender as DXMenuItem;
            CInspectraBand band = null;
            if (item != null)
            {
                band = item.Tag as CInspectraBand;
            }
            else
            {
                band = viewBands.GetFocusedRow() as CInspectraBand;
            }

            if (band == null)
            {
                return;
            }

            BMWizardForm bmWizard = new BMWizardForm(band, this, null, bmWizardWrapper.MarkerControl, WizardFormMode.Band, ioConfig);
            if (bmWizard.Enabled)
            {
                bmWizardWrapper.CurrentBMWizardForm = bmWizard;
                bmWizard.Show(BMWizardForm.ParentFormForWizards);
            }
        }

        public void OpenWizard()
        {
            this.WizardHandler(null, new EventArgs());
        }

        /// <summary>
        /// handles wizard-forms updating bnad placeholders, e.g. when cliking the menu, moving them up/down, deleting them
        /// </summary>
        private void UpdateWizardBecauseBandsChanged()
        {
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null)
            {
                // The open wizard rereads the bands and is re-enabled, in case the events popup
                // had disabled it.
                bmWizardWrapper.CurrentBMWizardForm.BandsChanged();
                bmWizardWrapper.CurrentBMWizardForm.DisableForm(false);
            }
        }

        /// <summary>
        /// The menu enables this entry only while a wizard form is open, so CurrentBMWizardForm is
        /// set when it runs.
        /// </summary>
        private void BandWizardCurrentBandHandler(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            CInspectraBand band = item.Tag as CInspectraBand;
            if (band == null)
            {
                return;
            }
            bmWizardWrapper.CurrentBMWizardForm.CurrentBand = band;
        }

        /// <summary>
        /// A click outside a band row passes null, which clears the insert position. The indicator
        /// then draws the insert arrow on the new-item row.
        /// </summary>
        private void BandWizardInsertionBandHandler(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            CInspectraBand band = item.Tag as CInspectraBand;
            bmWizardWrapper.CurrentBMWizardForm.InsertBand = band;
        }

        /// <summary>
        /// needed when gridview shall be invalidated, e.g. when triggered by wizard
        /// </summary>
        public void InvalidateGridview()
        {
            viewBands.Invalidate();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposing components also releases the tooltip controller that AdditionalInitialize
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the name, center, delta and used columns bind by FieldName to BandName,
        /// CenterExpressionInfo, DeltaExpressionInfo and IsUsed. The events column has no field and
        /// is read-only, filled through its editor. Sorting, filtering, grouping and column moving
        /// are off, so row order is always band order, and multi-select is on for move, delete and
        /// copy.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraBandTableControl));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridBands = new DevExpress.XtraGrid.GridControl();
            this.viewBands = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colCenterFreq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaFreq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEvents = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUseBand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.testing = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewBands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing)).BeginInit();
            this.SuspendLayout();
            // 
            // gridBands
            // 
            resources.ApplyResources(this.gridBands, "gridBands");
            gridLevelNode1.RelationName = "Level1";
            this.gridBands.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridBands.MainView = this.viewBands;
            this.gridBands.Name = "gridBands";
            this.gridBands.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit,
            this.testing});
            this.gridBands.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewBands});
            // 
            // viewBands
            // 
            this.viewBands.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("viewBands.Appearance.Row.BackColor")));
            this.viewBands.Appearance.Row.Options.UseBackColor = true;
            this.viewBands.Appearance.Row.Options.UseTextOptions = true;
            this.viewBands.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.viewBands.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colCenterFreq,
            this.colDeltaFreq,
            this.colEvents,
            this.colUseBand});
            this.viewBands.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.viewBands.GridControl = this.gridBands;
            this.viewBands.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.viewBands.IndicatorWidth = 35;
            this.viewBands.Name = "viewBands";
            this.viewBands.OptionsBehavior.AutoPopulateColumns = false;
            this.viewBands.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewBands.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewBands.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.viewBands.OptionsCustomization.AllowColumnMoving = false;
            this.viewBands.OptionsCustomization.AllowFilter = false;
            this.viewBands.OptionsCustomization.AllowGroup = false;
            this.viewBands.OptionsCustomization.AllowSort = false;
            this.viewBands.OptionsDetail.AllowZoomDetail = false;
            this.viewBands.OptionsDetail.EnableMasterViewMode = false;
            this.viewBands.OptionsMenu.EnableColumnMenu = false;
            this.viewBands.OptionsMenu.EnableFooterMenu = false;
            this.viewBands.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewBands.OptionsNavigation.EnterMoveNextColumn = true;
            this.viewBands.OptionsPrint.AutoWidth = false;
            this.viewBands.OptionsPrint.ExpandAllGroups = false;
            this.viewBands.OptionsPrint.PrintFooter = false;
            this.viewBands.OptionsPrint.PrintGroupFooter = false;
            this.viewBands.OptionsPrint.PrintHeader = false;
            this.viewBands.OptionsPrint.PrintHorzLines = false;
            this.viewBands.OptionsPrint.PrintVertLines = false;
            this.viewBands.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.viewBands.OptionsSelection.EnableAppearanceHideSelection = false;
            this.viewBands.OptionsSelection.MultiSelect = true;
            this.viewBands.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.viewBands.OptionsView.ShowDetailButtons = false;
            this.viewBands.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.viewBands.OptionsView.ShowGroupPanel = false;
            this.viewBands.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.viewBands.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.viewBands_RowStyle);
            this.viewBands.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.viewBands_CellValueChanged);
            this.viewBands.MouseDown += new System.Windows.Forms.MouseEventHandler(this.viewBands_MouseDown);
            this.viewBands.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewBands_MouseUp);
            // 
            // colName
            // 
            this.colName.AppearanceCell.Options.UseTextOptions = true;
            this.colName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "BandName";
            this.colName.Name = "colName";
            this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colCenterFreq
            // 
            this.colCenterFreq.AppearanceCell.Options.UseTextOptions = true;
            this.colCenterFreq.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colCenterFreq, "colCenterFreq");
            this.colCenterFreq.FieldName = "CenterExpressionInfo";
            this.colCenterFreq.Name = "colCenterFreq";
            // 
            // colDeltaFreq
            // 
            this.colDeltaFreq.AppearanceCell.Options.UseTextOptions = true;
            this.colDeltaFreq.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colDeltaFreq, "colDeltaFreq");
            this.colDeltaFreq.FieldName = "DeltaExpressionInfo";
            this.colDeltaFreq.Name = "colDeltaFreq";
            // 
            // colEvents
            // 
            resources.ApplyResources(this.colEvents, "colEvents");
            this.colEvents.Name = "colEvents";
            this.colEvents.OptionsColumn.ReadOnly = true;
            // 
            // colUseBand
            // 
            resources.ApplyResources(this.colUseBand, "colUseBand");
            this.colUseBand.ColumnEdit = this.repositoryItemCheckEdit;
            this.colUseBand.FieldName = "IsUsed";
            this.colUseBand.Name = "colUseBand";
            // 
            // repositoryItemCheckEdit
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
            this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // testing
            // 
            resources.ApplyResources(this.testing, "testing");
            this.testing.Mask.EditMask = resources.GetString("testing.Mask.EditMask");
            this.testing.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("testing.Mask.MaskType")));
            this.testing.Name = "testing";
            // 
            // InspectraBandTableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridBands);
            this.Name = "InspectraBandTableControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridBands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewBands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testing)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
