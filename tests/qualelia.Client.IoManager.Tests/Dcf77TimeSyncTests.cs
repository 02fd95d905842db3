using System.IO;
using System.Windows.Forms;
using cytaRio;
using qualelia.IoConfiguration;
using Xunit;

public class Dcf77TimeSyncTests
{
    // The DCF77 clock settings of a configuration as the time sync page edits them: the page shows
    // what the file holds, the user picks "UTC with daylight saving time" for input 1, and saving
    // writes the page back into the configuration, which is written to a file and read again.
    // Input 2's stored level 2 (not a level the page offers) shows as active high and is saved as 1.
    [Fact]
    public void Dcf77SettingsAreShownEditedAndSaved()
    {
        string dir = Path.Combine(Path.GetTempPath(), "s4dcf" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string path = Path.Combine(dir, "a.io"), copy = Path.Combine(dir, "b.io");
            File.WriteAllText(path, "<IoConfiguration Version=\"1\" Name=\"Line 1\"><Settings><TimeSync PTPMaster=\"0\">" +
                "<DCF77 Signal=\"\" Level=\"0\" TimeBase=\"0\" SummerTime=\"0\" />" +
                "<DCF77 Signal=\"\" Level=\"2\" TimeBase=\"1\" SummerTime=\"0\" /></TimeSync></Settings></IoConfiguration>");
            iocagx cfg = iocagx.iocbu(path);

            using (var form = new Form())
            using (var page = new TimeSyncControlDcf77())
            {
                form.Controls.Add(page);
                page.OnSetObject(cfg);
                var mode1 = (ComboBox)page.Controls.Find("cbTimeMode1", true)[0];
                var mode2 = (ComboBox)page.Controls.Find("cbTimeMode2", true)[0];
                var level2 = (ComboBox)page.Controls.Find("cbDCF2Pol", true)[0];
                Assert.Equal(0, mode1.SelectedIndex);
                Assert.Equal(1, mode2.SelectedIndex);
                Assert.Equal(1, level2.SelectedIndex);

                mode1.SelectedIndex = 2;
                page.OnSaveObject(cfg);
            }
            cfg.iocbo(copy, true);

            TimeSyncSettings t = iocagx.iocbu(copy).Data.TimeSync;
            Assert.True(t.DCF77WithTimeBase[0]);
            Assert.True(t.DCF77UseSummerTime[0]);
            Assert.Equal(1, t.DCF77ActiveLvl[1]);
            Assert.False(t.HasDCF77Signal(0));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
