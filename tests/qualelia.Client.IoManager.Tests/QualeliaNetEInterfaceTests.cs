using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class QualeliaNetEInterfaceTests
{
    // A qualeliaNetE interface's node opens its page; the connection options chosen there reach the server's
    // I/O configuration with Apply.
    [Fact]
    public void TheConnectionOptionsAreStored()
    {
        iocagx config = ApplyOnPage<qualelia.Utility.iomaqr>(PcInterfaceType.QualeliaNetE, page =>
        {
            CheckBox clear = Find<CheckBox>(page, "ckNoDataClearValues");
            Assert.False(clear.Checked);
            clear.Checked = true;
            Find<CheckBox>(page, "ckStopOnBrokenConn").Checked = true;
        });
        var itf = (iocig)config.iocd.Single(i => i.iokf == PcInterfaceType.QualeliaNetE);
        Assert.True(itf.iocad);
        Assert.True(itf.iocae);
    }
}
