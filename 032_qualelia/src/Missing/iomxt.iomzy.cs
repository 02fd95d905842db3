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

    /// <summary>The rows of both signal grids are Sigmatek addresses (iocbac): their columns show the symbol and data type.</summary>
    protected override void OnLoad(EventArgs e)
    {
        iomdd.iomc(typeof(iocbac));
        iomde.iomc(typeof(iocbac));
        base.OnLoad(e);
    }
}
