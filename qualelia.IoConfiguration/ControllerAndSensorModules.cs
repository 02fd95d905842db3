using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using cytaRio.Shared.Inspectra;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;

// Module kinds of the configuration that the I/O manager's module pages edit, and the interfaces
// some module kinds share. Members of iocalv are hidden under the same names; callers cast to
// reach those.

/// <summary>An S7 analyzer module: the signal whose connection it analyzes (ioca; Unassigned: none).</summary>
public class iocayp : iocalv
{
    public new SignalId ioca { get; set; } = SignalId.Unassigned;
}

/// <summary>An S7 device reached through a CPU of an address book (CPUName): its connection configs (iogs).</summary>
public interface iocayn
{
    string CPUName { get; set; }
    int DeviceNr { get; }
    CS7PCCPConfig iogs(int index);
}

/// <summary>
/// A Melsec controller module: its connection (ioca, the page's Connection) with the PLC type (an index
/// into the PLC type list), kept as attributes of the module's element.
/// </summary>
public class iocakb : iocalv
{
    public new ConnectionSettings ioca { get; } = new ConnectionSettings();

    public ConnectionSettings Connection { get { return ioca; } }

    [System.Serializable]
    public class ConnectionSettings
    {
        public int PlcType { get; set; }
        public bool AsciiMode { get; set; }
        public bool UseTcp { get; set; } = true;
        /// <summary>In milliseconds.</summary>
        public int Timeout { get; set; } = 5000;
        public string IPAddress { get; set; } = "";
        public ushort PortNr { get; set; } = 5000;
        public int NetworkNo { get; set; }
        public int PcNo { get; set; } = 255;
        public int ModIONo { get; set; } = 0x3FF;
        public int ModStationNo { get; set; }
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("PlcType", ioca.PlcType.ToString());
        w.WriteAttributeString("AsciiMode", ioca.AsciiMode ? "1" : "0");
        w.WriteAttributeString("UseTcp", ioca.UseTcp ? "1" : "0");
        w.WriteAttributeString("Timeout", ioca.Timeout.ToString());
        w.WriteAttributeString("IpAddress", ioca.IPAddress ?? "");
        w.WriteAttributeString("PortNr", ioca.PortNr.ToString());
        w.WriteAttributeString("NetworkNo", ioca.NetworkNo.ToString());
        w.WriteAttributeString("PcNo", ioca.PcNo.ToString());
        w.WriteAttributeString("ModIONo", ioca.ModIONo.ToString());
        w.WriteAttributeString("ModStationNo", ioca.ModStationNo.ToString());
    }

    internal override void LoadSettings(XmlElement e)
    {
        ioca.PlcType = iocagx.Int(e, "PlcType");
        ioca.AsciiMode = e.GetAttribute("AsciiMode") == "1";
        ioca.UseTcp = e.GetAttribute("UseTcp") != "0";
        ioca.Timeout = iocagx.Int(e, "Timeout");
        ioca.IPAddress = e.GetAttribute("IpAddress");
        ioca.PortNr = (ushort)iocagx.Int(e, "PortNr");
        ioca.NetworkNo = iocagx.Int(e, "NetworkNo");
        ioca.PcNo = iocagx.Int(e, "PcNo");
        ioca.ModIONo = iocagx.Int(e, "ModIONo");
        ioca.ModStationNo = iocagx.Int(e, "ModStationNo");
    }
}

/// <summary>Address generators of the Melsec operand browser.</summary>
public static class iocajt
{
    /// <summary>
    /// The series of a PLC type (MelsecTypeInfo.SeriesData) as the module page asks for it: the operand
    /// use its command set allows (iocc); ioca gives null when no PLC type is chosen.
    /// </summary>
    public class iocb
    {
        private iocb(MelsecTypeInfo.SeriesData series)
        {
            PlcType = series.PlcType;
            iocc = series.CmdType;
        }

        public int PlcType { get; private set; }
        public MelsecCmdType iocc { get; private set; }

        public static iocb ioca(int plcType)
        {
            MelsecTypeInfo.SeriesData series = MelsecTypeInfo.SeriesData.GetSeries(plcType);
            return series == null ? null : new iocb(series);
        }
    }
}

/// <summary>A Bachmann M1 controller module: its connection settings (ioce).</summary>
public interface iocajo
{
    CM1TechnoSettings ioce { get; }
}

