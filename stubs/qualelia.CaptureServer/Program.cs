// Stand-in for a camera server (a device host, not rebuilt): it hosts only the login checks of part 009's
// ICCDiagnostics at net.tcp://localhost:14809/CCDiagnostics, the endpoint the client's image server page asks,
// and answers them from the users given on its command line (user=password). It runs until Enter, Ctrl-C or
// the /exitafter:seconds time. Its other diagnostics (status, cameras, licence, clients) are not served.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using qualelia.CaptureCAM;

namespace qualelia.CaptureServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class Diagnostics : ICCDiagnostics
	{
		readonly Dictionary<string, string> users;

		public Diagnostics(Dictionary<string, string> users)
		{
			this.users = users;
		}

		/// <summary>True for a known user (names without case) with this password; a wrong one is refused with false.</summary>
		public bool CheckUserPassword(string username, string password)
		{
			string known;
			bool ok = username != null && users.TryGetValue(username, out known) && known == (password ?? "");
			Console.WriteLine("Login {0}: {1}", username, ok ? "accepted" : "refused");
			return ok;
		}

		/// <summary>A stored login: checked as its user name and password, since no domain is known here.</summary>
		public bool CheckUserPasswordV4(LoginData loginData)
		{
			return loginData != null && CheckUserPassword(loginData.UserName, loginData.Pwd);
		}

		public CCStatus GetStatus() { throw new NotSupportedException(); }
		public CameraStatus GetCameraStatus(string cameraName) { throw new NotSupportedException(); }
		public LicenseInfo GetLicenseInfo() { throw new NotSupportedException(); }
		public List<ClientConnectionInfo> GetClientsInfo() { throw new NotSupportedException(); }
	}

	public static class Program
	{
		static int Main(string[] args)
		{
			var users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			int exitAfter = 0;
			foreach (string arg in args)
			{
				if (arg.StartsWith("/exitafter:") && int.TryParse(arg.Substring(11), out exitAfter) && exitAfter > 0)
					continue;
				int eq = arg.IndexOf('=');
				if (eq <= 0 || arg.StartsWith("/"))
				{
					Console.Error.WriteLine("usage: qualelia.CaptureServer.exe user=password [user=password ...] [/exitafter:seconds]");
					return 2;
				}
				users[arg.Substring(0, eq)] = arg.Substring(eq + 1);
			}

			var host = new ServiceHost(new Diagnostics(users), new Uri("net.tcp://localhost:14809/"));
			host.AddServiceEndpoint(typeof(ICCDiagnostics), new NetTcpBinding(SecurityMode.None, false), "CCDiagnostics");
			try
			{
				host.Open();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Cannot listen on localhost:14809: {0}", ex.Message);
				return 1;
			}
			Console.WriteLine("Stand-in camera server at net.tcp://localhost:14809/CCDiagnostics, {0} user(s).", users.Count);

			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			if (!Console.IsInputRedirected)
				new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
			stop.WaitOne(exitAfter > 0 ? exitAfter * 1000 : Timeout.Infinite);
			host.Abort();
			return 0;
		}
	}
}
