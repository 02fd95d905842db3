using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Certificates;
using qualelia.IoConfiguration;

// PC interfaces (boards, servers, devices) the I/O manager's interface pages edit. Members of
// iocarg/iocarf are hidden under the same names; callers cast to the base to reach those.

/// <summary>
/// A DAQS board: the signals shown on the user LEDs of its PDA1 (ioca.ioce) and PDA2 (ioca.iocf)
/// ports, and the memory size in bytes of each connector position (iocb) the hex view can read.
/// </summary>
public class iocacn : iocarg
{
    public iocacn(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        for (int i = 0; i < iocb.Length; i++)
            iocb[i] = 4096;
    }

    public new LedSignals ioca { get; } = new LedSignals();
    public new int[] iocb { get; } = new int[11];

    public class LedSignals
    {
        public SignalId[] ioce { get; } = { SignalId.Unassigned, SignalId.Unassigned, SignalId.Unassigned };
        public SignalId[] iocf { get; } = { SignalId.Unassigned, SignalId.Unassigned, SignalId.Unassigned };
    }

    // The LED signals are kept as attributes Pda1Led0..2 and Pda2Led0..2.
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        for (int i = 0; i < 3; i++)
        {
            w.WriteAttributeString("Pda1Led" + i, ioca.ioce[i].ToString());
            w.WriteAttributeString("Pda2Led" + i, ioca.iocf[i].ToString());
        }
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        for (int i = 0; i < 3; i++)
        {
            if (e.HasAttribute("Pda1Led" + i)) ioca.ioce[i] = SignalId.Parse(e.GetAttribute("Pda1Led" + i));
            if (e.HasAttribute("Pda2Led" + i)) ioca.iocf[i] = SignalId.Parse(e.GetAttribute("Pda2Led" + i));
        }
    }
}

/// <summary>
/// The CaptureCAM server interface: its port (ioca), whether cameras that can't be reached are
/// accepted (iocbw), whether the server restarts when a camera's configuration changed (iocbx), and
/// the renaming of finished recordings (iocby).
/// </summary>
public class iocabx : iocarg
{
    public iocabx(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new int ioca { get; set; } = 9120;
    public bool iocbw { get; set; }
    public bool iocbx { get; set; }
    public RenameSettings iocby { get; } = new RenameSettings();

    /// <summary>The server settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Port", ioca.ToString());
        w.WriteAttributeString("AllowInaccessible", iocbw ? "1" : "0");
        w.WriteAttributeString("RestartOnCamConfigChanged", iocbx ? "1" : "0");
        w.WriteAttributeString("Rename", iocby.ioca ? "1" : "0");
        w.WriteAttributeString("RenameFile", iocby.iocb);
        w.WriteAttributeString("RenameUser", iocby.iocc);
        w.WriteAttributeString("RenamePassword", iocby.iocd);
    }

    /// <summary>Reads what SaveSettings wrote; an element without them keeps the defaults.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (e.HasAttribute("Port"))
            ioca = iocagx.Int(e, "Port");
        iocbw = e.GetAttribute("AllowInaccessible") == "1";
        iocbx = e.GetAttribute("RestartOnCamConfigChanged") == "1";
        iocby.ioca = e.GetAttribute("Rename") == "1";
        iocby.iocb = e.GetAttribute("RenameFile");
        iocby.iocc = e.GetAttribute("RenameUser");
        iocby.iocd = e.GetAttribute("RenamePassword");
    }

    /// <summary>Renaming of recordings (ioca) by a file pattern (iocb), as a user (iocc) with a password (iocd).</summary>
    public class RenameSettings
    {
        public bool ioca { get; set; }
        public string iocb { get; set; } = "";
        public string iocc { get; set; } = "";
        public string iocd { get; set; } = "";
    }
}

/// <summary>
/// The OPC UA client interface: values are cleared when a connection is lost (ioca), servers that
/// can't be reached (iocb) and symbols that can't be read (iock) are accepted, the stack writes its
/// debug log (ioccx). Its application certificate is chosen by thumbprint.
/// </summary>
public class iocanf : iocarg, ICertifiable, ICertificateInfoDisplayNode
{
    private readonly CertificateInfo certificate;

    public iocanf(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        certificate = new CertificateInfo(this, CertificateRequirement.Valid | CertificateRequirement.PrivateKey);
    }

    public new bool ioca { get; set; }
    public new bool iocb { get; set; }
    public bool iock { get; set; }
    public bool ioccx { get; set; }

    public string DisplayName { get { return ioccz; } }

    public IEnumerable<ICertifiable> GetCertifiableChildItems() { return Enumerable.Empty<ICertifiable>(); }

    public IEnumerable<ICertificateInfo> GetCertificateInfo() { yield return certificate; }

