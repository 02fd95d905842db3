using System.IO;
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
                ok.PerformClick();
                browser.Symbol = ".gAlarm";
                ok.PerformClick();
                iocbao[] signals = module.iocl(iocahb.All, true);
                Assert.Equal(new[] { "MAIN.aLevel[2]", "", "", ".gAlarm", "" }, System.Array.ConvertAll(signals, s => s.Source ?? ""));
                Assert.Equal(DataType.dtInt16, signals[0].iogt);
                Assert.True(signals[3].Active);
            }
        }

        // The Codesys module's page owns the symbol browser, which lists the address book of the module's
        // connection: the array itself can't be added (the OK button stays off, and the page passes it
        // over); an element and a global BOOL picked with Add become the module's analog and digital signals.
        [Fact]
        public void CodesysPickedVariablesBecomeTheModulesSignals()
        {
            IoManagerApp.Instance.CodesysFolder = data;
            CCodesysModuleConfig module = Assert.IsType<CCodesysModuleConfig>(Module(1));
            using (var page = new iomCodesysModulePage())
            using (var browser = new CodesysSymbolBrowser(page) { ActionMode = true })
            {
                page.iomax(module.Links[0], module);
                browser.SetCodesysConfig(module.CodesysConfig);
                browser.Show();
                Button ok = Find<Button>(browser, "btOK");
                browser.Symbol = "PLC_PRG.aLevel";
                Assert.False(ok.Enabled);
                CodesysSymbolFolder folder = null;
                CodesysSymbolVariable array = null;
                IoManagerApp.Instance.GetCodesysSymbolSource(module.CodesysConfig.AddressbookName).FindSymbol("PLC_PRG.aLevel", ref folder, ref array);
                Assert.True(page.AddSymbol(array)); // picked in the tree: passed over, an array without its index is no signal
                browser.Symbol = "PLC_PRG.aLevel[3]";
                Assert.Equal("INT", Find<TextBox>(browser, "tbDatatype").Text);
                ok.PerformClick();
                browser.Symbol = ".gxAlarm";
                ok.PerformClick();
                iocbao[] signals = module.iocl(iocahb.All, true);
                Assert.Equal(new[] { "PLC_PRG.aLevel[3]", "", ".gxAlarm" }, System.Array.ConvertAll(signals, s => s.Name ?? ""));
                Assert.Equal(DataType.dtInt16, signals[0].iogt);
            }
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
