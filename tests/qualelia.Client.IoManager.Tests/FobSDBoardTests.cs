using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class FobSDBoardTests
{
    // A FOB-SD interface added to the configuration is a PCI board; its node opens the FOB-SD board page (iomjf),
    // which offers two interrupt modes: the second entry writes the third mode to the board.
    [Fact]
    public void FobSDInterfaceOpensItsBoardPageWithTwoInterruptModes()
    {
        ApplyOnPage<iomjf>(PcInterfaceType.FobSD, page =>
        {
            var modes = Find<ComboBox>(page, "cbIntMode");
            Assert.Equal(2, modes.Items.Count);
            var board = (iocarl)typeof(iomiy).GetField("board", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            Assert.Equal(PcInterfaceType.FobSD, board.iokf);
            modes.SelectedIndex = 0;
            Assert.Equal(iocaha.ioem, board.ioif);
            modes.SelectedIndex = 1;
            Assert.Equal(iocaha.ioep, board.ioif);
        });
    }
}
