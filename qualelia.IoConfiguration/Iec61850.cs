using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using qualelia.IoConfiguration;

// An IEC 61850 server's address book (an SCL file) as the client modules use it: the logical devices
// for the symbol tree, the data sets and the report/GOOSE control blocks, and symbol look-ups.

/// <summary>A node of the address book (attribute, data set, control block) with its name as signals store it.</summary>
public interface iocadj
{
    string GetFullSymbolName(bool withFC);
}

/// <summary>A signal of an IEC 61850 client module: the symbol it reads and the symbol of its time stamp.</summary>
public interface iocadb
{
    string Symbol { get; set; }
    string TimeSymbol { get; set; }
}

/// <summary>A signal (analog or digital) of an IEC 61850 client module; the symbol it reads is its source.</summary>
public class iocbbf : iocbah, iocadb
{
    public string TimeSymbol { get; set; } = "";
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
}

/// <summary>A data set of a logical device: its reference and the references (with " [FC]") of its members.</summary>
public class iocadm : iocadj
{
    private readonly string name;
    internal readonly List<string> Members = new List<string>();

    public iocadm(string name)
    {
        this.name = name;
    }

    public string GetFullSymbolName(bool withFC = false)
    {
        return name;
    }

    /// <summary>Whether the symbol is a member or lies inside one (a data object member holds its attributes).</summary>
    public bool ioca(string symbol)
    {
        string path, fc;
        Iec61850AddressBook.Split(symbol, out path, out fc);
        foreach (string member in Members)
        {
            string mpath, mfc;
            Iec61850AddressBook.Split(member, out mpath, out mfc);
            if ((fc == "" || mfc == "" || fc == mfc) && (path == mpath || path.StartsWith(mpath + ".", StringComparison.Ordinal)))
                return true;
        }
        return false;
    }
}

/// <summary>A report or GOOSE control block; ioccr: the reference of the data set it sends.</summary>
public class iocads : iocadj
{
    public iocads(string name, string dataSet)
    {
        Name = name;
        ioccr = dataSet;
    }

    public string Name { get; }
    public string ioccr { get; }

    public string GetFullSymbolName(bool withFC = false)
    {
        return Name;
    }
}

/// <summary>
/// Reading and look-ups of an IEC 61850 address book. The logical devices (iocb of iocadi) are read by
/// the device model (ReadDevices), which registers the attributes it makes (Register).
/// </summary>
public partial class Iec61850AddressBook
{
    protected readonly string file;
    protected readonly List<object> devices = new List<object>();
    private readonly Dictionary<string, iocadj> nodes = new Dictionary<string, iocadj>(StringComparer.Ordinal);
    private readonly Dictionary<string, iocadm> dataSets = new Dictionary<string, iocadm>(StringComparer.Ordinal);
    private DateTime loaded = DateTime.MinValue;

    public Iec61850AddressBook(string file)
    {
        this.file = file;
    }

    partial void ReadDevices(XmlDocument scl);

    /// <summary>Reads the file when it changed since it was read.</summary>
    public void ioca()
    {
        DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
        if (time == loaded)
            return;
        loaded = time;
        devices.Clear();
        nodes.Clear();
        dataSets.Clear();
        if (time == DateTime.MinValue)
            return;
        XmlDocument scl = new XmlDocument();
        scl.Load(file);
        foreach (XmlElement ied in scl.GetElementsByTagName("IED"))
            foreach (XmlElement ld in ied.GetElementsByTagName("LDevice"))
            {
                string prefix = ied.GetAttribute("name") + ld.GetAttribute("inst") + "/";
                foreach (XmlElement ln in ld.ChildNodes.OfElements())
                {
                    string lnName = prefix + ln.GetAttribute("prefix") + ln.GetAttribute("lnClass") + ln.GetAttribute("inst") + ".";
                    foreach (XmlElement e in ln.ChildNodes.OfElements())
                        if (e.LocalName == "DataSet")
                        {
                            iocadm ds = new iocadm(lnName + e.GetAttribute("name"));
                            foreach (XmlElement fcda in e.GetElementsByTagName("FCDA"))
                            {
                                string member = ied.GetAttribute("name") + fcda.GetAttribute("ldInst") + "/" + fcda.GetAttribute("prefix")
                                    + fcda.GetAttribute("lnClass") + fcda.GetAttribute("lnInst") + "." + fcda.GetAttribute("doName");
                                if (fcda.GetAttribute("daName") != "")
                                    member += "." + fcda.GetAttribute("daName");
                                ds.Members.Add(fcda.GetAttribute("fc") != "" ? member + " [" + fcda.GetAttribute("fc") + "]" : member);
                            }
                            dataSets[ds.GetFullSymbolName()] = ds;
                            nodes[ds.GetFullSymbolName()] = ds;
                        }
                        else if (e.LocalName == "ReportControl" || e.LocalName == "GSEControl")
                        {
                            iocads cb = new iocads(lnName + e.GetAttribute("name"), e.GetAttribute("datSet") == "" ? "" : lnName + e.GetAttribute("datSet"));
                            nodes[cb.Name] = cb;
                        }
                }
            }
        ReadDevices(scl);
    }

