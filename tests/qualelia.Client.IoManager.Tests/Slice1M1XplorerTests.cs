using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.BachmannM1;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Slice1M1XplorerTests
    {
        // The M1 Xplorer interface's node opens its page on the stand-in's interface; an option set on the
        // page reaches the server with Apply, apart from the other two, and is read back with the configuration.
        [Fact]
        public void M1XplorerInterfaceOptionIsApplied()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "M1Xplorer");
                    Application.DoEvents();
                    Find<CheckBox>(Find<M1XplorerInterfaceControl>(window), "ckAllowInaccessible").Checked = true;
                    Find<Button>(window, "btApply").PerformClick();
                }
                var itf = (Cm1xplnu)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.M1Xplorer);
                Assert.True(itf.allowSpyAll && !itf.allowClear && !itf.allowInaccessibleOperands);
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
}
