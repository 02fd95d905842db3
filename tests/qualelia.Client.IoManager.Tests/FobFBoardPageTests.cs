/*
 * Loads the I/O configuration file found next to the server assembly into a server state, opens
 * the main window on it, selects the tree's "FobF" node and checks that the page shown holds a
 * board of interface type FobF. The server's configuration file is snapshotted first and put back
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class FobFBoardPageTests
{
    // The window opens the board page (with its "Write firmware" button, which opens the firmware dialog) for the
    // stand-in's FobF PCI board, which the configuration reads as a PCI board.
    [Fact]
    public void FobFInterfaceOpensItsBoardPage()
    {
        string serverFile = ServerState.IoConfigPath;
        // A null snapshot means no file existed, so the finally block deletes whatever the run
        // wrote.
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                // Processes queued window messages so the tree is filled before it is searched.
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "FobF");
                Application.DoEvents();
                var page = All(window).OfType<iomiy>().Single();
                // The page keeps its board in a private field, so it is read by reflection.
                var board = (iocarl)typeof(iomiy).GetField("board", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                Assert.Equal(PcInterfaceType.FobF, board.iokf);
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    /// <summary>
    /// Depth-first: each control comes before its descendants.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
