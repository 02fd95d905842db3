using System.Linq;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class OpcClientInterfaceTests
{
    // An OPC client interface's node opens its page; a timeout typed there and then switched off is kept as a
    // negative value (the spinner's value with the box's state), and with "clear on stop" it reaches the
    // server with Apply and is read back with the configuration.
    [Fact]
    public void OpcClientTimeoutSwitchedOffIsKeptNegative()
    {
        iocagx config = ApplyOnPage<OpcClientInterfaceControl>(PcInterfaceType.OpcClient, page =>
        {
            Find<NumericUpDown>(page).Value = 45;
            Assert.True(Find<CheckBox>(page, "ckTimeout").Checked);
            Find<CheckBox>(page, "ckTimeout").Checked = false;
            Find<CheckBox>(page, "ckClearOnStop").Checked = true;
        });
        var itf = (OpcClientConfiguration)config.iocd.Single(i => i.iokf == PcInterfaceType.OpcClient);
        Assert.Equal(-45, itf.Timeout);
        Assert.True(itf.ClearDataWhenStop && !itf.IgnoreWhenStop);
    }
}
