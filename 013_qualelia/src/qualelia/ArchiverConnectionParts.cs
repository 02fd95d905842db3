using qualelia;

namespace qualelia.Server
{
	/// <summary>The server an archiver status panel shows.</summary>
	public interface stba : qualelia.Client.IServerConnection
	{
	}
}

namespace qualelia.Server.Archiver
{
	/// <summary>The archiver of that server: its status and manual triggers.</summary>
	public interface stbe : IArchiver
	{
	}
}

namespace qualelia.Plugins
{
	/// <summary>Client rights of the logged-in user on the server the panel shows.</summary>
	public class hdd
	{
		readonly PdaClientRightsFlag m_rights;

		public hdd(PdaClientRightsFlag rights)
		{
			m_rights = rights;
		}

		/// <summary>True when the user holds every bit of the right.</summary>
		public bool HasRight(PdaClientRightsFlag right) => (m_rights & right) == right;
	}
}
