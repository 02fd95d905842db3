using System;
using qualelia;

namespace qualelia.Proxies
{
	/// <summary>
	/// The client connection as the Inspectra and dat file wrappers see it: the security session
	/// names of its server connection and client id, its Inspectra data event, and the disconnect
	/// the wrappers call when the remote side fails. Hands on to the client's server connection (ibaau).
	/// </summary>
	public class ClientControl
	{
		private readonly ibaau connection;
		public string m_networkUser;
		public string m_inspectraNetworkUser;
		public int m_iClientID;

		public ClientControl(ibaau connection, int clientId)
		{
			this.connection = connection;
			m_iClientID = clientId;
			m_networkUser = connection == null ? null : connection.SecurityContextName;
			m_inspectraNetworkUser = m_networkUser;
		}

		/// <summary>Data of the Inspectra requests arrives through the server connection.</summary>
		public event NewInspectraDataEventHandler OnNewInspectraData
		{
			add { if (connection != null) connection.OnPdaInspectraData += value; }
			remove { if (connection != null) connection.OnPdaInspectraData -= value; }
		}

		public void Disconnect(bool fromExceptionSrc)
		{
			if (connection != null)
				connection.Disconnect(fromExceptionSrc);
		}
	}
}
