using Crownwood.DotNetMagic.Controls;

// The window's part of the I/O manager plug-in (IOManagerPlugin): the node of a shown item.
public partial class iomjp
{
    /// <summary>The tree node that shows the item (its node's object or shown item), or null.</summary>
    internal Node FindNode(object item) => FindNode(apc.Nodes, item);

    Node FindNode(NodeCollection nodes, object item)
    {
        foreach (Node node in nodes)
        {
            iomls tag = node.Tag as iomls;
            if (tag != null && (tag.ioma == item || tag.iomx == item))
                return node;
            Node found = FindNode(node.Nodes, item);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>Shows the node of the item anew (its text and image).</summary>
    internal void UpdateNodeOf(object item) => iombx(FindNode(item), true, false);

    /// <summary>Selects the node of the item, when the tree shows one.</summary>
    internal void SelectNodeOf(object item)
    {
        Node node = FindNode(item);
        if (node != null)
            apc.SelectedNode = node;
    }

    /// <summary>The images of the tree.</summary>
    internal System.Windows.Forms.ImageList TreeImages => apc.ImageList;
}
