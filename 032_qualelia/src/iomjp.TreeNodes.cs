using System.Linq;
using Crownwood.DotNetMagic.Controls;

// Tree helpers of the main window that its pieces call by short names; they hand on to the
// window's node search (FindItemNode).
public partial class iomjp
{
    /// <summary>The node under <paramref name="nodes"/> whose handler holds <paramref name="item"/>, or null.</summary>
    private Node iomcb(NodeCollection nodes, object item) => FindItemNode(nodes, item);

    /// <summary>
    /// The node of the tree whose handler holds <paramref name="item"/> (an interface, module or link), or null. For a point of the
    /// interface of the unmapped links (the window's delete handler, iomen, asks for its first one after an input deleted with its
    /// modules put them there, each on a point of its own) that interface's node is shown first when one of its points that hold
    /// links has no node.
    /// </summary>
    private Node iomcc(object item)
    {
        if (item is iocarf p && p.iocax.iokf == qualelia.IoConfiguration.PcInterfaceType.Unmapped
            && (apl == cp.iomb ? p.iocax.iocc : p.iocax.ioce).Exists(q => q.iocac.Count > 0 && FindItemNode(apc.Nodes, q) == null))
            ShowUnmapped(p.iocax);
        return FindItemNode(apc.Nodes, item);
    }

    /// <summary>
    /// The node of the link, or null; a link on the interface of the unmapped links that has none yet (the module a full
    /// interface refused, iomef) gets that interface's node shown first.
    /// </summary>
    private Node iomcf(object link)
    {
        if (link is iocals l && l.ioch?.iocax.iokf == qualelia.IoConfiguration.PcInterfaceType.Unmapped && FindItemNode(apc.Nodes, link) == null)
            ShowUnmapped(l.ioch.iocax);
        return FindItemNode(apc.Nodes, link);
    }

    /// <summary>The node of the interface of the unmapped links built again in place, or new at its place among the interfaces' nodes (the others stay).</summary>
    private void ShowUnmapped(iocarg unmapped)
    {
        Node shown = FindItemNode(apc.Nodes, unmapped);
        if (shown != null)
            iombx(shown, false, true);
        else
            iomas(unmapped, apc.Nodes.Cast<Node>().Count(n => n.Tag is iomls t && t.ioma is iocarg c && apr.iocd.IndexOf(c) < apr.iocd.IndexOf(unmapped)));
    }
}
