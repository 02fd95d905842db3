using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s3a_OpcUaClientInterfaceTests
{
    // An OPC UA client interface's node opens its page (iomanl); "clear values on connection loss" set there
    // reaches the server with Apply and is read back with the configuration.
    [Fact]
    public void OpcUaClientOptionIsApplied()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.OpcUaClient, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text.StartsWith("OpcUaClient"));
                Application.DoEvents();
                Find<CheckBox>(Find<iomanl>(window), "ckClear").Checked = true;
                Find<Button>(window, "btApply").PerformClick();
            }
            var itf = (iocanf)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.OpcUaClient);
            Assert.True(itf.ioca);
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
