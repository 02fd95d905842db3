using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;

// The IEC 61850 server model under the names its settings page (Iec61850ServerConfigControl) calls
// it by, the server's own settings, and its export as an SCL configured IED description (CID).

public abstract partial class iockf
{
    /// <summary>Separator between a data set's parent reference and the member name.</summary>
    public const string m_objRefSepDS = ".";

    public iockf Parent { get { return ioce; } }
    public string ObjectReference { get { return iofq; } }
    /// <summary>The tree key, by which reports name their data set.</summary>
    public string FullName { get { return iofr; } }
    public iockb m_canCopy { get { return iocf; } }
}

public partial class iockg
{
    public bool Enabled { get; set; }
    /// <summary>The MMS port the server listens on.</summary>
    public ushort TcpPort { get; set; } = 102;
    public string Password { get; set; } = "";

    /// <summary>An ACSI name: a letter, then letters, digits or '_', at most 32 characters.</summary>
    public static bool IsValidAcsiName(string name)
    {
        return !string.IsNullOrEmpty(name) && name.Length <= 32 && char.IsLetter(name[0]) && name.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_'));
    }

    /// <summary>The reports whose data set has the id "{ds:" + its parent's object reference + m_objRefSepDS + its name + "}".</summary>
    public iockp[] FindTagReference(string id)
    {
        List<iockp> found = new List<iockp>();
        foreach (iockq zero in ioca.SelectMany(d => d.LogicalNodes).OfType<iockq>())
            foreach (iockp report in zero.ioca)
            {
                int cut = report.DataSet.LastIndexOf('/');
                if (cut > 0 && report.DataSet.Substring(0, cut) == zero.iocb.iofr
                    && "{ds:" + zero.iocb.iofq + m_objRefSepDS + report.DataSet.Substring(cut + 1) + "}" == id)
                    found.Add(report);
            }
        return found.Count == 0 ? null : found.ToArray();
    }

    private static readonly Dictionary<string, string> cdcs = new Dictionary<string, string> { { "Mod", "ENC" }, { "Beh", "ENS" }, { "Health", "ENS" }, { "NamPlt", "LPL" } };
    private static readonly Dictionary<string, string> bTypes = new Dictionary<string, string> { { "stVal", "Enum" }, { "ctlModel", "Enum" }, { "q", "Quality" }, { "t", "Timestamp" } };

    /// <summary>
    /// The server as an SCL document for clients: the IED (this Name) reached at ipv4 on the host,
    /// its logical devices, nodes, data sets and reports, and the types of its data objects.
    /// </summary>
    public XmlDocument GetCid(string hostname, string ipv4)
    {
        const string ns = "http://www.iec.ch/61850/2003/SCL";
        XmlDocument doc = new XmlDocument();
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
        Func<XmlNode, string, string[], XmlElement> add = (parent, name, attributes) =>
        {
            XmlElement e = doc.CreateElement(name, ns);
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                e.SetAttribute(attributes[i], attributes[i + 1]);
            parent.AppendChild(e);
            return e;
        };
        XmlElement scl = add(doc, "SCL", new[] { "version", "2007", "revision", "B" });
        add(scl, "Header", new[] { "id", Name, "nameStructure", "IEDName" });
        XmlElement ap = add(add(add(scl, "Communication", new string[0]), "SubNetwork", new[] { "name", "SubNetwork1", "type", "8-MMS" }),
            "ConnectedAP", new[] { "iedName", Name, "apName", "AP1", "desc", hostname ?? "" });
        add(add(ap, "Address", new string[0]), "P", new[] { "type", "IP" }).InnerText = ipv4 ?? "";
        XmlElement server = add(add(add(scl, "IED", new[] { "name", Name }), "AccessPoint", new[] { "name", "AP1" }), "Server", new string[0]);
        add(server, "Authentication", string.IsNullOrEmpty(Password) ? new string[0] : new[] { "password", "true" });
        XmlElement templates = doc.CreateElement("DataTypeTemplates", ns);
        foreach (iockh device in ioca)
        {
            XmlElement ld = add(server, "LDevice", new[] { "inst", device.Name });
            foreach (iockk node in device.LogicalNodes)
            {
                string lnClass = node.Type.ToString(), type = device.Name + "_" + node.Name;
                XmlElement ln = node is iockq ? add(ld, "LN0", new[] { "lnClass", lnClass, "inst", "", "lnType", type })
                    : add(ld, "LN", new[] { "lnClass", lnClass, "inst", node.Name.StartsWith(lnClass) ? node.Name.Substring(lnClass.Length) : node.Name, "lnType", type });
                iockq zero = node as iockq;
                if (zero != null)
                {
                    foreach (iockm set in zero.iocb)
                    {
                        XmlElement ds = add(ln, "DataSet", new[] { "name", set.Name });
                        foreach (iockn entry in set.Members)
                        {
                            string[] path = entry.Reference.Split('/');
                            string[] parts = path[path.Length - 1].Split(new[] { '.' }, 3);
                            iockk member = ioca.Where(d => d.Name == path[0]).SelectMany(d => d.LogicalNodes).FirstOrDefault(n => n.Name == parts[0]);
                            string cls = member == null ? parts[0] : member.Type.ToString();
                            add(ds, "FCDA", new[] { "ldInst", path[0], "prefix", "", "lnClass", cls, "lnInst", member is iockq || !parts[0].StartsWith(cls) ? "" : parts[0].Substring(cls.Length),
                                "doName", parts.Length > 1 ? parts[1] : "", "daName", parts.Length > 2 ? parts[2] : "", "fc", entry.FC.ToString() });
                        }
                    }
                    foreach (iockp report in zero.ioca)
                        add(ln, "ReportControl", new[] { "name", report.Name, "datSet", report.DataSet.Substring(report.DataSet.LastIndexOf('/') + 1), "rptID", report.iofq, "confRev", "1" });
                }
                XmlElement lnType = add(templates, "LNodeType", new[] { "id", type, "lnClass", lnClass });
                foreach (iockt dataObject in node.iocb)
                {
                    string doType = type + "_" + dataObject.Name;
                    string cdc;
                    add(lnType, "DO", new[] { "name", dataObject.Name, "type", doType });
                    XmlElement t = add(templates, "DOType", new[] { "id", doType, "cdc", cdcs.TryGetValue(dataObject.Name, out cdc) ? cdc : "" });
                    foreach (iockv attribute in dataObject.iocd)
                        AddAttribute(add, templates, t, "DA", attribute, doType);
                }
            }
        }
        scl.AppendChild(templates);
        return doc;
    }

