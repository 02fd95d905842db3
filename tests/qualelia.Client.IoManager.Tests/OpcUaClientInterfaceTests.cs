using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class OpcUaClientInterfaceTests
{
    // An OPC UA client interface's node opens its page (iomanl); "clear values on connection loss" set there
    // reaches the server with Apply and is read back with the configuration.
    [Fact]
    public void OpcUaClientOptionIsApplied()
    {
        iocagx config = ApplyOnPage<iomanl>(PcInterfaceType.OpcUaClient,
            page => Find<CheckBox>(page, "ckClear").Checked = true);
        var itf = (iocanf)config.iocd.Single(i => i.iokf == PcInterfaceType.OpcUaClient);
        Assert.True(itf.ioca);
    }
}
