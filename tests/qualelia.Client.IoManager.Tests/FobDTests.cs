using qualelia.IoConfiguration;
using Xunit;

// The FobD board under the readable interface group node's name FobD: the configuration keeps it as the FobD
// board (iocwr) and its node opens the FobD board page, as the HD interface does.
public class FobDTests
{
    [Fact]
    public void TheFobDInterfaceGetsTheBoardPage()
    {
        using (iomjp window = new iomjp())
        {
            iocarg itf = new iocagx().iocad(new PhysId(PcInterfaceType.FobD, 0));
            Assert.IsType<iocwr>(itf);
            Assert.IsType<iomaij>(window.iomao(itf).iopc());
        }
    }
}
