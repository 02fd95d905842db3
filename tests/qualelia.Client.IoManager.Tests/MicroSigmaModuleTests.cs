using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager.Hitachi;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a module of a MicroSigma UDP interface the MicroSigma module page: a signal name typed in
// its analog grid is kept when another tab is chosen (the page commits its grid edits) and stays in the applied configuration.
public class MicroSigmaModuleTests
{
    [Fact]
    public void ASignalNameTypedInTheAnalogGridIsApplied()
    {
        iocagx config = ApplyOnPage<MicroSigmaUdpModuleControl>(PcInterfaceType.MicroSigmaUdp, ModuleType.Iks_drives_analog, "Drive1", page =>
        {
            GridView analog = All(page).OfType<z>().First().View;
            analog.SetRowCellValue(0, analog.Columns["Name"], "Speed");
            var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
            tabs.SelectedIndex = tabs.TabPages.Count - 1;
        }, (itf, module) => module.Links[0].iocag = new[] { new iocbap { SignalNr = 0 }, new iocbap { SignalNr = 1 } });
        iocalv module = config.ioccm.Single(m => m.Name == "Drive1");
        Assert.Equal("Speed", module.Links[0].iocag[0].Name);
    }
}
