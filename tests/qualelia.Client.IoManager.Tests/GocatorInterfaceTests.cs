using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.Gocator;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class GocatorInterfaceTests
{
    // A Gocator interface's node opens its page; the options set there reach the server's I/O configuration
    // with Apply.
    [Fact]
    public void TheOptionsAreStored()
    {
        iocagx config = ApplyOnPage<GocatorInterfaceControl>(PcInterfaceType.ROHM_Gocator, page =>
        {
            Find<CheckBox>(page, "ckClear").Checked = true;
        });
        var gocator = (GocatorInterfaceSettings)config.iocd.Single(i => i.iokf == PcInterfaceType.ROHM_Gocator);
        Assert.True(gocator.Clear);
        Assert.False(gocator.AllowInaccessible);
    }
}
