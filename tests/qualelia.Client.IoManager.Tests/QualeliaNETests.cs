using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class QualeliaNETests
{
    // An NE card's node opens its page; taking the card out of use there reaches the server's I/O
    // configuration with Apply.
    [Fact]
    public void TakingTheCardOutOfUseIsStored()
    {
        iocagx config = ApplyOnPage<iomaqw>(PcInterfaceType.QualeliaNE, page =>
        {
            CheckBox inUse = Find<CheckBox>(page, "ckInUse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        Assert.False(config.iocd.Single(i => i.iokf == PcInterfaceType.QualeliaNE).iogu);
    }
}
