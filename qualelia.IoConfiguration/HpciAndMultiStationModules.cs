using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using qualelia.IoConfiguration;

// Modules, links and signal rows of particular module kinds. Where a caller uses one name both as
// a member and as a method, the method sits in a small base class (a derived property hides it for
// reading; a call still finds the base method).

/// <summary>The X-Pact module (its configuration is edited with the X-Pact address book editor).</summary>
public class iocblq : iocalv { }

/// <summary>
/// An HPCi request module (ModuleType.HPCiRequest): the time class (cycle) whose signals its browser offers,
/// kept as an attribute of the module's element; its signal counts can be set (the page adds signals when the
/// symbols picked don't fit).
/// </summary>
public class iocabo : iocalv, IVariableNrSignalsModule
{
    public int TimeClass { get; set; }

    public int NrAnalogSignals
    {
        get { return Links.Length == 0 ? 0 : Links[0].iocag.Length; }
        set { if (Links.Length > 0) Links[0].iocag = Resize(Links[0], (iocabq[])Links[0].iocag, value, () => new iocabq()); }
    }

    public int NrDigitalSignals
    {
        get { return Links.Length == 0 ? 0 : Links[0].iocah.Length; }
        set { if (Links.Length > 0) Links[0].iocah = Resize(Links[0], (iocabs[])Links[0].iocah, value, () => new iocabs { Digital = true }); }
    }

    /// <summary>The signals kept, the ones past the count dropped, new active ones added up to it.</summary>
    static T[] Resize<T>(iocals link, T[] signals, int count, System.Func<T> create) where T : iocbao
    {
        T[] result = new T[System.Math.Max(0, count)];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i < signals.Length ? signals[i] : create();
            result[i].Link = link;
            result[i].SignalNr = i;
        }
        return result;
    }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("TimeClass", TimeClass.ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        TimeClass = iocagx.Int(e, "TimeClass");
    }
}

/// <summary>A digital signal of an HPCi request module: the bit (BitNr) of its symbol, kept with the signal.</summary>
public class iocabs : iocabq, iocbav
{
    public int Address { get; set; }
    public int BitNr { get; set; }
}

/// <summary>An EtherNet/IP adapter module read by the generic UDP driver: device id, port and connection mode.</summary>
public class iocaaf : iocalv
{
    public int DeviceId { get; set; }
    public int PortNr { get; set; }
    public int ConnectionMode { get; set; }
}

/// <summary>Base of ioczw: the text of a position on a client link (see ioczw.ioca(position)).</summary>
public class ClientLinkBase : iocals
{
    /// <summary>The text of a position on the link ("2" for position 2); null for position 0, the link itself.</summary>
    public static object ioca(int position)
    {
        return position > 0 ? position.ToString() : null;
    }
}

/// <summary>
/// The link of a module that other modules' links connect to as clients (a Global module's
/// first link, the links of a current-loop unit): ioca, the client links.
/// </summary>
public class ioczw : ClientLinkBase
{
    public new List<iocals> ioca { get; } = new List<iocals>();
}

/// <summary>An IEPE module; ioca: its analog channels also log their minimum and maximum (".MinMax" columns).</summary>
public class iocapl : iocalv
{
    [System.ComponentModel.DisplayName("LogMinMax")]
    public new bool ioca { get; set; }

    /// <summary>The min/max logging is an attribute of the module's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("LogMinMax", ioca ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca = e.GetAttribute("LogMinMax") == "1";
    }
}

/// <summary>An analog signal of an IEPE module; iocb: it has a fixed range (Min/Max) instead of a sensitivity.</summary>
public class iocaqs : iocbap
{
    public bool iocb { get; set; }
}

/// <summary>A digital signal of an IEPE module; ioca: it is fixed (always active).</summary>
public class iocaqt : iocbao
{
    public bool ioca { get; set; }
}

/// <summary>A sub-module of a PADU SIT unit; ioca: it is locked (its settings come from the unit).</summary>
public class iocapd : iocalv
{
    public new bool ioca { get; set; }
}

/// <summary>A PC-Link symbol module: the host (iogf) and network (iogg) whose symbols it reads.</summary>
public class iocarq : iocalv
{
    public string iogf { get; set; } = "";
    public string iogg { get; set; } = "";

    /// <summary>The host and network are attributes of the module's element; the host's marks it (a module of an AN-X device) when read back.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("PcLinkHost", iogf ?? "");
        w.WriteAttributeString("PcLinkNetwork", iogg ?? "");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        iogf = e.GetAttribute("PcLinkHost");
        iogg = e.GetAttribute("PcLinkNetwork");
    }
}

/// <summary>
/// A station of a multi-station configuration: its name (ioca), address (iocb), port (iocc), the
/// link it synchronises on (iocd) and whether it is in use (ioce).
/// </summary>
public class iocamd
{
    public string ioca { get; set; } = "";
    public string iocb { get; set; } = "";
    public int iocc { get; set; }
    public int iocd { get; set; }
    public bool ioce { get; set; } = true;
}

/// <summary>
/// A station of a multi-station configuration's lists: its name (ioca), the client's address
/// (iocb), port (iocc) and the id that numbers the stations of a list.
/// </summary>
public class iocaMultiStationMaster : iocamd
{
    public string name { get { return ioca; } set { ioca = value; } }
    public string clientname { get { return iocb; } set { iocb = value; } }
    public int portnr { get { return iocc; } set { iocc = value; } }
    public int id { get; set; }
}

/// <summary>Whether a station's address names this computer.</summary>
public static class iocaEndPoint
{
    /// <summary>True for localhost, a loopback address, this computer's name or one of its IP addresses.</summary>
    public static bool IsLocal(string address)
    {
        if (string.IsNullOrWhiteSpace(address))
            return false;
        string host = address.Trim();
        if (string.Equals(host, "localhost", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(host, System.Environment.MachineName, System.StringComparison.OrdinalIgnoreCase))
            return true;
        System.Net.IPAddress ip;
        if (!System.Net.IPAddress.TryParse(host, out ip))
            return false;
        if (System.Net.IPAddress.IsLoopback(ip))
            return true;
        foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in nic.GetIPProperties().UnicastAddresses)
                if (a.Address.Equals(ip))
                    return true;
        return false;
    }
}

/// <summary>
/// The FM458 configurations of the generic UDP modules, published by the inspector that loads them
/// (ConfigProvider); as type converter it offers their names to pick from.
/// </summary>
public class iocwd : StringConverter
{
    private static readonly List<string> names = new List<string>();
    private static readonly ArrayList configurations = new ArrayList();

    public static object ConfigProvider { get; set; }

    public static void SetConfigurations(IEnumerable configs, IEnumerable<string> configNames)
    {
        configurations.Clear();
        names.Clear();
        if (configs != null)
            foreach (object c in configs)
                configurations.Add(c);
        if (configNames != null)
            names.AddRange(configNames);
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
        return new StandardValuesCollection(names.ToArray());
    }
}

/// <summary>
/// What a symbol browser hands over when a symbol is picked: digital (iocf), the data type text of
/// a digital (iocb) and of an analog signal (iocj).
/// </summary>
public class iocazy
{
    public bool iocf { get; set; }
    public string iocb { get; set; } = "";
    public string iocj { get; set; } = "";
}

/// <summary>The address book of a CPU the server reads: its file (ioca) and the file's time (iocb, UTC).</summary>
public class iocbcb
{
    public string ioca { get; set; } = "";
    public System.DateTime iocb { get; set; }
}
