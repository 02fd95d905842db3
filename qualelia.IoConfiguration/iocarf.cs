using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>
/// A connection point (link) of a PC interface (iocax): its address (ioca), direction (iocab)
/// and the module links assigned to it (iocac).
/// </summary>
public partial class iocarf : qualelia.IoConfiguration.IoDevice
{
    public iocarf(iocarg owner, PhysId id, iocahb direction)
    {
        iocax = owner;
        ioca = id;
        iocab = direction;
    }

    public iocarg iocax { get; private set; }
    public PhysId ioca { get; private set; }
    public iocahb iocab { get; private set; }
    public List<iocals> iocac { get; } = new List<iocals>();

    public new string Name { get { return iocax.ioccz + " / " + (iocab == iocahb.Output ? "Out " : "In ") + (ioca.LinkNr + 1); } }

    /// <summary>Tree image index.</summary>
    public int iocv { get; set; }

    /// <summary>Shown in the tree: a point with assigned links, or any point of an interface in use.</summary>
    public bool iocc { get { return iocac.Count > 0 || iocax.iogu; } }

    /// <summary>Valid (iocb) and the error text when it is not (iocm); set by iocagx.ioci.</summary>
    public bool iocb { get; internal set; } = true;
    public string iocm { get; internal set; } = "";

    /// <summary>The target (group\device) the link is assigned to.</summary>
    public string iocaj { get; set; } = "";

    /// <summary>Read-only when a read-only module is assigned or the configuration may not be changed.</summary>
    public bool IsReadOnly
    {
        get
        {
            if (iocax.ioca != null && !iocax.ioca.iocdk) return true;
            foreach (iocals l in iocac)
                if (l.IsReadOnly) return true;
            return false;
        }
    }

    /// <summary>Releases the link from the point; false when it was not assigned here.</summary>
    public bool iocad(iocals link)
    {
        if (!iocac.Remove(link))
            return false;
        link.ioch = null;
        return true;
    }

    internal void Assign(iocals link)
    {
        if (link.ioch != null)
            link.ioch.iocac.Remove(link);
        iocac.Add(link);
        link.ioch = this;
        // A link that addresses this point already keeps its position on it (iocac(link, position): an X-Pact link module's board link).
        link.iocj = new PhysId(ioca.InterfaceType, ioca.InterfaceNr, ioca.LinkNr, link.iocj.Value >> 8 == ioca.Value >> 8 ? link.iocj.Position : 0);
    }
}
