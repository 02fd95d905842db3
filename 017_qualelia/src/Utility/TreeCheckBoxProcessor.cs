/*
 * Keeps tri-state checkboxes in a TreeControl consistent. When the user checks or unchecks a node,
 * the handler copies that state to every descendant. It then recomputes each ancestor from its
 * direct children, moving up only while a state changes. The AfterCheck handler is attached only
 * while IgnoreCheckChange is false. Bulk operations set the flag first, so their own changes to
 * nodes do not trigger the propagation again.
 */
using Crownwood.DotNetMagic.Controls;

namespace qualelia.Utility
{
    internal class TreeCheckBoxProcessor
    {
        private TreeControl tree;

        public TreeCheckBoxProcessor(TreeControl tree)
        {
            this.tree = tree;
            this.IgnoreCheckChange = false;
        }

        /// <summary>
        /// The field starts as true so that the constructor's assignment of false passes the
        /// equality check and attaches the handler.
        /// </summary>
        private bool bIgnoreCheckChange = true;

        public bool IgnoreCheckChange
        {
            get { return this.bIgnoreCheckChange; }
            set 
            {
                // Setting the same value again returns early, so the handler is never attached
                // twice.
                if(this.bIgnoreCheckChange == value)
                    return;
                this.bIgnoreCheckChange = value;
                if(this.bIgnoreCheckChange)
                    this.tree.AfterCheck -= new NodeEventHandler(tree_AfterCheck);                
                else
                    this.tree.AfterCheck += new NodeEventHandler(tree_AfterCheck);
            }

        }

        private void tree_AfterCheck(TreeControl tree, NodeEventArgs e)
        {
            if(this.bIgnoreCheckChange)
                return;
            // Detaching the handler during propagation keeps the changes made below from
            // re-entering this method.
            this.IgnoreCheckChange = true;
            CheckChildNodes(e.Node, e.Node.Checked);
            if(e.Node.Parent != null)
                UpdateCheckStateNode(e.Node.Parent);
            this.IgnoreCheckChange = false;
        }

        public void UncheckAllNodes()
        {
            this.IgnoreCheckChange = true;
            UncheckNodes(this.tree.Nodes);
            this.IgnoreCheckChange = false;
        }

        private void UncheckNodes(NodeCollection nodes)
        {
            // The walk descends only below nodes that were not already unchecked; the children of
            // an unchecked node are left as they are.
            foreach (Node childNode in nodes)
            {
                if (childNode.CheckState != CheckState.Unchecked)
                {
                    childNode.CheckState = CheckState.Unchecked;
                    if (childNode.Nodes.Count > 0)
                        UncheckNodes(childNode.Nodes);
                }
            }
        }

        public void UpdateChecks()
        {
            // The previous flag value is restored rather than forced to false, so a caller that
            // had suspended tracking keeps it suspended.
            bool oldIgnore = this.IgnoreCheckChange;
            this.IgnoreCheckChange = true;
            UpdateChecksForNodes(this.tree.Nodes);
            this.IgnoreCheckChange = oldIgnore;
        }

        /// <summary>
        /// Post-order walk: each parent gets the combined state of its children, leaves keep their
        /// own state, and the combined state of this level is returned. Example: children Checked
        /// and Unchecked give Indeterminate. An empty collection returns Checked.
        /// </summary>
        protected CheckState UpdateChecksForNodes(NodeCollection nodes)
        {
            bool bAtLeastOneUnchecked = false;
            bool bAtLeastOneChecked = false;
            bool bAtLeastOneIndeterm = false;
            foreach (Node node in nodes)
            {
                if (node.Nodes.Count > 0)
                    node.CheckState = UpdateChecksForNodes(node.Nodes);
                switch (node.CheckState)
                {
                    case CheckState.Unchecked:
                        bAtLeastOneUnchecked = true;
                        break;
                    case CheckState.Checked:
                        bAtLeastOneChecked = true;
                        break;
                    default:
                        bAtLeastOneIndeterm = true;
                        break;
                }
            }

            if (bAtLeastOneIndeterm || (bAtLeastOneChecked && bAtLeastOneUnchecked))
                return CheckState.Indeterminate;
            if (bAtLeastOneUnchecked)
                return CheckState.Unchecked;
            return CheckState.Checked;

        }

        /// <summary>
        /// Sets the same state on every descendant, depth first.
        /// </summary>
        private void CheckChildNodes(Node parentNode, bool bCheck)
        {
            foreach (Node childNode in parentNode.Nodes)
            {
                childNode.Checked = bCheck;
                if (childNode.Nodes.Count > 0)
                    CheckChildNodes(childNode, bCheck);
            }
        }

        /// <summary>
        /// Looks only at direct children. Example: with 3 children, 3 checked gives Checked, 1
        /// checked gives Indeterminate, and any indeterminate child gives Indeterminate.
        /// </summary>
        private void UpdateCheckStateNode(Node node)
        {
            CheckState old = node.CheckState;
            int iNbChecked = 0;
            int iNbIndeterm = 0;
            foreach (Node childNode in node.Nodes)
            {
                switch (childNode.CheckState)
                {
                    case CheckState.Indeterminate:
                        iNbIndeterm++;
                        break;
                    case CheckState.Checked:
                        iNbChecked++;
                        break;
                }
            }
            if (iNbChecked == 0 && iNbIndeterm == 0)
                node.CheckState = CheckState.Unchecked;
            else if (iNbChecked == node.Nodes.Count && iNbIndeterm == 0)
            {
                node.CheckState = CheckState.Checked;
            }
            else
            {
                node.CheckState = CheckState.Indeterminate;
            }
            // Moving up stops at the first ancestor whose state does not change, since nodes above
            // it would not change either.
            if (old != node.CheckState && node.Parent != null)
                this.UpdateCheckStateNode(node.Parent);
        }
    }
}
