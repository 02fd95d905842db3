using System.Linq;
using System.Reflection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a PADU-SIT CPU sub-module (ModuleType.CPU_FDA, made as iocavx) the PADU-SIT CPU page
// iomfd: with debug signals shown, its status signals leave the digital grid for the status tab's grid; one renamed
// there is applied and saved as a status signal.
public class PaduSitCpuTests
{
    [Fact]
    public void StatusSignalsAreOnTheStatusTabAndOneRenamedThereIsApplied()
    {
        iocagx config = ApplyOnPage<iomfd>(PcInterfaceType.FobD, ModuleType.CPU_FDA, "Cpu1", page =>
        {
            z statusGrid = (z)typeof(iomfd).GetField("statusGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            GridView status = (GridView)All(statusGrid).OfType<GridControl>().Single().MainView;
            GridView digital = (GridView)All(page.iomde).OfType<GridControl>().Single().MainView;
            Assert.Equal(new[] { "Run" }, Enumerable.Range(0, digital.RowCount).Select(r => ((iocbao)digital.GetRow(r)).Name));
            Assert.Equal(new[] { "CpuError" }, Enumerable.Range(0, status.RowCount).Select(r => ((iocbao)status.GetRow(r)).Name));
            status.SetRowCellValue(0, status.Columns["Name"], "CpuFault");
        }, (itf, module) =>
        {
            ((iocaoo)module).ShowDebugSignals = true;
            module.Links[0].iocah = new[]
            {
                new iocbao { SignalNr = 0, Name = "Run", Digital = true },
                new iocbao { SignalNr = 1, Name = "CpuError", Digital = true, IsStatusSignal = true },
            };
        });

        iocalv saved = Assert.IsType<iocavx>(config.ioccm.Single(m => m.Name == "Cpu1"));
        Assert.True(((iocavx)saved).ShowDebugSignals);
        Assert.Equal(new[] { ("Run", false), ("CpuFault", true) }, saved.Links[0].iocah.Select(s => (s.Name, s.IsStatusSignal)));
    }
}