    /// <summary>A data attribute (DA) or a sub-attribute (BDA): a structure of its own type when it has sub-attributes.</summary>
    private static void AddAttribute(Func<XmlNode, string, string[], XmlElement> add, XmlElement templates, XmlElement owner, string kind, iockv attribute, string ownerType)
    {
        string bType;
        if (!bTypes.TryGetValue(attribute.Name, out bType))
            bType = "VisString255";
        List<string> attributes = new List<string> { "name", attribute.Name, "bType", attribute.iocc.Count > 0 ? "Struct" : bType };
        if (kind == "DA")
            attributes.AddRange(new[] { "fc", attribute.FC.ToString() });
        if (attribute.iocc.Count == 0)
        {
            add(owner, kind, attributes.ToArray());
            return;
        }
        string type = ownerType + "_" + attribute.Name;
        attributes.AddRange(new[] { "type", type });
        add(owner, kind, attributes.ToArray());
        XmlElement t = add(templates, "DAType", new[] { "id", type });
        foreach (iockv sub in attribute.iocc)
            AddAttribute(add, templates, t, "BDA", sub, type);
    }
}

public partial class iockh
{
    public IEnumerable<iockk> LogicalNodes { get { return nodes; } }

    /// <summary>Pastes a copied data set into the device's LLN0 (none without one).</summary>
    public void DeepCopy(iockm dataSet)
    {
        iockq zero = nodes.OfType<iockq>().FirstOrDefault();
        if (zero != null)
            zero.iocb.ioca(dataSet);
    }
}

public partial class iockk
{
    /// <summary>Pastes a copied report into the node's reports (only an LLN0 holds reports).</summary>
    public void DeepCopy(iockp report)
    {
        iockq zero = this as iockq;
        if (zero != null)
            zero.ioca.ioca(report);
    }
}

public partial class iockm
{
    public IEnumerable<iockn> Members { get { return Entries; } }
}

public partial class iockv
{
    [NonSerialized]
    private string currentValue = "";

    /// <summary>The value the server last reported for the attribute (shown only, not saved).</summary>
    public string CurrentValue { get { return currentValue ?? ""; } set { currentValue = value; } }

    /// <summary>The id of the signal whose value the attribute publishes ("" when none).</summary>
    [Editor(typeof(Iec61850ServerCfg_AttributeEditor), typeof(UITypeEditor))]
    public string Signal { get; set; } = "";
}

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Editor hook of a property of the server model: the I/O manager's server page sets ClientEditor (one per
    /// hook type) while it edits; without it the property is edited as plain text.
    /// </summary>
    public abstract class Iec61850ServerCfg_ClientEditor<THook> : UITypeEditor where THook : Iec61850ServerCfg_ClientEditor<THook>
    {
        public static iocbbl ClientEditor { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return ClientEditor == null ? base.GetEditStyle(context) : UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return ClientEditor == null ? value : ClientEditor.ioog(context, provider, value);
        }
    }

    /// <summary>Editor hook of a report's data set.</summary>
    public class Iec61850ServerCfg_DataSetEditor : Iec61850ServerCfg_ClientEditor<Iec61850ServerCfg_DataSetEditor>
    {
    }

    /// <summary>Editor hook of an attribute's signal.</summary>
    public class Iec61850ServerCfg_AttributeEditor : Iec61850ServerCfg_ClientEditor<Iec61850ServerCfg_AttributeEditor>
    {
    }
}
