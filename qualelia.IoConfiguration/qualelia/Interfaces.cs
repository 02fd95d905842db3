using System.Collections.Generic;
using qualelia.IoConfiguration;

// PC interfaces (boards, network devices) with settings of their own. Several hide iocarg.ioca
// (the configuration) under the same name; callers cast to iocarg to reach it.

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A per-link setting read by index, which callers take as the value they need: the flag
    /// (bool), the number (int) or the text (string) of the setting group.
    /// </summary>
    public struct LinkSettingValue
    {
        private readonly bool flag;
        private readonly int number;
        private readonly string text;

        public LinkSettingValue(bool flag, int number, string text)
        {
            this.flag = flag;
            this.number = number;
            this.text = text ?? "";
        }

        public override string ToString() { return text; }

        public static implicit operator bool(LinkSettingValue v) { return v.flag; }
        public static implicit operator int(LinkSettingValue v) { return v.number; }
        public static implicit operator string(LinkSettingValue v) { return v.text; }
    }
}

/// <summary>The X-Pact advanced request interface: its request settings (iocbv) sent to the server on restart.</summary>
public class iocblo : iocarg
{
    public iocblo(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public CXPAdvRequestSettings iocbv { get; set; } = new CXPAdvRequestSettings();

    /// <summary>The request settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Enable", iocbv.Enable ? "1" : "0");
        w.WriteAttributeString("Timeout", iocbv.Timeout.ToString());
        w.WriteAttributeString("IgnoreDeadCpus", iocbv.IgnoreSignalsOnDeadCpus ? "1" : "0");
        w.WriteAttributeString("ReconnectDetection", iocbv.EnableCpuReconnectDetection ? "1" : "0");
        w.WriteAttributeString("AsyncMode", iocbv.AsyncMode ? "1" : "0");
        w.WriteAttributeString("Multicast", iocbv.MulticastAddress.ToString());
        w.WriteAttributeString("MulticastPort", iocbv.MulticastPortNr.ToString());
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        iocbv.Enable = e.GetAttribute("Enable") == "1";
        if (int.TryParse(e.GetAttribute("Timeout"), out int timeout))
            iocbv.Timeout = timeout;
        iocbv.IgnoreSignalsOnDeadCpus = e.GetAttribute("IgnoreDeadCpus") == "1";
        iocbv.EnableCpuReconnectDetection = e.GetAttribute("ReconnectDetection") == "1";
        iocbv.AsyncMode = e.GetAttribute("AsyncMode") == "1";
        if (System.Net.IPAddress.TryParse(e.GetAttribute("Multicast"), out System.Net.IPAddress address))
            iocbv.MulticastAddress = address;
        if (int.TryParse(e.GetAttribute("MulticastPort"), out int port))
            iocbv.MulticastPortNr = port;
    }
}

/// <summary>The HPCi request interface: its request settings (iocbv); the TOC settings are the configuration's (iocarg.ioca.iocat).</summary>
public class iocabm : iocarg
{
    public iocabm(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public CHPCiRequestSettings iocbv { get; set; } = new CHPCiRequestSettings();

    /// <summary>The request settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Enable", iocbv.Enable ? "1" : "0");
        w.WriteAttributeString("Timeout", iocbv.HPCiTimeout.ToString());
        w.WriteAttributeString("IgnoreDeadCpus", iocbv.IgnoreSignalsOnDeadCpus ? "1" : "0");
        w.WriteAttributeString("ReconnectDetection", iocbv.EnableCpuReconnectDetection ? "1" : "0");
        w.WriteAttributeString("NoMulticast", iocbv.ConnectWithoutMulticast ? "1" : "0");
        w.WriteAttributeString("AsyncMode", string.Join(",", System.Array.ConvertAll(iocbv.UseAsyncMode, a => a ? "1" : "0")));
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        iocbv.Enable = e.GetAttribute("Enable") == "1";
        if (int.TryParse(e.GetAttribute("Timeout"), out int timeout))
            iocbv.HPCiTimeout = timeout;
        iocbv.IgnoreSignalsOnDeadCpus = e.GetAttribute("IgnoreDeadCpus") == "1";
        iocbv.EnableCpuReconnectDetection = e.GetAttribute("ReconnectDetection") == "1";
        iocbv.ConnectWithoutMulticast = e.GetAttribute("NoMulticast") == "1";
        string[] async = e.GetAttribute("AsyncMode").Split(',');
        for (int i = 0; i < async.Length && i < iocbv.UseAsyncMode.Length; i++)
            iocbv.UseAsyncMode[i] = async[i] == "1";
    }
}

