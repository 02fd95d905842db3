using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using cytaRio;

namespace qualelia.Client
{
	/// <summary>
	/// The client's side of one (possibly shared) server connection: the server manager, the login and
	/// the reconnect. ServerShareService hands it out per server address.
	/// </summary>
	public class ServerInteractionFacade
	{
		private readonly Func<IPdaServerManager> connect;
		private IPdaServerManager server;
		private readonly IPdaServerManager connection;

		/// <param name="connect">Opens the connection to the server; throws when the server cannot be reached.</param>
		/// <param name="connection">The connection object, which exists (disconnected) before and between connects.</param>
		public ServerInteractionFacade(ServerInfo address, Func<IPdaServerManager> connect, IPdaServerManager connection = null)
		{
			Address = address;
			this.connect = connect;
			this.connection = connection;
		}

		public ServerInfo Address { get; }
		public string Password { get { return Address?.Password; } }

		public bool Connected { get { return server != null; } }

		public IPdaServerManager Server { get { return server; } }

		/// <summary>The connection object, also while it is not connected (the login and user dialogs use it then).</summary>
		public IPdaServerManager Connection { get { return server ?? connection; } }

		/// <summary>The live data store of the connection (the views' server channels), made before it connects.</summary>
		internal cytaRio.ibafi DataStore { get; set; }

		/// <summary>Connects once; false when the server is not reachable.</summary>
		public bool Connect()
		{
			try
			{
				server = connect();
			}
			catch (Exception)
			{
				server = null;
			}
			return server != null;
		}

		/// <summary>Tries to get the connection back: three attempts, a second apart.</summary>
		public bool TryExtendedReconnect()
		{
			for (int attempt = 0; attempt < 3; attempt++)
			{
				if (attempt > 0)
					Thread.Sleep(1000);
				if (Connect())
					return true;
			}
			return false;
		}

		public void Disconnect()
		{
			server = null;
		}

		/// <summary>The server's I/O manager; throws when not connected.</summary>
		public IIoManager GetIoManager()
		{
			if (server == null)
				throw new InvalidOperationException("Not connected to " + Address);
			return server.GetIoManager();
		}
	}

	/// <summary>
	/// Keeps the docking contents of the client's panel: which controls are docked in it, in order, so
	/// the client can store and restore them.
	/// </summary>
	public class DockSerializer : IDisposable
	{
		private ClientInstanceControlUI ui;
		private readonly object settings;
		private readonly List<string> contents = new List<string>();

		public DockSerializer(ClientInstanceControlUI ui, object settings)
		{
			this.ui = ui;
			this.settings = settings;
			foreach (Control c in ui.Controls)
				contents.Add(c.Name);
			ui.ControlAdded += OnControlAdded;
			ui.ControlRemoved += OnControlRemoved;
		}

		/// <summary>Names of the docked controls, in docking order.</summary>
		public IList<string> Contents { get { return contents.AsReadOnly(); } }

		private void OnControlAdded(object sender, ControlEventArgs e)
		{
			contents.Add(e.Control.Name);
		}

		private void OnControlRemoved(object sender, ControlEventArgs e)
		{
			contents.Remove(e.Control.Name);
		}

		public void Dispose()
		{
			if (ui == null) return;
			ui.ControlAdded -= OnControlAdded;
			ui.ControlRemoved -= OnControlRemoved;
			ui = null;
		}
	}

	/// <summary>
	/// The client's start-up splash (SplashForm) while a client control loads: Text shows the current
	/// step, Form is the parent for dialogs shown meanwhile, CloseForm ends it.
	/// </summary>
	internal class LoadingForm
	{
		private readonly SplashForm splash;
		private string text;

		public LoadingForm()
		{
			splash = new SplashForm();
			splash.Show();
		}

		public string Text
		{
			get { return text; }
			set { text = value; if (!splash.IsDisposed) splash.Status = value; }
		}

		public Form Form { get { return splash.IsDisposed ? null : splash; } }

