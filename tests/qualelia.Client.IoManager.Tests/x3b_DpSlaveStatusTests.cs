using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class x3b_DpSlaveStatusTests
    {
        // A DP/L2B S7 request module (ModuleType.DeviceRequest) on an L2B interface gets the DP request page; the
        // slave set on its grid is applied, and its Diagnostics tab holds, above the DP inspector, the slave panel,
        // which asks for that slave's S7 request state (Offset: bus, Size: slave) and shows the answer among the
        // tab's answers: state 0x92 exchanges data (lime), the system data only when the answer marks it valid.
        [Fact]
        public void SlaveSetOnThePageIsAppliedAndItsStatusShownOnTheDiagnosticsTab()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                iocarg l2b = config.iocad(new PhysId(PcInterfaceType.L2B, 0));
                iocalv module = config.iocab(ModuleType.DeviceRequest);
                module.Name = "DpReq";
                l2b.iocac(module.Links[0]);
                config.iocz(module);
                var state = new ServerState();
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.EndsWith("DpReq"));
                    Application.DoEvents();
                    DPL2BS7ReqModuleControl page = Find<DPL2BS7ReqModuleControl>(window);
                    var shown = Assert.IsType<ioctb>(All(page).OfType<PropertyGrid>().First(g => g.SelectedObject is ioctb).SelectedObject);
                    shown.BusNr = 1;
                    shown.SlaveNr = 12;

                    var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
                    tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Title == "Diagnostics");
                    iomakb bus = All(tabs.SelectedTab).OfType<iomakb>().Single();
                    DPL2BS7ReqDiagControl panel = All(bus).OfType<DPL2BS7ReqDiagControl>().Single();
                    var requests = new List<DiagnoseRequest>();
                    int wait = 0;
                    bus.ioma(window.GetDiagnosticsProvider(false), requests, ref wait);
                    DiagnoseRequest request = requests.Single(r => r.RequestType == DiagnoseRequestType.DpmsUpnpL2BReqSlave);
                    Assert.Equal(1, request.Offset);
                    Assert.Equal(12, request.Size);

                    var status = new CS7RequestL2BCompatibleSlaveStatus { s7ReqState = 0x92, slaveState = 0x14, s7ReqMsgCounter = 5, orderNumber = "6ES7" };
                    bus.ioma("dev", 0, new object[] { new byte[0], status });
                    Assert.Equal(Color.Lime, Find<TextBox>(panel, "tbS7CommStatus").BackColor);
                    Assert.Equal(Color.Lime, Find<TextBox>(panel, "tbS7SlaveStatus").BackColor);
                    Assert.Equal("5", Find<TextBox>(panel, "tbS7MsgCount").Text);
                    Assert.Equal("", Find<TextBox>(panel, "tbOrderNr").Text);
                    status.sysInfoValid = 1;
                    status.versionCycFC0 = (byte)'1';
                    status.versionCycFC1 = (byte)'2';
                    bus.ioma("dev", 0, new object[] { status });
                    Assert.Equal("6ES7", Find<TextBox>(panel, "tbOrderNr").Text);
                    Assert.Equal("1.2", Find<TextBox>(panel, "tbVerCyclFC").Text);
                    bus.ioma("dev", 0, null);
                    Assert.Equal("", Find<TextBox>(panel, "tbS7MsgCount").Text);

                    Find<Button>(window, "btApply").PerformClick();
                    window.Close();
                }
                ioctb applied = Assert.IsType<ioctb>(iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "DpReq"));
                Assert.Equal(1, applied.BusNr);
                Assert.Equal(12, applied.SlaveNr);
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        static IEnumerable<Node> Nodes(NodeCollection nodes) =>
            nodes.Cast<Node>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }
}
