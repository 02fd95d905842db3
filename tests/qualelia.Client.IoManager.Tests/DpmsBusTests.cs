using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class DpmsBusTests
    {
        // A DPMS module's bus node gets the DPMS bus page: it asks for the device status and that bus's diagnostics by the
        // module's diagnose id and shows the answers to its own request (connection state, one tile per slave found);
        // the module's address is kept by Apply.
        [Fact]
        public void BusNodePageAsksForTheBusDiagnosticsAndShowsTheSlaves()
        {
            iocagx config = ApplyOnPage<DpmsBusControl>(PcInterfaceType.Anx, ModuleType.UD9205_20_3X, "Dpms", page =>
            {
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.DeviceDiag && (string)a == "10.9.8.5" ? (object)9 : null };
                ((iomih)page).ionl(provider);
                Assert.Equal(2, provider.Requests.Length);
                Assert.Equal(DiagnoseRequestType.DpmsDeviceStatus, provider.Requests[0].RequestType);
                Assert.Equal(DiagnoseRequestType.DpmsBusDiagnostics, provider.Requests[1].RequestType);
                Assert.All(provider.Requests, r => Assert.Equal(9, r.Id));
                Assert.Equal(1, provider.Requests[1].Offset);

                byte[] bus = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(iomakj)) + 127];
                bus[bus.Length - 127 + 3] = 1;
                bus[bus.Length - 127 + 5] = 0x41;
                ((iomih)page).iomac("dpms", 6, new object[] { new byte[] { 0, 0, 17 }, bus });
                Assert.NotEqual(System.Drawing.Color.Lime, Find<TextBox>(page, "tbStatus").BackColor);
                ((iomih)page).iomac("dpms", provider.RequestId, new object[] { new byte[] { 0, 0, 17 }, bus });
                Assert.Equal(System.Drawing.Color.Lime, Find<TextBox>(page, "tbStatus").BackColor);
                var tiles = Find<lorderel.iomaa>(page, "slaveView").info;
                Assert.Equal(new[] { 3, 5 }, tiles.Select((t, i) => t.present ? i : -1).Where(i => i >= 0));
                Assert.True(tiles[3].status);
                Assert.False(tiles[5].status);
            }, (itf, module) => ((DpmsModule)module).IpAddress = "10.9.8.5", "Dpms bus 1");
            var applied = Assert.IsType<DpmsModule>(config.ioccm.Single(m => m.Name == "Dpms"));
            Assert.Equal("10.9.8.5", applied.IpAddress);
        }

        // The DPMS overview page (the DPMS module's own node opens the DPMS device page; nothing opens the overview, so it
        // is shown in a form of its own, handed the module): it asks for the device status by the module's diagnose id and
        // shows the device state and both lines' slaves from the answer to its own request.
        [Fact]
        public void OverviewPageShowsTheDeviceStateAndBothLinesSlaves()
        {
            using (Form form = new Form())
            {
                var page = new IOManagement.iomalc();
                form.Controls.Add(page);
                form.Show();
                ((iomid)page).iomax(null, new DpmsModule { IpAddress = "10.9.8.4" });
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.DeviceDiag && (string)a == "10.9.8.4" ? (object)9 : null };
                ((iomih)page).ionl(provider);
                Assert.Equal(DiagnoseRequestType.DpmsDeviceStatus, provider.Requests.Single().RequestType);
                Assert.Equal(9, provider.Requests.Single().Id);

                byte[] states = new byte[64];
                states[2] = 17;
                states[(256 + 127) / 8] |= 1 << ((256 + 127) % 8); // line 1 active
                states[(256 + 3) / 8] |= 1 << ((256 + 3) % 8);     // its slave 3 online
                ((iomih)page).iomac("dpms", 6, new object[] { states });
                Assert.NotEqual(System.Drawing.Color.Lime, Find<TextBox>(page, "tbStatus").BackColor);
                ((iomih)page).iomac("dpms", provider.RequestId, new object[] { states });
                Assert.Equal(System.Drawing.Color.Lime, Find<TextBox>(page, "tbStatus").BackColor);
                var lines = new[] { "gbSlaves0", "gbSlaves1" }.Select(g => Find<GroupBox>(page, g).Controls.OfType<lorderel.iomaa>().Single()).ToArray();
                Assert.Equal(2, lines[0].info[3].mode);
                Assert.Equal(0, lines[0].info[4].mode);
                Assert.Equal(3, lines[1].info[3].mode);
            }
        }

        // A redundant DPMS module's bus page shows the two lines on tabs: with the redundant line's tab shown, only that
        // line's diagnostics are asked for, and the answer to them goes to the redundant line's slaves.
        [Fact]
        public void TheRedundantLineShowsItsOwnBusDiagnostics()
        {
            ApplyOnPage<DpmsBusControl>(PcInterfaceType.Anx, ModuleType.UD9205_20_3X, "Dpms", page =>
            {
                Find<Crownwood.DotNetMagic.Controls.TabControl>(page).SelectedIndex = 1;
                Application.DoEvents();
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.DeviceDiag && (string)a == "10.9.8.5" ? (object)9 : null };
                ((iomih)page).ionl(provider);
                Assert.Equal(1, provider.Requests.Last().Offset);

                byte[] bus = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(iomakj)) + 127];
                bus[bus.Length - 127 + 3] = 1;
                ((iomih)page).iomac("dpms", provider.RequestId, new object[] { new byte[] { 0, 0, 17 }, bus });
                DpmsBusPanel redundant = All(page).OfType<DpmsBusPanel>().Single(p => p.LinkIndex == 1);
                Assert.True(Find<lorderel.iomaa>(redundant, "slaveView").info[3].present);
            }, (itf, module) =>
            {
                ((DpmsModule)module).IpAddress = "10.9.8.5";
                ((DpmsModule)module).RedundancyMode = true;
            }, iomf.ioma("RedundantBus"));
        }
    }
}
