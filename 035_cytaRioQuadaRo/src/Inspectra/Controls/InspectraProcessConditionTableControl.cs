/*
 * A WinForms user control that edits the condition parameters of a process condition profile in a
 * DevExpress grid, with at most four parameter rows. LoadInputs binds the grid to the profile's
 * Parameters list, and cell edits, pastes, row moves and deletes all end in FireChanged, which
 * refreshes the profile's placeholders and raises Changed. The shared pastingOrDeleting flag
 * silences the cell, selection and focus handlers while a bulk paste or delete runs, so they
 * neither fire Changed per cell nor update buttons midway. Move and delete availability is pushed
 * to the owning editable control through UpdateExternalButtons. Copy and paste exchange
 * tab-separated rows in which doubles use the invariant culture and the zones cell packs a flag
 * and its border values separated by semicolons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    public class InspectraProcessConditionTableControl : UserControl, ICopyPasteHandler, IChanged
    {
        /// <summary>
        /// Profile whose Parameters list the grid is bound to; null after LoadNoInputs, and
        /// FireChanged needs it to be set.
        /// </summary>
        private InspectraProcessConditionProfile _profile;
        /// <summary>
        /// Owning control that receives the move up, move down and delete button states from
        /// UpdateExternalButtons; may be null, in which case no states are sent.
        /// </summary>
        InspectraEditableProcessConditionTableControl _editableTableControl;

        /// <summary>
        /// Holds the arguments of the last mouse-down on the view; only assigned here.
        /// </summary>
        MouseEventArgs _tempMouseEventArgs;

        /// <summary>
        /// True while edit_MouseUp is attached to an open editor, so that it is detached exactly
        /// once, by whichever of edit_MouseUp or viewInputs_HiddenEditor runs first.
        /// </summary>
        bool _bEditorEventHandlerPresent;

        /// <summary>
        /// Column and row handle of the cell being pasted, recorded before each cell so
        /// view_InvalidValueException can name the cell in its message; the column is reset to null
        /// after a paste.
        /// </summary>
        private GridColumn _pasteColumn;
        private int _pasteRow;

        private System.ComponentModel.IContainer components = null;
        protected GridControl gridInputs;
        protected GridView viewInputs;
        private GridColumn colName;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private GridColumn colMin;
        private GridColumn colMax;
        private GridColumn colTolerance;
        private GridColumn colNrZones;
        private RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private GridColumn colUpperZone;
        private GridColumn colLowerZone;
        private GridColumn colZones;
        private RepositoryItemButtonEdit repositoryItemButtonEdit1;

        public event EventHandler Changed;

        /// <summary>
        /// InitializeComponent must run before AdditionalInitialize, because the latter attaches
        /// handlers to and configures the grid objects that the former creates.
        /// </summary>
        public InspectraProcessConditionTableControl(InspectraEditableProcessConditionTableControl editableTableControl)
        {
            _editableTableControl = editableTableControl;
            InitializeComponent();
            AdditionalInitialize();
        }

        /// <summary>
        /// Returns null when the grid's data source is not a BindingList of ConditionParameter, so
        /// callers that read Count expect LoadInputs or LoadNoInputs to have run.
        /// </summary>
        public BindingList<ConditionParameter> Parameters
        {
            get { return gridInputs.DataSource as BindingList<ConditionParameter>; }
        }

        public InspectraProcessConditionProfile Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        /// <summary>
        /// Runs after the designer setup, so the values set here win; for example
        /// AutoSelectAllInEditor ends up true although InitializeComponent sets it false.
        /// </summary>
        private void AdditionalInitialize()
        {
            viewInputs.CustomDrawRowIndicator += viewInputs_CustomDrawRowIndicator;
            viewInputs.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;

            viewInputs.OptionsBehavior.AutoSelectAllInEditor = true;
            viewInputs.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            viewInputs.MouseDown += viewInputs_MouseDown;
            viewInputs.MouseUp += ViewInputs_MouseUp;
            viewInputs.HiddenEditor += viewInputs_HiddenEditor;
            viewInputs.SelectionChanged += viewInputs_SelectionChanged;
            viewInputs.FocusedRowChanged += viewInputs_FocusedRowChanged;
            viewInputs.CellValueChanged += viewInputs_CellValueChanged;

            viewInputs.PopupMenuShowing += viewInputs_PopupMenuShowing;
            viewInputs.InitNewRow+= viewInputs_InitNewRow;

            viewInputs.LostFocus += viewInputs_LostFocus;
            viewInputs.KeyDown += viewInputs_KeyDown;

            viewInputs.ShownEditor += viewInputs_ShownEditor;

            viewInputs.ShowingEditor += ViewInputs_ShowingEditor;

            // The number of zones is limited to 2 through 99.
            repositoryItemSpinEdit1.MinValue = 2;
            repositoryItemSpinEdit1.MaxValue = 99;

            // Tolerance is limited to 0 through 99.
            repositoryItemSpinEdit2.MinValue = 0;
            repositoryItemSpinEdit2.MaxValue = 99;

            UpdateRowVisibility();
        }

        /// <summary>
        /// When the mouse is released over one of the numeric or zone columns, this walks row
        /// handles from the focused row onward, reading the focused row's cell in that column and
        /// writing it with SetFocusedRowCellValue, and it stops at the first handle whose row is
        /// not a ConditionParameter.
        /// </summary>
        private void ViewInputs_MouseUp(object sender, MouseEventArgs e)
        {
            // needed for copy col to a range (upper, lower, tol, min, max) 
            Point p = this.PointToClient(Control.MousePosition);
            var info = viewInputs.CalcHitInfo(p);

            // The handler does nothing unless a real data row (not the new item row) is focused,
            // the cursor is the default arrow and the left button was released.
            int focusedRowHandle = viewInputs.FocusedRowHandle;
            if (viewInputs == null ||
                focusedRowHandle < 0 ||
                viewInputs.IsNewItemRow(focusedRowHandle) ||
                Cursor.Current != Cursors.Default ||
                e.Button != MouseButtons.Left)
            { return; }

            var p1 = viewInputs.GetRow(focusedRowHandle) as ConditionParameter;
            if (info.InColumn)
            {
                if (info.Column == colNrZones || 
                    info.Column == colMin || 
                    info.Column == colMax || 
                    info.Column == colTolerance ||
                    info.Column == colUpperZone ||
                    info.Column == colLowerZone)
                {
                    while (p1 != null)
                    {
                        object value = viewInputs.GetFocusedRowCellValue(info.Column);
                        viewInputs.SetFocusedRowCellValue(info.Column.FieldName, value);
                        focusedRowHandle ++;
                        p1 = viewInputs.GetRow(focusedRowHandle) as ConditionParameter;
                    }
                }
            }

        }

        /// <summary>
        /// Binds an empty list and clears the profile, so the grid shows only the new item row and
        /// the buttons report that nothing can be moved or deleted.
        /// </summary>
        public void LoadNoInputs()
        {
            gridInputs.DataSource = new BindingList<ConditionParameter>();
            Profile = null;
            gridInputs.RefreshDataSource();
            UpdateRowVisibility();
            UpdateExternalButtons();
        }


        /// <summary>
        /// A non-null profile binds the grid directly to profile.Parameters, so grid edits change
        /// the profile's own list; a null profile falls back to the empty list and disables the
        /// grid.
        /// </summary>
        public void LoadInputs(InspectraProcessConditionProfile profile)
        {
            Profile = profile;
            if (profile != null)
            {
                gridInputs.DataSource = profile.Parameters;
                gridInputs.RefreshDataSource();

                SetLocked(false);

                UpdateRowVisibility();
                UpdateExternalButtons();
            }
            else
            {
                LoadNoInputs();
                SetLocked(true);
            }
        }



        public void SetLocked(bool locked)
        {
            if (locked)
                gridInputs.Enabled = false;
            else
                gridInputs.Enabled = true;
        }

        /// <summary>
        /// Calls ForceUpdatePlaceholders on _profile before raising Changed, so _profile must not
        /// be null here; the listeners see the profile after its placeholders are updated.
        /// </summary>
        internal void FireChanged()
        {
            _profile.ForceUpdatePlaceholders();

            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }



        #region Grid Event Handlers Input

        /// <summary>
        /// Deferred with BeginInvoke so the button states are computed after the grid has finished
        /// changing focus; skipped during a paste or delete, which refresh the buttons themselves
        /// at the end.
        /// </summary>
        private void viewInputs_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (!pastingOrDeleting)
                BeginInvoke(new InvokeDelegate(UpdateExternalButtons));
        }

        /// <summary>
        /// Closing the editor when focus leaves the name column commits the typed name to the row.
        /// </summary>
        private void viewInputs_LostFocus(object sender, EventArgs e)
        {
            if (viewInputs.FocusedColumn == colName)
                viewInputs.CloseEditor();
        }

        private void viewInputs_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (!pastingOrDeleting)
                UpdateExternalButtons();
        }

        private void repositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // To reflect the checkbox changing immediately
            if (sender is BaseEdit)
                viewInputs.CloseEditor();
        }

        /// <summary>
        /// Repaints the edited row and reports the change, but only outside bulk paste or delete
        /// operations and only while a profile is loaded.
        /// </summary>
        private void viewInputs_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (pastingOrDeleting) return; // don't fire event here while pasting rows



            if (_profile == null) return;
            viewInputs.RefreshRow(e.RowHandle);
            FireChanged();
        }

        /// <summary>
        /// Replaces the row indicator text with the parameter's one-based position, for example
        /// InputIndex 0 is drawn as 1; indicators outside the clip area are skipped.
        /// </summary>
        protected void viewInputs_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            RectangleF viewRect = e.Graphics.ClipBounds;

            if (!viewRect.IntersectsWith(e.Bounds))
                return;

            if (!(sender is GridView view))
                return;

            // Clearing the default text and image and then drawing the indicator lets the number
            // below sit on the normal indicator background without doubling.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            //custom draw own number on top
            if (view.IsNewItemRow(e.RowHandle))
                return;

            // Negative handles (group or special rows) and the new item row keep only the plain
            // background.
            if (e.RowHandle < 0)
                return;

            var p = (ConditionParameter)view.GetRow(e.RowHandle);
            if (p == null)
                return;

            RectangleF bounds = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            // Drawn right-aligned with a 4-pixel right margin and 2 pixels down, in the row's font
            // and foreground brush.
            uint i1 = ((uint)p.InputIndex) + 1;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(i1.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, sf);

            // Marks the indicator as drawn so the grid does not paint its own content over the
            // number.
            e.Handled = true;
        }


        private void viewInputs_MouseDown(object sender, MouseEventArgs e)
        {
            // mouse down = before auto editing triggers on mouse up

            GridView view = sender as GridView;
            GridHitInfo ht = view.CalcHitInfo(e.X, e.Y);
            if (ht.HitTest == GridHitTest.Footer)
            {
                // prevents the InvalidValueException which would occur if an editor is opened in the footer cell 
                // and the grid is re-drawn because of the mouse down click
                view.CloseEditor();
                view.UpdateCurrentRow();
            }
            
            // Stored for later use; nothing else in this class reads it.
            _tempMouseEventArgs = e;
        }

        #region Editing handling

        /// <summary>
        /// After Ctrl+V the paste has already written the cells, so an editor that opens afterwards
        /// is dismissed and its pending row update cancelled; otherwise edit_MouseUp is attached so
        /// the next click inside the editor selects all of its text.
        /// </summary>
        private void viewInputs_ShownEditor(object sender, EventArgs e)
        {
            if (_bPastedViaKeyboard)
            {
                _bPastedViaKeyboard = false;
                viewInputs.CancelUpdateCurrentRow();
                viewInputs.CloseEditor();
                return;
            }

            BaseEdit be = sender as BaseEdit;
            if (be != null)
            {
                be.MouseUp += edit_MouseUp;
                _bEditorEventHandlerPresent = true;
            }
        }

        /// <summary>
        /// Prevents an editor from opening on cells that EditingForbidden locks for the focused
        /// row.
        /// </summary>
        private void ViewInputs_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (EditingForbidden(viewInputs.FocusedRowHandle,viewInputs.FocusedColumn ))
                e.Cancel = true;
        }

        /// <summary>
        /// Returns true only when the row is a ConditionParameter with custom zone borders enabled
        /// and the grid's focused column is Min, Max or NrZones; the column argument is not
        /// consulted. Rows that aren't ConditionParameter, such as the new item row, are always
        /// editable.
        /// </summary>
        private bool EditingForbidden(int rowHandle, GridColumn c)
        {
            var p1 = viewInputs.GetRow(rowHandle) as ConditionParameter;
            if (p1 == null) return false;

            if (p1.EnableCustomZoneBorders)
            {
                if (viewInputs.FocusedColumn == colMax ||
                    viewInputs.FocusedColumn == colMin ||
                    viewInputs.FocusedColumn == colNrZones)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Detaches edit_MouseUp when the editor closes before it was clicked, so a reused editor
        /// never carries the handler twice.
        /// </summary>
        private void viewInputs_HiddenEditor(object sender, EventArgs e)
        {
            BaseEdit be = sender as BaseEdit;
         
            if (_bEditorEventHandlerPresent && be != null)
            {
                _bEditorEventHandlerPresent = false;
                be.MouseUp -= edit_MouseUp;
            }
        }

        /// <summary>
        /// Runs on the first mouse-up inside an editor: detaches itself and selects all text, so
        /// the first click into a cell selects its content and later clicks place the caret.
        /// </summary>
        private void edit_MouseUp(object sender, MouseEventArgs e)
        {
            BaseEdit be = sender as BaseEdit;
            if (be != null && _bEditorEventHandlerPresent)
            {
                _bEditorEventHandlerPresent = false;
                be.MouseUp -= edit_MouseUp;
            }
            be.SelectAll();
        }

        /// <summary>
        /// Fill-down for the numeric and zone columns: releasing the left mouse over one of these
        /// columns copies the focused row's value into every later data row. For example, with row
        /// 1 focused, a Tolerance of 5 and four data rows, rows 2 and 3 get 5.
        /// </summary>
        private void viewInputs_MouseUp(object sender, MouseEventArgs e)
        {
            // needed for copy col to a range (upper, lower, tol, min, max) 
            Point p = this.PointToClient(Control.MousePosition);
            var info = viewInputs.CalcHitInfo(p);

            int focusedRowHandle = viewInputs.FocusedRowHandle;
            if (viewInputs == null ||
                focusedRowHandle < 0 ||
                viewInputs.IsNewItemRow(focusedRowHandle) ||
                Cursor.Current != Cursors.Default ||
                e.Button != MouseButtons.Left)
            { return; }

            if (info.InColumn)
            {
                if (info.Column == colMin ||
                    info.Column == colMax ||
                    info.Column == colNrZones ||
                    info.Column == colTolerance ||
                    info.Column == colUpperZone ||
                    info.Column == colLowerZone)
                {
                    int startRow = focusedRowHandle;

                    int row = startRow;
                    object value = viewInputs.GetRowCellValue(row, info.Column);

                    // BeginUpdate and EndUpdate wrap the loop so the grid repaints once rather
                    // than once per row.
                    viewInputs.BeginUpdate();

                    for (int i = startRow + 1; i < viewInputs.DataRowCount; i++)
                    {
                        // Rows where EditingForbidden reports a locked cell keep their value, so
                        // custom-border rows are not overwritten in Min, Max or NrZones.
                        if (!viewInputs.IsNewItemRow(i) && !EditingForbidden(i, info.Column))
                            viewInputs.SetRowCellValue(i, info.Column, value);
                    }

                    viewInputs.EndUpdate();
                }

                // Rereads the bound list so the values written in the loop are shown.
                gridInputs.RefreshDataSource();

            }

        }
        #endregion
        #endregion
        #region copy/paste

        public bool CanCopy()
        {
            return CanCopy(true);
        }

        /// <summary>
        /// gets whether copying is possible
        /// </summary>
        /// <param name="copyAllTrueSelectedRowsFalse">true to copy all entries or false to copy source selected rows</param>
        /// <returns></returns>
        public bool CanCopy(bool copyAllTrueSelectedRowsFalse)
        {
            int[] selectedRows = viewInputs.GetSelectedRows();

            int countNoNewRow = Array.FindAll<int>(selectedRows,
                x => viewInputs.GetRow(x) is ConditionParameter).Length;



            if (copyAllTrueSelectedRowsFalse)
            {
                return Parameters.Count > 0;
            }
            else
            {
                return countNoNewRow > 0;
            }
        }

        /// <summary>
        /// copy the data to the clipboard
        /// </summary>
        /// <param name="bSelectedRows">true to copy selected rows only</param>
        public void Copy(bool bSelectedRows)
        {
            GridView view = viewInputs;
            if (view == null) return;

            // Closing the editor first commits a value still being typed, so it appears in the
            // copied text.
            view.CloseEditor();

            ArrayList columnsList = new ArrayList();

            // Visible indices past the last visible column return no column and are skipped.
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn column = view.GetVisibleColumn(i);
                if (column != null)
                    columnsList.Add(column);
            }

            GridColumn[] columns = (GridColumn[])columnsList.ToArray(typeof(GridColumn));
            StringBuilder strB = new StringBuilder();

            for (int i = 0; i < view.DataRowCount; i++)
            {
                if (!view.IsNewItemRow(i) && (!bSelectedRows || view.IsRowSelected(i)))
                {
                    ConditionParameter p2 = view.GetRow(i) as ConditionParameter;



                    if (p2 != null)
                    {
                        for (int j = 0; j < columns.Length; j++)
                        {
                            GridColumn column = columns[j];
                            if (column == colZones)
                            {

                                strB.Append("\t" + p2.EnableCustomZoneBorders.ToString());

                                for (int j1 = 0; j1 < p2.CustomZoneBorders.Count; j1++)
                                {
                                    strB.Append(";");
                                    strB.Append(p2.CustomZoneBorders[j1].ToString(
                                            CultureInfo.InvariantCulture));
                                }
                            }
                            else
                            {

                                // get cell value and make sure it is represented in an invariant culture format
                                object o = view.GetRowCellValue(i, column);
                                string s = o is double ? ((double)o).ToString(
                                    CultureInfo.InvariantCulture) : o.ToString();

                                if (j != 0)
                                    strB.Append("\t" + s);
                                else
                                    strB.Append(o.ToString());
                            }

                        }
                        strB.Append("\r\n");
                    }
                }
            }

            try
            {
                // Any exception from the clipboard is swallowed, so a failed copy ends silently.
                Clipboard.SetDataObject(new DataObject(strB.ToString()), true);
            }
            catch (Exception)
            {
            }
        }

        public void Copy()
        {
            Copy(false);
        }

        /// <summary>
        /// Pasting is refused on the new item row once four parameters exist, and also when the
        /// clipboard holds no text or no profile is loaded.
        /// </summary>
        public bool CanPaste()
        {

            int focusedRowHandle = viewInputs.FocusedRowHandle;

            // dont allow pasting in the new item row if there are multiple inputs parameters already and none were selected/focused
            if (viewInputs.IsNewItemRow(focusedRowHandle) && 
                Parameters.Count >= 4)
            {
                return false;
            }

            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null) return false;
            if (!iData.GetDataPresent(DataFormats.Text)) return false;
            if (_profile == null) return false;

            return true;
        }

        public virtual void Paste()
        {
            Paste(true);
        }

        /// <summary>
        /// Each clipboard line is written into one grid row starting at the focused row, and each
        /// tab-separated cell goes to a visible column; with startOnSelectedCol the first cell
        /// lands in the focused column. New rows are added while fewer than four parameters exist,
        /// and pasting stops at an empty line, at the end of the text, at the end of the rows or
        /// when the user aborts after an invalid value.
        /// </summary>
        public virtual void Paste(bool startOnSelectedCol)
        {
            GridView view = viewInputs;
            if (view == null) return;
            if (_profile == null) return;

            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null) return;
            if (!iData.GetDataPresent(DataFormats.Text)) return;


             

            StringReader strR = new StringReader(iData.GetData(DataFormats.Text) as string);


            // Without a focused row the paste begins at the first row.
            if (view.FocusedRowHandle == GridControl.InvalidRowHandle)
            {
                view.MoveFirst();
            }


            int row = view.FocusedRowHandle;
            int colOffset = 0;
            // prefer selected col
            if (view.FocusedColumn != null && startOnSelectedCol)
                colOffset = view.FocusedColumn.VisibleIndex;

            // Collects the visible columns from colOffset on; for example with the focused column
            // at visible index 2, the first clipboard cell maps to that column and the cell index
            // is VisibleIndex minus 2.
            List<GridColumn> columns = new List<GridColumn>();
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn column = view.GetVisibleColumn(colOffset + i);
                if (column != null)
                    columns.Add(column);
            }

            // no columns -> paste empty -> abort
            if (columns.Count == 0) return;

            // Set before any cell is written so CellValueChanged and the selection and focus
            // handlers stay quiet until the paste is complete.
            pastingOrDeleting = true;

            GridColumn[] cols = columns.ToArray();

            // The handler is attached only for the paste, and both flags are reset so the first
            // invalid value gets a prompt.
            view.InvalidValueException += view_InvalidValueException;
            _bPasteAbort = false;
            _bPasteFirstError = true;
            viewInputs.BeginUpdate();

            bool newItemRow = false;
            string s = strR.ReadLine();
            while (s != null && s.Length > 0)
            {
                // Reaching the new item row adds a real row while there are fewer than four
                // parameters; at four, a message box reports the limit and pasting stops.
                if (view.IsNewItemRow(row))
                {
                    if (Parameters.Count < 4)
                    {
                        view.AddNewRow();
                        newItemRow = true;
                    }
                    else
                    {
                        // Updates are resumed around the message box so the grid repaints while it
                        // is shown.
                        viewInputs.EndUpdate();
                        MessageBox.Show(this, string.Format(Resources.MaxNbInputsReachedMessage, 4),
                            Resources.MaxNbInputsReachedCaption);
                        viewInputs.BeginUpdate();

                        break;
                    }
                }


                ConditionParameter p = view.GetRow(row) as ConditionParameter;
                if (p != null)
                {


                    string[] cells = s.Split('\t');

                    for (int i = 0; i < cols.Length; i++)
                    {
                        int cellindex = (cols[i].VisibleIndex - colOffset);
                        if (cellindex < cells.Length)
                        {
                            try
                            {
                                _pasteRow = row;
                                _pasteColumn = cols[i];
                                // Expression cells take the pasted text as their Expression rather
                                // than going through SetRowCellValue.
                                var x = view.GetRowCellValue(row, cols[i]) as ExpressionInfo;
                                if (x != null)
                                {
                                    x.Expression = cells[cellindex];
                                }
                                else if (cols[i] == colZones)
                                {
                                    // The zones cell is split on semicolons: the first part sets
                                    // EnableCustomZoneBorders if it parses as a bool, and every
                                    // later part that parses as an invariant-culture double
                                    // becomes a border value; parts that fail to parse are
                                    // dropped. For example True;1.5;x;3 enables custom borders
                                    // with 1.5 and 3.
                                    var custom = cells[cellindex].Split(';');
                                    if (custom.Length != 0)
                                    {
                                        bool enabled;
                                        if (Boolean.TryParse(custom[0], out enabled))
                                        {
                                            p.EnableCustomZoneBorders = enabled;
                                        }
                                        double f;
                                        var values = new List<double>();

                                        for (int j = 1; j < custom.Length; j++)
                                        {
                                            if (Double.TryParse(custom[j], NumberStyles.Float,
                                                CultureInfo.InvariantCulture,
                                                out f))
                                            {
                                                values.Add(f);
                                            }
                                        }
                                        p.UpdateCustomZoneBorders(values);
                                    }
                                }
                                else
                                {
                                    // Other cells are set as text, so the grid's conversion and
                                    // validation apply; a value it rejects raises
                                    // InvalidValueException.
                                    view.SetRowCellValue(row, cols[i], cells[cellindex]);
                                }
                            }
                            catch (Exception)
                            {
                                // An exception ends the paste here, without the refresh that
                                // follows the loop.
                                viewInputs.InvalidValueException -= view_InvalidValueException;
                                pastingOrDeleting = false;
                                viewInputs.EndUpdate();
                                return;
                             }
                            // A Yes in the error prompt stops the paste after the current cell.
                            if (_bPasteAbort)
                                break;
                        }

                    }
                }
                if (_bPasteAbort)
                    break;

                // Advancing focus gives the next target row; an invalid handle, or a handle that
                // did not change and is not the new item row, means the last row was reached.
                int prevRow = row;
                view.MoveNext();
                row = view.FocusedRowHandle;

                if (row == GridControl.InvalidRowHandle || (row == prevRow && !view.IsNewItemRow(row)))
                    break;

                s = strR.ReadLine();
            }

            viewInputs.InvalidValueException -= view_InvalidValueException;
            _pasteColumn = null;

            // Once rows were added, focus is moved back and forth once before the list is reread.
            if (newItemRow)
            {

                view.MovePrev();
                view.MoveNext();
            }
            // These refreshes and the single FireChanged run once for the whole paste, after all
            // cells are written.
            gridInputs.RefreshDataSource();

            UpdateRowVisibility();
            UpdateExternalButtons();
            FireChanged();

            pastingOrDeleting = false;
            viewInputs.EndUpdate();
        }

        private bool _bPasteAbort;
        private bool _bPasteFirstError;
        private bool _bPastedViaKeyboard;


        /// <summary>
        /// Only the first invalid value of a paste is reported, naming the column caption, the row
        /// (or the new-row text for negative handles), the rejected value and the error text;
        /// answering Yes sets _bPasteAbort.
        /// </summary>
        private void view_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            if (_bPasteFirstError)
            {
                _bPasteFirstError = false;
                if (_pasteColumn != null)
                {
                    string row = (_pasteRow < 0) ? Resources.NewRow : _pasteRow.ToString();
                    // Updates are resumed while the message box is shown and then suspended again,
                    // so the grid is drawn behind the dialog.
                    gridInputs.EndUpdate();
                    _bPasteAbort = MessageBox.Show(this, string.Format(Resources.SignalGridPasteError,
                        _pasteColumn.Caption, row,
                        e.Value != null ? e.Value.ToString() : "NULL", e.ErrorText), "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error) ==
                                    DialogResult.Yes;

                    gridInputs.BeginUpdate();


                }
            }

            // NoAction turns off the grid's own invalid-value handling for every error during a
            // paste, including those after the first, which are dropped without a prompt.
            e.ExceptionMode = ExceptionMode.NoAction;
        }

        /// <summary>
        /// Shortcuts are handled only when no editor is open, so Ctrl+C and Ctrl+V inside a cell
        /// editor keep their normal text behavior.
        /// </summary>
        private void viewInputs_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null && view.IsDefaultState)
            {
                // Ctrl+C copies only the selected rows.
                if (e.KeyData == (Keys.C | Keys.Control))
                {
                    Copy(true);
                    e.Handled = true;
                }
                else if (e.KeyData == (Keys.V | Keys.Control))
                {
                    if (!view.OptionsBehavior.Editable) return;

                    // Since Pasting will have no focused Column when started with ctrl+V start on the first column
                    viewInputs.FocusedColumn = view.GetVisibleColumn(0);
                    _bPastedViaKeyboard = true;
                    Paste(false);
                    e.Handled = true;
                }

            }
        }

        /// <summary>
        /// True while Paste or DeleteCurrentInputs runs; viewInputs_CellValueChanged,
        /// viewInputs_SelectionChanged and viewInputs_FocusedRowChanged skip their work while it is
        /// set.
        /// </summary>
        private bool pastingOrDeleting;

        #endregion

        #region ContextMenu
        /// <summary>
        /// Builds the row context menu from the current state: move up, move down and delete when
        /// allowed, then Replace (starting a new group if any earlier item was added), then copy
        /// and paste when allowed.
        /// </summary>
        private void viewInputs_PopupMenuShowing(object sender,
            PopupMenuShowingEventArgs e)
        {

            if (e.MenuType == GridMenuType.Row)
            {
                DXMenuItem item = null;

                if (CanMoveCurrentInputs(false))
                {
                    item = new DXMenuItem(Resources.MoveUp, MoveInputsUp, Resources.up16);
                    e.Menu.Items.Add(item);
                }

                if (CanMoveCurrentInputs(true))
                {
                    item = new DXMenuItem(Resources.MoveDown, MoveInputsDown, Resources.down16);
                    e.Menu.Items.Add(item);
                }

                if (CanDeleteCurrentInputs())
                {
                    item = new DXMenuItem(Resources.Delete, DeleteInputs, Resources.remove);
                    e.Menu.Items.Add(item);
                }

                // Add Replace
                bool beginGroup = item != null;
                item = new DXMenuItem(Resources.GridReplace, ReplacePopupHandler, Resources.replace16);
                item.BeginGroup = beginGroup;
                e.Menu.Items.Add(item);

                // Copy
                if (CanCopy(false))
                {
                    string s = "&" + Resources.CopyInputs;
                    e.Menu.Items.Add(new DXMenuItem(s, OnCopyRows, Resources.copy16));
                }

                // Paste
                if (CanPaste())
                {
                    string s = "&" + Resources.Paste;
                    e.Menu.Items.Add(new DXMenuItem(s, OnPasteRows, Resources.paste16));
                }
            }
        }

        /// <summary>
        /// The menu copy takes selected rows only; the menu paste starts at the first column, as
        /// Ctrl+V does.
        /// </summary>
        private void OnCopyRows(object sender, EventArgs e)
        {
            Copy(true);
        }

        private void OnPasteRows(object sender, EventArgs e)
        {
            Paste(false);
        }
        #region Replace Tool
        ReplaceForm _replaceForm;
        /// <summary>
        /// Opens a non-modal replace window for the view, owned by the parent form and centered on
        /// it; for example a parent at (100, 100) of size 800 by 600 and a 200 by 100 form give the
        /// location (400, 350).
        /// </summary>
        private void ReplacePopupHandler(object sender, EventArgs e)
        {
            _replaceForm = new ReplaceForm(viewInputs,null);
            _replaceForm.FormClosing += OnReplaceFormClose;
            ParentForm.AddOwnedForm(_replaceForm);

            // Place in middle of parent form

            Point p = ParentForm.Location;
            Size s = ParentForm.Size;
            _replaceForm.Location = new Point(p.X + s.Width / 2 - _replaceForm.Width / 2, p.Y + s.Height / 2 - _replaceForm.Height / 2);

            _replaceForm.Show();

        }

        /// <summary>
        /// Detaches the owned form and its close handler, clears the field only if it still refers
        /// to the closing form, and reactivates the parent.
        /// </summary>
        private void OnReplaceFormClose(object sender, CancelEventArgs e)
        {

            ReplaceForm closingForm = sender as ReplaceForm ?? _replaceForm;
            this.ParentForm.RemoveOwnedForm(closingForm);
            closingForm.FormClosing -= OnReplaceFormClose;
            if (_replaceForm == closingForm)
                _replaceForm = null;
            ParentForm.Activate();
        }
        #endregion
        #endregion
        /// <summary>
        /// Sets the new parameter's index to one less than the list count, for example 2 when the
        /// list holds three entries, and rechecks whether the new item row should stay visible.
        /// </summary>
        private void viewInputs_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            ConditionParameter p = (ConditionParameter)viewInputs.GetRow(e.RowHandle);
            if (p == null)
                return;

            p.InputIndex = Parameters.Count - 1;

            UpdateRowVisibility();
        }

        private void MoveInputsUp(object sender, EventArgs args)
        {
            MoveCurrentInputsUp();
        }

        private void MoveInputsDown(object sender, EventArgs args)
        {
            MoveCurrentInputsDown();
        }

        private void DeleteInputs(object sender, EventArgs args)
        {
            DeleteCurrentInputs();
        }


        /// <summary>
        /// Hides the new item row once the profile has four or more parameters and shows it
        /// otherwise, which enforces the four-parameter limit for direct entry.
        /// </summary>
        public void UpdateRowVisibility()
        {


            if (_profile != null && _profile.Parameters.Count >= 4)
            {
                viewInputs.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
            }
            else
            {
                viewInputs.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            }
        }

        /// <summary>
        /// The fourth button state is always sent as false.
        /// </summary>
        private void UpdateExternalButtons()
        {
            if (_editableTableControl != null)
                _editableTableControl.UpdateButtons(CanMoveCurrentInputs(false), CanMoveCurrentInputs(true),
                    CanDeleteCurrentInputs(), false);
        }

        /// <summary>
        /// When the focused row is part of the selection the whole selection is used; otherwise
        /// only the focused row is used, even if other rows are selected.
        /// </summary>
        private void GetSelectedAndFocusedRows(out int focusedRowHandle, out int[] selectedRows)
        {
            //get the currently selected rows
            focusedRowHandle = viewInputs.FocusedRowHandle;
            selectedRows = viewInputs.GetSelectedRows();

            // when the FocusedRowHandle is selected then only use the selection, otherwise use only the focused row
            bool focusedWasInSelection = false;

            foreach (int index in selectedRows)
            {
                if (index == viewInputs.FocusedRowHandle)
                {
                    focusedWasInSelection = true;
                    break;
                }
            }
            if (!focusedWasInSelection)
            {
                selectedRows = new[] { focusedRowHandle };
            }
        }
        /// <summary>
        /// Deleting needs a focused data row and every row in use to have a non-negative handle and
        /// a row object.
        /// </summary>
        public bool CanDeleteCurrentInputs()
        {
            int focusedRowHandle;
            int[] selectedRows;

            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            if (selectedRows.Length == 0) return false;

            if (focusedRowHandle < 0) return false;
            if (viewInputs.GetRow(focusedRowHandle) == null) return false;

            foreach (int rowhandle in selectedRows)
            {
                if (rowhandle < 0) return false;
                if (viewInputs.GetRow(rowhandle) == null) return false;
            }
            return true;
        }

        /// <summary>
        /// Every row in use must be a ConditionParameter; moving up fails if any has InputIndex 0,
        /// and moving down fails if any would reach index 4, so for example a row at index 3 can't
        /// move down.
        /// </summary>
        public bool CanMoveCurrentInputs(bool moveDown)
        {

            int focusedRowHandle;
            int[] selectedRows;

            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

            if (selectedRows.Length == 0) return false;

            foreach (int rowhandle in selectedRows)
            {
                if (rowhandle < 0) return false;
                ConditionParameter p = (ConditionParameter)viewInputs.GetRow(rowhandle);
                if (p == null)
                    return false;


                int row = p.InputIndex;
                if (!moveDown && row <= 0)
                {
                    return false;
                }
                if (moveDown && row + 1 >= 4)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Swaps each row in use with its neighbor through SwitchParameters on the profile, then
        /// reselects the moved rows, keeps focus on the moved focused row and reports the change.
        /// Rows are sorted ascending, and reversed when moving down, so that with rows 1 and 2
        /// moving down, 2 swaps with 3 before 1 swaps with 2 and the swaps don't collide.
        /// </summary>
        public void MoveCurrentInputs(bool moveDown)
        {
            if (_profile == null) return;
            viewInputs.CloseEditor();

            //get the currently selected rows
            int focusedRowHandle;
            int[] selectedRows;

            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

            Array.Sort(selectedRows);
            if (moveDown)
            {
                // When moving down we have to start from the last index to configure
                Array.Reverse(selectedRows);
            }

            if (focusedRowHandle < 0) return;

            ConditionParameter p1 = (ConditionParameter)viewInputs.GetRow(focusedRowHandle);
            if (p1 == null)
                return;

            int row = p1.InputIndex;

            List<int> newselected = new List<int>();

            foreach (int rowhandle in selectedRows)
            {
                // A row that is not a ConditionParameter ends the move at once, skipping the
                // selection, focus and Changed updates below.
                if (rowhandle < 0) return;
                ConditionParameter p = (ConditionParameter)viewInputs.GetRow(rowhandle);
                if (p == null)
                    return;


                int row1 = p.InputIndex;

                if (!moveDown && row1 > 0)
                {
                    int row2 = (row1 - 1);
                    newselected.Add(row2);

                    _profile.SwitchParameters(row1, row2);
                    if (rowhandle == focusedRowHandle)
                        row = row2;
                }
                else if (moveDown && row1 <= Parameters.Count - 1)
                {
                    int row2 = (row1 + 1);
                    newselected.Add(row2);

                    // Moving the last row down first appends an empty parameter to swap with, but
                    // only while fewer than four exist; at four the swap is skipped.
                    if (row1 == Parameters.Count - 1)
                    {
                        if (Parameters.Count >= 4)
                            continue;

                        ConditionParameter nParam = new ConditionParameter()
                        {
                            InputIndex = _profile.Parameters.Count
                        };

                        _profile.Parameters.Add(nParam);
                    }

                    _profile.SwitchParameters(row1, row2);
                    if (rowhandle == focusedRowHandle)
                        row = row2;
                }
                else
                {
                    // Rows that can't move keep their position and stay selected.
                    newselected.Add(row1);
                }
            }

            // The new positions are InputIndex values and are turned into row handles before
            // selecting and focusing.
            viewInputs.ClearSelection();
            foreach (int i in newselected)
            {
                viewInputs.SelectRow(viewInputs.GetRowHandle(i));
            }

            viewInputs.FocusedRowHandle = viewInputs.GetRowHandle(row);
            viewInputs.Focus();

            if (newselected.Count > 0)
                viewInputs.MakeRowVisible(newselected[0], false);

            UpdateExternalButtons();
            UpdateRowVisibility();
            FireChanged();
        }

        public void MoveCurrentInputsUp()
        {
            MoveCurrentInputs(false);
        }

        public void MoveCurrentInputsDown()
        {
            MoveCurrentInputs(true);
        }

        /// <summary>
        /// Removes the rows in use from the profile by data source index, from the highest index to
        /// the lowest, so that for example deleting 0 and 2 removes 2 first and index 0 still
        /// points at the same row. The finally block resets the flag and updates the buttons even
        /// after an early return.
        /// </summary>
        public void DeleteCurrentInputs()
        {
            pastingOrDeleting = true;
            try
            {
                int focusedRowHandle;
                int[] selectedRows;

                GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

                if (selectedRows.Length == 0) return;
                if (focusedRowHandle < 0) return;

                Array.Sort(selectedRows);
                Array.Reverse(selectedRows);

                foreach (int rowhandle in selectedRows)
                {
                    // The new item row and handles outside the bound list are skipped.
                    if (viewInputs.GetRow(rowhandle) == null) continue;

                    int dsrow = viewInputs.GetDataSourceRowIndex(rowhandle);

                    if (dsrow < 0 || dsrow >= Parameters.Count) continue;

                    _profile.RemoveParameter(dsrow);
                }


                // After removal the grid is relaid out, the selection is cleared and no row is
                // focused.
                viewInputs.LayoutChanged();
                viewInputs.ClearSelection();
                viewInputs.FocusedRowHandle = -1;
                viewInputs.Focus();

                UpdateRowVisibility();
                FireChanged();
            }
            finally
            {
                pastingOrDeleting = false;
                UpdateExternalButtons();
            }
        }

        /// <summary>
        /// Selects selectionCount rows starting at the data index start, for example start 1 and
        /// count 2 selects the rows at handles for indices 1 and 2; an out-of-range start does
        /// nothing, and a count of 0 or less only clears the selection.
        /// </summary>
        public void SelectInputs(int start, int selectionCount)
        {
            if (start < 0 || start >= Parameters.Count)
                return;

            int rowHandle = viewInputs.GetRowHandle(start);
            viewInputs.ClearSelection();
            if (selectionCount > 0)
            {
                viewInputs.SelectRows(rowHandle, rowHandle + selectionCount - 1);
            }
        }

        /// <summary>
        /// Opens the zones dialog for the focused parameter modally, centered on its parent.
        /// </summary>
        private void repositoryItemButtonEdit1_Click(object sender, EventArgs e)
        {
            var p = viewInputs.GetFocusedRow() as ConditionParameter;
            if (p == null) return;

            ProcessConditionZonesForm form = new ProcessConditionZonesForm(p)
            {
                StartPosition = FormStartPosition.CenterParent
            };
            form.ShowDialog(this);

            // The zones form edits the parameter directly, so the row is repainted and the
            // change is reported through FireChanged.
            if (form.DialogResult == DialogResult.OK)
            {
                viewInputs.RefreshRow(viewInputs.FocusedRowHandle);
                FireChanged();
            }
        }

        /// <summary>
        /// Disposes the designer's component container when disposing managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: binds each column to a ConditionParameter property through FieldName,
        /// assigns the spin, text and button editors, turns off sorting, grouping, filtering and
        /// column moving, and enables multi-row selection. Column captions and layout come from the
        /// resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraProcessConditionTableControl));
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.gridInputs = new GridControl();
            this.viewInputs = new GridView();
            this.colName = new GridColumn();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.colMin = new GridColumn();
            this.colMax = new GridColumn();
            this.colNrZones = new GridColumn();
            this.repositoryItemSpinEdit1 = new RepositoryItemSpinEdit();
            this.colLowerZone = new GridColumn();
            this.colUpperZone = new GridColumn();
            this.colZones = new GridColumn();
            this.repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            this.colTolerance = new GridColumn();
            this.repositoryItemSpinEdit2 = new RepositoryItemSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridInputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewInputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // gridInputs
            // 
            resources.ApplyResources(this.gridInputs, "gridInputs");
            gridLevelNode1.RelationName = "Level1";
            this.gridInputs.LevelTree.Nodes.AddRange(new GridLevelNode[] {
            gridLevelNode1});
            this.gridInputs.MainView = this.viewInputs;
            this.gridInputs.Name = "gridInputs";
            this.gridInputs.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2,
            this.repositoryItemButtonEdit1});
            this.gridInputs.ViewCollection.AddRange(new BaseView[] {
            this.viewInputs});
            // 
            // viewInputs
            // 
            this.viewInputs.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("viewInputs.Appearance.Row.BackColor")));
            this.viewInputs.Appearance.Row.Options.UseBackColor = true;
            this.viewInputs.Appearance.Row.Options.UseTextOptions = true;
            this.viewInputs.Appearance.Row.TextOptions.HAlignment = HorzAlignment.Center;
            this.viewInputs.Columns.AddRange(new GridColumn[] {
            this.colName,
            this.colMin,
            this.colMax,
            this.colNrZones,
            this.colZones,
            this.colLowerZone,
            this.colUpperZone,
            this.colTolerance});
            this.viewInputs.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.viewInputs.GridControl = this.gridInputs;
            this.viewInputs.HorzScrollVisibility = ScrollVisibility.Never;
            this.viewInputs.IndicatorWidth = 35;
            this.viewInputs.Name = "viewInputs";
            this.viewInputs.OptionsBehavior.AutoPopulateColumns = false;
            this.viewInputs.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewInputs.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewInputs.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.viewInputs.OptionsCustomization.AllowColumnMoving = false;
            this.viewInputs.OptionsCustomization.AllowFilter = false;
            this.viewInputs.OptionsCustomization.AllowGroup = false;
            this.viewInputs.OptionsCustomization.AllowSort = false;
            this.viewInputs.OptionsDetail.AllowZoomDetail = false;
            this.viewInputs.OptionsDetail.EnableMasterViewMode = false;
            this.viewInputs.OptionsMenu.EnableColumnMenu = false;
            this.viewInputs.OptionsMenu.EnableFooterMenu = false;
            this.viewInputs.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewInputs.OptionsNavigation.EnterMoveNextColumn = true;
            this.viewInputs.OptionsPrint.AutoWidth = false;
            this.viewInputs.OptionsPrint.ExpandAllGroups = false;
            this.viewInputs.OptionsPrint.PrintFooter = false;
            this.viewInputs.OptionsPrint.PrintGroupFooter = false;
            this.viewInputs.OptionsPrint.PrintHeader = false;
            this.viewInputs.OptionsPrint.PrintHorzLines = false;
            this.viewInputs.OptionsPrint.PrintVertLines = false;
            this.viewInputs.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.viewInputs.OptionsSelection.EnableAppearanceHideSelection = false;
            this.viewInputs.OptionsSelection.MultiSelect = true;
            this.viewInputs.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            this.viewInputs.OptionsView.ShowDetailButtons = false;
            this.viewInputs.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.viewInputs.OptionsView.ShowGroupPanel = false;
            this.viewInputs.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
            this.viewInputs.CellValueChanged += new CellValueChangedEventHandler(this.viewInputs_CellValueChanged);
            this.viewInputs.MouseDown += new MouseEventHandler(this.viewInputs_MouseDown);
            this.viewInputs.MouseUp += new MouseEventHandler(this.viewInputs_MouseUp);
            // 
            // colName
            // 
            this.colName.AppearanceCell.Options.UseTextOptions = true;
            this.colName.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.UnboundType = UnboundColumnType.String;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colMin
            // 
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "Min";
            this.colMin.Name = "colMin";
            // 
            // colMax
            // 
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "Max";
            this.colMax.Name = "colMax";
            // 
            // colNrZones
            // 
            resources.ApplyResources(this.colNrZones, "colNrZones");
            this.colNrZones.ColumnEdit = this.repositoryItemSpinEdit1;
            this.colNrZones.FieldName = "NrZones";
            this.colNrZones.Name = "colNrZones";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // colLowerZone
            // 
            resources.ApplyResources(this.colLowerZone, "colLowerZone");
            this.colLowerZone.FieldName = "EnableLowerZone";
            this.colLowerZone.Name = "colLowerZone";
            // 
            // colUpperZone
            // 
            resources.ApplyResources(this.colUpperZone, "colUpperZone");
            this.colUpperZone.FieldName = "EnableUpperZone";
            this.colUpperZone.Name = "colUpperZone";
            // 
            // colZones
            // 
            resources.ApplyResources(this.colZones, "colZones");
            this.colZones.ColumnEdit = this.repositoryItemButtonEdit1;
            this.colZones.FieldName = "ZonesString";
            this.colZones.Name = "colZones";
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.Click += new EventHandler(this.repositoryItemButtonEdit1_Click);
            // 
            // colTolerance
            // 
            resources.ApplyResources(this.colTolerance, "colTolerance");
            this.colTolerance.ColumnEdit = this.repositoryItemSpinEdit2;
            this.colTolerance.FieldName = "Tolerance";
            this.colTolerance.Name = "colTolerance";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit2.Buttons"))))});
            this.repositoryItemSpinEdit2.IsFloatValue = false;
            this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // InspectraProcessConditionTableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridInputs);
            this.Name = "InspectraProcessConditionTableControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridInputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewInputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Signature used to defer UpdateExternalButtons through BeginInvoke.
        /// </summary>
        private delegate void InvokeDelegate();
    }

}
