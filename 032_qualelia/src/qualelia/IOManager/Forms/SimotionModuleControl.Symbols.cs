using qualelia.IoConfiguration;

namespace qualelia.IoManager.Forms
{
    // The Simotion module page's signal grids list its signals (IoConfigRow) with their symbols; each Symbol cell
    // gets the symbol button (IoModuleSimotionSymbolGridEditor), which opens the add symbols dialog for that cell.
    public partial class SimotionModuleControl
    {
        protected override void OnSignalGridsBuilt()
        {
            foreach (IoSignalsControl grid in new[] { _analogSignalsCtrl, _digitalSignalsCtrl })
            {
                if (grid.view.Columns["Symbol"] == null)
                    grid.iomc(typeof(IoConfigRow));
                DevExpress.XtraGrid.Columns.GridColumn column = grid.view.Columns["Symbol"];
                if (column != null)
                    column.ColumnEdit = new IoModuleSimotionSymbolGridEditor { Grid = grid }.Control;
            }
        }
    }
}
