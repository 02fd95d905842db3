using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class MmsDiagnoseTests
{
    // An MMS module's page (opened from the window's tree) has a Diagnostics tab: shown, it asks the server for
    // the module's analog signal set (module number, offset 0), and the answer fills one row per signal with its
    // variable, the PLC type name of its data type, the value with the unit, and a read error in place of the value;
    // the Digital tab has a row per digital signal.
    [Fact]
    public void DiagnosticsTabAsksForTheAnalogSignalsAndShowsTheAnswer()
    {
        iocagx config = new iocagx();
        ioclo module = Assert.IsType<ioclo>(config.iocab(ModuleType.Mms));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new ioclp { SignalNr = 0, Name = "Temp" }, new ioclp { SignalNr = 1, Name = "Speed" } };
        link.iocah = new[] { new ioclp { SignalNr = 0, Digital = true, Name = "Breaker" } };
        var provider = new LinkDiagnoseProvider();
        using (iomjp window = new iomjp())
        {
            var page = Assert.IsType<MmsModuleControl>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is jallaNex.iomanz);
            page.ionl(provider);

            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.AbbMmsReadSignalInfo, request.RequestType);
            Assert.Equal(module.ModuleNr, request.Id);
            Assert.Equal(0, request.Offset);

            page.iomac("", provider.RequestId, new object[] { new[] {
                new CAbbMmsSignalInfo { Active = true, Name = "Temp", Symbol = "LD1/MMXU1$MX$TotW", Type = DataType.WORD, Value = 1234f, Unit = "kW" },
                new CAbbMmsSignalInfo { Active = true, Name = "Speed", Symbol = "LD1/MMXU1$MX$Hz", Type = DataType.FLOAT, Error = "object-non-existent" } } });

            var grids = All(page).OfType<jallaNex.iomany>().ToArray();
            var view = View(grids[0]);
            Assert.Equal(2, view.DataRowCount);
            Assert.Equal(1, View(grids[1]).DataRowCount);
            Assert.Equal("LD1/MMXU1$MX$TotW", Cell(view, 0, "Symbol"));
            Assert.Equal("WORD", Cell(view, 0, "DataType"));
            Assert.Equal("1234 kW", Cell(view, 0, "Value"));
            Assert.Equal("Error: object-non-existent", Cell(view, 1, "Value"));
        }
    }

    static DevExpress.XtraGrid.Views.Grid.GridView View(Control grid) =>
        (DevExpress.XtraGrid.Views.Grid.GridView)All(grid).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;

    static object Cell(DevExpress.XtraGrid.Views.Grid.GridView view, int row, string property)
    {
        object item = view.GetRow(row);
        return item.GetType().GetProperty(property).GetValue(item);
    }
}
