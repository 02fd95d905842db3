// Names the grid layout keeper (qualelia.IoConfiguration.GridLayout) uses for classes the I/O manager
// holds under others: the editor context with the grids' shortcut menu (iomdi, whose iomh is the menu
// a grid fills on a right click) and the I/O manager's context (DefaultContextHandler), as the banded grid layout
// keeper (jallaNex.BandedGridLayoutManager) uses them.
global using IGridViewContextMenu = iomdi;

using System.Windows.Forms;

/// <summary>The shortcut menu of a grid under the name the grid layout keeper reads it by.</summary>
public static class GridLayoutJoins
{
    extension(iomdi context)
    {
        public ContextMenuStrip Menu => context.iomh;
    }
}
