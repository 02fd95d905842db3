/*
 * Drives the I/O manager window on a server state built from the bundled server configuration,
 * opens the Virtual interface page from the tree, and hands the page's answer handler load data
 * directly instead of waiting for a server reply. The server's configuration file is saved
 * beforehand and put back or removed afterwards.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class VirtualInterfaceTests
{
    // The window opens the virtual interface page for the stand-in's Virtual interface; the server's answer to the
    // page's load request lists the modules by module number (no number first), with their signals and load, and
    // the total load; an answer to an older request is not shown.
    [Fact]
    public void VirtualInterfacePageShowsModuleLoadsByNumber()
    {
        // Null when no file existed, so the finally block deletes the file the run leaves instead
        // of restoring it.
        string serverFile = ServerState.IoConfigPath;
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = window.Controls.OfType<Control>().SelectMany(All).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "Virtual");
                Application.DoEvents();
                var page = (VirtualInterfaceControl)All(window).Single(c => c is VirtualInterfaceControl);
                // The page's private sequence number is read so the first answer carries the
                // number of the request the page is waiting on.
                int request = (int)typeof(VirtualInterfaceControl).GetField("seqNr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                var load = new CVirtualItfLoad { TotalLoad = 0.4567f, Modules = new[] {
                    new CVirtualModLoad { Name = "Calc (10)", ModType = ModuleType.UserDefined, NrSignals = 4, Load = 0.25f },
                    new CVirtualModLoad { Name = "Generator (2)", ModType = ModuleType.UserDefined, NrSignals = 6, Load = 0.2f },
                    new CVirtualModLoad { Name = "Sum", ModType = ModuleType.UserDefined, NrSignals = 1, Load = 0.0067f } } };
                ((iomih)page).iomac("", request, new object[] { load });
                ((iomih)page).iomac("", request + 1, new object[] { new CVirtualItfLoad() });

                // The rows still come from the first answer, so the empty answer sent with the
                // next sequence number did not replace them.
                GridView view = (GridView)All(page).OfType<GridControl>().Single().MainView;
                // Sum has no number and comes first, then 2 before 10: an order by number that
                // plain text order would reverse.
                Assert.Equal(new[] { "Sum", "Generator (2)", "Calc (10)" }, Enumerable.Range(0, 3).Select(i => ((VirtualModLoad)view.GetRow(i)).Name));
                // A load of 0.25f is shown as a percentage with two decimals, 25.00 %, and the
                // total 0.4567f likewise becomes 45.67 %.
                Assert.Equal("25.00 %", ((VirtualModLoad)view.GetRow(2)).Load);
                Assert.Equal("45.67 %", All(page).OfType<TextBox>().Single().Text);
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    /// <summary>
    /// Walks the control tree depth first, with each control followed by all its descendants.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
