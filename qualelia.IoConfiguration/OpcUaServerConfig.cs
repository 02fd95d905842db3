using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Opc.Ua;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;

/// <summary>
/// The OPC UA server settings of an I/O configuration (iocagx.iocbb): enabled (ioca), start the
/// acquisition on errors (iocb), publish all modules automatically (iocc, the module tree is then
/// read-only), the description mode (iocd), the message security of each policy (ioce None,
/// iocf Basic128, iocg Basic256, iocj Basic256Sha256, ioch Aes128Sha256RsaOaep, ioci
/// Aes256Sha256RsaPss), the minimum publishing rate in ms (iock, 0: none), the endpoints (ioco),
/// the logons (iocp anonymous, iocq user and password with the users iocr, iocs certificate),
/// the published signals (iocu), the write tags (iocv), the imported units (iocw) and how the
/// NodeIds are formed (iocx). Saved with the configuration ("OpcUaServer" element).
/// </summary>
public class iocaoe : ICertifiable, ICertificateInfoDisplayNode
{
    /// <summary>Name of the root folder of the server's namespace.</summary>
    public const string iocac = "cytaRio";

    public iocaoe()
    {
        certificate = new CertificateInfo(this, CertificateRequirement.Valid | CertificateRequirement.PrivateKey);
    }

    public bool ioca { get; set; }
    public bool iocb { get; set; }
    public bool iocc { get; set; }
    public iocanr iocd { get; set; }
    public OpcUAMsgSecurity ioce { get; set; } = OpcUAMsgSecurity.None;
    public OpcUAMsgSecurity iocf { get; set; } = OpcUAMsgSecurity.Disabled;
    public OpcUAMsgSecurity iocg { get; set; } = OpcUAMsgSecurity.Disabled;
    public OpcUAMsgSecurity ioch { get; set; } = OpcUAMsgSecurity.Disabled;
    public OpcUAMsgSecurity ioci { get; set; } = OpcUAMsgSecurity.Disabled;
    public OpcUAMsgSecurity iocj { get; set; } = OpcUAMsgSecurity.SignAndEncrypt;
    public int iock { get; set; }
    public List<string> ioco { get; } = new List<string>();
    public bool iocp { get; set; } = true;
    public bool iocq { get; set; }
    public Dictionary<string, string> iocr { get; } = new Dictionary<string, string>();
    public bool iocs { get; set; }
    public List<SignalId> iocu { get; } = new List<SignalId>();
    public List<iocany> iocv { get; } = new List<iocany>();
    public List<iocaoc> iocw { get; } = new List<iocaoc>();
    public iocanu iocx { get; set; }

    private readonly CertificateInfo certificate;

    public string DisplayName { get { return "OPC UA server"; } }

    public IEnumerable<ICertifiable> GetCertifiableChildItems() { return Enumerable.Empty<ICertifiable>(); }

    /// <summary>The server's own certificate (chosen by thumbprint).</summary>
    public IEnumerable<ICertificateInfo> GetCertificateInfo() { yield return certificate; }

    private static readonly string[] flags = { "Enabled", "StartOnError", "AutoPublish", "Anonymous", "UserPass", "Certificate" };

    internal void Save(XmlDocument doc, XmlElement parent)
    {
        XmlElement e = doc.CreateElement("OpcUaServer");
        bool[] b = { ioca, iocb, iocc, iocp, iocq, iocs };
        for (int i = 0; i < flags.Length; i++)
            e.SetAttribute(flags[i], b[i] ? "1" : "0");
        int[] n = { (int)iocd, (int)ioce, (int)iocf, (int)iocg, (int)ioch, (int)ioci, (int)iocj, iock, (int)iocx };
        e.SetAttribute("Values", string.Join(",", n));
        if (certificate.Thumbprint != null) e.SetAttribute("Thumbprint", certificate.Thumbprint);
        foreach (string uri in ioco)
            e.AppendChild(doc.CreateElement("Endpoint")).InnerText = uri;
        foreach (KeyValuePair<string, string> u in iocr)
        {
            XmlElement user = (XmlElement)e.AppendChild(doc.CreateElement("User"));
            user.SetAttribute("Name", u.Key);
            user.SetAttribute("Password", qualelia.Utility.Crypt.Encrypt(u.Value ?? ""));
        }
        foreach (SignalId id in iocu)
            e.AppendChild(doc.CreateElement("Publish")).InnerText = id.ToString();
        foreach (iocany w in iocv)
            e.AppendChild(w.iols(doc));
        foreach (iocaoc u in iocw)
            e.AppendChild(u.iols(doc));
        parent.AppendChild(e);
    }

