using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a scanCONTROL module (ModuleType.ScanControlModule, made as CScanControlModule) the
// scanCONTROL module page: its Connection tab is the scanner's link page; the address and resolution set there are
// the module's link settings when the page is applied, and stay in the saved configuration.
public class ScanControlModuleTests
{
    [Fact]
    public void TheScannerSettingsOfTheConnectionTabAreApplied()
    {
        iocagx config = ApplyOnPage<qualelia.Plugins.ScanControlModuleControl>(PcInterfaceType.ScanControl, ModuleType.ScanControlModule, "Scanner1", page =>
        {
            Assert.Equal(new[] { "1280x1024", "640x1024", "320x1024", "160x1024" }, Find<ComboBox>(page, "cbResolution").Items.Cast<string>());
            Find<TextBox>(page, "tbIPAddress").Text = "10.0.0.9";
            Find<ComboBox>(page, "cbResolution").SelectedIndex = 1;
        });
        var module = Assert.IsType<CScanControlModule>(config.ioccm.Single(m => m.Name == "Scanner1"));
        Assert.Equal(("10.0.0.9", 640u, 640u), (module.LinkInfo.Address, module.LinkInfo.Resolution, module.LinkInfo.SamplesToHandle));
    }
}