/// <summary>The cytaRio timestamp module (ModuleType.CytaRioTimestamp) whose clock the clock page shows.</summary>
public class iocack : iocalv { }

/// <summary>
/// An OPC UA client module (a connection to a server): timeout in ms (ioca), the server endpoint
/// (iocb), the logon (iocc; a certificate logon uses the module's certificate) and extra options of
/// the address book creation (iocd). iocb(uri) sets the endpoint from an entered address.
/// </summary>
[Serializable]
public class iocanq : iocalv, ICertifiable, ICertificateInfoDisplayNode, System.Runtime.Serialization.ISerializable
{
    private readonly CertificateInfo certificate;

    public iocanq()
    {
        certificate = new CertificateInfo(this, CertificateRequirement.Valid | CertificateRequirement.PrivateKey);
    }

    /// <summary>
    /// The module as the server gets it with a command's arguments (COpcUAClientConnectionArgs): its name and
    /// its settings as SaveSettings writes them; its configuration and links stay with the client.
    /// </summary>
    protected iocanq(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : this()
    {
        Name = info.GetString("Name");
        XmlDocument settings = new XmlDocument();
        settings.LoadXml(info.GetString("Settings"));
        LoadSettings(settings.DocumentElement);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        System.IO.StringWriter settings = new System.IO.StringWriter();
        using (XmlWriter w = XmlWriter.Create(settings))
        {
            w.WriteStartElement("Module");
            SaveSettings(w);
            w.WriteEndElement();
        }
        info.AddValue("Name", Name);
        info.AddValue("Settings", settings.ToString());
    }

    public new int ioca { get; set; } = 10000;
    public new Endpoint iocb { get; } = new Endpoint();
    public new Logon iocc { get; } = new Logon();
    public new Dictionary<string, string> iocd { get; } = new Dictionary<string, string>();

    public new string DisplayName { get { return Name; } }

    public IEnumerable<ICertifiable> GetCertifiableChildItems() { return Enumerable.Empty<ICertifiable>(); }

    public IEnumerable<ICertificateInfo> GetCertificateInfo() { yield return certificate; }

    /// <summary>Timeout, endpoint and logon are attributes of the module's element (the password encrypted, Crypt); the address book options are Option elements.</summary>
    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("Timeout", ioca.ToString());
        w.WriteAttributeString("Endpoint", iocb.EndpointURI);
        w.WriteAttributeString("SecurityPolicy", ((int)iocb.SecurityPolicy).ToString());
        w.WriteAttributeString("SecurityMode", ((int)iocb.SecurityMode).ToString());
        w.WriteAttributeString("Authentication", ((int)iocc.AuthenticationMode).ToString());
        w.WriteAttributeString("User", iocc.Username);
        if (iocc.Password != "")
            w.WriteAttributeString("Password", qualelia.Utility.Crypt.Encrypt(iocc.Password));
        foreach (KeyValuePair<string, string> option in iocd)
        {
            w.WriteStartElement("Option");
            w.WriteAttributeString("Name", option.Key);
            w.WriteAttributeString("Value", option.Value);
            w.WriteEndElement();
        }
    }

    internal override void LoadSettings(XmlElement e)
    {
        if (e.HasAttribute("Timeout"))
            ioca = iocagx.Int(e, "Timeout");
        iocb.EndpointURI = e.GetAttribute("Endpoint");
        iocb.SecurityPolicy = (OpcUASecurityPolicy)iocagx.Int(e, "SecurityPolicy");
        iocb.SecurityMode = (OpcUAMsgSecurity)iocagx.Int(e, "SecurityMode");
        if (e.HasAttribute("Authentication"))
            iocc.AuthenticationMode = (OpcUAAuthenticationMode)iocagx.Int(e, "Authentication");
        iocc.Username = e.GetAttribute("User");
        string password = e.GetAttribute("Password");
        iocc.Password = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
        foreach (XmlElement option in e.SelectNodes("Option"))
            iocd[option.GetAttribute("Name")] = option.GetAttribute("Value");
    }

    public class Endpoint
    {
        public string EndpointURI { get; set; } = "";
        public OpcUASecurityPolicy SecurityPolicy { get; set; } = OpcUASecurityPolicy.Default;
        public OpcUAMsgSecurity SecurityMode { get; set; } = OpcUAMsgSecurity.None;
    }

