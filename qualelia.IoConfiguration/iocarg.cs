using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;

/// <summary>
/// A PC interface (board, fieldbus card, network device) of the configuration (ioca): its
/// address (iocb), type (iokf), its input (iocc) and output (ioce) connection points to which the
/// module links are assigned, and its state in the tree.
/// </summary>
public partial class iocarg : iocahe
{
    public iocarg(iocagx config, PhysId id, int inputs, int outputs)
    {
        ioca = config;
        iocb = id;
        // The points of the fibre-optic FobF and FobD boards are fibre-optic links (iocxh), as their link pages (iomja, iomaim) and board pages take them.
        bool fibre = id.InterfaceType == PcInterfaceType.FobF || id.InterfaceType == PcInterfaceType.FobD;
        // The points of the FOB-SD and FOB-TDC boards are SD links (ioczp: the names of their BGT, own station and partner), as their link page (iomjg) takes them.
        bool sd = id.InterfaceType == PcInterfaceType.FobSD || id.InterfaceType == PcInterfaceType.FobTDC;
        // The points of the energy controller interface are network links (iocbv: adapter, port, active), as their link page (iomalj) takes them.
        bool net = id.InterfaceType == PcInterfaceType.EnergyControllerIO;
        iocarf Point(int nr, iocahb dir)
        {
            PhysId point = new PhysId(id.InterfaceType, id.InterfaceNr, nr);
            return fibre ? new iocxh(this, point, dir) : sd ? new ioczp(this, point, dir) : net ? new iocbv(this, point, dir) : new iocarf(this, point, dir);
        }
        for (int i = 0; i < inputs; i++)
            iocc.Add(Point(i, iocahb.Input));
        for (int i = 0; i < outputs; i++)
            ioce.Add(Point(i, iocahb.Output));
    }

    public iocagx ioca { get; internal set; }
    public PhysId iocb { get; private set; }
    public PcInterfaceType iokf { get { return iocb.InterfaceType; } }
    public List<iocarf> iocc { get; } = new List<iocarf>();
    public List<iocarf> ioce { get; } = new List<iocarf>();

    /// <summary>Number of connection points (links) of the interface.</summary>
    public int iocd { get { return iocc.Count + ioce.Count; } }

    /// <summary>Display name: the type and number of the interface unless a name was set.</summary>
    public string ioccz
    {
        get { return string.IsNullOrEmpty(name) ? iokf + (iocb.InterfaceNr > 0 ? " " + (iocb.InterfaceNr + 1) : "") : name; }
        set { name = value; }
    }
    private string name;

    /// <summary>Orders interfaces by their physical id (kind, then number), as the interface visibility list shows them.</summary>
    public int CompareTo(iocarg other) { return other == null ? 1 : iocb.Value.CompareTo(other.iocb.Value); }

    /// <summary>Tree image index.</summary>
    public int iocv { get; set; }

    /// <summary>The interface is in use (acquires); a board not in use disables its modules.</summary>
    public bool iogu { get; set; } = true;

    /// <summary>Valid: every assigned link is valid (set by iocagx.ioci).</summary>
    public bool iocf { get; internal set; } = true;

    /// <summary>Shown in the signal tree.</summary>
    public bool iocg { get; set; } = true;

    private IEnumerable<iocarf> All()
    {
        foreach (iocarf p in iocc) yield return p;
        foreach (iocarf p in ioce) yield return p;
    }

    private iocarf FreePoint(iocals link)
    {
        foreach (iocarf p in link.iocc == iocahb.Output ? ioce : iocc)
            if (p.iocac.Count == 0)
                return p;
        if (iokf != PcInterfaceType.Unmapped)
            return null;
        // The interface of the unmapped links (iocagx.ioce) gets a new point for each link, numbered past its highest one.
        bool output = link.iocc == iocahb.Output;
        List<iocarf> points = output ? ioce : iocc;
        iocarf added = new iocarf(this, new PhysId(iocb.InterfaceType, iocb.InterfaceNr, Past(points)), output ? iocahb.Output : iocahb.Input);
        points.Add(added);
        return added;
    }

    /// <summary>
    /// The number past the highest point's: a new point's, and the file's Inputs/Outputs, from which the constructor makes the
    /// points below it again (the count would leave out the highest ones once a point was deleted).
    /// </summary>
    private static int Past(List<iocarf> points) { return points.Select(p => p.ioca.LinkNr + 1).DefaultIfEmpty().Max(); }

