using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    /// <summary>
    /// The signal grid of a diagnostics tab page (DiagnoseTabPageControlBase.gridControl): MainView is the
    /// grid control the pages hang their tooltips on and hit-test, GridView the view that shows the rows.
    /// </summary>
    public class DiagnoseGridControl : UserControl
    {
        private readonly GridControl grid;

        public DiagnoseGridControl()
        {
            grid = new GridControl();
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
        }

        public GridControl MainView => grid;

        public GridView GridView => grid.MainView as GridView;
    }
}
