/*
 * Checks the PROFINET device diagnose page that a PN master's TAP explorer page opens for a
 * device. The test feeds the TAP page's diagnose handler the answers by hand, in order: it hands
 * the page a provider and answers its request with a device list, selects the device node, hands
 * the provider again and answers with the device's details.
 */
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
    public class PnDeviceDiagnoseTests
    {
        // A device node of a PN master's TAP explorer shows the PROFINET device diagnose page (iomaha) with the details
        // the TAP reported for the device: its name and status, a known vendor by name, its TAP port and connection counts.
        [Fact]
        public void ADeviceOfTheTapShowsItsDiagnosePage()
        {
            ApplyOnPage<PnTapModuleControl>(PcInterfaceType.Anx, ModuleType.CPCI5565, "PNMaster", page =>
            {
                // The cache is static on DpmsDeviceControl; clearing it keeps entries left by
                // earlier tests out of this page.
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                // The provider returns 7 only for a PnDeviceDiag request on the module's IP
                // address and null for anything else.
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.PnDeviceDiag && (string)a == "10.9.8.2" ? (object)7 : null };
                ((iomih)page).ionl(provider);
                // Key 3 matches the key of the details sent below, so those details belong to this
                // node.
                var devices = new List<CPNDeviceShortInfo> { new CPNDeviceShortInfo { Key = 3, Name = "alpha" } };
                ((iomih)page).iomac("tap", provider.RequestId, new object[] { devices });
                TreeControl tree = Find<TreeControl>(page);
                // After the selection the provider is handed over again, so the next answer
                // carries the request id of the selected device's request.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                ((iomih)page).ionl(provider);

                var info = new CPNDeviceInfo { Key = 3, Name = "alpha", Flags = 0x80, VendorId = 0x2A00, DeviceId = 0x0A01, TAPDirection = 0x82, ARConnTriesCnt = 5, ARConnReadyCnt = 3 };
                ((iomih)page).iomac("tap", provider.RequestId, new object[] { devices, info });

                var devicePage = Find<iomaha>(page);
                Assert.True(devicePage.Visible);
                Assert.Equal("alpha", Find<TextBox>(devicePage, "tbName").Text);
                Assert.Equal("Siemens AG (0x2A00)", Find<TextBox>(devicePage, "tbVendorId").Text);
                Assert.Equal("0x0A01", Find<TextBox>(devicePage, "tbDevId").Text);
                Assert.Equal("B", Find<TextBox>(devicePage, "tbDir").Text);
                // Two connection errors are the 5 connection tries less the 3 ready connections.
                Assert.Equal("2", Find<TextBox>(devicePage, "tbConnErrors").Text);
            }, (itf, module) => ((IocashPNInet)module).IpAddress = "10.9.8.2", "Devices");
        }
    }
}
