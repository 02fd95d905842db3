using qualelia;
using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>
/// The MicroSigma UDP interface (PcInterfaceType.MicroSigmaUdp) with what its page edits: in use
/// (Active, the interface's iogu), agents that may stay inaccessible, and its settings (Settings);
/// its Ethernet systems are the resource modules (iocdr) linked to it (SystemArray). All is kept as
/// attributes of the interface's element (iocarg.Save).
/// </summary>
public partial class iocdu
{
    public MicroSigmaUdpSettings Settings { get; } = new MicroSigmaUdpSettings();

    public bool Active { get { return iogu; } set { iogu = value; } }

    public bool AllowInaccessibleAgents { get; set; }

    /// <summary>The server folder of the MicroSigma address books.</summary>
    public string ConfigPath { get { return @"%serverpath%MicroSigma"; } }

    /// <summary>The configuration the interface's modules are kept in, as the page reaches it.</summary>
    public iocdu ApplicationConfig { get { return this; } }

    /// <summary>The modules with a link on this interface.</summary>
    public List<iocalv> SystemArray
    {
        get
        {
            List<iocalv> modules = new List<iocalv>();
            if (ioca != null)
                foreach (iocalv m in ioca.ioccm)
                    foreach (iocals l in m.Links)
                        if (l.ioch != null && l.ioch.iocax == this && !modules.Contains(m))
                            modules.Add(m);
            return modules;
        }
    }

    /// <summary>Releases the module's links from the interface and removes it from the configuration.</summary>
    public void RemoveModule(iocalv module)
    {
        foreach (iocals l in module.Links)
            if (l.ioch != null && l.ioch.iocax == this)
                iocad(l);
        if (ioca != null)
            ioca.iocaa(module);
    }

    internal override void SaveSettings(XmlWriter w)
    {
        MicroSigmaUdpSettings s = Settings;
        w.WriteAttributeString("AllowInaccessibleAgents", AllowInaccessibleAgents ? "1" : "0");
        w.WriteAttributeString("Timeout", s.Timeout.ToString());
        w.WriteAttributeString("LocalIp", s.SyncedLocalIP ?? "");
        w.WriteAttributeString("ControllerIp", s.MicroSigmaControllerIP ?? "");
        w.WriteAttributeString("PortList", s.UDPPortList ?? "");
        w.WriteAttributeString("MinBackoffTime", s.MinBackoffTimeMs.ToString());
        w.WriteAttributeString("ConfigPort", s.ConfigurationPort.ToString());
        w.WriteAttributeString("DiagPort", s.DiagnoseUdpPort.ToString());
        w.WriteAttributeString("AddressBook", s.MicroSigmaAB ?? "");
        w.WriteAttributeString("MicroSigmaDir", s.MicroSigmaDir.Path ?? "");
        w.WriteAttributeString("DirFileFolder", s.DirFileFolder.Path ?? "");
        w.WriteAttributeString("Structure", s.Structure.HeaderName ?? "");
        w.WriteAttributeString("Adapter", s.ioct ?? "");
        w.WriteAttributeString("X1Ip", s.X1Ip ?? "");
        w.WriteAttributeString("X1Netmask", s.X1Netmask ?? "");
        w.WriteAttributeString("F1Ip", s.F1Ip ?? "");
        w.WriteAttributeString("F1Netmask", s.F1Netmask ?? "");
        w.WriteAttributeString("NetworkIp", s.IPNetwork ?? "");
    }

