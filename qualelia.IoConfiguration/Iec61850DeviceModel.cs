using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

// The device model of an IEC 61850 address book above the attributes (iocadn): logical devices,
// logical nodes, structured and array attributes.

/// <summary>A logical device of an IEC 61850 server: its logical nodes (ioccm).</summary>
public class iocadk : iocadn
{
    public List<iocadl> ioccm { get; } = new List<iocadl>();
}

/// <summary>A logical node of a logical device: its data objects by functional constraint (ioccn).</summary>
public class iocadl : iocadn
{
    public Dictionary<Iec61850FC, List<iocadr>> ioccn { get; } = new Dictionary<Iec61850FC, List<iocadr>>();
}

/// <summary>A structured attribute: its member attributes (iocav).</summary>
public class iocadp : iocadn
{
    public List<iocadn> iocav { get; } = new List<iocadn>();

    /// <summary>A copy of the attribute (members included) below another parent.</summary>
    internal static iocadn Copy(iocadn attribute, iocadn parent)
    {
        iocadn copy;
        iocado leaf = attribute as iocado;
        iocadq array = attribute as iocadq;
        if (leaf != null)
            copy = new iocado { iocy = leaf.iocy };
        else if (array != null)
            copy = new iocadq { iocaw = array.iocaw };
        else if (attribute is iocadp)
            copy = new iocadp();
        else
            copy = new iocadn();
        copy.Name = attribute.Name;
        copy.ioir = attribute.ioir;
        copy.Parent = parent;
        iocadp structure = attribute as iocadp;
        if (structure != null)
            foreach (iocadn member in structure.iocav)
                ((iocadp)copy).iocav.Add(Copy(member, copy));
        return copy;
    }
}

/// <summary>
/// An array attribute: iocaw elements, each made of the attributes in iocav. The element
/// constructor gives element i ("name[i]") with its own copies of those attributes.
/// </summary>
public class iocadq : iocadp
{
    public iocadq() { }

    public iocadq(iocadq array, int index)
    {
        Name = array.Name + "[" + index + "]";
        ioir = array.ioir;
        Parent = array.Parent;
        foreach (iocadn member in array.iocav)
            iocav.Add(Copy(member, this));
    }

    public int iocaw { get; set; }
}
