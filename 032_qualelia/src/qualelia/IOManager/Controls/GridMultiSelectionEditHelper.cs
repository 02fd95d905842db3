using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.IOManager.Controls
{
    /// <summary>
    /// Lets one edit change a whole multi-cell selection of a grid view: a value entered in a cell is
    /// written to the other selected cells of its column. It lives on through its hookup to the view.
    /// </summary>
    public class GridMultiSelectionEditHelper
    {
        private readonly GridView view;
        private bool applying;

        public GridMultiSelectionEditHelper(GridView view)
        {
            this.view = view;
            view.CellValueChanged += OnCellValueChanged;
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (applying || !view.OptionsSelection.MultiSelect || e.Column == null
                || !e.Column.OptionsColumn.AllowEdit || e.Column.OptionsColumn.ReadOnly)
                return;
            applying = true;
            try
            {
                foreach (GridCell cell in view.GetSelectedCells())
                    if (cell.Column == e.Column && cell.RowHandle != e.RowHandle)
                        view.SetRowCellValue(cell.RowHandle, cell.Column, e.Value);
            }
            finally
            {
                applying = false;
            }
        }
    }
}
