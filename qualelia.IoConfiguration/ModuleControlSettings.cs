using System.Collections.Generic;

// Module kinds of the configuration: the settings their module controls edit beyond iocalv's.

/// <summary>A Wago terminal bus coupler; EcoMode offers the reduced terminal set.</summary>
public partial class iocbkb : iocbgr
{
    public bool EcoMode { get; set; }
}

/// <summary>A module of a redundant bus master: the bus (0/1) it sits on and its master (ioed).</summary>
public class iocsa : iocalv
{
    public int BusNr { get; set; }
    public iocsd ioed { get; set; }
}

/// <summary>A bus master that holds slave modules (iodr).</summary>
public class iocsd : iocalv, iocahf
{
    public List<iocalv> iodr { get; } = new List<iocalv>();
    /// <summary>The texts the DP inspector gives the slaves of bus 0 (iocc) and bus 1 (iocd), by station address.</summary>
    public new string[] iocc { get; } = new string[128];
    public new string[] iocd { get; } = new string[128];
    public virtual bool iocci(iocalv module) { return SubModules.Add(this, iodr, module); }
    public virtual bool ioccj(iocalv module) { return SubModules.Remove(this, iodr, module); }
}

/// <summary>A redundant bus master: with RedundancyMode its slaves are on both buses.</summary>
public class iocry : iocsd
{
    public bool RedundancyMode { get; set; }
}

/// <summary>A module that reads its symbols from an address book (AdbName).</summary>
public class ioccj : iocalv
{
    public string AdbName { get; set; } = "";
}

public class iocbdp : iocbdn
{
    public string AdbName { get; set; } = "";
}

/// <summary>A network device at an IP address; iodf: reached through the server (proxy), iodg: online.</summary>
public class iocvq : iocalv
{
    public string IpAddress { get; set; } = "";
    public bool iodf { get; set; }
    public bool iodg { get; set; }
}

/// <summary>A PQU device found on the network: its MAC address and the local adapter it was found on.</summary>
public class iocvr : iocvq
{
    public string MacAddress { get; set; } = "";
    public string LocalAdapterId { get; set; } = "";
}

/// <summary>An EtherNet/IP device (ModuleType.ENIPDevice): its address, kept as an attribute of the module's element.</summary>
public class iocem : iocalv
{
    public string IpAddress { get; set; } = "";

    internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("IpAddress", IpAddress ?? "");

    internal override void LoadSettings(System.Xml.XmlElement e) => IpAddress = e.GetAttribute("IpAddress");
}

/// <summary>An analog input module with its input range.</summary>
public class iocyd : iocalv
{
    public double RangeMin { get; set; } = -10;
    public double RangeMax { get; set; } = 10;
}

/// <summary>A controller module whose signals may be addressed dynamically (by symbol at run time).</summary>
public class iocbmv : iocalv
{
    public bool DynamicAddressing { get; set; }
}

/// <summary>A module at an index of its device (the order its device reads it in).</summary>
public class iocbft : iocalv
{
    public int ModuleIndex { get; set; }
}

/// <summary>A device with its own id on the bus (unique among the devices).</summary>
public class iocik : iocalv
{
    public ushort OwnId { get; set; }
}

/// <summary>A device linked to another module (LinkedModuleNr, -1: none).</summary>
public class iocij : iocalv
{
    public int LinkedModuleNr { get; set; } = -1;
}

/// <summary>A module that can make signal groups from its symbols (GenerateGroups); ioclv: its symbols changed and the view must be refreshed.</summary>
public class ioczg : iocalv
{
    public bool GenerateGroups { get; set; }
    public bool ioclv { get; set; }
}

/// <summary>A module whose signals come from a named profile (empty: none).</summary>
public class iocnk : iocalv
{
    public string ProfileName { get; set; } = "";
}

/// <summary>A bus device at an id (ioca) and a slot of its device.</summary>
public class ioclh : iocalv
{
    public int ioca { get; set; }
    public int DeviceSlot { get; set; }
}

/// <summary>A free position (ioce) of a module that holds sub-modules, offered in the tree to add one.</summary>
public class iocgd
{
    public iocgd(iocalv module, int position)
    {
        iocb = module;
        ioce = position;
    }

    public iocalv iocb { get; private set; }
    public int ioce { get; private set; }
}

/// <summary>Timeouts of a link protocol, in milliseconds: buildup (iocd), life acknowledge interval (ioce) and break (iocf), lost time of a frame (iocg), wait for retry (iocj) and total (iock).</summary>
public class iocbnk
{
    public uint iocd { get; set; }
    public uint ioce { get; set; }
    public uint iocf { get; set; }
    public uint iocg { get; set; }
    public uint iocj { get; set; }
    public uint iock { get; set; }
}

/// <summary>Buffer settings of an SQL archive: the queue size (iocc) and ioca, cleared whenever the settings are applied.</summary>
public class iocbml : qualelia.Server.Archiver.ArchiverBufferConfiguration
{
    public bool ioca { get; set; }
    public int iocc { get; set; }
}

/// <summary>A network interface of the configuration with its port number (ioca; the qualeliaLogic interface's page resets it to 40002).</summary>
public class iocbfo : iocarg
{
    public iocbfo(iocagx config, qualelia.IoConfiguration.PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new int ioca { get; set; } = 40002;

    /// <summary>The port as an attribute of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("Port", ioca.ToString());

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (int.TryParse(e.GetAttribute("Port"), out int port))
            ioca = port;
    }
}

/// <summary>A device that holds client modules (iodr), e.g. a network client.</summary>
public class iocqg : iocaoz
{
    /// <summary>The texts the DP inspector gives the slaves of bus 0 (iocc) and bus 1 (iocd), by station address.</summary>
    public new string[] iocc { get; } = new string[128];
    public new string[] iocd { get; } = new string[128];
}

/// <summary>A client module at a position (ioee) of its device.</summary>
public class iocfx : iocalv
{
    public int ioee { get; set; }
}

/// <summary>A resource module of a controller's memory (see iocdr).</summary>
public class iocdp : iocalv { }

// Module kinds the callers only tell apart by type.
public class iocsh : iocalv { }
public class iocqm : iocalv { }
public class iocbjb : iocalv { }
public class iocbgb : iocalv { }
public class iocbfu : iocalv { }
public class iocbco : iocalv { }

/// <summary>
/// A DP/L2B S7 request module (ModuleType.DeviceRequest): it requests S7 data through the slave SlaveNr on bus BusNr
/// of the DP device IoEd, all kept as attributes of the module's element.
/// </summary>
public class ioctb : iocalv
{
    public int BusNr { get; set; }
    public int SlaveNr { get; set; }
    public iocvq IoEd { get; } = new iocvq();

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("BusNr", BusNr.ToString());
        w.WriteAttributeString("SlaveNr", SlaveNr.ToString());
        w.WriteAttributeString("IpAddress", IoEd.IpAddress ?? "");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        BusNr = int.TryParse(e.GetAttribute("BusNr"), out int bus) ? bus : 0;
        SlaveNr = int.TryParse(e.GetAttribute("SlaveNr"), out int slave) ? slave : 0;
        IoEd.IpAddress = e.GetAttribute("IpAddress");
    }
}

/// <summary>A module that reads a memory resource (iocb) of an IKS controller.</summary>
public partial class iocdr : iocdp
{
    public iocdz iocb { get; set; }
}

/// <summary>The diagnostic module of an IKS controller.</summary>
public class iocdq : iocdr { }
