using System.Linq;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class MelsecDiagnoseTests
{
    // A Melsec module's page (opened from the window's tree) has a Diagnostics tab: shown, it asks the server for
    // the module's analog signals (MelsecModDiag, module number, offset 0), and the answer fills one row per
    // signal with its name, operand, PLC type name and value with the unit.
    [Fact]
    public void DiagnosticsTabAsksForTheModuleSignalsAndShowsTheAnswer()
    {
        iocagx config = new iocagx();
        iocakb module = Assert.IsType<iocakb>(config.iocab(ModuleType.Melsec));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new iocajy { SignalNr = 0, Name = "Level", Active = true, iojh = "D100" } };
        var provider = new LinkDiagnoseProvider();
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<iomafa>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is qualelia.Dynamic.Profinet.MelsecDiagnoseControl);
            page.ionl(provider);

            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.MelsecModDiag, request.RequestType);
            Assert.Equal(module.ModuleNr, request.Id);
            Assert.Equal(0, request.Offset);

            page.iomac("", provider.RequestId, new object[] { new[] {
                new CMelsecSignalInfo { Active = true, Name = "Level", OperandName = "D100", Type = DataType.INT, Value = 42f, Unit = "mm" } } });

            var grid = All(page).OfType<qualelia.Dynamic.Profinet.MelsecDiagGrid>().First();
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(grid).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
            Assert.Equal(1, view.DataRowCount);
            object row = view.GetRow(0);
            Assert.Equal("Level", Property(row, "Name"));
            Assert.Equal("INT", Property(row, "DataType"));
            Assert.Equal("42 mm", Property(row, "Value"));
        }
    }

    // A Melsec module without input or output links has no Diagnostics tab: collecting its diagnose requests while
    // another tab is shown asks for nothing.
    [Fact]
    public void AModuleWithoutDiagnosticsTabCollectsNoRequests()
    {
        iocagx config = new iocagx();
        iocakb module = Assert.IsType<iocakb>(config.iocab(ModuleType.Melsec));
        config.iocz(module);
        iocals link = module.Links[0];
        var provider = new LinkDiagnoseProvider();
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<iomafa>(window.iomao(link).iopc());
            module.Links = new iocals[0];
            ((iomid)page).iomax(module, module);
            page.ionl(provider);
            Assert.Null(provider.Requests);
        }
    }

    static object Property(object item, string name) => item.GetType().GetProperty(name).GetValue(item);
}
