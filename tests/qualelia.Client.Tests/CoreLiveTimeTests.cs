using System;
using System.Diagnostics;
using System.Threading;
using qualelia.Client;
using qualelia.Client.Data;
using Xunit;

public class CoreLiveTimeTests
{
    // The time the view area's refresh timer advances the views to: the client's data manager polls its PDA
    // source, the connection's live data store, which gives no time before the server sends data and then
    // moves on with the server's data while it acquires, to times at which a dropped signal has a value.
    [Fact]
    public void LiveViewTimeFollowsTheServersDataWhileItAcquires()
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
                manager.Sources[0] = store;
                manager.AddReferencesEx(new[] { "[1:0]" }, out IChannelInfo2[] infos);

                IMultiSource source = manager.Sources[0];
                Assert.Equal(0, source.ibaa(DateTime.Now, 50, out bool success, out _));
                Assert.False(success);

                Assert.True(server.Start(null));
                long first = 0, time = 0;
                var watch = Stopwatch.StartNew();
                while (time <= first && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(50);
                    long t = source.ibaa(DateTime.Now, 50, out success, out _);
                    if (success && !double.IsNaN(infos[0].Data.GetDouble(t)))
                    {
                        if (first == 0)
                            first = t;
                        else
                            time = t;
                    }
                }
                Assert.True(time > first && first > 0);
                Assert.InRange(infos[0].Data.GetDouble(time), -1000, 1000);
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
