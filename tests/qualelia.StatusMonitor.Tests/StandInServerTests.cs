using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using qualelia.Client;
using Xunit;

public class StandInServerTests
{
    // The monitor's own server manager connects to the stand-in server (run as its program, on a free
    // port) the way the tray does, reads the acquisition state, starts it and finds the licence refused.
    [Fact]
    public void MonitorReadsStateOfStandInServer()
    {
        using (Process server = StandInServer.Start(out int port))
        {
            try
            {
                var monitor = new cytaRioServerManager(new ServerInfo("localhost", port));
                monitor.OnArchiverStarted += delegate { };
                Assert.True(monitor.Connect(true));
                Assert.False(monitor.IsRunning());
                Assert.Equal(0, monitor.GetCurrentStatus());
                Assert.Contains(monitor.GetClientInfos(), c => c.IPAddress == "127.0.0.1");

                Assert.True(monitor.Start(null));
                Assert.True(monitor.IsRunning());
                Assert.True(monitor.Archiver.ArchiverStatus.Running);

                Assert.False(monitor.GetLicenseInfo().DongleFound);
                Assert.False(monitor.AcquireLicense(1));
                var history = monitor.GetEventHistory();
                Assert.Contains(history, e => e.Description.StartsWith("Acquisition started"));
                Assert.Contains(history, e => e.Description.StartsWith("Licence 1 refused"));
                monitor.Disconnect();
                Assert.False(monitor.Connected);
                var next = new cytaRioServerManager(new ServerInfo("localhost", port));
                Assert.True(next.Connect(true));
                Assert.Contains(next.GetEventHistory(), e => e.Description.EndsWith(" disconnected"));
                next.Disconnect();
            }
            finally
            {
                if (!server.HasExited)
                    server.Kill();
            }
        }
    }

    // A monitor that makes no call notices that the server process ended: it disconnects as from a dead connection.
    [Fact]
    public void MonitorNoticesServerProcessEnd()
    {
        using (Process server = StandInServer.Start(out int port))
        {
            var monitor = new cytaRioServerManager(new ServerInfo("localhost", port));
            var lost = new System.Threading.ManualResetEvent(false);
            monitor.ServerDisconnected += delegate { lost.Set(); };
            Assert.True(monitor.Connect(true));
            server.Kill();
            Assert.True(lost.WaitOne(30000));
            Assert.False(monitor.Connected);
        }
    }
}
