using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Plugins;

/// <summary>
/// Archiver tab of the status window: the archiver status tree of the local server. The tree
/// polls the server's archiver itself while it is shown; this tab hands it the connection.
/// </summary>
internal class staaf : UserControl, staas
{
	readonly ArchiverStatusControl m_status;

	public staaf()
	{
		m_status = new ArchiverStatusControl { Dock = DockStyle.Fill };
		Controls.Add(m_status);
	}

	/// <summary>The tree's connection to the local server, or null while it is not connected.</summary>
	void Connect()
	{
		cytaRioServerManager server = staau.Client;
		IArchiver archiver = null;
		try
		{
			if (server != null && server.Connected)
				archiver = server.Archiver;
		}
		catch (System.Exception)
		{
			archiver = null;
		}
		if (archiver == null)
		{
			m_status.Connection = null;
			return;
		}
		// The monitor runs on the server machine as its administrator (UserContext starts both
		// sides as Admin), so it holds the admin client rights.
		m_status.Connection = new ArchiverConnection
		{
			Connected = true,
			Archiver = new ServerArchiver(archiver),
			ServerName = server.ServerName,
			Rights = new hdd(PdaClientRightsFlag.Admin)
		};
	}

	public void stac(bool visible)
	{
		Connect();
	}

	public void stab(bool visible)
	{
		m_status.Connection = null;
	}

	public void stah()
	{
		if (m_status.Connection == null)
			Connect();
	}

	public void stai()
	{
	}
}
