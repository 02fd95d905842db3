/*
 * Lets the user edit the marker settings of an FFT view inside a properties dialog: line styles,
 * the interactive marker, locally defined markers in a banded grid, and a second grouped grid of
 * markers for which IsLinkedInspectraMarker or IsNonLinkedInspectraMarker is true. Selected copies
 * settings.markerSettings into the controls and UnSelected writes them back; LoadProperties and
 * SaveProperties do nothing unless the selected flag is set. Local rows are
 * MarkerDefinitionForView wrappers in a BindingList that replace the unflagged entries of
 * StaticMarkerDefinitions on save, while the second grid binds the flagged MarkerDefinition
 * objects themselves. The local grid also offers a context menu, tab-separated clipboard copy and
 * paste, sorting by fundamental, and header clicks that copy one row's value to later rows. Paste
 * shares state fields with the InvalidValueException handler so the first bad cell can be reported
 * and the paste aborted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using qualelia.FFT.Managed;
using qualelia.View.Utility;


namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlMarkers : UserControl, IViewPropertyControl2
    {
        #region fields

        /// <summary>
        /// Dialog context: supplies Host for channel trees and the channel id parser service, and
        /// ViewMode, which hides the unit columns and removes the second grid in Cycle mode.
        /// </summary>
        private ControlDialogInfo info;
        /// <summary>
        /// Passed on to MarkerManager.SyncMarkersWithServer before each reload after the first.
        /// </summary>
        private FFTView view;
        /// <summary>
        /// Settings object that every Load method reads from and every Save method writes into.
        /// </summary>
        private ManagerSettings settings;

        /// <summary>
        /// Horizontal inset in pixels of the dash-style sample line inside each combo item; for
        /// item bounds from x 0 to 100 the line runs from 3 to 97.
        /// </summary>
        private const int pixelOffset = 3;

        /// <summary>
        /// Replaces textBoxOffset at runtime and edits the interactive marker's sideband offset as
        /// a static number or a channel-bound value.
        /// </summary>
        DynValueEditor offsetEditor;
        /// <summary>
        /// Color dialog obtained from StandardColorDialog.GetInstance and handed to
        /// btnColorMarkers.
        /// </summary>
        ColorDialog colorDiag;

        /// <summary>
        /// Upper bound for a static sideband offset, checked by both edit_Validating and
        /// gridViewLocalMarkers_ValidatingEditor; values may range from 0 to this bound inclusive.
        /// </summary>
        public static int MaxOffset = 100000;

        /// <summary>
        /// Upper bound for harmonics below the fundamental, used for numericUpDownBelowHarmMarkers
        /// and the colHarmonicsBelow spin editor.
        /// </summary>
        public static int MaxHarmonicsBelow = 5;

        /// <summary>
        /// Upper bound for harmonics above the fundamental, used for numericUpDownAboveHarmMarkers
        /// and the colHarmonicsAbove spin editor.
        /// </summary>
        public static int MaxHarmonicsAbove = 25;

        /// <summary>
        /// Upper bound for the sideband count, read through GetMaxSidebandCount for the numeric box
        /// and directly for the grid spin editor.
        /// </summary>
        public static int MaxSidebandCount = 10;

        /// <summary>
        /// Grid editors for the fundamental and sideband offset cells, built in the constructor
        /// with a channel tree so a cell can hold a number or a channel reference.
        /// </summary>
        private RepositoryItemDynValueEdit fundamentalDynValueEdit;
        private RepositoryItemDynValueEdit offsetDynValueEdit;
        /// <summary>
        /// Color picker editor assigned to colColor.
        /// </summary>
        private RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEdit;

        /// <summary>
        /// Context menu of the local marker grid; gridViewLocalMarkers_ShowGridMenu decides per
        /// click which items are visible and stores the data they need in their Tag.
        /// </summary>
        private DevExpress.XtraGrid.Menu.GridViewMenu menu;
        private DevExpress.Utils.Menu.DXMenuItem itemRemove;
        private DevExpress.Utils.Menu.DXMenuItem itemCopy;
        private DevExpress.Utils.Menu.DXMenuItem itemCopyAll;
        private DevExpress.Utils.Menu.DXMenuItem itemPaste;
        private DevExpress.Utils.Menu.DXMenuItem itemSort;

        /// <summary>
        /// When set, LoadLocalMarkers appends a prefilled new marker row unless
        /// addNewLocalMarkerHandled is also set.
        /// </summary>
        private bool addNewLocalMarker;
        private bool addNewLocalMarkerHandled;

        /// <summary>
        /// Turn enum values into display names for the grid combos; orderUnitValueRetriever is
        /// assigned only in LoadOrderComboboxes and so stays unassigned in Cycle mode.
        /// </summary>
        EnumNameRetriever<MarkerHarmonicsMode> modeValueRetriever;
        EnumNameRetriever<OrderUnit> orderUnitValueRetriever;

        /// <summary>
        /// 50 ms timer started by gridControlLocalMarkers_Load.
        /// </summary>
        private System.Windows.Forms.Timer timerAddNewLocalMarker;
        private RepositoryItemDynValueEdit dynValueEdit;
        private RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEditLinked;
        /// <summary>
        /// Color picker editor assigned to colColorNonLinked in the second grid.
        /// </summary>
        private RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEditNonLinked;

        /// <summary>
        /// Gate for LoadProperties and SaveProperties: true between Selected and UnSelected.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Set at the end of the first LoadProperties, so OnBeforeLoadingProperties syncs with the
        /// server only on later loads.
        /// </summary>
        private bool bLoadedAlready;


        #endregion fields

        /// <summary>
        /// Builds the tab: InitializeComponent must run first because every designer field is null
        /// before it. addNew asks LoadLocalMarkers to append a new, prefilled local marker row.
        /// </summary>
        public ControlMarkers(ControlDialogInfo info, ManagerSettings settings, FFTView view, bool addNew)
        {
            this.InitializeComponent();
            this.settings = settings;
            this.info = info;

            this.view = view;

            // Checkbox caption is taken from the resource text here rather than from the designer
            // resources.
            this.connectMarkerDotsCheckbox.Text = qualelia.View.FFT.Properties.Resources.MarkerDots;

            // Each of the three line-style combos gets the same five owner-drawn dash styles.
            InitLineStyleCombobox(comboFundamental);
            InitLineStyleCombobox(comboHarmonic);
            InitLineStyleCombobox(this.comboSidebands);

            // The editor takes over the bounds, anchor and tab index of textBoxOffset; the text
            // box is then removed from the group and disposed, so the editor occupies its slot.
            // Removing it before Dispose keeps the group's control collection consistent.
            this.offsetEditor = new DynValueEditor(info.Host, false);
            this.offsetEditor.Tree.Filter =  qualelia.Client.View.ChannelTreeFilter.All |  qualelia.Client.View.ChannelTreeFilter.Static;
            this.offsetEditor.Bounds = this.textBoxOffset.Bounds;
            this.offsetEditor.Anchor = this.textBoxOffset.Anchor;
            this.offsetEditor.TabIndex = this.textBoxOffset.TabIndex;
            // Error icon sits to the right of the editor, where edit_Validating reports an
            // out-of-range offset.
            this.offsetErrorProvider1.SetIconAlignment(this.offsetEditor, ErrorIconAlignment.MiddleRight);

            this.sidebandMarkersZone.Controls.Remove(this.textBoxOffset);

            this.sidebandMarkersZone.Controls.Add(this.offsetEditor);

            this.textBoxOffset.Dispose();

            this.colorDiag = StandardColorDialog.GetInstance();
            this.btnColorMarkers.ColorDialog = this.colorDiag;

            // Ranges: harmonics above 0 to 25, harmonics below 0 to 5, sideband count 0 to 10, all
            // whole numbers. LoadInteractiveMarker assigns Value directly, and NumericUpDown
            // throws ArgumentOutOfRangeException for a value outside these limits.
            this.numericUpDownAboveHarmMarkers.DecimalPlaces = 0;
            this.numericUpDownAboveHarmMarkers.Maximum = ControlMarkers.MaxHarmonicsAbove;
            this.numericUpDownAboveHarmMarkers.Minimum = 0;

            this.numericUpDownBelowHarmMarkers.DecimalPlaces = 0;
            this.numericUpDownBelowHarmMarkers.Maximum = ControlMarkers.MaxHarmonicsBelow;
            this.numericUpDownBelowHarmMarkers.Minimum = 0;

            this.numericUpDownSidebandCountMarkers.Maximum = GetMaxSidebandCount();
            this.numericUpDownSidebandCountMarkers.Minimum = 0;
            this.numericUpDownSidebandCountMarkers.DecimalPlaces = 0;

            // Only comboHarmonic gets the repaint after its drop-down closes.
            this.comboHarmonic.DropDownClosed += comboBox1_DropDownClosed;
            
            // Validating fires when focus leaves the offset editor; cancelling it keeps the focus
            // there.
            offsetEditor.Validating += edit_Validating;

            this.modeValueRetriever = new EnumNameRetriever<MarkerHarmonicsMode>(Properties.Resources.MarkerHarmonicsModeEnumSplitString);

            // Unit columns only make sense for FFT data, so they are hidden in other view modes.
            this.colSidebandUnit.Visible = info.ViewMode == FFTView.ViewMode.FFT;
            this.colUnit.Visible = info.ViewMode == FFTView.ViewMode.FFT;

            this.addNewLocalMarker = addNew;
            this.addNewLocalMarkerHandled = false;

            // Default 0.0, a fresh channel tree from the host, multi-source selection and the
            // host's id parser; the item is added to RepositoryItems and then used as
            // colFundamental's editor further down.
            this.fundamentalDynValueEdit = new RepositoryItemDynValueEdit();
            fundamentalDynValueEdit.DefaultValue = 0.0;
            fundamentalDynValueEdit.ChannelTree = info.Host.CreateChannelTree();
            fundamentalDynValueEdit.MultiSource = true;
            fundamentalDynValueEdit.IdParser = (qualelia.Client.Data.IChannelIdParser)info.Host.GetService(typeof(qualelia.Client.Data.IChannelIdParser));
            fundamentalDynValueEdit.PopupFormWidth = 260;
            fundamentalDynValueEdit.UsePopupFormWidth = true;
            this.gridControlLocalMarkers.RepositoryItems.Add(this.fundamentalDynValueEdit);


            // Same setup as the fundamental editor, used for colSidebandsOffset.
            this.offsetDynValueEdit = new RepositoryItemDynValueEdit();
            offsetDynValueEdit.DefaultValue = 0.0;
            offsetDynValueEdit.ChannelTree = info.Host.CreateChannelTree();
            offsetDynValueEdit.MultiSource = true;
            offsetDynValueEdit.IdParser = (qualelia.Client.Data.IChannelIdParser)info.Host.GetService(typeof(qualelia.Client.Data.IChannelIdParser));
            offsetDynValueEdit.PopupFormWidth = 260;
            offsetDynValueEdit.UsePopupFormWidth = true;
            this.gridControlLocalMarkers.RepositoryItems.Add(this.offsetDynValueEdit);

            // Grid spin editors get the same ranges as the numeric boxes on the interactive tab:
            // above 0 to 25, below 0 to 5, sideband count 0 to 10.
            this.colHarmonicsAbove.ColumnEdit = this.repositoryItemSpinEdit1;
            this.repositoryItemSpinEdit1.MinValue = 0;
            this.repositoryItemSpinEdit1.MaxValue = ControlMarkers.MaxHarmonicsAbove;
            this.colHarmonicsBelow.ColumnEdit = this.repositoryItemSpinEdit4;
            this.repositoryItemSpinEdit4.MinValue = 0;
            this.repositoryItemSpinEdit4.MaxValue = ControlMarkers.MaxHarmonicsBelow;
            this.colSidebandsCount.ColumnEdit = this.repositoryItemSpinEdit2;
            this.repositoryItemSpinEdit2.MinValue = 0;
            this.repositoryItemSpinEdit2.MaxValue = ControlMarkers.MaxSidebandCount;

            this.repositoryItemButtonColorPickEdit = new RepositoryItemButtonColorPickEdit();
            this.colColor.ColumnEdit = this.repositoryItemButtonColorPickEdit;
            this.gridControlLocalMarkers.RepositoryItems.Add(this.repositoryItemButtonColorPickEdit);
            this.colFundamental.ColumnEdit = this.fundamentalDynValueEdit;
            this.colSidebandsOffset.ColumnEdit = this.offsetDynValueEdit;

            // Menu items appear in the order they are added; each handler is bound here and
            // visibility is decided when the menu opens.
            this.menu = new DevExpress.XtraGrid.Menu.GridViewMenu(this.gridViewLocalMarkers);
            this.itemRemove = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.RemoveMarker, OnRemoveClick, Properties.Resources.remove_small);
            this.itemCopy = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.CopyMarker, OnCopyClickBase, Properties.Resources.img_copy);
            this.itemCopyAll = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.CopyAllMarkers, OnCopyAllClickBase, Properties.Resources.img_copy);
            this.itemPaste = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.PasteMarkers, OnPasteClickBase, Properties.Resources.img_paste);
            this.itemSort = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Sort, OnSortClickBase, Properties.Resources.sort_down_16);
            this.menu.Items.Add(this.itemRemove);
            this.menu.Items.Add(this.itemCopy);
            this.menu.Items.Add(this.itemCopyAll);
            this.menu.Items.Add(this.itemPaste);
            this.menu.Items.Add(this.itemSort);

            this.settings = settings;
            // With the text editor hidden, the unit and mode combos accept only a choice from
            // their lists, never typed text.
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            // Mode names are fixed and filled once; the unit combo is refilled on every load in
            // LoadOrderComboboxes because its names depend on axis and curve settings.
            foreach (var item in this.modeValueRetriever.GetEnumWithNames())
            {
                this.repositoryItemComboBox2.Items.Add(item);
            }

            // Local grid handlers: context menu, defaults for new rows, committing on click,
            // validation, header-click propagation, keyboard copy/paste and the editor cancel
            // after Ctrl+V.
            gridViewLocalMarkers.PopupMenuShowing += this.gridViewLocalMarkers_ShowGridMenu;
            gridViewLocalMarkers.InitNewRow += this.gridViewLocalMarkers_InitNewRow;
            gridViewLocalMarkers.MouseDown += this.gridViewLocalMarkers_MouseDown;
            gridViewLocalMarkers.ValidatingEditor += this.gridViewLocalMarkers_ValidatingEditor;
            gridViewLocalMarkers.MouseUp += gridView_MouseUp;
            gridViewLocalMarkers.KeyDown += gridViewLocalMarkers_KeyDown;
            gridViewLocalMarkers.ShownEditor += gridViewLocalMarkers_ShownEditor;

            // Starting the timer waits until the grid control has loaded.
            this.gridControlLocalMarkers.Load += gridControlLocalMarkers_Load;

            timerAddNewLocalMarker = new Timer();
            timerAddNewLocalMarker.Tick += timerAddNewLocalMarker_Method;
            timerAddNewLocalMarker.Interval = 50;

            dynValueEdit = new RepositoryItemDynValueEdit();
            dynValueEdit.DefaultValue = 0.0;
            dynValueEdit.ChannelTree = info.Host.CreateChannelTree();
            dynValueEdit.IdParser = (qualelia.Client.Data.IChannelIdParser)info.Host.GetService(typeof(qualelia.Client.Data.IChannelIdParser));

            repositoryItemButtonColorPickEditLinked = new RepositoryItemButtonColorPickEdit();
            repositoryItemButtonColorPickEditNonLinked = new RepositoryItemButtonColorPickEdit();

            this.colColorNonLinked.ColumnEdit = this.repositoryItemButtonColorPickEditNonLinked;

            // Group rows keyed by a curve Guid get a readable caption, and editing in this grid is
            // limited to a few columns.
            this.gridViewInspectra.CustomDrawGroupRow += gridViewInspectra_CustomDrawGroupRow;
            this.gridViewInspectra.ShowingEditor += gridViewInspectra_ShowingEditor;

            // Both grids share one MouseUp handler, which dispatches on the sender.
            this.gridViewInspectra.MouseUp += this.gridView_MouseUp;

            // In Cycle mode the second grid is dropped: its group box sits in row 2, the last of
            // the three rows of tableLayoutPanel1, so the row count shrinks by one and the box is
            // disposed.
            if (info.ViewMode == FFTView.ViewMode.Cycle)
            {
                this.tableLayoutPanel1.RowCount -= 1;

                gbInspectraMarkers.Dispose();
            }
        }

        /// <summary>
        /// Validates only static offsets: the text must parse as a double between 0 and
        /// GetMaxOffset inclusive. For "250" the error is cleared; "-1" or "100001" cancel the
        /// focus change and show the error. Channel-bound values are not range-checked and clear
        /// any previous error.
        /// </summary>
        private void edit_Validating(object sender, CancelEventArgs e)
        {
            double temp;
            double maxOffset = GetMaxOffset();
            if (offsetEditor.DynamicValue.IsStatic())
            {
                if (!double.TryParse(offsetEditor.Value, out temp) || temp < 0 || temp > maxOffset)
                {
                    e.Cancel = true;
                    // The message ends with the allowed maximum, e.g. the resource text followed
                    // by " 100000".
                    offsetErrorProvider1.SetError(this.offsetEditor, Properties.Resources.InvalidMarkerOffset + " " + GetMaxOffset());
                }
                else
                {
                    offsetErrorProvider1.Clear();
                }
            }
            else
                offsetErrorProvider1.Clear();
        }

        /// <summary>
        /// Thin accessor over the static MaxOffset, used both for the check and for the error text.
        /// </summary>
        int GetMaxOffset()
        {
            return MaxOffset;
        }

        /// <summary>
        /// Thin accessor over MaxSidebandCount, used for the numeric box maximum.
        /// </summary>
        int GetMaxSidebandCount()
        {
            return MaxSidebandCount;
        }


        private void comboBox1_DropDownClosed(object sender, EventArgs e)
        {
            // Forces a repaint of the owner-drawn harmonic combo once its list closes.
            this.comboHarmonic.Invalidate(); // PR 6621 removal of flickering;
        }
        /// <summary>
        /// OwnerDrawFixed routes painting to comboBox1_DrawItem, which draws each DashStyle as a
        /// line. DropDownList restricts the selection to the five boxed DashStyle values, which
        /// LoadGeneralMarkerSettings selects by value and SaveGeneralMarkerSettings unboxes again.
        /// </summary>
        private void InitLineStyleCombobox(ComboBox comboBox)
        {
            comboBox.DrawItem += comboBox1_DrawItem;

            comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBox.Items.Add(System.Drawing.Drawing2D.DashStyle.Dash);
            comboBox.Items.Add(System.Drawing.Drawing2D.DashStyle.DashDot);
            comboBox.Items.Add(System.Drawing.Drawing2D.DashStyle.DashDotDot);
            comboBox.Items.Add(System.Drawing.Drawing2D.DashStyle.Dot);
            comboBox.Items.Add(System.Drawing.Drawing2D.DashStyle.Solid);
        }


        /// <summary>
        /// Fills repositoryItemComboBox1, the editor shared by colUnit and colSidebandUnit, with
        /// order-unit names that depend on the axis value unit, the synchronization curve and
        /// MainInputMode. The retriever built here is also what new and reloaded local rows use to
        /// name their units.
        /// </summary>
        private void LoadOrderComboboxes()
        {
            // Cycle mode hides both unit columns, so no unit names are built.
            if (info.ViewMode == FFTView.ViewMode.Cycle)
                return;

            string valueUnit = string.Empty;

            // The value unit comes from the first axis whose TickGenerator is set; if none is set
            // it stays empty, which selects the two-label format below.
            foreach (var eachAxisSettings in settings.abSettings.axisSettingsList)
            {
                if (eachAxisSettings.TickGenerator)
                {
                    valueUnit = eachAxisSettings.ValueUnit;
                    break;
                }
            }

            // Find returns null when no curve matches SynchronizationCurveId.
            var firstCurveSettings = settings.acSettings.curveSettingsList.Find(delegate (CurveSettings x) { return x.CurveId == settings.acSettings.SynchronizationCurveId; });

            var curveSettings = firstCurveSettings as FFTCurveSettings;
            // Without an FFT synchronization curve no unit labels can be derived, so the whole
            // local grid is disabled and the retriever keeps its previous value.
            if (curveSettings == null)
            {
                this.gridControlLocalMarkers.Enabled = false;
                return;
            }

            // in case of adaptive delta F, the speed may vary 
            string unitOfSpeed = string.Empty;
            
            // A speed-driven curve gets a speed unit label: the plain resource text for the
            // inverted-axis m/s unit, otherwise the formatted name of the unit after scaling.
            if (curveSettings.CalcSettings.InputMode == FFTInputMode.Speed )
            {
                if ( curveSettings.AdvanceUnit == cytaRio.Shared.Inspectra.InspectraUnit.MeterPerSecondInvertedAxis )
                {
                    unitOfSpeed = Properties.Resources.SpeedUnit;
                }
                else
                    unitOfSpeed = cytaRio.Shared.Inspectra.SpectrumCalculationProperties.ToStringOfUnit( ControlCurve.GetUnitAfterScaling( curveSettings.AdvanceUnit ) );
            }

            // unitPerSecond labels the per-second units and unitPerSecondForRPM labels AutoRPM;
            // each label left empty removes its entries from the combo further down.
            string unitPerSecond=String.Empty;
            string unitPerSecondForRPM=String.Empty;
            // Rpm input: the AutoRPM label is the RPM text and the other units use the Hz text.
            if( settings.acSettings.MainInputMode== FFTInputMode.Rpm )
            {
                unitPerSecondForRPM = Properties.Resources.RPM;
                unitPerSecond = Properties.Resources.Hz;
            }
            else if( settings.acSettings.MainInputMode== FFTInputMode.Speed )
            {
                // Speed input: the per-second label is the speed unit; unless it is the plain
                // speed text, an AdvanceUnit of None switches it to Hz and any other unit becomes
                // the speed text followed by the unit in parentheses, e.g. speed text plus " (mm)"
                // for a unit named mm.
                unitPerSecond = unitOfSpeed;
                    if( unitOfSpeed!=Properties.Resources.SpeedUnit)
                    {
                    if( curveSettings.AdvanceUnit== cytaRio.Shared.Inspectra.InspectraUnit.None)
                    {
                        unitPerSecond = Properties.Resources.Hz;
                    }
                    else
                        unitPerSecond = Properties.Resources.SpeedUnit + " (" + unitOfSpeed + ")";
                    }
                // For speed input the AutoRPM label is the speed text with RPM in parentheses for
                // horizontal-axis units, plain RPM for None, and empty for any other unit, which
                // drops AutoRPM from the list.
                if( curveSettings.AdvanceUnit==cytaRio.Shared.Inspectra.InspectraUnit.HorizontalAxisUnit
                    || curveSettings.AdvanceUnit== cytaRio.Shared.Inspectra.InspectraUnit.HorizontalAxisUnitInvertedAxis)
                {
                unitPerSecondForRPM= Properties.Resources.SpeedUnit + " (" + Properties.Resources.RPM + ")";
                }else if( curveSettings.AdvanceUnit== cytaRio.Shared.Inspectra.InspectraUnit.None)
                {
                    unitPerSecondForRPM = Properties.Resources.RPM;
                }
            }
            

            // Three formats: no value unit uses the two-label string; with a value unit and an
            // input mode the three-label string; with a value unit and no input mode the
            // length-only string.
            if (string.IsNullOrEmpty(valueUnit))
            {
                this.orderUnitValueRetriever = new EnumNameRetriever<OrderUnit>(
                    string.Format(Properties.Resources.OrderUnitEnumSplitString2, unitPerSecondForRPM, unitPerSecond));
            }
            else
            {
                if (settings.acSettings.MainInputMode!= FFTInputMode.None)
                {
                    // convert x/s to x/rev //
                    this.orderUnitValueRetriever = new EnumNameRetriever<OrderUnit>(
                        string.Format(Properties.Resources.OrderUnitEnumSplitString1, valueUnit, unitPerSecondForRPM, unitPerSecond));
                }
                else
                {
                    // no numerical order available for this axis //
                    this.orderUnitValueRetriever = new EnumNameRetriever<OrderUnit>(
                        string.Format(Properties.Resources.OrderUnitEnumSplitStringLength, valueUnit));
                }
            }

            // Cleared first because this runs on every load. The filter lists AutoRPM only when an
            // RPM label exists and every other unit only when a per-second label exists.
            this.repositoryItemComboBox1.Items.Clear();
            foreach (var item in this.orderUnitValueRetriever.GetEnumWithNames())
            {
                if (item.Value== OrderUnit.AutoRPM)
                {
                    if (!string.IsNullOrEmpty(unitPerSecondForRPM))
                        this.repositoryItemComboBox1.Items.Add(item);
                }
                else
                {
                    if (!string.IsNullOrEmpty(unitPerSecond))
                        this.repositoryItemComboBox1.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// True as soon as any curve carries a non-empty InspectraId; an empty curve list gives
        /// false. The result drives the server sync and which of the label and the grid is visible.
        /// </summary>
        public bool IsInspectraPresent()
        {
            foreach (var item in settings.acSettings.curveSettingsList)
            {
                if (!string.IsNullOrEmpty(item.InspectraId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The flag must be set before LoadProperties, which returns at once otherwise; groups are
        /// expanded after the grid has been bound so all grouped rows are open.
        /// </summary>
        public void Selected()
        {
            this.selected = true;
            this.LoadProperties();
            this.gridViewInspectra.ExpandAllGroups();
        }

        /// <summary>
        /// Saving happens before the flag is cleared, since SaveProperties does nothing once
        /// selected is false.
        /// </summary>
        public void UnSelected()
        {
            this.SaveProperties();
            this.selected = false;
        }

        /// <summary>
        /// Skipped on the first load; on later loads, when any curve has an InspectraId, the marker
        /// settings are synced through MarkerManager before the controls are filled from them.
        /// </summary>
        private void OnBeforeLoadingProperties()
        {
            if (!this.bLoadedAlready)
                return;

            if (this.IsInspectraPresent())
            {
                MarkerManager.SyncMarkersWithServer(settings.markerSettings, this.view, this.info.Host, settings.acSettings.curveSettingsList, settings.resourceSettings);
            }
        }

        /// <summary>
        /// Order matters: the sync runs before anything reads markerSettings, and LoadLocalMarkers
        /// builds orderUnitValueRetriever before the grids are bound. bLoadedAlready is set last so
        /// the first call skips the sync.
        /// </summary>
        public void LoadProperties()
        {
            if (!selected)
                return;

            this.OnBeforeLoadingProperties();
            this.LoadGeneralMarkerSettings();
            this.LoadInteractiveMarker();
            this.LoadLocalMarkers();
            this.LoadInspectraMarkers();
            this.bLoadedAlready = true;
        }

        /// <summary>
        /// Copies display flags, dash styles and bold flags into the marker zone controls; a dash
        /// style that is not one of the five combo items leaves that combo without a selection.
        /// </summary>
        private void LoadGeneralMarkerSettings()
        {
            this.connectMarkerDotsCheckbox.Checked = this.settings.markerSettings.ConnectMarkerDots;
            this.cbHideMarkerDots.Checked = this.settings.markerSettings.HideMarkerDots;
            this.cbFactoredLabeling.Checked = this.settings.markerSettings.EnableFactoredLabeling;
            this.comboFundamental.SelectedItem = this.settings.markerSettings.DashStyleFundamental;
            this.comboHarmonic.SelectedItem = this.settings.markerSettings.DashStyleHarmonics;
            this.comboSidebands.SelectedItem = this.settings.markerSettings.DashStyleSidebands;
            this.cbBoldFundamental.Checked = this.settings.markerSettings.BoldFundamental;
            this.cbBoldHarmonic.Checked = this.settings.markerSettings.BoldHarmonics;
            this.cbBoldSidebands.Checked = this.settings.markerSettings.BoldSidebands;

        }

        private void LoadInteractiveMarker()
        {
            // These assignments throw if a stored count lies outside the ranges set in the
            // constructor, e.g. a HarmonicAbove of 30 against a maximum of 25.
            this.numericUpDownAboveHarmMarkers.Value = this.settings.markerSettings.InteractiveMarkerDefinition.HarmonicAbove;
            this.numericUpDownBelowHarmMarkers.Value = this.settings.markerSettings.InteractiveMarkerDefinition.HarmonicBelow;
            this.numericUpDownSidebandCountMarkers.Value = this.settings.markerSettings.InteractiveMarkerDefinition.SidebandCount;
            // The editor receives the result of Clone rather than the stored instance;
            // SaveInteractiveMarker stores a clone back in the same way.
            this.offsetEditor.DynamicValue = this.settings.markerSettings.InteractiveMarkerDefinition.SidebandOffset.Clone();
            this.checkBoxEnabled.Checked = this.settings.markerSettings.InteractiveMarkerEnabled;
            this.btnColorMarkers.SelectedColor = this.settings.markerSettings.InteractiveMarkerDefinition.Color;
            this.cbShowHarmonicLabels.Checked = this.settings.markerSettings.ShowHarmonicLabelsInteractive;
            this.cbShowHarmonics.Checked = this.settings.markerSettings.ShowHarmonicsInteractive;
            this.cbShowSidebands.Checked = this.settings.markerSettings.ShowSidebandsInteractive;
            this.cbShowMarkerLabel.Checked = this.settings.markerSettings.ShowMarkerLabelInteractive;
        }


        /// <summary>
        /// Rebuilds the local grid: checks order units against the synchronization curve, refreshes
        /// the unit combo, loads the three flags of groupBox1, wraps every unflagged static marker,
        /// and optionally appends a new prefilled marker.
        /// </summary>
        private void LoadLocalMarkers()
        {
            // Without a synchronization curve the order-unit check is skipped.
            var firstCurveSettings = settings.acSettings.curveSettingsList.Find(delegate (CurveSettings x) { return x.CurveId == settings.acSettings.SynchronizationCurveId; });
            if (firstCurveSettings != null)
                MarkerManager.CheckMarkerOrderUnits(firstCurveSettings, settings.acSettings.MainInputMode, settings.markerSettings);

            // Must run before the wrappers are built, because each wrapper receives
            // orderUnitValueRetriever.
            this.LoadOrderComboboxes();

            bool bEnableCollapsedMarkers = settings.markerSettings.EnableCollapsedMarkers;
            this.cbEnableCollapsedMarkers.Checked = bEnableCollapsedMarkers;
            this.checkBox2.Checked = settings.markerSettings.ShowHarmonicLabels;
            this.checkBox1.Checked = settings.markerSettings.ShowMarkerLabel;

            // The collapsed column follows the stored flag;
            // cbEnableCollapsedMarkers_CheckedChanged toggles it live afterwards.
            this.colCollapsed.Visible = bEnableCollapsedMarkers ;

            // A fresh list on each load, so grid edits not yet saved are replaced by the stored
            // definitions.
            var markerDefinitions = new BindingList<MarkerDefinitionForView>();
            foreach (var item in settings.markerSettings.StaticMarkerDefinitions)
            {
                // Markers flagged by either Inspectra check belong to the second grid and are left
                // out here.
                if (!item.IsLinkedInspectraMarker() && !item.IsNonLinkedInspectraMarker())
                {
                    markerDefinitions.Add(new MarkerDefinitionForView(item, this.modeValueRetriever, this.orderUnitValueRetriever));
                }
            }

            // need to add a new one //
            if( this.addNewLocalMarker && !this.addNewLocalMarkerHandled)
            {
                // The new marker starts with fundamental 1.0, factor 1, sideband offset 0 and a
                // unique name in parentheses.
                MarkerDefinition mDef = new MarkerDefinition();
                mDef.Freq = new DynValueSettings(1.0);
                string sName = Properties.Resources.NewName;
                string sNum = null;
                bool bFound = false;
                // Tries the base name, then the base name followed by 1 to 99, each wrapped in
                // parentheses, and keeps the first one no existing marker uses. With base N and
                // markers "(N)" and "(N1)" present, the result is "(N2)"; if all 100 names are
                // taken, the loop ends on "(N99)" and that name is reused.
                for (int nameLoop = 0; nameLoop < 100; nameLoop++)
                {
                    sNum = sName + (nameLoop == 0 ? "" : nameLoop.ToString());
                    bFound = true;
                    foreach (var item in settings.markerSettings.StaticMarkerDefinitions)
                    {
                        if (item.Name == "(" + sNum + ")")
                        {
                            bFound = false;
                            break;
                        }
                    }

                    if (bFound)
                        break;
                }
                mDef.Name = "(" + sNum + ")";
                mDef.Factor = 1;
                mDef.SidebandOffset = new DynValueSettings(0);
                markerDefinitions.Add(new MarkerDefinitionForView(mDef, this.modeValueRetriever, this.orderUnitValueRetriever));
            }

            // Rebinding is what makes the grid show the rebuilt list; SaveLocalMarkerProperties
            // later reads the same BindingList back from DataSource.
            this.gridControlLocalMarkers.DataSource = markerDefinitions;
        }

        /// <summary>
        /// Shows the flagged markers in the second grid, grouped by curve and, when present, by
        /// linked type; the label replaces the grid when no curve has an InspectraId.
        /// </summary>
        private void LoadInspectraMarkers()
        {
            var inspectraMarkersPresent = this.IsInspectraPresent();
            var markers = settings.markerSettings.EnableCollapsedMarkers;
            this.lbNoInspectra.Visible = !inspectraMarkersPresent;
            this.gridControlInspectra.Visible = inspectraMarkersPresent;
            // Collapsed column follows the stored flag until the checkbox changes it.
            this.colCollapsedNonLinked.Visible = markers ;

            BindingList<MarkerDefinition> markerDefinitions = new BindingList<MarkerDefinition>();

            // FindAll returns the MarkerDefinition objects themselves, so edits in this grid act
            // on the instances held in StaticMarkerDefinitions.
            var inspectraMarkers = settings.markerSettings.StaticMarkerDefinitions.FindAll(delegate (MarkerDefinition x) { return x.IsLinkedInspectraMarker() || x.IsNonLinkedInspectraMarker(); });

            // Sort uses MarkerDefinition's own comparison; the grid's SortInfo orders by module,
            // linked type and comparison object as well.
            inspectraMarkers.Sort();

            foreach (var item in inspectraMarkers)
            {
                markerDefinitions.Add(item);
            }

            this.gridControlInspectra.DataSource = markerDefinitions;

            // The module column and its grouping appear only when more than one curve has an
            // InspectraId.
            this.colInspectraModule.Visible = settings.acSettings.curveSettingsList.FindAll(x=>!string.IsNullOrEmpty(x.InspectraId)).Count>1; 
            this.colInspectraModule.GroupIndex = this.colInspectraModule.Visible ? 0 : -1;

            this.colLinkedGrouping.Visible = inspectraMarkers.Find(x => x.IsLinkedInspectraMarker()) != null;
            // Group levels: with the module column visible it groups at 0 and the linked type at
            // 1; with it hidden the module gets -1 and the linked type 0, since -1 + 1 = 0. With
            // no linked marker the linked grouping is turned off with -1.
            this.colLinkedGrouping.GroupIndex = this.colLinkedGrouping.Visible ? this.colInspectraModule.GroupIndex + 1 : -1;
        }

        /// <summary>
        /// Gated like LoadProperties. Local markers are saved before the second grid's markers: the
        /// first step keeps flagged entries and appends the local rows, the second removes flagged
        /// entries and appends the grid's, so StaticMarkerDefinitions ends with local markers
        /// followed by flagged ones.
        /// </summary>
        public void SaveProperties()
        {
            if (!selected)
                return;

            this.SaveGeneralMarkerSettings();
            this.SaveInteractiveMarker();
            this.SaveLocalMarkerProperties(settings.markerSettings, false);
            this.SaveInspectraMarkers();
        }


        private void SaveGeneralMarkerSettings()
        {
            this.settings.markerSettings.ConnectMarkerDots = this.connectMarkerDotsCheckbox.Checked;
            this.settings.markerSettings.HideMarkerDots = this.cbHideMarkerDots.Checked;
            this.settings.markerSettings.EnableFactoredLabeling = this.cbFactoredLabeling.Checked;
            // Each combo needs a selection here, because unboxing a null SelectedItem to DashStyle
            // throws.
            this.settings.markerSettings.DashStyleFundamental = (System.Drawing.Drawing2D.DashStyle)this.comboFundamental.SelectedItem;
            this.settings.markerSettings.DashStyleHarmonics = (System.Drawing.Drawing2D.DashStyle)this.comboHarmonic.SelectedItem;
            this.settings.markerSettings.DashStyleSidebands = (System.Drawing.Drawing2D.DashStyle)this.comboSidebands.SelectedItem;
            this.settings.markerSettings.BoldFundamental = this.cbBoldFundamental.Checked;
            this.settings.markerSettings.BoldHarmonics = this.cbBoldHarmonic.Checked;
            this.settings.markerSettings.BoldSidebands = this.cbBoldSidebands.Checked;
        }

        private void SaveInteractiveMarker()
        {

            this.settings.markerSettings.InteractiveMarkerDefinition.HarmonicAbove = (int)this.numericUpDownAboveHarmMarkers.Value;
            this.settings.markerSettings.InteractiveMarkerDefinition.HarmonicBelow = (int)this.numericUpDownBelowHarmMarkers.Value;
            this.settings.markerSettings.InteractiveMarkerDefinition.SidebandCount = (int)this.numericUpDownSidebandCountMarkers.Value;
            // With no value in the editor the stored offset is left as it is.
            if (this.offsetEditor.DynamicValue != null)
                this.settings.markerSettings.InteractiveMarkerDefinition.SidebandOffset = this.offsetEditor.DynamicValue.Clone();
            // One checkbox drives both the definition's Active flag and InteractiveMarkerEnabled.
            this.settings.markerSettings.InteractiveMarkerDefinition.Active = this.checkBoxEnabled.Checked;
            this.settings.markerSettings.InteractiveMarkerEnabled = this.checkBoxEnabled.Checked;
            this.settings.markerSettings.InteractiveMarkerDefinition.Color = this.btnColorMarkers.SelectedColor;
            this.settings.markerSettings.ShowHarmonicLabelsInteractive = this.cbShowHarmonicLabels.Checked;
            this.settings.markerSettings.ShowHarmonicsInteractive = this.cbShowHarmonics.Checked;
            this.settings.markerSettings.ShowSidebandsInteractive = this.cbShowSidebands.Checked;
            this.settings.markerSettings.ShowMarkerLabelInteractive = this.cbShowMarkerLabel.Checked;
        }

        /// <summary>
        /// With applyToPreferences false, the grid's markers replace every unflagged static marker
        /// in markerSettings; with true the list is left alone and the three flags are persisted
        /// through SaveToRegistry.
        /// </summary>
        private void SaveLocalMarkerProperties(MarkerSettings markerSettings, bool applyToPreferences)
        {
            if (!applyToPreferences)
            {
                // Reads back the BindingList bound in LoadLocalMarkers or SortFundamental.
                BindingList<MarkerDefinitionForView> markerDefs = this.gridControlLocalMarkers.DataSource as BindingList<MarkerDefinitionForView>;

                List<MarkerDefinition> definitions = new List<MarkerDefinition>();

                foreach (var item in markerDefs)
                {
                    definitions.Add(item.MarkerDefinition);
                }

                // The predicate removes only unflagged markers, so the markers owned by the second
                // grid survive this step.
                markerSettings.StaticMarkerDefinitions.RemoveAll(delegate (MarkerDefinition x) { return !x.IsLinkedInspectraMarker() && !x.IsNonLinkedInspectraMarker(); });
                markerSettings.StaticMarkerDefinitions.AddRange(definitions);
                

            }

            // Flags of groupBox1 are written in both modes.
            markerSettings.EnableCollapsedMarkers = this.cbEnableCollapsedMarkers.Checked;
            markerSettings.ShowHarmonicLabels = this.checkBox2.Checked;
            markerSettings.ShowMarkerLabel = this.checkBox1.Checked;


            if (applyToPreferences)
                markerSettings.SaveToRegistry();

        }


        /// <summary>
        /// Walking backwards keeps RemoveAt from shifting entries not yet visited; with flagged
        /// entries at 2 and 3, index 3 goes first and index 2 is still correct.
        /// </summary>
        private void SaveInspectraMarkers()
        {
            for (int i = settings.markerSettings.StaticMarkerDefinitions.Count - 1; i >= 0; --i)
            {
                var item = settings.markerSettings.StaticMarkerDefinitions[i];
                if (item.IsLinkedInspectraMarker() || item.IsNonLinkedInspectraMarker())
                {
                    settings.markerSettings.StaticMarkerDefinitions.RemoveAt(i);
                }
            }
            // The grid list holds the same objects found in LoadInspectraMarkers, so re-adding
            // them puts the edited instances back after the local markers.
            BindingList<MarkerDefinition> markers = this.gridControlInspectra.DataSource as BindingList<MarkerDefinition>;

            this.settings.markerSettings.StaticMarkerDefinitions.AddRange(markers);
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }



        /// <summary>
        /// Shared by all three line-style combos; the sender tells which one is painting.
        /// </summary>
        private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            this.DrawItem(e, sender as ComboBox);
        }



        /// <summary>
        /// Context-menu copy of the selected rows.
        /// </summary>
        private void OnCopyClickBase(object sender, EventArgs e)
        {
            this.Copy(true);
        }
        /// <summary>
        /// Context-menu copy of every row.
        /// </summary>
        private void OnCopyAllClickBase(object sender, EventArgs e)
        {
            this.Copy(false);
        }
        /// <summary>
        /// Context-menu paste starting at the focused row.
        /// </summary>
        private void OnPasteClickBase(object sender, EventArgs e)
        {
            this.Paste();
        }
        /// <summary>
        /// Context-menu sort, offered only on the fundamental column.
        /// </summary>
        private void OnSortClickBase(object sender, EventArgs e)
        {
            this.SortFundamental();
        }

        /// <summary>
        /// Hides every item, then shows them according to the hit: remove and copy on an existing
        /// data row, copy-all on any row but the new-item row (or anywhere when the clipboard has
        /// text), paste whenever the clipboard has text, and sort on the fundamental column. The
        /// custom menu is assigned only if at least one item is visible.
        /// </summary>
        void gridViewLocalMarkers_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            bool bHasData = this.CanPaste();

            this.itemCopyAll.Visible=false;
            this.itemCopy.Visible=false;
            this.itemPaste.Visible=false;
            this.itemRemove.Visible=false;
            this.itemSort.Visible=false;

            if ( (e.HitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle || bHasData) && sender==this.gridViewLocalMarkers)
            {

                // Translates the view row handle into the index in the bound list; a negative
                // index or the new-item row leaves remove and copy hidden.
                int handle = this.gridViewLocalMarkers.GetDataSourceRowIndex(e.HitInfo.RowHandle);
                var markers = this.gridViewLocalMarkers.DataSource as BindingList<MarkerDefinitionForView>;
                if (handle >= 0 && handle < markers.Count && e.HitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle && e.HitInfo.InRow)
                {
                    // the remove 'actition' must know which index is removed. The tag is then used to pass this information. //
                    this.itemRemove.Tag = e.HitInfo.RowHandle;
                    // The Tag keeps the view row handle, which OnRemoveClick passes to DeleteRow.
                    this.itemRemove.Visible = true;
                    this.itemCopy.Tag = null;
                    this.itemCopy.Visible = true;
                }
                this.itemCopyAll.Tag = null;
                this.itemCopyAll.Visible = true;


                if (bHasData)
                {
                    this.itemPaste.Tag = e.HitInfo.RowHandle;
                    this.itemPaste.Visible = true;
                }
                if (e.HitInfo.InColumn && e.HitInfo.Column == this.colFundamental)
                {
                    this.itemSort.Tag = e.HitInfo.Column;
                    this.itemSort.Visible = true;
                }
            }

            if( this.itemCopyAll.Visible || this.itemCopy.Visible || this.itemPaste.Visible || this.itemRemove.Visible || this.itemSort.Visible )
                e.Menu = this.menu;

        }


        /// <summary>
        /// Runs when the user starts a row in the new-item row. The wrapper created by the binding
        /// list gets both retrievers and a fresh MarkerDefinition first, then defaults are written
        /// through the grid: fundamental 1, the resource name, factor 1, sideband offset 1, active,
        /// and the resource marker color.
        /// </summary>
        void gridViewLocalMarkers_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            var markers = this.gridViewLocalMarkers.DataSource as BindingList<MarkerDefinitionForView>;
            if (markers == null)
                return;

            int row = this.gridViewLocalMarkers.GetDataSourceRowIndex(e.RowHandle);
            if (row >= 0 && row < markers.Count)
            {
                markers[row].ModeValueRetriever = this.modeValueRetriever;
                markers[row].OrderUnitValueRetriever = this.orderUnitValueRetriever;
                markers[row].MarkerDefinition = new MarkerDefinition();
            }

            // The column that holds the focus is skipped so the value the user is typing into it
            // is not overwritten.
            if (this.gridViewLocalMarkers.FocusedColumn != this.colFundamental)
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colFundamental, new DynValueSettings(1));
            if (this.gridViewLocalMarkers.FocusedColumn != this.colName)
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colName, Properties.Resources.NewName);
            if (this.gridViewLocalMarkers.FocusedColumn != this.colFactor)
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colFactor, 1);
            if (this.gridViewLocalMarkers.FocusedColumn != this.colSidebandsOffset)
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colSidebandsOffset, new DynValueSettings(1));
            if (this.gridViewLocalMarkers.FocusedColumn != this.colActive)
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colActive, true);
            if (this.gridViewLocalMarkers.FocusedColumn != this.colColor)
            {
                // Default color comes from resourceSettings.markerColor.
                var color = this.settings.resourceSettings.markerColor;
                this.gridViewLocalMarkers.SetRowCellValue(e.RowHandle, this.colColor, color);
            }

        }

        void gridViewLocalMarkers_MouseDown(object sender, MouseEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView v = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = v.CalcHitInfo(e.X, e.Y);

            // PR : 17934 => clicks to trigger a combobox are not seen as clicks to Edit the cell
            // but the Edit the cell overrules the combobox => don't want that
            if (info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
            {
                // Closing the editor and posting the row commits any pending edit before the
                // clicked cell is handled.
                v.CloseEditor();
                v.UpdateCurrentRow();
            }
        }

        /// <summary>
        /// Rules: an empty value is accepted only in the new-item row. A plain value in the factor
        /// column must parse in the current culture as a number above 0, so "0", "-2" or "abc" are
        /// rejected. A static sideband offset must lie between 0 and MaxOffset, and a static
        /// fundamental must be above 0. Channel-bound values and other columns pass.
        /// </summary>
        void gridViewLocalMarkers_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (e.Value == null)
            {
                if (this.gridViewLocalMarkers.FocusedRowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
                {
                    e.Valid = false;
                }
            }
            else
            {
                DynValueSettings dynValue = e.Value as DynValueSettings;

                if (dynValue == null) // means combobox
                {
                    double result;
                    // Parsed for every plain value, but only the factor column acts on the result.
                    bool invalidDouble = !double.TryParse(e.Value.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result) || result <= 0;
                    if (this.gridViewLocalMarkers.FocusedColumn == this.colFactor && invalidDouble)
                    {
                        e.Valid = false;
                        e.ErrorText = Properties.Resources.InvalidMarkerParameterText1;
                    }
                }
                else
                {
                    if (this.gridViewLocalMarkers.FocusedColumn == this.colSidebandsOffset && string.IsNullOrEmpty(dynValue.ChannelId))
                    {
                        double tempResult;
                        // Round-trips the stored double through text; e.g. 250 passes and 100001
                        // fails with the message ending in " 100000".
                        if (!double.TryParse(dynValue.DefaultValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out tempResult) || tempResult < 0 || tempResult > ControlMarkers.MaxOffset)
                        {
                            e.Valid = false;
                            e.ErrorText = Properties.Resources.InvalidMarkerOffset + " " + ControlMarkers.MaxOffset;
                        }
                    }
                    else if (this.gridViewLocalMarkers.FocusedColumn == this.colFundamental && string.IsNullOrEmpty(dynValue.ChannelId))
                    {
                        // A static fundamental of 0 or below fails, e.g. 0.0 or -1.
                        if (dynValue.DefaultValue <= 0.0)
                        {
                            e.Valid = false;
                            e.ErrorText = Properties.Resources.InvalidMarkerParameterText1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The timer is started once the local grid control has loaded.
        /// </summary>
        void gridControlLocalMarkers_Load(object sender, EventArgs e)
        {
            if (this.timerAddNewLocalMarker != null)
                this.timerAddNewLocalMarker.Start();
        }


        /// <summary>
        /// Draws the item's dash style as a horizontal line. An index below 0 means there is no
        /// item to draw, and a null pen means the item is too narrow. Background and focus
        /// rectangle are drawn only while the list is open, so the closed box shows just the line.
        /// </summary>
        void DrawItem(DrawItemEventArgs e, ComboBox comboBox)
        {
            if (e.Index < 0)
                return;

            System.Drawing.Point p1 = System.Drawing.Point.Empty;
            System.Drawing.Point p2 = System.Drawing.Point.Empty;
            Pen pen = null;

            this.PrepareDrawItem(e, ref p1, ref p2, ref pen, comboBox);
            if (pen == null)
                return;

            if (comboBox.DroppedDown)
                e.DrawBackground();

            e.Graphics.DrawLine(pen, p1, p2);

            if (comboBox.DroppedDown)
                e.DrawFocusRectangle();

            // Each call creates its own pen, so it is disposed here after drawing.
            if (pen != null)
                pen.Dispose();
        }
        /// <summary>
        /// The line is centered vertically and inset by pixelOffset on both sides: bounds Left 0,
        /// Width 100, Top 20, Height 16 give a line from (3, 28) to (97, 28). Bounds 6 pixels wide
        /// or less leave pen null.
        /// </summary>
        void PrepareDrawItem(DrawItemEventArgs e, ref System.Drawing.Point p1, ref System.Drawing.Point p2, ref Pen pen, ComboBox comboBox)
        {
            System.Drawing.Drawing2D.DashStyle ds = (System.Drawing.Drawing2D.DashStyle)comboBox.Items[e.Index];
            int xLeft = e.Bounds.Left + pixelOffset;
            int xRight = e.Bounds.Right - pixelOffset;
            if (xLeft >= xRight)
                return;
            int yPos = e.Bounds.Top + e.Bounds.Height / 2;

            p1 = new System.Drawing.Point(xLeft, yPos);
            p2 = new System.Drawing.Point(xRight, yPos);
            pen = new Pen(this.ForeColor);
            pen.DashStyle = ds;
        }


        /// <summary>
        /// The row handle comes from the Tag set in gridViewLocalMarkers_ShowGridMenu when the menu
        /// opened.
        /// </summary>
        void OnRemoveClick(object sender, EventArgs e)
        {
            this.gridViewLocalMarkers.DeleteRow((int)this.itemRemove.Tag);
            this.gridViewLocalMarkers.RefreshData();
        }


        /// <summary>
        /// Shortcuts act only in the grid's default state, so Ctrl+C and Ctrl+V inside an open cell
        /// editor keep working on text. Ctrl+C copies the selected rows or, if none are selected,
        /// all rows; Ctrl+V moves focus to the first visible column and raises bPastedViaKeyboard
        /// before pasting.
        /// </summary>
        void gridViewLocalMarkers_KeyDown(object sender, KeyEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;

            if (gridView != null &&  gridView.IsDefaultState)
            {
                if (e.KeyData == (Keys.Control | Keys.C))
                {
                    this.Copy(true, true);
                    e.Handled = true;
                }
                else if (e.KeyData == (Keys.Control | Keys.V))
                {
                    gridView.FocusedColumn = gridView.GetVisibleColumn(0);
                    bPastedViaKeyboard = true;
                    this.Paste();
                    e.Handled = true;
                }
             }
        }

        void gridViewLocalMarkers_ShownEditor(object sender, EventArgs e)
        {
            // if Ctrl-V has started the editor this event is called
            // and we close the editor because it messes everything up
            // doesn't happen when using context menu > paste

            if (bPastedViaKeyboard)
            {
                // Cleared first, so only the editor opened by that keystroke is cancelled.
                bPastedViaKeyboard = false;
                gridViewLocalMarkers.CancelUpdateCurrentRow();
                gridViewLocalMarkers.CloseEditor();
            }
        }

        /// <summary>
        /// Only the color, enabled and collapsed columns can be edited in this grid; any other
        /// column's editor is cancelled. When the focused row does not map to an index in the bound
        /// list, nothing is cancelled.
        /// </summary>
        void gridViewInspectra_ShowingEditor(object sender, CancelEventArgs e)
        {
            var markers = this.gridControlInspectra.DataSource as BindingList<MarkerDefinition>;
            var handle = this.gridViewInspectra.GetDataSourceRowIndex(this.gridViewInspectra.FocusedRowHandle);
            if (handle >= 0 && handle < markers.Count)
            {
                var curMarker = markers[handle];

                if (this.gridViewInspectra.FocusedColumn != this.colColorNonLinked &&
                    this.gridViewInspectra.FocusedColumn != this.colEnabledNonLinked &&
                    this.gridViewInspectra.FocusedColumn != this.colCollapsedNonLinked)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Group rows keyed by a curve Guid show the display name of that curve's InspectraId. Rows
        /// grouped by another type keep the default text; a Guid with no matching curve shows an
        /// empty caption, and without the parser service the text is left unchanged.
        /// </summary>
        void gridViewInspectra_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            var info = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
            if (info == null)
                return;
            if (!(info.EditValue is Guid))
                return;
            Guid curveGuid = (Guid)info.EditValue;
            var curve = settings.acSettings.curveSettingsList.Find(delegate (CurveSettings x) { return x.CurveId == curveGuid; });

            if (curve == null)
            {
                info.GroupText = string.Empty;
                return;
            }

            var parser = this.info.Host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
            if (parser != null)
            {
                string name = parser.GetDisplayName(curve.InspectraId);
                info.GroupText = name;
            }
        }



        /// <summary>
        /// A left click on a column header copies the focused row's value in that column to every
        /// later row. Clicks with another button, or while the cursor is not the default one, are
        /// ignored. E.g. focused row 2 of 5 and a click on the Active header give rows 3 and 4 the
        /// Active value of row 2.
        /// </summary>
        protected void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null || e.Button != MouseButtons.Left || Cursor.Current != Cursors.Default)
            {
                return;
            }
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));

            if (info.InColumn)
            {
                DevExpress.XtraGrid.Columns.GridColumn column = info.Column;
                //set all in column
                int focusedViewRow = view.FocusedRowHandle;
                // only when no new row
                // Check PR 18408/18420/18441 => last row + header
                if (focusedViewRow == DevExpress.XtraGrid.GridControl.InvalidRowHandle || view.IsNewItemRow(focusedViewRow) || view.IsGroupRow(focusedViewRow))
                {
                    return;
                }

                if (view == gridViewInspectra)
                {
                    this.HandleHeaderClickingInspectraMarkers(view, column, focusedViewRow);
                }
                else
                {
                    this.HandleHeaderClickingLocalMarkers(view, column, focusedViewRow);
                }
            }
        }

        /// <summary>
        /// Picks the reference value for the clicked column; enum columns are wrapped in
        /// EnumWithName with the retrievers' names because their combo editors hold that type.
        /// Name, fundamental and sideband unit headers copy nothing.
        /// </summary>
        protected void HandleHeaderClickingLocalMarkers(DevExpress.XtraGrid.Views.Grid.GridView view, DevExpress.XtraGrid.Columns.GridColumn column, int refRow)
        {

            var def = view.GetRow(refRow) as MarkerDefinitionForView;
            if (def == null)
                return;

            object val = null;

            if (column == colActive)
                val = def.Active;
            else if (column == colCollapsed)
                val = def.Collapsed;
            else if (column == colColor)
                val = def.Color;
            else if (column == colFactor)
                val = def.Factor;
            else if (column == colHarmonicsBelow)
                val = def.HarmonicBelow;
            else if (column == colHarmonicsAbove)
                val = def.HarmonicAbove;
            else if (column == colHarmonicsMode)
                val = new EnumWithName<MarkerHarmonicsMode>(def.Mode, this.modeValueRetriever.GetName( def.Mode));
            else if (column == colUnit)
                val = new EnumWithName<OrderUnit>(def.OrderUnit, this.orderUnitValueRetriever.GetName(def.OrderUnit)); // must be enumWithName<OrderUnit>
            else if (column == colSidebandsOffset)
                val = def.SidebandOffset;
            else if (column == colSidebandsCount)
                val = def.SidebandCount;
            else
                return;


            try
            {
                // Rows after refRow are addressed by handle; exceptions from SetRowCellValue end
                // the loop silently.
                for (int row = refRow + 1; row < view.DataRowCount; row++)
                {
                    // unordered array, but nevermind... have no other solution
                    view.SetRowCellValue(row, column, val);
                }
            }
            catch (Exception exc)
            {
                // for some reason it is not possible to do a SetRowCellValue when there is no GridControl
                // e.g. during initialization of controls => need to wrap with try
            }
        }

        /// <summary>
        /// Same propagation for the second grid, limited to the three columns that
        /// gridViewInspectra_ShowingEditor lets the user edit.
        /// </summary>
        protected void HandleHeaderClickingInspectraMarkers(DevExpress.XtraGrid.Views.Grid.GridView view, DevExpress.XtraGrid.Columns.GridColumn column, int refRow)
        {

            var def = view.GetRow(refRow) as MarkerDefinition;
            if (def == null)
                return;

            object val = null;

            if (column == this.colEnabledNonLinked)
                val = def.Active;
            else if (column == this.colCollapsedNonLinked)
                val = def.Collapsed;
            else if (column == this.colColorNonLinked)
                val = def.Color;
            else
                return;

            try
            {
                for (int row = refRow + 1; row < view.DataRowCount; row++)
                {
                    // unordered array, but nevermind... have no other solution
                    view.SetRowCellValue(row, column, val);
                }
            }
            catch (Exception exc)
            {
                // for some reason it is not possible to do a SetRowCellValue when there is no GridControl
                // e.g. during initialization of controls => need to wrap with try
            }
        }

        #region copy and paste

        /// <summary>
        /// True when the clipboard holds text in any form; drives the paste item and the copy-all
        /// item in the context menu.
        /// </summary>
        public bool CanPaste()
        {
            IDataObject data = Clipboard.GetDataObject();

            if (data == null)
                return false;

            if (!data.GetDataPresent(DataFormats.Text))
                return false;

            return true;
        }

        /// <summary>
        /// Used by Ctrl+C: when selected rows are asked for but no data row other than the new-item
        /// row is selected, every row is copied instead.
        /// </summary>
        public void Copy(bool bSelectedRows, bool bCopyAllIfNoneSelected)
        {
            if (bCopyAllIfNoneSelected && bSelectedRows)
            {
                // check if there are selected rows //
                bool bFound = false;
                for (int viewRow = 0; viewRow < this.gridViewLocalMarkers.RowCount; viewRow++)
                {
                    int handle = this.gridViewLocalMarkers.GetVisibleRowHandle(viewRow);
                    if (!this.gridViewLocalMarkers.IsNewItemRow(handle) && this.gridViewLocalMarkers.IsRowSelected(handle))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                    bSelectedRows = false;

            }
            this.Copy(bSelectedRows);
        }

        /// <summary>
        /// Writes rows as tab-separated lines ending in CRLF, with visible columns ordered by
        /// VisibleIndex. Enum cells become their integer value, colors their ARGB integer (opaque
        /// red gives -65536) and dynamic values the output of ToStringForCopy, which Paste
        /// reverses. Clipboard failures are swallowed.
        /// </summary>
        public void Copy(bool bSelectedRows)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = this.gridViewLocalMarkers;

            if (view == null)
                return;

            // Closing the editor first commits a value still being edited, so it is part of the
            // copy.
            view.CloseEditor();

            ArrayList columns = new System.Collections.ArrayList();

            //first go and copy full columns
            for (int i = 0; i < view.Columns.Count; i++)
            {
                DevExpress.XtraGrid.Columns.GridColumn curCol = view.GetVisibleColumn(i);
                if (curCol != null)
                {
                    columns.Add(curCol);
                }
            }

            //go and copy from left to right
            List<DevExpress.XtraGrid.Columns.GridColumn> copyColumns = new List<DevExpress.XtraGrid.Columns.GridColumn>();
            for (int i = 0; i < view.Columns.Count; i++)
            {
                DevExpress.XtraGrid.Columns.GridColumn curCol = view.Columns[i];
                if (curCol.Visible)
                    copyColumns.Add(curCol);
            }


            copyColumns.Sort(delegate (DevExpress.XtraGrid.Columns.GridColumn x, DevExpress.XtraGrid.Columns.GridColumn y)
            {
                return x.VisibleIndex.CompareTo(y.VisibleIndex);
            });

            //copy from top to down
            StringBuilder sb = new StringBuilder();
            // The new-item row is skipped; with bSelectedRows set, unselected rows are skipped
            // too.
            for (int idxRows = 0; idxRows < view.DataRowCount; ++idxRows)
            {
                if (!view.IsNewItemRow(idxRows))
                {
                    if (!bSelectedRows || view.IsRowSelected(idxRows))
                    {
                        for (int i = 0; i < copyColumns.Count; i++)
                        {
                            //from left to right
                            var curCol = copyColumns[i];
                            var value = view.GetRowCellValue(idxRows, curCol);
                            string str = value.ToString();
                            if (curCol == this.colUnit || curCol == this.colHarmonicsMode)
                            {
                                if (value is EnumWithName<MarkerHarmonicsMode>)
                                {
                                    str = ((int)(value as EnumWithName<MarkerHarmonicsMode>).Value).ToString();
                                }
                                else if (value is EnumWithName<OrderUnit>)
                                {
                                    str = ((int)(value as EnumWithName<OrderUnit>).Value).ToString();
                                }
                            }
                            else if (curCol == this.colColor)
                            {
                                if (value is Color)
                                {
                                    str = ((Color)value).ToArgb().ToString();
                                }
                            }
                            else if (curCol == this.colFundamental || curCol == this.colSidebandsOffset)
                            {
                                var dynValue = value as DynValueSettings;
                                if (dynValue != null)
                                    str = dynValue.ToStringForCopy();
                            }

                            // Every column but the first is preceded by a tab.
                            if (i != 0)
                                sb.Append("\t" + str.ToString());
                            else
                                sb.Append(value.ToString());
                        }
                        sb.Append("\r\n");
                    }
                }
            }

            try
            {
                Clipboard.SetDataObject(new DataObject(sb.ToString()), true);
            }
            catch (Exception e)
            {
                // no exception please /
            }

        }


        /// <summary>
        /// Pastes clipboard lines starting at the focused row, or at the first row if none is
        /// focused. Each line is split on tabs and field k goes to the visible column whose
        /// VisibleIndex is k; when the focus reaches the new-item row a new row is added first.
        /// Pasting stops at an empty line, at the end of the text, when MoveNext leaves the rows,
        /// when a field cannot be converted, or when the user aborts after the first invalid value.
        /// </summary>
        public void Paste()
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = this.gridViewLocalMarkers;

            if (gridView == null)
                return;

            IDataObject data = Clipboard.GetDataObject();

            if (data == null)
                return;

            if (!data.GetDataPresent(DataFormats.Text))
                return;

            string pasteData = (string)data.GetData(DataFormats.Text);

            System.IO.StringReader reader = new System.IO.StringReader(pasteData);

            if (gridView.FocusedRowHandle == DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                gridView.MoveFirst();

            int currentRowHandle = gridView.FocusedRowHandle;
            int currentVisibleBodyColumn = 0;

            List<DevExpress.XtraGrid.Columns.GridColumn> gridColumns = new List<DevExpress.XtraGrid.Columns.GridColumn>();
            // Collects visible columns by visible index; with no visible column there is nothing
            // to paste into.
            for (int i = 0; i < gridView.Columns.Count; ++i)
            {
                var column = gridView.GetVisibleColumn(currentVisibleBodyColumn + i);
                if (column != null)
                    gridColumns.Add(column);
            }

            if (gridColumns.Count == 0)
                return;

            DevExpress.XtraGrid.Columns.GridColumn[] columns = gridColumns.ToArray();

            // Subscribed only for the duration of the paste and removed again on both the normal
            // and the conversion-failure exit.
            gridView.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(view_InvalidValueException);

            // Resets the state read by view_InvalidValueException: no abort yet, first error not
            // yet reported, no row written.
            bPasteAbort = false;
            bPasteFirstError = true;
            pasteRow = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
            // BeginUpdate holds back repaints until the matching EndUpdate on either exit.
            gridView.BeginUpdate();

            string line = reader.ReadLine();
            while (line != null && line.Length > 0)
            {

                // Start PR 14972 => if the last line is a 'copy of the last pasted line', then the focus 
                // is no longer on the new item row

                if (gridView.IsNewItemRow(currentRowHandle))
                {
                    // Focus on the new-item row means the line is beyond the existing rows, so a
                    // real row is created before any value is written.
                    gridView.AddNewRow();
                }

                string[] values = line.Split('\t');

                for (int i = 0; i < columns.Length; i++)
                {
                    var row = gridView.GetRow(currentRowHandle) as MarkerDefinitionForView;
                    if (row == null)
                        continue;

                    // Maps the column to its field; a line with fewer fields leaves the remaining
                    // columns unchanged.
                    var col = columns[i].VisibleIndex - currentVisibleBodyColumn;
                    if (col < values.Length)
                    {
                        try
                        {
                            // reset before SetRowValue because that call can lead to errors, which calls exception handling
                            this.pasteRow = currentRowHandle;
                            this.pasteColumn = columns[i];
                            object value = values[col]; // in case of strings
                            if (columns[i] == this.colUnit)
                            {
                                // Enum fields are the integers written by Copy, e.g. "2" becomes
                                // OrderUnit value 2 with its display name.
                                var temp = (OrderUnit)int.Parse(values[col]);
                                value = new EnumWithName<OrderUnit>(temp, this.orderUnitValueRetriever.GetName(temp));
                            }
                            else if (columns[i] == this.colHarmonicsMode)
                            {
                                var temp = (MarkerHarmonicsMode)int.Parse(values[col]);
                                value = new EnumWithName<MarkerHarmonicsMode>(temp, this.modeValueRetriever.GetName(temp));
                            }
                            else if (columns[i] == this.colColor)
                            {
                                // "-65536" turns back into opaque red.
                                value = Color.FromArgb(int.Parse(values[col]));
                            }
                            else if (columns[i] == this.colSidebandsOffset || columns[i] == this.colFundamental)
                            {
                                // Dynamic values use the parser that matches ToStringForCopy.
                                value = DynValueSettings.TryParseForPaste(values[col]);
                            }

                            gridView.SetRowCellValue(currentRowHandle, columns[i], value);

                        }
                        catch (Exception ex)
                        {
                            // stop pasting when a value cannot be converted
                            gridView.InvalidValueException -= view_InvalidValueException;
                            gridView.EndUpdate();
                            return;
                        }

                        if (this.bPasteAbort)
                            break;
                    }
                }

                if (this.bPasteAbort)
                    break;

                // After the last data row MoveNext reaches the new-item row, so the next line adds
                // a row; an invalid handle ends the paste.
                gridView.MoveNext();
                currentRowHandle = gridView.FocusedRowHandle;
                if (currentRowHandle == DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                    break;

                line = reader.ReadLine();
            }

            gridView.InvalidValueException -= new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(view_InvalidValueException);
            pasteColumn = null;

            // Refreshes the grid from the data source and leaves the focus on the last row
            // written, or on the invalid handle when nothing was written.
            this.gridControlLocalMarkers.RefreshDataSource();

            gridView.FocusedRowHandle = pasteRow;

            gridView.EndUpdate();
        }

        /// <summary>
        /// Cell being pasted, read by view_InvalidValueException to build its message; cleared once
        /// the paste ends.
        /// </summary>
        DevExpress.XtraGrid.Columns.GridColumn pasteColumn;
        int pasteRow = 0;

        /// <summary>
        /// Raised by Ctrl+V and cleared by gridViewLocalMarkers_ShownEditor.
        /// </summary>
        bool bPastedViaKeyboard = false;

        /// <summary>
        /// bPasteFirstError lets only the first invalid value of a paste show a message;
        /// bPasteAbort records the user's answer and stops the loops in Paste.
        /// </summary>
        private bool bPasteFirstError, bPasteAbort;
        /// <summary>
        /// On the first invalid value during a paste, shows column caption, row (or the new-row
        /// text for a negative handle), the value or "NULL", and the grid's error text, then asks
        /// whether to stop. Updates are ended while the message box is up and resumed afterwards.
        /// NoAction suppresses the grid's own handling, so later errors in the same paste pass
        /// silently.
        /// </summary>
        void view_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            if (this.bPasteFirstError)
            {
                this.bPasteFirstError = false;

                if (pasteColumn != null)
                {
                    this.gridControlLocalMarkers.EndUpdate();
                    string row = pasteRow < 0 ? Properties.Resources.NewRow : pasteRow.ToString();
                    string msg = string.Format( Properties.Resources.SignalGridPasteError, pasteColumn.Caption, row, e.Value != null ? e.Value.ToString() : "NULL", e.ErrorText );
                    this.bPasteAbort = System.Windows.Forms.MessageBox.Show(this, msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
                    this.gridControlLocalMarkers.BeginUpdate();
                }
             }
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }


        #endregion copy and paste

        /// <summary>
        /// Sorts a copy of the rows by Freq and binds it as a new list; List.Sort is not stable, so
        /// markers with equal frequencies may change order.
        /// </summary>
        void SortFundamental()
        {
            var markers = this.gridControlLocalMarkers.DataSource as BindingList<MarkerDefinitionForView>;
            if (markers != null)
            {
                var newList = new List<MarkerDefinitionForView>(markers);

                newList.Sort(delegate (MarkerDefinitionForView x, MarkerDefinitionForView y) { return x.Freq.CompareTo(y.Freq); });

                this.gridControlLocalMarkers.DataSource = new BindingList<MarkerDefinitionForView>(newList);
            }
        }

        /// <summary>
        /// Shows or hides the collapsed columns of both grids as soon as the box changes, before
        /// anything is saved.
        /// </summary>
        private void cbEnableCollapsedMarkers_CheckedChanged(object sender, EventArgs e)
        {
            this.colCollapsed.Visible = this.cbEnableCollapsedMarkers.Checked;
            this.colCollapsedNonLinked.Visible = this.cbEnableCollapsedMarkers.Checked;
        }
    }
}
