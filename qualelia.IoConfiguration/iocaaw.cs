using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// Base of the signal group iocaaw holding the methods iocp/iocq (insert signals) and iocr (where a
/// signal comes from): iocaaw has properties of these names, and a property hides only base members.
/// </summary>
public abstract class SignalGroupBase
{
    protected abstract List<iocbao> Signals { get; }
    protected abstract List<iocaav> Sources { get; }

    /// <summary>Inserts count signals of the array from start at the index, skipping null entries and those already in the group.</summary>
    public void iocp(iocbao[] signals, int start, int count, int index)
    {
        int inserted = 0;
        iocq(signals, start, count, index, ref inserted);
    }

    /// <summary>As iocp; inserted is raised by the number of signals inserted.</summary>
    public void iocq(iocbao[] signals, int start, int count, int index, ref int inserted)
    {
        index = System.Math.Max(0, System.Math.Min(index, Signals.Count));
        for (int i = start; i < start + count && i < signals.Length; i++)
            if (signals[i] != null && !Signals.Contains(signals[i]))
            {
                Signals.Insert(index++, signals[i]);
                inserted++;
            }
    }

    /// <summary>The object of iocp the signal comes from (its module or link), or null when it was added by hand.</summary>
    public object iocr(iocbao signal)
    {
        foreach (iocaav e in Sources)
            if (signal.Link != null && (e.iocb == signal.Link || e.iocb == signal.Link.ioca))
                return e.iocb;
        return null;
    }
}

/// <summary>
/// A signal group of the configuration: its name (iocn), image (iocq), child groups (ioct), its
/// signals (iocv), the parent group (iocu) and the objects it was made from (iocp).
/// </summary>
public class iocaaw : SignalGroupBase
{
    protected override List<iocbao> Signals { get { return iocv; } }
    protected override List<iocaav> Sources { get { return iocp; } }

    public iocaaw(string name)
    {
        iocn = name;
    }

    public string iocn { get; set; }
    public int iocq { get; set; }
    public iocaaw iocu { get; private set; }
    public List<iocaaw> ioct { get; } = new List<iocaaw>();
    public List<iocbao> iocv { get; } = new List<iocbao>();
    public List<iocaav> iocp { get; } = new List<iocaav>();

    /// <summary>A fixed group: it is never moved.</summary>
    public bool ioco { get; set; }

    // The names the groups panel (PanelGroups) uses.
    public string DisplayName { get { return iocn; } set { iocn = value; } }

    /// <summary>The group's signals form a vector (one array signal), saved with the group.</summary>
    public bool Vector { get; set; }

    /// <summary>The group holds a signal that can be an element of a vector: an analog one with a numeric (not text) type.</summary>
    public bool ContainsConvertableSignal()
    {
        return iocv.Exists(s => s != null && !s.Digital && !s.IsText);
    }

    /// <summary>The sources that generated the group (iocp), in the order they were added.</summary>
    public List<iocaav> SignalGroupExpressions { get { return iocp; } }

    /// <summary>The sources ordered by their kind, then as added.</summary>
    public IEnumerable<iocaav> SortedSignalGroupExpressions { get { return iocp.Select((x, i) => new { x, i }).OrderBy(p => p.x.ioca).ThenBy(p => p.i).Select(p => p.x); } }

    /// <summary>Inserts a child group at the index (moving it out of its former parent).</summary>
    public void iocd(iocaaw child, int index)
    {
        if (child.iocu != null)
            child.iocu.iocf(child);
        child.iocu = this;
        ioct.Insert(System.Math.Max(0, System.Math.Min(index, ioct.Count)), child);
    }

    /// <summary>Removes a child group.</summary>
    public void iocf(iocaaw child)
    {
        if (ioct.Remove(child))
            child.iocu = null;
    }

    /// <summary>True when the object is this group or one of its ancestors (a group can't be dropped into itself).</summary>
    public bool iocg(object group)
    {
        for (iocaaw g = this; g != null; g = g.iocu)
            if (g == group)
                return true;
        return false;
    }

    /// <summary>Removes the group from its parent or, at the top, from the configuration.</summary>
    public void ioch(iocagx config)
    {
        if (iocu != null)
            iocu.iocf(this);
        else
            config.iocc.Remove(this);
    }

    /// <summary>Adds count signals of the array from start, skipping those already in the group.</summary>
    public void iocl(iocbao[] signals, int start, int count)
    {
        for (int i = start; i < start + count && i < signals.Length; i++)
            if (!iocv.Contains(signals[i]))
                iocv.Add(signals[i]);
    }

    /// <summary>Removes a signal; withChildren removes it from the child groups too.</summary>
    public void iocm(iocbao signal, bool withChildren)
    {
        iocv.Remove(signal);
        if (withChildren)
            foreach (iocaaw g in ioct)
                g.iocm(signal, true);
    }

    /// <summary>A group made from objects (a module or link): its signals follow them, so no group is dropped into it.</summary>
    public bool iocr { get { return iocp.Count > 0; } }

    /// <summary>Sorts the child groups and the signals by name.</summary>
    public void iocy()
    {
        ioct.Sort((a, b) => string.Compare(a.iocn, b.iocn, System.StringComparison.CurrentCultureIgnoreCase));
        iocv.Sort((a, b) => string.Compare(a.Name, b.Name, System.StringComparison.CurrentCultureIgnoreCase));
    }

    internal void Save(XmlWriter w)
    {
        w.WriteStartElement("Group");
        w.WriteAttributeString("Name", iocn ?? "");
        w.WriteAttributeString("Image", iocq.ToString());
        if (ioco) w.WriteAttributeString("Fixed", "1");
        if (Vector) w.WriteAttributeString("Vector", "1");
        foreach (iocbao s in iocv)
        {
            w.WriteStartElement("Member");
            w.WriteAttributeString("Id", s.Id.ToString());
            w.WriteEndElement();
        }
        foreach (iocaaw g in ioct)
            g.Save(w);
        w.WriteEndElement();
    }

    internal static iocaaw Load(XmlElement e, Dictionary<string, iocbao> signals)
    {
        iocaaw g = new iocaaw(e.GetAttribute("Name")) { iocq = iocagx.Int(e, "Image"), ioco = e.GetAttribute("Fixed") == "1", Vector = e.GetAttribute("Vector") == "1" };
        iocbao s;
        foreach (XmlNode n in e.ChildNodes)
            if (n.Name == "Member" && signals.TryGetValue(((XmlElement)n).GetAttribute("Id"), out s))
                g.iocv.Add(s);
            else if (n.Name == "Group")
                g.iocd(Load((XmlElement)n, signals), g.ioct.Count);
        return g;
    }
}

/// <summary>An object a signal group was made from: its kind (ioca) and the object (iocb).</summary>
public class iocaav
{
    public iocaav(iocaau kind, object value)
    {
        ioca = kind;
        iocb = value;
    }

    public iocaau ioca { get; private set; }
    public object iocb { get; private set; }

    /// <summary>What generated the group (iocb), as the groups panel names it.</summary>
    public object Expression { get { return iocb; } }
}
