using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.IoConfiguration;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Puts a signal tree of the I/O configuration in the place of a placeholder control; with
    /// addUnassigned, its first node stands for "no signal".
    /// </summary>
    public class SignalTreeHelper
    {
        private readonly CSignalTreeEx m_tree;

        private SignalTreeHelper(CSignalTreeEx tree)
        {
            m_tree = tree;
        }

        public static SignalTreeHelper FillHdTreeView(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            CSignalTreeEx tree = new CSignalTreeEx();
            tree.Filter = filter;
            if (addUnassigned)
                tree.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText ?? "Unassigned", unassignedImageIndex);
            tree.Bounds = placeholder.Bounds;
            tree.Anchor = placeholder.Anchor;
            tree.Dock = placeholder.Dock;
            tree.TabIndex = placeholder.TabIndex;
            Control parent = placeholder.Parent;
            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(placeholder);
                parent.Controls.Add(tree);
                parent.Controls.SetChildIndex(tree, index);
                parent.Controls.Remove(placeholder);
            }
            placeholder.Dispose();
            return new SignalTreeHelper(tree);
        }

        /// <summary>The configuration whose signals the tree shows.</summary>
        public CIoConfig IoConfig
        {
            get { return m_tree.Config; }
            set { m_tree.Config = value; }
        }
    }
}
