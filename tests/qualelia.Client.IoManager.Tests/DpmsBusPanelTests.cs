/*
 * Opens the DPMS bus page for a UD9205 module whose IP address is set in the setup callback. The
 * page gets a provider that answers the device lookup with id 9, then a hand-built bus answer. The
 * test checks that the bus panel's fields and tiles show that answer and that a null answer clears
 * them.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class DpmsBusPanelTests
    {
        // The DPMS bus page shows each bus on the first-commit bus panel: the bus block of the answer (baud rate code,
        // cycle time, master, station counts) fills its fields, the stations its tiles, a collision is counted.
        [Fact]
        public void BusAnswerFillsTheBusPanelsParametersAndTiles()
        {
            ApplyOnPage<DpmsBusControl>(PcInterfaceType.Anx, ModuleType.UD9205_20_3X, "Dpms", page =>
            {
                // The device cache is emptied so the lookup below goes to this provider.
                qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
                var provider = new LinkDiagnoseProvider { Answer = (c, a) => c == DiagCommandType.DeviceDiag ? (object)9 : null };
                ((iomih)page).ionl(provider);
                int block = System.Runtime.InteropServices.Marshal.SizeOf(typeof(iomakj));
                // The bus block has the marshalled size of iomakj; after it comes one byte per
                // station address, 127 in all.
                byte[] bus = new byte[block + 127];
                // Baud rate code 6 at offset 0 is shown as 1.5 MBit/s, and cycle time 2000 at
                // offset 4 as 2000 µs.
                BitConverter.GetBytes(6u).CopyTo(bus, 0);
                BitConverter.GetBytes(2000u).CopyTo(bus, 4);
                bus[8] = 2;
                bus[13] = 2;
                // Nonzero station bytes mark stations 3 and 5 present, and tile 5 is named by its
                // address.
                bus[block + 3] = 1;
                bus[block + 5] = 0x41;
                ((iomih)page).iomac("dpms", provider.RequestId, new object[] { new byte[] { 0, 0, 17 }, bus });
                lorderel.DpmsBusDiagControl panel = Find<lorderel.DpmsBusDiagControl>(page);
                Assert.Equal("1.5 MBit/s", Find<TextBox>(panel, "tbBaudrate").Text);
                Assert.Equal("2000 µs", Find<TextBox>(panel, "tbCycleTime").Text);
                Assert.Equal("2", Find<TextBox>(panel, "tbMaster").Text);
                Assert.Equal("2", Find<TextBox>(panel, "tbOnline").Text);
                Assert.Equal("1", Find<TextBox>(panel, "tbCollision").Text);
                Assert.Equal("5", Find<lorderel.iomaa>(panel, "slaveView").info[5].name);

                ((iomih)page).iomac("dpms", provider.RequestId, new object[] { null, null });
                // After the null answer the master field is empty and station 5 is no longer
                // present.
                Assert.Equal("", Find<TextBox>(panel, "tbMaster").Text);
                Assert.False(Find<lorderel.iomaa>(panel, "slaveView").info[5].present);
            }, (itf, module) => ((DpmsModule)module).IpAddress = "10.9.8.3", "Dpms bus 1");
        }
    }
}
