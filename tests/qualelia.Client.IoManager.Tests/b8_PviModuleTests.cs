using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Module.Vdaq;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class b8_PviModuleTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(b8_PviModuleTests).Assembly.Location), "Data");

        // A PVI module's node opens the readable PVI page; its "Select symbols" link opens the PVI browser on the
        // CPU's address book (10.0.0.5_11159.adr) beside the page: a variable added there takes the first free
        // analog signal (the second), the Connection tab's source address is kept, and both reach the server on Apply.
        [Fact]
        public void SelectSymbolsLinkAddsTheVariableToTheFirstFreeAnalogSignal()
        {
            Directory.CreateDirectory(iomaay.ioma.ClientDir);
            File.Copy(Path.Combine(data, "10.0.0.5_11159.adr"), Path.Combine(iomaay.ioma.ClientDir, "10.0.0.5_11159.adr"), true);
            iocagx config = ApplyOnPage<PVIXplorerModuleControl>(PcInterfaceType.PVIXplorer, ModuleType.PVIXplorer, "Furnace CPU", page =>
            {
                Find<NumericUpDown>(page, "spSA").Value = 7;
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                PVIBrowserForm browser = Application.OpenForms.OfType<PVIBrowserForm>().Single();
                browser.CommandLine = "Heater.aTemp[2]";
                Find<Button>(browser, "btOK").PerformClick();
                browser.Dispose();
            }, (itf, module) =>
            {
                var pvi = (iocaxh)module;
                pvi.ioca.CpuAddress = "10.0.0.5";
                pvi.ioca.CpuPort = 11159;
                module.Links[0].iocag = new iocbap[] { new PviSignal { Symbol = "Heater.rSet", Active = true }, new PviSignal { SignalNr = 1 } };
                module.Links[0].iocah = new iocbao[] { new PviSignal { Digital = true } };
            });
            var saved = (iocaxh)config.ioccm.Single(m => m.Name == "Furnace CPU");
            Assert.Equal(7, saved.ioca.SourceAddress);
            iocbap[] analog = saved.iocj(iocahb.All, true);
            Assert.Equal(new[] { "Heater.rSet", "Heater.aTemp[2]" }, analog.Select(s => s.Source));
            Assert.Equal(DataType.dtInt16, analog[1].iogt);
        }
    }
}
