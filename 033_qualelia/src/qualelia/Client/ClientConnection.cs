using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>Connection state change of a PdaClient (connected, disconnecting, disconnected).</summary>
	public delegate void ClientEventHandler(object sender, ClientEventArgs e);

	/// <summary>The server closed this client's connection because no client licence is left.</summary>
	public delegate void ClosedConnectionHandler(object sender, CantHaveClientLicenseArgs e);

	/// <summary>The server runs a newer client version than this one.</summary>
	public delegate void UpgradeAvailableHandler(object sender, UpgradeAvailableArgs e);

	/// <summary>How a connect is asked for.</summary>
	public enum ConnectMode
	{
		Normal,
		/// <summary>The user name was given with the server (command line, ServerInfo): no login prompt first.</summary>
		UserNameProvided,
		/// <summary>A new connection to the local server, replacing the current one.</summary>
		NEWCONNECT,
		// the obfuscated names of the server connection (ibaau): the same values in the same order
		ibaa = Normal,
		ibab = UserNameProvided,
		ibac = NEWCONNECT
	}

	public class UpgradeAvailableArgs : EventArgs
	{
		public UpgradeAvailableArgs(IPdaServer3 peer, string serverName, object upgradeOwner)
		{
			Peer = peer;
			ServerName = serverName;
			UpgradeOwner = upgradeOwner;
		}

		/// <summary>The server that offers the installer.</summary>
		public IPdaServer3 Peer { get; }
		public string ServerName { get; }
		/// <summary>The window that asked for the connection (a Form or null).</summary>
		public object UpgradeOwner { get; }
	}

	/// <summary>
	/// What a client keeps for one server: the layouts opened while connected to it. Detach hands them
	/// back when the client moves to another server, Attach takes them on.
	/// </summary>
	public class ServerSession
	{
		private readonly List<string> openLayouts = new List<string>();

		public event EventHandler DataStopped;

		public IList<string> OpenLayouts { get { return openLayouts.AsReadOnly(); } }

		public void Attach(string[] layouts)
		{
			if (layouts == null) return;
			foreach (string l in layouts)
				if (!openLayouts.Contains(l))
					openLayouts.Add(l);
		}

		public void Detach(string[] layouts)
		{
			if (layouts == null) return;
			foreach (string l in layouts)
				openLayouts.Remove(l);
			OnDataStopped();
		}

		/// <summary>The server stopped sending data for this session.</summary>
		public void OnDataStopped()
		{
			DataStopped?.Invoke(this, EventArgs.Empty);
		}
	}
}
