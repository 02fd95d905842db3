using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class CodesysDiagnoseTests
{
    static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(CodesysDiagnoseTests).Assembly.Location), "Data");

    // A Codesys module's page (opened from the window's tree) has a Diagnostics tab: shown, it asks the server
    // for the module's analog signals (device and module number in the id; the digital tab asks with offset 1)
    // and shows the answer, a row per signal with its variable and value; an inactive signal shows no value.
    [Fact]
    public void DiagnosticsTabAsksForTheShownSignalsAndShowsTheVariables()
    {
        CCodesysModuleConfig module = Assert.IsType<CCodesysModuleConfig>(iocagx.iocbu(Path.Combine(data, "SymbolModules.IoConfig.xml")).ioccm[1]);
        var provider = new LinkDiagnoseProvider();
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            var page = Assert.IsType<qualelia.Client.CodesysAnalyzerModuleControl>(window.iomao(module.Links[0]).iopc());
            page.iomax(module.Links[0], module);
            var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is qualelia.Driver.Controls.CodesysDiagControl);
            page.ionl(provider);

            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.CodesysModDiag, request.RequestType);
            Assert.Equal(module.ModuleNr, request.Id);
            Assert.Equal(0, request.Offset);

            page.iomac("", provider.RequestId, new object[] { new[] {
                new CCodesysSignalInfo { Active = true, Name = "Level", Symbol = "PLC_PRG.rLevel", Type = DataType.Float, Value = 12.5f, Unit = "mm" },
                new CCodesysSignalInfo { Active = false, Name = "Spare", Symbol = "PLC_PRG.rSpare", Type = DataType.Float } } });
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(page).OfType<qualelia.Client.CodesysAnalyzerDiagGrid>().First()
                .Controls.OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
            Assert.Equal(2, view.DataRowCount);
            Assert.Equal("PLC_PRG.rLevel", Cell(view, 0, "Symbol"));
            Assert.Equal("12.5 mm", Cell(view, 0, "Value"));
            Assert.Equal("", Cell(view, 1, "Value"));
        }
    }

    static object Cell(DevExpress.XtraGrid.Views.Grid.GridView view, int row, string property)
    {
        object item = view.GetRow(row);
        return item.GetType().GetProperty(property).GetValue(item);
    }
}
