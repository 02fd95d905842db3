using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>Base of the objects of an S7 address book (CPU, folder, block, symbol): they have a name.</summary>
    public abstract class CSymbolObject
    {
        public string Name { get; set; } = "";

        /// <summary>The name with the names of the objects that hold it, as the symbol is addressed.</summary>
        public virtual string GetFullSymbolName() { return Name; }
    }
}

/// <summary>
/// The symbols of an S7 CPU of an address book: its folders (iocda), the comment languages
/// (ioco, LCIDs), whether the symbol data has been read (iocg) and whether it is a TIA project (ioci).
/// </summary>
public class iocayw : CSymbolObject
{
    public List<iocayx> iocda { get; } = new List<iocayx>();
    public List<int> ioco { get; } = new List<int>();
    public bool iocg { get; set; }
    public bool ioci { get; set; }

    /// <summary>Time (UTC) of the address book file.</summary>
    public System.DateTime iocb { get; set; }

    /// <summary>Size of the address book file in bytes.</summary>
    public long iocc { get; set; }

    /// <summary>The STEP 7 / TIA project the CPU belongs to.</summary>
    public string iocd { get; set; } = "";

    public bool IsTia { get { return ioci; } set { ioci = value; } }
    public string ProjectFile { get { return iocd; } set { iocd = value; } }
    public string ProgramName { get; set; } = "";
    public string TiaProgramName { get; set; } = "";
    public int CpuNumber { get; set; }
    public string HwConfigFile { get; set; } = "";

    /// <summary>The project folder of a TIA CPU (a TIA project is a folder); null for a project file.</summary>
    public string GetProjectFilePath()
    {
        return ioci && System.IO.Directory.Exists(iocd) ? iocd : null;
    }

    /// <summary>Makes the symbol data ready: orders the blocks of every folder, reporting progress per folder; sets iocg.</summary>
    public void ioca(iocayt progress)
    {
        int n = iocda.Count;
        for (int i = 0; i < n; i++)
        {
            iocda[i].ioca();
            if (progress != null)
                progress(i + 1, n);
        }
        iocg = true;
    }
}

/// <summary>A folder of the CPU's symbols ("SYMBOL", data blocks, ...) with its blocks (iocdu).</summary>
public class iocayx : CSymbolObject
{
    public List<iocayy> iocdu { get; } = new List<iocayy>();

    /// <summary>Puts the blocks in order of their number and gives their count.</summary>
    public int ioca()
    {
        iocdu.Sort((a, b) => a.ioca().CompareTo(b.ioca()));
        return iocdu.Count;
    }
}

/// <summary>A block (data block or symbol table) with its number, comment (iocb), kind (iocc) and symbols (iocdw).</summary>
public class iocayy : CSymbolObject
{
    private int number;

    public iocayy(string name, int number)
    {
        Name = name;
        this.number = number;
    }

    public string iocb { get; set; } = "";

    /// <summary>Kind of the block in a TIA project (1, 2, 6 and 7 are instance blocks).</summary>
    public int iocc { get; set; }

    public List<iocayz> iocdw { get; } = new List<iocayz>();

    /// <summary>A data block: its name is "DBn" or "(DBn) name", or it is optimized (no number).</summary>
    public bool IsDataBlock
    {
        get { return Name.StartsWith("DB") || Name.StartsWith("(DB") || number < 0; }
    }

    /// <summary>The block number; negative for an optimized block without absolute addresses.</summary>
    public int ioca()
    {
        return number;
    }
}

/// <summary>
/// A symbol of a block: name, operand (iokz), data type as read (iola) and shown (iolb), comment
/// (iocb). iolc marks an array, iold/iole arrays that are one value (strings, char arrays).
/// </summary>
public class iocayz : CSymbolObject
{
    /// <summary>LCID of the comment language the symbols are read in (0: default).</summary>
    public static int iocdx;

