using System.Linq;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

// A module on a PcLink interface that is no symbol module: its node opens the PcLink module page, whose
// digital page holds the data transfer grid in place of the binary signal grid.
public class PcLinkModuleTests
{
    [Fact]
    public void APcLinkModuleGetsThePcLinkPageWithItsDataTransferGrid()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg pcLink = new iocarg(config, new PhysId(PcInterfaceType.PcLink, 0), 1, 0);
            iocalv module = config.iocab(ModuleType.GenericModule);
            config.iocz(module);
            pcLink.iocac(module.Links[0]);

            var page = Assert.IsType<qualelia.Manager.iomve>(window.iomao(module.Links[0]).iopc());
            Assert.IsType<iombw>(page.iomde);
            Assert.Same(page.iomde, Assert.Single(All(page).OfType<z>(), g => g.Parent.Name == "digitalPage"));
        }
    }
}
