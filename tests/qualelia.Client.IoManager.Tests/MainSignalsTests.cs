/*
 * Loads the configuration file shipped beside the ServerState assembly into a fresh ServerState
 * and opens the main window on a ServerManager over it. It selects the module node and reads the
 * signal names from the page's analog and digital grids. ServerState.IoConfigPath is saved before
 * and restored in finally, so the test leaves that file as it found it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class MainSignalsTests
    {
        // Selecting a module's node in the main window puts the module's page in the window's panel
        // (PanelHW.SetPanel): its analog and digital grids list the module's signals by name.
        [Fact]
        public void ModulePageListsTheModulesSignals()
        {
            string serverFile = ServerState.IoConfigPath;
            // Null records that no file existed, so finally deletes the file instead of writing
            // old bytes back.
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                string standInConfig = Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml");
                state.ApplyIoConfig(iocagx.iocbu(standInConfig), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    // The module node sits three levels down the tree; its Tag, cast to iommg,
                    // names the module through iomf.
                    Node moduleNode = tree.Nodes[0].Nodes[0].Nodes[0];
                    Assert.Equal("Generator", Assert.IsAssignableFrom<iommg>(moduleNode.Tag).iomf.Name);
                    tree.SelectedNode = moduleNode;
                    // DoEvents lets the selection put the module page into the window before Find
                    // searches for it.
                    Application.DoEvents();

                    iomjl page = Find<iomjl>(window);
                    Assert.Equal(new[] { "Temperature", "Pressure", "Speed", "Force" }, Names(page.iomdd));
                    Assert.Equal(new[] { "Pump on", "Valve open" }, Names(page.iomde));
                    window.Close();
                }
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        static string[] Names(z grid)
        {
            // Each data row of the view iomb is cast to iocbao for its Name, taken in the order
            // GetRow hands the rows out.
            return Enumerable.Range(0, grid.iomb.DataRowCount).Select(row => ((iocbao)grid.iomb.GetRow(row)).Name).ToArray();
        }

        /// <summary>
        /// Searches depth-first, testing each child before descending into it, and returns the
        /// first control of type T, or null when none matches.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found)
                    return found;
                T inner = Find<T>(c);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