    internal override void LoadSettings(XmlElement e)
    {
        MicroSigmaUdpSettings s = Settings;
        AllowInaccessibleAgents = e.GetAttribute("AllowInaccessibleAgents") == "1";
        if (e.HasAttribute("Timeout")) s.Timeout = iocagx.Int(e, "Timeout");
        s.SyncedLocalIP = e.GetAttribute("LocalIp");
        s.MicroSigmaControllerIP = e.GetAttribute("ControllerIp");
        s.UDPPortList = e.GetAttribute("PortList");
        if (e.HasAttribute("MinBackoffTime")) s.MinBackoffTimeMs = iocagx.Int(e, "MinBackoffTime");
        s.ConfigurationPort = iocagx.Int(e, "ConfigPort");
        s.DiagnoseUdpPort = iocagx.Int(e, "DiagPort");
        s.MicroSigmaAB = e.GetAttribute("AddressBook");
        s.MicroSigmaDir.Path = e.GetAttribute("MicroSigmaDir");
        s.DirFileFolder.Path = e.GetAttribute("DirFileFolder");
        s.Structure.HeaderName = e.GetAttribute("Structure");
        s.ioct = e.GetAttribute("Adapter");
        s.X1Ip = e.GetAttribute("X1Ip");
        s.X1Netmask = e.GetAttribute("X1Netmask");
        s.F1Ip = e.GetAttribute("F1Ip");
        s.F1Netmask = e.GetAttribute("F1Netmask");
        s.IPNetwork = e.GetAttribute("NetworkIp");
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The settings of a MicroSigma UDP interface: the controller and the local address it is reached
    /// from, the UDP ports it sends on, configuration and diagnose ports, the answer timeout and least
    /// back-off time in ms (the page's designer starts at 1 s and 1 ms), the address book and what it
    /// is made from (MicroSigma directory, directory file folder, structure header), and the network
    /// settings of the controller's X1 and F1 ports (those of iocdl, as the target address dialog shows them).
    /// </summary>
    public class MicroSigmaUdpSettings : iocdl
    {
        public int Timeout { get; set; } = 1000;
        public string SyncedLocalIP { get; set; } = "";
        public string MicroSigmaControllerIP { get; set; } = "";
        public string UDPPortList { get; set; } = "";
        public int MinBackoffTimeMs { get; set; } = 1;
        public int ConfigurationPort { get { return iocz; } set { iocz = value; } }
        public int DiagnoseUdpPort { get; set; }
        public string MicroSigmaAB { get; set; } = "";
        public NetworkFile MicroSigmaDir { get; set; } = new NetworkFile("", "", "", false);
        public NetworkFile DirFileFolder { get; set; } = new NetworkFile("", "", "", false);
        public MicroSigmaStructure Structure { get; set; } = new MicroSigmaStructure();
        public string X1Ip { get { return iocu; } set { iocu = value; } }
        public string X1Netmask { get { return iocv; } set { iocv = value; } }
        public string F1Ip { get { return iocw; } set { iocw = value; } }
        public string F1Netmask { get { return iocx; } set { iocx = value; } }
        public string IPNetwork { get { return iocy; } set { iocy = value; } }
    }

    /// <summary>The structure header (HeaderName) a MicroSigma address book's variables are read from.</summary>
    [System.Serializable]
    public class MicroSigmaStructure
    {
        public string HeaderName { get; set; } = "";
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>The connection test of a MicroSigma controller: its address and configuration port, the local address, who gets the messages.</summary>
    [System.Serializable]
    public class MicroSigmaTestConnectionArgs
    {
        public string TargetIp { get; set; }
        public string LocalIp { get; set; }
        public int Port { get; set; }
        public qualelia.IQualeliaCallback Callback { get; set; }
    }

    /// <summary>
    /// A change of a MicroSigma controller's addresses: the station (TargetIp, Port) and its new X1/F1
    /// addresses and net masks (useF1: the F1 port is the one reached), configuration port, network
    /// address and the local address it is reached from; 0 or empty keeps a value.
    /// </summary>
    [System.Serializable]
    public class MicroSigmaChangeIpArgs
    {
        public qualelia.IQualeliaCallback Callback { get; set; }
        public string TargetIp { get; set; }
        public int Port { get; set; }
        public string NewTargetIp_X1 { get; set; }
        public string NewNetmask_X1 { get; set; }
        public string NewTargetIp_F1 { get; set; }
        public string NewNetmask_F1 { get; set; }
        public int NewPort { get; set; }
        public bool useF1 { get; set; }
        public string NewNetworkIp { get; set; }
        public string NewLocalIp { get; set; }
    }

    /// <summary>
    /// Creating or reloading a MicroSigma UDP address book on the server from the MicroSigma directory,
    /// its directory file folder and structure header; forceLoad: load again when a book of that name exists.
    /// </summary>
    [System.Serializable]
    public class MicroSigmaUdpCreateAdbArgs
    {
        public string Name { get; set; }
        public qualelia.Utility.NetworkFile MicroSigmaDir { get; set; }
        public qualelia.Utility.NetworkFile DirFileFolder { get; set; }
        public MicroSigmaStructure Structure { get; set; }
        public bool forceLoad { get; set; }
        public qualelia.IQualeliaCallback3 Cb { get; set; }
    }
}

/// <summary>
/// A resource module of an IKS controller: the memory resource it reads (iocb) and its signals, one
/// per variable of the resource's area (ioep); kept as attributes of the module's element.
/// </summary>
public partial class iocdr
{
    /// <summary>
    /// Makes the module's signals from the variables from index <paramref name="start"/> on that lie
    /// inside its resource (an analog signal each, eight digital ones for a variable mapped as bits);
    /// the number of variables taken. With no variables the module has no signals.
    /// </summary>
    public int ioep(List<ioceh> variables, int start)
    {
        List<iocbap> analog = new List<iocbap>();
        List<iocbao> digital = new List<iocbao>();
        int taken = 0;
        uint begin = iocb == null ? 0 : iocb.ioce, end = iocb == null ? 0 : iocb.ioce + iocb.iocf;
        for (int i = start; variables != null && i < variables.Count; i++)
        {
            ioceh v = variables[i];
            int size = System.Math.Max(1, v.iocz.GetSize());
            if (v.iocc < begin || v.iocc + (uint)size > end)
                break;
            int address = (int)(v.iocc - begin);
            if (v.MapAsBool)
                for (int bit = 0; bit < 8; bit++)
                    digital.Add(new iocbba { Name = v.Name + "." + bit, Address = address, BitNr = bit, Digital = true, Comment1 = v.Description });
            else
                analog.Add(new iocbay { Name = v.Name, Address = address, iogt = v.iocz, Comment1 = v.Description });
            taken++;
        }
        for (int i = 0; i < analog.Count; i++)
            analog[i].SignalNr = i;
        for (int i = 0; i < digital.Count; i++)
            digital[i].SignalNr = i;
        if (Links.Length > 0)
        {
            Links[0].iocag = analog.ToArray();
            Links[0].iocah = digital.ToArray();
        }
        return taken;
    }

    /// <summary>Checks the configuration again after the module's signals changed.</summary>
    public void iods()
    {
        iocar();
    }

    internal override void SaveSettings(XmlWriter w)
    {
        if (iocb == null)
            return;
        w.WriteAttributeString("Resource", iocb.iocj ?? "");
        w.WriteAttributeString("Area", iocb.iocc.ToString());
        w.WriteAttributeString("Block", iocb.iocd.ToString());
        w.WriteAttributeString("Address", iocb.ioce.ToString());
        w.WriteAttributeString("Size", iocb.iocf.ToString());
        w.WriteAttributeString("ResourceModule", iocb.ioca.ToString());
    }

    internal override void LoadSettings(XmlElement e)
    {
        if (!e.HasAttribute("Resource"))
            return;
        uint address, size;
        ushort nr;
        iocb = new iocdz
        {
            iocj = e.GetAttribute("Resource"),
            iocc = iocagx.Int(e, "Area"),
            iocd = iocagx.Int(e, "Block"),
            ioce = uint.TryParse(e.GetAttribute("Address"), out address) ? address : 0,
            iocf = uint.TryParse(e.GetAttribute("Size"), out size) ? size : 0,
            ioca = ushort.TryParse(e.GetAttribute("ResourceModule"), out nr) ? nr : (ushort)0
        };
    }
}

/// <summary>Two resources are the same when they name the same memory and module number.</summary>
public partial class iocdz
{
    public override bool Equals(object obj)
    {
        iocdz o = obj as iocdz;
        return o != null && o.iocj == iocj && o.iocc == iocc && o.iocd == iocd && o.ioce == ioce && o.iocf == iocf && o.ioca == ioca;
    }

    public override int GetHashCode()
    {
        return (iocj ?? "").GetHashCode() ^ iocc ^ (iocd << 8) ^ (int)ioce ^ ((int)iocf << 16) ^ ioca;
    }

    public static bool operator ==(iocdz a, iocdz b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }

    public static bool operator !=(iocdz a, iocdz b) { return !(a == b); }
}