    /// <summary>
    /// The module types that may be assigned to the links of a direction: those the module table
    /// offers, output modules for the output direction (the configuration's licence is applied by
    /// those who offer them, e.g. the window's FilterModuleTypes, which Shift lifts).
    /// </summary>
    public ModuleType[] iocaa(iocahb direction)
    {
        bool output = direction == iocahb.IoDirOut || direction == iocahb.Output || direction == iocahb.iocaao;
        List<ModuleType> types = new List<ModuleType>();
        foreach (ModuleType t in System.Enum.GetValues(typeof(ModuleType)))
        {
            iocale info = iocalf.ioca(t);
            bool outputType = info.HasFlag(iocale.FLAG_DIGITAL_OUTPUT) || info.HasFlag(iocale.FLAG_ANALOGUE_OUTPUT);
            if (info && !types.Contains(t) && (direction == iocahb.All || outputType == output))
                types.Add(t);
        }
        return types.ToArray();
    }

    /// <summary>True when the link can be assigned to a free connection point; else message says why.</summary>
    public bool iocab(iocals link, ref string message)
    {
        if (link == null || link.ioch != null)
        {
            message = "The link is already assigned.";
            return false;
        }
        if (FreePoint(link) == null)
        {
            message = "The interface " + ioccz + " has no free " + (link.iocc == iocahb.Output ? "output" : "input") + ".";
            return false;
        }
        return true;
    }

    /// <summary>Assigns the link to the first free connection point of its direction.</summary>
    public void iocac(iocals link)
    {
        iocarf p = FreePoint(link);
        if (p != null)
            p.Assign(link);
    }

    /// <summary>Removes the link from the connection point that holds it.</summary>
    public void iocad(iocals link)
    {
        foreach (iocarf p in All())
            if (p.iocac.Remove(link))
                link.ioch = null;
    }

    // As a link host (iocahe): the module types of both directions; assigning reports whether a free point took the
    // link (a full interface refuses it and puts it on the interface of the unmapped links, as the window's add-module
    // handler adds its module either way); releasing whether a point of this interface held it.
    ModuleType[] iocahe.iocaa() { return iocaa(iocahb.All); }

    bool iocahe.iocac(iocals link)
    {
        if (FreePoint(link) == null)
        {
            ioca.ioce.iocac(link);
            return false;
        }
        iocac(link);
        return true;
    }

    bool iocahe.iocad(iocals link)
    {
        bool held = link.ioch != null && link.ioch.iocax == this;
        iocad(link);
        return held;
    }

    /// <summary>
    /// Removes a connection point (a module card) from the interface; releaseLinks also moves the links assigned to it
    /// (from any other interface) to the interface of the unmapped links (iocagx.ioce), whose node the window's delete handler shows again.
    /// A point of that interface itself takes its links' modules out of the configuration: they have no other place to go.
    /// </summary>
    public void ioky(iocarf point, bool releaseLinks)
    {
        if (!iocc.Remove(point) && !ioce.Remove(point))
            return;
        if (releaseLinks)
            foreach (iocals l in point.iocac.ToArray())
            {
                point.iocad(l);
                if (iokf != PcInterfaceType.Unmapped)
                    ioca.ioce.iocac(l);
                else
                    ioca.iocaa(l.ioca);
            }
    }

