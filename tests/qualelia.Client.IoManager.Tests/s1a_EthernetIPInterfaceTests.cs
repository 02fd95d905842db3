using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class s1a_EthernetIPInterfaceTests
    {
        // The window opens the EtherNet/IP interface page for an EtherNet/IP interface; the multicast address and time
        // to live set on the page reach the server with Apply and are read back with the configuration file.
        [Fact]
        public void MulticastSettingsAreAppliedWithTheInterface()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                iocagx doc = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                doc.iocad(new PhysId(PcInterfaceType.EthernetIP, 0));
                state.ApplyIoConfig(doc, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = All(window).OfType<TreeControl>().First();
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => (n.Tag as iomls)?.ioma is IOModuleConfig);
                    Application.DoEvents();
                    var page = All(window).OfType<EthernetIPInterfaceControl>().Single();
                    TextBox address = All(page).OfType<TextBox>().Single(t => t.Name == "tbMulticastAddress");
                    NumericUpDown ttl = All(page).OfType<NumericUpDown>().Single();
                    Assert.Equal("0.0.0.0", address.Text);
                    Assert.Equal(1, ttl.Value);
                    address.Text = "239.192.1.10";
                    ttl.Value = 16;
                    All(window).OfType<Button>().Single(b => b.Name == "btApply").PerformClick();
                }
                IOModuleConfig applied = state.IoDocument.iocd.OfType<IOModuleConfig>().Single();
                Assert.Equal("239.192.1.10", qualelia.Utility.TextHelper.PrintIPAddress(applied.ip));
                Assert.Equal(16, applied.ttl);
                IOModuleConfig stored = iocagx.iocbu(ServerState.IoConfigPath).iocd.OfType<IOModuleConfig>().Single();
                Assert.Equal(applied.ip, stored.ip);
                Assert.Equal(16, stored.ttl);
            }
            finally
            {
                if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
            }
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
