/*
 * Presents the markers of a spectrum profile in a three-column grid (name, center expression, used
 * flag) bound directly to the profile's ProfileMarkers list, so edits change that list in place.
 * One static expression compiler, shared by every instance, is configured from the IO
 * configuration and the current profile, and recompiles center expressions after loads that ask
 * for it, name changes, pastes and moves. Grid events keep the used flag, row colors, row-number
 * indicators and an open wizard form in step, while the pastingOrDeleting flag makes the per-row
 * handlers stand aside during bulk paste and delete. Copy and paste exchange tab-separated text
 * with the clipboard, and moving or deleting rows goes through profile methods that also receive
 * the IO configuration. InitAfterConfigIsAvailable has to run before LoadMarkers can compile,
 * because it stores the IO configuration the compiler is built from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Data;
using qualelia.Expressions;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// Hosts a single grid view whose columns are bound by field name to MarkerName,
    /// CenterExpressionInfo and IsUsed. When an editable container control is passed in, it is told
    /// which move, delete and wizard buttons apply each time the selection or the rows change.
    /// </summary>
    public class InspectraMarkerTableControl : UserControl, ICopyPasteHandler, ITableWithWizard, IChanged
    {
        /// <summary>
        /// Raised through FireChanged after a committed cell edit while a profile is loaded, and
        /// after a paste, a move or a delete.
        /// </summary>
        public event EventHandler Changed;

        private IConfig ioConfig;
        private RepositoryItemExpressionEdit selectCenterFrequencyEdit;
        /// <summary>
        /// Static, so every table shares one compiler and the profile it was last given. It is
        /// created lazily by ConfigureExpressionCompiler and dropped by RemoveExpressionCompiler;
        /// while it is null, every CompileExpressions overload returns without doing anything.
        /// </summary>
        private static CExpressionCompilerBase compiler;
        private InspectraSpectrumProfile profile;
        private InspectraEditableMarkerTableControl editableTableControl;
        private BMWizardWrapper bmWizardWrapper;
        private bool newItemAtBottomAllowed;
        private bool editable;
        /// <summary>
        /// Set by the name validation when a non-empty name is changed and consumed by the next
        /// committed name change, which then recompiles all center expressions once.
        /// </summary>
        private bool recompileAfterValidate;
        private MouseEventArgs tempMouseEventArgs;
        private bool bEditorEventHandlerPresent;
        private DevExpress.Utils.ToolTipController toolTipController1;
        /// <summary>
        /// Shared between Paste and DeleteCurrentMarkers, which set it, and the focus, selection
        /// and cell-change handlers, which skip their per-row work while it is true.
        /// </summary>
        private bool pastingOrDeleting;
        /// <summary>
        /// Paste sets this column and pasteRow before writing each cell, so
        /// view_InvalidValueException can name the failing cell in its prompt; it is cleared after
        /// the paste loop.
        /// </summary>
        private GridColumn pasteColumn;
        private int pasteRow;
        /// <summary>
        /// bPasteFirstError lets only the first invalid value of a paste raise a prompt.
        /// bPasteAbort is set by a Yes answer to that prompt or by an exception, and it stops the
        /// paste loop.
        /// </summary>
        private bool bPasteFirstError;
        private bool bPasteAbort;
        /// <summary>
        /// Set by Ctrl+V and consumed by the next ShownEditor call, which closes an editor opened
        /// as a side effect of the paste.
        /// </summary>
        private bool bPastedViaKeyboard;
        private ReplaceForm replaceForm;
        /// <summary>
        /// A row handle that RowStyle paints green even when its marker is not used; -1 means no
        /// such row. It is set only for the duration of one UpdateCurrentRow call in
        /// CellValueChanging.
        /// </summary>
        private int rowHandleInGreenColorTemp = -1;

        private System.ComponentModel.IContainer components;
        protected DevExpress.XtraGrid.GridControl gridMarkers;
        protected DevExpress.XtraGrid.Views.Grid.GridView viewMarkers;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colCenterFreq;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colUseMarker;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;

        private delegate void InvokeDelegate();

        public InspectraMarkerTableControl()
        {
            InitializeComponent();
            AdditionalInitialize();
        }

        public InspectraMarkerTableControl(InspectraEditableMarkerTableControl editableTableControl)
        {
            this.editableTableControl = editableTableControl;
            InitializeComponent();
            AdditionalInitialize();
        }

        public BindingList<CInspectraMarker> Markers
        {
            // Null until LoadMarkers or LoadNoMarkers assigns a BindingList, because the "as" cast
            // gives null for any other data source.
            get { return gridMarkers.DataSource as BindingList<CInspectraMarker>; }
        }

        public InspectraSpectrumProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        public BMWizardWrapper BMWizardWrapper
        {
            get { return bmWizardWrapper; }
            set { bmWizardWrapper = value; }
        }

        /// <summary>
        /// Stores the permission and re-evaluates it at once, so a call made after a profile is
        /// loaded still takes effect.
        /// </summary>
        public void SetNewItemAtBottom(bool newItemAtBottom)
        {
            newItemAtBottomAllowed = newItemAtBottom;
            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Runs after InitializeComponent, so the settings made here win. For example,
        /// AutoSelectAllInEditor ends up true although the designer sets it false. The components
        /// container is created here and not by the designer, and Dispose relies on it to release
        /// the tooltip controller.
        /// </summary>
        private void AdditionalInitialize()
        {
            viewMarkers.RowStyle += viewMarkers_RowStyle;
            this.components = new System.ComponentModel.Container();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.gridMarkers.ToolTipController = this.toolTipController1;
            viewMarkers.CustomDrawRowIndicator += viewMarkers_CustomDrawRowIndicator;
            viewMarkers.OptionsBehavior.AutoSelectAllInEditor = true;
            viewMarkers.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            viewMarkers.MouseDown += viewMarkers_MouseDown;
            viewMarkers.HiddenEditor += viewMarkers_HiddenEditor;
            viewMarkers.SelectionChanged += viewMarkers_SelectionChanged;
            viewMarkers.FocusedRowChanged += viewMarkers_FocusedRowChanged;
            viewMarkers.CellValueChanging += viewMarkers_CellValueChanging;
            viewMarkers.CellValueChanged += viewMarkers_CellValueChanged;
            viewMarkers.ValidatingEditor += viewMarkers_ValidatingEditor;
            repositoryItemCheckEdit.CheckedChanged += repositoryItemCheckEdit_CheckedChanged;
            viewMarkers.PopupMenuShowing += viewMarkers_PopupMenuShowing;
            viewMarkers.InitNewRow += viewMarkers_InitNewRow;
            viewMarkers.LostFocus += viewMarkers_LostFocus;
            viewMarkers.KeyDown += viewMarkers_KeyDown;
            viewMarkers.ShownEditor += viewMarkers_ShownEditor;

            DecideOnNewRowVisibility();
        }

        /// <summary>
        /// Creates the compiler only on the first call. Every call, including later ones, resets
        /// the filter functions, the marker input filter, the IO configuration and the profile, so
        /// a null profile (as passed during initialization) replaces any profile set earlier.
        /// </summary>
        public static CExpressionCompilerBase ConfigureExpressionCompiler(IConfig ioconfig, InspectraSpectrumProfile profile)
        {
            if (compiler == null)
            {
                compiler = ioconfig.CreateCompiler(false);
            }
            compiler.FilterFunctions = CBandsAndMarkersFunctions.Instance;
            compiler.InputFilter = InspectraSpectrumProfile.InputFilterMarkers;
            compiler.UpdateIoConfiguration(ioconfig, true);
            compiler.Profile = profile;
            return compiler;
        }

        public static void RemoveExpressionCompiler()
        {
            compiler = null;
        }

        /// <summary>
        /// Gives the center-expression editor the profile whose placeholders it offers while
        /// typing; UpdateIntellisensePlaceholders does the same with the stored profile.
        /// </summary>
        public void UpdatePlaceholders(InspectraSpectrumProfile profile)
        {
            selectCenterFrequencyEdit.Profile = profile;
        }

        /// <summary>
        /// The editable flag must be stored before InitRepositoryItems, which uses it to show or
        /// hide the editor's two buttons. A read-only table gets every column locked. An editable
        /// one gets the new-item row at the bottom, although DecideOnNewRowVisibility can later
        /// hide it again when SetNewItemAtBottom has not allowed it.
        /// </summary>
        public void InitAfterConfigIsAvailable(IConfig ioConfig, bool editable)  // can only be done after config is read
        {
            compiler = ConfigureExpressionCompiler(ioConfig, null);  // IO names needed already at create time

            this.editable = editable;
            this.ioConfig = ioConfig;
            InitRepositoryItems();

            if (!editable)
            {
                foreach (GridColumn col in viewMarkers.Columns)
                    col.OptionsColumn.AllowEdit = false;
            }
            else
            {
                viewMarkers.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            }
            selectCenterFrequencyEdit.ExpressionCompiler = compiler;
            selectCenterFrequencyEdit.Config = ioConfig;
            selectCenterFrequencyEdit.Profile = null;
        }

        /// <summary>
        /// Creates the expression editor only once. Its button visibility therefore reflects the
        /// editable value of the first InitAfterConfigIsAvailable call, even if a later call passes
        /// a different value.
        /// </summary>
        private void InitRepositoryItems()
        {
            if (selectCenterFrequencyEdit == null)
            {
                selectCenterFrequencyEdit = new RepositoryItemExpressionEdit();

                selectCenterFrequencyEdit.FilterFunctions = CBandsAndMarkersFunctions.Instance;
                selectCenterFrequencyEdit.ForbidDisablingFilterFunctions = true;
                colCenterFreq.ColumnEdit = selectCenterFrequencyEdit;
                selectCenterFrequencyEdit.Buttons[0].Visible = editable;
                selectCenterFrequencyEdit.Buttons[1].Visible = editable;

                selectCenterFrequencyEdit.CompileAlways = true;

                gridMarkers.RepositoryItems.Add(selectCenterFrequencyEdit);

                selectCenterFrequencyEdit.Init(InspectraSpectrumProfile.InputFilterMarkers, false);

                selectCenterFrequencyEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            }
        }

        /// <summary>
        /// With the filter active, only rows whose IsUsed is true remain, so the check column would
        /// show only ticked boxes and is hidden; clearing the filter string shows all rows and the
        /// column again.
        /// </summary>
        public void OnlyShowUsedMarkers(bool showUsedMarkersOnly)
        {
            if (showUsedMarkersOnly)
            {
                viewMarkers.ActiveFilterString = "[IsUsed] = true";
                colUseMarker.Visible = false;
            }
            else
            {
                viewMarkers.ActiveFilterString = string.Empty;
                colUseMarker.Visible = true;
            }
        }

        /// <summary>
        /// Recompiles only when a BindingList is bound, but repaints the view in any case, so a
        /// table without markers is still redrawn.
        /// </summary>
        public void CompileAndInvalidate()
        {
            var lb = this.gridMarkers.DataSource as BindingList<CInspectraMarker>;
            if (lb != null)
            {
                CompileExpressions(lb, profile);
            }
            this.viewMarkers.Invalidate();
        }

        /// <summary>
        /// All three overloads share one pattern: assign the profile to the shared compiler only
        /// when it is a different object, then compile each expression. The marker overload
        /// compiles CenterExpressionInfo; the band overload compiles both the center and delta
        /// expressions of each band.
        /// </summary>
        public void CompileExpressions(List<ExpressionInfo> expressionInfosToCompile, InspectraSpectrumProfile profile)
        {
            if (compiler == null) return;

            if (!Object.ReferenceEquals(compiler.Profile, profile))
                compiler.Profile = profile;

            foreach (var ei in expressionInfosToCompile)
                compiler.CompileExpression(ei, false, true);
        }

        public void CompileExpressions(BindingList<CInspectraMarker> listWithMarkers, InspectraSpectrumProfile profile)
        {
            if (compiler == null) return;

            if (!Object.ReferenceEquals(compiler.Profile, profile))
                compiler.Profile = profile;

            foreach (var m in listWithMarkers)
                compiler.CompileExpression(m.CenterExpressionInfo, false, true);
        }

        public void CompileExpressions(BindingList<CInspectraBand> listWithBands, InspectraSpectrumProfile profile)
        {
            if (compiler == null) return;

            if (!Object.ReferenceEquals(compiler.Profile, profile))
                compiler.Profile = profile;

            foreach (var b in listWithBands)
            {
                compiler.CompileExpression(b.CenterExpressionInfo, false, true);
                compiler.CompileExpression(b.DeltaExpressionInfo, false, true);
            }
        }
        
        /// <summary>
        /// Binds a new empty list, so Markers afterwards returns a list with zero items and not
        /// null. It clears the profile and tells an open wizard that the profile changed.
        /// </summary>
        public void LoadNoMarkers()
        {
            gridMarkers.DataSource = new BindingList<CInspectraMarker>();
            this.Profile = null;
            this.gridMarkers.RefreshDataSource();
            if (this.bmWizardWrapper != null && this.bmWizardWrapper.CurrentBMWizardForm != null)
                this.bmWizardWrapper.CurrentBMWizardForm.ProfileChanged();
            DecideOnNewRowVisibility();
            UpdateExternalButtons();
        }

        public void ReloadMarkers()
        {
            LoadMarkers(profile, true);
        }

        /// <summary>
        /// Binding profile.ProfileMarkers directly means grid edits, added rows and deletions
        /// change the profile's own list. When compileExpressions is true, the compiler is
        /// reconfigured before the expressions are compiled; a null profile falls back to
        /// LoadNoMarkers and then disables the grid.
        /// </summary>
        public void LoadMarkers(InspectraSpectrumProfile profile, bool compileExpressions = false)
        {
            if (compileExpressions)
                ConfigureExpressionCompiler(ioConfig, profile);

            Profile = profile;
            UpdateIntellisensePlaceholders();

            if (profile != null)
            {
                gridMarkers.DataSource = profile.ProfileMarkers;
                if (compileExpressions)
                    CompileExpressions(profile.ProfileMarkers, profile);
                gridMarkers.RefreshDataSource();
                SetLocked(false);
                DecideOnNewRowVisibility();
                UpdateExternalButtons();
            }
            else
            {
                LoadNoMarkers();
                SetLocked(true);
            }
        }

        /// <summary>
        /// The caption reads as an order column only when a profile is loaded and its OrderEnable
        /// is true; with no profile, the frequency caption is shown.
        /// </summary>
        public void UpdateColumnNames()
        {
            if ((profile == null) || (profile.OrderEnable == false))
            {
                colCenterFreq.Caption = Properties.Resources.CenterFrequencyHz;
            }
            else
            {
                colCenterFreq.Caption = Properties.Resources.CenterFrequencyOrder;
            }
        }

        public void SetLocked(bool locked)
        {
            if (locked)
            {
                this.gridMarkers.Enabled = false;
            }
            else
            {
                this.gridMarkers.Enabled = true;
            }
        }

        internal void FireChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// BeginInvoke queues the button update, so it runs after this handler returns and the
        /// focus change has completed, not in the middle of it.
        /// </summary>
        void viewMarkers_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (pastingOrDeleting == false)
                BeginInvoke(new InvokeDelegate(UpdateExternalButtons));
        }

        /// <summary>
        /// Leaving the grid while the name column is focused commits the typed name, so its used
        /// flag and placeholders are updated.
        /// </summary>
        void viewMarkers_LostFocus(object sender, EventArgs e)
        {
            if (viewMarkers.FocusedColumn == colName)
                viewMarkers.CloseEditor();
        }

        void viewMarkers_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (pastingOrDeleting == false)
                UpdateExternalButtons();
        }

        /// <summary>
        /// Runs on every keystroke before the value is committed. A click on the check column only
        /// repaints the row so its color follows at once. In the focused name cell, IsUsed follows
        /// the text: typing the first character into an empty name sets it to true, and deleting
        /// the last character sets it to false.
        /// </summary>
        void viewMarkers_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == colUseMarker)
            {
                viewMarkers.RefreshRow(e.RowHandle);
                return;
            }

            if (e.Column == colName)
            {
                if (pastingOrDeleting == false && viewMarkers.FocusedValue != null && viewMarkers.FocusedRowHandle == e.RowHandle)
                {
                    int row = viewMarkers.GetDataSourceRowIndex(e.RowHandle);
                    BindingList<CInspectraMarker> lb = viewMarkers.DataSource as BindingList<CInspectraMarker>;
                    if (row >= 0)
                    {
                        if (lb.Count > row)
                        {
                            CInspectraMarker marker = lb[row];
                            bool bOldIsUsed = marker.IsUsed;
                            if (!string.IsNullOrEmpty(e.Value as string))
                            {
                                marker.IsUsed = true;
                            }
                            else
                            {
                                marker.IsUsed = false;
                            }
                            // Only a flip of IsUsed forces a repaint. Hiding the editor drops the
                            // typed text and the caret position, so both are saved before and
                            // written back after the editor is shown again. During
                            // UpdateCurrentRow, the temporary handle keeps the row green even if
                            // the marker just became unused.
                            if (bOldIsUsed != marker.IsUsed)
                            {
                                // save selstart/length
                                DevExpress.XtraEditors.TextEdit ed = viewMarkers.ActiveEditor as DevExpress.XtraEditors.TextEdit;
                                int selstart = ed.SelectionStart;
                                int sellength = ed.SelectionLength;
                                // refresh
                                viewMarkers.HideEditor();
                                rowHandleInGreenColorTemp = e.RowHandle;
                                viewMarkers.UpdateCurrentRow();
                                rowHandleInGreenColorTemp = -1;
                                viewMarkers.ShowEditor();
                                // restore selstart/length
                                DevExpress.XtraEditors.TextEdit ted = viewMarkers.ActiveEditor as DevExpress.XtraEditors.TextEdit;
                                ted.EditValue = e.Value;
                                ted.SelectionStart = selstart;
                                ted.SelectionLength = sellength;
                            }
                        }
                    }
                }
            }
        }

        void repositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // keine Verzögerung, wegen Pasten/Multiselect-Checkbox-änderung
            if (sender is BaseEdit)
                viewMarkers.CloseEditor();

        }

        /// <summary>
        /// Paste refreshes and notifies once at its end, so single-cell events during a paste are
        /// ignored. A committed name change refreshes the editor's placeholder list, recompiles
        /// when validation asked for it, and informs the wizard.
        /// </summary>
        void viewMarkers_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (pastingOrDeleting)
                return;

            if (profile == null)
                return;

            if (e.Column == colName)
            {
                UpdatePlaceholders(profile);

                if (recompileAfterValidate)
                {
                    CompileExpressions(Markers, profile);
                    recompileAfterValidate = false;
                }

                UpdateWizardBecauseMarkersChanged();
            }
            viewMarkers.RefreshRow(e.RowHandle);
            FireChanged();
        }

        /// <summary>
        /// Only renames of existing rows reach the prompt: the new-item row, negative handles and
        /// markers whose previous name was empty are skipped. The recompile flag is set for every
        /// rename, whether or not the user agrees to replace placeholders and even without a
        /// profile.
        /// </summary>
        void viewMarkers_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (viewMarkers.FocusedColumn == colName &&
                viewMarkers.FocusedRowHandle >= 0 &&
                !viewMarkers.IsNewItemRow(viewMarkers.FocusedRowHandle))
            {
                CInspectraMarker marker = (CInspectraMarker) viewMarkers.GetRow(viewMarkers.FocusedRowHandle);
                string oldValue = marker.MarkerName;
                string newValue = e.Value as string;
                if (!string.IsNullOrEmpty(oldValue))
                {
                    if (oldValue != newValue)
                    {
                        // ask
                        Dictionary<string,string> nameChanges = new Dictionary<string, string>();
                        FillNameChanges(nameChanges, marker, oldValue, newValue);
                        if (profile != null)
                        {
                            if (profile.PlaceholderNameChangesRequired(nameChanges))
                            {
                                string oldString = string.Format(Properties.Resources.ReplaceMarkerPlaceholdersMessage, oldValue, newValue);
                                string caption = Properties.Resources.ReplacePlaceholders;
                                if (DialogResult.Yes == MessageBox.Show(FindForm(), oldString, caption, MessageBoxButtons.YesNo))
                                    profile.PerformPlaceholderNameChangesInProfile(nameChanges);
                            }
                        }
                        recompileAfterValidate = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the marker's center id for the old name twice, with the flag true and with it
        /// false. An entry mapping the old id to the new one is added only when the two results
        /// differ; otherwise nameChanges stays empty and nothing is replaced.
        /// </summary>
        private void FillNameChanges(Dictionary<string, string> nameChanges, CInspectraMarker marker, string oldValue, string newValue)
        {
            string oldMarkerId1 = MarkerPlaceholderDefinition.GetCenterMarkerId(marker.MarkerNumber, oldValue, true);
            bool upperCase = MarkerPlaceholderDefinition.GetCenterMarkerId(marker.MarkerNumber, oldValue, false) != oldMarkerId1;
            if (upperCase)
                nameChanges.Add(oldMarkerId1, MarkerPlaceholderDefinition.GetCenterMarkerId(marker.MarkerNumber, newValue, true));
        }

        /// <summary>
        /// Only data rows with a valid data-source index are colored; the new-item row and other
        /// negative handles keep the default appearance.
        /// </summary>
        void viewMarkers_RowStyle(object sender, RowStyleEventArgs e)
        {
            int rowhandle = e.RowHandle;
            int[] selrows = viewMarkers.GetSelectedRows();

            if (rowhandle >= 0)
            {
                int ix = viewMarkers.GetDataSourceRowIndex(rowhandle);
                if (ix >= 0)
                {
                    BindingList<CInspectraMarker> lb = viewMarkers.DataSource as BindingList<CInspectraMarker>;
                    if (lb[ix].IsUsed)
                    {
                        e.Appearance.BackColor = Color.LightGreen;
                    }
                    else
                    {
                        if (rowHandleInGreenColorTemp == rowhandle)
                        {
                            e.Appearance.BackColor = Color.LightGreen;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a translucent (alpha 150) triangle pointing right. For bounds at (0,0) with width
        /// 35 and height 20, the points are (0,0), (35,10) and (0,20).
        /// </summary>
        private void DrawArrow(Rectangle bounds, Graphics graphics, Color color)
        {
            color = Color.FromArgb(150, color.R, color.G, color.B);
            GraphicsPath arrowPath = new GraphicsPath();
            Point loc3 = new Point(bounds.Right, (bounds.Top + bounds.Bottom) / 2);
            Point loc4 = new Point(bounds.Left, bounds.Bottom);
            arrowPath.AddLine(bounds.Location, loc3);
            arrowPath.AddLine(loc3, loc4);
            arrowPath.AddLine(loc4, bounds.Location);
            graphics.FillPath(new SolidBrush(color), arrowPath);
        }

        /// <summary>
        /// Rows outside the clip region are skipped. The default painter draws an empty indicator
        /// cell with no text or image, and the marker number is then drawn on top of it. The
        /// new-item row shows an arrow only while a wizard is open and no insert marker is chosen.
        /// </summary>
        protected void viewMarkers_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            RectangleF rect = e.Graphics.ClipBounds;
            RectangleF rect2 = e.Bounds;
            if (!rect.IntersectsWith(rect2)) return;

            GridView View = sender as GridView;
            if (View == null) return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            e.Painter.DrawObject(e.Info);

            // last empty row
            if (View.IsNewItemRow(e.RowHandle))
            {
                if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null && bmWizardWrapper.CurrentBMWizardForm.InsertMarker == null)
                {
                    DrawArrow(e.Bounds, e.Graphics, BMWizardForm.InsertBandColor);
                    e.Handled = true;
                }
                return;
            }

            if (e.RowHandle < 0)
                return;

            CInspectraMarker aMarker = (CInspectraMarker)View.GetRow(e.RowHandle);
            if (aMarker == null)
                return;

            // Wizard highlights are drawn only while the wizard form is enabled. The current
            // marker gets a filled cell and the insert marker gets the arrow; both can apply to
            // the same row.
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null && bmWizardWrapper.CurrentBMWizardForm.Enabled)
            {
                // do the further rendering only if we do not want to modify the markers.
                if (aMarker == bmWizardWrapper.CurrentBMWizardForm.CurrentMarker)
                {
                    e.Graphics.FillRectangle(new SolidBrush(BMWizardForm.CurrentBandColor), e.Bounds);
                }
                if (aMarker == bmWizardWrapper.CurrentBMWizardForm.InsertMarker)
                {
                    DrawArrow(e.Bounds, e.Graphics, BMWizardForm.InsertBandColor);
                }
            }

            // The number is MarkerNumber, not the row position, drawn right-aligned with 4 pixels
            // of right padding and 2 pixels of top offset inside the 35-pixel indicator width.
            RectangleF rectF = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            string text = aMarker.MarkerNumber.ToString();
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far; // for horizontal alignment only
            e.Graphics.DrawString(text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rectF, sf);
            e.Handled = true;   // draw row number by ourselves.
        }

        /// <summary>
        /// A click on the empty area below the last row commits any open editor and the current
        /// row, for example a half-filled new row.
        /// </summary>
        private void viewMarkers_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view.CalcHitInfo(e.X, e.Y).HitTest == GridHitTest.EmptyRow)
            {
                view.CloseEditor();
                view.UpdateCurrentRow();
            }

            this.tempMouseEventArgs = e;
        }

        /// <summary>
        /// After a keyboard paste, an editor that opens is closed at once and its row edit
        /// cancelled, once per Ctrl+V. Otherwise a mouse-up handler is attached so the first click
        /// into a newly shown editor selects its whole text.
        /// </summary>
        private void viewMarkers_ShownEditor(object sender, EventArgs e)
        {
            if (bPastedViaKeyboard)
            {
                bPastedViaKeyboard = false;
                viewMarkers.CancelUpdateCurrentRow();
                viewMarkers.CloseEditor();
            }
            else
            {
                BaseEdit be = sender as BaseEdit;
                if (be != null)
                {
                    be.MouseUp += this.edit_MouseUp;
                    bEditorEventHandlerPresent = true;
                }
            }
        }

        /// <summary>
        /// Detaches the mouse-up handler if it is still attached, so a handler from one editor is
        /// not carried over to the next.
        /// </summary>
        private void viewMarkers_HiddenEditor(object sender, EventArgs e)
        {
            BaseEdit be = sender as BaseEdit;
            if (bEditorEventHandlerPresent && be != null)
            {
                bEditorEventHandlerPresent = false;
                be.MouseUp -= this.edit_MouseUp;
            }
        }

        /// <summary>
        /// Detaches itself on the first mouse-up, so only the click that opened the editor selects
        /// all text; later clicks place the caret normally.
        /// </summary>
        private void edit_MouseUp(object sender, MouseEventArgs e)
        {
            BaseEdit be = sender as BaseEdit;
            if (be != null && bEditorEventHandlerPresent)
            {
                bEditorEventHandlerPresent = false;
                be.MouseUp -= this.edit_MouseUp;
            }
            be.SelectAll();
        }

        /// <summary>
        /// Acts only on a left click in a column header while a real data row is focused and the
        /// cursor is the default one. A click on the use header copies the focused marker's IsUsed
        /// to every row below it. For example, with row 2 focused and used, rows 3, 4 and so on are
        /// set to used until GetRow returns null.
        /// </summary>
        private void viewMarkers_MouseUp(object sender, MouseEventArgs e)
        {
            Point relativePoint = this.PointToClient(Control.MousePosition);
            GridHitInfo hitInfo = viewMarkers.CalcHitInfo(relativePoint);
            int fhandle = viewMarkers.FocusedRowHandle;

            if ((viewMarkers == null) || (fhandle < 0) || (viewMarkers.IsNewItemRow(fhandle)) || (Cursor.Current != Cursors.Default))
                return;

            if (e.Button != MouseButtons.Left)
                return;

            CInspectraMarker marker = viewMarkers.GetRow(fhandle) as CInspectraMarker;
            bool bshift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            if (hitInfo.InColumn)
            {
                if (hitInfo.Column == colName)
                {
                    HeaderClicking.HandleNameHeaderClicking(viewMarkers, fhandle, colName, !bshift, false);
                }
                else if (hitInfo.Column == colUseMarker)
                {
                    bool higher = marker.IsUsed;
                    while (marker != null)
                    {
                        fhandle = fhandle + 1;
                        marker = viewMarkers.GetRow(fhandle) as CInspectraMarker;
                        if (marker == null)
                            break;
                        marker.IsUsed = higher;
                    }
                }

                gridMarkers.RefreshDataSource();
            }
        }

        /// <summary>
        /// An empty expression and the literal "0" count as unset and may be overwritten. Any other
        /// expression, for example "100", is replaced only when bIgnoreExistingValues is true.
        /// </summary>
        public static bool ReplaceExprAllowedByHeaderClicking(bool bIgnoreExistingValues, string expression)
        {
            return bIgnoreExistingValues || string.IsNullOrEmpty(expression) || expression == "0";
        }

        public bool CanCopy()
        {
            return this.CanCopy(true);
        }

        /// <summary>
        /// With true, the answer depends only on whether the bound list has markers. With false, at
        /// least one selected row must hold a CInspectraMarker, so a selected new-item row alone
        /// does not count.
        /// </summary>
        public bool CanCopy(bool copyAllTrueSelectedRowsFalse)
        {
            int[] selectedRows = viewMarkers.GetSelectedRows();

            int[] selectedRowsWithMarkers = Array.FindAll(selectedRows, x => viewMarkers.GetRow(x) is CInspectraMarker);
            int nbiswb = selectedRowsWithMarkers.Length;

            if (copyAllTrueSelectedRowsFalse)
            {
                return Markers.Count > 0;
            }

            return nbiswb > 0;
        }

        /// <summary>
        /// Writes visible columns in visible order, tab-separated, and ends each row with CRLF; a
        /// row might read "Peak\t1000\tTrue". Rows are walked by row handle from 0 to
        /// DataRowCount-1, so rows hidden by the used-only filter are not copied, and the new-item
        /// row is skipped.
        /// </summary>
        public void Copy(bool bSelectedRows)
        {
            ArrayList cols = new ArrayList();
            GridView aView = viewMarkers;
            if (aView == null) return;
            aView.CloseEditor();

            for (int i = 0; i < aView.Columns.Count; i++)
            {
                GridColumn col = aView.GetVisibleColumn(i);
                if (col != null)
                {
                    cols.Add(col);
                }
            }
            GridColumn[] columns = (GridColumn[])cols.ToArray(typeof(GridColumn));

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < aView.DataRowCount; ++i)
            {
                if (!aView.IsNewItemRow(i))
                {
                    if (!bSelectedRows || aView.IsRowSelected(i))
                    {
                        for (int j = 0; j < columns.Length; j++)
                        {
                            GridColumn col = columns[j];

                            object value = aView.GetRowCellValue(i, col);
                            if (j != 0)
                            {
                                sb.Append("\t" + Convert.ToString(value));
                            }
                            else
                            {
                                sb.Append(Convert.ToString(value));
                            }
                        }
                        sb.Append("\r\n");
                    }
                }
            }

            // Clipboard.SetDataObject can throw when another process holds the clipboard; such a
            // failure leaves the clipboard unchanged without an error message.
            try
            {
                Clipboard.SetDataObject(new DataObject(sb.ToString()), true);
            }
            catch (Exception) { }
        }

        public void Copy()
        {
            Copy(false);
        }

        /// <summary>
        /// Pasting onto the new-item row would add markers, so it is refused once the list holds
        /// the global maximum. Pasting also needs text on the clipboard and a loaded profile.
        /// </summary>
        public bool CanPaste()
        {
            if ((viewMarkers.IsNewItemRow(viewMarkers.FocusedRowHandle)) && (Markers.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfMarkers))
            {
                return false; // not possible to paste and add markers any more
            }
            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
            {
                return false;
            }
            if (!data.GetDataPresent(DataFormats.Text))
            {
                return false;
            }
            if (profile == null)
            {
                return false;
            }

            return true;
        }

        public virtual void Paste()
        {
            Paste(true);
        }

        /// <summary>
        /// Each clipboard line fills one row, starting at the focused row, and each tab-separated
        /// field fills one column starting at the focused column, or at the first visible column
        /// when startOnSelectedCol is false. Reaching the new-item row appends a row until the
        /// global maximum is hit. An empty line, the end of the text, the last row or an abort
        /// stops the loop.
        /// </summary>
        public virtual void Paste(bool startOnSelectedCol)
        {
            GridView aView = viewMarkers;
            if (aView == null)
                return;

            if (profile == null)
                return;

            IDataObject oData = Clipboard.GetDataObject();
            if (oData == null)
                return;
            if (!oData.GetDataPresent(DataFormats.Text))
                return;

            StringReader strReader = new StringReader(oData.GetData(DataFormats.Text) as string);
            // int.MinValue is the grid's invalid row handle, meaning no row has focus; focus then
            // moves to the first row.
            if (aView.FocusedRowHandle == int.MinValue)
            {
                aView.MoveFirst();
            }

            int currentRow = aView.FocusedRowHandle;
            int currentCol = 0;
            if ((aView.FocusedColumn != null) && (startOnSelectedCol))
            {
                currentCol = aView.FocusedColumn.VisibleIndex;
            }

            // GetVisibleColumn returns null beyond the last visible column, so only columns from
            // the start column to the right are kept. Starting at visible index 1 of 3 yields
            // colCenterFreq and colUseMarker.
            List<GridColumn> cols = new List<GridColumn>();
            for (int i = 0; i < aView.Columns.Count; i++)
            {
                GridColumn col = aView.GetVisibleColumn(currentCol + i);
                if (col != null)
                {
                    cols.Add(col);
                }
            }

            if (cols.Count == 0)
            {
                return;
            }

            // While this flag is set, the selection, focus and cell-change handlers skip their
            // per-row work. Paste clears it when it completes, also after an exception stops the
            // loop.
            pastingOrDeleting = true;

            GridColumn[] columns = cols.ToArray();

            aView.InvalidValueException += view_InvalidValueException;
            bPasteAbort = false;
            bPasteFirstError = true;

            // Collects markers whose center expression was written, for one recompilation after
            // the loop. A row is added before the field-length check, so a row whose line was too
            // short is also recompiled.
            BindingList<CInspectraMarker> centersToUpdate = new BindingList<CInspectraMarker>();

            // Maps each old, non-empty name to its marker, keeping only the first marker seen for
            // a given name. After the loop it is turned into placeholder renames.
            Dictionary<string, CInspectraMarker> markerNamesBefore = new Dictionary<string, CInspectraMarker>();

            aView.BeginUpdate();
            bool added = false;
            // add all lines to the table and fill values in each row with the markers
            string line = strReader.ReadLine();
            while (line != null && line.Length > 0)
            {
                if (aView.IsNewItemRow(currentRow))
                {
                    if (Markers.Count < InspectraSpectrumProfile.GlobalMaxNumberOfMarkers)
                    {
                        aView.AddNewRow();
                        added = true;
                    }
                    else
                    {
                        // The update lock is released around the dialog and taken again, so the
                        // EndUpdate at the end of Paste stays balanced after the break.
                        aView.EndUpdate();
                        MessageBox.Show(this, string.Format(Resources.MaxNbMarkersReachedMessage, InspectraSpectrumProfile.GlobalMaxNumberOfMarkers), Resources.MaxNbMarkersReachedCaption);
                        aView.BeginUpdate();
                        break;
                    }
                }
                string[] fields = line.Split('\t');
                for (int i = 0; i < columns.Length; ++i)
                {
                    if (columns[i].ReadOnly)
                        continue;
                    CInspectraMarker row = aView.GetRow(currentRow) as CInspectraMarker;
                    if (row == null)
                        continue;
                    if (columns[i] == colCenterFreq)
                        centersToUpdate.Add(row);

                    // Maps a column to a field relative to the start column. With currentCol 1,
                    // colUseMarker at visible index 2 reads field 1; a column with no field on the
                    // line is left untouched.
                    int fieldIndex = columns[i].VisibleIndex - currentCol;
                    if (fieldIndex >= fields.Length)
                        continue;

                    try
                    {
                        if (columns[i] == colName)
                        {
                            string oldName = aView.GetRowCellValue(currentRow, colName) as string;
                            string newName = fields[fieldIndex];
                            if (oldName != newName)
                            {
                                if (!string.IsNullOrEmpty(oldName))
                                {
                                    // remember name for replacing
                                    if (!markerNamesBefore.ContainsKey(oldName))
                                    {
                                        markerNamesBefore.Add(oldName, aView.GetRow(currentRow) as CInspectraMarker); // replace 
                                    }
                                }
                            }
                        }

                        pasteRow = currentRow;
                        pasteColumn = columns[i];
                        // Center expressions are changed in place on their ExpressionInfo object,
                        // so no CellValueChanged follows for that column and compilation happens
                        // only after the loop through centersToUpdate.
                        ExpressionInfo ex = aView.GetRowCellValue(currentRow, columns[i]) as ExpressionInfo;
                        if (ex != null)
                        {
                            ex.Expression = fields[fieldIndex];    // setting the value with SetRowCellValue(...) will call view_CellValueChanged after each Cell => every marker in the view will recompile the Expression, which leads to ca. 3sec (empiric) delay for a complete paste (while using RepositoryItemExpressionEdit)
                        }
                        else
                        {
                            aView.SetRowCellValue(currentRow, columns[i], fields[fieldIndex]);
                        }
                    }
                    catch (Exception)
                    {
                        bPasteAbort = true;
                        break;
                    }

                    if (bPasteAbort)
                        break;
                }

                if (bPasteAbort)
                    break;

                // The next row is whatever gets focus after MoveNext; an invalid handle means
                // there is no further row and the paste stops.
                aView.MoveNext();

                currentRow = aView.FocusedRowHandle;
                if (currentRow == int.MinValue)
                    break;

                line = strReader.ReadLine();
            }

            aView.InvalidValueException -= view_InvalidValueException;

            pasteColumn = null;

            // Moving focus off the current row and back makes the grid end row editing, so the
            // last added row is committed like the earlier ones.
            if (added)
            {
                aView.MovePrev();
                aView.MoveNext();
            }

            // Reconfigures the shared compiler with this profile before placeholder renames and
            // recompilation, since another table may have changed it.
            ConfigureExpressionCompiler(ioConfig, profile);
            // replace placeholders of changed names
            Dictionary<string, string> nameChanges = new Dictionary<string, string>();
            // Pairs each remembered old name with the name its marker holds now. One question then
            // covers all renames of the paste, instead of one question per cell.
            foreach (KeyValuePair<string, CInspectraMarker> nameBeforeKeyValue in markerNamesBefore)
                FillNameChanges(nameChanges, nameBeforeKeyValue.Value, nameBeforeKeyValue.Key, nameBeforeKeyValue.Value.MarkerName);
            if (profile.PlaceholderNameChangesRequired(nameChanges))
            {
                string oldString = Properties.Resources.ReplaceBandPlaceholdersMessage2;
                string caption = Properties.Resources.ReplacePlaceholders;
                if (DialogResult.Yes == MessageBox.Show(FindForm(), oldString, caption, MessageBoxButtons.YesNo))
                    profile.PerformPlaceholderNameChangesInProfile(nameChanges);
            }

            // recompile
            CompileExpressions(centersToUpdate, profile);

            gridMarkers.RefreshDataSource();
            UpdateWizardBecauseMarkersChanged();
            DecideOnNewRowVisibility();
            UpdateExternalButtons();
            UpdateIntellisensePlaceholders();
            FireChanged();
            pastingOrDeleting = false;

            aView.EndUpdate();
        }

        /// <summary>
        /// Only the first invalid value of a paste asks the user, and a Yes answer stops the paste.
        /// Later errors pass silently, and NoAction suppresses the grid's own error message each
        /// time. A negative pasteRow is shown as the new-row text instead of a number.
        /// </summary>
        private void view_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            if (bPasteFirstError)
            {
                bPasteFirstError = false;
                if (pasteColumn != null)
                {
                    string sstr = pasteRow < 0 ? Resources.NewRow : pasteRow.ToString();
                    gridMarkers.EndUpdate();
                    bPasteAbort = (DialogResult.Yes == MessageBox.Show(this, 
                        string.Format(Resources.SignalGridPasteError, pasteColumn.Caption, sstr, e.Value != null ? e.Value.ToString() : "NULL", e.ErrorText), "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error));
                    gridMarkers.BeginUpdate();
                }
            }
            e.ExceptionMode = ExceptionMode.NoAction;
        }

        /// <summary>
        /// Acts only when no editor is open, so Ctrl+C and Ctrl+V inside a cell keep their normal
        /// text behavior. Ctrl+C copies the selected rows. Ctrl+V, on an editable view, focuses the
        /// first visible column and pastes from the first column of the clipboard line.
        /// </summary>
        private void viewMarkers_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null && view.IsDefaultState)
            {
                if (e.KeyData == (Keys.Control | Keys.C))
                {
                    Copy(true);
                    e.Handled = true;
                }
                else if (e.KeyData == (Keys.Control | Keys.V))
                {
                    if (!view.OptionsBehavior.Editable)
                        return;
                    view.FocusedColumn = view.GetVisibleColumn(0);
                    bPastedViaKeyboard = true;
                    Paste(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The move, delete, copy and paste items are enabled only for the row menu. The user menu
        /// type starts from a fresh grid menu. Locked, meaning not editable, disables every item
        /// that changes data; copy stays available. The wizard items are enabled only when an open
        /// wizard exists, and the open-wizard item only when none is open and a profile is loaded.
        /// </summary>
        private void viewMarkers_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            bool locked = !editable;
            bool isSpecialRow = e.MenuType == GridMenuType.Row;
            if (e.MenuType == GridMenuType.User)
            {
                e.Menu = new GridViewMenu(viewMarkers);
            }

            DXMenuItem iup, idown, idel;
            iup = new DXMenuItem(string.Format("{0}", Resources.MoveUp), new EventHandler(MoveMarkersUp), Resources.up16);
            e.Menu.Items.Add(iup);
            iup.Enabled = isSpecialRow && !locked && CanMoveCurrentMarkers(false);

            idown = new DXMenuItem(string.Format("{0}", Resources.MoveDown), new EventHandler(MoveMarkersDown), Resources.down16);
            e.Menu.Items.Add(idown);
            idown.Enabled = isSpecialRow && !locked && CanMoveCurrentMarkers(true);

            idel = new DXMenuItem(string.Format("{0}", Resources.Delete), new EventHandler(DeleteMarkers), Resources.remove);
            e.Menu.Items.Add(idel);
            idel.Enabled = isSpecialRow && !locked && CanDeleteCurrentMarkers();
            // idel is never null at this point, so the replace item always starts a new group.
            bool pasteGroupBegin = idel != null;

            Image replace = Resources.replace16;
            Image copy = Resources.copy16;
            Image paste = Resources.paste16;
            Image wizard = Resources.bands.ToBitmap();

            iup = new DXMenuItem(string.Format("{0}", Resources.GridReplace), new EventHandler(ReplacePopupHandler), replace);
            iup.BeginGroup = pasteGroupBegin;
            pasteGroupBegin = false;
            iup.Enabled = !locked;
            e.Menu.Items.Add(iup);

            iup = new DXMenuItem("&" + Resources.CopyMarkers, new EventHandler(OnCopyRows), copy);
            e.Menu.Items.Add(iup);
            iup.Enabled = isSpecialRow && CanCopy(false); // row only if no multiselect

            iup = new DXMenuItem("&" + Resources.Paste, new EventHandler(OnPasteRows), paste);
            e.Menu.Items.Add(iup);
            iup.Enabled = isSpecialRow && !locked && CanPaste();    // row only if no multiselect, can handle correctly too

            DXMenuItem wc = new DXMenuItem(string.Format("{0}", Resources.SetFundamental), new EventHandler(WizardCurrentHandler), Resources.blueSquare);
            // The marker under the mouse is stored in the items' Tag, and the handlers read it
            // from there, because focus may differ from the row that was right-clicked.
            CInspectraMarker rowM = viewMarkers.GetRow(e.HitInfo.RowHandle) as CInspectraMarker;
            wc.Tag = rowM;
            wc.BeginGroup = true;
            e.Menu.Items.Add(wc);
            wc.Enabled = !locked && rowM != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null;

            DXMenuItem wi = new DXMenuItem(string.Format("{0}", Resources.SetInsertPosition), new EventHandler(WizardInsertionHandler), Resources.greenArrow);
            wi.Tag = rowM;
            e.Menu.Items.Add(wi);
            wi.Enabled = !locked && rowM != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null;

            DXMenuItem i = new DXMenuItem(string.Format("{0}", Resources.OpenWizard), new EventHandler(WizardHandler), wizard);
            i.BeginGroup = true;
            i.Tag = viewMarkers.GetRow(e.HitInfo.RowHandle) as CInspectraMarker;
            e.Menu.Items.Add(i);
            i.Enabled = !locked && i.Tag != null && bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm == null && profile != null;
        }

        private void OnCopyRows(object sender, EventArgs e)
        {
            Copy(true);
        }

        private void OnPasteRows(object sender, EventArgs e)
        {
            Paste(false);
        }

        /// <summary>
        /// Opens the replace form without blocking, owned by the parent form and centered on it.
        /// With the parent at (100,100), size 800x600 and a 300x200 form, the form is placed at
        /// (350,300).
        /// </summary>
        private void ReplacePopupHandler(object sender, EventArgs e)
        {
            replaceForm = new ReplaceForm(viewMarkers, null);
            replaceForm.FormClosing += OnReplaceFormClose;
            ParentForm.AddOwnedForm(replaceForm);

            Point loc = ParentForm.Location;
            Size siz = ParentForm.Size;
            replaceForm.Location = new Point(loc.X + siz.Width / 2 - replaceForm.Width / 2, loc.Y + siz.Height / 2 - replaceForm.Height / 2);
            replaceForm.Show();
        }

        /// <summary>
        /// Unhooks itself and releases the owned form, clearing the field only if it still refers
        /// to the closing form, then gives focus back to the parent form.
        /// </summary>
        private void OnReplaceFormClose(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ReplaceForm closingForm = sender as ReplaceForm ?? replaceForm;
            ParentForm.RemoveOwnedForm(closingForm);
            closingForm.FormClosing -= OnReplaceFormClose;
            if (replaceForm == closingForm)
                replaceForm = null;
            ParentForm.Activate();
        }

        public void CloseEditor()
        {
            viewMarkers.CloseEditor();
        }

        private void UpdateIntellisensePlaceholders()
        {
            selectCenterFrequencyEdit.Profile = profile;
        }

        /// <summary>
        /// The new row is already in the bound list when this runs, so Count - 1 is its index. With
        /// three existing markers, Count is 4 and the new marker gets number 3; it starts out used.
        /// </summary>
        private void viewMarkers_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            CInspectraMarker marker = (CInspectraMarker)viewMarkers.GetRow(e.RowHandle);
            if (marker == null)
                return;

            marker.MarkerNumber = Markers.Count - 1;
            marker.IsUsed = true;

            UpdateWizardBecauseMarkersChanged();

            UpdateIntellisensePlaceholders();
        }

        private void MoveMarkersUp(object sender, EventArgs args)
        {
            MoveCurrentMarkersUp();
        }

        private void MoveMarkersDown(object sender, EventArgs args)
        {
            MoveCurrentMarkersDown();
        }

        private void DeleteMarkers(object sender, EventArgs args)
        {
            DeleteCurrentMarkers();
        }

        /// <summary>
        /// The new-item row is hidden when SetNewItemAtBottom has not allowed it, or when the
        /// loaded profile already holds the global maximum of markers; otherwise it is shown at the
        /// bottom.
        /// </summary>
        public void DecideOnNewRowVisibility()  // this prohibits "adding" new entries by editing the new item row
        {
            if (!newItemAtBottomAllowed)
            {
                viewMarkers.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                return;
            }

            if ((profile != null) && (profile.ProfileMarkers.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfMarkers))
            {
                viewMarkers.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                return;
            }


            viewMarkers.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
        }

        /// <summary>
        /// Does nothing when no editable container was passed to the constructor.
        /// </summary>
        private void UpdateExternalButtons()
        {
            if(editableTableControl != null)
                editableTableControl.UpdateButtons(CanMoveCurrentMarkers(false), CanMoveCurrentMarkers(true), CanDeleteCurrentMarkers(), CanOpenWizard());
        }

        /// <summary>
        /// When the focused row is not among the selected rows, the selection is replaced by the
        /// focused row alone. For example, selection {1,2} with focus on 4 gives {4}; no selection
        /// gives {focused}.
        /// </summary>
        private void GetSelectedAndFocusedRows(out int focusedRowHandle, out int[] selectedRows)
        {
            focusedRowHandle = viewMarkers.FocusedRowHandle;
            selectedRows = viewMarkers.GetSelectedRows();
            bool fhFound = false;
            foreach (var sr in selectedRows)
            {
                if (sr == viewMarkers.FocusedRowHandle)
                {
                    fhFound = true;
                    break;
                }
            }
            if (!fhFound)
                selectedRows = new int[] { focusedRowHandle };
        }

        /// <summary>
        /// Every affected row must be a data row holding a marker; negative handles such as the
        /// new-item row refuse the whole delete.
        /// </summary>
        public bool CanDeleteCurrentMarkers()
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            if (selectedRows.Length == 0)
                return false;
            if (focusedRowHandle < 0)
                return false;

            if (viewMarkers.GetRow(focusedRowHandle) == null)
                return false;

            foreach (int sr in selectedRows)
            {
                if (sr < 0)
                    return false;
                CInspectraMarker aMarker = (CInspectraMarker)viewMarkers.GetRow(sr);
                if (aMarker == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Moving up needs every affected marker number above 0. Moving down needs every number
        /// below Count and the list below the global maximum, because moving the last marker down
        /// appends an empty one.
        /// </summary>
        public bool CanMoveCurrentMarkers(bool moveDown)
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            if (selectedRows.Length == 0)
                return false;

            foreach (int sr in selectedRows)
            {
                if (sr < 0)
                    return false;
                CInspectraMarker aMarker = (CInspectraMarker)viewMarkers.GetRow(sr);
                if (aMarker == null)
                    return false;

                int markerNumber = aMarker.MarkerNumber;
                if (!moveDown && markerNumber <= 0)
                    return false;
                if (moveDown)
                {
                    if ((markerNumber >= Markers.Count) || (Markers.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfMarkers))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rows are processed in ascending order for up and descending order for down, so adjacent
        /// selected markers swap in turn without overtaking one another. Selected numbers 2 and 3
        /// moved up swap 2 with 1, then 3 with 2, ending at 1 and 2. The selection and focus are
        /// then restored from the new numbers.
        /// </summary>
        public void MoveCurrentMarkers(bool moveDown)
        {
            if (profile == null)
                return;

            viewMarkers.CloseEditor();

            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            Array.Sort(selectedRows);
            if (moveDown)
                Array.Reverse(selectedRows);

            if (focusedRowHandle < 0)
                return;
            CInspectraMarker focusedMarker = (CInspectraMarker)viewMarkers.GetRow(focusedRowHandle);
            if (focusedMarker == null)
                return;

            int focusedMarkerMarkerNumber = focusedMarker.MarkerNumber;
            List<int> newMarkerNumbers = new List<int>();

            foreach (int sr in selectedRows)
            {
                if (sr < 0)
                    return;
                CInspectraMarker aMarker = (CInspectraMarker)viewMarkers.GetRow(sr);
                if (aMarker == null)
                    return;

                int markerNumber = aMarker.MarkerNumber;
                if (!moveDown && markerNumber > 0)
                {
                    int newMarkerNumber = markerNumber - 1;
                    newMarkerNumbers.Add(newMarkerNumber);
                    profile.SwitchMarkers(ioConfig, markerNumber, newMarkerNumber);

                    if (sr == focusedRowHandle)
                        focusedMarkerMarkerNumber = newMarkerNumber;
                }
                else if (moveDown && markerNumber <= Markers.Count - 1)
                {
                    int newMarkerNumber = markerNumber + 1;
                    newMarkerNumbers.Add(newMarkerNumber);
                    // Moving the last marker needs a slot below it: with Count 4, marker 3 first
                    // gets an empty marker numbered 4 appended, and is then switched with it.
                    if (markerNumber == Markers.Count - 1 && Markers.Count <= InspectraSpectrumProfile.GlobalMaxNumberOfMarkers)
                    {
                        if (Markers.Count > InspectraSpectrumProfile.GlobalMaxNumberOfMarkers)
                        {
                            continue;
                        }
                        CInspectraMarker emptyMarker = new CInspectraMarker();
                        emptyMarker.MarkerNumber = profile.ProfileMarkers.Count;
                        profile.ProfileMarkers.Add(emptyMarker);
                    }
                    profile.SwitchMarkers(ioConfig, markerNumber, newMarkerNumber);

                    if (sr == focusedRowHandle)
                        focusedMarkerMarkerNumber = newMarkerNumber;
                }
                else
                {
                    newMarkerNumbers.Add(markerNumber);
                }
            }

            // restore selected and focused rows.
            viewMarkers.ClearSelection();
            foreach (int mmarkerNumber in newMarkerNumbers)
            {
                viewMarkers.SelectRow(viewMarkers.GetRowHandle(mmarkerNumber));
            }
            viewMarkers.FocusedRowHandle = viewMarkers.GetRowHandle(focusedMarkerMarkerNumber);
            viewMarkers.Focus();
            if (newMarkerNumbers.Count > 0)
                viewMarkers.MakeRowVisible(newMarkerNumbers[0], false);

            UpdateWizardBecauseMarkersChanged();
            UpdateExternalButtons();
            UpdateIntellisensePlaceholders();
            FireChanged();
        }

        public void MoveCurrentMarkersUp()
        {
            MoveCurrentMarkers(false);
            UpdateExternalButtons();
        }

        public void MoveCurrentMarkersDown()
        {
            MoveCurrentMarkers(true);
            UpdateExternalButtons();
        }

        /// <summary>
        /// Rows are removed from the highest data-source index down, so earlier removals never
        /// shift the indices still to be removed. Each consecutive run is then renumbered in one
        /// call. Deleting 5, 4, 3 and 1 calls DecreaseMarkerNumberOfPlaceholders(6, 3) when the run
        /// breaks at 1, then (2, 1) at the end. The finally block clears the flag and updates the
        /// buttons even after an early return.
        /// </summary>
        public void DeleteCurrentMarkers()
        {
            pastingOrDeleting = true;
            try
            {
                int focusedRowHandle;
                int[] selectedRows;
                GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

                if (selectedRows.Length == 0)
                    return;
                if (focusedRowHandle < 0)
                    return;

                Array.Sort(selectedRows);
                Array.Reverse(selectedRows);

                int nbConsecRowIndicesDeleted = 0;
                int lastDeletedRowIndex = -1;
                foreach (int sr in selectedRows)
                {
                    if (viewMarkers.GetRow(sr) == null)
                        continue;

                    int markerNumber = viewMarkers.GetDataSourceRowIndex(sr);
                    if (markerNumber < 0 || markerNumber >= Markers.Count)
                        continue;

                    if (nbConsecRowIndicesDeleted > 0 && markerNumber != lastDeletedRowIndex - 1)
                    {
                        profile.DecreaseMarkerNumberOfPlaceholders(ioConfig, lastDeletedRowIndex + nbConsecRowIndicesDeleted, nbConsecRowIndicesDeleted);
                        nbConsecRowIndicesDeleted = 0;
                    }
                    profile.RemoveMarker(markerNumber, false, ioConfig);
                    nbConsecRowIndicesDeleted++;
                    lastDeletedRowIndex = markerNumber;
                }
                if (nbConsecRowIndicesDeleted > 0)
                {
                    profile.DecreaseMarkerNumberOfPlaceholders(ioConfig, lastDeletedRowIndex + nbConsecRowIndicesDeleted, nbConsecRowIndicesDeleted);
                }

                viewMarkers.LayoutChanged();
                viewMarkers.ClearSelection();
                viewMarkers.FocusedRowHandle = -1;
                viewMarkers.Focus();

                UpdateWizardBecauseMarkersChanged();
                DecideOnNewRowVisibility();
                UpdateIntellisensePlaceholders();
                FireChanged();
            }
            finally
            {
                pastingOrDeleting = false;
                UpdateExternalButtons();
            }
        }

        public bool CanOpenWizard()
        {
            return viewMarkers.GetFocusedRow() is CInspectraMarker;
        }

        /// <summary>
        /// An out-of-range start is ignored. A count of 0 only clears the selection; a start of 2
        /// with a count of 3 selects the rows for markers 2 to 4.
        /// </summary>
        public void SelectMarkers(int markerNumberStart, int selectionCount)
        {
            if (markerNumberStart < 0 || markerNumberStart >= Markers.Count)
                return;
            int rowHandle = viewMarkers.GetRowHandle(markerNumberStart);
            viewMarkers.ClearSelection();
            if (selectionCount > 0)
                viewMarkers.SelectRows(rowHandle, rowHandle + selectionCount - 1);
        }

        /// <summary>
        /// Only one wizard may be open at a time. A menu click supplies its marker through the Tag;
        /// OpenWizard passes no menu item, so the focused marker is used. The form is registered
        /// and shown only if it is still enabled after construction.
        /// </summary>
        private void WizardHandler(object sender, EventArgs e)
        {
            if (bmWizardWrapper == null)
                return;
            if (bmWizardWrapper.CurrentBMWizardForm != null) // form already active
                return;
            DXMenuItem mi = sender as DXMenuItem;
            CInspectraMarker milb = null;
            if (mi != null)
                milb = mi.Tag as CInspectraMarker;
            else
                milb = viewMarkers.GetFocusedRow() as CInspectraMarker; // for enter handling
            if (milb == null)
                return;

            BMWizardForm aWizard = new BMWizardForm(null, bmWizardWrapper.BandControl, milb, this, WizardFormMode.Marker, ioConfig);
            if (aWizard.Enabled)
            {
                bmWizardWrapper.CurrentBMWizardForm = aWizard;
                aWizard.Show(BMWizardForm.ParentFormForWizards);
            }
        }

        public void OpenWizard()
        {
            WizardHandler(null, new EventArgs());
        }

        /// <summary>
        /// Notifies an open wizard of the changed markers and keeps the form enabled.
        /// </summary>
        private void UpdateWizardBecauseMarkersChanged()
        {
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null)
                bmWizardWrapper.CurrentBMWizardForm.MarkersChanged();
            if (bmWizardWrapper != null && bmWizardWrapper.CurrentBMWizardForm != null)
                bmWizardWrapper.CurrentBMWizardForm.DisableForm(false);
        }

        /// <summary>
        /// Reached only from the context menu, which enables the item only when an open wizard
        /// exists.
        /// </summary>
        private void WizardCurrentHandler(object sender, EventArgs e)
        {
            CInspectraMarker milb;
            milb = (sender as DXMenuItem).Tag as CInspectraMarker;
            if (milb == null)
                return;

            bmWizardWrapper.CurrentBMWizardForm.CurrentMarker = milb;
        }

        /// <summary>
        /// Makes the chosen marker the wizard's insert marker, which the row indicator then marks
        /// with an arrow.
        /// </summary>
        private void WizardInsertionHandler(object sender, EventArgs e)
        {
            CInspectraMarker milb;
            milb = (sender as DXMenuItem).Tag as CInspectraMarker;
            bmWizardWrapper.CurrentBMWizardForm.InsertMarker = milb;
        }

        public void InvalidateGridview()
        {
            viewMarkers.Invalidate();
        }

        /// <summary>
        /// components holds the tooltip controller created in AdditionalInitialize.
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
        /// Sets up the designer layout: three columns bound by field name, multi-select, and no
        /// sorting, filtering, grouping or column moving. The indicator is 35 pixels wide so the
        /// drawn marker numbers fit.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraMarkerTableControl));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridMarkers = new DevExpress.XtraGrid.GridControl();
            this.viewMarkers = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colCenterFreq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUseMarker = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // gridMarkers
            // 
            resources.ApplyResources(this.gridMarkers, "gridMarkers");
            gridLevelNode1.RelationName = "Level1";
            this.gridMarkers.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridMarkers.MainView = this.viewMarkers;
            this.gridMarkers.Name = "gridMarkers";
            this.gridMarkers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit});
            this.gridMarkers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewMarkers});
            // 
            // viewMarkers
            // 
            this.viewMarkers.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("viewMarkers.Appearance.Row.BackColor")));
            this.viewMarkers.Appearance.Row.Options.UseBackColor = true;
            this.viewMarkers.Appearance.Row.Options.UseTextOptions = true;
            this.viewMarkers.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.viewMarkers.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colCenterFreq,
            this.colUseMarker});
            this.viewMarkers.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.viewMarkers.GridControl = this.gridMarkers;
            this.viewMarkers.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.viewMarkers.IndicatorWidth = 35;
            this.viewMarkers.Name = "viewMarkers";
            this.viewMarkers.OptionsBehavior.AutoPopulateColumns = false;
            this.viewMarkers.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewMarkers.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewMarkers.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.viewMarkers.OptionsCustomization.AllowColumnMoving = false;
            this.viewMarkers.OptionsCustomization.AllowFilter = false;
            this.viewMarkers.OptionsCustomization.AllowGroup = false;
            this.viewMarkers.OptionsCustomization.AllowSort = false;
            this.viewMarkers.OptionsDetail.AllowZoomDetail = false;
            this.viewMarkers.OptionsDetail.EnableMasterViewMode = false;
            this.viewMarkers.OptionsMenu.EnableColumnMenu = false;
            this.viewMarkers.OptionsMenu.EnableFooterMenu = false;
            this.viewMarkers.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewMarkers.OptionsNavigation.EnterMoveNextColumn = true;
            this.viewMarkers.OptionsPrint.AutoWidth = false;
            this.viewMarkers.OptionsPrint.ExpandAllGroups = false;
            this.viewMarkers.OptionsPrint.PrintFooter = false;
            this.viewMarkers.OptionsPrint.PrintGroupFooter = false;
            this.viewMarkers.OptionsPrint.PrintHeader = false;
            this.viewMarkers.OptionsPrint.PrintHorzLines = false;
            this.viewMarkers.OptionsPrint.PrintVertLines = false;
            this.viewMarkers.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.viewMarkers.OptionsSelection.EnableAppearanceHideSelection = false;
            this.viewMarkers.OptionsSelection.MultiSelect = true;
            this.viewMarkers.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.viewMarkers.OptionsView.ShowDetailButtons = false;
            this.viewMarkers.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.viewMarkers.OptionsView.ShowGroupPanel = false;
            this.viewMarkers.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.viewMarkers.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.viewMarkers_RowStyle);
            this.viewMarkers.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.viewMarkers_CellValueChanged);
            this.viewMarkers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.viewMarkers_MouseDown);
            this.viewMarkers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewMarkers_MouseUp);
            // 
            // colName
            // 
            this.colName.AppearanceCell.Options.UseTextOptions = true;
            this.colName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "MarkerName";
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
            // colUseMarker
            // 
            resources.ApplyResources(this.colUseMarker, "colUseMarker");
            this.colUseMarker.ColumnEdit = this.repositoryItemCheckEdit;
            this.colUseMarker.FieldName = "IsUsed";
            this.colUseMarker.Name = "colUseMarker";
            // 
            // repositoryItemCheckEdit
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
            this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // InspectraMarkerTableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridMarkers);
            this.Name = "InspectraMarkerTableControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
