using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class y6_FobSTeTests
{
    // A FOB-SDe/TDCe board's node opens its page; taking the board out of use there reaches the server's I/O
    // configuration with Apply.
    [Fact]
    public void ABoardTakenOutOfUseIsStored()
    {
        iocagx config = ApplyOnPage<qualelia.Controls.FobSTeInterfaceControl>(PcInterfaceType.FobST, page =>
        {
            CheckBox inUse = Find<CheckBox>(page, "ckInuse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        Assert.False(config.iocd.Single(i => i.iokf == PcInterfaceType.FobST).iogu);
    }
}
