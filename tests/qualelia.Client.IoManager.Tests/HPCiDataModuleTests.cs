using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.HPCi;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class HPCiDataModuleTests
{
    // An HPCi data module (ModuleType.HPCiData) gets the HPCi data module page; shown, the page lists the
    // module's analog signals on its data interfaces tab and leaves out the statistics tab while the module
    // has no digital signal.
    [Fact]
    public void TheDataInterfacesOfTheModuleAreListed()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocalv module = config.iocab(ModuleType.HPCiData);
            config.iocz(module);
            iocals link = module.Links[0];
            link.iocag = new iocbap[] { new iocabq { SignalNr = 0, Name = "Speed", HPCiSymbol = @"cpu1\speed" } };

            var page = Assert.IsType<HPCiDataModuleControl>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);

            HPCiSignalListControl shown = All(page).OfType<HPCiSignalListControl>().Single();
            ListViewItem row = Find<ListView>(shown).Items.Cast<ListViewItem>().Single();
            Assert.Equal("Speed", row.SubItems[1].Text);
            Assert.Equal(@"cpu1\speed", row.SubItems[2].Text);
        }
    }
}
