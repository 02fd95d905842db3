using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;

public class s2c_S7RequestConnectionTests
{
    // An S7 request device (a module) as its connection pages see it: its connection settings by index.
    class Device : iocalv, iocayn
    {
        public readonly CS7PCCPConfig Config = new CS7PCCPConfig(false, S7CPUType.S7_300_400) { Dest = "10.0.0.9", Timeout = 2500, GatewayAddress = "10.0.0.1", SubnetIdAsString = "0011-0002" };
        public string CPUName { get; set; } = "CPU1";
        public CS7PCCPConfig iogs(int index) => Config;
    }

    // The S5 connection page loads the device's address and its timeout in whole seconds, and stores what is
    // edited as an S5 connection: the timeout back in ms, the routing and the shared CPU name cleared.
    [Fact]
    public void S5PageStoresAnS5ConnectionWithoutRouting()
    {
        var device = new Device();
        using (var page = new qualelia.IoManagement.S5Connection())
        {
            iomaeh connection = page;
            connection.iosk(device, 0);
            var address = All(page).OfType<TextBox>().Single(t => t.Name == "tbAddress");
            var timeout = All(page).OfType<NumericUpDown>().Single(t => t.Name == "spTimeout");
            Assert.Equal("10.0.0.9", address.Text);
            Assert.Equal(2, timeout.Value);
            address.Text = "10.0.0.20";
            timeout.Value = 3;
            connection.iosl();
        }
        Assert.Equal("10.0.0.20", device.Config.Dest);
        Assert.Equal(3000, device.Config.Timeout);
        Assert.Equal(S7ConnMode.S5, device.Config.ConnMode);
        Assert.Equal("", device.Config.GatewayAddress);
        Assert.Equal("", device.CPUName);
    }

    // The S7-1200/1500 page shows the TSAPs as resource and rack bytes and stores the edited ones back.
    [Fact]
    public void S71500PageStoresTheEditedTsaps()
    {
        var device = new Device();
        device.Config.LocalRes = 0x1002;
        device.Config.RemoteRes = 0x0301;
        using (var page = new qualelia.IOManagerNS.iomaeb())
        {
            iomaeh connection = page;
            connection.iosk(device, 0);
            TextBox Box(string name) => All(page).OfType<TextBox>().Single(t => t.Name == name);
            Assert.Equal("10", Box("tbLocalResId").Text);
            Assert.Equal("02", Box("tbLocalRackID").Text);
            Box("tbRemoteResId").Text = "03";
            Box("tbRemoteRackID").Text = "11";
            connection.iosl();
        }
        Assert.Equal(0x0311, device.Config.RemoteRes);
        Assert.Equal(0x1002, device.Config.LocalRes);
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
