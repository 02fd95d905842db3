using Crownwood.DotNetMagic.Controls;

// Tree helpers of the main window that its pieces call by short names; they hand on to the
// window's node search (FindItemNode).
public partial class iomjp
{
    /// <summary>The node under <paramref name="nodes"/> whose handler holds <paramref name="item"/>, or null.</summary>
    private Node iomcb(NodeCollection nodes, object item) => FindItemNode(nodes, item);

    /// <summary>The node of the tree whose handler holds <paramref name="item"/> (an interface, module or link), or null.</summary>
    private Node iomcc(object item) => FindItemNode(apc.Nodes, item);

    /// <summary>
    /// The node of the link, or null; a link on the interface of the unmapped links that has none yet (the module a full
    /// interface refused, iomef) gets that interface's node built again first (the tree, when it shows none: iomcj).
    /// </summary>
    private Node iomcf(object link)
    {
        if (link is iocals l && l.ioch?.iocax.iokf == qualelia.IoConfiguration.PcInterfaceType.Unmapped && FindItemNode(apc.Nodes, link) == null)
            iomcj(l.ioch.iocax, false);
        return FindItemNode(apc.Nodes, link);
    }
}
