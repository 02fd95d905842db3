using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class DaqBoxTests
{
    // A DAQ box interface (DAQC) is an iocacn; its node opens the DAQ box page (iomagi). Taking the box out of use
    // there and applying stores the interface as not in use.
    [Fact]
    public void DaqBoxTakenOutOfUseOnItsPageIsStoredSo()
    {
        iocagx applied = ApplyOnPage<iomagi>(PcInterfaceType.DAQC, page =>
        {
            var inUse = Find<CheckBox>(page, "ckInuse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        iocarg box = applied.iocf(new PhysId(PcInterfaceType.DAQC, 0));
        Assert.IsType<iocacn>(box);
        Assert.False(box.iogu);
    }
}
