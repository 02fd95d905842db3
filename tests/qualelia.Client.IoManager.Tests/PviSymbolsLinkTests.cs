using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Module.Vdaq;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class PviSymbolsLinkTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(PviSymbolsLinkTests).Assembly.Location), "Data");

        // A PVI module's node opens the readable PVI page; its "Select symbols" link opens the PVI browser beside the page
        // on the CPU's address book (10.0.0.5_11159.adr), which a client that has none yet fetches from the server's PVI
        // folder: a variable added there takes the first free analog signal (the second); the server's book then gains a
        // variable, Update symbols fetches the book again and the open tree lists it, so it is added to the next free
        // signal. The Connection tab's source address is kept, and all reach the server on Apply.
        [Fact]
        public void SelectSymbolsLinkAddsTheVariableToTheFirstFreeAnalogSignal()
        {
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%PVI", true), "10.0.0.5_11159.adr");
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), serverBook, true);
            // a client that has fetched no PVI book yet
            typeof(iomaay).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string clientBook = Path.Combine(iomaay.ioma.ClientDir, "10.0.0.5_11159.adr");
            if (File.Exists(clientBook))
                File.Delete(clientBook);
            iocagx config;
            try
            {
                config = ApplyOnPage<PVIXplorerModuleControl>(PcInterfaceType.PVIXplorer, ModuleType.PVIXplorer, "Furnace CPU", page =>
                {
                    Find<NumericUpDown>(page, "spSA").Value = 7;
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                    PVIBrowserForm browser = Application.OpenForms.OfType<PVIBrowserForm>().Single();
                    browser.CommandLine = "Heater.aTemp[2]";
                    Find<Button>(browser, "btOK").PerformClick();
                    File.AppendAllText(serverBook, "\nHeater.rNew\tREAL\n");
                    File.SetLastWriteTimeUtc(serverBook, System.DateTime.UtcNow.AddMinutes(1));
                    Find<Button>(browser, "btUpdateSymbols").PerformClick();
                    browser.CommandLine = "Heater.rNew";
                    Find<Button>(browser, "btOK").PerformClick();
                    browser.Dispose();
                }, (itf, module) =>
                {
                    var pvi = (iocaxh)module;
                    pvi.ioca.CpuAddress = "10.0.0.5";
                    pvi.ioca.CpuPort = 11159;
                    module.Links[0].iocag = new iocbap[] { new PviSignal { Symbol = "Heater.rSet", Active = true }, new PviSignal { SignalNr = 1 }, new PviSignal { SignalNr = 2 } };
                    module.Links[0].iocah = new iocbao[] { new PviSignal { Digital = true } };
                });
            }
            finally
            {
                File.Delete(serverBook);
            }
            var saved = (iocaxh)config.ioccm.Single(m => m.Name == "Furnace CPU");
            Assert.Equal(7, saved.ioca.SourceAddress);
            iocbap[] analog = saved.iocj(iocahb.All, true);
            Assert.Equal(new[] { "Heater.rSet", "Heater.aTemp[2]", "Heater.rNew" }, analog.Select(s => s.Source));
            Assert.Equal(DataType.dtInt16, analog[1].iogt);
        }
    }
}
