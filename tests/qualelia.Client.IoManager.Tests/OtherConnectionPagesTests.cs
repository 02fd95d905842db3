using qualelia.IoConfiguration;
using Xunit;

public class OtherConnectionPagesTests
{
    // The S7 rack/slot page shows a stored rack and slot within its spinners' range 0..255 and
    // writes what is shown back into the connection.
    [Fact]
    public void RackSlotPageClampsStoredNumbersAndWritesThemBack()
    {
        using (var page = new iomadw())
        {
            var config = new CS7PCCPConfig(false, S7CPUType.S7_300_400) { RackNr = 300, SlotNr = -4 };
            page.iosh(config);
            var stored = new CS7PCCPConfig(false, S7CPUType.S7_300_400);
            page.iosi(stored);
            Assert.Equal(255, stored.RackNr);
            Assert.Equal(0, stored.SlotNr);
        }
    }

    // The MySQL source panel falls back to MySQL's port 3306 (and shows it) when the port box holds no number.
    [Fact]
    public void MySqlPanelFallsBackToTheDefaultPort()
    {
        using (var panel = new iomdb())
        {
            panel.Port = 3307;
            Assert.Equal(3307, panel.Port);
            var box = (System.Windows.Forms.TextBox)typeof(iomdb).GetField("txtPort",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
            box.Text = "port";
            Assert.Equal(3306, panel.Port);
            Assert.Equal("3306", box.Text);
        }
    }
}
