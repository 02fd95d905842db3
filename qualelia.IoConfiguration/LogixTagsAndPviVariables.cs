using System.Collections.Generic;

/// <summary>
/// A tag of a Logix controller's address book: its name (iocb), type code (iocay: the CIP type of
/// an atomic tag, the template id of a structure), structure (iocau), array dimensions (iocas,
/// ioca(i)), a STRING (iocaz) with its length (iocba), hidden (iocbc: a system tag) and whether
/// it can be read (iocbd).
/// </summary>
public class iocajb
{
    private readonly int[] dims;

    public iocajb(string name, ushort type, bool structure, params int[] dimensions)
    {
        iocb = name ?? "";
        iocay = type;
        iocau = structure;
        dims = dimensions ?? new int[0];
    }

    public string iocb { get; private set; }
    public ushort iocay { get; private set; }
    public bool iocau { get; private set; }
    public bool iocav { get { return dims.Length > 0; } }
    public int iocas { get { return dims.Length; } }
    public bool iocaz { get; set; }
    public int iocba { get; set; }
    public bool iocbc { get; set; }

    /// <summary>A BOOL: read as a digital signal.</summary>
    public bool iocaw { get { return !iocau && !iocaz && iocay == 0xC1; } }

    /// <summary>Can be read: a structure, array, STRING or an atomic type of known size.</summary>
    public bool iocbd { get { return iocau || iocav || iocaz || AtomicSize(iocay) > 0; } }

    /// <summary>Number of elements in dimension i.</summary>
    public int ioca(int dimension)
    {
        return dims[dimension];
    }

    private static int AtomicSize(ushort type)
    {
        switch (type)
        {
            case 0xC1: case 0xC2: return 1;
            case 0xC3: return 2;
            case 0xC4: case 0xCA: case 0xD3: return 4;
            case 0xC5: case 0xCB: return 8;
            default: return 0;
        }
    }

    /// <summary>Size of the tag's data in bytes (a structure's from its data type); 0 when unknown.</summary>
    public int ioca(Dictionary<ushort, iocaja> types)
    {
        iocaja t;
        int size = iocaz ? (4 + iocba + 3) / 4 * 4 : iocau ? (types != null && types.TryGetValue(iocay, out t) ? t.Size : 0) : AtomicSize(iocay);
        foreach (int d in dims)
            size *= d;
        return size;
    }

    /// <summary>
    /// Adds the children of the tag from the dimension on: an array's elements ("name[i,j]"), a
    /// structure's members from its data type.
    /// </summary>
    public void ioca(int dimension, List<iocajb> children, Dictionary<ushort, iocaja> types)
    {
        if (iocav)
        {
            AddElements(dimension, "", children);
            return;
        }
        iocaja t;
        if (iocau && types != null && types.TryGetValue(iocay, out t))
            children.AddRange(t.Members);
    }

    private void AddElements(int dimension, string index, List<iocajb> children)
    {
        for (int i = 0; i < dims[dimension]; i++)
        {
            string idx = index.Length == 0 ? i.ToString() : index + "," + i;
            if (dimension < dims.Length - 1)
                AddElements(dimension + 1, idx, children);
            else
                children.Add(new iocajb(iocb + "[" + idx + "]", iocay, iocau) { iocaz = iocaz, iocba = iocba });
        }
    }

    /// <summary>The tag or one of its children can be read as an analog (analog) or digital signal.</summary>
    public bool ioca(bool analog, Dictionary<ushort, iocaja> types)
    {
        if (iocbc || !iocbd)
            return false;
        if (!iocav && !iocau)
            return analog != iocaw;
        if (iocav)
            return new iocajb(iocb, iocay, iocau) { iocaz = iocaz, iocba = iocba }.ioca(analog, types);
        List<iocajb> members = new List<iocajb>();
        ioca(0, members, types);
        return members.Exists(m => m.ioca(analog, types));
    }
}

/// <summary>
/// A variable (data type object) of a PVI address book: its name, the full name of the symbol
/// that holds it, its type's name (iocy) and array dimension (0: scalar); digital (ioca),
/// supported (iocb) and a text (iocc).
/// </summary>
public class iocaxc : iocawz
{
    public iocaxc(string owner, string name, string typeName, int dimension)
    {
        Owner = owner ?? "";
        Name = name ?? "";
        iocy = typeName ?? "";
        Dimension = dimension;
        string t = iocy.ToUpperInvariant();
        ioca = t == "BOOL";
        iocc = t.StartsWith("STRING") || t.StartsWith("WSTRING");
        iocb = ioca || iocc || System.Array.IndexOf(new[] { "SINT", "INT", "DINT", "USINT", "UINT", "UDINT", "REAL", "LREAL", "BYTE", "WORD", "DWORD" }, t) >= 0;
    }

    protected iocaxc(iocaxc other) : this(other.Owner, other.Name, other.iocy, other.Dimension) { }

    public string Owner { get; private set; }
    public string Name { get; private set; }
    public string iocy { get; private set; }
    public int Dimension { get; private set; }
    public bool ioca { get; private set; }
    public bool iocb { get; private set; }
    public bool iocc { get; private set; }

    /// <summary>The name with the holding symbol's name in front ("Task.Variable").</summary>
    public virtual string GetFullSymbolName()
    {
        return Owner.Length == 0 ? Name : Owner + "." + Name;
    }

    /// <summary>Resets the element index an array sets for its element names; a scalar has none.</summary>
    public virtual void ioec() { }
}
