using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class MultiStationTests
    {
        // The configuration's multi-station node shows the multi-station page; the station's role, the
        // synchronisation timeout and port and how unsynchronised stations get the data (by UDP from one of
        // the local addresses the server names) reach the server with Apply and are read back with the
        // configuration file.
        [Fact]
        public void MultiStationPageSetsTheStationsRole()
        {
            iocagx.MultiStation settings = ApplyOnPage<MultiStationControl>("Multi-station", page =>
            {
                Find<ComboBox>(page, "cbMode").SelectedIndex = (int)MultiStationMode.master;
                Find<NumericUpDown>(page, "spTimeout").Value = 5;
                Find<NumericUpDown>(page, "spPortNr").Value = 9300;
                Find<ComboBox>(page, "cbUnSyncedMode").SelectedIndex = (int)UnSyncedStationsMode.unSyncedUdpEManager;
                Find<ComboBox>(page, "cbUnSyncedLocalIP").SelectedItem = "127.0.0.1";
                Find<NumericUpDown>(page, "spUnSyncedTTL").Value = 4;
            }).iocbe;
            Assert.Equal(MultiStationMode.master, settings.multistationmode);
            Assert.Equal(5, settings.timeout);
            Assert.Equal(9300, settings.portnr);
            Assert.Equal(UnSyncedStationsMode.unSyncedUdpEManager, settings.unsynch_station_mode);
            Assert.Equal("127.0.0.1", settings.udp_LocalIpAddress);
            Assert.Equal(4, settings.udp_TTL);
        }
    }
}