    public class Logon
    {
        public OpcUAAuthenticationMode AuthenticationMode { get; set; } = OpcUAAuthenticationMode.Anonymous;
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
    }
}

/// <summary>iocb(uri) of an OPC UA client module (iocb is its endpoint property, so the method is an extension).</summary>
public static class OpcUaClientModuleExtensions
{
    /// <summary>Sets the endpoint from an entered address: trimmed, "opc.tcp://" put in front when it has no scheme.</summary>
    public static void iocb(this iocanq module, string uri)
    {
        uri = (uri ?? "").Trim();
        if (uri.Length > 0 && uri.IndexOf("://", StringComparison.Ordinal) < 0)
            uri = "opc.tcp://" + uri;
        module.iocb.EndpointURI = uri;
    }
}

/// <summary>
/// A module with debug signals (ShowDebugSignals, saved with the module). ioca(mode, withDebug,
/// includeInactive): its status signals, the digital signals of the links of that direction that are
/// status signals (iocbao.IsStatusSignal); they are diagnostics, so they are given only with debug
/// signals shown or asked for.
/// </summary>
public class iocaoo : iocalv
{
    public bool ShowDebugSignals { get; set; }

    public iocbao[] ioca(iocahb mode, bool withDebug, bool includeInactive)
    {
        if (!withDebug && !ShowDebugSignals)
            return new iocbao[0];
        List<iocbao> result = new List<iocbao>();
        foreach (iocbao s in iocl(mode, includeInactive))
            if (s.IsStatusSignal)
                result.Add(s);
        return result.ToArray();
    }

    internal override void SaveSettings(XmlWriter w)
    {
        if (ShowDebugSignals) w.WriteAttributeString("ShowDebugSignals", "1");
    }

    internal override void LoadSettings(XmlElement e)
    {
        ShowDebugSignals = e.GetAttribute("ShowDebugSignals") == "1";
    }
}

/// <summary>A PaduSit sub-module with debug signals.</summary>
public class iocavx : iocaoo { }

/// <summary>
/// A soft module of a device (ioed) whose signals the device's configuration lists; ioca(xml) takes
/// the signals from the device's answer: each "Signal" element (Name, Unit, Digital="1") in order.
/// </summary>
public class iocaqv : iocalv
{
    public iocvq ioed { get; set; }

    public void ioca(XmlDocument configuration)
    {
        if (configuration == null || Links.Length == 0)
            return;
        iocals link = Links[0];
        List<iocbap> analog = new List<iocbap>();
        List<iocbao> digital = new List<iocbao>();
        foreach (XmlElement e in configuration.GetElementsByTagName("Signal"))
        {
            bool isDigital = e.GetAttribute("Digital") == "1";
            iocbao signal = isDigital ? new iocbao() : new iocbap();
            signal.Name = e.GetAttribute("Name");
            signal.Unit = e.GetAttribute("Unit");
            signal.Digital = isDigital;
            signal.SignalNr = isDigital ? digital.Count : analog.Count;
            signal.Link = link;
            if (isDigital)
                digital.Add(signal);
            else
                analog.Add((iocbap)signal);
        }
        link.iocag = analog.ToArray();
        link.iocah = digital.ToArray();
        iocar();
    }
}

/// <summary>A generic Ethernet (PCI) module: the board's device id (DeviceId), its port (PortNr) and output mode (ioca).</summary>
public class iocaam : iocalv
{
    public int DeviceId { get; set; }
    public int PortNr { get; set; }
    public new int ioca { get; set; }
}

/// <summary>
/// An FPGA filled-profile (spectrum) module: its profile (FilledProfile), the signal it analyzes
/// (Signal) and the profile manager it is edited with (ioca); ioco() the shared spectrum profile.
/// </summary>
public class iocafq : iocagb
{
    public FilledProfileInfo FilledProfile { get; } = new FilledProfileInfo();
    public SignalId Signal { get; set; } = SignalId.Unassigned;
    public new cytaRio.Shared.ProfileManagerBase ioca { get; set; }

    public InspectraSpectrumProfile ioco()
    {
        return FilledProfile.SpectrumProfile;
    }

