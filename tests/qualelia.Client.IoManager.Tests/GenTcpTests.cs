using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.ioConfigHandler;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class GenTcpTests
{
    // A generic TCP interface's node opens its page; the ports and send buffer set there reach the server's
    // I/O configuration with Apply.
    [Fact]
    public void PortsAndSendBufferAreStored()
    {
        iocagx config = ApplyOnPage<qualelia.IOManager.Controls.GenTcpInterfaceControl>(PcInterfaceType.GenTcp, page =>
        {
            Find<TextBox>(page, "tbPortList").Text = "5010,5020-5022";
            Find<NumericUpDown>(page, "numBufSize").Value = 4096;
        });
        var genTcp = (IOCGenericTCPInterfaceModule)config.iocd.Single(i => i.iokf == PcInterfaceType.GenTcp);
        Assert.Equal("5010,5020-5022", genTcp.TCPPorts);
        Assert.Equal(4096, genTcp.SendBufferSizeInKByte);
    }

    // The node of the generic TCP output interface (the GenTcp interface's sending side) opens its connection page.
    [Fact]
    public void TheOutputInterfaceGetsItsConnectionPage()
    {
        using (iomjp window = new iomjp())
        {
            iocarg output = new iocarg(new iocagx(), new PhysId(PcInterfaceType.GenTcpOutput, 0), 0, 1);
            Assert.IsType<GenTcpOutputInterfaceControl>(window.iomao(output).iopc());
        }
    }
}
