using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Melsec module (ModuleType.Melsec, made as iocakb) the Melsec module page: the
// connection typed on its Connection tab is the module's when the page is left, an operand the browser hands
// over addresses the first free analog signal, and both stay in the saved configuration.
public class MelsecModuleTests
{
    [Fact]
    public void TheConnectionAndAnAddedOperandAreKeptInTheModule()
    {
        iocagx config = new iocagx();
        iocakb module = Assert.IsType<iocakb>(config.iocab(ModuleType.Melsec));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new iocajy { SignalNr = 0, Name = "Level" }, new iocajy { SignalNr = 1 } };
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show(); // the page's connection tab reaches the shown window (MainForm.Instance)
            var page = Assert.IsType<iomafa>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);

            Find<TextBox>(page, "tbIPAddress").Text = "10.0.0.39";
            Find<ComboBox>(page, "cbPlcType").SelectedIndex = 1;
            MelsecOperand operand;
            Assert.True(MelsecOperand.TryParse("D100", iocaju.Decimal, out operand));
            page.AddToMelsecOutputParameterData(new List<MelsecOperand> { operand });
            ((iomid)page).iomay();
        }
        Assert.Equal("10.0.0.39", module.ioca.IPAddress);

        string copy = Path.GetTempFileName();
        try
        {
            config.iocbo(copy, true);
            iocakb saved = Assert.IsType<iocakb>(iocagx.iocbu(copy).ioccm[0]);
            Assert.Equal("10.0.0.39", saved.ioca.IPAddress);
            Assert.Equal(1, saved.ioca.PlcType);
            Assert.Equal("D100", Assert.IsType<iocajy>(saved.Links[0].iocag[0]).iojh);
            Assert.Equal("", Assert.IsType<iocajy>(saved.Links[0].iocag[1]).iojh);
        }
        finally
        {
            File.Delete(copy);
        }
    }

    // An operand typed into a signal's operand cell that names no Melsec device takes the signal out of use; a
    // valid one puts it back.
    [Fact]
    public void AnInvalidOperandTypedIntoTheGridTakesTheSignalOutOfUse()
    {
        iocagx config = new iocagx();
        iocakb module = Assert.IsType<iocakb>(config.iocab(ModuleType.Melsec));
        config.iocz(module);
        iocals link = module.Links[0];
        iocajy signal = new iocajy { SignalNr = 0, Name = "Level", Active = true };
        link.iocag = new[] { signal };
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<iomafa>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            var view = System.Linq.Enumerable.First(System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<DevExpress.XtraGrid.GridControl>(All(page)),
                g => (DevExpress.XtraGrid.Views.Grid.GridView)g.MainView), v => v.GetRow(0) == signal);

            view.SetRowCellValue(0, view.Columns["OperandName"], "QX12");
            Assert.False(signal.Active);
            view.SetRowCellValue(0, view.Columns["OperandName"], "D12");
            Assert.True(signal.Active);
            Assert.Equal("D12", signal.iojh);
        }
    }
}
