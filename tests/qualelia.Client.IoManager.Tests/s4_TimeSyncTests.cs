using System.Linq;
using System.Windows.Forms;
using cytaRio;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class s4_TimeSyncTests
    {
        // The configuration's "Time synchronization" node opens the time sync page: choosing PTPv2 shows
        // the PTP settings page in its panel, checking "PTP master" on the master tab makes the server the
        // PTP master, and Apply stores both in the server's configuration.
        [Fact]
        public void TimeSyncPageStoresTheChosenSourceAndPtpMaster()
        {
            iocagx saved = WindowPages.ApplyOnPage<TimeSyncControl>("Time", page =>
            {
                var mode = WindowPages.Find<ComboBox>(page, "cbTimeSyncMode");
                mode.SelectedItem = mode.Items.Cast<object>().Single(i => i.ToString() == "PTPv2");
                Assert.IsType<TimeSyncControlPTPv2>(WindowPages.Find<Panel>(page, "pnlSettings").Controls[0]);
                WindowPages.Find<CheckBox>(page, "ckPTPMaster").Checked = true;
            });
            Assert.Equal(TimeSyncMode.PTPv2, saved.TimeSyncMode);
            Assert.True(saved.PTPOptions.IsMaster);
        }
    }
}
