using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.View;
using Xunit;

namespace View.Gauges.Tests
{
    public class WatchWindowTests
    {
        /// <summary>Down on the first of two watch rows shows them in their new order, the moved row still selected.</summary>
        [Fact]
        public void DownShowsTheRowsInTheirNewOrder()
        {
            var plugin = (IViewPlugin2)new qualelia.View.Standard.StandardViewsPlugin();
            using (IView view = plugin.CreateView("WatchWindow", new TestHost()))
            {
                view.AddChannel("[1:0]");
                view.AddChannel("[1:1]");
                var gridView = (GridView)((GridControl)view.MainControl.Controls.Find("grid", true)[0]).MainView;
                gridView.ClearSelection();
                gridView.FocusedRowHandle = 0;
                gridView.SelectRow(0);
                ((Button)view.MainControl.Controls.Find("btDown", true)[0]).PerformClick();
                Assert.Equal("[1:1] [1:0] 1 1", gridView.GetRowCellDisplayText(0, "Id") + " " + gridView.GetRowCellDisplayText(1, "Id")
                    + " " + string.Join(",", gridView.GetSelectedRows()) + " " + gridView.FocusedRowHandle);
            }
        }
    }
}
