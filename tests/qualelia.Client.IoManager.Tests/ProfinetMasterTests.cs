/*
 * Drives a PROFINET master's Diagnostics page through ApplyOnPage. A setup delegate gives the
 * module an IP address and a mode on position 1. The page delegate checks the tabs, then polls
 * with a stub provider whose answer maps that IP to diagnose id 3. Each poll's request follows the
 * selected tab, and a status reply fed back colours the TAP status box.
 */
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class ProfinetMasterTests
    {
        // A PROFINET master's Diagnostics node gets its diagnostics page: a tab per position, the bus page of X40 and X41 and
        // the sniffer panel of the TAP, each handed the master; the selected tab's panel asks by the master's diagnose id.
        [Fact]
        public void MasterNodeShowsItsInterfacesAndTapInTabs()
        {
            iocagx config = ApplyOnPage<PNDiagMasterControl>(PcInterfaceType.Anx, ModuleType.CPCI5565, "PNMaster", page =>
            {
                TabControl tabs = Find<TabControl>(page, "tabControl");
                Assert.Equal(new[] { "X40", "X41", "X42: TAP" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.IsType<PNDiagSnifferControl>(tabs.TabPages[2].Controls[0]);
                // The mode set on position 1 in setup shows on the second tab (X41).
                Assert.Equal("Sinamics", Find<TextBox>(tabs.TabPages[1], "tbMode").Text);

                // Clearing the device cache before polling keeps ids left by earlier tests out of
                // the request checked below.
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.PnDeviceDiag && (string)a == "10.9.8.5" ? (object)3 : null };
                tabs.SelectedIndex = 1;
                ((iomih)page).ionl(provider);
                DiagnoseRequest request = provider.Requests.Single();
                Assert.Equal(DiagnoseRequestType.PN, request.RequestType);
                Assert.Equal(3, request.Id);
                // With tab index 1 selected, the request's offset is 1.
                Assert.Equal(1, request.Offset);

                tabs.SelectedIndex = 2;
                ((iomih)page).ionl(provider);
                Assert.Equal(DiagnoseRequestType.SnifferStatusPN, provider.Requests.Single().RequestType);
                TextBox status = Find<TextBox>(tabs.TabPages[2], "tbStatus");
                ((IDiagnoseControl)page).UpdateDiagnoseInfo("tap", provider.RequestId, new object[] { new CPNSnifferStatus { Status = 0 } });
                Assert.Equal(System.Drawing.Color.Red, status.BackColor);
            }, (itf, module) =>
            {
                var master = Assert.IsType<IocashPNInet>(module);
                master.IpAddress = "10.9.8.5";
                master.SetMode(1, PNDeviceMode.Sinamics);
            }, "Diagnostics");
            // The returned configuration keeps the address given in setup.
            Assert.Equal("10.9.8.5", Assert.IsType<IocashPNInet>(config.ioccm.Single(m => m.Name == "PNMaster")).IpAddress);
        }
    }
}
