using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Modules;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class x4_ClockTests
    {
        // A qualelia clock module (as the time sync page makes it on a FOB-D card) gets the clock page with its
        // diagnose tab in the main window; its serial number and debug mode set in the page's property grid reach
        // the server with Apply.
        [Fact]
        public void ClockSettingsSetOnItsPageAreApplied()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                iocarg fob = config.iocad(new PhysId(PcInterfaceType.FobD, 0));
                iocalv clock = config.iocab(ModuleType.QualeliaClock);
                clock.Name = "Clock1";
                fob.iocac(clock.Links[0]);
                config.iocz(clock);
                var state = new ServerState();
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("Clock1"));
                    Application.DoEvents();
                    qualeliaClockModuleControl page = Find<qualeliaClockModuleControl>(window);
                    Assert.True(page.Visible);
                    Assert.NotNull(Find<qualeliaClockDiagControl>(page));
                    var shown = Assert.IsType<ClockDevice>(Find<PropertyGrid>(page, "propGrid").SelectedObject);
                    shown.SerialNumber = 4711;
                    shown.DebugMode = true;
                    Find<Button>(window, "btApply").PerformClick();
                    window.Close();
                }
                ClockDevice applied = Assert.IsType<ClockDevice>(iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "Clock1"));
                Assert.Equal(4711, applied.GetSerial());
                Assert.True(applied.DebugMode);
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        static System.Collections.Generic.IEnumerable<Node> Nodes(NodeCollection nodes) =>
            nodes.Cast<Node>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }
}
