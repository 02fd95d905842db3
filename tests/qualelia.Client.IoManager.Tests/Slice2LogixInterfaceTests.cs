using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Client.IoManager.Logix;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class Slice2LogixInterfaceTests
{
    // The window opens the Logix Xplorer interface page for the stand-in's Logix Xplorer interface; an option set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void LogixInterfaceOptionIsAppliedWithTheInterface()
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
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "LogixXplorer");
                Application.DoEvents();
                var page = All(window).OfType<LogixXplorerInterfaceControl>().Single();
                CheckBox symbols = All(page).OfType<CheckBox>().Single(c => c.Name == "ckAllowInaccessibleSymbols");
                Assert.False(symbols.Checked);
                symbols.Checked = true;
                All(window).OfType<Button>().Single(b => b.Name == "btApply").PerformClick();
            }
            Assert.True(state.IoDocument.iocd.OfType<LogixRuntimeConfigData>().Single().AllowInaccessibleSymbols);
            Assert.True(iocagx.iocbu(ServerState.IoConfigPath).iocd.OfType<LogixRuntimeConfigData>().Single().AllowInaccessibleSymbols);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
