namespace qualelia.IO.CC.SharedGui.Iec61850
{
  partial class iomagd
  {
    /// <summary>
    /// The Symbol and TimeSymbol cells of both signal grids (rebuilt when the grids are filled): their
    /// button opens the page's IEC 61850 symbol browser for the row (iomage, its grid the row's grid).
    /// </summary>
    private void AttachSymbolEditors()
    {
      foreach (z grid in new[] { iomdd, iomde })
      {
        DevExpress.XtraGrid.Columns.GridColumn symbol = grid.iomb.Columns["Symbol"];
        if (symbol != null)
          symbol.ColumnEdit = new iomage(false) { iomb = grid }.ioma;
        DevExpress.XtraGrid.Columns.GridColumn timeSymbol = grid.iomb.Columns["TimeSymbol"];
        if (timeSymbol != null)
          timeSymbol.ColumnEdit = new iomage(true) { iomb = grid }.ioma;
      }
    }
  }
}
