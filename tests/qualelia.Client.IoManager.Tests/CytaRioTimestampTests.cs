using System.Linq;
using System.Windows.Forms;
using cytaRio;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class CytaRioTimestampTests
    {
        // The time sync page offers the cytaRio timestamp source: choosing it shows its page (the clock
        // control and the restart switch) in the panel, and Apply stores the source and the switch.
        [Fact]
        public void CytaRioTimestampPageStoresTheSourceAndRestartSwitch()
        {
            iocagx saved = WindowPages.ApplyOnPage<TimeSyncControl>("Time", page =>
            {
                var mode = WindowPages.Find<ComboBox>(page, "cbTimeSyncMode");
                mode.SelectedItem = mode.Items.Cast<object>().Single(i => i.ToString() == "cytaRio timestamp");
                var shown = Assert.IsType<TimeSyncControlCytaRioTimestamp>(WindowPages.Find<Panel>(page, "pnlSettings").Controls[0]);
                Assert.Equal(cytaRio.Res.TimeSyncNone, WindowPages.Find<TextBox>(shown, "tbModule").Text);
                WindowPages.Find<CheckBox>(shown, "ckRestart").Checked = true;
            });
            Assert.Equal(TimeSyncMode.CytaRioTimestamp, saved.TimeSyncMode);
            Assert.True(saved.iocaz);
        }
    }
}
