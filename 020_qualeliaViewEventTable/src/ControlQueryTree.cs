/*
 * Edits a list of MultiEventQuery objects as a tree of folders. SetQueries turns each query's
 * escaped Group path into nested folder nodes, with the query as a leaf whose Tag holds it.
 * GetQueries walks the tree back and rewrites each query's Group and Name from the node's position
 * and label, so renames and moves made in the tree reach the query objects. Folder nodes have a
 * null Tag and image 0, and query nodes have image 1. Sort runs after building, adding and
 * dropping to keep folders ahead of queries at every level.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using System.Collections.Generic;
using qualelia.HD.Common;
using qualelia.Utility;

namespace qualelia.View.EventTable
{
    public partial class ControlQueryTree : UserControl
    {
        public ControlQueryTree()
        {
            InitializeComponent();
            // The resource strip is split into images; the nodes use index 0 for folders and index
            // 1 for queries.
            imageList.Images.AddStrip(Properties.Resources.img_query_tree);
        }

        #region simple properties

        public bool LabelEdit
        {
            get { return tree.LabelEdit; }
            set { tree.LabelEdit = value; }
        }

        #endregion

        #region methods to set and get the collection of queries

        public void SetQueries(List<MultiEventQuery> queries, bool keepSelection=true)
        {
            // The previously selected query is remembered and found again after the rebuild
            // through Equals, not through its node.
            MultiEventQuery selected = keepSelection & tree.SelectedNode != null ? tree.SelectedNode.Tag as MultiEventQuery : null;
            
            // cleaup the tree
            tree.Nodes.Clear();

            // build the tree
            foreach (MultiEventQuery meq in queries)
            {
                Node parentNode = null;
                NodeCollection nodeColl = tree.Nodes;
                // Each level of the group path reuses a folder with the same text in the current
                // collection, or creates one. For example, a group merged from "A" and "B" yields
                // folder A, then folder B inside it, then the query node.
                foreach (string group in Escaper.Unmerge(meq.Group))
                {
                    parentNode = null;
                    foreach (Node node in nodeColl)
                    {
                        if (node.Text == group)
                        {
                            parentNode = node;
                            break;
                        }
                    }
                    if (parentNode == null)
                    {
                        parentNode = new Node(group, 0);
                        nodeColl.Add(parentNode);
                    }
                    nodeColl = parentNode.Nodes;
                }
                // The Tag refers to the caller's query object, so GetQueries later updates that
                // same object.
                Node meqNode = new Node(meq.Name, 1);
                nodeColl.Add(meqNode);
                meqNode.Tag = meq;
            }

            // sort it
            Sort();

            // select the given query if the selection was kept
            if (keepSelection & selected != null) SelectedQuery = selected;

            tree.ExpandAll();
        }

        /// <summary>
        /// Depth-first walk in which groups acts as a stack of folder names, pushed before
        /// descending into a folder and popped after it. Folders that contain no queries add
        /// nothing, so empty folders are not kept in the result.
        /// </summary>
        private static void BuildQueries(List<MultiEventQuery> meqs, LinkedList<string> groups, NodeCollection nodes)
        {
            foreach (Node node in nodes)
            {
                MultiEventQuery meq = node.Tag as MultiEventQuery;
                if (meq == null)
                {
                    groups.AddLast(node.Text);
                    BuildQueries(meqs, groups, node.Nodes);
                    groups.RemoveLast();
                }
                else
                {
                    meq.Group = Escaper.Merge(groups);
                    meq.Name = node.Text;
                    meqs.Add(meq);
                }
            }
        }

        public List<MultiEventQuery> GetQueries()
        {
            List<MultiEventQuery> meqs = new List<MultiEventQuery>();
            LinkedList<string> groups = new LinkedList<string>();
            BuildQueries(meqs, groups, tree.Nodes);
            return meqs;
        }

        #endregion

        #region add & remove  stuff / drag & drop

        /// <summary>
        /// Chooses where the node goes: at the root when nothing is selected, inside the selected
        /// node if it is a folder, and next to it if it is a query. The new node is then selected
        /// and put into label editing.
        /// </summary>
        private void Add(Node node)
        {
            if (tree.SelectedNodes.Count == 0)
            {
                tree.Nodes.Add(node);
            }
            else
            {
                Node selected = tree.SelectedNodes[0];
                if (selected.Tag == null)
                {
                    selected.Nodes.Add(node);
                }
                else
                {
                    selected.ParentNodes.Add(node);
                }
            }
            // The parent is expanded so that the new node is visible for editing.
            if (node.Parent != null) node.Parent.Expand();
            Sort();
            tree.Refresh();
            tree.ClearSelection();
            node.Select();
            node.BeginEdit();
        }

        public void AddFolderNode()
        {
            Add(new Node(Properties.Resources.NewQueryFolder, 0));
        }

        public void AddQueryNode()
        {
            Node node = new Node(Properties.Resources.NewQuaryName, 1);
            // Starts the new query with an empty group, which GetQueries overwrites later, and one
            // placeholder EventQuery that has a binary expression.
            MultiEventQuery meq = new MultiEventQuery(node.Text, "");
            node.Tag = meq;
            EventQuery.BinaryExpression be = new EventQuery.BinaryExpression();
            be.Left.FieldName = Properties.Resources.NewFieldName;
            EventQuery q = new EventQuery();
            q.Event.Id = Properties.Resources.NewEventName;
            q.Expression = be;
            meq.Queries.Add(q);
            Add(node);
        }

        public void RemoveNodes()
        {
            if (tree.SelectedNodes.Count <= 0) return;
            // All selected nodes are removed from the first selected node's collection, and the
            // node now at that node's old index is selected. For example, removing index 2 of
            // three nodes leaves two, so index 1 gets selected.
            int index = tree.SelectedNodes[0].Index;
            NodeCollection parent = tree.SelectedNodes[0].ParentNodes;
            for (int i = tree.SelectedNodes.Count - 1; i >= 0; --i) parent.Remove(tree.SelectedNodes[i]);
            tree.ClearSelection();

            // post-selection
            if (parent.Count > 0)
            {
                parent[(index < parent.Count) ? index : parent.Count - 1].Select();
            }
            else if (parent.ParentNode != null)
            {
                // When the level is now empty the parent folder is selected. At an empty root,
                // listeners get null.
                parent.ParentNode.Select();
            }
            else if (SelectionChanged != null) SelectionChanged(null);
        }

        private void Sort()
        {
            tree.SuspendLayout();
            Sort(tree.Nodes);
            tree.ResumeLayout();
        }

        /// <summary>
        /// Moves folders to the front while keeping the order within folders and within queries.
        /// The scan runs from the end. i++ makes up for the removal and the insertion at 0, so the
        /// next pass looks at the node that was just before the moved one, and j limits the passes
        /// to Count. For example, [Q1,F1,Q2,F2] becomes [F2,Q1,F1,Q2] and then [F1,F2,Q1,Q2]. Each
        /// folder's children are sorted recursively.
        /// </summary>
        private void Sort(NodeCollection nodes)
        {
            for (int i = nodes.Count - 1, j = 0; i >= 0 && j < nodes.Count; --i, ++j)
            {
                Node node = nodes[i];
                if (node.Tag == null)
                {
                    nodes.RemoveAt(i++);
                    nodes.Insert(0, node);
                    Sort(node.Nodes);
                }
            }
        }

        #endregion

        #region simple poperties and events

        public bool MultiSelect
        {
            get { return tree.SelectMode == Crownwood.DotNetMagic.Controls.SelectMode.Many; }
            set { tree.SelectMode = value ? Crownwood.DotNetMagic.Controls.SelectMode.Many : Crownwood.DotNetMagic.Controls.SelectMode.One; }
        }

        /// <summary>
        /// Depth-first search that selects the first query node whose Tag equals the given query.
        /// </summary>
        private bool Select(NodeCollection nodes, MultiEventQuery query)
        {
            foreach (Node node in nodes)
            {
                if (node.Tag != null && query.Equals(node.Tag as MultiEventQuery))
                {
                    node.Select();
                    return true;
                }
                if (Select(node.Nodes, query)) return true;
            }
            return false;
        }

        public MultiEventQuery SelectedQuery
        {
            get 
            { 
                // Null when no node or several nodes are selected, or when the one selected node
                // is a folder.
                if (tree.SelectedNodes.Count != 1) return null;
                return tree.SelectedNodes[0].Tag as MultiEventQuery; 
            }
            set 
            {
                tree.ClearSelection();
                // Assigning null only clears the selection.
                if (value != null) Select(tree.Nodes, value);
            }
        }

        public int SelectedNodeCount
        {
            get { return tree.SelectedNodes.Count; }
        }

        public event Action<MultiEventQuery> SelectionChanged;

        private void tree_AfterSelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged(tree.SelectedNodes.Count != 1 ? null : tree.SelectedNodes[0].Tag as MultiEventQuery);
        }

        #endregion

        #region drag & drop

        public override bool AllowDrop
        {
            get { return tree.AllowDrop; }
            set { tree.AllowDrop = value; }
        }

        private void tree_NodeDrag(TreeControl tc, StartDragEventArgs e)
        {
            List<Node> nodes = new List<Node>();
            foreach (Node node in tree.SelectedNodes) nodes.Add(node);
            // The dragged nodes are put in top-to-bottom screen order, so that the drop inserts
            // them in the order shown.
            nodes.Sort((Node x, Node y) =>{ return x.Bounds.Top.CompareTo(y.Bounds.Top);});
            
            tree.DoDragDrop(nodes, DragDropEffects.Move);
            e.Cancel = true;
        }

        /// <summary>
        /// True when n1 is a proper ancestor of n2, found by walking n2's Parent links upward.
        /// </summary>
        private bool HasAncestor(Node n1, Node n2)
        {
            if (n2.Parent == null) return false;
            if (n2.Parent == n1) return true;
            return HasAncestor(n1, n2.Parent);
        }

        private void tree_DragOver(object sender, DragEventArgs e)
        {
            // Dropping on empty space moves the nodes to the root. Dropping onto a dragged node,
            // or onto a node inside one, is refused, because that would put a node under itself.
            e.Effect = DragDropEffects.None;
            List<Node> nodes = e.Data.GetData(typeof(List<Node>)) as List<Node>;
            if (nodes == null || nodes.Count == 0) return;
            Node target = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)).Y);
            if (target == null)
            {
                e.Effect = DragDropEffects.Move;
                return;
            }
            if (nodes.Contains(target)) return;
            foreach (Node node in nodes) if (HasAncestor(node, target)) return;
            e.Effect = DragDropEffects.Move;
        }

        private void tree_DragDrop(object sender, DragEventArgs e)
        {
            List<Node> nodes = e.Data.GetData(typeof(List<Node>)) as List<Node>;
            if (nodes == null || nodes.Count == 0) return;
            Node target = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)).Y);
            // The dragged nodes are removed from the collection that holds the first dragged node.
            NodeCollection old = nodes[0].ParentNodes;
            foreach (Node node in nodes) old.Remove(node);
            if (target == null)
            {
                foreach (Node node in nodes) tree.Nodes.Add(node);
            }
            else
            {
                // A drop on a folder appends the nodes inside it. A drop on a query puts them
                // beside it: after the target if the block was dragged from above, otherwise
                // before it. Inserting in reverse at one index keeps their order, and Math.Min
                // keeps that index within the shrunken collection.
                if (target.Tag == null)
                {
                    foreach (Node node in nodes) target.Nodes.Add(node);
                }
                else
                {
                    NodeCollection ncoll = target.ParentNodes;
                    int idx = ncoll.IndexOf(target);
                    int myt = nodes[0].Bounds.Top;
                    int tat = target == null ? tree.Height : target.Bounds.Top;
                    if (myt < tat)
                    {
                        for (int i = nodes.Count - 1; i >= 0; --i) ncoll.Insert(Math.Min(ncoll.Count, idx + 1), nodes[i]);
                    }
                    else
                    {
                        for (int i = nodes.Count - 1; i >= 0; --i) ncoll.Insert(Math.Min(ncoll.Count, idx), nodes[i]);
                    }
                }
            }
            // After the move the folders are sorted back to the front and the moved nodes are
            // selected again.
            Sort();
            tree.ClearSelection();
            foreach (Node node in nodes) node.Select();
        }

        private void tree_DoubleClick(object sender, EventArgs e)
        {
            // Double click starts label editing of the node under the cursor; the designer sets
            // double-click expansion to None.
            Node node = tree.GetNodeAt(tree.PointToClient(Cursor.Position));
            if (node != null) node.BeginEdit();
        }
        #endregion
    }
}