/// <summary>
/// A serial (COM) interface; ioca() adds a Modbus COM port to it (its next link). Its input points are its COM
/// ports, whose settings are kept as ComPort elements of the interface's element (iocarg.Save).
/// </summary>
public class iocakz : iocarg
{
    public iocakz(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, 0, 0)
    {
        for (int i = 0; i < inputs; i++)
            ioca();
    }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        foreach (iocarf point in iocc)
        {
            iocala.ComPortSettings port = (point as iocala)?.iocaw;
            if (port == null)
                continue;
            w.WriteStartElement("ComPort");
            w.WriteAttributeString("Active", port.Active ? "1" : "0");
            w.WriteAttributeString("Port", port.Port);
            w.WriteAttributeString("BaudRate", port.ComSettings.baudRate.ToString());
            w.WriteAttributeString("Parity", port.ComSettings.parity.ToString());
            w.WriteAttributeString("DataBits", port.ComSettings.dataBits.ToString());
            w.WriteAttributeString("StopBits", port.ComSettings.stopBits.ToString());
            w.WriteAttributeString("Ascii", port.IsAscii ? "1" : "0");
            w.WriteAttributeString("Master", port.IsMaster ? "1" : "0");
            w.WriteAttributeString("RTUFraming", port.RTUFraming.ToString());
            w.WriteEndElement();
        }
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        System.Xml.XmlNodeList ports = e.SelectNodes("ComPort");
        for (int i = 0; i < ports.Count && i < iocc.Count; i++)
        {
            iocala.ComPortSettings port = (iocc[i] as iocala)?.iocaw;
            System.Xml.XmlElement p = (System.Xml.XmlElement)ports[i];
            if (port == null)
                continue;
            port.Active = p.GetAttribute("Active") == "1";
            port.Port = p.GetAttribute("Port");
            if (int.TryParse(p.GetAttribute("BaudRate"), out int baud)) port.ComSettings.baudRate = baud;
            if (System.Enum.TryParse(p.GetAttribute("Parity"), out qualelia.IO.CommBase.Parity parity)) port.ComSettings.parity = parity;
            if (int.TryParse(p.GetAttribute("DataBits"), out int dataBits)) port.ComSettings.dataBits = dataBits;
            if (System.Enum.TryParse(p.GetAttribute("StopBits"), out qualelia.IO.CommBase.StopBits stopBits)) port.ComSettings.stopBits = stopBits;
            port.IsAscii = p.GetAttribute("Ascii") == "1";
            port.IsMaster = p.GetAttribute("Master") == "1";
            if (int.TryParse(p.GetAttribute("RTUFraming"), out int framing)) port.RTUFraming = framing;
        }
    }

    /// <summary>The serial ports of this computer, by name (the port page offers them).</summary>
    public string[] GetSerialPortNames()
    {
        string[] names = System.IO.Ports.SerialPort.GetPortNames();
        System.Array.Sort(names, System.StringComparer.OrdinalIgnoreCase);
        return names;
    }

    public iocala ioca()
    {
        iocala port = new iocala(this, new PhysId(iocb.InterfaceType, iocb.InterfaceNr, iocc.Count), iocahb.Input);
        iocc.Add(port);
        return port;
    }
}

/// <summary>A Modbus COM port of a serial interface with its settings (iocaw); a new port starts inactive.</summary>
public class iocala : iocarf
{
    public iocala(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction)
    {
        iocaw.Port = "COM" + (id.LinkNr + 1);
    }

    public ComPortSettings iocaw { get; } = new ComPortSettings();

