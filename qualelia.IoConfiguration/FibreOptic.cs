using System.Net;
using qualelia;
using qualelia.IoConfiguration;

// Fibre-optic flex devices and boards: the connection points of a flex link (iocwt, iocxh, iocwu)
// and the FobD board (iocwr). Members of iocarf/iocarg are hidden under the same names; callers
// cast to the base to reach those.

/// <summary>
/// Access of a flex device's diagnostics while a control shows it (iocwu.iocl): reads (ioii,
/// ioij), its address (ioik), XML commands (ioil), releasing (ioin) and link checks (ioio).
/// </summary>
public interface iocvi
{
    bool ioii(iocwt which, bool activeOnly);
    byte[] ioij(iocwt which, int module, ref byte[] data);
    IPAddress ioik();
    string ioil(SendXmlFileArgs args);
    void ioin();
    bool ioio(PhysId ch, int cycle);
}

/// <summary>
/// A fibre-optic flex link of a board: its mirror mode and whether a slave may start without its
/// master (ioep), the reserved bandwidth in bytes (ioeo, negative: kept but off), the mode the link
/// reports (ioeq), the board clock period (iocad), its protocol (iocb) and its window index on the
/// board (iocaa).
/// </summary>
public partial class iocwt : iocarf
{
    public iocwt(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public FlexMirrorMode MirrorMode { get; set; }
    public bool ioep { get; set; }
    public int ioeo { get; set; }
    public int ioeq { get; set; }
    public int iocad { get; set; }
    public new FobLinkProtocolEnum iocb { get; set; }
    public int iocaa { get { return ((iocarf)this).ioca.LinkNr; } }

    private int Id { get { return (int)((iocarf)this).ioca; } }

    /// <summary>Reads size bytes at the offset of the link's memory.</summary>
    public byte[] iocaw(IDiagnoseProvider dp, int offset, int size)
    {
        return dp == null ? null : dp.ReadMemory(Id, offset, size);
    }

    /// <summary>Writes the bytes at the offset of the link's memory.</summary>
    public new void iocax(IDiagnoseProvider dp, int offset, byte[] data)
    {
        if (dp != null)
            dp.WriteMemory(Id, offset, data);
    }

    /// <summary>Resets the link's counters.</summary>
    public void iocbe(IDiagnoseProvider2 dp)
    {
        if (dp != null)
            dp.DoCommand(DiagCommandType.ResetFobLinkCounters, Id);
    }

    /// <summary>The input point of the same link (for an output point), else this point.</summary>
    public iocwt iocay()
    {
        PhysId id = ((iocarf)this).ioca;
        iocwt input = iocab == iocahb.Output ? ((iocarf)this).iocax.iocc.Find(p => p.ioca.LinkNr == id.LinkNr) as iocwt : null;
        return input ?? this;
    }

    /// <summary>The diagnostic request of the link (Link), of its memory (Link2; the caller sets offset and size) or of the board (iocwt).</summary>
    public DiagnoseRequest iocbd(iocws kind)
    {
        switch (kind)
        {
            case iocws.Link:
                return new DiagnoseRequest(DiagnoseRequestType.FobDLinkDiag, Id, 0, 0);
            case iocws.Link2:
                return new DiagnoseRequest(DiagnoseRequestType.RawAbsMemory, Id, 0, 0);
            default:
                return new DiagnoseRequest(DiagnoseRequestType.FobDBoardDiag, (int)((iocarf)this).iocax.iocb, 0, 0);
        }
    }
}

/// <summary>A fibre-optic link with fixed inputs; ioca is its address as request id.</summary>
public class iocxh : iocwt
{
    public iocxh(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public new int ioca { get { return (int)((iocarf)this).ioca; } }

    /// <summary>The readable FobLinkController's id: the link's address as request id.</summary>
    public int ControllerId { get { return ioca; } }

    /// <summary>The data format of the fibre-optic links (iocyb) assigned to this point: the first one's, set on all.</summary>
    public FobLinkModeEnum DataMode
    {
        get
        {
            foreach (iocals l in iocac)
                if (l is iocyb fob) return fob.ioca;
            return FobLinkModeEnum.fmNone;
        }
        set
        {
            foreach (iocals l in iocac)
                if (l is iocyb fob) fob.ioca = value;
        }
    }
}

/// <summary>
/// A flex link to a device: iock when a DAQ device sits on it (its node is not shown, its modules
/// hang directly under the interface); iocl is the device access of the control shown now.
/// </summary>
public partial class iocwu : iocxh
{
    public iocwu(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public static iocvi iocl { get; set; }

    public new PhysId ioca { get { return ((iocarf)this).ioca; } }
    public bool iock { get; set; }

    /// <summary>The text of a device id byte.</summary>
    public static string iocp(byte id)
    {
        return "0x" + id.ToString("X2");
    }
}

/// <summary>
/// The FobD board: its mode (iocm, set by ioce), PCI device id (iocj, e.g. "0xF0B1"), sizes of its
/// memory regions (ioch), watchdog (iocl), the LED sources of a DAQ device's two PDAs (ioco),
/// iocf: it has no bridge (no bridge info, no memory test), iocn: a DExp board (temperature, not mirrored).
/// </summary>
public partial class iocwr : iocarl
{
    public iocwr(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public iocwp iocm { get; private set; }
    public string iocj { get; set; } = "";
    public int[] ioch { get; set; } = new int[0];
    public bool iocl { get; set; }
    public new bool iocf { get; set; }
    public bool iocn { get; set; }
    public (SignalId[] ioce, SignalId[] iocf) ioco { get; } = (new SignalId[3], new SignalId[3]);

    public new void ioce(iocwp mode)
    {
        iocm = mode;
    }
}
