using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Plugins
{
    /// <summary>
    /// The grid of the trigger conditions of an AND/OR/NOT calculation: one row (ConnectionItem) per
    /// condition in gridView, with a new item row at the bottom.
    /// </summary>
    internal class ExpressionGridControl : UserControl
    {
        public GridControl gridControl;
        public GridView gridView;

        public ExpressionGridControl()
        {
            gridControl = new GridControl();
            gridControl.Dock = DockStyle.Fill;
            gridView = (GridView)gridControl.MainView;
            gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            Controls.Add(gridControl);
        }
    }
}
