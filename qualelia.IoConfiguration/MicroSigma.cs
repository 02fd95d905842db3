using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using qualelia;
using qualelia.IoConfiguration;

// The MicroSigma (IKS) symbol model: an address book file (.adr, XML) holds residents (iocee) with
// their clusters (iocef), the memory areas of each cluster (ioceg, nested) and the variables of an
// area (ioceh):
// <AddressBook><Resident Name=".."><Cluster Name=".." Resource=".." Area="n">
//   <Area Name=".." Block="n" Address="hex" Size="n"><Variable Name=".." Address="hex" Type=".." Description=".."/>
//   <Area ...>(nested areas)</Area></Area></Cluster></Resident></AddressBook>

/// <summary>The interface of an IKS controller whose memory areas are read by resource modules (iocdr).</summary>
public partial class iocdu : iocarg
{
    public iocdu(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}

/// <summary>The residents of the address book (iocb), read by Read; the file is read again when it changed.</summary>
public partial class iocdy
{
    private List<iocee> residents = new List<iocee>();

    /// <summary>The MicroSigma directory, directory file folder and structure header the book was made from (attributes of its root).</summary>
    public string MicroSigmaDir { get; private set; } = "";
    public string DirFileFolder { get; private set; } = "";
    public string Structure { get; private set; } = "";

    public List<iocee> iocb
    {
        get
        {
            ioca();
            return residents;
        }
    }

    partial void Read(string path)
    {
        List<iocee> residents = new List<iocee>();
        if (path != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // what the book was made from (MicroSigma UDP address books): directory, directory file folder, structure header
            MicroSigmaDir = doc.DocumentElement?.GetAttribute("MicroSigmaDir") ?? "";
            DirFileFolder = doc.DocumentElement?.GetAttribute("DirFileFolder") ?? "";
            Structure = doc.DocumentElement?.GetAttribute("Structure") ?? "";
            foreach (XmlElement r in Children(doc.DocumentElement, "Resident"))
            {
                iocee resident = new iocee { Name = r.GetAttribute("Name") };
                foreach (XmlElement c in Children(r, "Cluster"))
                {
                    iocef cluster = new iocef { Name = c.GetAttribute("Name"), iocaj = c.GetAttribute("Resource"), iocak = Number(c, "Area") };
                    foreach (XmlElement a in Children(c, "Area"))
                        cluster.ioca.Add(ReadArea(a));
                    resident.ioca.Add(cluster);
                }
                residents.Add(resident);
            }
        }
        this.residents = residents;
    }

    private static ioceg ReadArea(XmlElement e)
    {
        ioceg area = new ioceg { Name = e.GetAttribute("Name"), iocb = Number(e, "Block"), iocc = (uint)Number(e, "Address"), ioce = (uint)Number(e, "Size") };
        foreach (XmlElement v in Children(e, "Variable"))
        {
            DataType type;
            if (!System.Enum.TryParse(v.GetAttribute("Type"), true, out type))
                type = DataType.dtByte;
            area.iocg.Add(new ioceh { Name = v.GetAttribute("Name"), iocc = area.iocc + (uint)Number(v, "Address"), iocz = type, Description = v.GetAttribute("Description") });
        }
        foreach (XmlElement a in Children(e, "Area"))
            area.iocf.Add(ReadArea(a));
        return area;
    }

    private static IEnumerable<XmlElement> Children(XmlElement e, string name)
    {
        if (e != null)
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement && n.Name == name)
                    yield return (XmlElement)n;
    }

    /// <summary>An attribute as a number: "0x" hexadecimal or decimal; 0 when missing.</summary>
    private static int Number(XmlElement e, string name)
    {
        string s = e.GetAttribute(name).Trim();
        int value;
        if (s.StartsWith("0x", System.StringComparison.OrdinalIgnoreCase))
            return int.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }
}

/// <summary>A resident (program unit) of a MicroSigma controller with its clusters (ioca).</summary>
public class iocee : CSymbolObject
{
    public List<iocef> ioca { get; } = new List<iocef>();
}

/// <summary>A cluster of a resident: its memory resource name (iocaj), area number (iocak) and memory areas (ioca).</summary>
public class iocef : CSymbolObject
{
    public string iocaj { get; set; } = "";
    public int iocak { get; set; }
    public List<ioceg> ioca { get; } = new List<ioceg>();
}

/// <summary>
/// A memory area of a cluster: block number (iocb), start address (iocc) and size in bytes (ioce);
/// iocd: it is recorded (read by resource modules). Its variables (iocg) and nested areas (iocf).
/// </summary>
public class ioceg : CSymbolObject
{
    public int iocb { get; set; }
    public uint iocc { get; set; }
    public uint ioce { get; set; }
    public bool iocd { get; set; }
    public List<ioceh> iocg { get; } = new List<ioceh>();
    public List<ioceg> iocf { get; } = new List<ioceg>();
}

/// <summary>
/// A variable of a memory area at an absolute address (iocc) with its data type (iocz); iocd: it
/// is mapped as digital (bits of a byte, MapAsBool).
/// </summary>
public class ioceh : CSymbolObject
{
    public uint iocc { get; set; }
    public DataType iocz { get; set; } = DataType.dtByte;
    public bool iocd { get; set; }
    public string Description { get; set; } = "";

    public bool MapAsBool { get { return iocd; } set { iocd = value; } }
    public bool IsDigital { get { return iocz.IsDigital(); } }
    public string DataTypeAsString { get { return iocz.ToString(); } }
    public string LocalAddressText { get { return "0x" + iocc.ToString("X5"); } }
}
