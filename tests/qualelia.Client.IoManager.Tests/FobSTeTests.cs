using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class FobSTeTests
{
    // A FOB-SDe/TDCe board's node opens its page; the interrupt mode chosen there and taking the board out of use
    // reach the server's I/O configuration with Apply.
    [Fact]
    public void TheInterruptModeAndUseAreStored()
    {
        iocagx config = ApplyOnPage<qualelia.Controls.FobSTeInterfaceControl>(PcInterfaceType.FobST, page =>
        {
            ComboBox modes = Find<ComboBox>(page, "cbIntMode");
            Assert.Equal(1, modes.SelectedIndex);
            modes.SelectedIndex = 0;
            CheckBox inUse = Find<CheckBox>(page, "ckInuse");
            Assert.True(inUse.Checked);
            inUse.Checked = false;
        });
        var board = (iocarl)config.iocd.Single(i => i.iokf == PcInterfaceType.FobST);
        Assert.Equal(iocaha.ioem, board.ioif);
        Assert.False(board.iogu);
    }
}
