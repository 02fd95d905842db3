using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Sym1SymbolBrowserTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(Sym1SymbolBrowserTests).Assembly.Location), "Data");

        // The modules of Data/SymbolModules.IoConfig.xml: a TwinCAT module (ADS 127.0.0.1.1.1:851) and a
        // Codesys module (127.0.0.1:1200), each with free analog and digital signals.
        static iocalv Module(int index)
        {
            return iocagx.iocbu(Path.Combine(data, "SymbolModules.IoConfig.xml")).ioccm[index];
        }

        // The TwinCAT module's page owns the symbol browser, which lists the address book of the module's
        // ADS connection: the array itself can't be added; an element and a global BOOL picked with Add
        // become the module's next free analog and digital signals.
        [Fact]
        public void TwinCATPickedVariablesBecomeTheModulesSignals()
        {
            TwinCATSymbolProvider.Instance.Folder = data;
            iocbih module = Assert.IsType<iocbih>(Module(0));
            using (var page = new iomTwinCATModulePage())
            using (var browser = new TwinCATSymbolBrowser(page) { Backup = true })
            {
                page.iomax(module.Links[0], module);
                browser.SetConfig(module.ioce);
                browser.Show();
                Button ok = Find<Button>(browser, "btOK");
                browser.Symbol = "MAIN.aLevel";
                Assert.False(ok.Enabled);
                browser.Symbol = "MAIN.aLevel[2]";
                Assert.Equal("0x4020 / 0x10", Find<TextBox>(browser, "tbAddress").Text);
                // a name whose folder is not in the book clears the variable found before
                browser.Symbol = "NONE.aLevel[2]";
                Assert.False(ok.Enabled);
                browser.Symbol = "MAIN.aLevel[2]";
                ok.PerformClick();
                browser.Symbol = ".gAlarm";
                ok.PerformClick();
                iocbao[] signals = module.iocl(iocahb.All, true);
                Assert.Equal(new[] { "MAIN.aLevel[2]", "", "", ".gAlarm", "" }, System.Array.ConvertAll(signals, s => s.Source ?? ""));
                Assert.Equal(DataType.dtInt16, signals[0].iogt);
                Assert.True(signals[3].Active);
            }
        }

        // The Codesys module's page in the window ("Select symbols" on its General page) opens the symbol
        // browser on the address book of the module's connection: a REAL, a BOOL and an INT picked with Add
        // become three named, active signals (the analog ones one after the other), which Apply sends to the server.
        [Fact]
        public void CodesysPickedVariablesBecomeTheModulesSignals()
        {
            IoManagerApp.Instance.CodesysFolder = data;
            iocagx config = WindowPages.ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page =>
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(WindowPages.Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                CodesysSymbolBrowser browser = page.FindForm().OwnedForms.OfType<CodesysSymbolBrowser>().Single();
                foreach (string symbol in new[] { "PLC_PRG.rTemp", "PLC_PRG.xValve", "PLC_PRG.iSpeed" })
                {
                    browser.Symbol = symbol;
                    Find<Button>(browser, "btOK").PerformClick();
                }
                page.CloseSelectionWindow();
            }, (itf, module) =>
            {
                ((CCodesysModuleConfig)module).CodesysConfig.Address = "127.0.0.1";
                ((CCodesysModuleConfig)module).CodesysConfig.Port = 1200;
                module.Links[0].iocag = new iocbap[] { new iocbah { Active = false }, new iocbah { SignalNr = 1, Active = false } };
                module.Links[0].iocah = new iocbao[] { new iocbah { Digital = true, Active = false } };
            });
            iocalv saved = config.ioccm.OfType<CCodesysModuleConfig>().Single(m => m.Name == "Press");
            Assert.Equal(new[] { "PLC_PRG.rTemp PLC_PRG.rTemp True", "PLC_PRG.iSpeed PLC_PRG.iSpeed True", "PLC_PRG.xValve PLC_PRG.xValve True" },
                System.Array.ConvertAll(saved.iocl(iocahb.All, true), s => s.Name + " " + s.Source + " " + s.Active));
        }

        // The TwinCAT address books are the server's (%serverpath%TwinCAT): TwinCATSymbolFileManager fetches
        // them through the window's server into the client's TwinCAT folder, where the browser reads them.
        [Fact]
        public void TwinCATBooksAreFetchedFromTheServer()
        {
            const string book = "127.0.0.1.1.1_851.adr";
            string serverFolder = ServerFiles.Resolve(@"%serverpath%TwinCAT", true);
            string local = Path.Combine(TwinCATSymbolFileManager.Instance.ClientDir, book);
            File.Copy(Path.Combine(data, book), Path.Combine(serverFolder, book), true);
            if (File.Exists(local))
                File.Delete(local);
            try
            {
                using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Assert.True(TwinCATSymbolFileManager.Instance.DownloadFiles(true));
                    Assert.Equal(File.ReadAllText(Path.Combine(data, book)), File.ReadAllText(local));
                    window.Close();
                }
            }
            finally
            {
                Directory.Delete(serverFolder, true);
                if (File.Exists(local))
                    File.Delete(local);
            }
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found && c.Name == name)
                    return found;
                T inner = Find<T>(c, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
