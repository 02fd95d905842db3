using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Codesys module the readable Codesys module page (CodesysAnalyzerModuleControl); its
// "Select symbols" link opens the symbol selection window on the address book of the module's connection, and a
// variable added there goes into the first free signal of its kind, which the configuration the window applies keeps.
public class CodesysModulePageTests
{
    static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(CodesysModulePageTests).Assembly.Location), "Data");

    [Fact]
    public void AVariableAddedInTheSelectionWindowTakesTheFirstFreeAnalogSignal()
    {
        IoManagerApp.Instance.CodesysFolder = data;
        iocagx config = ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page =>
        {
            LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
            CodesysSymbolBrowser window = page.FindForm().OwnedForms.OfType<CodesysSymbolBrowser>().Single();
            window.Symbol = "PLC_PRG.aLevel[3]";
            Find<Button>(window, "btOK").PerformClick();
            page.CloseSelectionWindow();
        }, (itf, module) =>
        {
            CCodesysConfig connection = ((CCodesysModuleConfig)module).CodesysConfig;
            connection.Address = "127.0.0.1";
            connection.Port = 1200;
            module.Links[0].iocag = new iocbap[] { new iocbah { Symbol = "PLC_PRG.rTemp", Active = true }, new iocbah { SignalNr = 1 } };
            module.Links[0].iocah = new iocbao[] { new iocbah { Digital = true } };
        });
        var saved = config.ioccm.OfType<CCodesysModuleConfig>().Single(m => m.Name == "Press");
        Assert.Equal(new[] { "PLC_PRG.rTemp", "PLC_PRG.aLevel[3]" }, saved.iocj(iocahb.All, true).Select(s => s.Source));
    }

    // A name typed after a found variable whose folder the book does not have ("MAIN.rTemp") names no variable: the
    // window shows no type for it and Add is off, as for a name in a known folder that has no such variable.
    [Fact]
    public void ANameNotInTheBookClearsTheFoundVariable()
    {
        IoManagerApp.Instance.CodesysFolder = data;
        ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page =>
        {
            LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
            CodesysSymbolBrowser window = page.FindForm().OwnedForms.OfType<CodesysSymbolBrowser>().Single();
            window.Symbol = "PLC_PRG.rTemp";
            Assert.True(Find<Button>(window, "btOK").Enabled);
            window.Symbol = "MAIN.rTemp";
            Assert.Null(window.SelectedSymbol);
            Assert.Equal("", Find<TextBox>(window, "tbDatatype").Text);
            Assert.False(Find<Button>(window, "btOK").Enabled);
            page.CloseSelectionWindow();
        }, (itf, module) =>
        {
            ((CCodesysModuleConfig)module).CodesysConfig.Address = "127.0.0.1";
            ((CCodesysModuleConfig)module).CodesysConfig.Port = 1200;
        });
    }
}
