using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class MmcRequestTests
{
    // An MMC request interface's node opens its page (iomwr); the port, time-out, address book and dead CPU
    // handling entered there reach the server's I/O configuration with Apply and are read back.
    [Fact]
    public void MmcSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<qualelia.Client.iomwr>(PcInterfaceType.MmcRequest, page =>
        {
            Find<CheckBox>(page, "ckActive").Checked = true;
            Find<NumericUpDown>(page, "spPortNr").Value = 4711;
            Find<NumericUpDown>(page, "spTimeout").Value = 30;
            Find<TextBox>(page, "tbPath").Text = @"\\acq\mmc\books";
            Find<CheckBox>(page, "ckIgnore").Checked = true;
        });
        var mmc = ((iocakh)config.iocd.Single(i => i.iokf == PcInterfaceType.MmcRequest)).ioca;
        Assert.True(mmc.Active);
        Assert.Equal(4711, mmc.PortNr);
        Assert.Equal(30, mmc.Timeout);
        Assert.Equal(@"\\acq\mmc\books", mmc.AddressbookPath);
        Assert.True(mmc.IgnoreSignalsOnDeadCpus);
    }

    // The page's overview panel marks a master invalidated by hand with an icon and leaves the tile of a
    // plain master without one.
    [Fact]
    public void OverviewMarksTheHandInvalidatedMasterOnly()
    {
        using (var panel = new qualelia.MMC.iomwp(null))
        {
            panel.ioqf(new object[] { new qualelia.CMmcInfo { VeInfos = new[] {
                new qualelia.CMmcVeInfo("A", qualelia.HPCiCPUStatusEnum.Master),
                new qualelia.CMmcVeInfo("B", qualelia.HPCiCPUStatusEnum.MasterInvalidManual) } } });
            var tiles = panel.Controls.OfType<lorderel.iomaa>().Single();
            Assert.Null(tiles.info[0].extra);
            Assert.NotNull(tiles.info[1].extra);
        }
    }
}
