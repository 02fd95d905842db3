using System;
using qualelia.IoConfiguration;

/// <summary>
/// The Sigmatek module page as the owner of its symbol form (iomzy): a picked symbol goes into the next free row of
/// the grid of its kind (AddSymbol, with its data type); the page has no PlusControl device of its own. Its grids'
/// rows are the module's Sigmatek addresses.
/// </summary>
internal partial class iomxt : iomzy
{
    bool iomzy.ioql(ioczm symbol, bool useComment) =>
        AddSymbol(new iocazy { iocf = symbol.iocb, iocb = symbol.ioce, iocj = symbol.ioce }, symbol.GetFullSymbolName());

    ioczc iomzy.ioma => null;

    /// <summary>
    /// The rows of the signal grids are Sigmatek addresses (analog iocbac, digital iocbad): their columns show the
    /// symbol and data type, and a Symbol cell's button opens the symbol form for its row (SigmatekSymbolGridEditor).
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        iomdd.iomc(typeof(iocbac));
        iomde.iomc(typeof(iocbad));
        base.OnLoad(e);
    }

    /// <summary>A grid built its columns: its Symbol column gets the symbol cell editor.</summary>
    protected override void iombh(object sender, iomcl e)
    {
        base.iombh(sender, e);
        z grid = sender as z;
        DevExpress.XtraGrid.Columns.GridColumn symbol = grid?.iomb.Columns["Symbol"];
        if (symbol != null)
            symbol.ColumnEdit = new SigmatekSymbolGridEditor { Grid = grid }.Editor;
    }
}
