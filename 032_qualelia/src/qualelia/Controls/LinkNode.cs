using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// The tag of a node of the TAP explorer's tree (PNTapControl): the page it belongs to, the TAP's structure and the
    /// panel the page shows at the right while the node is selected (one panel a page, kept in its hashCtrls).
    /// </summary>
    internal abstract class LinkNode
    {
        protected LinkNode(PNTapControl tap, IOStructure ios)
        {
            Tap = tap;
            Ios = ios;
        }

        public PNTapControl Tap { get; private set; }

        public IOStructure Ios { get; private set; }

        public virtual Control GetPanel()
        {
            MoreNodesPanel panel = Tap.hashCtrls["MoreNodesPanel"] as MoreNodesPanel;
            if (panel == null)
            {
                panel = new MoreNodesPanel();
                Tap.hashCtrls["MoreNodesPanel"] = panel;
            }
            return panel;
        }

        /// <summary>The rows the node's panel lists: a caption and a value each.</summary>
        public abstract string[][] GetRows();
    }
}
