/*
 * Copies and pastes grid rows as tab-separated text through the Windows clipboard, and wires
 * Ctrl+C and Ctrl+V on registered views to per-view handler objects. Copy writes one line per data
 * row, with one tab-separated field per visible column. Paste reads the clipboard line by line
 * into consecutive rows, starting at the focused cell, and adds rows through the new-item row when
 * that is allowed. During Paste, a static handler for the view's InvalidValueException reads
 * static fields that name the cell being written, so all pastes share that state. A keyboard paste
 * records a timestamp, and GridView_ShownEditor uses it to close an editor that opens right
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    public class GridCopyPasteHelper
    {
        /// <summary>
        /// Maps each registered view to the handler its shortcut keys call. The map is shared by
        /// all views, and Dictionary.Add throws if a view is registered twice without being
        /// unregistered in between.
        /// </summary>
        private static Dictionary<GridView, ICopyPasteHandler> registeredViews = new Dictionary<GridView, ICopyPasteHandler>();

        #region Copy

        /// <summary>
        /// Returning true tells Copy that the handler wrote the cell itself, including any tab
        /// separator, so the default formatting is skipped for that cell.
        /// </summary>
        public delegate bool CustomColumnValueCopyHandler(System.Text.StringBuilder sb, GridColumn col, int rowHandle);

        /// <summary>
        /// Builds text such as "A\t5\r\n" for a row whose visible columns hold "A" and 5. Null
        /// cells become empty fields, and every row, the last one included, ends with CRLF.
        /// filterColumns may remove or reorder the visible columns before any row is read.
        /// </summary>
        public static void Copy(GridView view, bool bOnlySelected, Action<List<GridColumn>> filterColumns = null, CustomColumnValueCopyHandler customValueHandler = null)
        {
            if (view == null)
                return;

            // Commits an open cell editor first, so the copied values include the edit in
            // progress.
            view.CloseEditor();
            var cols = new List<GridColumn>();

            GridColumn visCol;
            // Walks the visible indices; GetVisibleColumn gives null past the last visible column,
            // so those entries are not added.
            for (int i = 0; i < view.Columns.Count; i++)
            {
                visCol = view.GetVisibleColumn(i);
                if (visCol != null)
                    cols.Add(visCol);
            }

            if (filterColumns != null)
                filterColumns(cols);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < view.DataRowCount; i++)
            {
                // The new-item row is never copied.
                if (view.IsNewItemRow(i)) continue;
                if (bOnlySelected && !view.IsRowSelected(i)) continue;

                for (int j = 0; j < cols.Count; j++)
                {
                    object value = view.GetRowCellValue(i, cols[j]);
                    if (customValueHandler != null && customValueHandler.Invoke(sb, cols[j], i))
                        continue;

                    string sValue = value != null ? value.ToString() : "";
                    if (j != 0)
                        sb.Append("\t" + sValue);
                    else
                        sb.Append(sValue);
                }
                sb.Append("\r\n");
            }

            // Any failure to set the clipboard is ignored, so Copy then ends without copying
            // anything.
            try
            {
                Clipboard.SetText(sb.ToString());

            }
            catch (Exception ex)
            { }
        }

        #endregion

        #region Paste

        /// <summary>
        /// Returning true tells Paste that the handler has stored the value itself, so no
        /// conversion or SetRowCellValue follows for that cell.
        /// </summary>
        public delegate bool CustomColumnValuePasteHandler(string value, GridColumn col, int rowHandle);

        /// <summary>
        /// Pastes into the focused row and the rows after it; field k of each line goes to the k-th
        /// visible column counted from the focused column. Pasting stops at the end of the text, at
        /// the first empty line, when isNewRowAllowed returns false, when the user aborts after the
        /// first invalid value, or when a cell write throws.
        /// </summary>
        public static void Paste(GridView view, Action<List<GridColumn>> filterColumns = null, Func<bool> isNewRowAllowed = null, CustomColumnValuePasteHandler customValueHandler = null)
        {
            if (view == null)
                return;

            if (!Clipboard.ContainsText())
                return;

            System.IO.StringReader clipReader = new System.IO.StringReader(Clipboard.GetText());

            // With no row focused, pasting starts at the first row; an empty view receives
            // nothing.
            if (view.FocusedRowHandle == GridControl.InvalidRowHandle)
            {
                if (view.DataRowCount == 0)
                    return;

                view.FocusedRowHandle = 0;
            }
            else // paste into last selected row seems to be a good idea
            {
                // go to first child row if focused row is a group row
                if (view.IsGroupRow(view.FocusedRowHandle))
                {
                    // Pasting starts at the group row's first child instead.
                    view.FocusedRowHandle = view.GetChildRowHandle(view.FocusedRowHandle, 0);
                }
            }

            int startRowHandle = view.FocusedRowHandle;
            int startColVisIndex = 0;

            if (view.FocusedColumn != null)
                startColVisIndex = view.FocusedColumn.VisibleIndex;

            var cols = new List<GridColumn>();
            // Only columns from the focused one rightwards are collected, so columns to its left
            // never receive data.
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn visCol = view.GetVisibleColumn(startColVisIndex + i);
                if (visCol != null)
                    cols.Add(visCol);
            }

            if (filterColumns != null)
                filterColumns(cols);

            if (cols.Count == 0)
                return;

            // Unsubscribed again on every exit below, so the handler only reacts during this
            // paste.
            view.InvalidValueException += view_InvalidValueException;

            bPasteAbort = false;
            bPasteFirstError = true;

            bool newRowAdded = false;
            string row = clipReader.ReadLine();
            // StringReader returns null after the last line, so a trailing CRLF does not produce
            // an extra empty row.
            while (row != null && row.Length > 0)
            {
                // A line aimed at the new-item row first turns it into a real row through
                // AddNewRow.
                if (view.IsNewItemRow(startRowHandle))
                {
                    if (isNewRowAllowed != null && !isNewRowAllowed())
                        break;

                    view.AddNewRow();
                    newRowAdded = true;
                }

                // StringSplitOptions.None keeps empty fields, so "a\t\tc" still gives three cells
                // and c lands two columns to the right of a.
                string[] cells = row.Split(new[] { "\t" }, StringSplitOptions.None);
                foreach (GridColumn col in cols)
                {
                    if (col.ReadOnly) continue;

                    // Example: if the focused column has visible index 2, a column at visible
                    // index 4 takes cells[2]. Columns beyond the line's field count keep their
                    // values.
                    int offset = col.VisibleIndex - startColVisIndex;
                    if (offset >= cells.Length) continue;

                    try
                    {
                        // Stored for view_InvalidValueException, which names this cell in its
                        // message.
                        pasteRow = startRowHandle;
                        pasteColumn = col;

                        if (customValueHandler != null && customValueHandler.Invoke(cells[offset], col, startRowHandle))
                            continue;

                        Type colType = pasteColumn.ColumnType;
                        // Enum.Parse expects a member name or a number as text and throws on
                        // anything else, which ends the paste through the catch below.
                        if (colType.IsEnum)
                        {
                            var enumVal = Enum.Parse(colType, cells[offset]);
                            view.SetRowCellValue(startRowHandle, col, enumVal);
                        }
                        else if (colType == typeof(bool) && (cells[offset] == "1" || cells[offset] == "0"))
                        {
                            // For bool columns only "1" and "0" are mapped here; other text, such
                            // as "True", goes to the grid's own conversion below.
                            view.SetRowCellValue(startRowHandle, col, cells[offset] == "1");
                        }
                        else
                        {
                            view.SetRowCellValue(startRowHandle, col, cells[offset]);
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception from a handler, a parse or a write stops the whole paste,
                        // and rows already written stay as they are.
                        view.InvalidValueException -= view_InvalidValueException;
                        return;
                    }

                    if (bPasteAbort)
                        break;
                }

                if (bPasteAbort)
                    break;

                // At the last row, pasting continues only when the new-item row sits at the
                // bottom: MoveNext steps onto it so the next line adds a row. Otherwise the
                // remaining lines are dropped.
                if (view.IsLastRow)
                {
                    if (view.OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom)
                        view.MoveNext();
                    else
                        break;

                    //new row is added automatically at last row
                }
                else if (!view.IsNewItemRow(startRowHandle))
                    view.FocusedRowHandle += 1;

                // Read again from the focus, because AddNewRow and the moves above change the
                // focused row rather than startRowHandle.
                startRowHandle = view.FocusedRowHandle;
                row = clipReader.ReadLine();
            }
            view.InvalidValueException -= view_InvalidValueException;

            pasteColumn = null;
            // Moving the focus off the current row and back lets the grid process leaving the
            // added row, while the focus ends where it was.
            if (newRowAdded)
            {
                view.MovePrev();
                view.MoveNext();
            }
        }

        /// <summary>
        /// The cell currently being written, read by view_InvalidValueException; it is reset to
        /// null after a completed paste.
        /// </summary>
        private static GridColumn pasteColumn = null;
        /// <summary>
        /// Row handle of that cell; the error message shows a negative handle as the new row.
        /// </summary>
        private static int pasteRow = 0;
        /// <summary>
        /// Only the first invalid value of a paste shows a dialog; Paste sets this to true at its
        /// start.
        /// </summary>
        private static bool bPasteFirstError = false;
        /// <summary>
        /// Set by that dialog or through PasteAbort; it ends the paste after the current cell.
        /// </summary>
        private static bool bPasteAbort = false;
        /// <summary>
        /// Lets code outside this class, such as a paste value handler, stop a running paste. Paste
        /// resets the flag to false at its start.
        /// </summary>
        public static bool PasteAbort
        {
            get { return bPasteAbort; }
            set { bPasteAbort = value; }
        }

        /// <summary>
        /// On the first invalid value of a paste, asks the user whether to abort, where Yes aborts.
        /// Every invalid value is then given ExceptionMode.NoAction, so the grid shows no error of
        /// its own and the paste goes on unless aborted.
        /// </summary>
        private static void view_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            if (bPasteFirstError)
            {
                bPasteFirstError = false;
                // The row field shows the new-row text for negative handles, and literal \r\n
                // sequences in the resource text become real line breaks.
                if (pasteColumn != null)
                    bPasteAbort = MessageBox.Show(string.Format(Resources.SignalGridPasteError, pasteColumn.Caption,
                        pasteRow < 0 ? Resources.NewRow : pasteRow.ToString(),
                        e.Value != null ? e.Value.ToString() : "NULL", e.ErrorText).Replace(@"\r\n", "\r\n"),
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
            }
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        #endregion

        #region Register events

        /// <summary>
        /// A second registration of the same view throws from Dictionary.Add.
        /// UnregisterGridForCopyPaste removes the entry and both event handlers, so it must run
        /// before the view is registered again.
        /// </summary>
        public static void RegisterGridForCopyPaste(GridView gridView, ICopyPasteHandler copyPaste)
        {
            registeredViews.Add(gridView, copyPaste);

            gridView.KeyDown += GridView_KeyDown;
            gridView.ShownEditor += GridView_ShownEditor;
        }

        public static void UnregisterGridForCopyPaste(GridView gridView)
        {
            registeredViews.Remove(gridView);

            gridView.KeyDown -= GridView_KeyDown;
            gridView.ShownEditor -= GridView_ShownEditor;
        }

        /// <summary>
        /// Time of the last Ctrl+V paste; the default value means none is pending.
        /// </summary>
        static DateTime lastPasteViaKeyboard = new DateTime();

        private static void GridView_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            // Shortcuts are ignored while the view is in any state other than its default one, and
            // for views that were never registered.
            if (view == null || view.IsDefaultState == false) return;                    
            ICopyPasteHandler copyPasteHandler;
            if (!registeredViews.TryGetValue(view, out copyPasteHandler))
                return;

            if (e.KeyData == (Keys.C | Keys.Control))
            {
                copyPasteHandler.Copy();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.V | Keys.Control))
            {
                if (!view.OptionsBehavior.Editable) return;

                // A keyboard paste always starts at the first visible column, because Paste aligns
                // the fields with the focused column.
                view.FocusedColumn = view.GetVisibleColumn(0);
                lastPasteViaKeyboard = DateTime.UtcNow;
                copyPasteHandler.Paste();

                e.Handled = true;
            }            
        }

        private static void GridView_ShownEditor(object sender, EventArgs e)
        {
            // Only an editor shown within 0.5 s of a keyboard paste is closed. The timestamp is
            // reset, so this happens at most once per paste, and the row's pending changes are
            // cancelled first.
            if ((DateTime.UtcNow - lastPasteViaKeyboard).TotalSeconds > 0.5) return;

            var view = sender as GridView;
            lastPasteViaKeyboard = new DateTime();

            view.CancelUpdateCurrentRow();
            view.CloseEditor();
        }

        #endregion
    }
}
