using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The OPC server node below "General": its page's settings are kept in the configuration.
    public class w1a_OpcServerTests
    {
        [Fact]
        public void ServerSwitchedOnWithMoreConnectionsIsStored()
        {
            iocagx config = ApplyOnPage<OPCServerControl>("OPCServer", page =>
            {
                Find<CheckBox>(page, "ckEnabled").Checked = true;
                Find<NumericUpDown>(page, "spMaxConnections").Value = 32;
            });
            Assert.True(config.OPCServer.Enabled);
            Assert.Equal(32, config.OPCServer.MaxConnections);
        }
    }
}
