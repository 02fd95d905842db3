/*
 * Provides a node for a module item given directly. iopb adds only the iomaf entry for writable
 * modules, iopd looks up the help topic by module type, and iopf maps the permission check to an
 * iomx status.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;

internal class iommo : iomls
{
    public iommo(iomie manager, object item) : base(manager, item)
    {
    }

    public override void iopb(ContextMenuStrip menu)
    {
        if ((this.iomx as iocalv).IsReadOnly)
        {
            return;
        }
        menu.Items.Add(iomjp.apt.iomaf);
    }

    public override string iopd()
    {
        return iocalf.iocc((this.iomx as iocalv).iojn);
    }

    /// <summary>
    /// Uses the same order as the slot node minus its iocbr/ioce check: no iocc gives ioma, a
    /// rejected type gives iomc, read-only gives iomb and limited gives iomd. Non-iocalv items use
    /// the base status.
    /// </summary>
    public override iomx iopf()
    {
        iocalv module = this.iomx as iocalv;
        if (module != null)
        {
            if (module.iocc == null)
            {
                return global::iomx.ioma;
            }
            bool limited = false;
            if (!module.iocc.ioccx.ioca(module.iojn, ref limited))
            {
                return global::iomx.iomc;
            }
            if (module.IsReadOnly)
            {
                return global::iomx.iomb;
            }
            if (limited)
            {
                return global::iomx.iomd;
            }
            return global::iomx.ioma;
        }
        return base.iopf();
    }
}
