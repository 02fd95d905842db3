using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s3b_GeneralInterfacesTests
{
    // The general page's Interfaces tab (GeneralInterfacesControl) lists the interfaces with their visibility: a
    // click on the Visible cell of an interface without modules hides it, and Apply hands that to the server.
    [Fact]
    public void ClickOnVisibleCellHidesTheInterfaceInTheAppliedConfiguration()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.CP1616, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Key == "General");
                Application.DoEvents();
                var page = All(window).OfType<GeneralInterfacesControl>().Single();
                var tabs = (Crownwood.DotNetMagic.Controls.TabControl)page.Parent.Parent;
                tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Name == "tabInterfaces");
                Application.DoEvents();
                var grid = (GridControl)page.Controls.Find("gridVisibility", true)[0];
                var view = (GridView)grid.MainView;
                int row = Enumerable.Range(0, view.DataRowCount).Single(r => (string)view.GetRowCellValue(r, "Name") == "CP1616");
                System.Drawing.Point cell = Enumerable.Range(0, grid.ColumnCount)
                    .Select(c => grid.GetCellDisplayRectangle(c, row, false))
                    .Select(r => new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2))
                    .First(p => view.CalcHitInfo(p).Column?.FieldName == "Visible");
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0) });
                Application.DoEvents();
                Assert.Equal(false, view.GetRowCellValue(row, "Visible"));
                All(window).OfType<Button>().Single(b => b.Name == "btApply").PerformClick();
                window.Close();
            }
            Assert.False(state.IoDocument.iocd.Single(i => i.iokf == PcInterfaceType.CP1616).iocg);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
