using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class EthernetIPInterfaceTests
    {
        // The window opens the EtherNet/IP interface page for an EtherNet/IP interface; the multicast address and time
        // to live set on the page reach the server with Apply and are read back with the configuration file.
        [Fact]
        public void MulticastSettingsAreAppliedWithTheInterface()
        {
            iocagx config = ApplyOnPage<EthernetIPInterfaceControl>(PcInterfaceType.EthernetIP, page =>
            {
                TextBox address = Find<TextBox>(page, "tbMulticastAddress");
                NumericUpDown ttl = Find<NumericUpDown>(page);
                Assert.Equal("0.0.0.0", address.Text);
                Assert.Equal(1, ttl.Value);
                address.Text = "239.192.1.10";
                ttl.Value = 16;
            });
            IOModuleConfig stored = config.iocd.OfType<IOModuleConfig>().Single();
            Assert.Equal("239.192.1.10", qualelia.Utility.TextHelper.PrintIPAddress(stored.ip));
            Assert.Equal(16, stored.ttl);
        }
    }
}
