using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Sigmatek module (ModuleType.Sigmatek, made as SigmatekModule) the Sigmatek module
// page (iomxt): the controller's address typed on its Connection tab (iomxv) and a symbol picked in its symbol form
// (the Sigmatek symbol browser) go into the module when the page is left and stay in the saved configuration; the
// Symbol cells of its grids open the symbol form for their row (SigmatekSymbolGridEditor).
public class SigmatekModuleTests
{
    [Fact]
    public void TheConnectionAndAPickedSymbolAreKeptInTheModule()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<SigmatekModule>(config.iocab(ModuleType.Sigmatek));
        module.ioca.IpAddress = "10.0.0.7";
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new iocbac { SignalNr = 0, Name = "Speed" }, new iocbac { SignalNr = 1, Name = "Torque" } };
        string copy = Path.GetTempFileName();
        try
        {
            using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                var page = Assert.IsType<iomxt>(window.iomao(link).iopc());
                window.Controls.Add(page);
                ((iomid)page).iomax(module.ioce(link), module);
                Application.DoEvents();
                Assert.All(All(page).OfType<z>(), grid => Assert.Equal("SigmatekSymbolGridEditor", grid.iomb.Columns["Symbol"].ColumnEdit.Name));
                TextBox address = Find<TextBox>(page, "tbAddress");
                Assert.Equal("10.0.0.7", address.Text);
                address.Text = "10.0.0.8";
                Find<NumericUpDown>(page, "spPort").Value = 1300;
                page.GetSymbolForm();
                Assert.True(((iomzy)page).ioql(new ioczm(null, "Motor.Speed") { ioce = "REAL" }, false));
                ((iomid)page).iomay();
            }
            Assert.Equal(("10.0.0.8", 1300), (module.ioca.IpAddress, module.ioca.PortNr));
            Assert.Equal("Motor.Speed", ((iocbac)link.iocag[0]).Symbol);
            config.iocbo(copy, true);
            var saved = Assert.IsType<SigmatekModule>(iocagx.iocbu(copy).ioccm.Single());
            Assert.Equal(("10.0.0.8", 1300), (saved.ioca.IpAddress, saved.ioca.PortNr));
            Assert.Equal(new[] { "Motor.Speed", "" }, saved.Links[0].iocag.Cast<iocbac>().Select(s => s.Symbol));
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
