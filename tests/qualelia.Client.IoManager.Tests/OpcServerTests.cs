using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The OPC server node below "General": its page's settings are kept in the configuration.
    public class OpcServerTests
    {
        [Fact]
        public void ServerSwitchedOnWithMoreConnectionsIsStored()
        {
            iocagx config = ApplyOnPage<OPCServerControl>("OPC", page =>
            {
                Find<CheckBox>(page, "ckEnabled").Checked = true;
                Find<NumericUpDown>(page, "spMaxConnections").Value = 32;
            });
            Assert.True(config.OPCServer.Enabled);
            Assert.Equal(32, config.OPCServer.MaxConnections);
        }

        // The page asks the server for its connection statistics and shows only the answer to that request: an
        // update time of 0 reads "- ", and an answer without statistics empties the fields.
        [Fact]
        public void OnlyTheAnswerToItsRequestIsShown()
        {
            using (var page = new OPCServerControl())
            {
                var provider = new LinkDiagnoseProvider();
                page.ionl(provider);
                Assert.Equal(DiagnoseRequestType.DRT_OpenConnectionStatistics, provider.Requests[0].RequestType);
                page.iomac("", provider.RequestId, new object[] { new OPCStatistics { NrClients = 3, UpdateTime = 0 } });
                Assert.Equal("3", Find<TextBox>(page, "tbClients").Text);
                Assert.Equal("- ", Find<TextBox>(page, "tbUpdateTime").Text);
                page.iomac("", provider.RequestId + 1, new object[] { new OPCStatistics { NrClients = 5 } });
                Assert.Equal("3", Find<TextBox>(page, "tbClients").Text);
                page.iomac("", provider.RequestId, new object[] { "no statistics" });
                Assert.Equal("", Find<TextBox>(page, "tbClients").Text);
            }
        }
    }
}
