/*
 * Drives the Interfaces tab of the general page through its grid: it finds the CP1616 row, clicks
 * the centre of its Visible cell and checks both the grid value and the configuration returned
 * after Apply.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class GeneralInterfacesTests
{
    // The general page's Interfaces tab (GeneralInterfacesControl) lists the interfaces with their visibility: a
    // click on the Visible cell of an interface without modules hides it, and Apply hands that to the server.
    [Fact]
    public void ClickOnVisibleCellHidesTheInterfaceInTheAppliedConfiguration()
    {
        iocagx saved = ApplyOnPage<GeneralInterfacesControl>("General", page =>
        {
            var tabs = (Crownwood.DotNetMagic.Controls.TabControl)page.Parent.Parent;
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Name == "tabInterfaces");
            Application.DoEvents();
            var grid = Find<GridControl>(page, "gridVisibility");
            var view = (GridView)grid.MainView;
            int row = Enumerable.Range(0, view.DataRowCount).Single(r => (string)view.GetRowCellValue(r, "Name") == "CP1616");
            // Each column's display rectangle in the found row is tried in turn, and the first
            // centre that hits the Visible column is clicked, so the test does not rely on column
            // order.
            System.Drawing.Point cell = Enumerable.Range(0, grid.ColumnCount)
                .Select(c => grid.GetCellDisplayRectangle(c, row, false))
                .Select(r => new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2))
                .First(p => view.CalcHitInfo(p).Column?.FieldName == "Visible");
            // OnMouseDown is protected on Control, so it is raised by reflection as a left click;
            // DoEvents then lets the grid handle it before the value is read.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0) });
            Application.DoEvents();
            Assert.Equal(false, view.GetRowCellValue(row, "Visible"));
        }, PcInterfaceType.CP1616);
        Assert.False(saved.iocd.Single(i => i.iokf == PcInterfaceType.CP1616).iocg);
    }
}