    /// <summary>The port's settings as the COM port page names them (Config), its serial interface (Device) and its id (LinkId).</summary>
    public ComPortSettings Config => iocaw;
    public iocarg Device => iocax;
    public PhysId LinkId => ioca;

    /// <summary>
    /// The port's settings: in use, the line settings (port name, baud rate, parity, data and stop
    /// bits), ASCII or RTU telegrams, master or slave, and the RTU frame gap (up to 0: automatic,
    /// above 0: set by hand; its size is the gap).
    /// </summary>
    [System.Serializable]
    public class ComPortSettings
    {
        public bool Active { get; set; }
        public string Port { get { return ComSettings.port; } set { ComSettings.port = value; } }
        public qualelia.IO.CommBase.CommBaseSettings ComSettings { get; } = new qualelia.IO.CommBase.CommBaseSettings();
        public bool IsAscii { get; set; }
        public bool IsMaster { get; set; }
        public int RTUFraming { get; set; }
    }
}

/// <summary>
/// The raw Ethernet interface: per link (index) whether it is in use and its address (ioca), the
/// network adapter's NDIS name (iocb). ioca(index) gives the flag as bool, the address as string.
/// </summary>
public class iocaxq : iocarg
{
    private readonly List<Link> links = new List<Link>();

    public iocaxq(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    private class Link
    {
        public bool Active;
        public string Address = "";
        public string NdisName = "";
    }

    private Link At(int index)
    {
        while (links.Count <= index)
            links.Add(new Link());
        return links[index];
    }

    public LinkSettingValue ioca(int index) { Link l = At(index); return new LinkSettingValue(l.Active, 0, l.Address); }
    public void ioca(int index, bool active) { At(index).Active = active; }
    public void ioca(int index, string address) { At(index).Address = address ?? ""; }
    public string iocb(int index) { return At(index).NdisName; }
    public void iocb(int index, string ndisName) { At(index).NdisName = ndisName ?? ""; }

    /// <summary>Each link's settings as a Link element of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        for (int i = 0; i < links.Count; i++)
        {
            w.WriteStartElement("Link");
            w.WriteAttributeString("Nr", i.ToString());
            w.WriteAttributeString("Active", links[i].Active ? "1" : "0");
            w.WriteAttributeString("Address", links[i].Address);
            w.WriteAttributeString("Ndis", links[i].NdisName);
            w.WriteEndElement();
        }
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        foreach (System.Xml.XmlNode n in e.ChildNodes)
        {
            System.Xml.XmlElement l = n as System.Xml.XmlElement;
            if (l == null || l.Name != "Link")
                continue;
            int i = iocagx.Int(l, "Nr");
            ioca(i, l.GetAttribute("Active") == "1");
            ioca(i, l.GetAttribute("Address"));
            iocb(i, l.GetAttribute("Ndis"));
        }
    }
}

/// <summary>A link of the raw Ethernet interface; its memory is read by its address (ioca).</summary>
public class iocaxr : iocarf
{
    public iocaxr(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}

/// <summary>
/// The HMI data interface: the data port (ioca) clients connect to (4170 unless set, the capture server's
/// default data port CaptureServerDefaults.PdaDataPortNr its page resets it to) and whether channels that are
/// not accessible are still offered (iocbw).
/// </summary>
public class iocacg : iocarg
{
    public iocacg(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new int ioca { get; set; } = 4170;
    public bool iocbw { get; set; }

    /// <summary>The port and option as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Port", ioca.ToString());
        w.WriteAttributeString("AllowInaccessible", iocbw ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (int.TryParse(e.GetAttribute("Port"), out int port))
            ioca = port;
        iocbw = e.GetAttribute("AllowInaccessible") == "1";
    }
}

/// <summary>The IEC 61850 sampled-values analyzer interface; its modules are found through the configuration (ioca).</summary>
public class iocis : iocarg
{
    public iocis(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}

/// <summary>
/// The MELSEC interface: whether signals are cleared when a connection breaks (ioca), inaccessible
/// signals (iocb) and inaccessible operands (iocat) are allowed.
/// </summary>
public class iocajw : iocarg
{
    public iocajw(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new bool ioca { get; set; }
    public new bool iocb { get; set; }
    public new bool iocat { get; set; }

    /// <summary>The options as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ClearData", ioca ? "1" : "0");
        w.WriteAttributeString("AllowInaccessible", iocb ? "1" : "0");
        w.WriteAttributeString("AllowInaccessibleOperands", iocat ? "1" : "0");
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca = e.GetAttribute("ClearData") == "1";
        iocb = e.GetAttribute("AllowInaccessible") == "1";
        iocat = e.GetAttribute("AllowInaccessibleOperands") == "1";
    }
}

namespace qualelia.Client
{
    /// <summary>
    /// The GCOM interface: per link (index) in use and mode (ioca; also the adapter's NDIS name),
    /// network id and message grouping (iocb), master id and logger MAC (iocc), logger id (iocd).
    /// </summary>
    public class iocaaa : iocarg
    {
        private readonly List<Link> links = new List<Link>();

