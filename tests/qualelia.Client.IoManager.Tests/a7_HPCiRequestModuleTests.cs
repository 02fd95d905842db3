using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an HPCi request module (ModuleType.HPCiRequest) the HPCi module page; its "Select
// symbols" link opens the HPCi symbol browser on the local address book (toc.ini and its signal lists), and the
// signals added there address the free signals of their kind, which the configuration the window applies keeps.
public class a7_HPCiRequestModuleTests
{
    [Fact]
    public void SignalsAddedInTheBrowserAddressTheFreeSignalsOfTheirKind()
    {
        iocagx config = ApplyOnPage<iomvt>(PcInterfaceType.HPCiRequest, ModuleType.HPCiRequest, "Boiler", page =>
        {
            // the page checked the address book against the server when it was shown; the local copy is put there now
            string folder = (string)typeof(iocaay).GetField("iock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(qualelia.HD.PlugIn.iomvk.ioma);
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "toc.ini"), new[] { "[Epchs]", @"Unit1\Boiler\Fast=unit1.tsv" });
            File.WriteAllLines(Path.Combine(folder, "unit1.tsv"), new[]
            {
                "Name\tType\tComment1\tComment2\tKName\tKKName\tSName\tAddress",
                "10LAB01CP001\tFloat\tFeed pressure\t\t10LAB\t01CP001\tXQ01\t100",
                "10LAB01CP002\tFloat\tFeed pressure 2\t\t10LAB\t01CP002\tXQ01\t101",
                "10LAB01AA001\tBool\tFeed valve open\t\t10LAB\t01AA001\tXB01\t200",
            });
            try
            {
                LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
                HPCiSymbolBrowser browser = page.eci();
                Assert.True(browser.Visible);
                Assert.Equal("10LAB01CP000", browser.Symbol);

                browser.Symbol = "10LAB01CP002";
                Assert.Equal("Feed pressure 2", Find<TextBox>(browser, "tbComment1").Text);
                Find<CheckBox>(browser, "ckUseComment").Checked = true;
                Find<Button>(browser, "btOK").PerformClick();
                browser.Symbol = "10LAB01AA001";
                Find<Button>(browser, "btOK").PerformClick();
                Find<Button>(browser, "btCancel").PerformClick();
                Assert.False(browser.Visible);
            }
            finally
            {
                File.Delete(Path.Combine(folder, "toc.ini"));
                File.Delete(Path.Combine(folder, "unit1.tsv"));
            }
        }, (itf, module) =>
        {
            ((iocabo)module).NrAnalogSignals = 2;
            ((iocabo)module).NrDigitalSignals = 1;
            ((iocabq)module.Links[0].iocag[0]).HPCiSymbol = "10LAB01CP000";
        });
        iocalv saved = config.ioccm.OfType<iocabo>().Single();
        Assert.Equal(new[] { "10LAB01CP000", "10LAB01CP002" }, saved.Links[0].iocag.Cast<iocabq>().Select(s => s.HPCiSymbol));
        Assert.Equal("Feed pressure 2", saved.Links[0].iocag[1].Comment1);
        Assert.Equal("10LAB01AA001", ((iocabs)saved.Links[0].iocah.Single()).HPCiSymbol);
    }
}
