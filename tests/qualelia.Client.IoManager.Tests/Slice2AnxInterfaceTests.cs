using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class Slice2AnxInterfaceTests
{
    // The window opens the AN-X interface page for the stand-in's AN-X interface (port 47920 unless set); a port set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void AnxPortIsAppliedWithTheInterface()
    {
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
                TreeControl tree = All(window).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "Anx");
                Application.DoEvents();
                var page = All(window).OfType<AnxInterfaceControl>().Single();
                NumericUpDown port = All(page).OfType<NumericUpDown>().Single();
                Assert.Equal(47920, port.Value);
                port.Value = 5000;
                All(window).OfType<Button>().Single(b => b.Name == "btApply").PerformClick();
            }
            Assert.Equal(5000, state.IoDocument.iocd.OfType<AnxInterfaceConfig>().Single().PortNr);
            Assert.Equal(5000, iocagx.iocbu(ServerState.IoConfigPath).iocd.OfType<AnxInterfaceConfig>().Single().PortNr);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
