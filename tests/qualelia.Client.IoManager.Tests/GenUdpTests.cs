using System.Linq;
using System.Windows.Forms;
using qualelia.Drivers;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class GenUdpTests
{
    // A generic UDP interface's node opens its page; the port list entered there reaches the server's I/O
    // configuration with Apply.
    [Fact]
    public void ThePortListIsStored()
    {
        iocagx config = ApplyOnPage<qualelia.Client.GenUdpInterfaceControl>(PcInterfaceType.GenUdp, page =>
        {
            Find<TextBox>(page, "tbPortList").Text = "6000, 6010-6012";
        });
        Assert.Equal("6000, 6010-6012", ((CGenUdpInterface)config.iocd.Single(i => i.iokf == PcInterfaceType.GenUdp)).GenUdpPorts);
    }
}
