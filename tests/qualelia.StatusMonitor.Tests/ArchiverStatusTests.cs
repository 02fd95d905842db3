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
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string exe = Path.Combine(Path.GetDirectoryName(typeof(ArchiverStatusTests).Assembly.Location), "qualelia.Server.exe");
        bool mono = Type.GetType("Mono.Runtime") != null;
        var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "/port:" + port + " /exitafter:60")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
        };
        using (Process server = Process.Start(start))
        using (var control = new ArchiverStatusControl())
        {
            try
            {
                string line;
                while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
                {
                }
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
