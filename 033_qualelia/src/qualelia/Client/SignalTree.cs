using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.Data;
using qualelia.Client.Utility;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Common;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.Shared.Inspectra;
using TreeControl = Crownwood.DotNetMagic.Controls.TreeControl;
using ISignalSearchResult = qualelia.Client.Data.ISignalSearchResult;

namespace qualelia.Client
{
	/// <summary>
	/// Consists of a combined tree displaying both cytaRio and qualeliaHD signals.
	/// The signal tree is accessible via the <see cref="Tree"/> property.
	/// The texts of the menu items are translated when the items are created.
	/// </summary>
	public class SignalTree : UserControl
	{
		private static ImageList images;
		// index of cytaRio Icon
		private static readonly int pdaImageIndex;
		// index of qualeliaHD Icon
		private static readonly int hdImageIndex;
		// offset of the cytaRio treenode images
		private static readonly int pdaNodesImageOffset;
		// offset of the qualeliaHD treenode images
		private static readonly int hdNodesImageOffset;

		/// <summary>
		/// Node that groups all cytaRio signals
		/// </summary>
		protected Node pdaRootNode;

		/// <summary>
		/// Contains the cytaRio signal nodes. Decides which signals should be put where (groups, punch, ...).
		/// </summary>
		protected SignalTreeNodes pdaNodes;

		#region context menus

		// cytaRio signal tree configuration
		// hierarchical (modules, groups)   <-- default
		// vs categorized (analog, digital, ...) 
		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem pdaShowGroupsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem pdaShowModulesItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem pdaShowSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem pdaDisplayModeItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem pdaShowInvalidSignalsItem;

		// qualeliaHD signal tree configuration
		/// <summary>
		/// Node that groups all qualeliaHD signals
		/// </summary>
		protected Node hdRootNode;

		/// <summary>
		/// Contains the qualeliaHD data provider nodes.
		/// </summary>
		protected HdTreeNodes hdNodes;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdShowGroupsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdShowModulesItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdShowSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdDisplayModeItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdAllSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdActiveSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdInactiveSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdLastConfigSignalsItem;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdSignalFilterItem;


		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem hdShowSubSignalsItem;

		#endregion

		// optional nodes (e.g. always show these nodes if the qualeliaAnalyzer file contains signals that are not in cytaRio)
		private List<Node> optionalNodes = new List<Node>();

		// current config for cytaRio signals (analog, digital, modules, groups)
		private SignalTreeMode pdaMode = SignalTreeMode.Modules;

		// current config for qualeliaHD signals
		private HdTreeMode hdMode;

		// display modes that are offered for cytaRio signals
		private SignalTreeMode availablePdaModes = SignalTreeMode.Modules | SignalTreeMode.Groups | SignalTreeMode.Signals;

		private HdTreeWriteFilter hdWriteFilter;

		private bool showHdSubSignals;

		// Filter mode for (mainly) cytaRio
		private SignalTreeFilter filter = SignalTreeFilter.OnlyValid | SignalTreeFilter.OnlyWriteable;

		// True if checkboxes are displayed
		private bool showCheckBoxes;

		// Signals to be displayed: cytaRio, qualeliaHD or both
		private DataProviderType dataProviders = DataProviderType.CytaRio;

		// Remember the last hovered node to prevent the tooltip from flickering
		private Node lastHoveredNode;

		// False while updating of the tree is suspended
		private bool updateEnabled = true;

		/// <summary>
		/// Show the second comment in the tooltips
		/// </summary>
		private bool showComment2InTooltip;

		// allow dragging signals from the tree
		private bool allowDragging;

		/// <summary>
		/// Contains all components of this control
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Context menu shown on free space
		/// </summary>
		protected ContextMenuStrip contextMenu;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem mExpand;

		/// <summary>
		/// Context menu element
		/// </summary>
		protected ToolStripMenuItem mCollapse;

		private ToolTip toolTipNodes;

		/// <summary>
		/// The underlying tree
		/// </summary>
		protected TreeControl tree;

		/// <summary>
		/// Context menu shown on nodes
		/// </summary>
		protected ContextMenuStrip ctxMenuNodes;

		/// <summary>
		/// Number of optional nodes
		/// </summary>
		public int OptionalNodeCount => optionalNodes.Count;

		/// <summary>
		/// Builds one shared image list for all instances: the two root icons first, then the
		/// cytaRio node images, then the qualeliaHD node images. The offsets recorded here are
		/// handed to the node builders so their image indices point at their own block; adding
		/// images before the copies would shift both offsets.
		/// </summary>
		static SignalTree()
		{
			images = new ImageList();
			images.ColorDepth = ColorDepth.Depth24Bit;
			images.ImageSize = new Size(16, 16);
			images.Images.Add(Properties.Resources.PdaIcon);
			images.Images.Add(Properties.Resources.HdIcon);
			pdaImageIndex = 0;
			hdImageIndex = 1;

			// The offset is taken before copying, so it equals the index of the first copied
			// cytaRio image (2 with the two root icons).
			pdaNodesImageOffset = images.Images.Count;
			foreach (Image image in SignalTreeNodes.ImageList.Images)
			{
				images.Images.Add(image);
			}

			// Taken after the cytaRio images, so it equals 2 plus the count of cytaRio node
			// images.
			hdNodesImageOffset = images.Images.Count;
			foreach (Image image in HdTreeNodes.ImageList.Images)
			{
				images.Images.Add(image);
			}
		}

