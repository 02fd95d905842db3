using System;
using System.Text.RegularExpressions;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The data table file types of PLC-5 / SLC 500 controllers (ioch, in the order of the address form's
/// default files O0 I1 S2 B3 T4 C5 R6 N7 F8).
/// </summary>
public static class iocbc
{
    /// <summary>
    /// A file type: its letter, element count (iocf), sub-elements (iocg, 0: none), element size in bytes
    /// (iocd), octal bit numbers (ioce) and the members of a structured element (iock, null: bits).
    /// </summary>
    public class iocb
    {
        public string Prefix;
        public int iocf;
        public int iocg;
        public int iocd = 2;
        public bool ioce;
        public Member[] iock;
    }

    /// <summary>A member of a structured element: its name (iocc) and data type (iocd).</summary>
    public class Member
    {
        public string iocc;
        public DataType iocd;

        public Member(string name, DataType type)
        {
            iocc = name;
            iocd = type;
        }
    }

    private static Member[] Members(string words, string bits)
    {
        System.Collections.Generic.List<Member> list = new System.Collections.Generic.List<Member>();
        foreach (string w in words.Split(' '))
            list.Add(new Member(w, DataType.dtInt16));
        foreach (string b in bits.Split(' '))
            list.Add(new Member(b, DataType.Digital));
        return list.ToArray();
    }

    public static readonly iocb[] ioch =
    {
        new iocb { Prefix = "O", iocf = 32, iocg = 31, ioce = true },
        new iocb { Prefix = "I", iocf = 32, iocg = 31, ioce = true },
        new iocb { Prefix = "S", iocf = 164 },
        new iocb { Prefix = "B", iocf = 1000 },
        new iocb { Prefix = "T", iocf = 1000, iock = Members("PRE ACC", "EN TT DN") },
        new iocb { Prefix = "C", iocf = 1000, iock = Members("PRE ACC", "CU CD DN OV UN") },
        new iocb { Prefix = "R", iocf = 1000, iock = Members("LEN POS", "EN EU DN EM ER UL IN FD") },
        new iocb { Prefix = "N", iocf = 1000 },
        new iocb { Prefix = "F", iocf = 1000, iocd = 4 },
    };

    /// <summary>The index of the file type of a file name ("N7", "I"), -1 for an unknown one.</summary>
    internal static int Find(string file)
    {
        string letters = Regex.Match(file ?? "", "^[A-Za-z]+").Value.ToUpperInvariant();
        return Array.FindIndex(ioch, t => t.Prefix == letters);
    }
}

/// <summary>
/// A PLC-5 / SLC 500 data table address "file:element[.sub][/bit|.member]", e.g. "N7:0", "B3:1/5",
/// "T4:0.ACC", "I:1.0/3". ioca(text) parses it, ToString gives it back; ioca() is the file: its type index,
/// name and data type; iocb() the member, iocc() the element, iocd() the sub-element, ioce() the bit.
/// </summary>
public class iocbd
{
    private static readonly Regex Pattern = new Regex(@"^([A-Za-z]+\d*):(\d+)(?:\.(\d+))?(?:/(\d+)|\.([A-Za-z]+))?$");

    private readonly ABEthPlcType plcType;
    private string file = "";
    private int element, sub = -1, bit = -1;
    private string member;

    public iocbd(ABEthPlcType type)
    {
        plcType = type;
    }

    /// <summary>An address of the file alone (or a whole address).</summary>
    public iocbd(ABEthPlcType type, string address) : this(type)
    {
        ioca(address);
        if (file == "" && address != null)
            file = Regex.Match(address.Trim(), @"^[A-Za-z]+\d*").Value.ToUpperInvariant();
    }

    /// <summary>The file part: converts to its type index (int), its name (string) and the data type addressed.</summary>
    public struct Part
    {
        internal int Index;
        internal string File;
        internal DataType Type;

        public static implicit operator int(Part p) { return p.Index; }
        public static implicit operator string(Part p) { return p.File; }
        public static implicit operator DataType(Part p) { return p.Type; }
    }

    private bool Octal
    {
        get { int i = iocbc.Find(file); return i >= 0 && iocbc.ioch[i].ioce && plcType == ABEthPlcType.Plc5; }
    }

    /// <summary>Parses the text; an address that does not parse leaves the address empty.</summary>
    public void ioca(string text)
    {
        file = "";
        element = 0;
        sub = bit = -1;
        member = null;
        Match m = Pattern.Match((text ?? "").Trim());
        if (!m.Success)
            return;
        file = m.Groups[1].Value.ToUpperInvariant();
        element = int.Parse(m.Groups[2].Value);
        if (m.Groups[3].Success)
            sub = int.Parse(m.Groups[3].Value);
        if (m.Groups[5].Success)
            member = m.Groups[5].Value.ToUpperInvariant();
        else if (m.Groups[4].Success)
            try { bit = Convert.ToInt32(m.Groups[4].Value, Octal ? 8 : 10); }
            catch (FormatException) { file = ""; }
    }

    public Part ioca()
    {
        int index = iocbc.Find(file);
        DataType type = index >= 0 && iocbc.ioch[index].iocd == 4 ? DataType.dtFloat : DataType.dtInt16;
        if (bit >= 0)
            type = DataType.Digital;
        else if (member != null && index >= 0 && iocbc.ioch[index].iock != null)
            foreach (iocbc.Member mem in iocbc.ioch[index].iock)
                if (mem.iocc == member)
                    type = mem.iocd;
        return new Part { Index = index, File = file, Type = type };
    }

    /// <summary>The controller kind the address is read for.</summary>
    public ABEthPlcType GetPlcType() { return plcType; }

    public string iocb() { return member; }
    public int iocc() { return element; }
    public int iocd() { return Math.Max(sub, 0); }
    public int ioce() { return Math.Max(bit, 0); }

    public override string ToString()
    {
        if (file == "")
            return "";
        string s = file + ":" + element;
        if (sub >= 0)
            s += "." + sub;
        if (member != null)
            s += "." + member;
        else if (bit >= 0)
            s += "/" + Convert.ToString(bit, Octal ? 8 : 10);
        return s;
    }
}
