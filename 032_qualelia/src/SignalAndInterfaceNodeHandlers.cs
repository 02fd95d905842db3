using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>Handler of a signal group node (item: iocaaw); a group may be dragged unless it is fixed (ioco).</summary>
public class iomoo : iomls
{
    public iomoo(iomie manager, iocaaw group) : base(manager, group)
    {
    }

    public override bool iomz
    {
        get { return this.iomb is iocaaw group && !group.ioco; }
    }
}

/// <summary>Handler of a signal node inside a group (item: iocbao); signals may be dragged between groups.</summary>
public class iomop : iomls
{
    public iomop(iomie manager, iocbao signal) : base(manager, signal)
    {
    }

    public override bool iomz
    {
        get { return true; }
    }
}

/// <summary>Handler of an interface chain node (item: iocix) of the interface view.</summary>
public class iomqx : iomls
{
    public iomqx(iomie manager, iocix chain) : base(manager, chain)
    {
    }
}

/// <summary>Handler of a protocol holder node (item: iociu) of the interface view; its chains hang below it.</summary>
public class iomqh : iomls
{
    public iomqh(iomie manager, iociu holder) : base(manager, holder)
    {
    }
}

/// <summary>Handler of a fieldbus group node (item: iocarg) that can be hidden or emptied from its menu.</summary>
public class iommd : iomls
{
    public iommd(iomie manager, iocarg fieldbus) : base(manager, fieldbus)
    {
    }

    /// <summary>The S7 address book page (iomadq) edits the whole configuration's address books.</summary>
    public override object iopa()
    {
        iocarg group = this.iomb as iocarg;
        if (group != null && group.iokf == PcInterfaceType.Ethernet_61850_Server)
            return group.ioca; // the IEC 61850 server page edits the configuration's server
        if (group != null && group.iokf == PcInterfaceType.Sinamics)
            return new IoRoot(group.ioca); // the Sinamics page edits the configuration's Sinamics options
        if (group != null && group.iokf == PcInterfaceType.Simotion)
            return new CSinamicsXplorerDriverConfig(group.ioca); // so does the Simotion page, under its own names
        if (group != null && group.iokf == PcInterfaceType.CodesysAnalyzer)
            return new IOConfigurationPageData(group.ioca); // the Codesys analyzer page edits the configuration's Codesys options
        // so do the S7 address books and the IEC 61850 analyzer page, whose options are the configuration's
        return group != null && (group.iokf == PcInterfaceType.interfaceSimatic || group.iokf == PcInterfaceType.iec61850Analyzer) ? group.ioca : base.iopa();
    }

    /// <summary>The IEC 61850 server interface's state: its licence (its node handler's).</summary>
    public override iomx iopf()
    {
        iocarg group = this.iomb as iocarg;
        return group != null && group.iokf == PcInterfaceType.Ethernet_61850_Server
            ? new qualelia.Client.IoManager.Iec61850ServerNodeHandler(this.avj, group.ioca).GetState() : base.iopf();
    }

