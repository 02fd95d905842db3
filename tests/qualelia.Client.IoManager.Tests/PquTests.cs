using System.IO;
using System.Linq;
using cytaRio.Shared.PQU;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a PQU module (ModuleType.CPQU, made as iocawm) the PQU page iomgd: a channel
// renamed in its channel grid is renamed in the computing modules of its unit that take it as their input;
// the new name and a setting changed in its property grid stay in the saved configuration.
public class PquTests
{
    [Fact]
    public void AChannelRenamedOnThePquPageIsRenamedInTheComputingModulesThatTakeIt()
    {
        iocagx config = new iocagx();
        iocawm module = Assert.IsType<iocawm>(config.iocab(ModuleType.CPQU));
        config.iocz(module);
        iocals link = module.Links[0];
        iocawd voltage = new iocawd { SignalNr = 0, Name = "U1", Active = true, iohp = PQUAnalogSignalFunction.U, iocak = PQUInput.PhaseVoltage1 };
        link.iocag = new iocbap[] { voltage };
        iocawd taken = new iocawd { SignalNr = 0, Name = "U1", Active = true };
        iocath computing = new iocath();
        computing.Links = new[] { new iocals { iocc = iocahb.Input, iocag = new iocbap[] { taken } } };
        computing.iocb.Add(module);
        module.ioca = new iocavw();
        module.ioca.iodr.Add(computing);

        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            var page = Assert.IsType<iomgd>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            GridView view = All(page).OfType<DevExpress.XtraGrid.GridControl>().Select(g => (GridView)g.MainView)
                .First(v => v.RowCount > 0 && v.GetRow(0) == voltage);

            view.SetRowCellValue(0, view.Columns["NameWithoutPrefix"], "L1");
            Assert.Same(module, Find<System.Windows.Forms.PropertyGrid>(page, "propGrid").SelectedObject);
            module.EnableDistortionPower = true;
            module.FlickerModel = 2;
            ((iomid)page).iomay();
        }
        Assert.Equal("L1", voltage.Name);
        Assert.Equal("L1", taken.Name);

        string copy = Path.GetTempFileName();
        try
        {
            config.iocbo(copy, true);
            iocalv saved = iocagx.iocbu(copy).ioccm[0];
            iocawm savedPqu = Assert.IsType<iocawm>(saved);
            Assert.True(savedPqu.EnableDistortionPower);
            Assert.Equal(2, savedPqu.FlickerModel);
            Assert.Equal("L1", saved.Links[0].iocag[0].Name);
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