    /// <summary>The profile's name and the analyzed signal are attributes of the module's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Profile", FilledProfile.Profile ?? "");
        w.WriteAttributeString("Signal", Signal.ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        FilledProfile.Profile = e.GetAttribute("Profile");
        if (e.HasAttribute("Signal"))
            Signal = SignalId.Parse(e.GetAttribute("Signal"));
    }

    /// <summary>The profile's name (Profile) and the spectrum profile it stands for.</summary>
    public class FilledProfileInfo
    {
        public string Profile { get; set; } = "";
        public InspectraSpectrumProfile SpectrumProfile { get; set; }
    }
}

/// <summary>
/// A module with elements (a removable FPGA block, a sum calculation) that module links are
/// assigned to by element index: the module types an element holds (iocaa), whether a link fits
/// (iocab), assigning (iocac, also into a chain of the FPGA route) and releasing (iocad) a link.
/// </summary>
public class iocafv : iocalv
{
    private readonly Dictionary<int, List<iocals>> elements = new Dictionary<int, List<iocals>>();

    private List<iocals> Element(int index)
    {
        List<iocals> links;
        if (!elements.TryGetValue(index, out links))
            elements[index] = links = new List<iocals>();
        return links;
    }

    public ModuleType[] iocaa(int index)
    {
        return Element(index).Where(l => l.ioca != null).Select(l => l.ioca.iojn).Distinct().ToArray();
    }

    public bool iocab(iocals link, int index, ref string message)
    {
        if (link == null || link.ioca == null)
        {
            message = "No module.";
            return false;
        }
        if (elements.Values.Any(l => l.Contains(link)))
        {
            message = "The link is already assigned.";
            return false;
        }
        return true;
    }

    public bool iocac(iocals link, int index)
    {
        string message = "";
        if (!iocab(link, index, ref message))
            return false;
        Element(index).Add(link);
        return true;
    }

    public bool iocac(iocals link, iocix chain)
    {
        if (chain == null || !iocac(link, 0))
            return false;
        if (!chain.ioci.Exists(e => e.iocb == link.ioca))
            chain.ioci.Add(new iociw(link.ioca));
        return true;
    }

    public bool iocad(iocals link)
    {
        bool removed = false;
        foreach (List<iocals> links in elements.Values)
            removed |= links.Remove(link);
        return removed;
    }
}

/// <summary>A module placed on a parent module (iodi) that checks its address.</summary>
public interface iocahh
{
    iocahf iodi { get; }
}

/// <summary>A child module of a device module (iodi).</summary>
public interface iocahi
{
    iocahf iodi { get; }
}

/// <summary>A temporary or virtual connection module; iojk: it is fixed (can't be edited or deleted).</summary>
public class iocali : iocalv
{
    public bool iojk { get; set; }
}

/// <summary>A module whose units follow the x-axis of other modules (ioccl updates them).</summary>
public interface iocall
{
    void ioccl();
}

/// <summary>An OPC client module; iocsu: the I/O manager's hook while its form is open.</summary>
public partial class iocamj : iocalv
{
    public static object iocsu;
}

/// <summary>
/// A PROFINET master (CPCI5565) with its devices (iodr, iocasj) on buses 0 and 1: ioca() puts the
/// devices in order of bus and slot, ioca(bus) the mode of a bus (Modes).
/// </summary>
public class iocash : iocsd
{
    public PNDeviceMode[] Modes { get; } = new PNDeviceMode[2];

    public new void ioca()
    {
        List<iocalv> sorted = iodr.OrderBy(m => m is iocasj ? ((iocasj)m).BusNr : int.MaxValue)
            .ThenBy(m => m is iocasj ? ((iocasj)m).DeviceSlot : int.MaxValue).ToList();
        iodr.Clear();
        iodr.AddRange(sorted);
    }

    public PNDeviceMode ioca(int bus)
    {
        return bus >= 0 && bus < Modes.Length ? Modes[bus] : default(PNDeviceMode);
    }
}

/// <summary>A PROFINET device of a master (ioed) on a bus (BusNr) at a slot (DeviceSlot).</summary>
public class iocasj : iocalv
{
    public int BusNr { get; set; }
    public int DeviceSlot { get; set; }
    public iocash ioed { get; set; }
}

