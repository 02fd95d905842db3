using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class LandScanTests
{
    // A line-scanner interface's node opens its page; the options set there reach the server's I/O
    // configuration with Apply.
    [Fact]
    public void TheOptionsAreStored()
    {
        iocagx config = ApplyOnPage<iomabk>(PcInterfaceType.LandScan, page =>
        {
            Find<CheckBox>(page, "ckAllowInaccessible").Checked = true;
        });
        var landScan = (iocain)config.iocd.Single(i => i.iokf == PcInterfaceType.LandScan);
        Assert.True(landScan.iocbu);
        Assert.False(landScan.ioca);
    }
}
