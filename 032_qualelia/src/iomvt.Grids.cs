using DevExpress.XtraGrid.Columns;

// The signal grids of the HPCi module page show the HPCi signals (iocabq; the digital ones iocabs with their
// bit), whose HPCiSymbol column the page fills and reads; that column's cells are edited with the HPCi Symbol
// cell editor (iomvu), whose button opens the page's symbol browser.
internal partial class iomvt
{
    protected override z ionf(bool digital)
    {
        z grid = base.ionf(digital);
        iomvu symbolEditor = new iomvu { iomb = grid };
        grid.iomf += (sender, e) =>
        {
            GridColumn column = grid.iomb.Columns["HPCiSymbol"];
            if (column != null)
                column.ColumnEdit = symbolEditor.ioma;
        };
        grid.iomc(digital ? typeof(iocabs) : typeof(iocabq));
        return grid;
    }
}
