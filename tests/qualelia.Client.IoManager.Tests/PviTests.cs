using qualelia.Client.IoManager.TextCreator;
using qualelia.IoConfiguration;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class PviTests
{
    // The PVI connection page shows PVICustomLine for the custom line: the texts typed into it become
    // the custom parameter strings of the module's PVI configuration.
    [Fact]
    public void CustomLineWritesTheTypedParametersIntoThePviConfiguration()
    {
        var config = new CPVIConfig { Line = PVILine.Custom, CustomLineParamString = "/LN=LNANSL", CustomDeviceParamString = "/IF=tcpip", CustomCpuParamString = "/DAIP=127.0.0.1" };
        using (var line = new PVICustomLine())
        {
            line.ReadConfig(config);
            var device = (TextBox)line.Controls.Find("tbDevice", true).Single();
            Assert.Equal("/IF=tcpip", device.Text);
            device.Text = "/IF=tcpip /SA=113";
            line.WriteConfig(config);
        }
        Assert.Equal("/IF=tcpip /SA=113", config.CustomDeviceParamString);
        Assert.Equal("/LN=LNANSL", config.CustomLineParamString);
    }
}
