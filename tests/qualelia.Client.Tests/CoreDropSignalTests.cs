using System.Diagnostics;
using qualelia.Client;
using qualelia.Client.Data;
using Xunit;

public class CoreDropSignalTests
{
    // A signal dropped from the signal tree on a view (the view sets its channel id and asks the view host
    // for a reference) becomes, through the client's data manager and its PDA time base, a channel of the
    // server connection's live data store: the signal of the server's configuration by its name.
    [Fact]
    public void DroppedSignalIsAChannelOfTheConnectionsLiveDataStore()
    {
        using (Process host = StandInServer.Start(out int port))
        {
            var server = new ibaau(new ServerInfo("127.0.0.1", port));
            try
            {
                var store = new cytaRio.ibafi(server);
                Assert.True(server.Connect(true));
                var provider = new cytaRio.LiveStoreDataProvider(store);
                var manager = new cytaRio.qualeliaTS { PdaHandler = new cytaRio.PdaTimeBaseHandler(provider, provider) };
                manager.AddReferencesEx(new[] { "[1:0]" }, out IChannelInfo2[] infos);
                Assert.Equal("[1:0]", Assert.Single(infos).Id);
                Assert.Equal("Temperature", infos[0].Channel.Name);
                manager.RemoveReferences(new[] { "[1:0]" });
            }
            finally
            {
                server.Disconnect();
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
