using System;
using qualelia;
using qualelia.Client;

namespace DotNetMagic
{
	/// <summary>
	/// The monitor's server connection as the transparent data providers see it: they disconnect
	/// it when a remote call fails and hand their handlers to its data events.
	/// </summary>
	public class NetworkServer : cytaRioServerManager
	{
		public NetworkServer(ServerInfo info)
			: base(info)
		{
		}

		/// <summary>Security session name the data connections of this server run in.</summary>
		public string host => ChannelName;

		/// <summary>Identifies this client's connection, so each one gets its own named data connections.</summary>
		public Guid localId => Guid;

		/// <summary>New acquisition data of the providers this connection created.</summary>
		public event NewIoDataEventHandler IoDataEvent
		{
			add { NewIoData += value; }
			remove { NewIoData -= value; }
		}

		/// <summary>New Inspectra data of the providers this connection created.</summary>
		public event NewInspectraDataEventHandler InspectraDataEvent
		{
			add { NewInspectraData += value; }
			remove { NewInspectraData -= value; }
		}
	}
}

namespace qualelia.Client
{
	/// <summary>
	/// Connection to one acquisition server as the client-side provider wrappers use it: the
	/// security channel of their calls, the diagnose events, and the GUID of the host it runs on
	/// (several connections to one host share that host's channel resources).
	/// </summary>
	public class CPdaServer : DotNetMagic.NetworkServer, ISecureChannelOwner, qualelia.Server.stba
	{
		public CPdaServer(ServerInfo info)
			: base(info)
		{
		}

		/// <summary>GUID the remote host reported; set when the connection is added to its host's user list.</summary>
		public Guid HostGuid { get; set; }

		/// <summary>Security session name the calls of this connection run in.</summary>
		public string SecureChannelName => ChannelName;

		string ISecureChannelOwner.SecureChannelName => SecureChannelName;

		/// <summary>"address:port" of the server, naming the diagnose connection to it.</summary>
		public string HostString => IpAddress + ":" + PortNr;

		public event DiagnoseInfoEventHandler DiagInfoEvent
		{
			add { DiagnoseInfo += value; }
			remove { DiagnoseInfo -= value; }
		}
	}
}

/// <summary>The status form's server: the security session its OPC UA browsing runs in.</summary>
internal interface ISecureChannelOwner
{
	string SecureChannelName { get; }
}
