/*
 * Builds a WinForms TreeView from the reader's stores and signals and keeps it in step with the
 * filter properties. Each filter setter goes through Changed, which rebuilds at once through
 * UpdateNodes or, between BeginStateChange and EndStateChange, only marks the tree dirty so that
 * nested batches rebuild once at the outermost end. A rebuild clears every node, so UpdateNodes
 * saves the checked ids and the selected id first and restores them afterwards. Custom nodes live
 * in their own list and are appended again after the store nodes. Tree events are passed on as
 * id-based events, with node tags as the ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The reader's signal tree: one node per store of the reader (filtered by name and type) with its
    /// analog and digital signals (as the logical filter lets them), and the custom nodes added by the
    /// host. Node tags hold signal ids.
    /// </summary>
    public class HdSignalTreeControl : IHdSignalTree
    {
        /// <summary>
        /// Read in UpdateNodes, which the constructor calls, so the reader must be set when the
        /// control is built.
        /// </summary>
        readonly HdReader reader;
        readonly TreeView tree = new TreeView();
        /// <summary>
        /// Custom nodes are kept here so that every rebuild can add them again after clearing the
        /// tree.
        /// </summary>
        readonly List<TreeNode> customNodes = new List<TreeNode>();
        IComparer comparer;
        /// <summary>
        /// Nesting depth of BeginStateChange calls; while it is above zero, Changed only sets dirty
        /// instead of rebuilding.
        /// </summary>
        int stateChanges;
        bool dirty;
        HdTreeMode mode;
        HdTreeWriteFilter writeFilter;
        List<string> storeNameFilters = new List<string>();
        HdTreeTypeFilter storeTypeFilter;
        string locationNameFilter = "";
        /// <summary>
        /// Ids picked while MultiSelect is on; in single-select mode the AfterSelect handler clears
        /// it, so it holds at most the last id.
        /// </summary>
        readonly HashSet<string> selected = new HashSet<string>();

        public HdSignalTreeControl(HdReader reader, bool searchable)
        {
            this.reader = reader;
            Searchable = searchable;
            tree.HideSelection = false;
            // Nodes without a string tag still raise SelectionChanged but are not added to the set
            // and raise no SignalSelected.
            tree.AfterSelect += (s, e) =>
            {
                string id = e.Node.Tag as string;
                if (!MultiSelect) selected.Clear();
                if (id != null)
                {
                    selected.Add(id);
                    if (SignalSelected != null) SignalSelected(id);
                }
                if (SelectionChanged != null) SelectionChanged();
            };
            tree.NodeMouseDoubleClick += (s, e) =>
            {
                string id = e.Node.Tag as string;
                if (id != null && DoubleClick != null) DoubleClick(id);
            };
            tree.AfterCheck += (s, e) => { if (CheckedChanged != null) CheckedChanged(); };
            tree.ItemDrag += (s, e) =>
            {
                TreeNode node = e.Item as TreeNode;
                if (!AllowDrag || node == null || !(node.Tag is string) || Drag == null) return;
                // Dragging a node that is part of the multi-selection carries the whole set; any
                // other node carries only its own id.
                List<string> ids = MultiSelect && selected.Contains((string)node.Tag) ? selected.ToList() : new List<string> { (string)node.Tag };
                // Sizes are clamped to at least 1 because a Bitmap cannot have a zero width or
                // height. The bitmap is handed to the Drag handlers and is not disposed here.
                Bitmap bmp = new Bitmap(Math.Max(1, node.Bounds.Width), Math.Max(1, node.Bounds.Height));
                using (Graphics g = Graphics.FromImage(bmp))
                    TextRenderer.DrawText(g, node.Text, tree.Font, Point.Empty, tree.ForeColor);
                Drag(bmp, ids);
            };
            // The first rebuild runs here, so the tree holds the reader's stores as soon as it is
            // created.
            UpdateNodes();
        }

        public bool Searchable { get; private set; }
        public Control Control { get { return tree; } }

        public HdTreeMode Mode
        {
            get { return mode; }
            // Rebuilds and raises ModeChanged only when the value really changes, so setting the
            // same mode again costs nothing.
            set { if (mode != value) { mode = value; Changed(); if (ModeChanged != null) ModeChanged(this, EventArgs.Empty); } }
        }

        public HdTreeWriteFilter WriteStatusFilter
        {
            get { return writeFilter; }
            set { if (writeFilter != value) { writeFilter = value; Changed(); if (WriteStatusFilterChanged != null) WriteStatusFilterChanged(this, EventArgs.Empty); } }
        }

        public string WriteStatusFilterText
        {
            // The enum member's name, as ToString gives it.
            get { return writeFilter.ToString(); }
        }

        /// <summary>
        /// By default store nodes and their signals are let through.
        /// </summary>
        HdTreeLogicalFilter logicalFilter = HdTreeLogicalFilter.StoresMask | HdTreeLogicalFilter.Signals;
        public HdTreeLogicalFilter LogicalFilter { get { return logicalFilter; } set { logicalFilter = value; Changed(); } }
        public HdTreeTypeFilter StoreTypeFilter { get { return storeTypeFilter; } set { storeTypeFilter = value; Changed(); } }
        public HdTreeContextOptions ContextOptions { get; set; }
        public HdTreeAggregateOptions AggregateOptions { get; set; }
        /// <summary>
        /// Null is stored as an empty list, which means no name filter. The getter returns the live
        /// list, so changing it in place only takes effect at the next rebuild.
        /// </summary>
        public List<string> StoreNameFilters { get { return storeNameFilters; } set { storeNameFilters = value ?? new List<string>(); Changed(); } }
        public string LocationNameFilter { get { return locationNameFilter; } set { locationNameFilter = value ?? ""; Changed(); } }
        public bool AllowDrag { get; set; }
        public bool MultiSelect { get; set; }
        public bool ShowAttachments { get; set; }
        public bool ShowCheckboxes { get { return tree.CheckBoxes; } set { tree.CheckBoxes = value; } }
        public bool ShowAsterisks { get; set; }

        public string SelectedSignalId
        {
            get { return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as string; }
            set { tree.SelectedNode = Find(value); }
        }

        public event Action<Bitmap, List<string>> Drag;
        public event Action<string> DoubleClick;
        public event Action<string> SignalSelected;
        public event Action SelectionChanged;
        public event Action CheckedChanged;
        public event EventHandler ModeChanged;
        public event EventHandler WriteStatusFilterChanged;

        public void BeginStateChange() { stateChanges++; }

        public void EndStateChange()
        {
            // The count never drops below zero, so an extra EndStateChange does nothing. Example:
            // Begin, Begin, set Mode, End leaves the count at 1 with no rebuild; the second End
            // brings it to 0 and rebuilds once, because dirty is set.
            if (stateChanges > 0 && --stateChanges == 0 && dirty) UpdateNodes();
        }

        void Changed()
        {
            if (stateChanges > 0) dirty = true;
            else UpdateNodes();
        }

        public void SetComparer(IComparer comparer)
        {
            this.comparer = comparer;
            Changed();
        }

        bool StoreVisible(HdReaderStore store)
        {
            // event stores also show where the filter asks for events (the event table's live selection)
            HdTreeLogicalFilter shown = store.Type == HdStoreType.Event ? HdTreeLogicalFilter.StoresMask | HdTreeLogicalFilter.Events : HdTreeLogicalFilter.StoresMask;
            if (store.Hidden || (logicalFilter & shown) == 0) return false;
            // Names match exactly, with the list's default string equality.
            if (storeNameFilters.Count > 0 && !storeNameFilters.Contains(store.Id.StoreName)) return false;
            switch (storeTypeFilter)
            {
                // Both event filter values keep only event stores, and LengthBased keeps only
                // length stores; any other filter value keeps every store.
                case HdTreeTypeFilter.Event: case HdTreeTypeFilter.Events: return store.Type == HdStoreType.Event;
                case HdTreeTypeFilter.LengthBased: return store.Type == HdStoreType.Length;
            }
            return true;
        }

        bool SignalVisible(HdReaderSignal signal)
        {
            // Digital signals need the Digital bit and all others need the Analog bit.
            return (logicalFilter & (HdChannelTypeEnum.IsDigital(signal.Type) ? HdTreeLogicalFilter.Digital : HdTreeLogicalFilter.Analog)) != 0;
        }

        /// <summary>Rebuilds the nodes from the reader's stores, keeping checks and selection.</summary>
        public void UpdateNodes()
        {
            dirty = false;
            // Both the checks and the selection are read before Nodes.Clear, since clearing throws
            // the old nodes away.
            string[] checkedIds = GetCheckedSignalIds();
            string sel = SelectedSignalId;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (HdReaderStore store in reader.Stores.Where(StoreVisible))
            {
                // An event store's node takes the asterisk id, and other stores take an
                // Unknown-type id with an empty signal part, so a store node can be checked,
                // selected or searched by id like a signal.
                string id = store.Type == HdStoreType.Event
                    ? HdId.GetAsteriskId(store.Id.ServerHost, store.Id.StoreName)
                    : HdId.Create(HdChannelType.Unknown, store.Id.ServerHost, store.Id.StoreName, "");
                TreeNode storeNode = new TreeNode(store.Id.StoreName) { Tag = id, Name = id };
                foreach (HdReaderSignal signal in store.Signals.Where(SignalVisible))
                    storeNode.Nodes.Add(new TreeNode(signal.Name) { Tag = signal.Id, Name = signal.Id, ToolTipText = signal.Comment1 });
                nodes.Add(storeNode);
            }
            // Only the store nodes are sorted, and the comparer gets the TreeNode objects
            // themselves. Custom nodes always follow them in the order they were added.
            if (comparer != null) nodes.Sort((a, b) => comparer.Compare(a, b));
            tree.Nodes.AddRange(nodes.ToArray());
            tree.Nodes.AddRange(customNodes.ToArray());
            tree.EndUpdate();
            // Restoring after EndUpdate re-applies checks to the new node objects; an id that is
            // no longer shown stays unchecked.
            CheckSignalIds(checkedIds);
            if (sel != null) SelectedSignalId = sel;
        }

        IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // A depth-first walk that yields each parent before its children, lazily and over
            // every level.
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes)) yield return c;
            }
        }

        TreeNode Find(string id)
        {
            // A linear walk that returns the first node whose tag equals the id; a null id finds
            // nothing.
            return id == null ? null : All(tree.Nodes).FirstOrDefault(n => (n.Tag as string) == id);
        }

        public void ExpandAll(int levels)
        {
            // Level counts from 0 at the top, so ExpandAll(1) expands only the store nodes and
            // ExpandAll(0) expands none.
            foreach (TreeNode n in All(tree.Nodes))
                if (n.Level < levels) n.Expand();
        }

        public string[] GetSelectedSignalIds()
        {
            // In single-select mode the answer comes from the tree's selected node; in
            // multi-select mode it is the set, whose order is not defined.
            if (!MultiSelect) return SelectedSignalId == null ? new string[0] : new[] { SelectedSignalId };
            return selected.ToArray();
        }

        public void SelectSignalIds(string[] ids)
        {
            selected.Clear();
            // Ids with no node in the tree are dropped, and the tree's own selection moves to the
            // first id, or is cleared when that id has no node.
            foreach (string id in ids ?? new string[0]) if (Find(id) != null) selected.Add(id);
            tree.SelectedNode = ids != null && ids.Length > 0 ? Find(ids[0]) : null;
        }

        public string[] GetCheckedSignalIds()
        {
            return All(tree.Nodes).Where(n => n.Checked && n.Tag is string).Select(n => (string)n.Tag).ToArray();
        }

        public void CheckSignalIds(IEnumerable<string> ids)
        {
            HashSet<string> set = new HashSet<string>(ids ?? new string[0]);
            // Every node is set, so nodes missing from the set or without a string tag end up
            // unchecked; null ids uncheck everything.
            foreach (TreeNode n in All(tree.Nodes)) n.Checked = n.Tag is string && set.Contains((string)n.Tag);
        }

        public void CheckAll()
        {
            foreach (TreeNode n in All(tree.Nodes)) n.Checked = true;
        }

        public void UncheckAll()
        {
            foreach (TreeNode n in All(tree.Nodes)) n.Checked = false;
        }

        /// <summary>Adds a node of the host's own; its id is returned and reported like a signal's.</summary>
        public string AddCustomNode(string text, Image image)
        {
            // The running count keeps ids apart for equal texts: two nodes named Notes get
            // custom:0:Notes and custom:1:Notes.
            string id = "custom:" + customNodes.Count + ":" + text;
            TreeNode node = new TreeNode(text) { Tag = id, Name = id };
            if (image != null)
            {
                // The image list is made on first use, and the image is keyed by the node id.
                if (tree.ImageList == null) tree.ImageList = new ImageList();
                tree.ImageList.Images.Add(id, image);
                node.ImageKey = node.SelectedImageKey = id;
            }
            customNodes.Add(node);
            // Added to the list so that rebuilds keep it, and straight to the tree so that it
            // shows before the next rebuild.
            tree.Nodes.Add(node);
            return id;
        }

        public void UpdateNameMode() { Changed(); }

        /// <summary>
        /// Only repaints; the nodes are not rebuilt.
        /// </summary>
        public void UpdateLocalization() { tree.Refresh(); }
    }
}
