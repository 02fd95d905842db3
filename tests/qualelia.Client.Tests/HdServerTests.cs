using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.HD.View;
using Xunit;

public class HdServerTests
{
    // Configure → Select HD server with the stand-in's HD server: the client's HD reader logs in with the HD
    // settings of the client's configuration (admin); a wrong password is refused and the reader stays
    // disconnected. Connected, the HD signal tree the client docks lists the server's store with the signals of
    // its I/O configuration (named after the server, beside its event store), a signal's channel reads its values from the store, and the client's user context
    // counts the HD user as logged on (status bar). When the HD server ends, the reader notices.
    [Fact]
    public void HdReaderConnectsAndFillsTheSignalTree()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int hdPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (Process host = StandInServer.Start(out int port, "/hdport:" + hdPort))
        using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
        {
            try
            {
                ServerInfo hd = new ClientConfiguration().HdServerInfo;
                hd.Address = "127.0.0.1";
                hd.PortNr = hdPort;
                var tree = new HdSignalTree(reader, true);
                reader.UserLoginInfo.UserName = hd.UserName;
                reader.UserLoginInfo.Password = "wrong";
                Assert.Equal(HdConnectResult.Failed, reader.ConnectEx(hd.Address, hd.PortNr));
                Assert.False(reader.IsConnected());
                Assert.Contains("refuses", reader.ConnectionError);

                reader.UserLoginInfo.Password = hd.Password;
                Assert.Equal(HdConnectResult.Ok, reader.ConnectEx(hd.Address, hd.PortNr));
                TreeNode store = ((TreeView)tree.Control).Nodes.Cast<TreeNode>().Single(n => n.Text == Environment.MachineName);
                Assert.Equal(new[] { "Temperature", "Pressure", "Speed", "Force", "Pump on", "Valve open" },
                    store.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(HdChannelType.Digital, HdId.GetType((string)store.Nodes[4].Tag));
                // a signal dragged from the tree onto the watch window is labelled through the client's channel id
                // parser, which asks the reader with names permitted: the store and the signal's name, not its id
                Assert.Equal(Environment.MachineName + "\\Temperature", reader.GetDisplayName((string)store.Nodes[0].Tag,
                    HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true));
                // the client's HD channel of Temperature (10 ms): one second of the store's values, a sine of amplitude 10
                var channel = qualelia.Plugins.HdChannelWrapper.Create(reader.ChannelManager.AddReferences(new[] { (string)store.Nodes[0].Tag })[0]);
                long end = DateTime.UtcNow.Ticks;
                IHdIterator values = null;
                channel.RequestData(new qualelia.Client.Data.TimeRange(end - TimeSpan.TicksPerSecond, end), false, r => values = r.Iterator, null);
                Assert.Equal(TimeSpan.TicksPerMillisecond * 10, channel.TimebaseL);
                int count = 0;
                for (; !values.IsEob(); values.Next(), count++)
                    Assert.InRange(values.Y.FloatValue, -10f, 10f);
                Assert.InRange(count, 99, 101);
                var user = new ibagg();
                user.UpdateCurrentUser(reader.UserManager.GetCurrentUser() as PdaClientUser);
                Assert.True(user.HdLoggedIn);
                Assert.Equal("admin", user.HdUser.UserName);

                // the HD server ends: the reader notices and is disconnected
                var lost = new System.Threading.ManualResetEventSlim();
                reader.ConnectionChanged += (s, e) => { if (!reader.IsConnected()) lost.Set(); };
                host.Kill();
                Assert.True(lost.Wait(TimeSpan.FromSeconds(20)));
                Assert.Contains("does not answer", reader.ConnectionError);
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