    /// <summary>The page of the group's interface type, made once and kept under the type's key.</summary>
    public override Control iopc()
    {
        Type type;
        switch ((this.iomb as iocarg)?.iokf)
        {
            case PcInterfaceType.Melsec: type = typeof(qualelia.Client.IoManager.Melsec.MelsecInterfaceControl); break;
            case PcInterfaceType.ModbusMaster: type = typeof(qualelia.Client.IoManager.ModbusMaster.ModbusMasterInterfaceControl); break;
            case PcInterfaceType.TwinCATXplorer: type = typeof(qualelia.Client.IoManager.TwinCAT.TwinCATXplorerInterfaceControl); break;
            case PcInterfaceType.SinamicsSinumerik: type = typeof(qualelia.Client.IoManager.SinumerikInterfaceControl); break;
            case PcInterfaceType.Mms: type = typeof(qualelia.Client.IoManager.iomaoa); break;
            case PcInterfaceType.Virtual: type = typeof(qualelia.Client.VirtualInterfaceControl); break;
            case PcInterfaceType.M1Xplorer: type = typeof(qualelia.Client.IoManager.BachmannM1.M1XplorerInterfaceControl); break;
            case PcInterfaceType.Sigmatek: type = typeof(qualelia.Client.IoManager.Gui.SigmatekInterfaceControl); break;
            case PcInterfaceType.LogixXplorer: type = typeof(qualelia.Client.LogixXplorerInterfaceControl); break;
            case PcInterfaceType.iec61850Analyzer: type = typeof(qualelia.Client.IoManager.IEC61850.Iec61850InterfaceControl); break;
            case PcInterfaceType.Anx: type = typeof(qualelia.Client.AnxInterfaceControl); break;
            case PcInterfaceType.CP1616: type = typeof(qualelia.Profinet.CP1616InterfaceControl); break; // the PROFINET controller card's status, IO devices, board data and memory (the readable interface group node's CP1616 page)
            case PcInterfaceType.Egd: type = typeof(qualelia.Client.EgdInterfaceControl); break;
            case PcInterfaceType.Mqtt: type = typeof(qualelia.Plugins.MqttInterfaceControl); break;
            case PcInterfaceType.EthernetIP: type = typeof(qualelia.Client.IoManager.EthernetIPInterfaceControl); break;
            case PcInterfaceType.Raytek: type = typeof(qualelia.Client.IoManager.Raytek.RaytekInterfaceControl); break;
            case PcInterfaceType.DTBoxUDP: type = typeof(qualelia.Client.IoManager.DTBoxUdpInterfaceControl); break;
            case PcInterfaceType.MicroSigmaUdp: type = typeof(qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP.MicroSigmaUdpInterfaceControl); break; // the MicroSigma UDP interface's controller, ports, address book and connections
            case PcInterfaceType.DTBoxReq: type = typeof(qualelia.Client.IoManager.DTBoxReqInterfaceControl); break; // the DTBox request driver's settings and its connections' counters
            case PcInterfaceType.Sinamics: type = typeof(qualelia.Client.IoManager.SinamicsInterfaceControl); break;
            case PcInterfaceType.Simotion: type = typeof(qualelia.IoConfiguration.Gui.SimotionInterfaceControl); break;
            case PcInterfaceType.CodesysAnalyzer: type = typeof(qualelia.CodesysAnalyzerInterfaceControl); break;
            case PcInterfaceType.Playback: type = typeof(qualelia.Client.PlaybackInterfaceControl); break; // the playback interface's .dat file, logon, speed and time window, with the file's signals and a preview (the readable interface group node's PlaybackInterfaceControl)
            case PcInterfaceType.PVIXplorer: type = typeof(qualelia.Client.IoManager.PVIXplorerInterfaceControl); break;
            case PcInterfaceType.TCNet: type = typeof(qualelia.Client.TCNetInterfaceConfigurationControl); break; // the TCnet board's scan settings, address book, stations and blocks (the readable interface group node's TCNetInterfaceControl)
            case PcInterfaceType.OpcClient:
                {
                    // the page is made for one direction: interface number 1 is the output one, as the page's reset addresses it
                    bool output = ((iocarg)this.iomb).iocb.InterfaceNr == 1;
                    string key = output ? "OpcClientInterfaceControl_Output" : "OpcClientInterfaceControl";
                    Control opc = this.avj.iomt[key] as Control;
                    if (opc == null)
                        this.avj.iomt[key] = opc = new qualelia.Controls.OpcClientInterfaceControl(output);
                    return opc;
                }
            case PcInterfaceType.OpcUaClient:
                {
                    // the OPC UA client page, made for one direction as the OPC client page is
                    bool output = ((iocarg)this.iomb).iocb.InterfaceNr == 1;
                    string key = output ? "OpcUaClientInterfaceControl_Output" : "OpcUaClientInterfaceControl";
                    Control opcUa = this.avj.iomt[key] as Control;
                    if (opcUa == null)
                        this.avj.iomt[key] = opcUa = new iomanl(output);
                    return opcUa;
                }
            case PcInterfaceType.FobF: type = typeof(iomiy); break; // the board page (as the first commit's interface node iommf shows it), with its firmware dialog
            case PcInterfaceType.L2B: type = typeof(iomjw); break; // the L2B board page (the L2B interface group's board control), on the FobF page's base
            case PcInterfaceType.FobSD: type = typeof(iomjf); break; // the FOB-SD PCI board page (FOBSD-PCI_Configurator.template.cs), on the FobF page's base
            case PcInterfaceType.FobTDC: type = typeof(jallaNex.iomji); break; // the FOB-TDC PCI board page (its picture FOBTDC-PCI.png, the FOBSD page's LED layout), on the FobF page's base
            case PcInterfaceType.FobST:
            case PcInterfaceType.FobSTPlus:
            case PcInterfaceType.FobSTe: type = typeof(qualelia.Controls.FobSTeInterfaceControl); break; // the FOB-SDe/TDCe board page: PCI data, interrupt mode, in use, firmware, memory (the readable interface group node's FobST/FobSTPlus page; its picture names FobSTe boards)
            case PcInterfaceType.FobPlusControl: type = typeof(qualelia.Managers.FobPlusControlInterfaceControl); break; // the FOB PlusControl board page: PCI data, interface, in use, simulation, firmware, memory (the readable interface group node's FobPlusControl page)
            case PcInterfaceType.QualeliaNetE: type = typeof(qualelia.Utility.iomaqr); break; // the qualeliaNetE interface page (its Name qualeliaNetEInterfaceControl, the readable interface group node's QualeliaNetE page): options, connections, device discovery, debug
            case PcInterfaceType.Jami: type = typeof(qualelia.Devices.JAMI.Gui.JamiInterfaceControl); break; // the JAMI interface's station list, scan block list and memory (the readable interface group node's JamiInterfaceControl)
            case PcInterfaceType.HD:
            case PcInterfaceType.FobD: type = typeof(iomaij); break; // the FobD board page (its board an iocwr): PCI data, interrupt mode, diagnostics, DAQ device settings
            case PcInterfaceType.DAQC: type = typeof(iomagi); break; // the DAQ box page (its board an iocacn): LED sources, diagnostics, network settings
            case PcInterfaceType.DGM200P: type = typeof(qualelia.Client.iomis); break; // the card's diagnostic page
            case PcInterfaceType.DGM200E: type = typeof(qualelia.Client.IoManager.DGM200EInterfaceControl); break; // the state of the DGM200E interface's links: network adapter, its state, packets received and sent (the readable interface group node's DGM200E page)
            case PcInterfaceType.S7Analyzer: type = typeof(S7AnalyzerInterfaceControl); break;
            case PcInterfaceType.ScanControl: type = typeof(qualelia.Client.IoManager.UCScanControlInterface); break;
            case PcInterfaceType.Email: type = typeof(iomajf); break; // the e-mail interface's accounts and message fields
            case PcInterfaceType.Audio: type = typeof(iomalz); break; // the audio interface's device diagnostics (its Name AudioInterfaceControl, the key the readable interface group node caches it under)
            case PcInterfaceType.XPact:
            case PcInterfaceType.XPactNetGeneric: type = typeof(iomty); break; // the X-Pact database interface's databases and logon
            case PcInterfaceType.TextInterface: type = typeof(qualelia.Plugins.DataInterfaceControl); break; // the text interface's connections and their state
            case PcInterfaceType.SqlDatabase: type = typeof(qualelia.Plugins.SqlDatabaseInterfaceControl); break; // the SQL database interface's connections, options and SQL statistics
            case PcInterfaceType.Gcom: type = typeof(GcomInterfaceControl); break; // the GCOM interface's link settings (a link tab GcomLinkTab per link), cached under that name as the interface group node of the readable tree does
            case PcInterfaceType.HPCiRequest: type = typeof(iomvs); break; // the HPCi request interface's address book, request settings and CPU status
            case PcInterfaceType.XPAdvRequest: type = typeof(iomto); break; // the X-Pact advanced request interface's address book, request settings and CPU status
            case PcInterfaceType.ReflMem: type = typeof(iomla); break; // the reflective memory board's settings, diagnosis and memory
            case PcInterfaceType.RE: type = typeof(iomuz); break; // the raw Ethernet interface's links (use, address, network adapter), a tab each
            case PcInterfaceType.Debug: type = typeof(DebugInterfaceControl); break; // the debug interface's memory in the hex viewer
            case PcInterfaceType.QualeliaNE: type = typeof(iomaqw); break; // the NE card's use and its memory regions in the hex viewer
            case PcInterfaceType.SimadynRequest:
            case PcInterfaceType.TDCRequest:
                {
                    // the request interface page in its Simadyn (not SD) or TDC variant (TDCConnectionsControl: TDC captions, the
                    // TDC address books, no channel detection, the TDC log), cached under the variant's name as the readable interface group node does
                    bool tdc = ((iocarg)this.iomb).iokf == PcInterfaceType.TDCRequest;
                    string key = tdc ? "TDCRequestControl" : "SimadynRequestControl";
                    Control request = this.avj.iomt[key] as Control;
                    if (request == null)
                        this.avj.iomt[key] = request = tdc ? new qualelia.Client.IoManager.Controls.TDCConnectionsControl() : new iomut(false);
                    return request;
                }
            case PcInterfaceType.MmcRequest: type = typeof(qualelia.Client.iomwr); break; // the MMC request interface's settings, VE programs and CPU/blade/VE diagnostics
            case PcInterfaceType.GenTcp: type = typeof(qualelia.IOManager.Controls.GenTcpInterfaceControl); break; // the generic TCP interface's ports, send buffer and connections, cached under that name as the readable interface group node does
            case PcInterfaceType.Modbus: type = typeof(qualelia.Hardware.ModbusInterfaceControl); break; // the Modbus (CIFX board) interface's network, answer, swap and sequence options and its slaves
            case PcInterfaceType.PcLink: type = typeof(qualelia.PcLinkInterfaceControl); break; // the PcLink card's drops, firmware and statistics, its drops' registers and its memory
            case PcInterfaceType.Scramnet: type = typeof(qualelia.DiagnosticPages.ScramnetInterfaceControl); break; // the Scramnet card's PCI data, swap mode, node state and memory
            case PcInterfaceType.GenUdp: type = typeof(qualelia.Client.GenUdpInterfaceControl); break; // the generic UDP interface's ports, connections and memory
            case PcInterfaceType.GenTcpOutput: type = typeof(GenTcpOutputInterfaceControl); break; // the generic TCP output interface's connections
            case PcInterfaceType.QualeliaLogic: type = typeof(qualeliaLogic.iomjo); break; // the qualeliaLogic TCP/IP interface's port and connections (the readable interface group node's QualeliaLogicInterfaceControl)
            case PcInterfaceType.S7_Protocol:
            case PcInterfaceType.VIP:
            case PcInterfaceType.TDC: type = typeof(qualelia.Plugins.S7TcpIpInterfaceControl); break; // the S7, VIP and TDC protocol interfaces' port (reset to the protocol's default), firewall exceptions, TCP/UDP open state and connections
            case PcInterfaceType.QualeliaCaptureHmi: type = typeof(iomyf); break; // the HMI data interface's port, inaccessible channels option and connections (the readable interface group node's QualeliaCaptureHmiInterfaceControl)
            case PcInterfaceType.LandScan: type = typeof(iomabk); break; // the line-scanner interface's options and its scanners (the readable interface group node's LandScanInterfaceControl)
            case PcInterfaceType.iec61850SVAnalyzer: type = typeof(Iec61850SVInterfaceControl); break; // the sampled-values connections' diagnostics (the readable interface group node's Iec61850SVInterfaceControl)
            case PcInterfaceType.ROHM_Gocator: type = typeof(GocatorInterfaceControl); break; // the Gocator interface's options and its connections (the readable interface group node's GocatorInterfaceControl)
            case PcInterfaceType.Pcmcia: type = typeof(qualelia.PcmciaInterfaceControl); break; // the PCMCIA card's serial data, state, counters and memory (the readable interface group node's PcmciaInterfaceControl)
            case PcInterfaceType.Serial: type = typeof(iomuy); break; // the serial interface: adds a Modbus COM port (the readable interface group node's SerialInterfaceControl)
            case PcInterfaceType.Cam: type = typeof(iomagn); break;
            case PcInterfaceType.interfaceSimatic: type = typeof(iomadq); break;
            case PcInterfaceType.Ethernet_61850_Server: return new qualelia.Client.IoManager.Iec61850ServerNodeHandler(this.avj, ((iocarg)this.iomb).ioca).GetControl();
            default: return base.iopc();
        }
        Control control = this.avj.iomt[type.Name] as Control;
        if (control == null)
        {
            control = (Control)Activator.CreateInstance(type);
            this.avj.iomt[type.Name] = control;
        }
        return control;
    }
}

