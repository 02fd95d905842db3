using qualelia.Controls.GridControls;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    // The MMC module page as the owner of its symbol browser (qualelia.iomanager.MmcSymbolBrowser, made with
    // the page as its owner) and of the symbol cells of its signal grids.
    internal partial class MmcModuleControl : qualelia.iomanager.IMmcSymbolBrowser
    {
        /// <summary>The settings of the MMC connection: their VEs are the browser's roots.</summary>
        MmcSettings qualelia.iomanager.IMmcSymbolBrowser.GetConfiguration() => GetMmcSettings();

        /// <summary>A symbol picked in add mode addresses the next free channel.</summary>
        bool qualelia.iomanager.IMmcSymbolBrowser.AddSymbol(CMmcsym symbol, string name) => SetNextSymbol(symbol, name);

        /// <summary>
        /// The Symbol cells of both signal grids, whose rows are the MMC channels (iocakk): their button opens the symbol
        /// browser for the focused channel (MmcSymbolGridEditor).
        /// </summary>
        void AttachSymbolEditors()
        {
            foreach (z grid in new[] { iomdd, iomde })
            {
                if (grid.iomb.Columns["Symbol"] == null)
                    grid.iomc(typeof(iocakk));
                DevExpress.XtraGrid.Columns.GridColumn column = grid.iomb.Columns["Symbol"];
                if (column != null)
                    column.ColumnEdit = new MmcSymbolGridEditor { grid = grid }.RepositoryItem;
            }
        }
    }
}
