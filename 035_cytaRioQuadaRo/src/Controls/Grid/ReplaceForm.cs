/*
 * Find-and-replace dialog over the text cells of one GridView. It searches only visible, editable
 * columns of type string or ExpressionInfo, row by row, and within a row in their Columns
 * collection order. FindNext keeps the position of the last match in fields, opens that cell's
 * editor and selects the match. Replace acts only on that selection and then searches on, while
 * Replace All rewrites every matching cell in one data update. The view's focus events mark cell
 * changes, which make the next search restart from the focused cell, and an optional validator can
 * reject any new value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    public class ReplaceForm : Form
    {
        /// <summary>
        /// Returns an error text for a proposed value; null or empty means the value is accepted.
        /// </summary>
        public delegate string CellValueValidator(GridColumn col, int rowhandle, string newValueProposal);

        private GridView view = null;
        /// <summary>
        /// Searchable columns in Columns collection order; when none qualify the array is empty and
        /// all three action buttons do nothing.
        /// </summary>
        private GridColumn[] validCols = null;

        // variables to store current search position
        private int currentRow = 0;
        /// <summary>
        /// Index into validCols of the last match; with currentRow at -1, the next search starts
        /// from the focused cell.
        /// </summary>
        private int currentCol = 0;
        /// <summary>
        /// Character offset just after the last match, where the next search in the same cell
        /// begins.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// Cell where the current search began; passing it a second time at offset 0 means every
        /// cell has been searched.
        /// </summary>
        private int startFindCol = 0;
        private int startFindRow = 0;
        /// <summary>
        /// Counts how often the scan has reached that start cell.
        /// </summary>
        private int nbStartPassed = 0;

        /// <summary>
        /// Set by the view's focus events, so a cell change restarts the search; FindNext restores
        /// its prior value after moving the focus itself.
        /// </summary>
        private bool focusedCellChanged = false;
        /// <summary>
        /// Text of the previous search; a different text restarts the search.
        /// </summary>
        private string searchString = null;

        private CellValueValidator cellValueValidator = null;

        public ReplaceForm(GridView view, CellValueValidator cellValueValidator = null)
        {
            InitializeComponent();
            this.view = view;
            this.cellValueValidator = cellValueValidator;

            ArrayList list = new ArrayList();
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn col = view.Columns[i];
                // A negative VisibleIndex marks a hidden column.
                if (col.VisibleIndex >= 0 && !col.ReadOnly)
                {
                    if (col.ColumnType == typeof(string) || col.ColumnType == typeof(qualeliaExpressions.ExpressionInfo))
                        list.Add(col);
                }
            }
            if (list.Count > 0)
                this.validCols = (GridColumn[])list.ToArray(typeof(GridColumn));
            else
                this.validCols = new GridColumn[] { };

            // -1 means there is no search position yet.
            this.currentRow = -1;
            this.currentCol = -1;
            this.currentIndex = -1;

            // Overrides the sizable border style set in InitializeComponent.
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            view.FocusedColumnChanged += view_FocusedColumnChanged;
            view.FocusedRowChanged += view_FocusedRowChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbFind;
        private System.Windows.Forms.TextBox tbReplace;
        private System.Windows.Forms.Button btNext;
        private System.Windows.Forms.Button btReplace;
        private System.Windows.Forms.Button btReplaceAll;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.CheckBox ckCase;
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Both text boxes report changes to OnTextChanged. AcceptButton and CancelButton make
        /// Enter run Find Next and Esc run Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplaceForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbFind = new System.Windows.Forms.TextBox();
            this.tbReplace = new System.Windows.Forms.TextBox();
            this.btNext = new System.Windows.Forms.Button();
            this.btReplace = new System.Windows.Forms.Button();
            this.btReplaceAll = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.ckCase = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbFind
            // 
            resources.ApplyResources(this.tbFind, "tbFind");
            this.tbFind.Name = "tbFind";
            this.tbFind.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // tbReplace
            // 
            resources.ApplyResources(this.tbReplace, "tbReplace");
            this.tbReplace.Name = "tbReplace";
            this.tbReplace.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // btNext
            // 
            resources.ApplyResources(this.btNext, "btNext");
            this.btNext.Name = "btNext";
            this.btNext.Click += new System.EventHandler(this.btNext_Click);
            // 
            // btReplace
            // 
            resources.ApplyResources(this.btReplace, "btReplace");
            this.btReplace.Name = "btReplace";
            this.btReplace.Click += new System.EventHandler(this.btReplace_Click);
            // 
            // btReplaceAll
            // 
            resources.ApplyResources(this.btReplaceAll, "btReplaceAll");
            this.btReplaceAll.Name = "btReplaceAll";
            this.btReplaceAll.Click += new System.EventHandler(this.btReplaceAll_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // ckCase
            // 
            resources.ApplyResources(this.ckCase, "ckCase");
            this.ckCase.Name = "ckCase";
            // 
            // ReplaceForm
            // 
            this.AcceptButton = this.btNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.ckCase);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btReplaceAll);
            this.Controls.Add(this.btReplace);
            this.Controls.Add(this.btNext);
            this.Controls.Add(this.tbReplace);
            this.Controls.Add(this.tbFind);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ReplaceForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Editing either text forgets the search position. The buttons are enabled only while
        /// there is text to find.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            this.currentRow = -1;
            this.currentCol = -1;
            this.currentIndex = -1;

            bool bValid = this.tbFind.Text != "";
            this.btNext.Enabled = bValid;
            this.btReplace.Enabled = bValid;
            this.btReplaceAll.Enabled = bValid;
        }

        /// <summary>
        /// When matching ignores case, the cell text is lowered the same way, so both sides are
        /// compared in lower case.
        /// </summary>
        private string GetSearchText()
        {
            string s = this.tbFind.Text;
            if (!ckCase.Checked)
                s = s.ToLower();
            return s;
        }

        /// <summary>
        /// Scans from the last match onwards, wrapping from the last row to row 0; on a hit it
        /// focuses the cell and selects the matched characters. Example: searching "ab" in a cell
        /// "abab" hits offset 0, then 2, then moves on to the next column at offset 0.
        /// </summary>
        private bool FindNext(string text, bool bIgnoreCase)
        {
            if (focusedCellChanged || searchString != text)
            {
                currentRow = -1;
                focusedCellChanged = false;
            }
            searchString = text;

            // A fresh search starts at the focused cell. It uses the first valid column if the
            // focused one is not searchable, and row 0, column 0 when no row is focused.
            if (currentRow < 0 || currentCol < 0)
            {
                currentRow = view.FocusedRowHandle;
                currentCol = 0;
                while (currentCol < this.validCols.Length && view.FocusedColumn != validCols[currentCol])
                    currentCol++;
                if (currentCol >= this.validCols.Length)
                    currentCol = 0;
                if (currentRow < 0)
                {
                    currentRow = 0;
                    currentCol = 0;
                }
                currentIndex = 0;
                startFindCol = currentCol;
                startFindRow = currentRow;
                nbStartPassed = 0;
            }

            int startCol = currentCol;

            int count = view.DataRowCount;
            if (count == 0)
            {
                CannotFind();
                return false;
            }
            // Scanning count + 1 rows lets the scan return to the start row to search the columns
            // left of the start column; nbStartPassed ends the scan once it has come full circle.
            for (int i = 0; i < count + 1; i++)
            {
                int row = (currentRow + i) % count;
                int col = startCol;
                while (col < validCols.Length)
                {
                    // The first pass is the starting point itself; the second means the search has
                    // come round.
                    if (col == startFindCol && row == startFindRow && currentIndex == 0)
                    {
                        nbStartPassed++;
                        if (nbStartPassed > 1)
                        {
                            CannotFind(); // search complete
                            return false;
                        }
                    }

                    string value = view.GetRowCellDisplayText(row, validCols[col]);
                    if (bIgnoreCase)
                        value = value.ToLower();
                    int index = value.IndexOf(text, currentIndex);
                    if (index >= 0)
                    {
                        Owner.Activate();
                        view.GridControl.Focus();
                        view.CloseEditor();
                        // Setting the focused row and column fires the focus events, which would
                        // set focusedCellChanged. Its prior value is restored afterwards, so this
                        // move does not restart the next search.
                        bool bFocus = focusedCellChanged;

                        view.FocusedRowHandle = row;
                        view.FocusedColumn = validCols[col];
                        view.ShowEditor();
                        focusedCellChanged = bFocus;

                        // select editor text
                        TextEdit editor = view.ActiveEditor as TextEdit;
                        if (editor != null)
                        {
                            editor.SelectionStart = index;
                            editor.SelectionLength = text.Length;
                        }
                        // The next search in this cell begins after the match, so overlapping
                        // matches are not found.
                        currentIndex = index + text.Length;
                        currentCol = col;
                        currentRow = row;

                        return true;
                    }
                    col++;
                    currentIndex = 0;
                }
                startCol = 0;
            } // for i-loop 

            CannotFind(); // search complete
            return false;
        }

        /// <summary>
        /// Resetting currentRow makes the next search start again from the focused cell.
        /// </summary>
        private void CannotFind()
        {
            currentRow = -1;
            MessageBox.Show(this, string.Format(Resources.CannotFind, this.tbFind.Text), this.Text,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Makes the same reset as CannotFind, but shows the validator's error text.
        /// </summary>
        private void ReplaceCausesInvalidValue(string errorText)
        {
            currentRow = -1;
            MessageBox.Show(this, string.Format(Resources.CannotReplace, errorText), this.Text,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void view_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            focusedCellChanged = true;
        }

        private void view_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            focusedCellChanged = true;
        }

        private void btNext_Click(object sender, EventArgs e)
        {
            string text = GetSearchText();
            if (text == "" || this.validCols.Length == 0)
                return;

            FindNext(text, !ckCase.Checked);
        }

        private void btReplace_Click(object sender, EventArgs e)
        {
            string text = GetSearchText();
            if (text == "" || this.validCols.Length == 0)
                return;

            TextEdit editor = view.ActiveEditor as TextEdit;
            // Replaces only when the editor's selection equals the search text, as FindNext leaves
            // it; otherwise the click just finds the next match.
            if (editor != null && string.Compare(editor.SelectedText, text, !ckCase.Checked) == 0)
            {
                // The validator receives only the replacement text, not the whole resulting cell
                // value.
                string errorText = cellValueValidator?.Invoke(view.FocusedColumn, view.FocusedRowHandle, this.tbReplace.Text);
                if (string.IsNullOrEmpty(errorText))
                {
                    // Resuming after the inserted text keeps a replacement that contains the
                    // search text, such as "aa" for "a", from being matched again.
                    currentIndex = editor.SelectionStart + tbReplace.Text.Length;
                    editor.SelectedText = this.tbReplace.Text;
                    // Closing the editor writes the changed text to the cell.
                    view.CloseEditor();
                }
                else
                {
                    // try to replace causes invalid value
                    ReplaceCausesInvalidValue(errorText);
                    // On rejection, the cell is selected and its editor reopened so the user sees
                    // it, and no further search runs.
                    view.ClearSelection();
                    view.SelectCell(view.FocusedRowHandle, view.FocusedColumn);
                    view.ShowEditor();
                    return;
                }
            }

            FindNext(text, !ckCase.Checked);
        }

        /// <summary>
        /// Rewrites every match in every searchable cell of all rows within one data update. The
        /// first value the validator rejects stops the run with that cell focused, and earlier
        /// replacements stay in place.
        /// </summary>
        private void btReplaceAll_Click(object sender, EventArgs e)
        {
            string text = GetSearchText();
            if (text == "" || this.validCols.Length == 0)
                return;

            string newvalue = this.tbReplace.Text;
            bool bIgnoreCase = !ckCase.Checked;

            view.BeginDataUpdate();
            int count = view.DataRowCount;
            for (int row = 0; row < count; row++)
            {
                for (int col = 0; col < this.validCols.Length; col++)
                {
                    string valueOriginal = view.GetRowCellDisplayText(row, validCols[col]);
                    // Matches are found in the lowered copy, but the text between them is taken
                    // from the original, so it keeps its case. Example: replacing "foo" with "bar"
                    // case-insensitively in "Foo foo" gives "bar bar".
                    string value = bIgnoreCase ? valueOriginal.ToLower() : valueOriginal;

                    // additional loop to replace multiple occurences
                    System.Text.StringBuilder sb = null;
                    int pos = 0;
                    while (true)
                    {
                        int index = value.IndexOf(text, pos);
                        if (index < 0)
                        {
                            if (sb != null)
                                sb.Append(valueOriginal.Substring(pos));
                            break;
                        }
                        else
                        {
                            if (sb == null)
                                sb = new System.Text.StringBuilder();
                            sb.Append(valueOriginal.Substring(pos, index - pos));
                            sb.Append(newvalue);
                            pos = index + text.Length;
                        }
                    }

                    // sb is created only on a match, so cells without one are neither validated
                    // nor written.
                    if (sb != null)
                    {
                        string errorText = cellValueValidator?.Invoke(validCols[col], row, sb.ToString());
                        if (string.IsNullOrEmpty(errorText))
                        {
                            view.SetRowCellValue(row, validCols[col], sb.ToString());
                        }
                        else
                        {
                            // The data-source index is kept because ending the data update can
                            // change row handles, for example in a sorted view; the handle is
                            // looked up again afterwards.
                            int dataIndex = view.GetDataSourceRowIndex(row);
                            view.EndDataUpdate();
                            row = view.GetRowHandle(dataIndex);
                            view.ClearSelection();
                            view.FocusedColumn = validCols[col];
                            view.FocusedRowHandle = row;
                            view.SelectCell(row, validCols[col]);
                            ReplaceCausesInvalidValue(errorText);
                            view.ShowEditor();
                            return;
                        }
                    }
                } // for col
            } // for row
            view.EndDataUpdate();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
