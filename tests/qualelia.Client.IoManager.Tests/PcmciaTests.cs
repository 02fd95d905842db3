using qualelia;
using qualelia.IoConfiguration;
using Xunit;

// The node of a PCMCIA card opens the card's page.
public class PcmciaTests
{
    [Fact]
    public void APcmciaCardGetsItsPage()
    {
        using (iomjp window = new iomjp())
        {
            iocarg card = new iocagx().iocad(new PhysId(PcInterfaceType.Pcmcia, 0));
            Assert.IsType<PcmciaInterfaceControl>(window.iomao(card).iopc());
        }
    }
}
