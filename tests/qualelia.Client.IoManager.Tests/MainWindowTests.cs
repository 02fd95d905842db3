using System.IO;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class MainWindowTests
    {
        // The client opens the I/O manager's main window on its server connection and the server's address
        // (ClientInstanceControl.ShowIoManager): the window loads the server's configuration and its tree
        // shows one node per interface of the configuration, then the configuration's general, address books, SNMP, time sync, protection and multi-station nodes.
        [Fact]
        public void OpensOnTheServersConfigurationAndShowsItsInterfaces()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                string standInConfig = Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml");
                state.ApplyIoConfig(iocagx.iocbu(standInConfig), "test");
                var manager = new ServerManager(state, null, null);
                using (var window = new iomjp(manager, "127.0.0.1", null, null))
                {
                    Assert.False(window.ReopenDialog);
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window, "tree");
                    Assert.NotEmpty(state.IoDocument.iocd);
                    Assert.Equal(state.IoDocument.iocd.Count + 7, tree.Nodes.Count); // and General, Addressbooks, SNMP, TimeSync, Protection, RemoteConfig, Multi-station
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

        static T Find<T>(Control parent, string name) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found && c.Name == name)
                    return found;
                T inner = Find<T>(c, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
