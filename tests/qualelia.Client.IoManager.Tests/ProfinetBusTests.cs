using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class ProfinetBusTests
    {
        // A PROFINET master's device interface node (X41) gets the PROFINET bus page: it shows the interface's mode kept
        // with the master, asks the interface's diagnostics by the master's diagnose id and shows the answer to its own
        // request (state, addresses, station name, one row per slot with its ARs and cycle times); the master's address
        // and modes are kept by Apply.
        [Fact]
        public void DeviceInterfacePageAsksForItsDiagnosticsAndShowsTheSlots()
        {
            iocagx config = ApplyOnPage<PNBusControl>(PcInterfaceType.Anx, ModuleType.CPCI5565, "PNMaster", page =>
            {
                Assert.True(page.Visible);
                Assert.Equal("Sinamics", Find<TextBox>(page, "tbMode").Text);

                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.PnDeviceDiag && (string)a == "10.9.8.7" ? (object)4 : null };
                ((iomih)page).ionl(provider);
                DiagnoseRequest request = provider.Requests.Single();
                Assert.Equal(DiagnoseRequestType.PN, request.RequestType);
                Assert.Equal(4, request.Id);
                Assert.Equal(1, request.Offset);

                ((iomih)page).iomac("pn", 6, new object[] { Answer() });
                Assert.Equal("", Find<TextBox>(page, "tbDevName").Text);
                ((iomih)page).iomac("pn", provider.RequestId, new object[] { Answer() });
                Assert.Equal("device-41", Find<TextBox>(page, "tbDevName").Text);
                Assert.Equal("10.9.8.7", Find<TextBox>(page, "tbIpAddress").Text);
                Assert.EndsWith(" (2)", Find<TextBox>(page, "tbStatus").Text); // the state texts are not in the resources: shown as unknown
                var slots = ((Array)Find<DevExpress.XtraGrid.GridControl>(page, "grid").DataSource).Cast<object>().ToArray();
                Assert.Equal(2, slots.Length);
                Assert.Equal("4 bytes OUT", Row(slots[0], "ModuleId"));
                Assert.Equal("AR 0: 08-00-06-01-02-03 (primary)", Row(slots[0], "AplRel"));
                Assert.Equal("2 ms", Row(slots[0], "OutCycle"));
                Assert.Equal("GOOD", Row(slots[0], "OutState"));
                Assert.Equal(System.Drawing.Color.Tomato, Row(slots[1], "Color"));
                Assert.Equal("0x00000777", Row(slots[1], "ModuleId"));
            }, (itf, module) =>
            {
                var master = Assert.IsType<IocashPNInet>(module);
                master.IpAddress = "10.9.8.7";
                master.SetMode(1, PNDeviceMode.Sinamics);
            }, "X41");
            var applied = Assert.IsType<IocashPNInet>(config.ioccm.Single(m => m.Name == "PNMaster"));
            Assert.Equal("10.9.8.7", applied.IpAddress);
            Assert.Equal(PNDeviceMode.Sinamics, applied.ioca(1));
        }

        // The master's TAP node (X42) gets the PROFINET sniffer panel: it asks for the sniffer status by the master's
        // diagnose id and shows the answer to its own request only.
        [Fact]
        public void TapNodeShowsTheSnifferStatusOfTheMaster()
        {
            using (iomjp window = new iomjp())
            {
                var master = Assert.IsType<IocashPNInet>(new iocagx().iocab(ModuleType.CPCI5565));
                master.IpAddress = "10.9.8.6";
                var tap = new iomro(window, 2, iocahb.Input, master);
                var page = Assert.IsType<PNDiagSnifferControl>(tap.iopc());
                ((iomid)page).iomax(tap.iopa(), 2);
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.PnDeviceDiag && (string)a == "10.9.8.6" ? (object)5 : null };
                ((iomih)page).ionl(provider);
                DiagnoseRequest request = provider.Requests.Single();
                Assert.Equal(DiagnoseRequestType.SnifferStatusPN, request.RequestType);
                Assert.Equal(5, request.Id);

                TextBox status = Find<TextBox>(page, "tbStatus");
                ((iomih)page).iomac("tap", 6, new object[] { new CPNSnifferStatus { Status = 0 } });
                Assert.Equal("", status.Text);
                ((iomih)page).iomac("tap", provider.RequestId, new object[] { new CPNSnifferStatus { Status = 0 } });
                Assert.Equal(System.Drawing.Color.Red, status.BackColor);
            }
        }

        // The interface's answer: state 2 (data exchange), station name, address 10.9.8.7, AR 0 of controller
        // 08-00-06-01-02-03 with a 2 ms output cycle; slot 1 (4 bytes out, good) primary in AR 0, slot 2 in no AR.
        static byte[] Answer()
        {
            byte[] answer = new byte[24 + 240 + 8 * 16 + 2 * 12];
            answer[0] = 2;
            answer[22] = 2;
            new byte[] { 10, 9, 8, 7 }.CopyTo(answer, 10);
            System.Text.Encoding.ASCII.GetBytes("device-41").CopyTo(answer, 24);
            int ar = 264;
            answer[ar] = 1;
            new byte[] { 8, 0, 6, 1, 2, 3 }.CopyTo(answer, ar + 2);
            BitConverter.GetBytes(2000u).CopyTo(answer, ar + 8);
            BitConverter.GetBytes(1000u).CopyTo(answer, ar + 12);
            int slot = 264 + 8 * 16;
            BitConverter.GetBytes(256u).CopyTo(answer, slot);
            answer[slot + 4] = 1;
            answer[slot + 6] = 1;
            answer[slot + 7] = 1;
            answer[slot + 8] = 4;
            answer[slot + 9] = 128;
            BitConverter.GetBytes(0x777u).CopyTo(answer, slot + 12);
            answer[slot + 16] = 2;
            return answer;
        }

        static object Row(object slot, string property) => slot.GetType().GetProperty(property).GetValue(slot);
    }
}
