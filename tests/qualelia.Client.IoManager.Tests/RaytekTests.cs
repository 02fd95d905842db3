using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class RaytekTests
    {
        // A Raytek pyrometer on a Raytek interface gets the Raytek device page in the main window; the address and
        // the connection's name set on its Connection tab reach the server with Apply, and the signal grid shows each
        // signal's connection under the new name.
        [Fact]
        public void ConnectionSetOnItsPageIsApplied()
        {
            iocagx config = ApplyOnPage<RaytekPropertiesControl>(PcInterfaceType.Raytek, ModuleType.RaytekDevice, "Pyro1", page =>
            {
                Assert.True(page.Visible);
                RaytekConnectionControl connection = Find<RaytekConnectionControl>(page);
                Find<TextBox>(connection, "tbName").Text = "Line 1";
                Find<TextBox>(connection, "tbAddress").Text = "COM3";
                DevExpress.XtraGrid.Views.Grid.GridView signals = Find<z>(page).iomb;
                Assert.Equal("Line 1", signals.GetRowCellValue(0, "ConnectionName"));
            }, (raytek, device) => device.Links[0].iocag = new[] { new iocbap { Name = "Temperature" } });
            RaytekDevice applied = Assert.IsType<RaytekDevice>(config.ioccm.Single(m => m.Name == "Pyro1"));
            Assert.Equal("COM3", applied.Address);
            Assert.Equal("Line 1", applied.Links[0].Name);
        }
    }
}
