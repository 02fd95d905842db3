// Stand-in for the acquisition server: the console host. It listens on localhost only, on the port the
// clients use (9170 unless /port:N says otherwise), until Enter, Ctrl-C or the /exitafter:seconds time.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using Belikov.GenuineChannels.GenuineTcp;

namespace qualelia.Server.Host
{
	public static class Program
	{
		public const int DefaultPort = 9170;

		static int Main(string[] args)
		{
			int port = DefaultPort;
			int exitAfter = 0;
			int hdPort = HdServer.DefaultPort;
			foreach (string arg in args)
			{
				string[] parts = arg.TrimStart('/', '-').Split(new[] { ':', '=' }, 2);
				string value = parts.Length > 1 ? parts[1] : "";
				switch (parts[0].ToLowerInvariant())
				{
					case "port":
						if (!int.TryParse(value, out port) || port <= 0 || port > 65535)
							return Usage();
						break;
					case "hdport":
						if (!int.TryParse(value, out hdPort) || hdPort < 0 || hdPort > 65535)
							return Usage();
						break;
					case "exitafter":
						if (!int.TryParse(value, out exitAfter) || exitAfter <= 0)
							return Usage();
						break;
					default:
						return Usage();
				}
			}

			ServerState state;
			try
			{
				state = Listen(port);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Cannot listen on 127.0.0.1:{0}: {1}", port, ex.Message);
				return 1;
			}
			Console.WriteLine("Stand-in acquisition server {0} listening on gtcp://localhost:{1}/{2} (no licence, no hardware).",
				state.ServerName, port, PdaServer.ObjectUri);
			try { if (hdPort > 0) HdServer.Listen(state, hdPort); }
			catch (Exception ex) { Console.Error.WriteLine("HD server not started on 127.0.0.1:{0}: {1}", hdPort, ex.Message); }

			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			if (!Console.IsInputRedirected)
				new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
			else
				Console.WriteLine("Stop with Ctrl-C.");
			stop.WaitOne(exitAfter > 0 ? exitAfter * 1000 : Timeout.Infinite);

			state.Log("Server shuts down", qualeliaMessageType.Info);
			state.ShutDown();
			// lets the shutdown notices reach the clients
			Thread.Sleep(500);
			return 0;
		}

		static int Usage()
		{
			Console.Error.WriteLine("usage: qualelia.Server.exe [/port:N] [/hdport:N (0: none)] [/exitafter:seconds]");
			return 2;
		}

		/// <summary>
		/// Opens the listening channel on 127.0.0.1:port and publishes the server object. The calls of the
		/// secure scheme (gstcp) arrive on the same port.
		/// </summary>
		public static ServerState Listen(int port)
		{
			var properties = new Hashtable();
			properties["name"] = "cytaRioServer:" + port;
			properties["port"] = port;
			properties["bindTo"] = "127.0.0.1";
			// a client that stops answering must not hold up a call back to it for long
			properties["InvocationTimeout"] = 10000;
			var channel = new GenuineTcpChannel(properties, null, null);
			ChannelServices.RegisterChannel(channel, false);

			var state = new ServerState();
			RemotingServices.Marshal(new PdaServer(state), PdaServer.ObjectUri, typeof(IPdaServer7));
			state.StartKeepAlive(TimeSpan.FromSeconds(10));
			state.Log("Server started", qualeliaMessageType.Info);
			return state;
		}
	}
}
