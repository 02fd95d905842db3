using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an MMS module (ModuleType.Mms, made as ioclo) the MMS module page: the server address
// typed on its Connection tab is the module's when the page is left, a variable picked in the MMS symbol browser
// addresses the first free analog signal, and both stay in the saved configuration.
public class w3b_MmsModuleTests
{
    [Fact]
    public void TheConnectionAddressAndAPickedVariableAreKeptInTheModule()
    {
        iocagx config = new iocagx();
        ioclo module = Assert.IsType<ioclo>(config.iocab(ModuleType.Mms));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new ioclp { SignalNr = 0, Name = "Temp" }, new ioclp { SignalNr = 1 } };
        link.iocah = new[] { new ioclp { SignalNr = 0, Digital = true } };
        using (iomjp window = new iomjp())
        {
            var page = Assert.IsType<MmsModuleControl>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);

            Find<TextBox>(page, "tbAddress").Text = "10.0.0.9";
            Assert.True(page.AssignSymbol(new ioclz(new ioclu(null, "LD1"), "MMXU1$MX$TotW") { iocz = qualelia.DataType.Float }, false));
            ((iomid)page).iomay();
        }
        Assert.Equal("10.0.0.9", module.iocb.IpAddress);

        string copy = Path.GetTempFileName();
        try
        {
            config.iocbo(copy, true);
            ioclo saved = Assert.IsType<ioclo>(iocagx.iocbu(copy).ioccm[0]);
            Assert.Equal("10.0.0.9", saved.iocb.IpAddress);
            Assert.Equal("LD1/MMXU1$MX$TotW", Assert.IsType<ioclp>(saved.Links[0].iocag[0]).Symbol);
            Assert.Equal("", Assert.IsType<ioclp>(saved.Links[0].iocag[1]).Symbol);
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