/// <summary>
/// A Gocator profile sensor module: its sensors (iocd), the X resolution in micrometres
/// (Resolution), whether the sensors' settings are locked (SensorReadOnly) and its profile
/// (ProfileName). ioca() makes the signals from the sensors: one profile signal per sensor.
/// </summary>
public class iocaaq : iocalv
{
    public List<CGocatorSensor> iocd { get; } = new List<CGocatorSensor>();
    public int Resolution { get; set; } = 100;
    public bool SensorReadOnly { get; set; }
    public string ProfileName { get; set; } = "";

    /// <summary>The resolution, the sensors' lock and the profile are attributes of the module's element, each sensor an element Sensor.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Resolution", Resolution.ToString());
        w.WriteAttributeString("SensorReadOnly", SensorReadOnly ? "1" : "0");
        w.WriteAttributeString("ProfileName", ProfileName ?? "");
        foreach (CGocatorSensor sensor in iocd)
        {
            w.WriteStartElement("Sensor");
            w.WriteAttributeString("Name", sensor.Name ?? "");
            w.WriteAttributeString("IPAddress", sensor.IPAddress ?? "");
            w.WriteAttributeString("XOffset", sensor.XOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            w.WriteAttributeString("ZOffset", sensor.ZOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            w.WriteAttributeString("Angle", sensor.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
            w.WriteAttributeString("Bank", sensor.Bank.ToString());
            w.WriteAttributeString("ExposureTime", sensor.ExposureTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        Resolution = e.HasAttribute("Resolution") ? iocagx.Int(e, "Resolution") : 100;
        SensorReadOnly = e.GetAttribute("SensorReadOnly") == "1";
        ProfileName = e.GetAttribute("ProfileName");
        iocd.Clear();
        foreach (System.Xml.XmlNode n in e.ChildNodes)
        {
            System.Xml.XmlElement s = n as System.Xml.XmlElement;
            if (s == null || s.Name != "Sensor")
                continue;
            System.Func<string, double> number = a => s.HasAttribute(a) ? double.Parse(s.GetAttribute(a), System.Globalization.CultureInfo.InvariantCulture) : 0;
            iocd.Add(new CGocatorSensor(s.GetAttribute("Name")) { IPAddress = s.GetAttribute("IPAddress"), XOffset = number("XOffset"), ZOffset = number("ZOffset"), Angle = number("Angle"), Bank = iocagx.Int(s, "Bank"), ExposureTime = number("ExposureTime") });
        }
    }

    public new void ioca()
    {
        if (Links.Length == 0)
            return;
        iocals link = Links[0];
        iocbap[] signals = new iocbap[iocd.Count];
        for (int i = 0; i < signals.Length; i++)
        {
            iocbap old = i < link.iocag.Length ? link.iocag[i] : null;
            signals[i] = new iocbap { Name = old != null && !string.IsNullOrEmpty(old.Name) ? old.Name : "Profile" + (i + 1), SignalNr = i, Unit = "mm", Link = link };
        }
        link.iocag = signals;
        iocar();
    }
}

/// <summary>A module whose signals come from a named profile (ProfileName; empty: none).</summary>
public class iocaio : iocalv
{
    public string ProfileName { get; set; } = "";
}

/// <summary>A module whose signals come from a named profile (ProfileName; empty: none).</summary>
public class iocaxy : iocalv
{
    public string ProfileName { get; set; } = "";
}

/// <summary>A group entry that stands for a module linked to a device interface (ioca).</summary>
public class iocagc
{
    public iocagc(iocalv module)
    {
        ioca = module;
    }

    public iocalv ioca { get; private set; }
}

/// <summary>An encoder signal: the source signals it is computed from (ioca).</summary>
public class ioctq : iocbap
{
    public SignalId[] ioca { get; set; } = new SignalId[0];
}

/// <summary>A digital signal of a Wago terminal; Source is the terminal type number it comes from.</summary>
public class iocapw : iocbao, iocapt { }

/// <summary>A digital input with a debounce filter (DebounceTime in ms; DebounceFilterAsString as the grid shows it).</summary>
public class iocawh : iocbao
{
    public int DebounceTime { get; set; }

    public string DebounceFilterAsString
    {
        get { return DebounceTime > 0 ? DebounceTime + " ms" : "Off"; }
    }
}
