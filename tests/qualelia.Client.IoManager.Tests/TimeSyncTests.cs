using System.Linq;
using System.Windows.Forms;
using cytaRio;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class TimeSyncTests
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

        // Choosing the qualelia clock on a configuration without a FOB-D card is refused with a message (titled with the source), and the
        // choice returns to the source chosen before (here IEC 1131), which Apply then stores.
        [Fact]
        public void RefusedClockReturnsToTheSourceBefore()
        {
            iocagx saved = WindowPages.ApplyOnPage<TimeSyncControl>("Time", page =>
            {
                var mode = WindowPages.Find<ComboBox>(page, "cbTimeSyncMode");
                mode.SelectedItem = mode.Items.Cast<object>().Single(i => i.ToString() == "IEC 1131");
                bool refused = false;
                using (var closer = new Timer { Interval = 100 })
                {
                    closer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                            if (f.Text == "qualelia clock")
                            {
                                refused = true;
                                f.Close();
                            }
                    };
                    closer.Start();
                    mode.SelectedItem = mode.Items.Cast<object>().Single(i => i.ToString() == "qualelia clock");
                }
                Assert.True(refused);
                Assert.Equal("IEC 1131", mode.SelectedItem.ToString());
            });
            Assert.Equal(TimeSyncMode.IRIG, saved.TimeSyncMode);
        }

        // The HPCi card's page shows a configuration that converts the card's time to local time with
        // "Local time" chosen, and the user's choice of "UTC" is saved as no conversion.
        [Fact]
        public void HpciTimeChoiceMatchesTheConversionToLocalTime()
        {
            var cfg = new iocagx();
            cfg.iocat.TimeSyncConvertToLocal = true;
            using (var page = new TimeSyncControlHpci())
            {
                page.OnSetObject(cfg);
                Assert.True(((RadioButton)page.Controls.Find("rbTimeLocal", true)[0]).Checked);
                ((RadioButton)page.Controls.Find("rbTimeUtc", true)[0]).Checked = true;
                page.OnSaveObject(cfg);
            }
            Assert.False(cfg.iocat.TimeSyncConvertToLocal);
        }
    }
}
