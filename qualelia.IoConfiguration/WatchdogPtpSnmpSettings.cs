using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using QualeliaSnmpLib;
using qualelia;

/// <summary>
/// Watchdog of the acquisition: enabled (ioca), cycle in ms (iocb), TCP/UDP port (iocc), partner
/// address (iocd), active (ioce: the server connects) or passive, UDP (iocf) or TCP, and the
/// telegram format (iocg: iocda ASCII, iocdb binary, iocdc binary big-endian).
/// </summary>
public class iocbkm
{
    public const int iocda = 0;
    public const int iocdb = 1;
    public const int iocdc = 2;

    public bool ioca { get; set; }
    public int iocb { get; set; } = 1000;
    public int iocc { get; set; }
    public string iocd { get; set; } = "";
    public bool ioce { get; set; }
    public bool iocf { get; set; }
    public int iocg { get; set; } = iocda;
}

/// <summary>Time of the IEC server: the signals giving the Unix time (ioca) and its microseconds (iocb); iocc: the time is UTC, else local.</summary>
public class iocbhm
{
    public SignalId ioca { get; set; } = SignalId.Unassigned;
    public SignalId iocb { get; set; } = SignalId.Unassigned;
    public bool iocc { get; set; } = true;
}

/// <summary>
/// PTP (IEEE 1588) slave settings: the network adapter (iocb, its NDIS name), the PTP domain
/// (iocc), the delay mechanism (ioce: peer-to-peer, else end-to-end) and the clock servo's
/// proportional (iocf) and integral (iocg) constants (the PTP page takes 0 to 10 for each).
/// </summary>
public class iocbhn
{
    public string iocb { get; set; } = "";
    public int iocc { get; set; }
    public bool ioce { get; set; }
    public float iocf { get; set; } = 10;
    public float iocg { get; set; } = 10;
}

/// <summary>
/// The SNMP agent of the server: enabled (ioca), start the acquisition even when the agent fails
/// (iocb), publish new signals automatically (iocc), which comments describe the signals (iocd),
/// port (ioce), code page of the texts (iocg), community (ioch), the SNMPv3 user (ioci) and the
/// published objects (iocj, relative to the product's OID).
/// </summary>
public class iocbdu : SnmpSettingsBase
{
    public bool ioca { get; set; }
    public bool iocb { get; set; }
    public bool iocc { get; set; }
    public iocanr iocd { get; set; }
    public int ioce { get; set; } = 161;
    public int iocg { get; set; } = 65001;
    public string ioch { get; set; } = "public";
    public QualeliaSnmpUserAccount ioci { get; set; } = new QualeliaSnmpUserAccount();
    public List<QualeliaSnmpOid> iocj { get; } = new List<QualeliaSnmpOid>();

    internal void Save(XmlWriter w)
    {
        w.WriteStartElement("Snmp");
        SettingsXml.Write(w, this);
        w.WriteStartElement("User");
        SettingsXml.Write(w, ioci);
        w.WriteEndElement();
        foreach (QualeliaSnmpOid oid in iocj)
            w.WriteElementString("Oid", oid.ToString());
        w.WriteEndElement();
    }

    protected override void Read(XmlNode node)
    {
        XmlElement e = node as XmlElement;
        if (e == null || e.Name != "Snmp")
            e = (node is XmlDocument ? ((XmlDocument)node).DocumentElement : node).SelectSingleNode("descendant-or-self::Snmp") as XmlElement;
        if (e == null)
            return;
        SettingsXml.Read(e, this);
        ioci = new QualeliaSnmpUserAccount();
        iocj.Clear();
        foreach (XmlNode n in e.ChildNodes)
            if (n.Name == "User")
                SettingsXml.Read((XmlElement)n, ioci);
            else if (n.Name == "Oid")
                iocj.Add(new QualeliaSnmpOid(n.InnerText));
    }

    protected override bool Same(iocbdu other)
    {
        if (other == null || ioca != other.ioca || iocb != other.iocb || iocc != other.iocc || iocd != other.iocd || ioce != other.ioce
            || iocg != other.iocg || ioch != other.ioch || iocj.Count != other.iocj.Count)
            return false;
        QualeliaSnmpUserAccount a = ioci ?? new QualeliaSnmpUserAccount(), b = other.ioci ?? new QualeliaSnmpUserAccount();
        if (a.Username != b.Username || a.Password != b.Password || a.EncryptionKey != b.EncryptionKey || a.AuthAlgorithm != b.AuthAlgorithm || a.EncrAlgorithm != b.EncrAlgorithm)
            return false;
        for (int i = 0; i < iocj.Count; i++)
            if (!iocj[i].Equals(other.iocj[i]))
                return false;
        return true;
    }
}

/// <summary>
/// Base of the SNMP settings holding the methods ioca (read) and iocb (compare): iocbdu also has
/// properties of these names, and a property hides only base members.
/// </summary>
public abstract class SnmpSettingsBase
{
    /// <summary>Reads the settings from an "Snmp" element, or from the first one in a document (as the server sends them).</summary>
    public void ioca(XmlNode node) { Read(node); }

    /// <summary>True when the other settings are the same.</summary>
    public bool iocb(iocbdu other) { return Same(other); }

    protected abstract void Read(XmlNode node);
    protected abstract bool Same(iocbdu other);
}

/// <summary>Writes and reads the simple properties (numbers, flags, texts, enums, signal ids) of a settings object as XML attributes.</summary>
internal static class SettingsXml
{
    private static IEnumerable<PropertyInfo> Simple(object o)
    {
        foreach (PropertyInfo p in o.GetType().GetProperties())
            if (p.CanWrite && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum
                || p.PropertyType == typeof(string) || p.PropertyType == typeof(SignalId)))
                yield return p;
    }

    public static void Write(XmlWriter w, object o)
    {
        foreach (PropertyInfo p in Simple(o))
        {
            object v = p.GetValue(o);
            if (v != null)
                w.WriteAttributeString(p.Name, p.PropertyType.IsEnum ? System.Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)
                    : System.Convert.ToString(v, CultureInfo.InvariantCulture));
        }
    }

    public static void Read(XmlElement e, object o)
    {
        foreach (PropertyInfo p in Simple(o))
        {
            if (!e.HasAttribute(p.Name))
                continue;
            string s = e.GetAttribute(p.Name);
            bool ok = true;
            object v = p.PropertyType == typeof(string) ? s
                : p.PropertyType == typeof(SignalId) ? (object)SignalId.Parse(s, out ok)
                : p.PropertyType.IsEnum ? System.Enum.ToObject(p.PropertyType, long.Parse(s, CultureInfo.InvariantCulture))
                : System.Convert.ChangeType(s, p.PropertyType, CultureInfo.InvariantCulture);
            if (ok)
                p.SetValue(o, v);
        }
    }
}
