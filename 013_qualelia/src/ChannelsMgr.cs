using System;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;

/// <summary>Lists the clients connected to the local server: name, user, address and since when.</summary>
internal class ChannelsMgr : ListView
{
	public ChannelsMgr()
	{
		View = View.Details;
		FullRowSelect = true;
		HideSelection = false;
		Columns.Add("Client", 120);
		Columns.Add("User", 100);
		Columns.Add("Address", 100);
		Columns.Add("Connected", 130);
	}

	/// <summary>Reloads the list from the server; empty while it is not connected.</summary>
	public void UpdateChannels(cytaRioServerManager server)
	{
		ClientInfo[] clients = null;
		if (server != null && server.Connected)
		{
			try
			{
				clients = server.GetClientInfos();
			}
			catch (Exception)
			{
			}
		}
		BeginUpdate();
		Items.Clear();
		if (clients != null)
		{
			foreach (ClientInfo ci in clients)
			{
				if (ci == null)
					continue;
				Items.Add(new ListViewItem(new string[] { ci.ClientName ?? "", ci.UserName ?? "", ci.IPAddress ?? "", ci.ConnectionTime.ToLocalTime().ToString("g") }));
			}
		}
		EndUpdate();
	}
}
