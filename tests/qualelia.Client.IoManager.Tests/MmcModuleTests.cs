using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an MMC module (ModuleType.Mmc) the MMC module page; its symbol browser lists the
// symbols of the address books of the program its VE runs (its "Select symbols" link and the channels' Symbol cells
// open it), and a symbol picked in add mode addresses the first free channel, which the configuration the window
// applies keeps.
public class MmcModuleTests
{
    [Fact]
    public void ASymbolPickedInTheBrowserAddressesTheFirstFreeChannel()
    {
        string folder = Path.Combine(iomwn.ioma.iocd, "X5PROG");
        try
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "axes.adr"), "AXIS\tUNKNOWN\t100\t8\t1\nAXIS.POS\tREAL\t100\t4\t1\nAXIS.VEL\tREAL\t104\t4\t1\n");
            iocagx config = ApplyOnPage<MmcModuleControl>(PcInterfaceType.Mmc, ModuleType.Mmc, "Mmc1", page =>
            {
                // the channels' Symbol cells open the browser too
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(page).MainView;
                Assert.Equal("MmcSymbolGridEditor", grid.Columns["Symbol"].ColumnEdit.Name);

                var browser = page.GetSymbolForm();
                browser.AddMode = true;
                browser.Show();
                browser.SymbolName = "VE1\\AXIS.VEL";
                Assert.Equal("AXIS.VEL", browser.SelectedSymbol.GetFullSymbolName());
                Find<Button>(browser, "btOK").PerformClick();
            }, (mmc, module) =>
            {
                Assert.IsType<iocakh>(mmc).ioca.VEs.Add(new CMmcVe("VE1", "X5PROG"));
                module.Links[0].iocag = new[] { new iocakk { SignalNr = 0, Name = "Speed", Active = true }, new iocakk { SignalNr = 1, Active = true } };
            });
            iocbah[] signals = config.ioccm.Single(m => m.iojn == ModuleType.Mmc).Links[0].iocag.Cast<iocbah>().ToArray();
            Assert.Equal("VE1\\AXIS.VEL", Assert.IsType<iocakk>(signals[0]).Symbol);
            Assert.Equal("", signals[1].Symbol);
        }
        finally
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
