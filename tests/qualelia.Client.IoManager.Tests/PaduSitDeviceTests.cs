using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an RT6214 module the readable PADU-SIT device page: its Diagnostics tab lists the
// module's digital inputs and, for this module type, the extended (analog) values too; a digital input renamed in the
// page's digital grid is applied.
public class PaduSitDeviceTests
{
    [Fact]
    public void DiagnosticsShowExtendedValuesAndARenamedInputIsApplied()
    {
        iocagx config = ApplyOnPage<PaduSitDeviceControl>(PcInterfaceType.FobD, ModuleType.RT6214, "Rt1", page =>
        {
            var tabs = All(page).OfType<Crownwood.DotNetMagic.Controls.TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is DiagnosticsControl);
            Application.DoEvents();
            ListView list = All(page).OfType<ListView>().Single();
            Assert.Equal(new[] { "In1", "Speed" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

            GridView digital = (GridView)All(page.iomde).OfType<GridControl>().Single().MainView;
            digital.SetRowCellValue(0, digital.Columns["Name"], "Start");
        }, (itf, module) =>
        {
            module.Links[0].iocah = new iocbao[] { new iocaqm { SignalNr = 0, Name = "In1" } };
            module.Links[0].iocag = new iocbap[] { new iocbap { SignalNr = 0, Name = "Speed" } };
        });

        iocalv saved = config.ioccm.Single(m => m.Name == "Rt1");
        Assert.Equal(new[] { "Start" }, saved.Links[0].iocah.Select(s => s.Name));
    }
}