		public void CloseForm()
		{
			if (splash.IsDisposed) return;
			if (splash.InvokeRequired) { splash.Invoke(new Action(CloseForm)); return; }
			splash.Close();
			splash.Dispose();
		}
	}
}

/// <summary>
/// Control box for the borderless display styles (full screen, presenter, full area): a small
/// always-on-top strip with minimise, restore and close that appears while the mouse is at the top
/// edge of the screen the client's form covers.
/// </summary>
internal class BorderlessControlBox : IDisposable
{
	private readonly ClientInstanceControl owner;
	private readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 200 };
	private Form form;
	private Form box;
	private ibacj pinned;

	public BorderlessControlBox(ClientInstanceControl owner)
	{
		this.owner = owner;
		poll.Tick += OnPoll;
	}

	/// <summary>Attaches the control box to the client's form.</summary>
	public void ibaa(Form target)
	{
		form = target;
		if (box == null)
			box = CreateBox();
		poll.Start();
	}

	/// <summary>A docking window went to (or, with null, left) full screen: the box stays shown over it.</summary>
	public void ibaa(ibacj trigger)
	{
		pinned = trigger;
		if (pinned != null) ShowBox();
	}

	/// <summary>Removes the control box (back to the normal display style).</summary>
	public void ibaa()
	{
		Dispose();
	}

	private Form CreateBox()
	{
		var f = new Form
		{
			FormBorderStyle = FormBorderStyle.None,
			ShowInTaskbar = false,
			TopMost = true,
			StartPosition = FormStartPosition.Manual,
			Size = new Size(105, 30)
		};
		var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight };
		panel.Controls.Add(BoxButton("0", (s, e) => owner.SetWindowState(FormWindowState.Minimized)));
		panel.Controls.Add(BoxButton("2", (s, e) => owner.SetWindowState(FormWindowState.Normal)));
		panel.Controls.Add(BoxButton("r", (s, e) => form?.Close()));
		f.Controls.Add(panel);
		return f;
	}

	private static Button BoxButton(string glyph, EventHandler click)
	{
		// Marlett glyphs: 0 minimise, 2 restore, r close.
		var b = new Button { Text = glyph, Font = new Font("Marlett", 9f), Size = new Size(30, 24), Margin = new Padding(1) };
		b.Click += click;
		return b;
	}

	private void OnPoll(object sender, EventArgs e)
	{
		if (form == null || form.IsDisposed || box == null) return;
		Rectangle screen = Screen.FromControl(form).Bounds;
		Point p = Cursor.Position;
		bool atTop = screen.Contains(p) && p.Y - screen.Top < 4;
		bool overBox = box.Visible && box.Bounds.Contains(p);
		if (atTop || overBox || pinned != null) ShowBox();
		else if (box.Visible) box.Hide();
	}

	private void ShowBox()
	{
		if (form == null || box == null || box.IsDisposed) return;
		Rectangle screen = Screen.FromControl(form).Bounds;
		box.Location = new Point(screen.Right - box.Width, screen.Top);
		if (!box.Visible) box.Show(form);
	}

	public void Dispose()
	{
		poll.Stop();
		poll.Dispose();
		if (box != null && !box.IsDisposed) box.Dispose();
		box = null;
		form = null;
		pinned = null;
	}
}

/// <summary>
/// Channel overview of one client's data store (ChannelsOverview dialog): the counts of its channels
/// and, per channel, whether it is requested, its timebase, the buffered range and the buffer size.
/// </summary>
internal class ChannelsOverviewPage : UserControl
{
	private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
	private readonly Label summary = new Label { Dock = DockStyle.Top, Height = 22 };

	public ChannelsOverviewPage(ibafi store)
	{
		list.Columns.Add("Id", 220);
		list.Columns.Add("Requested", 70);
		list.Columns.Add("Timebase", 80);
		list.Columns.Add("Range", 260);
		list.Columns.Add("Bytes", 90);
		Controls.Add(list);
		Controls.Add(summary);
		Fill(store);
	}

