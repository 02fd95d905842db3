using System;
using DevExpress.XtraGrid.Columns;

/// <summary>
/// Asks for the text a channel grid shows in a cell (the grid's iomk event): the column (iomb),
/// the row handle (wr) and the text (ioma), which a handler may replace, e.g. a symbol cell that
/// also shows the entry's address.
/// </summary>
public class iomck : EventArgs
{
    public iomck(GridColumn column, int rowHandle, string displayText)
    {
        this.iomb = column;
        this.wr = rowHandle;
        this.ioma = displayText;
    }

    public GridColumn iomb { get; private set; }

    public int wr { get; private set; }

    public string ioma { get; set; }
}
