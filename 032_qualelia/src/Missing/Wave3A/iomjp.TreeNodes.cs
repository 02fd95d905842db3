using Crownwood.DotNetMagic.Controls;

// Tree helpers of the main window that its pieces call by short names; they hand on to the
// window's node search (FindItemNode).
public partial class iomjp
{
    /// <summary>The node under <paramref name="nodes"/> whose handler holds <paramref name="item"/>, or null.</summary>
    private Node iomcb(NodeCollection nodes, object item) => FindItemNode(nodes, item);

    /// <summary>The node of the tree whose handler holds <paramref name="item"/> (an interface, module or link), or null.</summary>
    private Node iomcc(object item) => FindItemNode(apc.Nodes, item);

    private Node iomcf(object link) => FindItemNode(apc.Nodes, link);
}
