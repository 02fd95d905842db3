using System.Collections.Generic;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.IoConfiguration
{
    /// <summary>A module made of other modules (the module selection checks it as one).</summary>
    public class GroupModuleItem : CDeviceModuleItem
    {
        public List<CDeviceModuleItem> Modules { get; } = new List<CDeviceModuleItem>();
    }

    /// <summary>A module whose links are composite links: each bundles the links of its sub-modules.</summary>
    public class LinkedModuleItem : CDeviceModuleItem
    {
        public List<ModuleLink> Links { get; } = new List<ModuleLink>();
    }
}

namespace qualelia
{
    /// <summary>A module link that bundles the links of sub-modules.</summary>
    public class CompositeModuleLink : ModuleLink
    {
        public List<ModuleLink> SubLinks { get; } = new List<ModuleLink>();
    }

    /// <summary>
    /// Keeps the check boxes of a three-state tree in step: checking a node checks or clears all its
    /// descendants, and a parent is checked when all its children are, unchecked when none is, mixed
    /// otherwise. While Updating, checks are set freely; UpdateCheckStates sets the parents afterwards.
    /// </summary>
    public class TreeCheckHandler
    {
        private readonly TreeControl tree;

        public TreeCheckHandler(TreeControl tree)
        {
            this.tree = tree;
            tree.AfterCheck += this.OnAfterCheck;
        }

        public bool Updating { get; set; }

        /// <summary>Sets every parent node's state from its children's.</summary>
        public void UpdateCheckStates()
        {
            foreach (Node node in this.tree.Nodes)
                this.UpdateFromChildren(node);
        }

        private CheckState UpdateFromChildren(Node node)
        {
            if (node.Nodes.Count == 0)
                return node.CheckState;
            bool anyChecked = false, anyUnchecked = false;
            foreach (Node child in node.Nodes)
            {
                CheckState state = this.UpdateFromChildren(child);
                anyChecked |= state != CheckState.Unchecked;
                anyUnchecked |= state != CheckState.Checked;
            }
            node.CheckState = !anyChecked ? CheckState.Unchecked : anyUnchecked ? CheckState.Mixed : CheckState.Checked;
            return node.CheckState;
        }

        private void OnAfterCheck(TreeControl sender, NodeEventArgs e)
        {
            if (this.Updating)
                return;
            this.Updating = true;
            try
            {
                SetDescendants(e.Node, e.Node.CheckState == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked);
                this.UpdateCheckStates();
            }
            finally
            {
                this.Updating = false;
            }
        }

        private static void SetDescendants(Node node, CheckState state)
        {
            foreach (Node child in node.Nodes)
            {
                child.CheckState = state;
                SetDescendants(child, state);
            }
        }
    }
}