    /// <summary>Makes the node findable by its name with functional constraint.</summary>
    internal void Register(iocadj node)
    {
        nodes[node.GetFullSymbolName(true)] = node;
    }

    /// <summary>The node of a symbol (with " [FC]", or the path alone); false when the book has none.</summary>
    public bool ioca(string symbol, out iocadj node)
    {
        node = null;
        if (string.IsNullOrEmpty(symbol))
            return false;
        if (nodes.TryGetValue(symbol, out node))
            return true;
        foreach (KeyValuePair<string, iocadj> n in nodes)
        {
            string path, fc;
            Split(n.Key, out path, out fc);
            if (path == symbol)
            {
                node = n.Value;
                return true;
            }
        }
        return false;
    }

    /// <summary>The data set of that reference, or null.</summary>
    public iocadm ioca(string dataSet)
    {
        iocadm ds;
        return dataSet != null && dataSets.TryGetValue(dataSet, out ds) ? ds : null;
    }

    /// <summary>The attributes of the data set's members that the book holds.</summary>
    public List<iocadn> ioca(iocadm dataSet)
    {
        List<iocadn> result = new List<iocadn>();
        iocadj node;
        if (dataSet != null)
            foreach (string member in dataSet.Members)
                if (nodes.TryGetValue(member, out node) && node is iocadn)
                    result.Add((iocadn)node);
        return result;
    }

    /// <summary>
    /// The time stamp ("t") belonging to an attribute: the nearest "t" up its path with the same
    /// functional constraint, in the data set when one is given; null when there is none.
    /// </summary>
    public iocadj ioca(iocadj node, iocadm dataSet)
    {
        if (node == null)
            return null;
        string path, fc;
        Split(node.GetFullSymbolName(true), out path, out fc);
        for (int cut = path.LastIndexOf('.'); cut > 0; cut = path.LastIndexOf('.', cut - 1))
        {
            string name = path.Substring(0, cut) + ".t" + (fc == "" ? "" : " [" + fc + "]");
            iocadj t;
            if (nodes.TryGetValue(name, out t) && (dataSet == null || dataSet.ioca(name)))
                return t;
        }
        return null;
    }

    /// <summary>The functional constraint as symbols write it.</summary>
    public static string ioca(Iec61850FC fc)
    {
        return fc.ToString();
    }

    /// <summary>Splits "path [FC]" into the path and the FC ("" when there is none).</summary>
    internal static void Split(string symbol, out string path, out string fc)
    {
        symbol = (symbol ?? "").Trim();
        int i = symbol.LastIndexOf(" [", StringComparison.Ordinal);
        if (i >= 0 && symbol.EndsWith("]"))
        {
            path = symbol.Substring(0, i);
            fc = symbol.Substring(i + 2, symbol.Length - i - 3);
        }
        else
        {
            path = symbol;
            fc = "";
        }
    }
}

/// <summary>The address book of an IEC 61850 connection: ioca its name, iocb its logical devices.</summary>
public class iocadi : Iec61850AddressBook
{
    public iocadi(string name, string file) : base(file)
    {
        ioca = name;
    }

    public new string ioca { get; }

    public List<object> iocb { get { return devices; } }
}

internal static class XmlNodeListExt
{
    internal static IEnumerable<XmlElement> OfElements(this XmlNodeList list)
    {
        foreach (XmlNode n in list)
            if (n is XmlElement)
                yield return (XmlElement)n;
    }
}
