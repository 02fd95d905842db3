using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;

// A PcLink symbol module (iocarq: the host and network whose symbols it reads) on a PcLink interface: its node
// opens the PcLink symbol module page.
public class PcLinkSymbolPageTests
{
    [Fact]
    public void APcLinkSymbolModuleGetsThePcLinkSymbolPage()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg pcLink = new iocarg(config, new PhysId(PcInterfaceType.PcLink, 0), 1, 0);
            var module = new iocarq { iogf = "host", iogg = "net" };
            var link = new iocals { iocc = iocahb.Input, iocd = ModuleType.GenericModule };
            typeof(iocals).GetProperty("ioca").SetValue(link, module);
            module.Links = new[] { link };
            config.iocz(module);
            pcLink.iocac(link);

            Assert.IsType<PcLinkSymbolModuleControl>(window.iomao(link).iopc());
        }
    }
}
