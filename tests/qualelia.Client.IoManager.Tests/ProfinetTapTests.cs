using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class ProfinetTapTests
    {
        // The "Devices" node under a PN master's TAP gets the TAP explorer: it asks for the devices the TAP sees by the
        // master's diagnose id and lists them (named ones by name, then unnamed ones by their MAC); an online controller
        // gets its AR nodes, whose names the device's details (asked while its node is selected) give.
        [Fact]
        public void TapExplorerListsTheDevicesAndTheARsOfAController()
        {
            ApplyOnPage<PnTapModuleControl>(PcInterfaceType.Anx, ModuleType.CPCI5565, "PNMaster", page =>
            {
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.PnDeviceDiag && (string)a == "10.9.8.2" ? (object)7 : null };
                ((iomih)page).ionl(provider);
                DiagnoseRequest request = provider.Requests.Single();
                Assert.Equal(DiagnoseRequestType.PNSnifferDeviceList, request.RequestType);
                Assert.Equal(7, request.Id);

                var devices = new List<CPNDeviceShortInfo>
                {
                    new CPNDeviceShortInfo { Key = 1, Name = "beta", Flags = PNDeviceFlags.cOnlineController },
                    new CPNDeviceShortInfo { Key = 2, MacAddress = new byte[] { 8, 0, 6, 1, 2, 3 } },
                    new CPNDeviceShortInfo { Key = 3, Name = "alpha" },
                };
                ((iomih)page).iomac("tap", provider.RequestId, new object[] { devices });
                TreeControl tree = Find<TreeControl>(page);
                Node root = tree.Nodes[0];
                Assert.Equal(new[] { "alpha", "beta", "08-00-06-01-02-03" }, root.Nodes.Cast<Node>().Select(n => n.Text));
                Node beta = root.Nodes[1];
                Assert.Equal("AR", beta.Nodes.Cast<Node>().Single().Text);

                tree.SelectedNode = beta;
                ((iomih)page).ionl(provider);
                Assert.Equal(2, provider.Requests.Length);
                Assert.Equal(DiagnoseRequestType.PNSnifferDeviceInfo, provider.Requests[1].RequestType);
                Assert.Equal(1UL, provider.Requests[1].Extra);
                var info = new CPNDeviceInfo { Key = 1, Name = "beta", Flags = PNDeviceFlags.cOnlineController };
                info.ARs.Add(new CPNARInfo { CtrlMac = "08-00-06-0A-0B-0C" });
                ((iomih)page).iomac("tap", provider.RequestId, new object[] { devices, info });
                Assert.Equal("08-00-06-0A-0B-0C", beta.Nodes.Cast<Node>().Single().Text);
                Assert.Contains(Find<ListView>(page, "list").Items.Cast<ListViewItem>(), i => i.Text == "AR 0" && i.SubItems[1].Text == "08-00-06-0A-0B-0C");
            }, (itf, module) => ((IocashPNInet)module).IpAddress = "10.9.8.2", "Devices");
        }
    }
}
