using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class DpSlaveStatusTests
    {
        // A DP/L2B S7 request module (ModuleType.DeviceRequest) on an L2B interface gets the DP request page; the
        // slave set on its grid is applied, and its Diagnostics tab holds, above the DP inspector, the slave panel,
        // which asks for that slave's S7 request state (Offset: bus, Size: slave) and shows the answer among the
        // tab's answers: state 0x92 exchanges data (lime), the system data only when the answer marks it valid.
        [Fact]
        public void SlaveSetOnThePageIsAppliedAndItsStatusShownOnTheDiagnosticsTab()
        {
            iocagx config = ApplyOnPage<DPL2BS7ReqModuleControl>(PcInterfaceType.L2B, ModuleType.DeviceRequest, "DpReq", page =>
            {
                var shown = Assert.IsType<ioctb>(All(page).OfType<PropertyGrid>().First(g => g.SelectedObject is ioctb).SelectedObject);
                shown.BusNr = 1;
                shown.SlaveNr = 12;

                var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
                tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Title == "Diagnostics");
                iomakb bus = All(tabs.SelectedTab).OfType<iomakb>().Single();
                DPL2BS7ReqDiagControl panel = All(bus).OfType<DPL2BS7ReqDiagControl>().Single();
                var requests = new List<DiagnoseRequest>();
                int wait = 0;
                bus.ioma(((iomjp)page.FindForm()).GetDiagnosticsProvider(false), requests, ref wait);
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
            });
            ioctb applied = Assert.IsType<ioctb>(config.ioccm.Single(m => m.Name == "DpReq"));
            Assert.Equal(1, applied.BusNr);
            Assert.Equal(12, applied.SlaveNr);
        }
    }
}
