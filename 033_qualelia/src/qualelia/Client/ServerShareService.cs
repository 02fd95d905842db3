using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>
	/// The server connections of the client instances in this process. Instances that connect to the
	/// same server (ServerInfo.ToString()) may share one connection and its layouts; an ActiveX
	/// instance records its server under its Guid when it closes, so the next instance with that Guid
	/// takes the connection over instead of opening a new one. With AutoReconnect, lost connections
	/// that are in use are reconnected by a monitor every ten seconds.
	/// </summary>
	internal sealed class ServerShareService
	{
		public static ServerShareService Instance { get; } = new ServerShareService();

		private sealed class SharedServer
		{
			public string Key;
			public ibaau Client;
			public ServerInteractionFacade Facade;
			public LayoutModel Layouts = new LayoutModel();
			public int Users;
		}

		private readonly List<SharedServer> servers = new List<SharedServer>();
		private readonly Dictionary<string, string> previousServers = new Dictionary<string, string>();
		private Timer monitor;

		public bool AutoReconnect { get; set; }

		public ServerInteractionFacade ConnectToServer(ServerInfo address, bool useCurrentServerIfIdentical,
			out LayoutModel layoutModel, ClientRights rights)
		{
			string key = address.ToString();
			SharedServer shared = useCurrentServerIfIdentical ? servers.FirstOrDefault(s => s.Key == key) : null;
			if (shared == null)
			{
				// with its user context (ibagg): the server user logged on at connecting, whose rights the
				// data store dialog and the archiver status check
				ibaau client = new ibaau(address, new ibagg(), 0);
				shared = new SharedServer
				{
					Key = key,
					Client = client,
					Facade = new ServerInteractionFacade(address, () => Open(client), client) { DataStore = new cytaRio.ibafi(client) },
				};
				servers.Add(shared);
				if (address.Enabled)
					shared.Facade.Connect();
			}
			shared.Users++;
			if (shared.Facade.Connected && rights != null)
			{
				cytaRioUser user = shared.Client.GetLoggedOnUser();
				if (user != null)
					rights.SetPdaRights(user);
			}
			layoutModel = shared.Layouts;
			return shared.Facade;
		}

		private static IPdaServerManager Open(ibaau client)
		{
			if (!client.Connect(null, false, ibaat.ibac))
				throw new InvalidOperationException("No connection to " + client.Host);
			return client;
		}

		/// <summary>One user less; closeClients disconnects the server at once for every user.</summary>
		public void ReleaseServer(ServerInteractionFacade server, bool closeClients)
		{
			SharedServer shared = servers.FirstOrDefault(s => s.Facade == server);
			if (shared == null)
				return;
			if (shared.Users > 0)
				shared.Users--;
			if (closeClients)
				Close(shared);
			UpdateMonitoring();
		}

		/// <summary>Closes the servers no instance uses and no ActiveX Guid has recorded.</summary>
		public void RemoveUnusedServers()
		{
			foreach (SharedServer shared in servers.ToArray())
				if (shared.Users == 0 && !previousServers.ContainsValue(shared.Key))
					Close(shared);
			UpdateMonitoring();
		}

		/// <summary>Closes the unused connections to the server named key.</summary>
		public void CloseServer(string key)
		{
			foreach (SharedServer shared in servers.Where(s => s.Key == key && s.Users == 0).ToArray())
				Close(shared);
			UpdateMonitoring();
		}

		private void Close(SharedServer shared)
		{
			servers.Remove(shared);
			shared.Facade.Disconnect();
			shared.Client.Disconnect();
		}

		/// <summary>
		/// The server recorded for an ActiveX Guid (null when none). An instance without a Guid gets a
		/// new one; modified then tells that the host must store it.
		/// </summary>
		public void GetPreviousServer(ref string guid, out string previousServer, out bool modified)
		{
			modified = false;
			if (string.IsNullOrEmpty(guid))
			{
				guid = Guid.NewGuid().ToString();
				modified = true;
			}
			previousServers.TryGetValue(guid, out previousServer);
		}

		public void SetPreviousServer(string guid, string server)
		{
			if (!string.IsNullOrEmpty(guid))
				previousServers[guid] = server;
		}

		public void RemovePreviousServer(string guid)
		{
			if (!string.IsNullOrEmpty(guid))
				previousServers.Remove(guid);
		}

		/// <summary>Runs the reconnect monitor while AutoReconnect is on and a server is in use.</summary>
		public void UpdateMonitoring()
		{
			bool needed = AutoReconnect && servers.Any(s => s.Users > 0);
			if (needed && monitor == null)
			{
				monitor = new Timer { Interval = 10000 };
				monitor.Tick += (s, e) => ReconnectNow();
				monitor.Start();
			}
			else if (!needed && monitor != null)
			{
				monitor.Dispose();
				monitor = null;
			}
		}

		/// <summary>Reconnects the lost connections in use, unless reconnecting is suspended.</summary>
		public void ReconnectNow()
		{
			if (ReconnectManager.Instance.IsSuspended)
				return;
			foreach (SharedServer shared in servers.ToArray())
				if (shared.Users > 0 && (!shared.Facade.Connected || !shared.Client.Connected))
				{
					shared.Facade.Disconnect();
					shared.Facade.TryExtendedReconnect();
				}
		}
	}
}
