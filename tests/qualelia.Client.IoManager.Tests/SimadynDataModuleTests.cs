using System.Linq;
using qualelia.Client.IoManager.Simadyn;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Simadyn data module (ModuleType.SimadynData) the Simadyn data module page: it shows
// no module tab, and the help topic of its signal grid's layout tells a module of several links apart.
public class SimadynDataModuleTests
{
    [Fact]
    public void AModuleOfSeveralLinksGetsItsOwnGridLayout()
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(ModuleType.SimadynData);
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new iocbap[] { new iocbap { SignalNr = 0, Name = "Speed", Active = true } };
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<SDDataModuleControl>(window.iomao(link).iopc());
            page.iomax(module.ioce(link), module);
            Assert.DoesNotContain(Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>(), t => t.Name == "modTab");

            var single = new iomcm();
            page.iomdd.LayoutNeeded(single, iocahb.Input, true);
            module.Links = new[] { link, new iocals() };
            var several = new iomcm();
            page.iomdd.LayoutNeeded(several, iocahb.Input, true);

            Assert.Equal("SimadynData.Analog", single.wt);
            Assert.Equal("SimadynData.Analog.MultiLinks", several.wt);
        }
    }
}