        public iocaaa(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        private class Link
        {
            public bool Active;
            public int Mode;
            public string NdisName = "";
            public int NetId;
            public string MsgGrouping = "";
            public int MasterId;
            public string LoggerMac = "";
            public int LoggerId;
        }

        private Link At(int index)
        {
            while (links.Count <= index)
                links.Add(new Link());
            return links[index];
        }

        public LinkSettingValue ioca(int index) { Link l = At(index); return new LinkSettingValue(l.Active, l.Mode, l.NdisName); }
        public void ioca(int index, bool active) { At(index).Active = active; }
        public void ioca(int index, int mode) { At(index).Mode = mode; }
        public void ioca(int index, string ndisName) { At(index).NdisName = ndisName ?? ""; }
        public LinkSettingValue iocb(int index) { Link l = At(index); return new LinkSettingValue(false, l.NetId, l.MsgGrouping); }
        public void iocb(int index, int netId) { At(index).NetId = netId; }
        public void iocb(int index, string msgGrouping) { At(index).MsgGrouping = msgGrouping ?? ""; }
        public LinkSettingValue iocc(int index) { Link l = At(index); return new LinkSettingValue(false, l.MasterId, l.LoggerMac); }
        public void iocc(int index, int masterId) { At(index).MasterId = masterId; }
        public void iocc(int index, string loggerMac) { At(index).LoggerMac = loggerMac ?? ""; }
        public int iocd(int index) { return At(index).LoggerId; }
        public void iocd(int index, int loggerId) { At(index).LoggerId = loggerId; }

        /// <summary>Each link's settings as a GcomLink element of the interface's element (iocarg.Save).</summary>
        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            foreach (Link l in links)
            {
                w.WriteStartElement("GcomLink");
                w.WriteAttributeString("Active", l.Active ? "1" : "0");
                w.WriteAttributeString("Mode", l.Mode.ToString());
                w.WriteAttributeString("NdisName", l.NdisName);
                w.WriteAttributeString("NetId", l.NetId.ToString());
                w.WriteAttributeString("MsgGrouping", l.MsgGrouping);
                w.WriteAttributeString("MasterId", l.MasterId.ToString());
                w.WriteAttributeString("LoggerMac", l.LoggerMac);
                w.WriteAttributeString("LoggerId", l.LoggerId.ToString());
                w.WriteEndElement();
            }
        }

        /// <summary>Reads what SaveSettings wrote.</summary>
        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            foreach (System.Xml.XmlElement l in e.SelectNodes("GcomLink"))
                links.Add(new Link
                {
                    Active = l.GetAttribute("Active") == "1",
                    Mode = iocagx.Int(l, "Mode"),
                    NdisName = l.GetAttribute("NdisName"),
                    NetId = iocagx.Int(l, "NetId"),
                    MsgGrouping = l.GetAttribute("MsgGrouping"),
                    MasterId = iocagx.Int(l, "MasterId"),
                    LoggerMac = l.GetAttribute("LoggerMac"),
                    LoggerId = iocagx.Int(l, "LoggerId"),
                });
        }
    }
}
