using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s2b_OpcClientInterfaceTests
{
    // An OPC client interface's node opens its page; a timeout typed there and then switched off is kept as a
    // negative value (the spinner's value with the box's state), and with "clear on stop" it reaches the
    // server with Apply and is read back with the configuration.
    [Fact]
    public void OpcClientTimeoutSwitchedOffIsKeptNegative()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.OpcClient, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text.StartsWith("OpcClient"));
                Application.DoEvents();
                var page = Find<OpcClientInterfaceControl>(window);
                Find<NumericUpDown>(page).Value = 45;
                Assert.True(Find<CheckBox>(page, "ckTimeout").Checked);
                Find<CheckBox>(page, "ckTimeout").Checked = false;
                Find<CheckBox>(page, "ckClearOnStop").Checked = true;
                Find<Button>(window, "btApply").PerformClick();
            }
            var itf = (OpcClientConfiguration)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.OpcClient);
            Assert.Equal(-45, itf.Timeout);
            Assert.True(itf.ClearDataWhenStop && !itf.IgnoreWhenStop);
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }

    static T Find<T>(Control parent, string name = null) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            if (c is T found && (name == null || c.Name == name))
                return found;
            T inner = Find<T>(c, name);
            if (inner != null)
                return inner;
        }
        return null;
    }
}
