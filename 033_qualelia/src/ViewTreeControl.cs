/*
 * Shows the views of a container as a tree with optional selection, check boxes and a leading
 * "none" entry, and rebuilds the tree whenever a filter or display option changes. Node keys are
 * GUID paths joined by '+', built by BuildKey from the parent's key. The selection and check
 * setters accept either full paths or bare GUIDs, which ResolveFullKey maps to the first matching
 * node. RebuildTree saves the selected and checked ids, refills the nodes through AddNodes under
 * the filters, then restores them. Unless checkboxes are independent, OnAfterCheck pushes a check
 * down to the children and recomputes the parent's state.
 */
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.Properties;
using qualelia.Client.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CheckState = Crownwood.DotNetMagic.Controls.CheckState;

internal class ViewTreeControl : UserControl, IViewTree2, IViewTree
{
	private IViewContainer rootContainer;

	private IViewContainer currentContainer;

	private bool showNone;

	private string[] viewTypeFilter;

	private string[] viewTypeFilterHide;

	private bool useCommandTypeFilter;

	private ViewCommandType commandTypeFilter;

	private string guidPathFilter;

	private bool independentCheckboxes;

	/// <summary>
	/// parentUpdateLevel and childUpdateLevel are re-entrancy depths for OnAfterCheck. Setting them
	/// to int.MinValue keeps them from ever reaching zero, which turns off propagation for
	/// independent checkboxes.
	/// </summary>
	private int parentUpdateLevel;

	private int childUpdateLevel;

	/// <summary>
	/// Set while CheckedViewIds is being applied, so a bulk change raises no CheckedChanged.
	/// </summary>
	private bool suppressCheckedChanged;

	private IContainer components;

	private TreeControl tree;

	public event EventHandler CheckedChanged;

	public event EventHandler SelectionChanged;

	public ViewTreeControl(IViewContainer container)
	{
		this.InitializeComponent();
		this.rootContainer = container;
		this.currentContainer = this.rootContainer;
		this.showNone = false;
		this.viewTypeFilter = null;
		this.viewTypeFilterHide = null;
		this.useCommandTypeFilter = false;
		this.commandTypeFilter = ViewCommandType.All;
		this.guidPathFilter = "";
		this.RebuildTree();
	}

	private void RebuildTree()
	{
		string selectedId = string.Empty;
		IEnumerable<string> selectedIds = null;
		// Checked and selected ids are read before the nodes are cleared, because they come from
		// the current nodes.
		IEnumerable<string> checkedIds = this.CheckedViewIds;
		if (this.MultiSelect)
		{
			selectedIds = this.SelectedViewIds;
		}
		else
		{
			selectedId = this.SelectedViewId;
		}
		this.tree.Nodes.Clear();
		if (this.showNone)
		{
			Node node = new Node(Resources.ibabi);
			node.Image = Resources.ibaas;
			// The none entry has an empty key, so SelectedViewId returns an empty string for it,
			// just as it does for no selection.
			node.Key = string.Empty;
			node.Indicator = Crownwood.DotNetMagic.Controls.Indicator.Bullet;
			this.tree.Nodes.Add(node);
		}
		string parentKey = string.Empty;
		ICommandingView commandingView = this.currentContainer as ICommandingView;
		if (commandingView != null)
		{
			// Keys below a commanding container start from its prefix without the trailing '+',
			// and BuildKey adds the separator back.
			parentKey = commandingView.ParentGUIDPrefix.TrimEnd(new char[]
			{
				'+'
			});
		}
		this.AddNodes(this.tree.Nodes, this.currentContainer, parentKey);
		if (this.MultiSelect)
		{
			this.SelectedViewIds = selectedIds;
		}
		else
		{
			this.SelectedViewId = selectedId;
		}
		// Checks are restored after the selection; the setter suppresses CheckedChanged while it
		// does this.
		this.CheckedViewIds = checkedIds;
		this.tree.ExpandAll();
	}

