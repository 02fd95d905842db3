using DevExpress.XtraGrid.Columns;

namespace qualelia.Client.IoManager
{
    /// <summary>A cell of a signal collection grid is formatted; a handler sets Disabled to grey it out and keep it from being edited.</summary>
    public class FormatConditionEventArgs
    {
        public FormatConditionEventArgs(GridColumn column, int rowHandle)
        {
            Column = column;
            RowHandle = rowHandle;
        }

        public GridColumn Column { get; }
        public int RowHandle { get; }
        public bool Disabled { get; set; }
    }
}
