// The signal grids of the Melsec module page (iomafa) under the name the operand cell editor (MelsecOperandGridEditor)
// gives them: the page's signal grid z, its view (GridView) and whether it holds the digital signals (IsBinary).
global using MelsecParameterGridControl = z;
using DevExpress.XtraGrid.Views.Grid;

public static class MelsecParameterGridControlCalls
{
    extension(z grid)
    {
        public GridView GridView => grid.iomb;

        public bool IsBinary => !grid.ioma;
    }
}
