using System;

namespace qualelia.Client
{
    /// <summary>A cell of a ListGridBase was edited: its column's field name and its row.</summary>
    public class GridDataModifiedEventArgs : EventArgs
    {
        public GridDataModifiedEventArgs(string columnName, int rowHandle)
        {
            ColumnName = columnName;
            RowHandle = rowHandle;
        }

        public string ColumnName { get; }
        public int RowHandle { get; }
    }
}
