using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.IoConfiguration;

namespace qualeliaVision
{
	/// <summary>
	/// The signal tree behind the client's channel tree (ChannelTree): modules, groups and signals
	/// of the I/O configuration in _iocfg, built by the shared signal tree (CSignalTreeEx). A
	/// signal node's id is the signal id; special nodes carry their own id. The filter, the id
	/// filter and the display mode choose which signals are listed.
	/// </summary>
	internal class ChannelTreeView : CSignalTreeEx
	{
		private readonly ClientInstanceControl client;
		private ChannelTreeFilter filter = ChannelTreeFilter.None;
		private HashSet<string> idFilter;
		private readonly Dictionary<DataProviderType, SignalTreeDisplayMode> displayModes = new Dictionary<DataProviderType, SignalTreeDisplayMode>();

		/// <summary>The tree control itself (selection, nodes, events).</summary>
		public readonly TreeControl _treeView;

		public bool AppTweak { get; set; }
		public bool AllowContextmenu { get; set; } = true;
		/// <summary>Whether the owner keeps the tree state in the registry.</summary>
		public bool saveinreg { get; set; }
		public DataProviderType Providers { get; set; } = DataProviderType.Signals;

		public event EventHandler<ContextMenuEventArgs> BeforeShowContextMenu;

		public ChannelTreeView(ClientInstanceControl client)
		{
			this.client = client;
			_treeView = Tree;
			contextMenu.Opening += OnContextMenuOpening;
		}

		private void OnContextMenuOpening(object sender, CancelEventArgs e)
		{
			if (!AllowContextmenu)
			{
				e.Cancel = true;
				return;
			}
			bool cancel = false;
			ContextMenuEventArgs args = new ContextMenuEventArgs(contextMenu, _treeView.SelectedNode, ref cancel);
			BeforeShowContextMenu?.Invoke(this, args);
			e.Cancel = args.Cancel;
		}

		/// <summary>The I/O configuration shown; assigning it rebuilds the tree.</summary>
		public CIoConfig _iocfg
		{
			get { return Config; }
			set
			{
				Config = value;
				Refill();
			}
		}

		private void Refill()
		{
			if (Config == null)
			{
				_treeView.Nodes.Clear();
				return;
			}
			SignalTreeDisplayMode mode;
			displayModes.TryGetValue(Providers, out mode);
			Fill(mode == SignalTreeDisplayMode.Toplevel ? SignalTreeMode.Signals : SignalTreeMode.All);
		}

		/// <summary>Loads the signals of the client's current I/O configuration.</summary>
		public void UpdateTreeViewChannels(ClientConfiguration config)
		{
			CIoConfig io = client != null && client.Client != null && client.Client.IoManager != null && client.Client.IoManager.IoConfiguration != null
				? client.Client.IoManager.IoConfiguration : Config;
			_iocfg = io;
		}

		public void Clear()
		{
			_treeView.Nodes.Clear();
		}

		public void BeginUpdate()
		{
			signalTreeNodes.BeginStateChange();
		}

		public void EndUpdate(bool updateSelection)
		{
			signalTreeNodes.EndStateChange(updateSelection);
		}

		public bool Multiselect
		{
			get { return MultiSelect; }
			set { MultiSelect = value; }
		}

		public bool ShowSubSignals
		{
			get { return ExpandVectors; }
			set
			{
				ExpandVectors = value;
				Refill();
			}
		}

		/// <summary>Analog and Digital limit the signals to that kind; without either flag every signal is listed.</summary>
		public new ChannelTreeFilter Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				IsSignalAllowed = Allowed;
				Refill();
			}
		}

		private bool Allowed(CSignal signal)
		{
			if (idFilter != null && !idFilter.Contains(signal.Id.ToString()))
				return false;
			bool analog = (filter & ChannelTreeFilter.Analog) != 0;
			bool digital = (filter & ChannelTreeFilter.Digital) != 0;
			if (analog == digital)
				return true;
			return signal.Id.Digital ? digital : analog;
		}

		public Node GetSignalNode(string id)
		{
			if (String.IsNullOrEmpty(id))
				return null;
			bool ok;
			SignalId signalId = SignalId.Parse(id, out ok);
			if (!ok)
				return null;
			return GetSpecialNode(signalId) ?? GetSignalNode(signalId);
		}

		public bool IsSignalNode(Node node)
		{
			return node != null && node.Tag is CSignal;
		}

		public string CreateSignalId(Node node)
		{
			CSignal signal = node == null ? null : node.Tag as CSignal;
			return signal == null ? null : signal.Id.ToString();
		}

		public void AddSignalNode(ulong id, string text, Image image)
		{
			AddSpecialNode(id, text, image);
		}

		public void SetBorderStyle(TreeBorderStyle style)
		{
			_treeView.BorderStyle = style;
		}

		public List<ISignalSearchResult> Search(string search, bool showSubSignals)
		{
			return signalTreeNodes.SearchNodes(search, showSubSignals);
		}

		public ImageList _imageList
		{
			get { return _treeView.ImageList; }
		}

		public List<string> GetCheckedKeys(DataProviderType type)
		{
			return type == Providers ? signalTreeNodes.GetCheckedSignalIds() : new List<string>();
		}

		public void SetCheckedKeys(DataProviderType type, List<string> keys)
		{
			if (type == Providers && keys != null)
				signalTreeNodes.CheckSignalIds(keys);
		}

		/// <summary>Lists only the signals with these ids (null lists all).</summary>
		public void SetSignalIdFilter(DataProviderType type, List<string> ids)
		{
			if (type != Providers)
				return;
			idFilter = ids == null ? null : new HashSet<string>(ids);
			IsSignalAllowed = Allowed;
			Refill();
		}

		public void SetSignalTreeDisplayMode(DataProviderType provider, SignalTreeDisplayMode displayMode)
		{
			displayModes[provider] = displayMode;
			if (provider == Providers)
				Refill();
		}

		public SignalTreeDisplayMode GetSignalTreeDisplayMode(DataProviderType provider)
		{
			SignalTreeDisplayMode mode;
			return displayModes.TryGetValue(provider, out mode) ? mode : SignalTreeDisplayMode.Hierarchical;
		}
	}
}
