using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Grid of control signal entries (IControlSignalsEntry rows): the channel of each row and,
    /// for rolls, its width and grid-line flag. The owner page sets the grid's data source.
    /// </summary>
    class ControlSignals : UserControl
    {
        private readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gridView;
        private readonly GridColumn colWidth;
        private readonly GridColumn colGrid;

        public ControlSignals(Settings settings, IViewHost host)
        {
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            gridView.Columns.AddVisible(nameof(IControlSignalsEntry.ChannelName), "Signal");
            colWidth = gridView.Columns.AddVisible("Width", "Width");
            colGrid = gridView.Columns.AddVisible("Grid", "Grid");
            colWidth.Visible = false;
            colGrid.Visible = false;
            Controls.Add(gridControl);
        }

        public GridControl GridControl => gridControl;

        public GridView GridView => gridView;

        public bool ShowWidthColumn
        {
            get => colWidth.Visible;
            set => colWidth.Visible = value;
        }

        public bool ShowGridColumn
        {
            get => colGrid.Visible;
            set => colGrid.Visible = value;
        }
    }
}
