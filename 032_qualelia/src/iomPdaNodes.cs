using System.Collections.Generic;
using qualelia.IoConfiguration;

// Handlers (node tags) of the signal tree of the main window: the blue "click to add/configure"
// entries, link nodes and the collapsed folders of several links. A click on an entry opens what it
// offers (see iomjp.OnMouseDownNoteEvent in PdaForm.cs).

/// <summary>"Click to add module/device" entry: ioma is the owner the new module goes into.</summary>
internal class iomoq : iomls
{
    public iomoq(iomie manager, iocahe owner) : base(manager, owner)
    {
    }

    public new iocahe ioma
    {
        get { return (iocahe)this.iomb; }
    }
}

/// <summary>"Click to configure standards" entry of a unit: ioma is the unit whose standards are set.</summary>
internal class iomor : iomls
{
    public iomor(iomie manager, iocavw unit) : base(manager, unit)
    {
    }

    public new iocavw ioma
    {
        get { return (iocavw)this.iomb; }
    }
}

/// <summary>"Click to add terminal" entry of a terminal bus coupler: ioma is the coupler module.</summary>
internal class iomos : iomls
{
    public iomos(iomie manager, iocbgq coupler) : base(manager, coupler)
    {
    }
}

/// <summary>
/// "Click to add submodule" entry of a link (up to eight submodules): ioma is the module of the link,
/// whose settings panel adds the submodule; iomc the link.
/// </summary>
internal class iomot : iomls
{
    public iomot(iomie manager, iocals link) : base(manager, link)
    {
    }

    public new iocalv ioma
    {
        get { return this.iomc == null ? null : this.iomc.ioca; }
    }

    public iocals iomc
    {
        get { return this.iomb as iocals; }
    }
}

/// <summary>Node of a link of a module in the signal tree (its signals are below it); ioma is the link.</summary>
internal class iomqi : iomls
{
    public iomqi(iomie manager, iocals link) : base(manager, link)
    {
    }

    /// <summary>A link may be moved (Ctrl+Up/Down, drag) unless its module is locked or read only.</summary>
    public override bool iomz
    {
        get
        {
            iocals link = this.iomb as iocals;
            return link != null && link.ioca != null && !link.ioca.Locked && !link.ioca.IsReadOnly;
        }
    }
}

/// <summary>
/// Collapsed folder of several consecutive links ("first..last"). Signals dragged over it are
/// accepted so the folder opens and its links become the drop targets; nothing is assigned to the
/// folder itself.
/// </summary>
internal class iomrv : iomls, iocahe
{
    public iomrv(iomie manager, List<iocals> links) : base(manager, links)
    {
    }

    /// <summary>The links of the folder.</summary>
    public List<iocals> iomc
    {
        get { return (List<iocals>)this.iomb; }
    }

    /// <summary>The folder itself hosts what is dragged over it.</summary>
    public override object iomx
    {
        get { return this; }
    }

    public ModuleType[] iocaa()
    {
        return new ModuleType[0];
    }

    public bool iocab(iocals link, ref string message)
    {
        return link != null && this.iomc.Count > 0;
    }

    public bool iocac(iocals link)
    {
        return false;
    }

    public bool iocad(iocals link)
    {
        return false;
    }
}

/// <summary>Slot node of a device with submodules (iomf the device, its submodule nodes below).</summary>
internal class iomne : iommg
{
    public iomne(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }
}
