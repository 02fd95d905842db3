using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace IOManager
{
    /// <summary>
    /// A signal grid of a PQU settings panel (PQUPropertyGrid): its view shows the rows; each edited
    /// cell is told as Modified with the field it belongs to; UpdateColumns builds the columns anew
    /// from the rows' properties.
    /// </summary>
    public partial class PQUGridControl : UserControl
    {
        private readonly GridControl grid;

        public PQUGridControl()
        {
            grid = new GridControl();
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            GridView.CellValueChanged += OnCellValueChanged;
        }

        public event EventHandler<GridModifiedEventArgs> Modified;

        public GridView GridView => (GridView)grid.MainView;

        public object DataSource
        {
            get { return grid.DataSource; }
            set { grid.DataSource = value; }
        }

        /// <summary>Builds the columns anew (rebuild) or shows the rows again.</summary>
        public void UpdateColumns(bool rebuild)
        {
            if (rebuild)
                GridView.PopulateColumns();
            GridView.RefreshData();
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Modified?.Invoke(this, new GridModifiedEventArgs(e.Column.FieldName));
        }
    }
}
