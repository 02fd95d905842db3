using System.Collections.Generic;

/// <summary>
/// A symbol of a PVI address book (a task or global block): its name, image (iocax: 2 global),
/// data type text (iocs), child symbols (ioct) and variables (iocu). ioca/iocb/iocc: it or one of
/// its variables is digital, supported, a text.
/// </summary>
public class iocaxa : iocawz
{
    public iocaxa(string owner, string name, int image)
    {
        Owner = owner ?? "";
        Name = name ?? "";
        iocax = image;
    }

    public string Owner { get; private set; }
    public string Name { get; private set; }
    public int iocax { get; private set; }
    public string iocs { get; set; } = "";
    public List<iocaxa> ioct { get; } = new List<iocaxa>();
    public List<iocaxc> iocu { get; } = new List<iocaxc>();

    public string GetFullSymbolName()
    {
        return Owner.Length == 0 ? Name : Owner + "." + Name;
    }

    public bool ioca() { return iocu.Exists(v => v.ioca) || ioct.Exists(s => s.ioca()); }
    public bool iocb() { return iocu.Exists(v => v.iocb) || ioct.Exists(s => s.iocb()); }
    public bool iocc() { return iocu.Exists(v => v.iocc) || ioct.Exists(s => s.iocc()); }
}

/// <summary>A data object of an IEC 61850 logical node: a structure of its attributes (iocav) of one functional constraint.</summary>
public class iocadr : iocadp
{
}

/// <summary>
/// A data point of a controller's address book: readable as a signal (iocc), its parent, array
/// dimension (0: scalar), type index (iocep, into iocbcx.ioca) and access (ioceq).
/// </summary>
public class iocbdc
{
    public string Name { get; set; } = "";
    public object Parent { get; set; }
    public int Dimension { get; set; }
    public bool iocc { get; set; }
    public int iocep { get; set; }
    public iocbcw ioceq { get; set; }
}

/// <summary>A signal of a DIG512 connector; iokh: its name on the connector ("dummy": a placeholder).</summary>
public class iocasb : iocbao
{
    public string iokh { get; set; } = "";
}
