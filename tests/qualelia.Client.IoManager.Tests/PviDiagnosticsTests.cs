using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class PviDiagnosticsTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(PviDiagnosticsTests).Assembly.Location), "Data");

        // The PVI page the window's tree opens for a PVI module (Data/PviModule.IoConfig.xml) ends with its
        // Diagnostics tab: while it is shown the page asks the server for the module's analog signals
        // (device << 16 | module) and shows the answer in rows of the module's named signals, the value
        // with its unit.
        [Fact]
        public void DiagnosticsTabAsksForTheModuleAndShowsTheValues()
        {
            iocaxh module = Assert.IsType<iocaxh>(iocagx.iocbu(Path.Combine(data, "PviModule.IoConfig.xml")).ioccm[0]);
            module.DeviceNr = 2;
            iocbap temp = module.iocj(iocahb.All, true)[0];
            temp.Name = "Temp";
            temp.Active = true;
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show(); // the readable PVI page follows the window shown (the configurations it loads)
                var page = Assert.IsType<qualelia.Module.Vdaq.PVIXplorerModuleControl>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
                var diagnosticsTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Last();
                var diagnostics = Assert.IsAssignableFrom<PVIXplorerDiagnoseControl>(diagnosticsTab.Control);
                diagnosticsTab.Selected = true;

                var provider = new LinkDiagnoseProvider();
                page.ionl(provider);
                DiagnoseRequest request = Assert.Single(provider.Requests);
                Assert.Equal(DiagnoseRequestType.PVIModDiag, request.RequestType);
                Assert.Equal((2 << 16) | 1, request.Id);
                Assert.Equal(0, request.Offset);

                var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(diagnostics).OfType<DevExpress.XtraGrid.GridControl>().First().MainView;
                Assert.Equal(1, view.DataRowCount);
                page.iomac("", provider.RequestId, new object[] { new[] {
                    new CPVISignalInfo { Active = true, Name = "Temp", Symbol = "Heater.aTemp[2]", Type = DataType.REAL, Value = 21.5f, Unit = "C" } } });
                object row = view.GetRow(0);
                Assert.Equal("21.5 C", row.GetType().GetProperty("Value").GetValue(row));
                Assert.Equal("Heater.aTemp[2]", row.GetType().GetProperty("Symbol").GetValue(row));
            }
        }
    }
}
