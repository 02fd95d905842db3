/*
 * Fills a drop-down tree lazily with the layouts from the host's IViewLayoutManager: each layout
 * node first gets a single placeholder child, and its real children are loaded when it is expanded
 * or when a path is searched. Every node's key and Tag hold its full GUID path, so FindNode can
 * look up each level by key. Clicking a node stores its path and shows its readable path in the
 * combo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    /// <summary>
    /// A combo whose drop-down is the tree of the host's layouts and their nested layouts.
    /// SelectedGuidPath is the '+'-separated GUID path of the chosen layout.
    /// </summary>
    public class LayoutTreeCombobox : CustomCombo
    {
        /// <summary>
        /// The placeholder node is added without a Tag, and FillChildren uses that null Tag to spot
        /// a node whose children have not been loaded.
        /// </summary>
        private const string Placeholder = "~";
        private readonly IViewLayoutManager layoutManager;
        /// <summary>
        /// HideSelection = false keeps the chosen node highlighted while the tree does not have
        /// focus.
        /// </summary>
        private readonly TreeView treeView = new TreeView { BorderStyle = BorderStyle.None, HideSelection = false };
        private string selectedGuidPath = string.Empty;

        public LayoutTreeCombobox(IViewHost3 host)
        {
            // Without a host or layout manager the field is null, and the tree stays empty.
            layoutManager = host?.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;
            treeView.BeforeExpand += (s, e) => FillChildren(e.Node);
            treeView.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Left) Select(e.Node); };
            BindDropDownControl += (s, e) => e.DropDownControl = treeView;
            AddNodes(treeView.Nodes, null);
        }

        public string SelectedGuidPath
        {
            get { return selectedGuidPath; }
            set
            {
                selectedGuidPath = value ?? string.Empty;
                TreeNode node = FindNode(selectedGuidPath);
                // If no layout has that path, the combo shows the raw path.
                Value = node != null ? NodeText(node) : selectedGuidPath;
            }
        }

        private void AddNodes(TreeNodeCollection nodes, string parentPath)
        {
            Dictionary<Guid, string> layouts = parentPath == null ? layoutManager?.GetLayouts() : layoutManager?.GetLayouts(parentPath);
            if (layouts == null)
                return;
            foreach (KeyValuePair<Guid, string> layout in layouts.OrderBy(l => l.Value))
            {
                // Example: child B under A gets the path "A+B".
                string path = parentPath == null ? layout.Key.ToString() : parentPath + "+" + layout.Key;
                TreeNode node = nodes.Add(path, layout.Value);
                node.Tag = path;
                node.Nodes.Add(Placeholder);   // children are read when the node is expanded
            }
        }

        private void FillChildren(TreeNode node)
        {
            // Only a node whose single child is the placeholder gets loaded, so loaded children
            // are never read twice.
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
                return;
            node.Nodes.Clear();
            AddNodes(node.Nodes, (string)node.Tag);
        }

        private TreeNode FindNode(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string[] parts = path.Split('+');
            TreeNodeCollection nodes = treeView.Nodes;
            TreeNode node = null;
            for (int i = 0; i < parts.Length; i++)
            {
                // For "A+B+C" this looks up "A", then "A+B" among A's children, then "A+B+C",
                // loading each level on the way.
                node = nodes[string.Join("+", parts, 0, i + 1)];
                if (node == null)
                    return null;
                FillChildren(node);
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>
        /// The TreeView's separator (a backslash by default) becomes " / ", e.g. "Main / Detail".
        /// </summary>
        private static string NodeText(TreeNode node) => node.FullPath.Replace(node.TreeView.PathSeparator, " / ");

        private void Select(TreeNode node)
        {
            treeView.SelectedNode = node;
            selectedGuidPath = (string)node.Tag;
            Value = NodeText(node);
            // Closes the drop-down once a choice is made.
            DroppedDown = false;
        }
    }
}
