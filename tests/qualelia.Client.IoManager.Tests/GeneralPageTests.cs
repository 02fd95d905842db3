using System.Reflection;
using System.Windows.Forms;
using qualelia.Server.Host;
using Xunit;

public class GeneralPageTests
{
    // The general page (iomjj) shows the slow interval in steps of the configuration's step (ioccq) and sets a new one
    // that every module's time base still fits (iomep).
    [Fact]
    public void SlowIntervalSetOnThePageReachesTheConfiguration()
    {
        var config = new iocagx { ioccn = 20000, ioccr = 10000, ioccq = 10000, iocdb = 20 };
        config.iocbl("S7ResponseTimeout").ioce = 5;
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var page = new iomjj())
        {
            window.Show();
            page.iomax(config, null);
            var slow = (NumericUpDown)page.Controls.Find("spSlow", true)[0];
            Assert.Equal("2", slow.Text);
            Assert.Equal(1m, slow.Minimum);
            slow.Value = 4;
            typeof(iomjj).GetMethod("spSlow_Validated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { slow, null });
            Assert.Equal(40000, config.ioccn);
            window.Close();
        }
    }
}
