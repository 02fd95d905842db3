/*
 * Starts qualelia.Server.exe from the tests' own folder with a free port, an /exitafter:60 limit
 * and any extra arguments. On Mono it runs the program through mono, and the call blocks until the
 * server's output reports that it listens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>Starts the stand-in server program (beside the tests) on a free loopback port and waits until it listens.</summary>
static class StandInServer
{
    public static Process Start(out int port, string arguments = "")
    {
        // Binding to port 0 lets the system pick a free port, which is read and then released for
        // the server to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string exe = Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "qualelia.Server.exe");
        bool mono = Type.GetType("Mono.Runtime") != null;
        var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "/port:" + port + " /exitafter:60 " + arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
        };
        Process server = Process.Start(start);
        string line;
        // Output is read line by line until a line contains "listening". A null line means the
        // process ended before that.
        while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
        {
        }
        if (line == null)
            throw new InvalidOperationException("the stand-in server ended before it listened");
        return server;
    }
}
