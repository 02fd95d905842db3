using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class MelsecOperandCellTests
{
    // The Melsec module page's operand cells show a signal's operand in the page's address mode (the operand
    // cell editor the page puts on its grids): D100 reads "D100" in decimal and "D64" in hexadecimal.
    [Fact]
    public void OperandCellsFollowThePageAddressMode()
    {
        iocagx config = new iocagx();
        iocakb module = Assert.IsType<iocakb>(config.iocab(ModuleType.Melsec));
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new iocajy { SignalNr = 0, Name = "Level", iojh = "D100" } };
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<iomafa>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            GridView view = All(page).OfType<GridControl>().Select(g => g.MainView).OfType<GridView>()
                .First(v => v.DataRowCount > 0 && v.Columns["Operand"]?.ColumnEdit != null);

            page.DefaultAddressMode = iocaju.Decimal;
            Assert.Equal("D100", view.GetRowCellDisplayText(0, "Operand"));
            page.DefaultAddressMode = iocaju.Hexadecimal;
            Assert.Equal("D64", view.GetRowCellDisplayText(0, "Operand"));
        }
    }
}
