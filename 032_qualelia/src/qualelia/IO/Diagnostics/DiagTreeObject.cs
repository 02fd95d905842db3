using System.Windows.Forms;

namespace qualelia.IO.Diagnostics
{
    /// <summary>
    /// A node of a diagnose tree (DiagTree: the tree's owner, e.g. the EtherNet/IP diagnose page) and the object it
    /// shows: a tree node handler whose panel is the one GetControl gives.
    /// </summary>
    public abstract class DiagTreeObject : iomls
    {
        protected DiagTreeObject(DiagTree tree, object item) : base(tree, item)
        {
        }

        /// <summary>The node's detail panel (made once per kind, kept in Main.ctrlStorage).</summary>
        public abstract Control GetControl();

        public override Control iopc()
        {
            return this.GetControl();
        }
    }
}
