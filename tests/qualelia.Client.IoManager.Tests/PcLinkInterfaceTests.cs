using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class PcLinkInterfaceTests
{
    // A PcLink card's node opens its page; making the card active with a drop number and depth there reaches
    // the server's I/O configuration with Apply (a passive card keeps drop 0, depth 0).
    [Fact]
    public void AnActiveCardsDropIsStored()
    {
        iocagx config = ApplyOnPage<PcLinkInterfaceControl>(PcInterfaceType.PcLink, page =>
        {
            Assert.True(Find<RadioButton>(page, "rbPassive").Checked);
            Find<RadioButton>(page, "rbActive").Checked = true;
            Find<NumericUpDown>(page, "spDropNr").Value = 5;
            Find<NumericUpDown>(page, "spDropDepth").Value = 3;
        });
        var card = (IoPcLinkManager)config.iocd.Single(i => i.iokf == PcInterfaceType.PcLink);
        Assert.True(card.IsActive);
        Assert.Equal(5, card.DropNr);
        Assert.Equal(3, card.DropDepth);
    }
}
