using System.Linq;
using cytaRio.Shared.PQU;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a PQU spectrum sub-module (ModuleType.PQUSpectrum, made as iocawo) the readable
// spectrum page (qualelia/Client/PQUSpectrumSubModuleControl.cs): while the module has no active signal its
// analog grid shows the inactive harmonics too; a harmonic switched on and renamed there is applied and saved.
public class PquSpectrumTests
{
    [Fact]
    public void TheHarmonicsOfAnEmptySpectrumModuleAreShownAndOneSwitchedOnIsApplied()
    {
        iocagx config = ApplyOnPage<qualelia.Client.PQUSpectrumSubModuleControl>(PcInterfaceType.FobD, ModuleType.PQUSpectrum, "Spectrum1", page =>
        {
            GridView view = All(page).OfType<GridControl>().Select(g => (GridView)g.MainView).First(v => v.RowCount > 0);
            Assert.Equal(3, view.RowCount);
            view.SetRowCellValue(1, view.Columns["Active"], true);
            view.SetRowCellValue(1, view.Columns["Name"], "U_H3");
        }, (itf, module) => module.Links[0].iocag = Enumerable.Range(2, 3).Select(order => (iocbap)new iocawd
        {
            SignalNr = order - 2, Name = "H" + order, Active = false, Order = order, iohp = PQUAnalogSignalFunction.HarmonicsVoltageRelative, iocak = PQUInput.PhaseVoltage1,
        }).ToArray());

        iocalv saved = Assert.IsType<iocawo>(config.ioccm.Single(m => m.Name == "Spectrum1"));
        Assert.Equal(new[] { (false, "H2"), (true, "U_H3"), (false, "H4") }, saved.Links[0].iocag.Select(s => (s.Active, s.Name)));
    }
}