    internal void Save(XmlWriter w)
    {
        w.WriteStartElement("Interface");
        w.WriteAttributeString("PhysId", iocb.Value.ToString());
        w.WriteAttributeString("Inputs", Past(iocc).ToString());
        w.WriteAttributeString("Outputs", Past(ioce).ToString());
        w.WriteAttributeString("InUse", iogu ? "1" : "0");
        w.WriteAttributeString("Visible", iocg ? "1" : "0");
        if (!string.IsNullOrEmpty(name)) w.WriteAttributeString("Name", name);
        SaveSettings(w);
        // The settings the FobD link page (iomaim) edits on a fibre-optic link: mirror mode, start without master, reserved bandwidth.
        foreach (iocarf p in All())
            if (p is iocwt f && (f.MirrorMode != 0 || f.ioep || f.ioeo != 0))
            {
                w.WriteStartElement("FibreLink");
                w.WriteAttributeString("Nr", f.iocaa.ToString());
                w.WriteAttributeString("Dir", ((int)f.iocab).ToString());
                w.WriteAttributeString("Mirror", ((int)f.MirrorMode).ToString());
                w.WriteAttributeString("StartWithoutMaster", f.ioep ? "1" : "0");
                w.WriteAttributeString("ReservedBandwidth", f.ioeo.ToString());
                w.WriteEndElement();
            }
        // The settings the SD link page (iomjg) edits on an SD link: its BGT, own and partner names, software version and detection options.
        foreach (iocarf p in All())
            if (p is ioczp l && (l.BgtName != "" || l.OwnName != "" || l.PartnerName != "" || l.SoftwareVersion != "" || l.ioce || l.iocf || l.iocg))
            {
                w.WriteStartElement("SDLink");
                w.WriteAttributeString("Nr", p.ioca.LinkNr.ToString());
                w.WriteAttributeString("Dir", ((int)p.iocab).ToString());
                w.WriteAttributeString("BgtName", l.BgtName);
                w.WriteAttributeString("OwnName", l.OwnName);
                w.WriteAttributeString("PartnerName", l.PartnerName);
                w.WriteAttributeString("SoftwareVersion", l.SoftwareVersion);
                w.WriteAttributeString("AutoDisable", l.ioce ? "1" : "0");
                w.WriteAttributeString("BgtRestart", l.iocf ? "1" : "0");
                w.WriteAttributeString("LinkReconnect", l.iocg ? "1" : "0");
                w.WriteEndElement();
            }
        // The settings the energy controller link page (iomalj) edits on a network link: active, port and network adapter.
        foreach (iocarf p in All())
            if (p is iocbv n && (n.iocf || n.iocc != 0 || n.ioca != ""))
            {
                w.WriteStartElement("NetLink");
                w.WriteAttributeString("Nr", p.ioca.LinkNr.ToString());
                w.WriteAttributeString("Dir", ((int)p.iocab).ToString());
                w.WriteAttributeString("Active", n.iocf ? "1" : "0");
                w.WriteAttributeString("Port", n.iocc.ToString());
                w.WriteAttributeString("Adapter", n.ioca);
                w.WriteEndElement();
            }
        w.WriteEndElement();
    }

    /// <summary>Writes and reads the settings of the interface's kind (the kinds that keep settings override them).</summary>
    internal virtual void SaveSettings(XmlWriter w) { }

    internal virtual void LoadSettings(XmlElement e) { }

