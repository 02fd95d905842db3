using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class ReflectiveMemoryTests
{
    // A reflective memory board's node opens its page; the offset check, forced alignment and greatest length set there reach
    // the server's I/O configuration with Apply and are read back.
    [Fact]
    public void BoardSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<iomla>(PcInterfaceType.ReflMem, page =>
        {
            Find<CheckBox>(page, "ckOffsetCheck").Checked = true;
            Find<CheckBox>(page, "ckForceAlignment").Checked = true;
            Find<NumericUpDown>(page, "spMaxLength").Value = 2048;
        });
        var board = (iocayb)config.iocd.Single(i => i.iokf == PcInterfaceType.ReflMem);
        Assert.True(board.iocec);
        Assert.True(board.ioca);
        Assert.Equal(2048 * 1024, config.iocbl("RM_MaxLen").ioce);
    }
}
