// The generic module control's hook for a moved link.
public partial class iomjl
{
    /// <summary>
    /// A link of the shown module was moved from one connection point to another (null: none, the
    /// link was taken off or put on a point): the property grid shows the module's links anew. Pages
    /// whose grids depend on the link's point reload them.
    /// </summary>
    protected virtual void iomah(iocals module, iocarf oldValue, iocarf newValue)
    {
        this.iomcx.Refresh();
    }
}
