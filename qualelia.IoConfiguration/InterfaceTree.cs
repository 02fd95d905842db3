using System.Collections.Generic;
using qualelia.IoConfiguration;

// The interface tree of the device interfaces (FobSD, Simotion): the interface's route (iociy)
// holds a tree of chains (iocix), each with its module entries (iociw).

/// <summary>
/// A device interface whose modules sit in a tree of chains (ioew). iocc and iocd lock the signal
/// groups that hold its enabled modules or chains; with iocb they also lock a group holding the
/// interface itself. They hide iocarg's members of the same names; callers cast to reach those.
/// </summary>
public class iociu : iocarg
{
    public iociu(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        ioew = new iociy(this);
    }

    public iociy ioew { get; private set; }
    public new bool iocb { get; set; }
    public new bool iocc { get; set; }
    public new bool iocd { get; set; }
}

/// <summary>The route of a device interface (ioce): its root chain (iocd), which is never removed.</summary>
public class iociy
{
    public iociy(iociu owner)
    {
        ioce = owner;
        iocd = new iocix(this, owner.ioccz);
    }

    public iocarg ioce { get; private set; }
    public iocix iocd { get; private set; }

    /// <summary>Removes a chain (not the root) from its parent; its module entries go with it.</summary>
    public void ioca(iocix chain)
    {
        if (chain != null && chain != iocd && chain.Parent != null)
            chain.Parent.ioch.Remove(chain);
    }

    /// <summary>Moves a chain to the end of the target's children; false for the root, another route or a target below the chain.</summary>
    public bool ioca(iocix chain, iocix target)
    {
        if (chain == null || target == null || chain == iocd || chain.iocj != this || target.iocj != this || chain == target || chain.ioca(target))
            return false;
        ioca(chain);
        target.ioch.Add(chain);
        chain.Parent = target;
        return true;
    }
}

/// <summary>A module entry of a chain: the module (iocb).</summary>
public class iociw
{
    public iociw(iocalv module)
    {
        iocb = module;
    }

    public iocalv iocb { get; private set; }
}

/// <summary>
/// A chain of a device interface's route (iocj): its name (iocg), child chains (ioch) and module
/// entries (ioci), in the order the device reads them.
/// </summary>
public class iocix : InterfaceChainBase
{
    public iocix(iociy route, string name)
    {
        iocj = route;
        iocg = name ?? "";
    }

    /// <summary>The chain above this one; null for the route's root chain and a chain not yet added.</summary>
    public iocix ioca { get { return Parent; } }
}

/// <summary>
/// Base of the chain iocix holding its members, among them the methods ioca (entries, add a
/// chain, move an entry up): iocix also has a property of that name, and a property hides only base members.
/// </summary>
public abstract class InterfaceChainBase
{
    public iociy iocj { get; protected set; }
    public string iocg { get; set; }
    public List<iocix> ioch { get; } = new List<iocix>();
    public List<iociw> ioci { get; } = new List<iociw>();
    internal iocix Parent { get; set; }

    /// <summary>The module entries of the chain and all chains below it, each with its chain.</summary>
    public List<KeyValuePair<iociw, iocix>> ioca()
    {
        List<KeyValuePair<iociw, iocix>> result = new List<KeyValuePair<iociw, iocix>>();
        foreach (iociw e in ioci)
            result.Add(new KeyValuePair<iociw, iocix>(e, (iocix)this));
        foreach (iocix c in ioch)
            result.AddRange(c.ioca());
        return result;
    }

    /// <summary>
    /// A new chain (no parent yet, not the route's root) is added as the last child. For a chain
    /// of the tree: true when it is this chain or lies below it (a drop there would make a cycle).
    /// </summary>
    public bool ioca(iocix chain)
    {
        if (chain == null)
            return false;
        if (chain.Parent == null && chain != chain.iocj.iocd && chain.iocj == iocj)
        {
            ioch.Add(chain);
            chain.Parent = (iocix)this;
            return false;
        }
        for (iocix c = chain; c != null; c = c.Parent)
            if (c == (object)this)
                return true;
        return false;
    }

    /// <summary>Moves this chain one place down (iocb) or up (MoveUp) among its parent's children; false when it can't move.</summary>
    public bool iocb()
    {
        return Parent != null && Move(Parent.ioch, Parent.ioch.IndexOf((iocix)this), 1);
    }

    public bool MoveUp()
    {
        return Parent != null && Move(Parent.ioch, Parent.ioch.IndexOf((iocix)this), -1);
    }

    /// <summary>Moves the module's entry one place up (ioca) or down (iocb, iocc); false when it can't move.</summary>
    public bool ioca(iocalv module)
    {
        return Move(ioci, ioci.FindIndex(e => e.iocb == module), -1);
    }

    public bool iocb(iocalv module)
    {
        return Move(ioci, ioci.FindIndex(e => e.iocb == module), 1);
    }

    public bool iocc(iocalv module)
    {
        return iocb(module);
    }

    /// <summary>Moves a child chain one place up (iocc) or down (iocd).</summary>
    public void iocc(iocix child)
    {
        Move(ioch, ioch.IndexOf(child), -1);
    }

    public void iocd(iocix child)
    {
        Move(ioch, ioch.IndexOf(child), 1);
    }

    private static bool Move<T>(List<T> list, int index, int step)
    {
        int other = index + step;
        if (index < 0 || other < 0 || other >= list.Count)
            return false;
        T item = list[index];
        list[index] = list[other];
        list[other] = item;
        return true;
    }

    /// <summary>The chain that holds the module's entry, or null.</summary>
    internal iocix Find(iocalv module)
    {
        if (ioci.Exists(e => e.iocb == module))
            return (iocix)this;
        foreach (iocix c in ioch)
        {
            iocix found = c.Find(module);
            if (found != null)
                return found;
        }
        return null;
    }
}

/// <summary>A connection point of a device interface whose links are put into the chains of its route.</summary>
public class iocja : iocarf
{
    public iocja(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    private iociy Route { get { return iocax is iociu ? ((iociu)iocax).ioew : null; } }

    /// <summary>The chain a new module of the kind of module goes to: the chain holding module, else the root chain.</summary>
    public iocix iofl(iocalv module)
    {
        iociy route = Route;
        return route == null ? null : route.iocd.Find(module) ?? route.iocd;
    }

    /// <summary>Assigns the link to this point and adds its module to the chain; false when the link can't be assigned.</summary>
    public bool iocac(iocals link, iocix chain)
    {
        if (link == null || link.ioca == null || chain == null || chain.iocj != Route)
            return false;
        Assign(link);
        if (!chain.ioci.Exists(e => e.iocb == link.ioca))
            chain.ioci.Add(new iociw(link.ioca));
        return true;
    }
}
