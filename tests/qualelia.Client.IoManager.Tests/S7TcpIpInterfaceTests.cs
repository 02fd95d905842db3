using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class S7TcpIpInterfaceTests
    {
        // The window opens the S7 TCP/IP interface page for an S7 protocol interface; it shows the protocol's default
        // port, and a port set on the page reaches the server with Apply and is read back with the configuration file.
        [Fact]
        public void ThePortSetOnThePageIsApplied()
        {
            iocagx config = ApplyOnPage<S7TcpIpInterfaceControl>(PcInterfaceType.S7_Protocol, page =>
            {
                NumericUpDown port = Find<NumericUpDown>(page, "spPortNr");
                Assert.Equal(4170, port.Value);
                port.Value = 4200;
            });
            Assert.Equal(4200, config.iocd.OfType<TcpIpInterfaceInfo>().Single(i => i.iokf == PcInterfaceType.S7_Protocol).PortNr);
        }

        // A VIP and a TDC interface open the same page with their own protocol's port, the one its Default button gives.
        [Theory]
        [InlineData(PcInterfaceType.VIP, 5001)]
        [InlineData(PcInterfaceType.TDC, 4171)]
        public void VipAndTdcInterfacesShowTheirProtocolsPort(PcInterfaceType type, int port)
        {
            iocagx config = ApplyOnPage<S7TcpIpInterfaceControl>(type, page =>
            {
                NumericUpDown spinner = Find<NumericUpDown>(page, "spPortNr");
                Assert.Equal(port, spinner.Value);
                spinner.Value = 1234;
                Find<Button>(page, "btReset").PerformClick();
            });
            Assert.Equal(port, config.iocd.OfType<TcpIpInterfaceInfo>().Single(i => i.iokf == type).PortNr);
        }
    }
}