	private void Fill(ibafi store)
	{
		if (store == null) return;
		var channels = new List<IChannelInfo2>();
		var requested = new List<IChannelInfo2>();
		ibafj stats;
		store.GetChannelStatistics(channels, requested, out stats);
		summary.Text = string.Format("{0} channels, {1} requested", channels.Count, requested.Count);
		var requestedIds = new HashSet<string>(requested.Select(c => c.Id));
		list.BeginUpdate();
		foreach (IChannelInfo2 c in channels)
		{
			IChannelData data = c.Data;
			var buffer = data as ibafo;
			qualelia.Client.Data.TimeRange range = data != null ? data.AvailableTimeRange : default(qualelia.Client.Data.TimeRange);
			list.Items.Add(new ListViewItem(new[]
			{
				c.Id,
				requestedIds.Contains(c.Id) ? "x" : "",
				data != null ? data.TimebaseL.ToString() : "",
				data != null && range.End > range.Begin ? new DateTime(range.Begin).ToString("HH:mm:ss.fff") + " - " + new DateTime(range.End).ToString("HH:mm:ss.fff") : "",
				buffer != null ? buffer.ibar().ToString() : ""
			}));
		}
		list.EndUpdate();
	}
}

/// <summary>
/// IChannelTree the client hands to views (IViewHost.CreateChannelTree): its signal tree, with the
/// channel ids of the tree's signal nodes.
/// </summary>
internal class ClientChannelTree : IChannelTree2
{
	private readonly ClientSignalTree tree;
	private ChannelTreeFilter filter;
	private ulong nextSpecialId = ulong.MaxValue;

	public event ChannelNodeEventHandler AfterSelect;
	public event EventHandler AfterSelectionChanged;
	public event ChannelNodeEventHandler DoubleClick;

	/// <param name="fill">Fill the tree with the connected server's signals right away.</param>
	public ClientChannelTree(ClientInstanceControl owner, bool fill)
	{
		tree = new ClientSignalTree(owner);
		tree.Tree.AfterSelect += (tc, e) => AfterSelect?.Invoke(this, tree.GetKey(e.Node));
		tree.Tree.AfterSelectionChanged += (s, e) => AfterSelectionChanged?.Invoke(this, EventArgs.Empty);
		tree.Tree.DoubleClick += (s, e) => DoubleClick?.Invoke(this, SelectedChannel);
		if (fill)
			tree.Fill(tree.Mode);
	}

	public Control Control { get { return tree; } }

	public ChannelTreeFilter Filter
	{
		get { return filter; }
		set { filter = value; }
	}

	public DataProviderType Providers
	{
		get { return tree.DataProviders; }
		set { tree.DataProviders = value; }
	}

	public string SelectedChannel
	{
		get { return tree.GetKey(tree.Tree.SelectedNode); }
		set { SelectChannels(string.IsNullOrEmpty(value) ? new string[0] : new[] { value }); }
	}

	public bool MultiSelect
	{
		get { return tree.MultiSelect; }
		set { tree.MultiSelect = value; }
	}

	public bool AllowDrag
	{
		get { return tree.AllowDrag; }
		set { tree.AllowDrag = value; }
	}

	public string[] GetSelectedChannels()
	{
		return tree.Tree.SelectedNodes.Select(n => tree.GetKey(n)).Where(id => !string.IsNullOrEmpty(id)).ToArray();
	}

	public void SelectChannels(string[] channels)
	{
		var wanted = new HashSet<string>(channels ?? new string[0]);
		tree.Tree.ClearSelection();
		foreach (Node n in tree.Tree.EnumerateNodes())
		{
			string id = tree.GetKey(n);
			if (id != null && wanted.Contains(id))
			{
				n.Select();
				if (!tree.MultiSelect) break;
			}
		}
	}

	/// <summary>Adds a node ahead of the signals (e.g. "unassigned"); its id is a reserved signal id.</summary>
	public string AddSpecialNode(string text, Image image)
	{
		ulong id = nextSpecialId--;
		tree.AddOptionalNode(id, text, image);
		return new SignalId(id).IdString;
	}
}
