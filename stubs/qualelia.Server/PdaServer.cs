// Stand-in for the acquisition server: the object the clients reach at gtcp://host:port/cytaRioServer.
// Connect gives each client a manager of its own; no licence is needed to connect, and none is granted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Server.Host
{
	public class PdaServer : MarshalByRefObject, IPdaServer7
	{
		public const string ObjectUri = "cytaRioServer";

		readonly ServerState m_state;

		public PdaServer(ServerState state)
		{
			m_state = state;
		}

		public string Name => Environment.MachineName;

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public IPdaServerManager Connect(IKeepAlive keepAlive, ref string clientName, bool liteMode, int version)
		{
			return Connect(keepAlive, ref clientName, liteMode, version, null, null);
		}

		/// <summary>
		/// The stand-in has no user accounts: the user name is recorded, the password not checked. A name
		/// already connected gets a number appended, which the client then uses.
		/// </summary>
		public IPdaServerManager Connect(IKeepAlive keepAlive, ref string clientName, bool liteMode, int version, string userName, string password)
		{
			string baseName = string.IsNullOrEmpty(clientName) ? "Client" : clientName;
			string name = baseName;
			string[] names = m_state.Sessions.Select(s => s.Info.ClientName).ToArray();
			for (int i = 2; names.Contains(name); i++)
				name = baseName + " (" + i + ")";
			clientName = name;

			var info = new ClientInfo
			{
				ClientName = name,
				UserName = string.IsNullOrEmpty(userName) ? name : userName,
				ConnectionTime = DateTime.UtcNow,
				LiteMode = liteMode,
				AcquiredLicenses = new int[0],
				// the server only listens on the loopback address
				IPAddress = "127.0.0.1",
				LocalClient = true,
				ClientVersion = string.Format("{0}.{1}.{2}", version / 1000000, version / 1000 % 1000, version % 1000)
			};
			var session = new ServerManager(m_state, keepAlive, info);
			m_state.AddSession(session);
			return session;
		}

		public IFileDownload DownloadInstaller(out string fileName, out long fileSize)
		{
			throw new NotSupportedException("The stand-in server carries no client installer.");
		}

		/// <summary>Drops the named client; when the server has a password, the requester must give it.</summary>
		public void Disconnect(string requester, string clientToDisconnect, string password)
		{
			if (m_state.IsPasswordProtected && !m_state.CheckPassword(password))
				throw new QualeliaLoginException("Wrong server password.");
			foreach (ServerManager session in m_state.Sessions)
				if (session.Info.ClientName == clientToDisconnect)
				{
					m_state.Log(clientToDisconnect + " is disconnected by " + requester, qualeliaMessageType.Info);
					session.Send(PdaServerManagerEventFlag.Shutdown, h => h.OnShutDown(m_state.ServerName));
					session.Disconnect();
				}
		}

		public void ConfigureAsMultiStationSlave(string requester, string password)
		{
			throw new NotSupportedException("The stand-in server has no multi-station mode.");
		}

		public string[] GetUserNames()
		{
			return new[] { cytaRioUser.Admin.UserName };
		}

		public List<string> GetSupportedFeatures()
		{
			return new List<string>();
		}
	}
}
