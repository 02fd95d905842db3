using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>Functional constraint of an IEC 61850 data attribute.</summary>
    public enum Iec61850FC { ST, MX, CO, SP, SV, CF, DC, SG, SE, SR, OR, BL, EX }

    /// <summary>Logical-node class of the IEC 61850 server configuration (0: none).</summary>
    public enum Iec61850ServerCfg_LN_Type { LLN0 = 1 }
}

// The data model the IEC 61850 server publishes: the server (iockg) > logical devices (iockh) >
// logical nodes (iockk; LLN0 is iockq with its data sets iockl and reports iocko) > data objects
// (iockt) > data attributes (iockv). Items are copied and pasted as serialized bytes.

/// <summary>
/// An item of the server configuration: its parent (ioce), what can be done with it (iocf: copy,
/// paste; iocg: delete; iofp: add children), its object reference (iofq), tree key (iofr) and
/// logical device (iocj).
/// </summary>
[Serializable]
public abstract partial class iockf
{
    [NonSerialized]
    private iockf parent;

    public string Name { get; set; } = "";
    public iockf ioce { get { return parent; } }
    public virtual iockb iocf { get { return 0; } }
    public virtual bool iocg { get { return false; } }
    public virtual bool iofp { get { return false; } }
    public virtual string iofq { get { return parent == null || parent is iockg ? Name : parent.iofq + "." + Name; } }
    public string iofr { get { return parent == null ? Name : parent.iofr + "/" + Name; } }
    public iockh iocj { get { return this as iockh ?? (parent == null ? null : parent.iocj); } }

    /// <summary>Removes the item from its parent.</summary>
    public void iofz()
    {
        if (parent != null)
            foreach (IList list in parent.Lists())
                list.Remove(this);
        parent = null;
    }

    internal virtual IEnumerable<IList> Lists() { return new IList[0]; }

    internal T Adopt<T>(List<T> list, T item, string prefix) where T : iockf
    {
        // pasted or new items get a name that is free among their siblings
        if (string.IsNullOrEmpty(item.Name) || list.Any(i => i.Name == item.Name))
        {
            int n = 1;
            while (list.Any(i => i.Name == prefix + n))
                n++;
            item.Name = prefix + n;
        }
        item.Link(this);
        list.Add(item);
        return item;
    }

    internal void Link(iockf owner)
    {
        parent = owner;
        foreach (IList list in Lists())
            foreach (iockf child in list)
                child.Link(this);
    }
}

/// <summary>The server: its logical devices (ioca).</summary>
[Serializable]
public partial class iockg : iockf
{
    public List<iockh> ioca { get; } = new List<iockh>();
    internal override IEnumerable<IList> Lists() { return new IList[] { ioca }; }
}

/// <summary>
/// A logical device: the logical-node classes that can be added (ioca()), adding one (ioca(type,
/// numbered)) or a pasted node (ioca(node)), the reports using a data set and the data-set entries
/// using an attribute (ioca(key), ioca(attribute)).
/// </summary>
[Serializable]
public partial class iockh : iockf
{
    private readonly List<iockk> nodes = new List<iockk>();

