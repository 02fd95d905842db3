using System;
using DevExpress.XtraGrid.Columns;

/// <summary>The tool tip of a grid cell (column, row handle) is asked for; handlers set or extend TipText.</summary>
public class CellToolTipEventArgs : EventArgs
{
    public CellToolTipEventArgs(GridColumn column, int rowHandle)
    {
        Column = column;
        RowHandle = rowHandle;
        TipText = "";
    }

    public GridColumn Column { get; }
    public int RowHandle { get; }
    public string TipText { get; set; }
}