	private void AddNodes(NodeCollection nodes, IViewContainer container, string parentKey)
	{
		// Each filter removes items in place, iterating backwards so RemoveAt does not shift items
		// that have not been visited yet.
		List<ContainedView> views = container.GetContainedViews(null);
		if (this.viewTypeFilter != null)
		{
			for (int i = views.Count - 1; i >= 0; i--)
			{
				if (!Array.Exists<string>(this.viewTypeFilter, viewType => viewType == views[i].View.ViewType))
				{
					views.RemoveAt(i);
				}
			}
		}
		// Hidden types are removed only when checkboxes are linked. With independent checkboxes
		// they stay visible, but OnBeforeCheck cancels their check changes.
		if (!this.independentCheckboxes && this.viewTypeFilterHide != null)
		{
			for (int i = views.Count - 1; i >= 0; i--)
			{
				if (Array.Exists<string>(this.viewTypeFilterHide, viewType => viewType == views[i].View.ViewType))
				{
					views.RemoveAt(i);
				}
			}
		}
		if (this.useCommandTypeFilter)
		{
			for (int i = views.Count - 1; i >= 0; i--)
			{
				// Containers always pass the command filter so their descendants are still
				// considered. A leaf is kept only if it supports at least one requested command
				// type.
				if (!(views[i].View is IViewContainer))
				{
					ICommandableView commandableView = views[i].View as ICommandableView;
					if (commandableView == null || (this.commandTypeFilter & commandableView.SupportedCommandTypes) == ViewCommandType.None)
					{
						views.RemoveAt(i);
					}
				}
			}
		}
		// string.CompareTo is culture-sensitive, so the order follows the current culture.
		views.Sort((x, y) => x.View.ViewName.CompareTo(y.View.ViewName));
		foreach (ContainedView current in views)
		{
			string key = ViewTreeControl.BuildKey(current, parentKey);
			IViewContainer childContainer = current.View as IViewContainer;
			// Only commandable views get a node. A container that is not commandable is flattened:
			// its children are added at the current level with its key as their prefix.
			if (current.View is ICommandableView)
			{
				Node node = new Node(current.View.ViewName);
				node.Image = container.GetContainedImage(current.View.ViewType);
				node.Key = key;
				node.Tag = current.View;
				nodes.Add(node);
				if (childContainer != null)
				{
					int count = node.Nodes.Count;
					this.AddNodes(node.Nodes, childContainer, key);
					// A commandable container whose filtered subtree adds no nodes is removed, so
					// empty groups are not shown.
					if (node.Nodes.Count == count)
					{
						nodes.Remove(node);
					}
				}
			}
			else if (childContainer != null)
			{
				this.AddNodes(nodes, childContainer, key);
			}
		}
	}

