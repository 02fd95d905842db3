using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class x4_RaytekTests
    {
        // A Raytek pyrometer on a Raytek interface gets the Raytek device page in the main window; the address and
        // the connection's name set on its Connection tab reach the server with Apply, and the signal grid shows each
        // signal's connection under the new name.
        [Fact]
        public void ConnectionSetOnItsPageIsApplied()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                iocarg raytek = config.iocad(new PhysId(PcInterfaceType.Raytek, 0));
                iocalv device = config.iocab(ModuleType.RaytekDevice);
                device.Name = "Pyro1";
                device.Links[0].iocag = new[] { new iocbap { Name = "Temperature" } };
                raytek.iocac(device.Links[0]);
                config.iocz(device);
                var state = new ServerState();
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("Pyro1"));
                    Application.DoEvents();
                    RaytekPropertiesControl page = Find<RaytekPropertiesControl>(window);
                    Assert.True(page.Visible);
                    RaytekConnectionControl connection = Find<RaytekConnectionControl>(page);
                    Find<TextBox>(connection, "tbName").Text = "Line 1";
                    Find<TextBox>(connection, "tbAddress").Text = "COM3";
                    DevExpress.XtraGrid.Views.Grid.GridView signals = Find<z>(page).iomb;
                    Assert.Equal("Line 1", signals.GetRowCellValue(0, "ConnectionName"));
                    Find<Button>(window, "btApply").PerformClick();
                    window.Close();
                }
                RaytekDevice applied = Assert.IsType<RaytekDevice>(iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "Pyro1"));
                Assert.Equal("COM3", applied.Address);
                Assert.Equal("Line 1", applied.Links[0].Name);
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        static System.Collections.Generic.IEnumerable<Node> Nodes(NodeCollection nodes) =>
            nodes.Cast<Node>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }
}
