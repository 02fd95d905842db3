using DevExpress.XtraGrid.Columns;

namespace qualelia.Client.IoManager
{
    /// <summary>A cell about to be edited (its column and row); a handler sets Continue to let the edit through.</summary>
    public class GridRowCellRowArgs
    {
        public GridRowCellRowArgs(GridColumn column, int rowHandle)
        {
            CellValueChangedColumn = column;
            RowHandle = rowHandle;
        }

        public GridColumn CellValueChangedColumn { get; }
        public int RowHandle { get; }
        public bool Continue { get; set; }
    }
}