    public iocayz(iocayy block, string name, string operand, string dataType, string comment)
    {
        Block = block;
        Name = name ?? "";
        iokz = operand ?? "";
        iola = dataType ?? "";
        iocb = comment ?? "";
    }

    public iocayy Block { get; private set; }
    public string iokz { get; set; }
    public string iola { get; set; }
    public string iolb { get { return iola.ToUpperInvariant(); } }
    public string iocb { get; set; }

    /// <summary>The signal's direction as the address book gives it: "I" an input, "O" an output.</summary>
    public string Direction { get; set; } = "";

    /// <summary>The symbol has no absolute operand (an optimized block's symbol).</summary>
    public bool iocc { get { return iokz.Length == 0; } }

    public bool iolc { get; set; }
    public bool iold { get; set; }
    public bool iole { get; set; }

    /// <summary>
    /// The value class of the data type: 0 a bit (BOOL), 2 a byte, 4 a word, 13 a double word (the
    /// kinds a 512-bit digital signal takes), 1 every other (analog) type.
    /// </summary>
    public int ioca
    {
        get
        {
            switch (iolb)
            {
                case "BOOL": return 0;
                case "BYTE": case "CHAR": return 2;
                case "WORD": return 4;
                case "DWORD": return 13;
                default: return 1;
            }
        }
    }

    /// <summary>The name with the block's name in front ("DB5.Value").</summary>
    public string GetFullSymbolName()
    {
        return Block == null || Block.Name.Length == 0 ? Name : Block.Name + "." + Name;
    }

    public string iony()
    {
        return GetFullSymbolName();
    }
}

/// <summary>An array symbol: its elements "[i]" with the operand of each element.</summary>
public class iocaza : iocayz
{
    public iocaza(iocayy block, string name, string operand, string dataType, string comment, int count, int elementSize)
        : base(block, name, operand, dataType, comment)
    {
        iolc = true;
        Count = count;
        ElementSize = elementSize;
    }

    public int Count { get; private set; }
    public int ElementSize { get; private set; }

    /// <summary>The array is taken as one value: it is added whole, not element by element.</summary>
    public new bool ioca { get; set; }
}

/// <summary>
/// The symbol calls its callers make under the name of a property of the same class (iocayz.ioca is
/// the type class, iocaza.ioca the one-value flag, iocayy.iocb the comment): as extension methods
/// a call finds them while a read finds the property.
/// </summary>
public static class iocayzCalls
{
    /// <summary>Can be read: it has an operand, or optimized access is allowed.</summary>
    public static bool ioca(this iocayz symbol, bool allowOptimized)
    {
        return !symbol.iocc || allowOptimized;
    }

    /// <summary>The key of the symbol without an array index: the full name up to the last '['.</summary>
    public static string ioca(this iocayz symbol)
    {
        string full = symbol.GetFullSymbolName();
        int i = full.EndsWith("]") ? full.LastIndexOf('[') : -1;
        return i > 0 ? full.Substring(0, i) : full;
    }

    /// <summary>The name suffix of element index of an array ("[index]").</summary>
    public static string ioca(this iocayz symbol, int index)
    {
        return "[" + index + "]";
    }

    /// <summary>The number of elements of the array.</summary>
    public static int ioca(this iocaza array)
    {
        return array.Count;
    }

    /// <summary>An optimized block: it has no number (no absolute addresses).</summary>
    public static bool iocb(this iocayy block)
    {
        return block.ioca() < 0;
    }

    /// <summary>Element i of the array, its operand moved by the element size.</summary>
    public static iocayz ioca(this iocaza array, int index)
    {
        string op = array.iokz;
        int digits = op.Length;
        while (digits > 0 && char.IsDigit(op[digits - 1])) digits--;
        int address;
        if (digits < op.Length && int.TryParse(op.Substring(digits), out address))
            op = op.Substring(0, digits) + (address + index * array.ElementSize);
        return new iocayz(array.Block, array.Name + "[" + index + "]", op, array.iola, array.iocb);
    }
}