    internal void Load(XmlElement e)
    {
        ioca = e.GetAttribute(flags[0]) == "1"; iocb = e.GetAttribute(flags[1]) == "1"; iocc = e.GetAttribute(flags[2]) == "1";
        iocp = e.GetAttribute(flags[3]) != "0"; iocq = e.GetAttribute(flags[4]) == "1"; iocs = e.GetAttribute(flags[5]) == "1";
        int[] n = e.GetAttribute("Values").Split(',').Select(s => { int v; return int.TryParse(s, out v) ? v : 0; }).ToArray();
        if (n.Length == 9)
        {
            iocd = (iocanr)n[0]; ioce = (OpcUAMsgSecurity)n[1]; iocf = (OpcUAMsgSecurity)n[2]; iocg = (OpcUAMsgSecurity)n[3];
            ioch = (OpcUAMsgSecurity)n[4]; ioci = (OpcUAMsgSecurity)n[5]; iocj = (OpcUAMsgSecurity)n[6]; iock = n[7]; iocx = (iocanu)n[8];
        }
        certificate.Thumbprint = e.HasAttribute("Thumbprint") ? e.GetAttribute("Thumbprint") : null;
        ioco.Clear(); iocr.Clear(); iocu.Clear(); iocv.Clear(); iocw.Clear();
        foreach (XmlNode c in e.ChildNodes)
        {
            XmlElement x = c as XmlElement;
            if (x == null) continue;
            switch (x.Name)
            {
                case "Endpoint": ioco.Add(x.InnerText); break;
                case "User": iocr[x.GetAttribute("Name")] = qualelia.Utility.Crypt.Decrypt(x.GetAttribute("Password")); break;
                case "Publish": iocu.Add(SignalId.Parse(x.InnerText)); break;
                case "iocaoc": iocw.Add((iocaoc)iocaob.Load(x)); break;
                case "iocany":
                    iocany w = new iocany(null, null, "", 0);
                    w.iolt(x);
                    iocv.Add(w);
                    break;
            }
        }
    }
}

/// <summary>An analog signal of the OPC UA server's write tag module: it reads the tag with the NodeId iojr.</summary>
public class iocanj : iocbap
{
    public iocanj(iocals link, int number)
    {
        Link = link;
        SignalNr = number;
    }

    public NodeId iojr { get; private set; } = NodeId.Null;

    public override string Source { get { return iojr.IsNullNodeId ? null : iojr.ToString(); } set { iojr = NodeId.Parse(value); } }

    /// <summary>Takes the tag's NodeId and type (from iocaoa.ioca(path, types)).</summary>
    public void iolq(System.Tuple<NodeId, OpcUAType> tag)
    {
        iojr = tag.Item1 ?? NodeId.Null;
        IsText = tag.Item2 != null && tag.Item2.Name == "String";
    }
}

/// <summary>A digital signal of the OPC UA server's write tag module (see iocanj).</summary>
public class iocanl : iocbao
{
    public iocanl(iocals link, int number)
    {
        Link = link;
        SignalNr = number;
        Digital = true;
    }

    public NodeId iojr { get; private set; } = NodeId.Null;

    public override string Source { get { return iojr.IsNullNodeId ? null : iojr.ToString(); } set { iojr = NodeId.Parse(value); } }

    public void iolq(System.Tuple<NodeId, OpcUAType> tag)
    {
        iojr = tag.Item1 ?? NodeId.Null;
    }
}

/// <summary>A connection point of the I/O manager's own (monitoring) interface, which takes the virtual write tag modules.</summary>
public class iocane : iocarf
{
    public iocane(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}
