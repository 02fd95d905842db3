/*
 * Provides a module node that is never editable (iomz is always false) and adds the iombl toggle
 * after the base menu entries. For an ioczz slot with an owner, the owner's read-only state
 * decides whether any menu is built, and the toggle is always added. Otherwise the slot's ioch
 * decides, and the toggle is added only when ioch is an iocxh.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;

internal class iommj : iommg
{
    public iommj(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    public override bool iomz
    {
        get
        {
            return false;
        }
    }

    public override void iopb(ContextMenuStrip menu)
    {
        iocals slot = this.iomb as iocals;

        ioczz channelSlot = slot as ioczz;
        if (channelSlot != null)
        {
            iocahf owner = channelSlot.iocb;
            if (owner != null)
            {
                // The owner is cast with 'as' and then used directly, so an owner that is not an
                // iocgp would fail here.
                iocgp ownerModule = owner as iocgp;
                if (ownerModule.IsReadOnly)
                {
                    return;
                }
                base.iopb(menu);
                iomjp.apt.iombl.Checked = iomjp.ape.IoConfig.iocao;
                menu.Items.Add(iomjp.apt.iombl);
                return;
            }
        }

        if (slot.ioch.IsReadOnly)
        {
            return;
        }
        base.iopb(menu);

        if (slot.ioch is iocxh)
        {
            iomjp.apt.iombl.Checked = iomjp.ape.IoConfig.iocao;
            menu.Items.Add(iomjp.apt.iombl);
        }
    }
}