	/// <summary>
	/// Example: parent key "A+B" and view GUID C give "A+B+C", and an empty parent gives just "C".
	/// </summary>
	private static string BuildKey(ContainedView view, string parentKey)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (string.IsNullOrEmpty(parentKey))
		{
			stringBuilder.Append(view.Guid.ToString());
		}
		else
		{
			stringBuilder.Append(parentKey);
			stringBuilder.Append("+");
			stringBuilder.Append(view.Guid.ToString());
		}
		return stringBuilder.ToString();
	}

	public Control Control
	{
		get
		{
			return this;
		}
	}

	public bool ShowNone
	{
		get
		{
			return this.showNone;
		}
		set
		{
			if (this.showNone != value)
			{
				this.showNone = value;
				this.RebuildTree();
			}
		}
	}

	public bool MultiSelect
	{
		get
		{
			return this.tree.SelectMode == SelectMode.Multiple;
		}
		set
		{
			this.tree.SelectMode = (value ? SelectMode.Multiple : SelectMode.Single);
		}
	}

	public bool ShowCheckboxes
	{
		get
		{
			return this.tree.CheckStates == CheckStates.TwoStateCheck;
		}
		set
		{
			this.tree.CheckStates = (value ? CheckStates.TwoStateCheck : CheckStates.None);
		}
	}

	public bool IndependentCheckboxes
	{
		get
		{
			return this.independentCheckboxes;
		}
		set
		{
			if (this.independentCheckboxes == value)
			{
				return;
			}
			if (value)
			{
				this.parentUpdateLevel = int.MinValue;
				this.childUpdateLevel = int.MinValue;
			}
			else
			{
				this.parentUpdateLevel = 0;
				this.childUpdateLevel = 0;
			}
			this.independentCheckboxes = value;
			this.RebuildTree();
		}
	}

	public string SelectedViewId
	{
		get
		{
			if (this.tree.SelectMode == SelectMode.Single && this.tree.SelectedNode != null)
			{
				return (string)this.tree.SelectedNode.Key;
			}
			return string.Empty;
		}
		set
		{
			this.tree.ClearSelection();
			string key = value;
			// A bare GUID becomes the full key of the first node whose last segment matches it. A
			// full path matches no last segment and is left as it is for GetNodeFromKey.
			this.ResolveFullKey(this.tree.Nodes, ref key);
			Node node = this.tree.GetNodeFromKey(key);
			if (this.tree.SelectMode == SelectMode.Single && node != null)
			{
				this.tree.SelectNode(node);
			}
		}
	}

	public string SelectedViewName
	{
		get
		{
			if (this.tree.SelectMode == SelectMode.Single && this.tree.SelectedNode != null)
			{
				return this.tree.SelectedNode.Text;
			}
			return string.Empty;
		}
	}

	public IEnumerable<string> SelectedViewIds
	{
		get
		{
			string[] array = null;
			if (this.tree.SelectMode == SelectMode.Multiple)
			{
				List<Node> sortedSelectedNodes = this.tree.SortedSelectedNodes;
				array = new string[sortedSelectedNodes.Count];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (string)sortedSelectedNodes[i].Key;
				}
			}
			// Returns null, not an empty sequence, in single-select mode.
			return array;
		}
		set
		{
			this.tree.ClearSelection();
			if (this.tree.SelectMode == SelectMode.Multiple)
			{
				// A null value just clears the selection.
				List<string> list = new List<string>(value ?? new string[0]);
				this.ResolveFullKeys(list);
				foreach (string key in list)
				{
					Node node = this.tree.GetNodeFromKey(key);
					if (node != null)
					{
						node.Select();
					}
				}
			}
		}
	}

	private void OnAfterCheck(TreeControl sender, NodeEventArgs e)
	{
		// Raising childUpdateLevel while the children are set makes their own AfterCheck calls
		// skip the parent recalculation, which this outer call then does once.
		this.childUpdateLevel++;
		if (this.parentUpdateLevel == 0)
		{
			foreach (Node node in e.Node.Nodes)
			{
				node.Checked = e.Node.Checked;
			}
		}
		this.childUpdateLevel--;
		// Raising parentUpdateLevel while the parent's state is set stops the parent's AfterCheck
		// from pushing that state back down to all its children.
		this.parentUpdateLevel++;
		if (this.childUpdateLevel == 0 && e.Node.Parent != null)
		{
			CheckState checkState = e.Node.CheckState;
			// If any node in e.Node.ParentNodes has a different state from this node, the parent
			// becomes Mixed; otherwise it takes this node's state. For example, Checked and
			// Unchecked give Mixed.
			foreach (Node sibling in e.Node.ParentNodes)
			{
				if (checkState != sibling.CheckState)
				{
					checkState = CheckState.Mixed;
				}
			}
			e.Node.Parent.CheckState = checkState;
		}
		this.parentUpdateLevel--;
		if (!this.suppressCheckedChanged && this.CheckedChanged != null)
		{
			this.CheckedChanged(this, EventArgs.Empty);
		}
	}

	private void CollectCheckedIds(NodeCollection nodes, List<string> ids)
	{
		foreach (Node node in nodes)
		{
			// In linked mode a fully checked node stands for its whole subtree, and its
			// descendants are not listed. In independent mode every checked node is listed.
			if (!this.independentCheckboxes)
			{
				if (node.CheckState == CheckState.Checked)
				{
					ids.Add((string)node.Key);
				}
				else
				{
					this.CollectCheckedIds(node.Nodes, ids);
				}
			}
			else
			{
				if (node.CheckState == CheckState.Checked)
				{
					ids.Add((string)node.Key);
				}
				this.CollectCheckedIds(node.Nodes, ids);
			}
		}
	}

	private void ApplyCheckedIds(NodeCollection nodes, ICollection<string> ids)
	{
		foreach (Node node in nodes)
		{
			// Each node's children are processed before the node itself.
			this.ApplyCheckedIds(node.Nodes, ids);
			foreach (string current in ids)
			{
				string id = current.Split(new char[]
				{
					'+'
				}).Last<string>();
				// The GUID after the last '+' is looked up in the root container. If it names a
				// container, the node is checked when its key, prefixed by the current container's
				// GUID prefix, contains that GUID, which covers the container's descendants. The
				// remaining ids are then skipped for this node.
				if (this.rootContainer.GetContainedView(Guid.Parse(id)) is IViewContainer)
				{
					string prefix = string.Empty;
					ICommandingView commandingView = this.currentContainer as ICommandingView;
					if (commandingView != null)
					{
						prefix = commandingView.ParentGUIDPrefix;
					}
					string path = prefix + node.Key;
					if (!path.Contains(id))
					{
						continue;
					}
					node.Checked = true;
					break;
				}
				// For other ids, the node is checked on an exact key match, or when its key
				// contains the id path or the bare GUID, so nodes beneath a listed id are checked
				// too.
				string key = (string)node.Key;
				if (ids.Contains(key))
				{
					node.Checked = true;
				}
				else if (key.Contains(current))
				{
					node.Checked = true;
				}
				else if (key.Contains(id))
				{
					node.Checked = true;
				}
			}
		}
	}

	private void UncheckAll(NodeCollection nodes)
	{
		foreach (Node node in nodes)
		{
			// Children are cleared before their parent.
			this.UncheckAll(node.Nodes);
			node.Checked = false;
		}
	}

	private void SetMixedNode(NodeCollection nodes, string id)
	{
		foreach (Node node in nodes)
		{
			// Only exact full keys match. The return ends the search within this collection, but
			// outer levels keep scanning.
			if (id == (string)node.Key)
			{
				node.CheckState = CheckState.Mixed;
				return;
			}
			this.SetMixedNode(node.Nodes, id);
		}
	}

	private void CollectMixedIds(NodeCollection nodes, List<string> ids)
	{
		foreach (Node node in nodes)
		{
			// The search descends only through nodes that are not Mixed, so a Mixed node below a
			// Mixed node is not reported.
			if (node.CheckState == CheckState.Mixed)
			{
				ids.Add((string)node.Key);
			}
			else
			{
				this.CollectMixedIds(node.Nodes, ids);
			}
		}
	}

	private bool ResolveFullKey(NodeCollection nodes, ref string id)
	{
		foreach (Node node in nodes)
		{
			// Compares the segment after the last '+' (the whole key when there is no '+') with
			// id, depth first, and takes the first match. Example: key "A+B" matches id "B", and
			// id becomes "A+B".
			string value = (node.Key as string).Substring((node.Key as string).LastIndexOf('+') + 1);
			if (value == id)
			{
				id = (node.Key as string);
				return true;
			}
			if (this.ResolveFullKey(node.Nodes, ref id))
			{
				return true;
			}
		}
		return false;
	}

	private void ResolveFullKeys(List<string> ids)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			string text = ids[i];
			// Only ids without '+' that GetNodeFromKey does not already find are resolved; ids
			// that cannot be resolved stay unchanged.
			if (!text.Contains("+") && this.tree.GetNodeFromKey(text) == null)
			{
				this.ResolveFullKey(this.tree.Nodes, ref text);
				ids[i] = text;
			}
		}
	}

	public IEnumerable<string> CheckedViewIds
	{
		get
		{
			// With checkboxes off, the getter returns an empty array and the setter ignores any
			// value.
			if (this.tree.CheckStates == CheckStates.None)
			{
				return new string[0];
			}
			List<string> list = new List<string>();
			this.CollectCheckedIds(this.tree.Nodes, list);
			return list;
		}
		set
		{
			if (this.tree.CheckStates != CheckStates.None)
			{
				List<string> list = new List<string>(value ?? new string[0]);
				this.ResolveFullKeys(list);
				HashSet<string> ids = new HashSet<string>(list);
				this.suppressCheckedChanged = true;
				// Every node is unchecked first, so the result reflects only the given ids.
				this.UncheckAll(this.tree.Nodes);
				this.ApplyCheckedIds(this.tree.Nodes, ids);
				this.suppressCheckedChanged = false;
			}
		}
	}

	public string[] ViewTypeFilter
	{
		get
		{
			return this.viewTypeFilter;
		}
		set
		{
			this.viewTypeFilter = value;
			this.RebuildTree();
		}
	}

	public string[] ViewTypeFilterHide
	{
		get
		{
			return this.viewTypeFilterHide;
		}
		set
		{
			this.viewTypeFilterHide = value;
			this.RebuildTree();
		}
	}

	public bool UseCommandTypeFilter
	{
		get
		{
			return this.useCommandTypeFilter;
		}
		set
		{
			this.useCommandTypeFilter = value;
			this.RebuildTree();
		}
	}

	public ViewCommandType CommandTypeFilter
	{
		get
		{
			return this.commandTypeFilter;
		}
		set
		{
			this.commandTypeFilter = value;
			// Rebuilds only while the filter is in use; setting UseCommandTypeFilter to true later
			// applies the stored value.
			if (this.useCommandTypeFilter)
			{
				this.RebuildTree();
			}
		}
	}

	public string GUIDPathFilter
	{
		get
		{
			return this.guidPathFilter;
		}
		set
		{
			if (this.guidPathFilter == value)
			{
				return;
			}
			this.guidPathFilter = value;
			// Walks down from the root one GUID at a time. Segments that are not GUIDs or are not
			// found are skipped. Reaching a view that is not a container resets to the root and
			// stops. Example: "A+B+" is trimmed and split into A and B.
			this.currentContainer = this.rootContainer;
			if (!string.IsNullOrEmpty(this.guidPathFilter))
			{
				string[] array = this.guidPathFilter.TrimEnd(new char[]
				{
					'+'
				}).Split(new char[]
				{
					'+'
				});
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					Guid guid;
					if (Guid.TryParse(text, out guid))
					{
						ContainedView containedView = this.currentContainer.GetContainedView(guid);
						if (containedView != null)
						{
							this.currentContainer = (containedView.View as IViewContainer);
							if (this.currentContainer == null)
							{
								this.currentContainer = this.rootContainer;
								break;
							}
						}
					}
				}
			}
			this.RebuildTree();
		}
	}

	public void SetMixedViewId(string viewId)
	{
		this.SetMixedNode(this.tree.Nodes, viewId);
	}

	public IEnumerable<string> GetMixedViewIds()
	{
		List<string> list = new List<string>();
		this.CollectMixedIds(this.tree.Nodes, list);
		return list;
	}

	private void OnTreeEnabledChanged(object sender, EventArgs e)
	{
		// A disabled tree gets the control background colour, and an enabled tree gets the window
		// colour.
		this.tree.BackColor = (this.tree.Enabled ? SystemColors.Window : SystemColors.Control);
	}

	private void OnTreeSelectionChanged(object sender, EventArgs e)
	{
		if (this.SelectionChanged != null)
		{
			this.SelectionChanged(this, EventArgs.Empty);
		}
	}

	private void OnTreeDoubleClick(object sender, EventArgs e)
	{
		// Double-clicking a node raises SelectionChanged even if the selection did not change;
		// clicks on empty space are ignored.
		Node nodeAt = this.tree.GetNodeAt(this.tree.PointToClient(Cursor.Position));
		if (nodeAt == null)
		{
			return;
		}
		if (this.SelectionChanged != null)
		{
			this.SelectionChanged(this, EventArgs.Empty);
		}
	}

	private void OnBeforeCheck(TreeControl sender, CancelNodeEventArgs e)
	{
		// Nodes without a view in Tag, such as the none entry, can always change their check
		// state.
		IView view = e.Node.Tag as IView;
		if (view == null)
		{
			return;
		}
		if (this.viewTypeFilterHide == null)
		{
			return;
		}
		// Cancels any check change for views whose type is listed in ViewTypeFilterHide.
		if (Array.Exists<string>(this.viewTypeFilterHide, viewType => viewType == view.ViewType))
		{
			e.Cancel = true;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Docks the tree to fill the control in single-select mode, and wires its check, selection,
	/// enabled and double-click events to this control's handlers.
	/// </summary>
	private void InitializeComponent()
	{
		this.tree = new TreeControl();
		base.SuspendLayout();
		this.tree.AutoEdit = false;
		this.tree.CausesValidation = false;
		this.tree.Dock = DockStyle.Fill;
		this.tree.DoubleClickExpand = ClickExpandAction.None;
		this.tree.FocusNode = null;
		this.tree.HideLineNodes = null;
		this.tree.HotBackColor = Color.Empty;
		this.tree.HotForeColor = Color.Empty;
		this.tree.HotTrack = false;
		this.tree.Infotips = false;
		this.tree.LabelEdit = false;
		this.tree.Location = new Point(0, 0);
		this.tree.Name = "tree";
		this.tree.SelectedNode = null;
		this.tree.SelectedNoFocusBackColor = SystemColors.Highlight;
		this.tree.SelectMode = SelectMode.Single;
		this.tree.SelectOnGotFocus = false;
		this.tree.SelectSameLevel = true;
		this.tree.Size = new Size(350, 400);
		this.tree.TabIndex = 0;
		this.tree.Tooltips = false;
		this.tree.BeforeCheck += new CancelNodeEventHandler(this.OnBeforeCheck);
		this.tree.AfterCheck += new NodeEventHandler(this.OnAfterCheck);
		this.tree.AfterSelectionChanged += new EventHandler(this.OnTreeSelectionChanged);
		this.tree.EnabledChanged += new EventHandler(this.OnTreeEnabledChanged);
		this.tree.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.tree);
		base.Name = "ViewTreeControl";
		base.Size = new Size(350, 400);
		base.ResumeLayout(false);
	}
}
