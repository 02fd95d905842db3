using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;

// Modules, interfaces and settings of the configuration that the I/O manager's pages edit.

/// <summary>A module with an event book on its device: the book settings (iogx) and the device address (iogy).</summary>
public interface iocva
{
    EventbookConfig iogx { get; }
    string iogy { get; }
}

/// <summary>The event book of a device: read it (ioca), the maximum number of entries (iocd) and the book type (ioce).</summary>
public class EventbookConfig
{
    public bool ioca { get; set; }
    public int iocd { get; set; } = 1000;
    public EventbookType ioce { get; set; }
}

/// <summary>A PC interface in a PCI slot: the PCI bus number and the slot (ioee) it sits in.</summary>
public class iocarh : iocarg
{
    public iocarh(iocagx config, PhysId id, int inputs, int outputs, int busNr, int slotNr)
        : base(config, id, inputs, outputs)
    {
        BusNr = busNr;
        ioee = slotNr;
    }

    public int BusNr { get; set; }
    public int ioee { get; set; }
}

/// <summary>
/// The physical locations of the PC's boards: the devices found in each slot (iocl), whether
/// interfaces are numbered by location (ioci), whether the location is added to their names (iock),
/// and whether the board driver supports locations at all (iocm).
/// </summary>
public class iocbqk
{
    public CPhysicalDevice[] iocl { get; set; } = new CPhysicalDevice[0];
    public bool ioci { get; set; }
    public bool iock { get; set; }
    public bool iocm { get; set; }
}

/// <summary>An IEC 61850 sampled-values module: its mode and the network adapter it sends or receives on.</summary>
public class iocade : iocalv
{
    public Iec61850_SV_Mode Mode { get; set; }
    public Adapter NetworkAdapter { get; set; } = new Adapter();

    /// <summary>A network adapter: display name (ioca) and NDIS name (iocb, empty: none chosen).</summary>
    public class Adapter
    {
        public string ioca { get; set; } = "";
        public string iocb { get; set; } = "";
    }
}

/// <summary>
/// A debug signal of an Inspectra debug module: it shows a signal of another module by name;
/// iocf: that signal exists in the configuration.
/// </summary>
public class iocagn : iocbap
{
    public bool iocf { get; internal set; } = true;
}

/// <summary>The Inspectra debug module: its rows are debug signals (iocagn) referring to signals of other modules.</summary>
public class iocafn : iocagb
{
    /// <summary>A new debug module: its debug signals sit on its input link, as a new module's signals (iocagx.iocab).</summary>
    public iocafn()
    {
        Links = new[] { new iocals { ioca = this, iocc = iocahb.Input, iocag = new iocagn[0] } };
    }

    /// <summary>A fresh debug signal for the grid's new-item row (column-bound cells only), numbered after the last one.</summary>
    public object ioca(bool columnBound)
    {
        if (!columnBound)
            return null;
        int nr = 0;
        foreach (iocals link in Links)
            foreach (iocbao s in link.Signals)
                nr = System.Math.Max(nr, s.SignalNr + 1);
        return new iocagn { SignalNr = nr, Name = "" };
    }

    /// <summary>An edited debug signal is checked again: its name must be an active signal of another module.</summary>
    public void ioca(iocbao entry)
    {
        iocagn debug = entry as iocagn;
        if (debug == null)
            return;
        debug.iocf = false;
        if (string.IsNullOrEmpty(debug.Name) || iocc == null)
            return;
        foreach (iocalv module in iocc.ioccm)
            if (module != this)
                foreach (iocals link in module.Links)
                    if (link.Signals.Any(s => s.Active && s.Name == debug.Name))
                    {
                        debug.iocf = true;
                        return;
                    }
    }
}

/// <summary>An Inspectra orbit module (and, derived, a process condition module): its profile filled with the module's signals; iofp fills it again.</summary>
public class iocagd : iocagb
{
    public iocagd()
    {
        FilledProfile = new FilledInspectraProfile(this);
    }

    public FilledInspectraProfile FilledProfile { get; set; }

    /// <summary>
    /// Checks the filled profile against the configuration's profiles: a profile no longer held is
    /// replaced by the one of the same name (none when it was deleted); the diagnostics are reset.
    /// </summary>
    public void iofp()
    {
        iocjx profiles = iocc == null ? null : iocjx.Of(iocc);
        if (FilledProfile != null && FilledProfile.Profile != null && profiles != null)
        {
            ProfileBase current = FilledProfile.Profile;
            if (!profiles.ContainsProfile(current))
                FilledProfile.Profile = profiles.GetProfile(current.ProfileName, current.ProfileType);
        }
        iocl();
    }
}

/// <summary>
/// The Inspectra profiles of a configuration and the Inspectra modules (ioca()) that use them;
/// protection comes from the configuration.
/// </summary>
public class iocjx : ProfileManagerBase
{
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<iocagx, iocjx> managers =
        new System.Runtime.CompilerServices.ConditionalWeakTable<iocagx, iocjx>();
    private readonly iocagx config;

    public iocjx(iocagx config) : base(config)
    {
        this.config = config;
        if (config != null)
        {
            managers.Remove(config);
            managers.Add(config, this);
        }
    }

    /// <summary>The profile manager made last for the configuration, or null.</summary>
    internal static iocjx Of(iocagx config)
    {
        iocjx manager;
        return managers.TryGetValue(config, out manager) ? manager : null;
    }

