using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class PviModuleTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(PviModuleTests).Assembly.Location), "Data");

        // A PVI module (Data/PviModule.IoConfig.xml) opens the PVI page from the window's tree: its
        // Connection tab edits the module's PVI connection, and the symbol browser lists the CPU's
        // address book (10.0.0.5_11159.adr in the client's PVI folder): the array itself can't be added,
        // an element and a BOOL picked with Add go into the focused rows of the page's analog and digital grids.
        [Fact]
        public void PviConnectionEditsAndPickedVariablesGoIntoTheModule()
        {
            iocaxh module = Assert.IsType<iocaxh>(iocagx.iocbu(Path.Combine(data, "PviModule.IoConfig.xml")).ioccm[0]);
            Directory.CreateDirectory(iomaay.ioma.ClientDir);
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), Path.Combine(iomaay.ioma.ClientDir, "10.0.0.5_11159.adr"), true);
            // the browser fetches the server's books first (when the client has not fetched them yet)
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%PVI", true), "10.0.0.5_11159.adr");
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), serverBook, true);
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show(); // the readable PVI page follows the window shown (the configurations it loads)
                var page = Assert.IsType<qualelia.Module.Vdaq.PVIXplorerModuleControl>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                Assert.Equal("10.0.0.5", Find<TextBox>(page, "tbCpuAddress").Text);
                Find<NumericUpDown>(page, "spSA").Value = 42;
                page.iomay();
                Assert.Equal(42, module.ioca.SourceAddress);

                using (var browser = new qualelia.Module.Vdaq.PVIBrowserForm(page))
                {
                    browser.SetConfig(module.ioca);
                    browser.IgnoreTabPageEvents = true;
                    browser.Show();
                    Button ok = Find<Button>(browser, "btOK");
                    browser.SymbolName = "Heater.aTemp";
                    Assert.False(ok.Enabled);
                    browser.SymbolName = "Heater.aTemp[2]";
                    Assert.Equal("INT", Find<TextBox>(browser, "tbDatatype").Text);
                    ok.PerformClick();
                    browser.SymbolName = "Heater.bOn";
                    ok.PerformClick();
                }
            }
            File.Delete(serverBook);
            iocbao[] signals = module.iocl(iocahb.All, true);
            Assert.Equal(new[] { "Heater.aTemp[2]", "", "Heater.bOn" }, System.Array.ConvertAll(signals, s => s.Source ?? ""));
            Assert.Equal(DataType.dtInt16, signals[0].iogt);
            Assert.True(signals[2].Digital);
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
