using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Client.IoManager.EGD;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class Slice2EgdInterfaceTests
{
    // The window opens the EGD interface page for the stand-in's EGD interface (port 18246 unless set); a port set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void EgdPortIsAppliedWithTheInterface()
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
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "Egd");
                Application.DoEvents();
                var page = All(window).OfType<EgdInterfaceControl>().Single();
                NumericUpDown port = All(page).OfType<NumericUpDown>().Single();
                Assert.Equal(18246, port.Value);
                port.Value = 5000;
                All(window).OfType<Button>().Single(b => b.Name == "btApply").PerformClick();
            }
            Assert.Equal(5000, state.IoDocument.iocd.OfType<EGDIMConfig.EGDIMClient>().Single().DiagnosePort);
            Assert.Equal(5000, iocagx.iocbu(ServerState.IoConfigPath).iocd.OfType<EGDIMConfig.EGDIMClient>().Single().DiagnosePort);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