    public override iockb iocf { get { return iockb.iocd; } }
    public override bool iocg { get { return true; } }
    public override bool iofp { get { return true; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { nodes }; }

    public Iec61850ServerCfg_LN_Type[] ioca()
    {
        return ((Iec61850ServerCfg_LN_Type[])Enum.GetValues(typeof(Iec61850ServerCfg_LN_Type)))
            .Where(t => t != Iec61850ServerCfg_LN_Type.LLN0 || !nodes.Any(n => n.Type == t)).ToArray();
    }

    /// <summary>Adds a logical node of a class with its data objects; numbered: it gets a free instance number.</summary>
    public iockk ioca(Iec61850ServerCfg_LN_Type type, bool numbered)
    {
        iockk node = type == Iec61850ServerCfg_LN_Type.LLN0 ? new iockq() : new iockk();
        node.Type = type;
        node.Name = numbered ? "" : type.ToString();
        Adopt(nodes, node, type.ToString());
        foreach (iocki info in iockj.ioca(type).DataObjects)
            node.ioca(info);
        return node;
    }

    public iockk ioca(iockk node)
    {
        return Adopt(nodes, node, node.Type.ToString());
    }

    public iockp[] ioca(string dataSetKey)
    {
        return Server().SelectMany(d => d.nodes).OfType<iockq>().SelectMany(z => z.ioca).Where(r => r.DataSet == dataSetKey).ToArray();
    }

    public iockn[] ioca(iockf attribute)
    {
        string reference = attribute.iofq;
        return Server().SelectMany(d => d.nodes).OfType<iockq>().SelectMany(z => z.iocb).SelectMany(s => s.Entries)
            .Where(e => e.iofq == reference || e.iofq.StartsWith(reference + ".")).ToArray();
    }

    private IEnumerable<iockh> Server()
    {
        iockg server = ioce as iockg;
        return server == null ? new[] { this } : (IEnumerable<iockh>)server.ioca;
    }
}

/// <summary>A logical node: its class (Type), data objects (iocb), the ones that can be added (ioca()) and adding one.</summary>
[Serializable]
public partial class iockk : iockf
{
    public Iec61850ServerCfg_LN_Type Type { get; set; }
    public List<iockt> iocb { get; } = new List<iockt>();
    public override iockb iocf { get { return iockb.iocc | iockb.iocd; } }
    public override bool iocg { get { return true; } }
    public override bool iofp { get { return true; } }
    public override string iofq { get { return (ioce == null ? "" : ioce.Name + "/") + Name; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { iocb }; }

    public iocki[] ioca()
    {
        return iockj.ioca(Type).DataObjects.Where(i => !iocb.Any(d => d.Name == i.Name)).ToArray();
    }

    public iockt ioca(iockt dataObject)
    {
        return Adopt(iocb, dataObject, dataObject.Name);
    }

    public iockt ioca(iocki info)
    {
        iockt dataObject = ioca(new iockt { Name = info.Name, Info = info });
        foreach (iockr attribute in info.Attributes)
            dataObject.ioca(attribute);
        return dataObject;
    }
}

/// <summary>The LLN0 logical node: it also holds the reports (ioca) and data sets (iocb).</summary>
[Serializable]
public class iockq : iockk
{
    public iockq()
    {
        ioca = new iocko();
        iocb = new iockl();
        ioca.Link(this);
        iocb.Link(this);
    }

    public new iocko ioca { get; private set; }
    public new iockl iocb { get; private set; }
    internal override IEnumerable<IList> Lists() { return new IList[] { base.iocb, new List<iockf> { ioca, iocb } }; }
}

/// <summary>A data object: its attributes (iocd), the ones that can be added (ioca()) and adding one.</summary>
[Serializable]
public class iockt : iockf
{
    internal iocki Info { get; set; }
    public List<iockv> iocd { get; } = new List<iockv>();
    public override iockb iocf { get { return iockb.iocc; } }
    public override bool iocg { get { return true; } }
    public override bool iofp { get { return true; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { iocd }; }

    public iockr[] ioca()
    {
        return (Info == null ? new iockr[0] : Info.Attributes).Where(i => !iocd.Any(a => a.Name == i.Name)).ToArray();
    }

    public iockv ioca(iockr info)
    {
        return Adopt(iocd, new iockv { Name = info.Name, FC = info.FC }, info.Name);
    }
}

/// <summary>A data attribute with its functional constraint (FC) and sub-attributes (iocc); ioca(): the ones that can be added.</summary>
[Serializable]
public partial class iockv : iockf
{
    public Iec61850FC FC { get; set; }
    public List<iockv> iocc { get; } = new List<iockv>();
    public override bool iocg { get { return true; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { iocc }; }

    /// <summary>The sub-attributes that can be added: none, the catalogue has no constructed attributes.</summary>
    public iocku[] ioca()
    {
        return new iocku[0];
    }

    public iockv ioca(iocku info)
    {
        return Adopt(iocc, new iockv { Name = info.iocf, FC = FC }, info.iocf);
    }
}

/// <summary>The data sets of an LLN0: adding a new (ioca()) or a pasted one.</summary>
[Serializable]
public class iockl : iockf, IEnumerable<iockm>
{
    private readonly List<iockm> sets = new List<iockm>();

