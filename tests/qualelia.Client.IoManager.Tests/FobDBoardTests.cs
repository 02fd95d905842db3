using System.Linq;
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

    // A board with more than the 11 regions whose view positions are kept shows region 11 in the hex tab from its
    // start (setting up its requests threw IndexOutOfRangeException).
    [Fact]
    public void FobDBoardHexTabShowsARegionPastTheEleventh()
    {
        ApplyOnPage<iomaij>(PcInterfaceType.HD, page =>
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            ((iocwr)typeof(iomaij).GetField("cqj", flags).GetValue(page)).ioch = Enumerable.Repeat(4096, 12).ToArray();
            typeof(iomaij).GetMethod("SetMemRegionCount", flags).Invoke(page, new object[] { 12 });
            Find<ComboBox>(page, "cbMemRegion").SelectedIndex = 11;
            var tabs = (Crownwood.DotNetMagic.Controls.TabControl)typeof(iomaij).GetField("tabControl1", flags).GetValue(page);
            tabs.SelectedTab = (Crownwood.DotNetMagic.Controls.TabPage)typeof(iomaij).GetField("tabHex", flags).GetValue(page);
            var provider = new qualelia.Client.IoManager.Tests.LinkDiagnoseProvider();
            typeof(iomaij).GetMethod("SetupDiagnoseRequests", flags).Invoke(page, new object[] { provider });
            Assert.Equal(11, new PhysId((uint)provider.Requests[0].Id).Position);
            Assert.Equal(0, provider.Requests[0].Offset);
            tabs.SelectedIndex = 0;
        });
    }

    // Applying while the hex tab is shown opens the board again, now without known memory regions; the emptied
    // region list no longer sets up a hex view for region -1 (it threw IndexOutOfRangeException).
    [Fact]
    public void FobDBoardAppliedOnItsHexTabOpensAgainWithoutRegions()
    {
        ApplyOnPage<iomaij>(PcInterfaceType.HD, page =>
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            ((iocwr)typeof(iomaij).GetField("cqj", flags).GetValue(page)).ioch = new[] { 4096 };
            typeof(iomaij).GetMethod("SetMemRegionCount", flags).Invoke(page, new object[] { 1 });
            var tabs = (Crownwood.DotNetMagic.Controls.TabControl)typeof(iomaij).GetField("tabControl1", flags).GetValue(page);
            tabs.SelectedTab = (Crownwood.DotNetMagic.Controls.TabPage)typeof(iomaij).GetField("tabHex", flags).GetValue(page);
        });
    }
}