		/// <summary>
		/// Creates a new signal tree
		/// </summary>
		public SignalTree()
		{
			// Must run first because the context menu, tooltip and tree used below are created
			// here.
			InitializeComponent();
			// translate the context menu
			TranslateItems(contextMenu.Items);

			tree.NodeDrag += OnTreeNodeDrag; // handle start dragging event
			tree.DragOver += OnTreeDrag;
			tree.DragDrop += OnTreeDrag;
			tree.MouseMove += OnTreeMouseMove; // handle mouse-over event

			tree.AfterCheck += OnTreeAfterCheck; // forward event
			tree.LabelEdit = false;
			tree.ImageList = images;

			pdaRootNode = new Node("cytaRio", pdaImageIndex);
			hdRootNode = new Node("qualeliaHD", hdImageIndex);

			# region cytaRio signal tree

			// nodes are created and filled in RebuildTree
			pdaNodes = new SignalTreeNodes(pdaNodesImageOffset);

			#region ordering of cytaRio signals

			pdaShowGroupsItem = new ToolStripMenuItem(Localizer.GetString("treeShowGroups"), null, OnPdaShowGroupsClick);
			pdaShowModulesItem = new ToolStripMenuItem(Localizer.GetString("treeShowModules"), null, OnPdaShowModulesClick);
			pdaShowSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeShowSignals"), null, OnPdaShowSignalsClick);
			pdaDisplayModeItem = new ToolStripMenuItem(Localizer.GetString("treeDisplayMode"));
			pdaDisplayModeItem.DropDownItems.Add(pdaShowGroupsItem);
			pdaDisplayModeItem.DropDownItems.Add(pdaShowModulesItem);
			pdaDisplayModeItem.DropDownItems.Add(pdaShowSignalsItem);
			pdaShowInvalidSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeShowInvalidSignals"), null, OnShowInvalidSignalsClick);

			#endregion

			#endregion

			#region qualeliaHD signal tree

			// nodes are created and filled in RebuildTree
			hdNodes = new HdTreeNodes(hdNodesImageOffset);

			#region ordering of qualeliaHD signals

			hdShowGroupsItem = new ToolStripMenuItem(Localizer.GetString("treeShowGroups"), null, OnHdShowGroupsClick);
			hdShowModulesItem = new ToolStripMenuItem(Localizer.GetString("treeShowModules"), null, OnHdShowModulesClick);
			hdShowSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeShowSignals"), null, OnHdShowSignalsClick);
			hdDisplayModeItem = new ToolStripMenuItem(Localizer.GetString("treeDisplayMode"));
			hdDisplayModeItem.DropDownItems.Add(hdShowGroupsItem);
			hdDisplayModeItem.DropDownItems.Add(hdShowModulesItem);
			hdDisplayModeItem.DropDownItems.Add(hdShowSignalsItem);

			hdAllSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeAllSignals"), null, OnHdAllSignalsClick);
			hdActiveSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeActiveSignals"), null, OnHdActiveSignalsClick);
			hdInactiveSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeInactiveSignals"), null, OnHdInactiveSignalsClick);
			hdLastConfigSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeLastConfigSignals"), null, OnHdLastConfigSignalsClick);
			hdSignalFilterItem = new ToolStripMenuItem(Localizer.GetString("treeSignalFilter"));
			hdSignalFilterItem.DropDownItems.Add(hdAllSignalsItem);
			hdSignalFilterItem.DropDownItems.Add(hdActiveSignalsItem);
			hdSignalFilterItem.DropDownItems.Add(hdInactiveSignalsItem);
			hdSignalFilterItem.DropDownItems.Add(hdLastConfigSignalsItem);

			hdShowSubSignalsItem = new ToolStripMenuItem(Localizer.GetString("treeShowSubSignals"), null, OnHdShowSubSignalsClick);

			#endregion

			// Settings are batched between BeginStateChange and EndStateChange(false); passing
			// false appears to leave the node rebuild to the RebuildTree call at the end of the
			// constructor.
			hdNodes.BeginStateChange();
			hdNodes.DisplayEmptyNode = false;
			hdNodes.StoreTypeFilter = HdTreeTypeFilter.Store | HdTreeTypeFilter.Adapter;
			hdNodes.LogicalFilter = HdTreeLogicalFilter.Validity | HdTreeLogicalFilter.Writability;
			hdNodes.SetComparer(new PdaSignalComparer());
			hdNodes.EndStateChange(false);

			#endregion

			// These go through the property setters after all menu items exist, and RebuildTree
			// needs both root nodes and node builders already created.
			AllowDragging = true;
			ShowComment2InTooltip = true;
			RebuildTree(); // basic initialization of the tree nodes
		}

		#region events
		/// <summary>
		/// Signals that the display mode of the qualeliaHD or cytaRio signals has changed
		/// </summary>
		public event EventHandler SignalsChanged;

		/// <summary>
		/// Signals that a signal was checked or unchecked.
		/// </summary>
		public event NodeEventHandler AfterCheck;
		#endregion

		#region public properties

		#region appearance & behaviour

		/// <summary>
		/// When true the second comment of an cytaRio signal is shown in its tooltip.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowComment2InTooltip
		{
			get => showComment2InTooltip;
			set => showComment2InTooltip = value;
		}

		/// <summary>
		/// Enables drag and drop on the tree
		/// </summary>
		public override bool AllowDrop
		{
			get => base.AllowDrop;
			set
			{
				base.AllowDrop = value;
				tree.AllowDrop = value;
			}
		}

		/// <summary>
		/// When true enables drag- and drop from this tree.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowDragging
		{
			get => allowDragging;
			set => allowDragging = value;
		}

		/// <summary>
		/// Determines which display modes for the cytaRio signals are offered
		/// </summary>
		[DefaultValue(SignalTreeMode.Modules | SignalTreeMode.Groups | SignalTreeMode.Signals)]
		public SignalTreeMode AvailablePdaModes
		{
			get => availablePdaModes;
			set
			{
				availablePdaModes = value;

				// The "show groups" item belongs to the Categorized mode and "show modules" to
				// ModuleGroupSignal, matching the click handlers below.
				if ((availablePdaModes & SignalTreeMode.Groups) == SignalTreeMode.Groups)
					pdaShowGroupsItem.Visible = true;
				else
					pdaShowGroupsItem.Visible = false;

				if ((availablePdaModes & SignalTreeMode.Modules) == SignalTreeMode.Modules)
					pdaShowModulesItem.Visible = true;
				else
					pdaShowModulesItem.Visible = false;

				if ((availablePdaModes & SignalTreeMode.Signals) == SignalTreeMode.Signals)
					pdaShowSignalsItem.Visible = true;
				else
					pdaShowSignalsItem.Visible = false;
			}
		}

		/// <summary>
		/// Displays checkboxes for the cytaRio and qualeliaHD signals.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowCheckBoxes
		{
			get => showCheckBoxes;
			set
			{
				showCheckBoxes = value;
				if (value)
				{
					// With checkboxes off the roots fall back to inheriting the check state; the
					// node builders are told separately so child nodes follow the same setting.
					pdaRootNode.CheckStates = NodeCheckStates.TwoStateCheck;
					hdRootNode.CheckStates = NodeCheckStates.TwoStateCheck;
				}
				else
				{
					pdaRootNode.CheckStates = NodeCheckStates.Inherit;
					hdRootNode.CheckStates = NodeCheckStates.Inherit;
				}

				pdaNodes.CheckBoxes = showCheckBoxes;
				hdNodes.ShowCheckboxes = showCheckBoxes;
			}
		}

