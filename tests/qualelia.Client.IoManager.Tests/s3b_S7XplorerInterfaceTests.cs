using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s3b_S7XplorerInterfaceTests
{
    // An S7 Xplorer (S7Analyzer) interface's node opens its page; "allow clear" and "allow inaccessible
    // operands" set there reach the server with Apply and are read back with the configuration, the
    // options left off stay off.
    [Fact]
    public void S7XplorerInterfaceOptionsAreApplied()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.S7Analyzer, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text.StartsWith("S7Analyzer"));
                Application.DoEvents();
                var page = Find<S7AnalyzerInterfaceControl>(window);
                Find<CheckBox>(page, "ckClear").Checked = true;
                Find<CheckBox>(page, "ckAllowInaccessibleOperands").Checked = true;
                Find<Button>(window, "btApply").PerformClick();
            }
            var itf = (S7AnalyzerInterfaceConfig)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.S7Analyzer);
            Assert.True(itf.m_allowClear);
            Assert.True(itf.m_allowInAccessibleOperands);
            Assert.False(itf.m_allowInAccessible);
            Assert.False(itf.EnableOutputs);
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
