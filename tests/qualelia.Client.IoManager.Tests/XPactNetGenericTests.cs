using System.Linq;
using qualelia.IoConfiguration;
using Xunit;

// The X-Pact interface as the readable interface group node names it (XPactNetGeneric): the configuration keeps
// it as the X-Pact database interface and its node opens the X-Pact database page.
public class XPactNetGenericTests
{
    [Fact]
    public void TheNetGenericInterfaceGetsTheXPactPage()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg itf = config.iocad(new PhysId(PcInterfaceType.XPactNetGeneric, 0));
            Assert.IsType<iocbko>(itf);
            Assert.IsType<iomty>(window.iomao(itf).iopc());
        }
    }
}
