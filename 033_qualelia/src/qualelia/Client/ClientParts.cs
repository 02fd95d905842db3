using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client
{
	/// <summary>Channel data packets the client has received, by channel id; shared by the client's models.</summary>
	public class ClientDataAndPackets
	{
		private readonly Dictionary<string, object> packets = new Dictionary<string, object>();

		public void Set(string id, object packet)
		{
			lock (packets) packets[id] = packet;
		}

		public object Get(string id)
		{
			object p;
			lock (packets) packets.TryGetValue(id, out p);
			return p;
		}

		public void Clear()
		{
			lock (packets) packets.Clear();
		}
	}

	/// <summary>The client's user tree (the tree of signals and views a user or an ActiveX instance arranged).</summary>
	public class ClientInstanceControlModel
	{
		private readonly ClientDataAndPackets packets;

		public ClientInstanceControlModel(ClientDataAndPackets packets)
		{
			this.packets = packets;
		}

		/// <summary>The owner whose tree is loaded (the ActiveX instance's Guid); Guid.Empty before LoadUserTree.</summary>
		public Guid Owner { get; private set; }

		public event EventHandler UserTreeLoaded;

		/// <summary>The owner as the ActiveX configuration stores it (its Guid as text; no Guid: the empty owner).</summary>
		public void LoadUserTree(string owner)
		{
			Guid guid;
			LoadUserTree(Guid.TryParse(owner, out guid) ? guid : Guid.Empty);
		}

		/// <summary>Switches the model to the tree of the owner; the cached packets of the previous tree are dropped.</summary>
		public void LoadUserTree(Guid owner)
		{
			if (owner != Owner)
				packets.Clear();
			Owner = owner;
			UserTreeLoaded?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>The panel below the tool strips that holds the client's docking area and view tree.</summary>
	public class ClientInstanceControlUI : Panel
	{
		public ClientInstanceControlUI()
		{
			Dock = DockStyle.Fill;
		}
	}

	/// <summary>Tool strip of the client's tool bar rows.</summary>
	public class ClientToolStrip : ToolStrip
	{
		public ClientToolStrip()
		{
			GripStyle = ToolStripGripStyle.Hidden;
			ImageScalingSize = new Size(24, 24);
		}
	}

	/// <summary>Per-client session state: the layout model of the connected server and the HD reply handler.</summary>
	public class ClientSession : IDisposable
	{
		private LayoutModel layoutModel;

		/// <summary>Raised when the status shown for the session (server, layouts) has to be redrawn.</summary>
		public event EventHandler StatusChanged;
		/// <summary>Raised when the layout of the session's model is to be shown.</summary>
		public event EventHandler LayoutApplied;

		public LayoutModel LayoutModel
		{
			get { return layoutModel; }
			set { layoutModel = value; RefreshStatus(); }
		}

		public HdReplyHandler ReplyHandler { get; set; }

		public void RefreshStatus()
		{
			StatusChanged?.Invoke(this, EventArgs.Empty);
		}

		public void ApplyLayout()
		{
			LayoutApplied?.Invoke(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			StatusChanged = null;
			LayoutApplied = null;
			layoutModel = null;
			ReplyHandler = null;
		}
	}

	/// <summary>The layouts a server holds for the client (handed out with the server connection).</summary>
	public class LayoutModel
	{
		public List<LayoutInfo> Layouts { get; } = new List<LayoutInfo>();
	}

	/// <summary>One layout of the client: its id and name.</summary>
	public class LayoutInfo
	{
		public LayoutInfo(Guid id, string name)
		{
			ID = id;
			Name = name;
		}

		public Guid ID { get; }
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>The layout the client shows: which layout, and whether it came from the server.</summary>
	public class ClientLayoutInfo
	{
		public LayoutInfo Layout { get; set; }
		public bool FromServer { get; set; }
	}

	/// <summary>Undo of layout changes: the ids of the layouts changed, newest first.</summary>
	public class ClientUndoHelper
	{
		private readonly Stack<Guid> undo = new Stack<Guid>();

		public void Push(Guid layout) { undo.Push(layout); }
		public bool CanUndo { get { return undo.Count > 0; } }
		public Guid Pop() { return undo.Pop(); }
	}

	/// <summary>
	/// Holder of the main form's tree state in the client's panel: it ends the loading and gives the expanded nodes
	/// when the client closes. It shows nothing (the signal tree is the docking manager's "SignalTree" content).
	/// </summary>
	public class MainFormTreeView : UserControl
	{
		private readonly ClientInstanceControl owner;
		private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
		private bool loading = true;

		public MainFormTreeView(ClientInstanceControl owner)
		{
			this.owner = owner;
			Visible = false;
			Controls.Add(tree);
		}

		/// <summary>True until the client has loaded its layout.</summary>
		public bool IsLoading { get { return loading; } }

		/// <summary>The client has loaded; the tree now follows the views.</summary>
		public void FinishLoading()
		{
			loading = false;
			tree.ExpandAll();
		}

		/// <summary>The tree's expanded nodes, as the client stores them when it closes.</summary>
		public string SerializeDockContents()
		{
			var sb = new StringBuilder();
			foreach (TreeNode n in AllNodes(tree.Nodes))
				if (n.IsExpanded)
					sb.Append(n.FullPath).Append('\n');
			return sb.ToString();
		}

		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode c in AllNodes(n.Nodes))
					yield return c;
			}
		}
	}

	/// <summary>Tree of the client's layouts; SelectionChanged tells which layout was picked.</summary>
	public class LayoutTreeView : UserControl
	{
		private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

		public event EventHandler SelectionChanged;

		public LayoutTreeView()
		{
			Controls.Add(tree);
			tree.AfterSelect += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		public void SetLayouts(IEnumerable<LayoutInfo> layouts)
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();
			foreach (LayoutInfo l in layouts)
				tree.Nodes.Add(new TreeNode(l.Name) { Tag = l });
			tree.EndUpdate();
		}

		public LayoutInfo SelectedLayout { get { return tree.SelectedNode?.Tag as LayoutInfo; } }
	}

	/// <summary>Which tree state the client keeps per user: the expanded nodes of the main tree.</summary>
	public class UserTreeState
	{
		private readonly ClientInstanceControl owner;
		private readonly List<string> expanded = new List<string>();

		public UserTreeState(ClientInstanceControl owner)
		{
			this.owner = owner;
		}

		public void SetExpanded(IEnumerable<string> paths)
		{
			expanded.Clear();
			expanded.AddRange(paths);
		}

		/// <summary>The state as XML, stored with ClientConfiguration.SetUserTreeSetting.</summary>
		public string Serialize()
		{
			var doc = new XmlDocument();
			XmlElement root = doc.CreateElement("UserTreeState");
			doc.AppendChild(root);
			foreach (string p in expanded)
			{
				XmlElement e = doc.CreateElement("Expanded");
				e.InnerText = p;
				root.AppendChild(e);
			}
			return doc.OuterXml;
		}
	}

	/// <summary>
	/// Panel of digital meters above the views: channels dropped on it become meter views
	/// (AddViews); EmptyText is drawn while it holds none.
	/// </summary>
	public partial class FloatPanel : FlowLayoutPanel
	{
		private readonly IViewContainer owner;
		private readonly List<IView> views = new List<IView>();
		private string emptyText;

		public FloatPanel(IViewContainer owner)
		{
			this.owner = owner;
			AllowDrop = true;
			AutoScroll = true;
			Dock = DockStyle.Top;
		}

		public string EmptyText
		{
			get { return emptyText; }
			set { emptyText = value; Invalidate(); }
		}

		/// <summary>Creates one view of the type per channel and shows it in the panel.</summary>
		/// <summary>The host the panel's views get: the owner, or the client's host when the owner is the view area.</summary>
		private IViewHost ViewHost
		{
			get { return owner as IViewHost ?? (owner as RecorderContainer)?.ViewHost; }
		}

		public void AddViews(string viewType, string[] ids)
		{
			foreach (string id in ids)
			{
				IView view = ViewPluginManager.Instance.GetView(viewType, ViewHost);
				view.AddChannel(id);
				views.Add(view);
				Controls.Add(view.MainControl);
			}
			Invalidate();
		}

		/// <summary>Advances the panel's views to the time of the data sources (each refresh tick of the view area).</summary>
		public void AdvanceTime(AdvanceInfo[] infos)
		{
			foreach (IView view in views)
			{
				IMultiSourceView multi = view as IMultiSourceView;
				if (multi != null)
					multi.AdvanceTime(infos);
				else
					view.AdvanceTime(infos[0].AdvanceTime, false);
			}
		}

		/// <summary>Takes the owner form's font and colours after the panel was moved to another form.</summary>
		public void UpdateOwner()
		{
			Form form = FindForm();
			if (form != null)
			{
				Font = form.Font;
				BackColor = form.BackColor;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (views.Count == 0 && !string.IsNullOrEmpty(emptyText))
				TextRenderer.DrawText(e.Graphics, emptyText, Font, ClientRectangle, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (IView v in views)
					v.Dispose();
				views.Clear();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>Tells a QPanel view to enter (Show) or leave its design mode.</summary>
	public class QPanelDesignCommand : IViewCommand
	{
		public QPanelDesignCommand(bool show)
		{
			Show = show;
		}

		public bool Show { get; }
		public ViewCommandType Type { get { return ViewCommandType.StartEdit; } }
	}

	/// <summary>Wraps an object the client registers (RegisterControl) so it is handled as one control entry.</summary>
	public class ControlAdapter
	{
		public ControlAdapter(object target)
		{
			Target = target;
		}

		public object Target { get; }
	}

	/// <summary>The native ActiveX host of the client control (the container that persists its state).</summary>
	public interface IPdaActiveXNativeCtrl
	{
		/// <summary>Tells the host that the control's persisted state changed.</summary>
		void SetModifiedFlag();
	}

	/// <summary>Gives the licence the client runs under.</summary>
	public interface ILicenseChecker
	{
		LicenseInfo GetLicenseInfo();
	}

	/// <summary>Where the client takes its view licences from.</summary>
	public enum LicenseSource
	{
		None = 0,
		Pda = 1,
		Hd = 2
	}

	/// <summary>
	/// The client's keyboard shortcuts: host keys and keys views register. ProcessCmdKey runs the handler
	/// registered for a key.
	/// </summary>
	public class ShortcutManager : IShortcutManager
	{
		private readonly Dictionary<Keys, Shortcut> shortcuts = new Dictionary<Keys, Shortcut>();

		public bool RegisterShortcut(Shortcut shortcut)
		{
			if (shortcut == null || shortcut.Key == Keys.None || shortcuts.ContainsKey(shortcut.Key))
				return false;
			shortcuts.Add(shortcut.Key, shortcut);
			return true;
		}

		public bool UnregisterShortcut(Shortcut shortcut)
		{
			Shortcut registered;
			if (shortcut == null || !shortcuts.TryGetValue(shortcut.Key, out registered) || registered != shortcut)
				return false;
			return shortcuts.Remove(shortcut.Key);
		}

		public Shortcut GetRegisteredShortcut(Keys key)
		{
			Shortcut s;
			shortcuts.TryGetValue(key, out s);
			return s;
		}

		/// <summary>Runs the handler of the key; false when no shortcut has the key.</summary>
		public bool ProcessCmdKey(Keys keyData)
		{
			Shortcut s = GetRegisteredShortcut(keyData);
			if (s == null || s.Handler == null)
				return false;
			s.Handler(s.Tag ?? this, EventArgs.Empty);
			return true;
		}
	}

	/// <summary>A layout file offered in the start-up layout box: the file name and how it is drawn.</summary>
	public class FilenameValueObject
	{
		public FilenameValueObject(string fileName)
		{
			ChannelIo = fileName;
		}

		/// <summary>The layout file name (or the text of a placeholder entry).</summary>
		public string ChannelIo { get; }

		public override string ToString()
		{
			return System.IO.Path.GetFileNameWithoutExtension(ChannelIo ?? string.Empty);
		}

		/// <summary>Draws the entry; entries before the real layouts (index &lt; 0) are shown in italics.</summary>
		public void Draw(DrawItemEventArgs e, int index, int count)
		{
			e.DrawBackground();
			bool selected = (e.State & DrawItemState.Selected) != 0;
			using (Font f = index < 0 ? new Font(e.Font, FontStyle.Italic) : null)
				TextRenderer.DrawText(e.Graphics, ToString(), f ?? e.Font, e.Bounds,
					selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			e.DrawFocusRectangle();
		}
	}

	/// <summary>Sizes of the channels the server records; TotalSize is the sum in bytes.</summary>
	public class RecordedChannelStats
	{
		public int ChannelCount { get; set; }
		public long TotalSize { get; set; }
	}

	/// <summary>
	/// The signal tree of the client's signal pane: the cytaRio signal tree plus the names the pane uses
	/// (Mode, AllowDrag, Fill, GetKey, Metadata).
	/// </summary>
	public class ClientSignalTree : SignalTree
	{
		private readonly ClientInstanceControl owner;
		private CIoMetadata metadata;

		public ClientSignalTree(ClientInstanceControl owner)
		{
			this.owner = owner;
			// the pane shows the server's valid analog and digital signals (the base tree starts with only the writeable ones)
			Filter = SignalTreeFilter.Default | SignalTreeFilter.OnlyValid;
		}

		public event EventHandler ModeChanged;

		public SignalTreeMode Mode
		{
			get { return PdaMode; }
			set
			{
				if (PdaMode == value) return;
				PdaMode = value;
				ModeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool AllowDrag
		{
			get { return AllowDragging; }
			set { AllowDragging = value; }
		}

		/// <summary>Shows the wait cursor while Fill builds the tree (set for modal property browsers).</summary>
		public bool StartWaitCursorOnFill { get; set; }

		/// <summary>Metadata (comments, units) of the config shown.</summary>
		public CIoMetadata Metadata
		{
			get { return metadata; }
			set { metadata = value; if (Config != null) Fill(Mode); }
		}

		/// <summary>Rebuilds the tree in the mode.</summary>
		public void Fill(SignalTreeMode mode)
		{
			Cursor old = Cursor.Current;
			if (StartWaitCursorOnFill) Cursor.Current = Cursors.WaitCursor;
			try
			{
				Mode = mode;
				RebuildTree();
			}
			finally
			{
				if (StartWaitCursorOnFill) Cursor.Current = old;
			}
		}

		/// <summary>The id of the signal of a node; null for nodes that are no signal.</summary>
		public string GetKey(Node node)
		{
			CSignal signal = node?.Tag as CSignal;
			return signal != null ? signal.Id.IdString : null;
		}
	}
}

