using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class ScramnetTests
{
    // A Scramnet card's node opens its page; the swap mode chosen there reaches the server's I/O configuration
    // with Apply.
    [Fact]
    public void TheChosenSwapModeIsStored()
    {
        iocagx config = ApplyOnPage<qualelia.DiagnosticPages.ScramnetInterfaceControl>(PcInterfaceType.Scramnet, page =>
        {
            ComboBox swap = Find<ComboBox>(page, "cbSwapMode");
            Assert.Equal(0, swap.SelectedIndex);
            swap.SelectedIndex = 2;
        });
        Assert.Equal(2, ((PciState)config.iocd.Single(i => i.iokf == PcInterfaceType.Scramnet)).SwapMode);
    }
}
