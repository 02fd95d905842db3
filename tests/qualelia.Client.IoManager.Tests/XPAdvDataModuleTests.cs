using System.Linq;
using qualelia.Client.IoManager.XPAdv;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

// The main window's tree gives an X-Pact advanced data module (ModuleType.XPAdvData) the X-Pact advanced data
// module page: the data the module reads on an Inputs page, the data it writes on an Outputs page, each page
// only while the module has such data.
public class XPAdvDataModuleTests
{
    [Fact]
    public void TheInputAndOutputDataAreShownOnTheirPages()
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(ModuleType.XPAdvData);
        config.iocz(module);
        iocals input = module.Links[0];
        input.iocag = new iocbap[] { new iocbap { SignalNr = 0, Name = "Speed", Active = true } };
        iocals output = new iocals { iocc = iocahb.Output, iocd = ModuleType.XPAdvData, iocag = new iocbap[] { new iocbap { SignalNr = 0, Name = "Setpoint", Active = true } } };
        module.Links = new[] { input, output };
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<XPAdvDataModuleControl>(window.iomao(input).iopc());
            page.iomax(module.ioce(input), module);
            CTabPage[] tabs = Find<CTabControl>(page).TabPages.Cast<CTabPage>().ToArray();
            Assert.Equal("Speed", ((iocbap)page.iomdd.iomb.GetRow(0)).Name);
            Assert.Equal(1, page.iomdd.iomb.RowCount);
            Assert.Equal("Setpoint", ((iocbap)page.iomde.iomb.GetRow(0)).Name);
            Assert.Contains(tabs, t => t.Title == "Inputs" && t.Controls.Contains(page.iomdd));
            Assert.Contains(tabs, t => t.Title == "Outputs" && t.Controls.Contains(page.iomde));

            // Without output data the Outputs page goes.
            output.iocag = new iocbap[0];
            page.iomax(module.ioce(input), module);
            Assert.DoesNotContain(Find<CTabControl>(page).TabPages.Cast<CTabPage>(), t => t.Title == "Outputs");
        }
    }
}