		/// <summary>
		/// Allow multiple signal selection
		/// </summary>
		[DefaultValue(false)]
		public bool MultiSelect
		{
			get => tree.SelectMode == SelectMode.Multiple;
			set
			{
				// Leaving SelectSameLevel set when switching back to single selection has no
				// effect there, so only SelectMode is reset.
				if (MultiSelect == value) return;
				if (value)
				{
					tree.SelectMode = SelectMode.Multiple;
					tree.SelectSameLevel = true;
				}
				else
					tree.SelectMode = SelectMode.Single;
			}
		}

		/// <summary>
		/// Determines which data providers (cytaRio or qualeliaHD) should be displayed.
		/// </summary>
		public DataProviderType DataProviders
		{
			get => dataProviders;
			set
			{
				if (dataProviders == value) return;
				dataProviders = value;
				// While updates are suspended the rebuild is deferred until EndUpdate.
				if (updateEnabled) RebuildTree();
			}
		}

		/// <summary>
		/// Exposes the underlying control (Do not use this pitfall, not all functionality of this class is transferred to its underlying classes)
		/// </summary>
		public TreeControl Tree => tree;

		#endregion

		#region display modes

		#region cytaRio

		/// <summary>
		/// Determines the internal display mode for the cytaRio signals.
		/// </summary>
		public SignalTreeMode PdaMode
		{
			get => pdaMode;
			set
			{
				pdaMode = value;
				pdaNodes.Mode = pdaMode;

				pdaShowModulesItem.Checked = false;
				pdaShowGroupsItem.Checked = false;
				pdaShowSignalsItem.Checked = false;

				// Any mode other than Categorized or Searchable, including combined flags, checks
				// the modules item.
				switch (PdaMode)
				{
					case SignalTreeMode.Groups:
						pdaShowGroupsItem.Checked = true;
						break;
					case SignalTreeMode.Signals:
						pdaShowSignalsItem.Checked = true;
						break;
					default:
						pdaShowModulesItem.Checked = true;
						break;
				}

				if (SignalsChanged != null) SignalsChanged(this, EventArgs.Empty);
			}
		}

		#endregion cytaRio

		#region qualeliaHD

