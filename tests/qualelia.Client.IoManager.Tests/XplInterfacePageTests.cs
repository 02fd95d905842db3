using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.TwinCAT;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class XplInterfacePageTests
    {
        // The TwinCAT Xplorer interface's page (IIODriverProperties) shows the stand-in's interface; two options
        // changed on the page reach the server with Apply and are read back with the configuration.
        [Fact]
        public void TwinCATXplorerInterfaceOptionsAreApplied()
        {
            OnStandIn(state =>
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "TwinCATXplorer");
                    Application.DoEvents();
                    var page = Find<TwinCATXplorerInterfaceControl>(window);
                    CheckBox allowInaccessible = Find<CheckBox>(page, "ckAllowInaccessible"), checkAdb = Find<CheckBox>(page, "ckCheckAdbAtStart");
                    Assert.False(allowInaccessible.Checked || checkAdb.Checked);
                    allowInaccessible.Checked = checkAdb.Checked = true;
                    Find<Button>(window, "btApply").PerformClick();
                }
                foreach (iocagx config in new[] { state.IoDocument, iocagx.iocbu(ServerState.IoConfigPath) })
                {
                    var itf = (TwinCATXplorerProperties)config.iocd.Single(i => i.iokf == PcInterfaceType.TwinCATXplorer);
                    Assert.True(itf.AllowInaccessibleProperties && itf.CheckAdbAtStart && !itf.ClearData);
                }
            });
        }

        // The Sinumerik interface's page (opened for a SinamicsSinumerik interface) shows the stand-in's interface; its
        // clear option (the iocqo setting iocbmx hides) and its restart option are kept apart through Apply and reading back.
        [Fact]
        public void SinumerikInterfaceOptionsAreApplied()
        {
            OnStandIn(state =>
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "SinamicsSinumerik");
                    Application.DoEvents();
                    var page = Find<SinumerikInterfaceControl>(window);
                    Find<CheckBox>(page, "ckAutoRestartPda").Checked = true;
                    Find<Button>(window, "btApply").PerformClick();
                }
                var itf = (iocbmx)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.SinamicsSinumerik);
                Assert.True(itf.ioca && !((iocqo)itf).ioca);
            });
        }

        // The ABB MMS interface's page (iomaoa, opened for an Mms interface) shows the stand-in's interface; an option
        // set on it reaches the server with Apply.
        [Fact]
        public void MmsInterfaceOptionIsApplied()
        {
            OnStandIn(state =>
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == "Mms");
                    Application.DoEvents();
                    Find<CheckBox>(Find<iomaoa>(window), "ckAllowInaccessibleOperands").Checked = true;
                    Find<Button>(window, "btApply").PerformClick();
                }
                var itf = (iocll)iocagx.iocbu(ServerState.IoConfigPath).iocd.Single(i => i.iokf == PcInterfaceType.Mms);
                Assert.True(itf.iocat && !itf.iocb);
            });
        }

        // The stand-in server's state on its shipped configuration; the server's file is put back afterwards.
        static void OnStandIn(System.Action<ServerState> test)
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
                test(state);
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
