using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Plugins;
using Xunit;

public class ArchiverStatusTests
{
    // The Archiver tab's tree polls the stand-in server's archiver through the monitor's connection:
    // the "no servers" node gives way to the server's node, whose image follows the acquisition state.
    [Fact]
    public void ArchiverTreeShowsStandInServer()
    {
        using (Process server = StandInServer.Start(out int port))
        using (var control = new ArchiverStatusControl())
        {
            try
            {
                var monitor = new cytaRioServerManager(new ServerInfo("localhost", port));
                Assert.True(monitor.Connect(true));
                TreeControl tree = control.Controls.OfType<TreeControl>().Single();
                Assert.Equal("No servers", tree.Nodes[0].Text);

                ArchiverConnection Connection() => new ArchiverConnection
                {
                    Connected = true,
                    Archiver = new ServerArchiver(monitor.Archiver),
                    ServerName = monitor.ServerName,
                    Rights = new hdd(PdaClientRightsFlag.Admin)
                };
                control.Connection = Connection();
                Assert.Equal(monitor.ServerName, tree.Nodes[0].Text);
                int stopped = tree.Nodes[0].ImageIndex;

                Assert.True(monitor.Start(null));
                control.Connection = Connection();
                Assert.NotEqual(stopped, tree.Nodes[0].ImageIndex);
                control.Connection = null;
                monitor.Disconnect();
            }
            finally
            {
                if (!server.HasExited)
                    server.Kill();
            }
        }
    }
}
