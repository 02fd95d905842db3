/*
 * Opens the Si-Link device page in a real main window backed by a server state loaded from the
 * shipped I/O configuration. It replaces the link's signals with an error-area row and a
 * received-data row, then checks in the grid which cells can be edited. Whatever file sits at the
 * server's I/O config path is saved first and restored at the end.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class SiLinkDeviceTests
{
    // A Si-Link (RT6233) module added in the window opens the Si-Link device page: in its signal grid the address of an
    // error-area row can't be edited, nor its unit, while the address of a received-data row can.
    [Fact]
    public void ErrorAreaRowsKeepAddressAndUnitReadOnly()
    {
        string serverFile = ServerState.IoConfigPath;
        // The file's bytes are kept if it exists, and the finally block writes them back or
        // deletes the file if there was none before.
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                // This private handler adds an RT6233 module named Si-Link under the last child of
                // the first tree node, and that module's page then appears in the window.
                typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { ModuleType.RT6233, tree.Nodes[0].Nodes.Cast<Node>().Last(), "Si-Link" });
                Application.DoEvents();
                var page = All(window).OfType<SiLinkDeviceControl>().Single();
                iocals link = ((iommg)tree.SelectedNode.Tag).iomf.Links[0];
                var error = new SiLinkRow { Name = "State", DataAreaAsString = "Error", Address = 4 };
                link.iocag = new iocbap[] { error, new SiLinkRow { Name = "Speed", DataAreaAsString = "SiRxData", Address = 0 } };
                z grid = page.iomdd;
                // The row type is set before loading so the grid builds its columns from
                // SiLinkRow's properties.
                grid.SetRowType(typeof(SiLinkRow));
                page.iomax(link, link.ioca);
                page.iomak(error);
                Application.DoEvents();
                GridView view = grid.View;

                // Row 0 is the error-area row, and row 1 is the received-data row.
                Assert.False(CanEdit(view, 0, "Address"));
                Assert.False(CanEdit(view, 0, "Unit"));
                Assert.True(CanEdit(view, 1, "Address"));
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static bool CanEdit(GridView view, int row, string field)
    {
        // Any editor still open from a previous cell is closed first so it is not mistaken for
        // this one.
        view.CloseEditor();
        view.FocusedRowHandle = row;
        view.FocusedColumn = view.Columns[field];
        view.ShowEditor();
        // ShowEditor opens an editor only for an editable cell, so a non-null ActiveEditor means
        // the cell accepts edits.
        bool editing = view.ActiveEditor != null;
        view.CloseEditor();
        return editing;
    }

    // A signal of a Si-Link module with its data area, as the device page's grid reads it.
    public class SiLinkRow : iocbap
    {
        /// <summary>
        /// The value Error or SiRxData is what tells the two test rows apart.
        /// </summary>
        public string DataAreaAsString { get; set; }
        public int Address { get; set; }
    }
}
