using System.Collections.Generic;
using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

/// <summary>
/// The spectrum (harmonics) sub-module of a PQU unit. ioca: whether a channel function has an
/// order among the spectrum's channels; a user function takes the voltage (iocxd) or current
/// (iocxc) order.
/// </summary>
public class iocawo : iocawm
{
    public const int iocxd = 0;
    public const int iocxc = 1;

    public static bool ioca(PQUAnalogSignalFunction function)
    {
        return function == PQUAnalogSignalFunction.U || function == PQUAnalogSignalFunction.Ampl
            || function == PQUAnalogSignalFunction.Amplitude || function == PQUAnalogSignalFunction.User
            || function == PQUAnalogSignalFunction.HarmonicsVoltageRelative || function == PQUAnalogSignalFunction.HarmonicsCurrentRelative;
    }
}

/// <summary>
/// A PQU computing module fed by input modules of its unit (iocb). ioca(channel) finds the input
/// module a channel is taken from; ioca(input, channel, old, new) renames the linked channels of
/// that input. Hides iocawm's ioca/iocb; callers cast to reach those.
/// </summary>
public class iocath : iocawm
{
    public new List<iocawm> iocb { get; } = new List<iocawm>();

    public iocawm ioca(object channel)
    {
        foreach (iocawm m in iocb)
            foreach (iocbao c in m.iocl(iocahb.All, true))
                if (Equals(c, channel) || Equals(c.Name, channel))
                    return m;
        return null;
    }

    public void ioca(iocawm input, object channel, string oldName, string newName)
    {
        if (input == null || oldName == newName)
            return;
        foreach (iocbao c in iocl(iocahb.All, true))
            if (c.Name == oldName)
                c.Name = newName;
    }
}

/// <summary>A capture (camera) module: the capture server's host (iocnj), port (iocnk) and its preview settings (iocnl).</summary>
public class iocach : iocalv
{
    public string iocnj { get; set; } = "localhost";
    public int iocnk { get; set; }
    public iocaci iocnl { get; set; } = new iocaci();

    /// <summary>The capture server's host and port and what it records, as the properties panel names them.</summary>
    public string HostToConnectto { get { return iocnj; } set { iocnj = value; } }
    public int HostPort { get { return iocnk; } set { iocnk = value; } }
    public iocaci CaptureParameters { get { return iocnl; } }
}

/// <summary>
/// What a capture module records: the screen region (empty: the whole screen) of monitor MonitorIndex
/// (0-based), in capture Mode at Fps frames per second, into files of FileTime length in FilePath
/// (written with FileUserName/FilePassword), at most Quota bytes.
/// </summary>
public class iocaci
{
    public System.Drawing.Rectangle ScreenRegion { get; set; }
    public string FilePath { get; set; } = "";
    public string FileUserName { get; set; } = "";
    public string FilePassword { get; set; } = "";
    public long Quota { get; set; } = 10L * 1024 * 1024 * 1024;
    public System.TimeSpan FileTime { get; set; } = System.TimeSpan.FromMinutes(10);
    public qualelia.Capture.CaptureMode Mode { get; set; }
    public int Fps { get; set; } = 5;
    public int MonitorIndex { get; set; }
}

/// <summary>An Inspectra (Orbit) module; iocl resets its diagnostics.</summary>
public partial class iocagb : iocalv
{
    public virtual void iocl() { }

    /// <summary>Per linked module (its number), the markers of this module whose values that module takes as its offset.</summary>
    [System.ComponentModel.Browsable(false)]
    public Dictionary<int, List<cytaRio.Shared.Inspectra.CInspectraMarker>> MarkersForOffset { get; } = new Dictionary<int, List<cytaRio.Shared.Inspectra.CInspectraMarker>>();
}

/// <summary>
/// A module in a slot of its device: the slot (ioee; on a FLEX device 0..4 are its connectors X1..X5, 101, 150 and 201..210
/// lie beyond them) and its address (ioef, -1: none). Read as such when its element names its slot.
/// </summary>
public class iocaos : iocalv
{
    public int ioee { get; set; }
    public int ioef { get; set; } = -1;

    internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("ClientSlot", ioee.ToString());

    internal override void LoadSettings(System.Xml.XmlElement e) => ioee = iocagx.Int(e, "ClientSlot");
}

/// <summary>
/// An ANX device at an IP address holding its modules (iodr): iocb names the address book its symbols come from,
/// iocgp is the configuration its page writes to the device (a block connection per enabled module, in their order).
/// </summary>
public class iocoi : iocalv, iocahf
{
    public string IpAddress { get; set; } = "";
    public new string iocb { get; set; } = "";
    public List<iocalv> iodr { get; } = new List<iocalv>();

    public qualelia.IoConfiguration.CAnxConfig iocgp
    {
        get
        {
            List<qualelia.IoConfiguration.CAnxBlockConnection> blocks = new List<qualelia.IoConfiguration.CAnxBlockConnection>();
            int offset = 0;
            foreach (iocalv module in iodr)
                if (module.Enabled)
                {
                    blocks.Add(new qualelia.IoConfiguration.CAnxBlockConnection { BlockNr = module.ModuleNr, Offset = offset, Length = module.Links.Length });
                    offset += module.Links.Length;
                }
            return new qualelia.IoConfiguration.CAnxConfig(IpAddress, iocoj.ioca(IpAddress), 1, blocks.ToArray());
        }
    }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", IpAddress ?? "");
        w.WriteAttributeString("AdbName", iocb ?? "");
        w.WriteAttributeString("Modules", string.Join(",", iodr.ConvertAll(m => m.ModuleNr.ToString())));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        iocb = e.GetAttribute("AdbName");
        moduleNrs = e.GetAttribute("Modules");
    }

    private string moduleNrs = "";

    /// <summary>Once the configuration's modules are read: takes the modules whose numbers the device keeps (Modules).</summary>
    internal void TakeModules(iocagx config) => SubModules.Take<iocalv>(config, moduleNrs, iodr);

    public virtual bool iocci(iocalv module) { return SubModules.Add(this, iodr, module); }
    public virtual bool ioccj(iocalv module) { return SubModules.Remove(this, iodr, module); }
}

/// <summary>An FPGA device interface: its removable module blocks (iocc). Hides iociu.iocc; callers cast to reach it.</summary>
public class iocafu : iociu
{
    public iocafu(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new List<iocalv> iocc { get; } = new List<iocalv>();
}

namespace qualelia
{
    /// <summary>
    /// The HAICMON/Inspectra parameters: data folder (ioca), password (iocb), user (iocc), backup
    /// folder (iocd), memory in percent (ioce), snapshots (iocf), CMU snapshots (iocg), snapshots
    /// written as real (ioch), synchronous FFT calculation (ioci).
    /// </summary>
    public class iocafu
    {
        public string ioca { get; set; } = "";
        public string iocb { get; set; } = "";
        public string iocc { get; set; } = "";
        public string iocd { get; set; } = "";
        public int ioce { get; set; } = 100;
        public bool iocf { get; set; }
        public bool iocg { get; set; }
        public bool ioch { get; set; }
        public bool ioci { get; set; }
    }
}

namespace qualelia.Capture
{
    /// <summary>How a capture server takes the screen: through the capture driver, DirectX or GDI.</summary>
    public enum CaptureMode
    {
        QualeliaDriver,
        DirectX,
        Gdi
    }
}