    public override CProtectionScheme GetProtectionScheme(ProfileBase profile)
    {
        return config == null ? null : config.GetProtectionScheme(profile);
    }

    /// <summary>The Inspectra modules of the configuration, taken now (later changes do not alter the list).</summary>
    public IEnumerable<iocagb> ioca()
    {
        return config == null ? new List<iocagb>() : config.ioccm.OfType<iocagb>().ToList();
    }

    /// <summary>The modules whose filled profile uses the profile.</summary>
    public List<iocalv> ioca(ProfileBase profile)
    {
        return ioca().OfType<iocagd>().Where(m => m.FilledProfile != null && m.FilledProfile.Profile == profile).Cast<iocalv>().ToList();
    }
}

/// <summary>An MQTT link (ModuleType.Mqtt): its connector settings (ioce); iocdq gives the settings as they are now, with the client id.</summary>
public class iocmf : qualelia.Plugins.CMqttModule, ICertificateInfoDisplayNode
{
    public iocmf()
    {
        ioce = new CMqttConnectorSettings(this);
    }

    /// <summary>A new MQTT module of the configuration (null: of none yet).</summary>
    public iocmf(iocagx config) : this()
    {
        iocc = config;
    }

    /// <summary>The connector settings are an element of the module's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteStartElement("MqttSettings");
        ioce.SaveToXml(w, true);
        w.WriteEndElement();
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (e["MqttSettings"] != null)
            ioce.LoadFromXml(e["MqttSettings"], true, false);
    }

    public new CMqttConnectorSettings ioce { get; set; }
    public CMqttConnectorSettings iocdq { get { return ioce; } }
}

/// <summary>A PVI I/O list (ModuleType.PVIXplorer): its PVI manager connection (ioca) and its name as the connection test reports it (iocb).</summary>
public class iocaxh : iocalv
{
    public new CPVIConfig ioca { get; set; } = new CPVIConfig();
    public new string iocb { get { return Name; } }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ManagerRemote", ioca.IsPVIManagerRemote ? "1" : "0");
        w.WriteAttributeString("ManagerAddress", ioca.PVIManagerAddress);
        w.WriteAttributeString("ManagerPort", ioca.PVIManagerPort.ToString());
        w.WriteAttributeString("Line", ((int)ioca.Line).ToString());
        w.WriteAttributeString("CpuAddress", ioca.CpuAddress);
        w.WriteAttributeString("CpuPort", ioca.CpuPort.ToString());
        w.WriteAttributeString("SourceAddress", ioca.SourceAddress.ToString());
        w.WriteAttributeString("ConnectTimeout", ioca.ConnectTimeout.ToString());
        w.WriteAttributeString("LineParams", ioca.CustomLineParamString);
        w.WriteAttributeString("DeviceParams", ioca.CustomDeviceParamString);
        w.WriteAttributeString("CpuParams", ioca.CustomCpuParamString);
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca.IsPVIManagerRemote = e.GetAttribute("ManagerRemote") == "1";
        ioca.PVIManagerAddress = e.GetAttribute("ManagerAddress");
        ioca.PVIManagerPort = iocagx.Int(e, "ManagerPort");
        ioca.Line = (PVILine)iocagx.Int(e, "Line");
        ioca.CpuAddress = e.GetAttribute("CpuAddress");
        ioca.CpuPort = iocagx.Int(e, "CpuPort");
        ioca.SourceAddress = iocagx.Int(e, "SourceAddress");
        ioca.ConnectTimeout = iocagx.Int(e, "ConnectTimeout");
        ioca.CustomLineParamString = e.GetAttribute("LineParams");
        ioca.CustomDeviceParamString = e.GetAttribute("DeviceParams");
        ioca.CustomCpuParamString = e.GetAttribute("CpuParams");
    }
}

/// <summary>A port of a FLEX device (3DMS HC16): UseFlexProtocol: the links speak the FLEX protocol.</summary>
public class iocbbq : iocapb
{
    public bool UseFlexProtocol { get; set; }
}

/// <summary>A module object of a Profibus (L2B) slot; an empty one is shown with the L2B placeholder.</summary>
public class iocaif : iocalv { }

/// <summary>A TCP/IP DIG512 module: 32 connectors of 16 digital signals; EditedConnectors: the connectors being edited.</summary>
public partial class iocalg : iocalv
{
    private CS7Dig512Connector[] connectors;

    public object EditedConnectors()
    {
        if (connectors == null)
        {
            connectors = new CS7Dig512Connector[32];
            for (int i = 0; i < connectors.Length; i++)
            {
                IoSignalBase[] bits = new IoSignalBase[16];
                for (int b = 0; b < bits.Length; b++)
                    bits[b] = new S7InputSignal();
                connectors[i] = new CS7Dig512Connector(bits) { Name = "DIG" + (i + 1) };
            }
        }
        return connectors;
    }
}

/// <summary>A drive reached through a PC/CP access point (Sinamics): its S7 connection parameters (ioce).</summary>
public class iocbdn : iocalv
{
    public new CS7PCCPConfig ioce { get; set; } = new CS7PCCPConfig(false, S7CPUType.S7_300_400);

    /// <summary>The connection under the name the Sinumerik connection page reads it by.</summary>
    public CS7PCCPConfig SinumerikConfig { get { return ioce; } set { ioce = value; } }
}

/// <summary>A channel slot of a device: a link whose owner (iocb) is the device holding the channel.</summary>
public class ioczz : iocals
{
    public new iocahf iocb { get; set; }
}
