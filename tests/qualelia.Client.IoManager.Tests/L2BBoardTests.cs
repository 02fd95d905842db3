using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class L2BBoardTests
{
    // An L2B interface added to the configuration is a PCI board; its node opens the L2B board page (iomjw), which
    // offers the interrupt modes without "clear ints": its second entry writes the third mode to the board.
    [Fact]
    public void L2BInterfaceOpensItsBoardPageWithoutClearInts()
    {
        ApplyOnPage<iomjw>(PcInterfaceType.L2B, page =>
        {
            var modes = Find<ComboBox>(page, "cbIntMode");
            Assert.Equal(2, modes.Items.Count);
            var board = (iocarl)typeof(iomiy).GetField("board", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            Assert.Equal(PcInterfaceType.L2B, board.iokf);
            modes.SelectedIndex = 0;
            Assert.Equal(iocaha.ioem, board.ioif);
            modes.SelectedIndex = 1;
            Assert.Equal(iocaha.ioep, board.ioif);
        });
    }
}
