/*
 * Checks that asking a window to show an address book lands on the tree's address books node, with
 * the matching kind's tab selected. The test builds a configuration from the server's XML file
 * next to the ServerState assembly and adds an iocarg for the Simatic address book PhysId to
 * config.iocd. It applies that configuration to a fresh ServerState and opens the window on a
 * ServerManager over that state. The finally block then puts the server's configuration file back
 * as it was.
 */
using System.IO;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class ConfigNodesTests
    {
        // A page's "Address books..." (iomhn, as the ABB MMS page calls it) selects the tree's address books
        // node, whose page shows the configuration's address book kinds and selects the one asked for.
        [Fact]
        public void AddressBooksButtonOpensTheAddressBooksNodesPage()
        {
            string serverFile = ServerState.IoConfigPath;
            // The bytes are kept, or null when no file exists, so the finally block can either
            // write them back or delete the file.
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                PhysId s7Books = PhysId.GetAddressbook(PcInterfaceType.interfaceSimatic, 0);
                config.iocd.Add(new iocarg(config, s7Books, 1, 0));
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    window.iomhn(s7Books);
                    Assert.Equal("Addressbooks", Find<TreeControl>(window).SelectedNode.Key);
                    var page = (AddressbooksControl)window.iomgn();
                    var tabs = (Crownwood.DotNetMagic.Controls.TabControl)page.Controls[0];
                    Assert.Equal("Simatic S7", tabs.SelectedTab.Title);
                    Assert.Equal(1, tabs.TabPages.Count);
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

        static T Find<T>(Control parent) where T : Control
        {
            // Depth first: a child that is a T wins, otherwise that child's own subtree is
            // searched before the next sibling; null when nothing matches.
            foreach (Control c in parent.Controls)
                if ((c as T ?? Find<T>(c)) is T found)
                    return found;
            return null;
        }
    }
}