    /// <summary>An interface of the class that keeps the settings of its kind (read and added interfaces alike).</summary>
    internal static iocarg OfKind(iocagx config, PhysId id, int inputs, int outputs)
    {
        // the HD (FobD), DA, DAQ box and iur interfaces, the CaptureCAM server, MELSEC, Modbus master, TwinCAT Xplorer, Sinumerik, ABB MMS, M1 Xplorer, Sigmatek, Logix Xplorer, AN-X, EGD, MQTT, EtherNet/IP, Raytek, DTBox UDP, PVI Xplorer, OPC client and S7 Xplorer interfaces and the FobF, L2B, FobSD and FobTDC PCI boards (iocarl) are read back as the kinds their settings pages show
        return id.InterfaceType == PcInterfaceType.HD || id.InterfaceType == PcInterfaceType.FobD ? new iocwr(config, id, inputs, outputs) // the FobD board, also under the readable interface group node's name FobD
            : id.InterfaceType == PcInterfaceType.DA ? new iocib(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.DAQC ? new iocacn(config, id, inputs, outputs) // the DAQ box
            : id.InterfaceType == PcInterfaceType.iur ? new iocxe(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Cam ? new iocabx(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.DGM200P ? new iocrr(config, id, inputs, outputs) // the DGM200P card
            : id.InterfaceType == PcInterfaceType.Melsec ? new iocajw(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.ModbusMaster ? new qualelia.Client.IoManager.ModbusMasterInterfaceData(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.TwinCATXplorer ? new qualelia.Client.IoManager.TwinCATXplorerProperties(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.SinamicsSinumerik ? new iocbmx(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Mms ? new iocll(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.M1Xplorer ? new Cm1xplnu(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Sigmatek ? new qualelia.Client.IoManager.Sigmatek.SigmatekOptions(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.LogixXplorer ? new qualelia.Client.IoManager.Logix.LogixRuntimeConfigData(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Anx ? new qualelia.Driver.AnxInterfaceConfig(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.CP1616 ? new CPNControllerCfgInfo(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Egd ? new qualelia.Client.IoManager.EGD.EGDIMConfig.EGDIMClient(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.FobF || id.InterfaceType == PcInterfaceType.L2B || id.InterfaceType == PcInterfaceType.FobSD || id.InterfaceType == PcInterfaceType.FobTDC ? new iocarl(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.QualeliaNetE || id.InterfaceType == PcInterfaceType.qualeliaNet ? new iocig(config, id, inputs, outputs) // the qualeliaNet(E) interface: its options, network adapters, debug channels and drift settings
            : id.InterfaceType == PcInterfaceType.FobPlusControl ? new CModuleFobPlusControl(config, id, inputs, outputs) // the FOB PlusControl board: bus, slot, interface (PCI express or FMC) and simulation
            : id.InterfaceType == PcInterfaceType.FobST || id.InterfaceType == PcInterfaceType.FobSTPlus || id.InterfaceType == PcInterfaceType.FobSTe ? new iocarl(config, id, inputs, outputs) // the FOB-SDe/TDCe PCI boards: bus, slot and interrupt mode, as their page (CFobSteBoard) reads them
            : id.InterfaceType == PcInterfaceType.Mqtt ? new MqttInterfaceConfig(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.EthernetIP ? new IOModuleConfig(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Raytek ? new qualelia.Client.IoManager.Raytek.RaytekInterface(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.MicroSigmaUdp ? new iocdu(config, id, inputs, outputs) // the MicroSigma UDP interface: its controller, ports, timeouts and address book
            : id.InterfaceType == PcInterfaceType.DTBoxUDP ? new qualelia.IoSettings.DTBoxNode(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.DTBoxReq ? new qualeliaIoConfig.DriverConfiguration(config, id, inputs, outputs) // the DTBox request interface: its driver settings
            : id.InterfaceType == PcInterfaceType.PVIXplorer ? new qualelia.Client.IoManager.PVIXplorerSettings(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.OpcUaClient ? new iocanf(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.OpcClient ? new OpcClientConfiguration(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.S7Analyzer ? new S7AnalyzerInterfaceConfig(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.ScanControl ? new ScanControlInterfaceData(config, id, inputs, outputs)
            : id.InterfaceType == PcInterfaceType.Email ? new iocto(config, id, inputs, outputs) // the e-mail interface: its accounts and message fields
            : id.InterfaceType == PcInterfaceType.Fox32Net ? new CFox32Device(config, id, inputs, outputs) // the fibre-optic device
            : id.InterfaceType == PcInterfaceType.XPact || id.InterfaceType == PcInterfaceType.XPactNetGeneric ? new iocbko(config, id, inputs, outputs) // the X-Pact database interface (the readable interface group node's XPactNetGeneric): its databases and logon
            : id.InterfaceType == PcInterfaceType.SqlDatabase ? new qualelia.Plugins.SqlDatabaseConfiguration(config, id, inputs, outputs) // the SQL database interface: its connections and options
            : id.InterfaceType == PcInterfaceType.Gcom ? new qualelia.Client.iocaaa(config, id, inputs, outputs) // the GCOM interface: its links' settings
            : id.InterfaceType == PcInterfaceType.HPCiRequest ? new iocabm(config, id, inputs, outputs) // the HPCi request interface: its request settings
            : id.InterfaceType == PcInterfaceType.XPAdvRequest ? new iocblo(config, id, inputs, outputs) // the X-Pact advanced request interface: its request settings
            : id.InterfaceType == PcInterfaceType.ReflMem ? new iocayb(config, id, inputs, outputs) // the reflective memory board: its memory, swap and offset modes, diagnostic offsets
            : id.InterfaceType == PcInterfaceType.SimadynRequest || id.InterfaceType == PcInterfaceType.TDCRequest ? new iocbcj(config, id, inputs, outputs) // the Simadyn D and TDC request interfaces: their connection settings and the channels of their links
            : id.InterfaceType == PcInterfaceType.RE ? new iocaxq(config, id, inputs, outputs) // the raw Ethernet interface: each link's use, address and network adapter
            : id.InterfaceType == PcInterfaceType.QualeliaNE ? new iocib(config, id, inputs, outputs) // the qualelia NE card: its mode and memory regions, as its page reads it
            : id.InterfaceType == PcInterfaceType.Mmc || id.InterfaceType == PcInterfaceType.MmcRequest ? new iocakh(config, id, inputs, outputs) // the MMC (request) interface: its MMC settings
            : id.InterfaceType == PcInterfaceType.Serial || id.InterfaceType == PcInterfaceType.ComPort ? new iocakz(config, id, inputs, outputs) // the serial and COM port interfaces: their Modbus COM ports and their settings, as the COM port link page (ComPortLinkControl) takes them
            : id.InterfaceType == PcInterfaceType.ROHM_Gocator ? new qualelia.Client.IoManager.Gocator.GocatorInterfaceSettings(config, id, inputs, outputs) // the Gocator interface: its clear and inaccessible data options
            : id.InterfaceType == PcInterfaceType.iec61850SVAnalyzer ? new iocis(config, id, inputs, outputs) // the IEC 61850 sampled-values analyzer interface, as its page reads it
            : id.InterfaceType == PcInterfaceType.LandScan ? new iocain(config, id, inputs, outputs) // the line-scanner interface: its clear and inaccessible scanners options
            : id.InterfaceType == PcInterfaceType.QualeliaCaptureHmi ? new iocacg(config, id, inputs, outputs) // the HMI data interface: its port and inaccessible channels option
            : id.InterfaceType == PcInterfaceType.QualeliaLogic ? new iocbfo(config, id, inputs, outputs) // the qualeliaLogic TCP/IP interface: its port
            : id.InterfaceType == PcInterfaceType.S7_Protocol || id.InterfaceType == PcInterfaceType.VIP || id.InterfaceType == PcInterfaceType.TDC ? new qualelia.Plugins.TcpIpInterfaceInfo(config, id, inputs, outputs) // the S7, VIP and TDC protocol interfaces: their port
            : id.InterfaceType == PcInterfaceType.GenUdp ? new qualelia.Drivers.CGenUdpInterface(config, id, inputs, outputs) // the generic UDP interface: its ports
            : id.InterfaceType == PcInterfaceType.Scramnet ? new qualelia.PciState(config, id, inputs, outputs) // the Scramnet card: its PCI location and swap mode
            : id.InterfaceType == PcInterfaceType.PcLink ? new qualelia.IoPcLinkManager(config, id, inputs, outputs) // the PcLink card: its firmware, drop number and drop depth
            : id.InterfaceType == PcInterfaceType.Modbus ? new qualelia.Hardware.ModbusCifX.ModbusCifXData(config, id, inputs, outputs) // the Modbus interface of a CIFX board: its network, answer, swap and sequence options
            : id.InterfaceType == PcInterfaceType.GenTcp ? new qualelia.ioConfigHandler.IOCGenericTCPInterfaceModule(config, id, inputs, outputs) // the generic TCP interface: its ports and send buffer size
            : id.InterfaceType == PcInterfaceType.TCNet ? new qualelia.Client.CIOManConfigTCNet(config, id, inputs, outputs) // the TCnet board interface: its board, scan settings and address book
            : id.InterfaceType == PcInterfaceType.Playback ? new csLORDERELDiagConfigItem(config, id, inputs, outputs) // the playback interface: its .dat file, logon, speed and time window
            : new iocarg(config, id, inputs, outputs);
    }

    internal static iocarg Load(XmlElement e, iocagx config)
    {
        PhysId id = new PhysId(uint.Parse(e.GetAttribute("PhysId")));
        iocarg itf = OfKind(config, id, iocagx.Int(e, "Inputs"), iocagx.Int(e, "Outputs"));
        itf.iogu = e.GetAttribute("InUse") != "0";
        itf.iocg = e.GetAttribute("Visible") != "0";
        itf.name = e.GetAttribute("Name");
        itf.LoadSettings(e);
        // the link point a link element names by its number and direction
        iocarf Point(XmlElement f) => itf.All().FirstOrDefault(p => p.ioca.LinkNr == iocagx.Int(f, "Nr") && (int)p.iocab == iocagx.Int(f, "Dir"));
        foreach (XmlElement f in e.SelectNodes("FibreLink"))
            if (Point(f) is iocwt link)
            {
                link.MirrorMode = (qualelia.FlexMirrorMode)iocagx.Int(f, "Mirror");
                link.ioep = f.GetAttribute("StartWithoutMaster") == "1";
                link.ioeo = iocagx.Int(f, "ReservedBandwidth");
            }
        foreach (XmlElement f in e.SelectNodes("SDLink"))
            if (Point(f) is ioczp link)
            {
                link.BgtName = f.GetAttribute("BgtName");
                link.OwnName = f.GetAttribute("OwnName");
                link.PartnerName = f.GetAttribute("PartnerName");
                link.SoftwareVersion = f.GetAttribute("SoftwareVersion");
                link.ioce = f.GetAttribute("AutoDisable") == "1";
                link.iocf = f.GetAttribute("BgtRestart") == "1";
                link.iocg = f.GetAttribute("LinkReconnect") == "1";
            }
        foreach (XmlElement f in e.SelectNodes("NetLink"))
            if (Point(f) is iocbv link)
            {
                link.iocf = f.GetAttribute("Active") == "1";
                link.iocc = iocagx.Int(f, "Port");
                link.ioca = f.GetAttribute("Adapter");
            }
        return itf;
    }
}
