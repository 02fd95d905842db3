using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;

namespace cytaRio.Client.ServerManager
{
	/// <summary>A panel of the server window that follows the server it is bound to.</summary>
	public interface IOnlineTab
	{
		void BoundTo();
		void ServerUnbound();
		void Selecting(bool pSelected);
		void Selected(bool pSelected);
	}

	/// <summary>The server the tray monitor watches: the local server of the status window.</summary>
	public class Server
	{
		static Server s_instance;

		Server(cytaRioServerManager manager)
		{
			Manager = manager;
		}

		public static Server Instance
		{
			get
			{
				if (s_instance == null || s_instance.Manager != staau.Client)
					s_instance = new Server(staau.Client);
				return s_instance;
			}
		}

		public cytaRioServerManager Manager { get; }

		public bool Connected => Manager != null && Manager.Connected;
	}

	/// <summary>
	/// The event log of a server: the history the server keeps, followed by every message it logs
	/// while the log is bound. A null Server empties the list.
	/// </summary>
	public class BoundEventLog : UserControl
	{
		readonly ListView m_list;
		Server m_server;

		public BoundEventLog()
		{
			m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
			m_list.Columns.Add("Time", 130);
			m_list.Columns.Add("Type", 70);
			m_list.Columns.Add("Source", 120);
			m_list.Columns.Add("Description", 440);
			Controls.Add(m_list);
		}

		public Server Server
		{
			get { return m_server; }
			set
			{
				if (m_server != null && m_server.Manager != null)
					m_server.Manager.MessageLogged -= OnMessageLogged;
				m_server = value;
				m_list.Items.Clear();
				if (m_server == null || !m_server.Connected)
					return;
				qualeliaEventCollection history = m_server.Manager.GetEventHistory();
				if (history != null)
				{
					m_list.BeginUpdate();
					foreach (qualeliaEvent ev in history)
						Add(ev);
					m_list.EndUpdate();
				}
				m_server.Manager.MessageLogged += OnMessageLogged;
			}
		}

		/// <summary>Comes on a remoting thread; the item is added on the UI thread.</summary>
		void OnMessageLogged(string src, MessageLoggedEventArgs e)
		{
			if (IsDisposed || !IsHandleCreated)
				return;
			BeginInvoke(new Action(() => Add(e.Event)));
		}

		void Add(qualeliaEvent ev)
		{
			if (ev == null)
				return;
			var item = new ListViewItem(new[] { ev.Time.ToString("G"), ev.Type.ToString(), ev.Source, ev.Description });
			if (ev.Type == qualeliaMessageType.Error)
				item.ForeColor = Color.Red;
			else if (ev.Type == qualeliaMessageType.Warning)
				item.ForeColor = Color.DarkOrange;
			m_list.Items.Add(item);
			item.EnsureVisible();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Server = null;
			base.Dispose(disposing);
		}
	}

	/// <summary>The events tab as a tab of the status window: bound while it is the visible tab.</summary>
	public partial class EventsTab : staas
	{
		void staas.stac(bool visible)
		{
			if (visible)
				BoundTo();
		}

		void staas.stab(bool visible)
		{
			ServerUnbound();
			Selecting(false);
		}

		void staas.stah() => Selected(true);

		void staas.stai() => Selecting(false);
	}
}
