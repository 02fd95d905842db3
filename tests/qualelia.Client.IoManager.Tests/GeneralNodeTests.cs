/*
 * Starts a main window on a server state loaded with the sample I/O configuration found beside the
 * server assembly, selects the General node, and checks the page it opens and the menu built by
 * the node's tag. The file at the server's I/O configuration path is backed up first and is then
 * put back, or removed if it did not exist before.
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
    public class GeneralNodeTests
    {
        // The configuration's General node shows the general page (iomjj) on the configuration; in simulation
        // mode (as with Shift held) its menu offers the interfaces the configuration allows.
        [Fact]
        public void GeneralNodeOffersTheAddInterfaceMenu()
        {
            string serverFile = ServerState.IoConfigPath;
            // A null backup means no file was there, so the finally block deletes the one left
            // behind instead of restoring it.
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    Node general = tree.GetNodeFromKey("General");
                    tree.SelectedNode = general;
                    Application.DoEvents();
                    Assert.IsType<iomjj>(window.iomgn());

                    window.iomd = true;
                    var menu = new ContextMenuStrip();
                    ((iomls)general.Tag).iopb(menu);
                    // Single fails unless the menu holds exactly one item, the add entry whose
                    // dropdown lists the interfaces.
                    var add = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single();
                    Assert.NotEmpty(add.DropDownItems);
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

        /// <summary>
        /// Searches depth-first: each child is tested, then its own subtree, before the next
        /// sibling, so the first match in that order is returned; null only when no descendant has
        /// type T.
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