		/// <summary>
		/// Determines the internal display mode for the qualeliaHD signals.
		/// </summary>
		public HdTreeMode HdMode
		{
			get => hdMode;
			set
			{
				hdMode = value;
				hdNodes.Mode = hdMode;

				hdShowModulesItem.Checked = false;
				hdShowGroupsItem.Checked = false;
				hdShowSignalsItem.Checked = false;

				switch (HdMode)
				{
					case HdTreeMode.Categorized:
						hdShowGroupsItem.Checked = true;
						break;
					case HdTreeMode.Searchable:
						hdShowSignalsItem.Checked = true;
						break;
					default:
						hdShowModulesItem.Checked = true;
						break;
				}

				if (SignalsChanged != null) SignalsChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines the filter mode for the (aggregated) qualeliaHD signals.
		/// </summary>
		public HdTreeWriteFilter HdWriteFilter
		{
			get => hdWriteFilter;
			set
			{
				hdWriteFilter = value;
				hdNodes.WriteStatusFilter = hdWriteFilter;

				hdAllSignalsItem.Checked = false;
				hdActiveSignalsItem.Checked = false;
				hdInactiveSignalsItem.Checked = false;
				hdLastConfigSignalsItem.Checked = false;

				// Any value not listed, including LastConfiguration, checks the last-configuration
				// item.
				switch (HdWriteFilter)
				{
					case HdTreeWriteFilter.All:
						hdAllSignalsItem.Checked = true;
						break;
					case HdTreeWriteFilter.Active:
						hdActiveSignalsItem.Checked = true;
						break;
					case HdTreeWriteFilter.Inactive:
						hdInactiveSignalsItem.Checked = true;
						break;
					default:
						hdLastConfigSignalsItem.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Determines whether the signals below the store-signal table should be displayed (default = false).
		/// </summary>
		public bool ShowHdSubSignals
		{
			get => showHdSubSignals;
			set
			{
				showHdSubSignals = value;
				// Sub-signals below the store table are included only with the Store variant of
				// the aggregate option.
				hdNodes.AggregateOptions = showHdSubSignals ? HdTreeAggregateOptions.StoreAggregateChildDataProviders : HdTreeAggregateOptions.AggregateChildDataProviders;
				hdShowSubSignalsItem.Checked = showHdSubSignals;
			}
		}

		/// <summary>
		/// Invoked when a display mode or filter was changed via the context menu
		/// </summary>
		protected virtual void OnFilterChanged()
		{

		}

		#endregion qualeliaHD

		#endregion

		#region filters

		#region cytaRio

		/// <summary>
		/// The config filtered by the tree when generating the signal hierarchy.
		/// </summary>
		public CIoConfig Config
		{
			get => pdaNodes.Config;
			set => pdaNodes.Config = value;
		}

		/// <summary>
		/// The placeholders used for values in tooltips.
		/// </summary>
		public List<PlaceholderDefinition> Placeholders
		{
			get => pdaNodes.Placeholders;
			set => pdaNodes.Placeholders = value;
		}

		/// <summary>
		/// Determines whether the menu item to show invalid cytaRio signals is visible
		/// </summary>
		[DefaultValue(true)]
		public bool ShowInvalidSignalsMenuItem
		{
			get => pdaShowInvalidSignalsItem.Visible;
			set => pdaShowInvalidSignalsItem.Visible = value;
		}

		/// <summary>
		/// Determines which cytaRio signals should be displayed in the tree and which qualeliaHD signals are filtered.
		/// </summary>
		[DefaultValue(SignalTreeFilter.OnlyValid | SignalTreeFilter.OnlyWriteable)]
		public SignalTreeFilter Filter
		{
			get => filter;
			set
			{
				// Setting the same filter again does nothing, so no rebuild happens.
				if (filter == value) return;
				filter = value;
				pdaNodes.Filter = value;
				hdNodes.LogicalFilter = ToHdLogicalFilter(value);
				// The menu check reflects IgnoreValidity, and OnShowInvalidSignalsClick toggles
				// the filter from that same check state.
				pdaShowInvalidSignalsItem.Checked = (Filter & SignalTreeFilter.Invalid) == SignalTreeFilter.Invalid;
				if (updateEnabled) RebuildTree();
			}
		}

		/// <summary>
		/// Module number with this number is not allowed to be added, to recognize that module it must also have the same type as <see cref="BlockedModuleType"/>
		/// </summary>
		public int BlockedModuleNr
		{
			get => pdaNodes.BlockedModuleNr;
			set => pdaNodes.BlockedModuleNr = value;
		}

		/// <summary>
		/// Module type with this type is not allowed to be added, to recognize that module it must also have the same id as <see cref="BlockedModuleNr"/>
		/// </summary>
		public int BlockedModuleType
		{
			get => pdaNodes.BlockedModuleType;
			set => pdaNodes.BlockedModuleType = value;
		}

		/// <summary>
		/// Predicate that determines which modules are allowed to be added
		/// </summary>
		[DefaultValue(null)]
		public Func<CModule, bool> IsModuleAllowed
		{
			get => pdaNodes.IsModuleAllowed;
			set => pdaNodes.IsModuleAllowed = value;
		}

		/// <summary>
		/// Predicate that determines which signals are allowed to be added
		/// </summary>
		[DefaultValue(null)]
		public Func<CSignal, bool> IsSignalAllowed
		{
			get => pdaNodes.IsSignalAllowed;
			set => pdaNodes.IsSignalAllowed = value;
		}

		/// <summary>
		/// Text of empty nodes like empty analog or set modules
		/// </summary>
		public string EmptyNodeText
		{
			get => pdaNodes.EmptyNodeText;
			set => pdaNodes.EmptyNodeText = value;
		}

		/// <summary>
		/// Image of empty nodes like empty analog or set modules
		/// </summary>
		public int EmptyNodeImageIndex
		{
			get => pdaNodes.EmptyNodeImageIndex;
			set => pdaNodes.EmptyNodeImageIndex = value;
		}

		/// <summary>
		/// When true all signals contained in vectors are displayed, else the vector is selected.
		/// </summary>
		public bool ExpandVectors
		{
			get => pdaNodes.ExpandVectors;
			set => pdaNodes.ExpandVectors = value;
		}

		private Node AddNode(Node node, NodeCollection nodes)
		{
			nodes.Add(node);
			return node;
		}

		private Node InsertNode(Node node, int index, NodeCollection nodes)
		{
			nodes.Insert(index, node);
			return node;
		}

		/// <summary>
		/// Reset the tree and rebuild it based on the filter values
		/// </summary>
		protected void RebuildTree()
		{
			// Clears the visible tree only; the root nodes keep their children, which the node
			// builders refill below.
			tree.Nodes.Clear();

			#region optional nodes
			// optional nodes always come first 
			if ((filter & SignalTreeFilter.SpecialNodes) == SignalTreeFilter.SpecialNodes)
			{
				foreach (var n in optionalNodes)
				{
					AddNode(n, tree.Nodes);
				}
			}
			#endregion

			// add cytaRio signals
			if (dataProviders.HasFlag(DataProviderType.CytaRio))
			{
				// The builder writes straight into the root node's child collection, so the root
				// must be assigned before Fill.
				pdaNodes.Nodes = pdaRootNode.Nodes;
				pdaNodes.Fill(pdaNodes.Mode);
				if (pdaNodes.Nodes.Count > 0)
				{
					// The root is added only when at least one child is visible, so a provider
					// whose signals are all filtered out shows no empty root.
					foreach (Node n in pdaNodes.Nodes)
					{
						if (n.Visible)
						{
							tree.Nodes.Add(pdaRootNode);
							break;
						}
					}
				}
			}

			//add hd signals
			if (dataProviders.HasFlag(DataProviderType.QualeliaHd) && !filter.HasFlag(SignalTreeFilter.OnlyPdaMeasure))
			{
				hdNodes.Nodes = hdRootNode.Nodes;
				hdNodes.UpdateNodes();

				if (hdNodes.Nodes.Count > 0)
				{
					foreach (Node n in hdNodes.Nodes)
					{
						if (n.Visible)
						{
							tree.Nodes.Add(hdRootNode);
							// Returns instead of breaking; this is the last step of the method, so
							// the effect is the same.
							return;
						}
					}
				}
			}
		}

		#endregion

		#endregion

		#endregion


		#region event registration and stuff

		/// <summary>
		/// Suspends updating of the tree
		/// </summary>
		public void BeginUpdate()
		{
			// Sets the flag first, so property setters called during the batch skip their rebuild.
			updateEnabled = false;
			pdaNodes.BeginStateChange();
			hdNodes.BeginStateChange();
		}

		/// <summary>
		/// Resume updating of the tree
		/// </summary>
		/// <param name="aShouldUpdate">When true the tree nodes are rebuilt based on <see cref="Filter"/></param>
		public void EndUpdate(bool aShouldUpdate = true)
		{
			// Calling EndUpdate without a matching BeginUpdate does nothing, and a second call
			// does nothing either.
			if (updateEnabled) return;
			updateEnabled = true;
			pdaNodes.EndStateChange(false);
			hdNodes.EndStateChange(false);
			if (aShouldUpdate) RebuildTree();
		}

		/// <summary>
		/// Update tooltips depending on mouse position
		/// </summary>
		protected void OnTreeMouseMove(object sender, MouseEventArgs e)
		{
			string tooltip = string.Empty;
			var node = tree.GetNodeAt(new Point(e.X, e.Y));
			if (node != null)
			{
				// Re-setting the same tooltip on every mouse move would restart it and cause
				// flicker, so unchanged nodes are skipped.
				if (node == lastHoveredNode) return;
				lastHoveredNode = node;

				if (node.Tag is CSignal signal) // cytaRio signal nodes
				{
					var comment1 = signal.Comment1;
					var comment2 = signal.Comment2;

					// In comment name mode the node text already shows that comment, so the
					// tooltip shows the signal name instead of repeating it. The replacement
					// happens only when the comment is non-empty.
					if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment1)
					{
						if (!string.IsNullOrEmpty(comment1))
							comment1 = signal.Name;
					}
					else if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment2)
					{
						if (!string.IsNullOrEmpty(comment2))
							comment2 = signal.Name;
					}

					// Comment1 and Comment2 are read through Length, so both must be non-null
					// here.
					if ((comment1.Length > 0) && ShowComment2InTooltip && (comment2.Length > 0))
						tooltip = comment1 + "\r\n" + comment2;
					else if (comment1.Length > 0)
						tooltip = comment1;
					else if (ShowComment2InTooltip && (comment2.Length > 0))
						tooltip = comment2;
					else
						tooltip = string.Empty;
				}
				else if (node.Tag is HdReaderSignal hdSignal) // signal nodes
				{
					tooltip = HdTreeControl.GetTooltip(hdSignal);
				}
				else if (node.Tag is HdReaderStore hdStore) // store nodes
				{
					tooltip = HdTreeControl.GetTooltip(hdStore);
				}
			}
			else
				lastHoveredNode = null;
			// Runs on empty space too, clearing the tooltip when the mouse leaves all nodes.
			toolTipNodes.SetToolTip(tree, tooltip);
		}

		#endregion


		#region drag and drop

		/// <summary>
		/// Create and start dragging nodes
		/// </summary>
		protected void OnTreeNodeDrag(TreeControl sender, StartDragEventArgs e)
		{
			// Cancelling the library's own drag also suppresses the default behaviour when
			// dragging is disabled.
			if (!AllowDragging)
			{
				e.Cancel = true;
				return;
			}

			// single or multi selection
			var isMulti = tree.SelectMode == SelectMode.Multiple;

			// get all selected nodes
			var selectedNodes = tree.SortedSelectedNodes;
			if ((selectedNodes == null) || (selectedNodes.Count == 0)) return;

			// Get the ids to drag (contains duplicate signal ids)
			var ids = new List<string>();
			foreach (var n in selectedNodes)
			{
				if (IsPdaNode(n))
				{
					ids.AddRange(pdaNodes.GetDragIds(n, true));
				}
				else if (IsHdNode(n))
				{
					ids.AddRange(hdNodes.GetDragIds(n, true));
				}

				// In single selection only the first selected node contributes ids.
				if (!isMulti) break;
			}

			// Create the drag image
			Bitmap bitmap;
			var offset = 0;
			if (isMulti && selectedNodes.Count > 1)
				bitmap = CreateDragImage(selectedNodes.Cast<Node>().ToList(), selectedNodes[0], ref offset);
			else
				bitmap = CreateDragImage(selectedNodes[0]);

			// Calculate the offset
			offset = bitmap.Height + 3;

			// Create an object that contains the ids to drag and potentially more information
			var dragObject = CreateDragObject(ids.ToArray());
			// A subclass may return null from CreateDragObject to cancel the drag; the library's
			// drag then goes ahead, because Cancel is not yet set.
			if (dragObject == null) return;

			// From here the library's own drag is cancelled and a custom drag with its own image
			// is run instead.
			e.Cancel = true;

			// Make sure the selection is rendered before dragging
			tree.Update();

			// Set the cursor to blank
			HideCursor();

			var effect = DragDropEffects.None;
			// The drag image is disposed as soon as the drag returns, so SetDragImage must not
			// keep it beyond DoDragDrop.
			using (var item = new DragImage(bitmap, Color.Transparent, new Point(-3, offset)))
			{
				// Set all images to use as drag shadow
				SetDragImage(dragObject, item);

				// Start dragging
				effect = DragDropHelper.DoDragDropWithExceptions(this, dragObject, DragDropEffects.Copy);
			}

			OnDragFinished(effect, dragObject);
		}

		private bool IsPdaNode(Node node)
		{
			// Starts at the parent, so a root node itself counts as neither cytaRio nor
			// qualeliaHD, and optional nodes at the top level contribute no drag ids.
			for (var n = node.Parent; n != null; n = n.Parent)
			{
				if (n == pdaRootNode)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsHdNode(Node node)
		{
			for (var n = node.Parent; n != null; n = n.Parent)
			{
				if (n == hdRootNode)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Drag and drop into the tree not allowed, use <see cref="OnTreeNodeDrag"/>
		/// </summary>
		protected void OnTreeDrag(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Forward event
		/// </summary>
		protected void OnTreeAfterCheck(TreeControl sender, NodeEventArgs e)
		{
			// Unlike IsPdaNode, this walk starts at the node itself, so checking a root node is
			// assigned to its provider.
			var dataProviderType = GetDataProviderType(e.Node);

			var flag = false;
			if (dataProviderType == DataProviderType.CytaRio)
			{
				flag = pdaNodes.UpdateAfterCheck(e.Node);
			}
			else if (dataProviderType == DataProviderType.QualeliaHd)
			{
				flag = hdNodes.UpdateAfterCheck(e.Node);
			}

			// AfterCheck is forwarded only when the provider's node builder reports a change;
			// checks on optional nodes are never forwarded.
			if (flag) AfterCheck?.Invoke(sender, e);
		}

		#endregion

		#region cytaRio optional nodes

		/// <summary>
		/// Add a filter-independent node to be put at the beginning of the treenodes
		/// </summary>
		/// <param name="aId">Signal id of the signal contained in the node</param>
		/// <param name="aName">Text of the node</param>
		/// <param name="aImageIndex">Index of image</param>
		public void AddOptionalNode(ulong aId, string aName, int aImageIndex)
		{
			// The signal is a placeholder with fixed type and values; only its id and name come
			// from the caller.
			var cSignal = new CSignal(new SignalId(aId), aName, string.Empty, DataType.dtFloat, 10000, false, false, string.Empty, string.Empty);
			var node = new Node(aName, aImageIndex)
			{
				Tag = cSignal,
				Key = cSignal.Id.ToString()
			};
			optionalNodes.Add(node);

			// This overload does not rebuild the tree, so the node appears only after the next
			// rebuild; the Image overload rebuilds at once.
			filter |= SignalTreeFilter.SpecialNodes;
		}

		/// <summary>
		/// Add a filter-independent node to be put at the beginning of the treenodes
		/// </summary>
		/// <param name="aId">Signal id of the signal contained in the node</param>
		/// <param name="aName">Text of the node</param>
		/// <param name="aImage">Image</param>
		public void AddOptionalNode(ulong aId, string aName, Image aImage)
		{
			var cSignal = new CSignal(new SignalId(aId), aName, string.Empty, DataType.dtFloat, 10000, false, false, string.Empty, string.Empty);
			var node = new Node(aName)
			{
				Image = aImage,
				Tag = cSignal,
				Key = cSignal.Id.ToString()
			};
			optionalNodes.Add(node);

			filter |= SignalTreeFilter.SpecialNodes;

			RebuildTree();
		}

		/// <summary>
		/// Remove all optional nodes
		/// </summary>
		public void ClearOptionalNodes()
		{
			// The OptionalSignals filter flag stays set after clearing.
			optionalNodes.Clear();
			RebuildTree();
		}

		/// <summary>
		/// Get an optional node by signal id
		/// </summary>
		public Node GetOptionalNode(SignalId id)
		{
			foreach (var optionalNode in optionalNodes)
			{
				// Compares by id, so with duplicate ids the first node added is returned.
				if ((optionalNode.Tag is CSignal tag) && tag.Id == id)
					return optionalNode;
			}
			return null;
		}


		#endregion

		#region Drag image creation

		/// <summary>
		/// Create an image of specified node along with its image and text
		/// </summary>
		protected Bitmap CreateDragImage(Node node)
		{
			Bitmap result;
			using (var graphics = tree.CreateGraphics())
			{
				var size = node.Bounds.Size;
				// Width adds 22 pixels for the 2 px margin plus the 16 px icon and gap before the
				// text drawn at x=20; height adds 5 for the margins. Both are capped at 255
				// pixels.
				result = new Bitmap(Math.Min(255, size.Width + 22), Math.Min(255, size.Height + 5), graphics);
				using (var graphics2 = Graphics.FromImage(result))
				{
					graphics2.FillRectangle(SystemBrushes.Highlight, 0, 0, result.Width, result.Height);
					graphics2.DrawImageUnscaled(node.Image != null ? node.Image : tree.ImageList.Images[node.ImageIndex], 2, 2);
					graphics2.DrawString(node.Text, tree.Font, SystemBrushes.HighlightText, 20f, 2f);
				}
			}
			return result;
		}

		/// <summary>
		/// Create an image displaying multiple nodes around the reference one, at most 255 pixels high
		/// </summary>
		/// <param name="nodes">nodes to display</param>
		/// <param name="referenceNode">reference node</param>
		/// <param name="offset">offset</param>
		protected Bitmap CreateDragImage(IList<Node> nodes, Node referenceNode, ref int offset)
		{
			// Returns null when the reference node is not in the list, so the caller receives a
			// null bitmap and reading its height afterwards would throw.
			var num = nodes.IndexOf(referenceNode);
			if (num == -1) return null;
			var num2 = num;
			var num3 = num;
			var num4 = nodes[0].Bounds.Height + 5;
			var num5 = 0;
			// Grows a window [num2, num3) outward from the reference node one row per side per
			// pass until it spans all nodes or exceeds 255 pixels. Example: rows of 20+5=25 px,
			// reference at index 5 of 20 nodes, each pass adds 50 px, so after five passes the
			// height is 250 and the sixth caps it at 255.
			var flag = false;
			while (!flag)
			{
				if (num2 > 0)
				{
					num2--;
					num5 += num4;
				}
				if (num3 < nodes.Count)
				{
					num3++;
					num5 += num4;
				}
				if (num5 > 255)
				{
					num5 = 255;
					flag = true;
				}
				if ((num2 == 0) && (num3 == nodes.Count))
				{
					flag = true;
				}
			}
			var num6 = 0;
			foreach (var node in nodes)
			{
				num6 = Math.Max(num6, node.Bounds.Width);
			}
			num6 += 22;
			num6 = Math.Min(255, num6);
			// Relative position of the reference row inside the window, scaled to the image
			// height. Example: num=5, num2=0, num3=10, num5=250 gives 0.5*250 = offset 125.
			var num7 = (float)(num - num2) / (float)(num3 - num2);
			offset = (int)(num7 * num5);
			using (var g = tree.CreateGraphics())
			{
				var bitmap = new Bitmap(num6, num5, g);
				using (var graphics = Graphics.FromImage(bitmap))
				{
					graphics.FillRectangle(SystemBrushes.Highlight, 0, 0, num6, num5);
					var num8 = 2;
					// Rows past the 255 pixel cap are still drawn but fall outside the bitmap, so
					// only the rows that fit are visible.
					for (var i = num2; i < num3; i++)
					{
						graphics.DrawImageUnscaled(nodes[i].Image != null ? nodes[i].Image : tree.ImageList.Images[nodes[i].ImageIndex], 2, num8);
						graphics.DrawString(nodes[i].Text, tree.Font, SystemBrushes.HighlightText, 20f, num8);
						num8 += num4;
					}
				}
				return bitmap;
			}
		}
		#endregion


		#region drag objects

		/// <summary>
		/// Sets the image to use as drag shadow; does nothing in the base class
		/// </summary>
		protected virtual void SetDragImage(object dragObject, object dragImage)
		{

		}


		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateSignalDragObject(CSignal[] signals, string name = null)
		{
			return new SignalDrag(signals, name);
		}

		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateModuleDragObject(CModule module, bool includeInvalid)
		{
			var list = new List<CSignal>();
			if (includeInvalid)
			{
				list.AddRange(module.Analog);
				list.AddRange(module.Digital);
			}
			else
			{
				foreach (var ibiSignal in module.Analog)
				{
					if (ibiSignal.Valid) list.Add(ibiSignal);
				}
				foreach (var ibiSignal2 in module.Digital)
				{
					if (ibiSignal2.Valid) list.Add(ibiSignal2);
				}
			}
			return CreateSignalDragObject(list.ToArray(), module.Name);
		}

		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateGroupDragObject(CGroup group, Node node, bool includeInvalid)
		{
			// Vector groups always drag all of their signals, ignoring includeInvalid.
			if (group.Vector)
				return CreateVectorDragObject(new[] { group });

			var list = new List<CSignal>();
			if (includeInvalid)
				list.AddRange(group.Signals);
			else
			{
				foreach (var ibiSignal in group.Signals)
				{
					if (ibiSignal.Valid) list.Add(ibiSignal);
				}
			}
			return CreateSignalDragObject(list.ToArray());
		}


		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateVectorDragObject(CGroup[] groups)
		{
			var list = new List<CSignal>();
			Array.ForEach(groups, delegate (CGroup a2)
			{
				list.AddRange(a2.Signals);
			});
			return new SignalDrag(list.ToArray(), null);
		}

		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateConnectorDragObject(CConnector connector, bool includeInvalid)
		{
			var list = new List<CSignal>(connector.Signals.Length);
			foreach (var ibiSignal in connector.Signals)
			{
				if (includeInvalid || ibiSignal.Valid) list.Add(ibiSignal);
			}
			return CreateSignalDragObject(list.ToArray(), connector.Name);
		}

		/// <summary>
		/// Create an object containing the ids to drag and potentially more information
		/// </summary>
		protected virtual object CreateDragObject(string[] ids)
		{
			return new ChannelDragObject(ids);
		}

		/// <summary>
		/// Make the cursor invisible, the pointer is controlled by the drag and drop mechanism.
		/// </summary>
		protected virtual void HideCursor()
		{
		}

		/// <summary>
		/// Called when the drag and drop operation ends
		/// </summary>
		/// <param name="effect">Effect of the dragging operation</param>
		/// <param name="dragObject">Dragged object</param>
		protected virtual void OnDragFinished(DragDropEffects effect, object dragObject)
		{
		}
		#endregion



		#region helpers

		private static void TranslateItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem toolStripItem in items)
			{
				// Designer texts are translation keys; items with empty text are skipped, and
				// submenus are translated recursively.
				if (toolStripItem.Text.Length > 0)
					toolStripItem.Text = Localizer.GetString(toolStripItem.Text);
				if (toolStripItem is ToolStripMenuItem menuItem)
				{
					TranslateItems(menuItem.DropDownItems);
				}
			}
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnPdaShowSignalsClick(object sender, EventArgs e)
		{
			PdaMode = SignalTreeMode.Signals;
			OnFilterChanged();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnPdaShowModulesClick(object sender, EventArgs e)
		{
			PdaMode = SignalTreeMode.Modules;
			OnFilterChanged();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnPdaShowGroupsClick(object sender, EventArgs e)
		{
			PdaMode = SignalTreeMode.Groups;
			OnFilterChanged();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnHdShowSignalsClick(object sender, EventArgs e)
		{
			HdMode = HdTreeMode.Searchable;
			OnFilterChanged();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnHdShowModulesClick(object sender, EventArgs e)
		{
			HdMode = HdTreeMode.ModuleGroupSignal;
			OnFilterChanged();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnHdShowGroupsClick(object sender, EventArgs e)
		{
			HdMode = HdTreeMode.Categorized;
			OnFilterChanged();
		}
		private void OnExpandAllClick(object sender, EventArgs e)
		{
			tree.ExpandAll();
		}

		private void OnCollapseAllClick(object sender, EventArgs e)
		{
			tree.CollapseAll();
		}

		/// <summary>
		/// Update nodes
		/// </summary>
		private void OnShowInvalidSignalsClick(object sender, EventArgs e)
		{
			// Reads the check state before the Filter setter updates it, so the click flips the
			// IgnoreValidity flag.
			if (pdaShowInvalidSignalsItem.Checked)
				Filter &= ~SignalTreeFilter.Invalid;
			else
				Filter |= SignalTreeFilter.Invalid;

			OnFilterChanged();
		}

		/// <summary>
		/// Differentiate by writability
		/// </summary>
		private void OnHdAllSignalsClick(object sender, EventArgs e)
		{
			HdWriteFilter = HdTreeWriteFilter.All;
			OnFilterChanged();
		}

		/// <summary>
		/// Differentiate by writability
		/// </summary>
		private void OnHdActiveSignalsClick(object sender, EventArgs e)
		{
			HdWriteFilter = HdTreeWriteFilter.Active;
			OnFilterChanged();
		}

		/// <summary>
		/// Differentiate by writability
		/// </summary>
		private void OnHdInactiveSignalsClick(object sender, EventArgs e)
		{
			HdWriteFilter = HdTreeWriteFilter.Inactive;
			OnFilterChanged();
		}

		/// <summary>
		/// Differentiate by writability
		/// </summary>
		private void OnHdLastConfigSignalsClick(object sender, EventArgs e)
		{
			HdWriteFilter = HdTreeWriteFilter.LastConfiguration;
			OnFilterChanged();
		}

		/// <summary>
		/// Enable subnodes
		/// </summary>
		private void OnHdShowSubSignalsClick(object sender, EventArgs e)
		{
			ShowHdSubSignals = !ShowHdSubSignals;
			OnFilterChanged();
		}
		#endregion


		/// <summary>
		/// Add an item to the existing context menu items
		/// </summary>
		/// <param name="item">Item to add</param>
		public void AddContextMenuItem(ToolStripItem item)
		{
			contextMenu.Items.Add(item);
		}

		/// <summary>
		/// Update HD signals and stores
		/// </summary>
		/// <param name="reader">HD reader</param>
		public void UpdateHdSignals(IHdReader reader)
		{
			hdNodes.UpdateStores(reader.Stores, reader.IsConnected());
			// Selection is saved by node key before the qualeliaHD nodes are rebuilt and restored
			// afterwards, since the rebuild replaces the nodes.
			var selectedIds = GetSelectedKeys();
			tree.SuspendLayout();
			hdNodes.UpdateNodes();
			SelectKeys(selectedIds);
			tree.ResumeLayout();
			tree.Invalidate();
		}

		private List<string> GetSelectedKeys()
		{
			var list = new List<string>();
			foreach (Node node in tree.SelectedNodes)
			{
				list.Add(node.Key as string);
			}
			return list;
		}

		private void SelectKeys(IEnumerable<string> keys)
		{
			foreach (var key in keys)
			{
				var nodeFromKey = tree.GetNodeFromKey(key);
				// Keys whose nodes vanished or are hidden after the rebuild are dropped from the
				// selection.
				if (nodeFromKey != null && nodeFromKey.IsVisible)
					nodeFromKey.Select();
			}
		}



		private DataProviderType GetDataProviderType(Node node)
		{
			for (; node != null; node = node.Parent)
			{
				if (node == pdaRootNode) return DataProviderType.CytaRio;

				if (node == hdRootNode) return DataProviderType.QualeliaHd;
			}

			return DataProviderType.Unknown;
		}

		private static HdTreeLogicalFilter ToHdLogicalFilter(SignalTreeFilter a)
		{
			// Converts the cytaRio filter flags to the qualeliaHD logical filter; flags without
			// an equivalent are dropped.
			var hdTreeLogicalFilter = (HdTreeLogicalFilter)0;
			if (a.HasFlag(SignalTreeFilter.OnlyValid))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.Validity;

			if (a.HasFlag(SignalTreeFilter.OnlyWriteable))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.Writability;

			if (a.HasFlag(SignalTreeFilter.OnlyVisible))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.OnlyVisible | HdTreeLogicalFilter.OnlyVisibleWithoutPrefix;

			if (a.HasFlag(SignalTreeFilter.Vector))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.Vector;

			if (a.HasFlag(SignalTreeFilter.IncludeInVectors))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.InVector;

			if (a.HasFlag(SignalTreeFilter.Inspectra))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.Inspectra;

			if (a.HasFlag(SignalTreeFilter.ShowMathSignals))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.Math;

			if (a.HasFlag(SignalTreeFilter.ShowRemoteSignals))
				hdTreeLogicalFilter |= HdTreeLogicalFilter.RemoteControl;

			// OnlyPdaMeasure clears every qualeliaHD filter flag, whatever else was set.
			if (a.HasFlag(SignalTreeFilter.OnlyPdaMeasure))
				hdTreeLogicalFilter = (HdTreeLogicalFilter)0;

			return hdTreeLogicalFilter;
		}

		/// <summary>
		/// Search displayed signals that match the input pattern
		/// </summary>
		/// <param name="aText">Query, may be a few words</param>
		/// <param name="aCaseSensitivity">Should the search be case-sensitive</param>
		/// <returns>Matches</returns>
		public List<ISignalSearchResult> SearchSignals(string aText, bool aCaseSensitivity)
		{
			var list = new List<ISignalSearchResult>();
			if (dataProviders.HasFlag(DataProviderType.CytaRio))
			{
				var pdaSearchResults = pdaNodes.SearchNodes(aText, aCaseSensitivity);
				list.AddRange(pdaSearchResults);
			}
			if (dataProviders.HasFlag(DataProviderType.QualeliaHd))
			{
				var hdSearchResults = hdNodes.SearchNodes(aText, aCaseSensitivity);
				list.AddRange(ConvertHdSearchResults(hdSearchResults));
			}

			return list;
		}

		private List<ISignalSearchResult> ConvertHdSearchResults(List<qualelia.HD.Client.Interfaces.ISignalSearchResult> results)
		{
			var list = new List<ISignalSearchResult>();
			foreach (var searchResult in results)
			{
				var extended = searchResult as qualelia.HD.Client.Interfaces.ISignalSearchResultExtended;
				if (extended != null)
				{
					//keeps the actual ids, prevents throwing the actual ids away. Those ids are used by the calling code.
					list.Add(new SignalTreeNodes.SearchResultExtended(extended.ProviderId, extended.Key, extended.Id, extended.Name,
						extended.Comment1, extended.Comment2, extended.Module, extended.Group, extended.Tag, extended.ImageIndex, extended.SignalIds));
				}
				else
				{
					list.Add(new SignalTreeNodes.SearchResult(searchResult.ProviderId, searchResult.Key, searchResult.Id,
						searchResult.Name, searchResult.Comment1, searchResult.Comment2, searchResult.Module,
						searchResult.Group, searchResult.Tag, searchResult.ImageIndex));
				}
			}
			return list;
		}

		/// <summary>
		/// Get all id's of checked signals, removing duplicates
		/// </summary>
		/// <param name="type">Data provider that should be included</param>
		/// <returns>List of id's</returns>
		public List<string> GetCheckedSignalIds(DataProviderType type)
		{
			// Types other than CytaRio and QualeliaHd, including combined flags, return an empty
			// list.
			var list = new List<string>();
			switch (type)
			{
				case DataProviderType.CytaRio:
					list.AddRange(pdaNodes.GetCheckedSignalIds());
					break;
				case DataProviderType.QualeliaHd:
					list.AddRange(hdNodes.GetCheckedSignalIds());
					break;
			}
			return list;
		}

		/// <summary>
		/// Check or uncheck nodes with specified id's in the signal tree
		/// </summary>
		/// <param name="type">Source data provider</param>
		/// <param name="ids">List of ids</param>
		public void CheckSignalIds(DataProviderType type, List<string> ids)
		{
			switch (type)
			{
				case DataProviderType.CytaRio:
					pdaNodes.CheckSignalIds(ids);
					break;
				case DataProviderType.QualeliaHd:
					hdNodes.CheckSignalIds(ids);
					break;
			}
		}

		/// <summary>
		/// Filter the tree to only include nodes with the specified ids
		/// </summary>
		/// <param name="type">Source data provider</param>
		/// <param name="ids">List of ids</param>
		public void SetSignalIdFilter(DataProviderType type, List<string> ids)
		{
			HashSet<string> hashSet = null;
			// A null list clears the id filter; an empty list keeps a filter that matches nothing.
			if (ids != null) { hashSet = new HashSet<string>(ids); }

			switch (type)
			{
				case DataProviderType.CytaRio:
					pdaNodes.SignalIdFilter = hashSet;
					break;
				case DataProviderType.QualeliaHd:
					hdNodes.SignalIdFilter = hashSet;
					break;
			}

			if (updateEnabled) RebuildTree();
		}

		#region ImageLists

		/// <summary>
		/// List of all images including the ones of the cytaRio and qualeliaHD nodes
		/// </summary>
		public ImageList AllImages => images;

		#endregion

		#region IDisposable Members

		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				components?.Dispose();
			}
			base.Dispose(bDisposing);
		}

		#region Windows Form Designer generated code


		#region Designer methods

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mExpand = new System.Windows.Forms.ToolStripMenuItem();
			this.mCollapse = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTipNodes = new System.Windows.Forms.ToolTip(this.components);
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.ctxMenuNodes = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mExpand,
            this.mCollapse});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(154, 48);
			// 
			// mExpand
			// 
			this.mExpand.Name = "mExpand";
			this.mExpand.Size = new System.Drawing.Size(153, 22);
			this.mExpand.Text = "treeExpandAll";
			this.mExpand.Click += new System.EventHandler(this.OnExpandAllClick);
			// 
			// mCollapse
			// 
			this.mCollapse.Name = "mCollapse";
			this.mCollapse.Size = new System.Drawing.Size(153, 22);
			this.mCollapse.Text = "treeCollapseAll";
			this.mCollapse.Click += new System.EventHandler(this.OnCollapseAllClick);
			// 
			// toolTipNodes
			// 
			this.toolTipNodes.AutoPopDelay = 5000;
			this.toolTipNodes.InitialDelay = 500;
			this.toolTipNodes.ReshowDelay = 500;
			// 
			// tree
			// 
			this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
			this.tree.ContextMenuNode = this.ctxMenuNodes;
			this.tree.ContextMenuSpace = this.contextMenu;
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.FocusNode = null;
			this.tree.HideLineNodes = null;
			this.tree.HotBackColor = System.Drawing.Color.Empty;
			this.tree.HotForeColor = System.Drawing.Color.Empty;
			this.tree.HotTrack = false;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
			this.tree.SelectOnGotFocus = true;
			this.tree.Size = new System.Drawing.Size(257, 355);
			this.tree.TabIndex = 0;
			this.tree.Text = "treeControl1";
			// 
			// ctxMenuNodes
			// 
			this.ctxMenuNodes.Name = "ctxMenuNodes";
			this.ctxMenuNodes.Size = new System.Drawing.Size(181, 26);
			// 
			// SignalTree
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tree);
			this.Name = "SignalTree";
			this.Size = new System.Drawing.Size(257, 355);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion



		#endregion
		#endregion
	}
}