    private static readonly string[] flags = { "ClearOnLoss", "AllowInaccessible", "AllowInaccessibleSymbols", "StackDebug" };

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        bool[] values = { ioca, iocb, iock, ioccx };
        for (int i = 0; i < flags.Length; i++)
            w.WriteAttributeString(flags[i], values[i] ? "1" : "0");
        if (certificate.Thumbprint != null) w.WriteAttributeString("Thumbprint", certificate.Thumbprint);
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca = e.GetAttribute(flags[0]) == "1";
        iocb = e.GetAttribute(flags[1]) == "1";
        iock = e.GetAttribute(flags[2]) == "1";
        ioccx = e.GetAttribute(flags[3]) == "1";
        certificate.Thumbprint = e.HasAttribute("Thumbprint") ? e.GetAttribute("Thumbprint") : null;
    }
}

/// <summary>
/// A reflective memory board (PCIe-5565/5576, PCI device id iocf) at a bus (BusNr) and slot (ioee):
/// its memory size in MB (ioceb) and bytes (ioce), byte swap mode (iocdz), offset mode (iocea) and
/// offset check (iocec), forced alignment (ioca; fixed by the board when iocc), the status LED
/// (iocb), the offsets of the diagnostic counters (ioced, negative: off) and of the reset flag
/// (iocee); iocd: it is connected to a DHP module, which sets the swap mode.
/// </summary>
public class iocayb : iocarg
{
    public iocayb(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public int BusNr { get; set; }
    public int ioee { get; set; }
    public new int iocf { get; set; }
    public int ioceb { get; set; } = 128;
    public new int ioce { get { return (int)System.Math.Min(int.MaxValue, (long)ioceb * 1024 * 1024); } }
    public int iocdz { get; set; }
    public int iocea { get; set; }
    public bool iocec { get; set; }
    public new bool ioca { get; set; }
    public new bool iocb { get; set; }
    public new bool iocc { get; set; }
    public new bool iocd { get; set; }
    public int ioced { get; set; } = -1;
    public int iocee { get; set; }

    /// <summary>The board's data and settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Bus", BusNr.ToString());
        w.WriteAttributeString("Slot", ioee.ToString());
        w.WriteAttributeString("DeviceId", iocf.ToString());
        w.WriteAttributeString("MemoryMB", ioceb.ToString());
        w.WriteAttributeString("SwapMode", iocdz.ToString());
        w.WriteAttributeString("OffsetMode", iocea.ToString());
        w.WriteAttributeString("OffsetCheck", iocec ? "1" : "0");
        w.WriteAttributeString("ForceAlignment", ioca ? "1" : "0");
        w.WriteAttributeString("StatusLed", iocb ? "1" : "0");
        w.WriteAttributeString("AlignmentFixed", iocc ? "1" : "0");
        w.WriteAttributeString("Dhp", iocd ? "1" : "0");
        w.WriteAttributeString("DiagOffset", ioced.ToString());
        w.WriteAttributeString("ResetOffset", iocee.ToString());
        w.WriteAttributeString("Dma", iokg ? "1" : "0");
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        System.Func<string, int, int> number = (name, otherwise) => int.TryParse(e.GetAttribute(name), out int v) ? v : otherwise;
        BusNr = number("Bus", BusNr);
        ioee = number("Slot", ioee);
        iocf = number("DeviceId", iocf);
        ioceb = number("MemoryMB", ioceb);
        iocdz = number("SwapMode", iocdz);
        iocea = number("OffsetMode", iocea);
        iocec = e.GetAttribute("OffsetCheck") == "1";
        ioca = e.GetAttribute("ForceAlignment") == "1";
        iocb = e.GetAttribute("StatusLed") == "1";
        iocc = e.GetAttribute("AlignmentFixed") == "1";
        iocd = e.GetAttribute("Dhp") == "1";
        ioced = number("DiagOffset", ioced);
        iocee = number("ResetOffset", iocee);
        iokg = e.GetAttribute("Dma") == "1";
    }
}

public partial class iocarg
{
    /// <summary>The board copies its data by DMA (the reflective memory page shows it and then asks for the DMA diagnosis).</summary>
    public bool iokg { get; set; }
}

/// <summary>A connection point of a board that can be switched off (iocf: it is enabled).</summary>
public class iocard : iocarf
{
    public iocard(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public bool iocf { get; set; } = true;
}

/// <summary>
/// A Sigmatek controller (PlusControl): the modules its symbols propose (Preferred). ioca(replace)
/// assigns them to the controller; with replace the modules not proposed are released first.
/// </summary>
public class ioczc : iocarg
{
    public ioczc(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public List<iocalv> Preferred { get; } = new List<iocalv>();

    public void ioca(bool replace)
    {
        if (replace)
            foreach (iocarf point in iocc.Concat(ioce).ToList())
                foreach (iocals link in point.iocac.ToList())
                    if (!Preferred.Contains(link.ioca))
                        iocad(link);
        foreach (iocalv module in Preferred)
            foreach (iocals link in module.Links)
                if (link.ioch == null)
                    iocac(link);
    }
}
