using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class OpcUaClientDiagnoseTests
{
    static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(OpcUaClientDiagnoseTests).Assembly.Location), "Data");

    // An OPC UA client module's page (opened from the window's tree) has a Diagnostics tab: shown, it asks the
    // server for the module's analog signals (module type and number in the id), and the answer fills one row
    // per signal with its node, the value with the unit, and a read error's message in place of the value.
    [Fact]
    public void DiagnosticsTabAsksForTheModuleSignalsAndShowsTheAnswer()
    {
        iocagx config = iocagx.iocbu(Path.Combine(data, "OpcUaClientModule.IoConfig.xml"));
        iocanq module = Assert.IsType<iocanq>(config.ioccm[0]);
        var provider = new LinkDiagnoseProvider();
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            var page = Assert.IsType<iomann>(window.iomao(module.Links[0]).iopc());
            page.iomax(module.Links[0], module);
            var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is qualelia.Utility.OpcUAClientDiagnoseControl);
            page.ionl(provider);

            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.OPCUAClientModDiag, request.RequestType);
            Assert.Equal(((int)ModuleType.OpcUAClientModule << 16) | 1, request.Id);
            Assert.Equal(0, request.Offset);

            page.iomac("", provider.RequestId, new object[] { new[] {
                new COpcUAClientSignalInfo { Active = true, Name = "Temp", NodeId = "ns=2;i=1001", Type = DataType.Double, Value = 21.5f, Unit = "°C" },
                new COpcUAClientSignalInfo { Active = true, Name = "Speed", NodeId = "ns=2;i=1002", Type = DataType.Float, Error = 5, ErrorMsg = "BadNodeIdUnknown" } } });

            var grid = All(page).OfType<qualelia.Utility.OpcUAClientDiagGrid>().First();
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(grid).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
            Assert.Equal(2, view.DataRowCount);
            Assert.Equal("ns=2;i=1001", Cell(view, 0, "Symbol"));
            Assert.Equal("21.5 °C", Cell(view, 0, "Value"));
            Assert.Equal("BadNodeIdUnknown", Cell(view, 1, "Value"));
        }
    }

    static object Cell(DevExpress.XtraGrid.Views.Grid.GridView view, int row, string property)
    {
        object item = view.GetRow(row);
        return item.GetType().GetProperty(property).GetValue(item);
    }
}