    public iockl() { Name = "DataSets"; }
    public override iockb iocf { get { return iockb.iocd; } }
    public override bool iofp { get { return true; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { sets }; }
    public iockm ioca() { return Adopt(sets, new iockm(), "DataSet"); }
    public iockm ioca(iockm dataSet) { return Adopt(sets, dataSet, "DataSet"); }
    public IEnumerator<iockm> GetEnumerator() { return sets.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return sets.GetEnumerator(); }
}

/// <summary>A data set; ioca adds an entry for an attribute (null when it is already in the set).</summary>
[Serializable]
public partial class iockm : iockf
{
    internal List<iockn> Entries { get; } = new List<iockn>();
    public override iockb iocf { get { return iockb.iocc; } }
    public override bool iocg { get { return true; } }
    public override bool iofp { get { return true; } }
    public override string iofq { get { return ioce == null ? Name : ioce.ioce.iofq + "." + Name; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { Entries }; }

    public iockn ioca(string device, iockk node, string dataObject, string attribute, Iec61850FC fc)
    {
        string reference = device + "/" + node.Name + "." + dataObject + "." + attribute;
        if (Entries.Any(e => e.Reference == reference && e.FC == fc))
            return null;
        return Adopt(Entries, new iockn { Name = "Entry" + (Entries.Count + 1), Reference = reference, FC = fc }, "Entry");
    }
}

/// <summary>An entry of a data set: the referenced attribute and its FC; iocf: its text.</summary>
[Serializable]
public class iockn : iockf
{
    internal string Reference { get; set; }
    internal Iec61850FC FC { get; set; }
    public new string iocf { get { return Reference + " [" + FC + "]"; } }
    public override bool iocg { get { return true; } }
    public override string iofq { get { return Reference; } }
}

/// <summary>The reports of an LLN0: adding a new (ioca()) or a pasted one.</summary>
[Serializable]
public class iocko : iockf, IEnumerable<iockp>
{
    private readonly List<iockp> reports = new List<iockp>();

    public iocko() { Name = "Reports"; }
    public override iockb iocf { get { return iockb.iocd; } }
    public override bool iofp { get { return true; } }
    internal override IEnumerable<IList> Lists() { return new IList[] { reports }; }
    public iockp ioca() { return Adopt(reports, new iockp(), "Report"); }
    public iockp ioca(iockp report) { return Adopt(reports, report, "Report"); }
    public IEnumerator<iockp> GetEnumerator() { return reports.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return reports.GetEnumerator(); }
}

/// <summary>A report control block and the key (iofr) of the data set it sends.</summary>
[Serializable]
public partial class iockp : iockf
{
    [System.ComponentModel.Editor(typeof(Iec61850ServerCfg_DataSetEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string DataSet { get; set; } = "";
    public override iockb iocf { get { return iockb.iocc; } }
    public override bool iocg { get { return true; } }
    public override string iofq { get { return ioce == null ? Name : ioce.ioce.iofq + "." + Name; } }
}

/// <summary>A logical-node class: its description (ioce) and data objects; ioca(type): the class's info, or null.</summary>
public class iockj
{
    private static readonly iocki[] lln0 =
    {
        new iocki("Mod", "stVal", "q", "t", "ctlModel"),
        new iocki("Beh", "stVal", "q", "t"),
        new iocki("Health", "stVal", "q", "t"),
        new iocki("NamPlt", "vendor", "swRev", "d", "configRev"),
    };

    public string ioce { get; private set; }
    internal iocki[] DataObjects { get; private set; }

    public static iockj ioca(Iec61850ServerCfg_LN_Type type)
    {
        return type == Iec61850ServerCfg_LN_Type.LLN0 ? new iockj { ioce = "LLN0 (Logical node zero)", DataObjects = lln0 } : null;
    }
}

/// <summary>A data object that can be added: its name (iocd) and attributes.</summary>
[Serializable]
public class iocki
{
    internal iocki(string name, params string[] attributes)
    {
        Name = name;
        Attributes = attributes.Select(a => new iockr { iocg = a, FC = a == "ctlModel" ? Iec61850FC.CF : name == "NamPlt" ? Iec61850FC.DC : Iec61850FC.ST }).ToArray();
    }

    internal string Name { get; private set; }
    public string iocd { get { return Name; } }
    internal iockr[] Attributes { get; private set; }
}

/// <summary>A data attribute that can be added: its name (iocg) and FC.</summary>
[Serializable]
public class iockr
{
    public string iocg { get; internal set; }
    internal string Name { get { return iocg; } }
    internal Iec61850FC FC { get; set; }
}

/// <summary>A sub-attribute that can be added: its name (iocf).</summary>
public class iocku
{
    public string iocf { get; internal set; }
}
