/*
 * Every setter that changes a filter or ShowNone calls Fill, which rebuilds all nodes from the
 * container and then restores the earlier checks and selection by id. Ids are GUID paths, so the
 * same view keeps its id from one rebuild to the next. The filling flag keeps CheckedChanged and
 * SelectionChanged from firing while the tree is rebuilt or checks are set in bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualeliaVision
{
	/// <summary>
	/// Tree of the views of a container and of the containers nested in it, to pick the targets of
	/// view commands. A view's id is the '+'-joined GUID path from the outer container down to it.
	/// Filters: views that support the command type (UseCommandTypeFilter) and views below a GUID
	/// path (GUIDPathFilter); ShowNone adds a "none" entry with an empty id.
	/// </summary>
	class ViewTree : TreeView, IViewTree
	{
		private readonly IViewContainer container;
		private bool showNone;
		private bool useCommandTypeFilter;
		private ViewCommandType commandTypeFilter;
		/// <summary>
		/// The setter turns null into "", so Matches can always call Length and StartsWith on it.
		/// </summary>
		private string guidPathFilter = "";
		/// <summary>
		/// While true, the AfterCheck and AfterSelect overrides raise no events.
		/// </summary>
		private bool filling;

		public event EventHandler CheckedChanged;
		public event EventHandler SelectionChanged;

		public ViewTree(IViewContainer container)
		{
			this.container = container;
			HideSelection = false;
			Fill();
		}

		public Control Control { get { return this; } }

		public bool ShowNone { get { return showNone; } set { showNone = value; Fill(); } }

		/// <summary>The tree offers one selection; several targets are chosen with the check boxes.</summary>
		public bool MultiSelect { get { return CheckBoxes; } set { CheckBoxes = value; } }

		public bool ShowCheckboxes { get { return CheckBoxes; } set { CheckBoxes = value; } }

		public bool UseCommandTypeFilter { get { return useCommandTypeFilter; } set { useCommandTypeFilter = value; Fill(); } }

		public ViewCommandType CommandTypeFilter { get { return commandTypeFilter; } set { commandTypeFilter = value; Fill(); } }

		public string GUIDPathFilter { get { return guidPathFilter; } set { guidPathFilter = value ?? ""; Fill(); } }

		public string SelectedViewId
		{
			get { return SelectedNode == null ? null : (string)SelectedNode.Tag; }
			set { SelectedNode = AllNodes(Nodes).FirstOrDefault(n => (string)n.Tag == value); }
		}

		public IEnumerable<string> CheckedViewIds
		{
			// The "(none)" node has an empty id, so it never counts as a checked target.
			get { return AllNodes(Nodes).Where(n => n.Checked && !String.IsNullOrEmpty((string)n.Tag)).Select(n => (string)n.Tag).ToList(); }
			set
			{
				// A null value unchecks every node.
				HashSet<string> ids = new HashSet<string>(value ?? Enumerable.Empty<string>());
				filling = true;
				foreach (TreeNode node in AllNodes(Nodes))
					node.Checked = ids.Contains((string)node.Tag);
				filling = false;
			}
		}

		/// <summary>
		/// Walks depth first, each parent before its children, so SelectedViewId picks the
		/// outermost node with a matching id.
		/// </summary>
		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in AllNodes(node.Nodes))
					yield return child;
			}
		}

		private void Fill()
		{
			if (container == null)
				return;
			// Selection and checks are saved by id before Nodes.Clear; ids that are gone after the
			// rebuild are dropped.
			string selected = SelectedNode == null ? null : (string)SelectedNode.Tag;
			List<string> checkedIds = CheckedViewIds.ToList();
			filling = true;
			BeginUpdate();
			Nodes.Clear();
			if (showNone)
				Nodes.Add(new TreeNode("(none)") { Tag = "" });
			AddViews(Nodes, container, "");
			ExpandAll();
			EndUpdate();
			filling = false;
			// The setter sets filling again, so restoring the checks raises no CheckedChanged.
			CheckedViewIds = checkedIds;
			if (selected != null)
				SelectedViewId = selected;
		}

		private void AddViews(TreeNodeCollection nodes, IViewContainer parent, string prefix)
		{
			List<ContainedView> views = parent.GetContainedViews(null);
			if (views == null)
				return;
			foreach (ContainedView view in views)
			{
				// Example: a view with GUID b inside a nested container with GUID a gets the id
				// "a+b", and a top-level view gets its bare GUID.
				string id = prefix.Length == 0 ? view.Guid.ToString() : prefix + "+" + view.Guid;
				TreeNode node = new TreeNode(String.IsNullOrEmpty(view.View.ViewName) ? view.View.ViewType : view.View.ViewName) { Tag = id };
				IViewContainer inner = view.View as IViewContainer;
				if (inner != null)
					AddViews(node.Nodes, inner, id);
				// A container that fails the filters is still added when any view below it passed,
				// so the path down to that view stays visible.
				if (Matches(view.View, id) || node.Nodes.Count > 0)
					nodes.Add(node);
			}
		}

		private bool Matches(IView view, string id)
		{
			// This is a prefix test, so filter "a" keeps both "a" and "a+b". Ignoring case makes
			// the GUID casing irrelevant.
			if (guidPathFilter.Length > 0 && !id.StartsWith(guidPathFilter, StringComparison.OrdinalIgnoreCase))
				return false;
			if (!useCommandTypeFilter)
				return true;
			ICommandableView commandable = view as ICommandableView;
			// A view passes when it supports at least one flag of the filter; a view that is not
			// commandable never passes.
			return commandable != null && (commandable.SupportedCommandTypes & commandTypeFilter) != 0;
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			if (!filling)
				CheckedChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (!filling)
				SelectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