/// <summary>
/// Handler of a sub-module node (item: iocxx); it shows the device that owns the sub-module's link,
/// so entries dropped on it are checked against that device.
/// </summary>
public class iomms : iomls
{
    public iomms(iomie manager, iocxx subModule) : base(manager, subModule)
    {
    }

    public override object iomx
    {
        get { return (this.iomb as iocxx)?.Link?.ioca; }
    }
}

/// <summary>
/// Handler of a linked module's node. ioma() is called after the module's settings dialog was
/// accepted: the shared settings panel reloads the (changed) item. It hides the inherited item
/// property ioma, which callers of this class don't use.
/// </summary>
public class iompr : iomls
{
    public iompr(iomie manager, object item) : base(manager, item)
    {
    }

    public new void ioma()
    {
        if (this.iopc() is iomid panel)
            panel.iomax(this.iopa(), null);
    }
}

/// <summary>A free slot (iomb) of a module (ioma) that a node offers for inserting a module.</summary>
public class iomhv
{
    public iomhv(iocalv module, int slot)
    {
        this.ioma = module;
        this.iomb = slot;
    }

    public iocalv ioma { get; private set; }

    public int iomb { get; private set; }
}

/// <summary>
/// A module link on a ring position of a measurement module (ioma: the iocgl): its position (iocaa),
/// image (iomb: the linked module's image) and the links that belong to it (iocac).
/// </summary>
public class iomaoi
{
    public iomaoi(iocgl moduleLink)
    {
        this.ioma = moduleLink;
    }

    public iocgl ioma { get; private set; }

    public int iocaa
    {
        get { return this.ioma.iocaa; }
    }

    public int iomb
    {
        get { return (this.ioma.iocq as iocals)?.ioca?.iocv ?? 0; }
    }

    public IEnumerable<iocals> iocac
    {
        get
        {
            if (this.ioma.iocq is iocals link)
                return new[] { link };
            return this.ioma.iocq as IEnumerable<iocals> ?? new iocals[0];
        }
    }
}
