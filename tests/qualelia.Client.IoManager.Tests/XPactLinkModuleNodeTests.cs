using System.Linq;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // An X-Pact link module (ModuleType.XPactLink, an iocbkr) whose link sits at the interface position of board link 1
    // of the configuration CFG1, as the X-Pact configuration import places it, with a tag's symbol in the configuration:
    // under the X-Pact interface the tree shows CFG1, its board and the module's link, and the link's node opens the
    // X-Pact link module page (iomtz) whose analog grid lists that tag.
    public class XPactLinkModuleNodeTests
    {
        [Fact]
        public void TheLinkModulesNodeOpensTheXPactLinkModulePageWithItsTag()
        {
            ApplyOnPage<iomtz>(
                config =>
                {
                    var itf = config.iocad(new PhysId(PcInterfaceType.XPact, 0));
                    var module = (iocbkr)config.iocab(ModuleType.XPactLink);
                    module.Name = "Press1Link";
                    iocals link = module.Links[0];
                    ((iocbks)link.iocag[4]).Symbol = "Press1.Hydraulic.Pressure";
                    itf.ioca(0).iocac(link, 0);
                    config.iocz(module);
                },
                window =>
                {
                    // the project loaded from the X-Pact databases (the interface page's Load)
                    var itf = (iocbko)window.IoConfig.iocd.Single(i => i.iokf == PcInterfaceType.XPact);
                    var configuration = new CXPactConfiguration { Name = "CFG1" };
                    var board = new CXPactBoard { Name = "Board2", SlotNr = 2, Configuration = configuration };
                    board.Links.Add(new CXPactLink { LinkNr = 1, InterfacePos = 0, Board = board });
                    configuration.Boards.Add(board);
                    itf.ioca(new CXPactProject { Configurations = { configuration } });
                    window.iomcj(itf, false);
                    return Nodes(Find<Crownwood.DotNetMagic.Controls.TreeControl>(window).Nodes).First(n => n.Text.EndsWith("Press1Link"));
                },
                page =>
                {
                    Assert.NotNull(page);
                    Assert.True(page.IsXPact);
                    iocbks tag = All(page).OfType<z>().Select(grid => grid.TheGridView)
                        .SelectMany(view => Enumerable.Range(0, view.DataRowCount).Select(i => view.GetRow(i))).OfType<iocbks>()
                        .Single(t => t.Symbol.Length != 0);
                    Assert.Equal("Press1.Hydraulic.Pressure", tag.Symbol);
                    Assert.Equal(4, tag.SignalNr);
                });
        }
    }
}
