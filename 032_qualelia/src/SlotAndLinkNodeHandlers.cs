using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>Handler of a fieldbus group node whose item is a bus coupler module (ioma: the iocbgq).</summary>
public class iomqf : iomls
{
    public iomqf(iomie manager, iocbgq coupler) : base(manager, coupler)
    {
    }

    public new iocbgq ioma
    {
        get { return this.iomb as iocbgq; }
    }
}

/// <summary>
/// Handler of a bus node (iomp: bus 0 or 1) of a redundant bus master (iomo); its item is the
/// master's link of the kind shown (iomq). Modules dropped on it (iocac) go onto that bus of the
/// master, and iocad takes them off again.
/// </summary>
public class iomrc : iomls, iocahe
{
    public iomrc(iomie manager, int bus, iocahb linkKind, iocry master) : base(manager, MasterLink(master, linkKind))
    {
        this.iomo = master;
        this.iomp = bus;
        this.iomq = linkKind;
    }

    /// <summary>The bus master.</summary>
    public iocsd iomo { get; private set; }

    /// <summary>The bus number.</summary>
    public int iomp { get; private set; }

    /// <summary>The kind of link shown (the master's second link for iocaao, else its first).</summary>
    public iocahb iomq { get; private set; }

    internal static iocals MasterLink(iocalv master, iocahb linkKind)
    {
        int index = linkKind == iocahb.iocaao ? 1 : 0;
        if (master.Links.Length > index)
            return master.Links[index];
        return master.Links.Length > 0 ? master.Links[0] : null;
    }

    /// <summary>A DPMS module's bus shows the DPMS bus page (DpmsBusControl: handed the module and the bus number).</summary>
    public override object iopa() => this.iomo is DpmsModule ? new IoConfigNode(this.iomo) : base.iopa();

    public override object iomx => this.iomo is DpmsModule ? this.iomp : base.iomx;

    public override System.Windows.Forms.Control iopc()
    {
        if (!(this.iomo is DpmsModule))
            return base.iopc();
        System.Windows.Forms.Control control = this.avj.iomt["DpmsBusControl"] as System.Windows.Forms.Control;
        if (control == null)
        {
            control = new DpmsBusControl();
            this.avj.iomt["DpmsBusControl"] = control;
        }
        return control;
    }

    public ModuleType[] iocaa()
    {
        return new ModuleType[0];
    }

    public bool iocab(iocals link, ref string message)
    {
        return link != null && link.ioca is iocsa && !this.iomo.IsReadOnly;
    }

    public bool iocac(iocals link)
    {
        iocsa module = link?.ioca as iocsa;
        if (module == null)
            return false;
        module.BusNr = this.iomp;
        if (!this.iomo.iodr.Contains(module))
            this.iomo.iodr.Add(module);
        return true;
    }

    public bool iocad(iocals link)
    {
        iocsa module = link?.ioca as iocsa;
        return module != null && this.iomo.iodr.Remove(module);
    }
}

/// <summary>
/// Handler of a PROFINET device position (0 and 1 devices, 2 the TAP) of a master; its item is the master's link of the kind shown.
/// A device interface (X40, X41) shows the PROFINET bus page (PNBusControl: handed the master and the interface number),
/// the TAP (X42) the PROFINET sniffer panel (PNDiagSnifferControl: handed the master).
/// </summary>
public class iomro : iomls
{
    public iomro(iomie manager, int device, iocahb linkKind, iocash master) : base(manager, iomrc.MasterLink(master, linkKind))
    {
        this.Device = device;
        this.LinkKind = linkKind;
        this.Master = master;
    }

    public int Device { get; private set; }

    public iocahb LinkKind { get; private set; }

    public iocash Master { get; private set; }

    public override object iopa() => new IoConfigNode(Master);

    public override object iomx => Device;

    public override System.Windows.Forms.Control iopc()
    {
        string key = Device < 2 ? "PNBusControl" : "PNDiagSnifferControl";
        System.Windows.Forms.Control control = this.avj.iomt[key] as System.Windows.Forms.Control;
        if (control == null)
        {
            control = Device < 2 ? new PNBusControl() : new qualelia.Client.PNDiagSnifferControl();
            this.avj.iomt[key] = control;
        }
        return control;
    }
}

/// <summary>Handler of one of the eight link nodes of a module (item: the iomhm link entry).</summary>
public class iompc : iomls
{
    public iompc(iomie manager, iomhm link) : base(manager, link)
    {
    }
}

/// <summary>Handler of a free slot node of a module (item: the iomhv free slot).</summary>
public class iompi : iomls
{
    public iompi(iomie manager, iomhv freeSlot) : base(manager, freeSlot)
    {
    }
}

/// <summary>Handler of a slot node (item: the iocgd slot).</summary>
public class iomsy : iomls
{
    public iomsy(iomie manager, iocgd slot) : base(manager, slot)
    {
    }
}

/// <summary>Handler of a node grouping a range of slots (item: the list of iocgd slots).</summary>
public class iomsz : iomls
{
    public iomsz(iomie manager, List<iocgd> slots) : base(manager, slots)
    {
    }
}

/// <summary>Handler of a module link node on a ring position (item: the iomaoi link entry).</summary>
public class iomtb : iomls
{
    public iomtb(iomie manager, iomaoi linkEntry) : base(manager, linkEntry)
    {
    }
}
