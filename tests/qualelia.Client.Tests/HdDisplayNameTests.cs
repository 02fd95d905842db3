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

public class HdDisplayNameTests
{
    // An HD signal dragged from the HD signal tree (its node's id) onto the watch window is labelled by the client's
    // channel id parser, which asks the HD reader for the name as it does (names permitted, with the store):
    // the store and the signal's name, not the id within the store.
    [Fact]
    public void HdSignalIsNamedByStoreAndName()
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
                var tree = new HdSignalTree(reader, true);
                reader.UserLoginInfo.UserName = hd.UserName;
                reader.UserLoginInfo.Password = hd.Password;
                Assert.Equal(HdConnectResult.Ok, reader.ConnectEx("127.0.0.1", hdPort));
                TreeNode store = ((TreeView)tree.Control).Nodes.Cast<TreeNode>().Single(n => n.Text == Environment.MachineName);
                string id = (string)store.Nodes[0].Tag;
                Assert.Equal(Environment.MachineName + "\\Temperature",
                    reader.GetDisplayName(id, HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true));
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
