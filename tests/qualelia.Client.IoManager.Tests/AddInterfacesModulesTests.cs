using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class AddInterfacesModulesTests
    {
        // The main window on the stand-in server: a module added at the Virtual interface's "Click to add module"
        // entry (a virtual type: the add dialog and the add/replace menus offer no unlicensed one) is in the tree
        // and selected; Apply hands it to the server, and a window opened again on the server shows it.
        [Fact]
        public void AddedModuleIsAppliedAndShownAgain()
        {
            OnStandIn(state =>
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    Node add = tree.Nodes[0].Nodes.Cast<Node>().Last();
                    ModuleType[] offered = iomjp.FilterModuleTypes(((iocarg)((iomoq)add.Tag).ioma).iocaa(iocahb.IoDirIn));
                    Assert.Contains(ModuleType.UserDefined, offered);
                    Assert.DoesNotContain(ModuleType.OPC, offered);
                    typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(window, new object[] { ModuleType.UserDefined, add, "Calc A" });
                    Application.DoEvents();
                    Node added = tree.Nodes[0].Nodes[1].Nodes[0];
                    Assert.Equal("Calc A", Assert.IsAssignableFrom<iommg>(added.Tag).iomf.Name);
                    Assert.Same(added, tree.SelectedNode);
                    Find<Button>(window, "btApply").PerformClick();
                    window.Close();
                }
                Assert.Contains(state.IoDocument.ioccm, m => m.Name == "Calc A" && m.iojn == ModuleType.UserDefined);
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    Node shown = Find<TreeControl>(window).Nodes[0].Nodes[1].Nodes[0];
                    Assert.Equal("2: Calc A", shown.Text);
                    window.Close();
                }
            });
        }

        // A module added at the Virtual interface's "Click to add module" entry once its 8 inputs all hold modules
        // is refused there, and shown and selected on the interface of the unmapped links.
        [Fact]
        public void ModuleAddedToAFullInterfaceIsShownUnmapped()
        {
            OnStandIn(state =>
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    for (int nr = 2; nr <= 9; nr++)
                        typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(window, new object[] { ModuleType.UserDefined, tree.Nodes[0].Nodes.Cast<Node>().Last(), "Press line " + nr });
                    Application.DoEvents();
                    Assert.Equal("9: Press line 9", tree.SelectedNode?.Text);
                    Assert.Equal("Unmapped / In 1", tree.SelectedNode.Parent.Text);
                    Assert.Equal("Unmapped", tree.SelectedNode.Parent.Parent.Text);
                }
            });
        }

        // The page the window's panel shows for a module node that is no content provider (the CaptureCAM module's
        // page) is handed the node's object and module, as the generic module page is.
        [Fact]
        public void CaptureModulePageGetsTheSelectedModule()
        {
            Node camNode = null;
            ApplyOnPage<qualeliaCaptureCAMModuleControl>(standIn => { }, window =>
            {
                TreeControl tree = Find<TreeControl>(window);
                typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { ModuleType.ModuleTypeCaptureLite, tree.Nodes[0].Nodes.Cast<Node>().Last(), "Cam 1" });
                Application.DoEvents();
                return camNode = tree.Nodes[0].Nodes[1].Nodes[0];
            }, page => Assert.Same(((iommg)camNode.Tag).iomf, page.IOObject));
        }

        // An interface page (the stand-in's MELSEC interface) shows the interface's options; an option changed on the
        // page reaches the server with Apply and is read back with the configuration.
        [Fact]
        public void InterfacePageOptionIsAppliedWithTheInterface()
        {
            iocagx applied = ApplyOnPage<Melsec.MelsecInterfaceControl>("Melsec", page =>
            {
                CheckBox allowInaccessible = Find<CheckBox>(page, "ckAllowInaccessible");
                Assert.False(allowInaccessible.Checked);
                allowInaccessible.Checked = true;
            });
            Assert.True(((iocajw)applied.iocd.Single(i => i.iokf == PcInterfaceType.Melsec)).iocb);
        }

        // The stand-in server's state on its shipped configuration; the server's file is put back afterwards.
        static void OnStandIn(System.Action<ServerState> test)
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                string standInConfig = Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml");
                state.ApplyIoConfig(iocagx.iocbu(standInConfig), "test");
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
    }
}
