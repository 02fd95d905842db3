using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.ComponentModel;
using System.Windows.Forms;



namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>
    /// A nonvisual component that lets you easily handle Select/Move/Show/Hide/Delete buttons
    /// for a grid.  Create a new instance of this after the initalization of the grid
    /// columns and buttons has completed, i.e. in the constructor of the control, after 
    /// InitializeComponent().
    /// </summary>
    /// <typeparam name="T">the type of the underlying objects of the grid</typeparam>
    public class GridButtonsHandler<T> : Component, ICopyPasteHandler
    {
        private GridView gridView;
        private Button btUp;
        private Button btDown;
        private Button btDelete;
        private Button btCopy;
        private Button btPaste;
        private bool bIgnoreSelectionChange;


        /// <summary>The buttons are autmatically linked to their functions</summary>
        /// <param name="gridView">Grid for which to handle the buttons</param>
        /// <param name="btUp">Move up button</param>
        /// <param name="btDown">Move down button</param>
        /// <param name="btDelete">Delete button</param>
        /// <param name="btCopy">Copy button</param>
        /// <param name="btPaste">Paste button</param>

        public GridButtonsHandler(GridView gridView, Button btUp, Button btDown, Button btDelete,
            Button btCopy, Button btPaste)
        {
            this.gridView = gridView;
            GridCopyPasteHelper.RegisterGridForCopyPaste(gridView, this);
            gridView.SelectionChanged += gridView_SelectionChanged;
            this.btUp = btUp;
            this.btDown = btDown;
            this.btDelete = btDelete;
            this.btCopy = btCopy;
            this.btPaste = btPaste;
            btUp.Click += btUp_Click;
            btDown.Click += btDown_Click;
            btDelete.Click += btDelete_Click;
            btCopy.Click += btCopy_Click;
            btPaste.Click += btPaste_Click;
        }

        /// <summary>
        /// Unregisters the grid so the copy/paste helper no longer holds this handler.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                GridCopyPasteHelper.UnregisterGridForCopyPaste(gridView);
            }
            base.Dispose(disposing);
        }

        public bool CanCopy()
        {
            return true;
        }

        public bool CanPaste()
        {
            return Clipboard.ContainsText();
        }

        public virtual void Copy()
        {
            GridCopyPasteHelper.Copy(gridView, false, null, null);
        }

        public virtual void Paste()
        {
            GridCopyPasteHelper.Paste(gridView, null, null, null);
        }

        private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bIgnoreSelectionChange)
                EnableButtons();
        }

        private void btUp_Click(object sender, EventArgs e)
        {
            MoveItems(true);
        }

        private void btDown_Click(object sender, EventArgs e)
        {
            MoveItems(false);
        }

        /// <summary>
        /// The grid must be bound to an EditableBindingList&lt;T&gt;. After the move the same rows
        /// are reselected one step away; for example, rows {2,3} moved up become {1,2}.
        /// </summary>
        private void MoveItems(bool bUp)
        {
            int[] iRows = gridView.GetSelectedRows();
            if (iRows.Length == 0)
                return;

            // Commits a pending cell edit before the list is reordered.
            gridView.CloseEditor();
            EditableBindingList<T> dataSource = gridView.DataSource as EditableBindingList<T>;

            if (bUp)
                dataSource.MoveUp(iRows);
            else
                dataSource.MoveDown(iRows);
            gridView.LayoutChanged();  // is necessary here since disabling IsRunning in move does not fire in this case

            // Suppresses a button refresh for every SelectRow call; the buttons are refreshed once
            // at the end.
            bIgnoreSelectionChange = true;
            gridView.ClearSelection();
            int iDelta = bUp ? -1 : 1;
            foreach (int i in iRows)
                gridView.SelectRow(i + iDelta);
            gridView.FocusedRowHandle += iDelta;
            bIgnoreSelectionChange = false;

            EnableButtons();
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            gridView.DeleteSelectedRows();  // notifies base about removed rows
            gridView.ClearSelection();
            // Reselects the row that now has focus, so a row stays selected after deleting the
            // last line.
            gridView.SelectRow(gridView.FocusedRowHandle);  // ensures, that the next row is selected also after deleting the last line

            EnableButtons();
        }

        private void btCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void btPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }

        private void EnableButtons()
        {
            int[] rows = gridView.GetSelectedRows();
            // Sorting makes the first and last entries the lowest and highest rows. Up is then
            // disabled when row 0 is selected, and Down when the last data row is selected.
            Array.Sort(rows);
            btUp.Enabled = rows.Length != 0 && rows[0] > 0;
            btDown.Enabled = rows.Length != 0 && rows[rows.Length - 1] < gridView.DataRowCount - 1;
            btDelete.Enabled = rows.Length != 0;
            btCopy.Enabled = true;
            // Checked only when the selection changes, so text copied later does not enable Paste
            // until then.
            btPaste.Enabled = Clipboard.ContainsText();
        }

    }
}
