using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class FobDBoardTests
{
    // An HD (FobD) interface is a FobD board (iocwr); its node opens the FobD board page (iomaij). Taking the board
    // out of use there and applying stores the interface as not in use.
    [Fact]
    public void FobDBoardTakenOutOfUseOnItsPageIsStoredSo()
    {
        iocagx applied = ApplyOnPage<iomaij>(PcInterfaceType.HD, page =>
        {
            var inUse = Find<CheckBox>(page, "ckInuse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        iocarg board = applied.iocf(new PhysId(PcInterfaceType.HD, 0));
        Assert.IsType<iocwr>(board);
        Assert.False(board.iogu);
    }
}
