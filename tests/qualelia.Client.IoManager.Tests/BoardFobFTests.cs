using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class BoardFobFTests
{
    // The FobF board page (iomiy, the board node's page) shows the board's interrupt mode and writes the one chosen.
    [Fact]
    public void BoardPageWritesTheChosenInterruptMode()
    {
        var board = new iocarl(new iocagx(), new PhysId(PcInterfaceType.FobF, 0), 0, 0) { ioif = iocaha.ioem };
        using (var page = new iomiy())
        {
            page.iomax(board, board);
            var modes = (ComboBox)page.Controls.Find("cbIntMode", true)[0];
            Assert.Equal(0, modes.SelectedIndex);
            modes.SelectedIndex = 1;
            Assert.Equal(iocaha.ioen, board.ioif);
        }
    }
}
