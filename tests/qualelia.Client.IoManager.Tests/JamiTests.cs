using System.Linq;
using qualelia;
using qualelia.Devices.JAMI.Gui;
using qualelia.IoConfiguration;
using Xunit;

public class JamiTests
{
    // The node of a JAMI interface opens its diagnostic page (stations, scan blocks, memory), which keeps no settings.
    [Fact]
    public void AJamiInterfaceGetsItsPage()
    {
        using (iomjp window = new iomjp())
        {
            iocarg jami = new iocagx().iocad(new PhysId(PcInterfaceType.Jami, 0));
            Assert.IsType<JamiInterfaceControl>(window.iomao(jami).iopc());
        }
    }
}
