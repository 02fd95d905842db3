using System.Collections.Generic;
using System.IO;
using System.Linq;

// The address book of a B&R PVI connection: its symbols (tasks, global blocks: iocaxa) and their
// variables (iocaxc), with the array variables the symbol browser expands element by element.

/// <summary>What the PVI symbol browser can select: a symbol (iocaxa) or a variable (iocaxc).</summary>
public interface iocawz
{
    string GetFullSymbolName();
}

/// <summary>
/// A PVI address book file: its symbols (iocb). ioca() reads the file again when it changed; the
/// reading of the file (Read) belongs to the PVI symbol model.
/// </summary>
public partial class iocawy : PviAddressBookBase
{
    public iocawy(string file) : base(file) { }

    /// <summary>The book's file, as the book was opened with.</summary>
    public new string ioca { get { return file; } }

    partial void Read(string path);

    protected override void ReadFile(string path)
    {
        Read(path);
    }
}

/// <summary>
/// Base of iocawy holding its methods named ioca (iocawy.ioca is also the book's file): ioca()
/// reads the file again when it changed, ioca(text, ...) resolves a full name.
/// </summary>
public abstract class PviAddressBookBase
{
    protected readonly string file;
    private System.DateTime loaded = System.DateTime.MinValue;

    protected PviAddressBookBase(string file)
    {
        this.file = file;
    }

    public List<iocaxa> iocb { get; } = new List<iocaxa>();

    protected abstract void ReadFile(string path);

    public void ioca()
    {
        System.DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : System.DateTime.MinValue;
        if (time == loaded)
            return;
        loaded = time;
        iocb.Clear();
        ReadFile(time == System.DateTime.MinValue ? null : file);
    }

    /// <summary>
    /// Resolves a full name: the symbol it is or that holds it, and the variable it names (an
    /// array element "a.b[3]" resolves to its array).
    /// </summary>
    public void ioca(string text, ref iocaxa symbol, ref iocaxc variable)
    {
        if (string.IsNullOrEmpty(text))
            return;
        foreach (iocaxa s in iocb)
            if (Find(s, text, ref symbol, ref variable))
                return;
    }

    private static bool Find(iocaxa s, string text, ref iocaxa symbol, ref iocaxc variable)
    {
        string name = s.GetFullSymbolName();
        if (name == text)
        {
            symbol = s;
            return true;
        }
        if (name.Length > 0 && !text.StartsWith(name + "."))
            return false;
        foreach (iocaxc v in s.iocu)
        {
            v.ioec();
            string vname = v.GetFullSymbolName();
            if (vname == text || (v.Dimension > 0 && text.StartsWith(vname + "[")))
            {
                symbol = s;
                variable = v;
                return true;
            }
        }
        IEnumerable<iocaxa> children = s is iocaxb ? Enumerable.Range(0, ((iocaxb)s).ioca()).Select(i => ((iocaxb)s).ioca(i)) : s.ioct;
        foreach (iocaxa child in children)
            if (Find(child, text, ref symbol, ref variable))
                return true;
        return false;
    }
}

/// <summary>A block symbol whose members are listed by position: ioca() their number, ioca(i) the member.</summary>
public class iocaxb : iocaxa
{
    public iocaxb(string owner, string name, int image) : base(owner, name, image) { }

    public int ioca() { return ioct.Count; }
    public iocaxa ioca(int index) { return ioct[index]; }
}

/// <summary>
/// A one-dimensional array variable with the bounds ioca..iocb; iocc is the element the full name
/// is made for (outside the bounds: the array itself, as ioec() leaves it). ioeb: the element type.
/// </summary>
public class iocaxd : iocaxc
{
    public iocaxd(string owner, string name, string elementType, int lower, int upper)
        : base(owner, name, elementType, 1)
    {
        ioca = lower;
        iocb = upper;
        iocc = lower - 1;
    }

    /// <summary>The element index of the array.</summary>
    public iocaxd(iocaxd array, string elementType, int index)
        : this(array.Owner, array.Name, elementType, array.ioca, array.iocb)
    {
        iocc = index;
    }

    public new int ioca { get; private set; }
    public new int iocb { get; private set; }
    public new int iocc { get; set; }

    public string ioeb() { return iocy; }

    public override string GetFullSymbolName()
    {
        string name = base.GetFullSymbolName();
        return iocc < ioca || iocc > iocb ? name : name + "[" + iocc + "]";
    }

    public override void ioec() { iocc = ioca - 1; }
}

/// <summary>
/// A multi-dimensional array variable with the bounds ioca[d]..iocb[d]; iocc are the coordinates
/// the full name is made for (null: the array itself, as ioec() leaves it). ioeb: the element type.
/// </summary>
public class iocaxe : iocaxc
{
    public iocaxe(string owner, string name, string elementType, int[] lower, int[] upper)
        : base(owner, name, elementType, lower.Length)
    {
        ioca = (int[])lower.Clone();
        iocb = (int[])upper.Clone();
    }

    /// <summary>The element at the coordinates.</summary>
    public iocaxe(iocaxe array, string elementType, int[] coordinates)
        : this(array.Owner, array.Name, elementType, array.ioca, array.iocb)
    {
        iocc = (int[])coordinates.Clone();
    }

    public new int[] ioca { get; private set; }
    public new int[] iocb { get; private set; }
    public new int[] iocc { get; set; }

    public string ioeb() { return iocy; }

    public override string GetFullSymbolName()
    {
        string name = base.GetFullSymbolName();
        if (iocc == null || iocc.Length != ioca.Length)
            return name;
        for (int d = 0; d < iocc.Length; d++)
            if (iocc[d] < ioca[d] || iocc[d] > iocb[d])
                return name;
        return name + "[" + string.Join(",", iocc) + "]";
    }

    public override void ioec() { iocc = null; }
}
