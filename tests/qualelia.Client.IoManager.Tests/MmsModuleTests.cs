using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Dialogs;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an MMS module (ModuleType.Mms, made as ioclo) the MMS module page: the server address
// typed on its Connection tab is the module's when the page is left; "Select symbols" opens the MMS symbol browser on
// the address book of that server, and a variable added there addresses the first free analog signal; both stay in
// the saved configuration.
public class MmsModuleTests
{
    [Fact]
    public void TheConnectionAddressAndAVariableAddedInTheBrowserAreKeptInTheModule()
    {
        // The server's address books (its folder MMS) are downloaded into the client's when the page opens.
        string books = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MMS");
        Directory.CreateDirectory(books);
        string book = Path.Combine(books, "10.0.0.9.adr");
        File.WriteAllLines(book, new[] { "LD1/MMXU1$MX$TotW\tFLOAT32", "LD1/XCBR1$ST$Pos\tBOOLEAN" });
        iocagx config = new iocagx();
        ioclo module = Assert.IsType<ioclo>(config.iocab(ModuleType.Mms));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new ioclp { SignalNr = 0, Name = "Temp" }, new ioclp { SignalNr = 1 } };
        link.iocah = new[] { new ioclp { SignalNr = 0, Digital = true } };
        string copy = Path.GetTempFileName();
        try
        {
            using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                var page = Assert.IsType<MmsModuleControl>(window.iomao(link).iopc());
                window.Controls.Add(page);
                ((iomid)page).iomax(module.ioce(link), module);
                Find<TextBox>(page, "tbAddress").Text = "10.0.0.9";
                ((iomid)page).iomay();
                Assert.Equal("10.0.0.9", module.iocb.IpAddress);

                ((iomid)page).iomax(module.ioce(link), module);
                LinkLabel select = Find<LinkLabel>(page, "linkEditSymbols");
                Assert.True(select.Enabled);
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { System.EventArgs.Empty });
                Application.DoEvents();
                MmsSymbolBrowser browser = window.OwnedForms.OfType<MmsSymbolBrowser>().Single();
                browser.SymbolName = "LD1/MMXU1$MX$TotW";
                Find<Button>(browser, "btOK").PerformClick();
                ((iomid)page).iomay();
            }
            config.iocbo(copy, true);
            ioclo saved = Assert.IsType<ioclo>(iocagx.iocbu(copy).ioccm[0]);
            Assert.Equal("10.0.0.9", saved.iocb.IpAddress);
            Assert.Equal("LD1/MMXU1$MX$TotW", Assert.IsType<ioclp>(saved.Links[0].iocag[0]).Symbol);
            Assert.Equal("", Assert.IsType<ioclp>(saved.Links[0].iocag[1]).Symbol);
        }
        finally
        {
            File.Delete(copy);
            File.Delete(book);
        }
    }
}
