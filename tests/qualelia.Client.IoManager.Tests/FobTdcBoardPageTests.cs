using System.Reflection;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class FobTdcBoardPageTests
{
    // The FOBTDC-PCI board page (iomji) shows its board like the FobF page it derives from, but with its own
    // LED layout (one row of three LEDs) instead of the FobF rows.
    [Fact]
    public void TdcBoardPageLaysOutItsOwnLeds()
    {
        var board = new iocarl(new iocagx(), new PhysId(PcInterfaceType.FobTDC, 0), 0, 0);
        using (var page = new jallaNex.iomji())
        {
            page.iomax(board, board);
            var rows = (int[])typeof(iomiy).GetField("ledRows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            Assert.Equal(new[] { 65 }, rows);
        }
    }
}
