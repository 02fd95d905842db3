using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class MqttInterfaceTests
{
    // An MQTT interface's node opens its page; "allow inaccessible data" set there reaches the server with
    // Apply and is read back with the configuration.
    [Fact]
    public void MqttInterfaceOptionIsApplied()
    {
        iocagx config = ApplyOnPage<MqttInterfaceControl>(PcInterfaceType.Mqtt,
            page => Find<CheckBox>(page, "ckAllowInaccessible").Checked = true);
        var itf = (MqttInterfaceConfig)config.iocd.Single(i => i.iokf == PcInterfaceType.Mqtt);
        Assert.True(itf.AllowInaccessible);
    }
}
