using qualelia.IoConfiguration;
using Xunit;

// The node of an IEC 61850 sampled-values analyzer interface opens its connections page; the configuration keeps
// the interface as the kind the page reads (iocis).
public class Iec61850SVTests
{
    [Fact]
    public void TheSampledValuesInterfaceGetsItsPage()
    {
        using (iomjp window = new iomjp())
        {
            iocarg itf = new iocagx().iocad(new PhysId(PcInterfaceType.iec61850SVAnalyzer, 0));
            Assert.IsType<iocis>(itf);
            Assert.IsType<Iec61850SVInterfaceControl>(window.iomao(itf).iopc());
        }
    }
}
