using System;
using System.ComponentModel;
using qualelia.IoConfiguration;

// Connection points (links) and interfaces of particular boards. They hide members of iocarf and
// iocarg under the same names; callers cast to the base to reach those.

/// <summary>
/// A fibre-optic STe (Simadyn) link under its readable name: the names of its BGT, its own station
/// and partner, the partner's software version; Used: the link is used, Index: its number.
/// </summary>
public class CSDLink : iocarf
{
    public CSDLink(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction)
    {
        ioih = id.LinkNr;
    }

    public string BgtName { get; set; } = "";
    public string OwnName { get; set; } = "";
    public string PartnerName { get; set; } = "";
    public string SoftwareVersion { get; set; } = "";
    public bool ioch { get; set; }
    public int ioih { get; set; }
}

/// <summary>
/// CSDLink as the obfuscated callers see it: the names of its BGT (ioca), its own station (iocb)
/// and partner (iocc), the partner's software version (iocd), whether it is disabled when the link
/// breaks (ioce), the BGT restarts (iocf) and the link reconnects (iocg); ioch: the link is used;
/// ioih: its index.
/// </summary>
public class ioczp : CSDLink
{
    public ioczp(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public new string ioca { get { return BgtName; } set { BgtName = value ?? ""; } }
    public new string iocb { get { return OwnName; } set { OwnName = value ?? ""; } }
    public new string iocc { get { return PartnerName; } set { PartnerName = value ?? ""; } }
    public string iocd { get { return SoftwareVersion; } set { SoftwareVersion = value ?? ""; } }
    public bool ioce { get; set; }
    public bool iocf { get; set; }
    public bool iocg { get; set; }
    public bool ioci { get; set; }

    /// <summary>A link is taken as true where it exists (the Simadyn page keeps per link number whether its link is there).</summary>
    public static implicit operator bool(ioczp link) => !ReferenceEquals(link, null);
}

/// <summary>
/// A fibre-optic STe link with its own times: iocc manual times, iocd the time T1 in 100 ns
/// (negative: off) and ioce the faster time settings.
/// </summary>
public class ioczt : ioczp
{
    public ioczt(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public new bool iocc { get; set; }
    public new int iocd { get; set; }
    public new int[] ioce { get; set; } = new int[0];
}

/// <summary>A connection point of a board whose links are grouped in the tree.</summary>
public class iociv : iocarf
{
    public iociv(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}

/// <summary>A connection point of an XPact interface.</summary>
public class iocbkp : iocarf
{
    public iocbkp(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}

/// <summary>A FobF link with its own panel.</summary>
public class iocxk : iocarf
{
    public iocxk(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}

/// <summary>The digital fibre-optic board (FOBDIG).</summary>
public class iocqp : iocarg
{
    public iocqp(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}

/// <summary>
/// Checks of property changes in the I/O manager's grids: ioca asks whether a value may be set
/// (property, component, new value), iocb tells that it was set (property, component, value,
/// old value, value text, target text).
/// </summary>
public static class iocu
{
    public static event Func<PropertyDescriptor, object, object, bool> ioca;
    public static event Action<PropertyDescriptor, object, object, object, string, string> iocb;

    /// <summary>Whether every check of ioca allows the value (no check: allowed).</summary>
    public static bool iocc(PropertyDescriptor property, object component, object value)
    {
        Func<PropertyDescriptor, object, object, bool> checks = ioca;
        if (checks != null)
            foreach (Func<PropertyDescriptor, object, object, bool> check in checks.GetInvocationList())
                if (!check(property, component, value))
                    return false;
        return true;
    }
}

/// <summary>
/// The SQL connection names (iocc) the connection selectors offer and their version (iocd, counted
/// up when the list changes); ioca edits a connection, iocb gives a connection's image.
/// </summary>
public static class iocbde
{
    public static string[] iocc;
    public static int iocd;
    public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> ioca;
    public static event Func<object, System.Drawing.Image> iocb;
}
