using System.Collections.Generic;

// Types that the classes above need and no other file declares yet (only what these use).

/// <summary>A structure data type of a Logix controller: its name (iocb), size in bytes and member tags.</summary>
public class iocaja
{
    public iocaja(string name, int size)
    {
        iocb = name ?? "";
        Size = size;
    }

    public string iocb { get; private set; }
    public int Size { get; private set; }
    public List<iocajb> Members { get; } = new List<iocajb>();
}

/// <summary>A PQU unit: the module that holds the PQU modules (iodr) of a device.</summary>
public class iocavw : iocawm
{
    public List<iocalv> iodr { get; } = new List<iocalv>();

    /// <summary>How the power values are calculated (symmetrical components, per phase, delta).</summary>
    public iocavc ioch { get; set; }

    /// <summary>The grid type of the unit (the PQU page's drop-down iomgf edits it); it hides the module's configuration document of the same name.</summary>
    public new cytaRio.Shared.PQU.PQUGridType iocc { get; set; }
}
