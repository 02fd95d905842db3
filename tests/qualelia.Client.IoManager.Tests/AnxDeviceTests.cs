using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class AnxDeviceTests
    {
        // An AN-X device on an AN-X interface gets the AN-X device page in the main window; its address set on the
        // page's grid reaches the server with Apply, and the configuration the page writes names the device's drop
        // (the address's last byte).
        [Fact]
        public void DeviceAddressSetOnItsPageIsApplied()
        {
            iocagx config = ApplyOnPage<AnxDeviceControl>(PcInterfaceType.Anx, ModuleType.AnxDevice, "AnxDev", page =>
            {
                Assert.True(page.Visible);
                var shown = Assert.IsType<iocoi>(Find<PropertyGrid>(page, "propGrid").SelectedObject);
                shown.IpAddress = "192.168.0.7";
            });
            iocoi applied = Assert.IsType<iocoi>(config.ioccm.Single(m => m.Name == "AnxDev"));
            Assert.Equal("192.168.0.7", applied.IpAddress);
            Assert.Equal(7, applied.iocgp.Drop);
        }
    }
}
