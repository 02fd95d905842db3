using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class x3_AnxDeviceTests
    {
        // An AN-X device on an AN-X interface gets the AN-X device page in the main window; its address set on the
        // page's grid reaches the server with Apply, and the configuration the page writes names the device's drop
        // (the address's last byte).
        [Fact]
        public void DeviceAddressSetOnItsPageIsApplied()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                iocarg anx = config.iocad(new PhysId(PcInterfaceType.Anx, 0));
                iocalv device = config.iocab(ModuleType.AnxDevice);
                device.Name = "AnxDev";
                anx.iocac(device.Links[0]);
                config.iocz(device);
                var state = new ServerState();
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("AnxDev"));
                    Application.DoEvents();
                    AnxDeviceControl page = Find<AnxDeviceControl>(window);
                    Assert.True(page.Visible);
                    var shown = Assert.IsType<iocoi>(Find<PropertyGrid>(page, "propGrid").SelectedObject);
                    shown.IpAddress = "192.168.0.7";
                    Find<Button>(window, "btApply").PerformClick();
                    window.Close();
                }
                iocoi applied = Assert.IsType<iocoi>(iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "AnxDev"));
                Assert.Equal("192.168.0.7", applied.IpAddress);
                Assert.Equal(7, applied.iocgp.Drop);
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
