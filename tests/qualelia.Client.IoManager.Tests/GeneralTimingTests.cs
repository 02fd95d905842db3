/*
 * Opens a main window on the sample I/O configuration found beside the server assembly, selects
 * the General node, and edits the Generator module's time base in the general page's timing grid.
 * The module is then read back from the window's configuration.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IOManager.Controls;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class GeneralTimingTests
    {
        // The General node's timing tab lists the window's modules with their time base in ms; a time base typed in
        // the grid is the module's once the window's timing check accepts it.
        [Fact]
        public void TimebaseEditedInTheGridIsTheModules()
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.GetNodeFromKey("General");
                Application.DoEvents();
                // iomgn gives the page now shown, which is the general page; the timing control is
                // found somewhere inside it.
                var page = Find<GeneralTimingControl>((iomjj)window.iomgn());
                var view = (GridView)page.Controls.OfType<GridControl>().Single().MainView;
                iocalv module = window.IoConfig.ioccm.First(m => m.Name == "Generator");
                // Rows are walked by visible row handle, and the row is matched on the module's
                // DisplayName, not its Name.
                int row = Enumerable.Range(0, view.RowCount).Select(view.GetVisibleRowHandle).First(h => view.GetRowCellValue(h, "Name").Equals(module.DisplayName));
                // The asserts imply 10000 Timebase units per ms: the 2.5 ms typed here becomes
                // 25000.
                Assert.Equal(10.0, view.GetRowCellValue(row, "TimebaseInMs"));
                view.SetRowCellValue(row, "TimebaseInMs", 2.5);
                // Runs up to twenty message-loop passes, about 200 ms in all, so the window's
                // timing check can act before the module is read.
                for (int i = 0; i < 20; i++) { System.Threading.Thread.Sleep(10); Application.DoEvents(); }
                Assert.Equal(25000, module.Timebase);
            }
        }

        /// <summary>
        /// Same depth-first search as in the general node tests; it returns null when nothing
        /// matches.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
                if ((c as T ?? Find<T>(c)) is T found)
                    return found;
            return null;
        }
    }
}
