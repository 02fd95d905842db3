using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using qualelia.IoConfiguration;

// The symbols of a DTBox address book (*.adr, XML): projects (iocct) > resources (ioccu) > tasks
// (ioccv) with their global variables (iocc) and programs (ioccw). Variables of a structured data type
// are types (ioccx, arrays of them ioccy), the others symbols (ioccz, arrays iocda/iocdb).
// File layout: <DTBox><DataType Name= Type=?><Member Name= Type=/></DataType>
//   <Project Name=><Resource Name=><Task Name=><Var Name= Type= Comment=/><Program Name=><Var/></Program>
// Type is an elementary type (BOOL, INT, REAL, STRING, ...), a DataType name or "ARRAY [a..b,c..d] OF t".

/// <summary>The symbol table of one address book file; ioch: its projects.</summary>
public class ioccs
{
    private readonly string file;
    private DateTime loaded = DateTime.MinValue;

    public ioccs(string file)
    {
        this.file = file;
    }

    public List<iocct> ioch { get; } = new List<iocct>();

    /// <summary>The address book file the table is read from.</summary>
    public string FilePath { get { return file; } }

    internal Dictionary<string, iocdc> Types { get; } = new Dictionary<string, iocdc>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Reads the file again when it changed since it was read; true when it was read.</summary>
    public bool ioca()
    {
        DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
        if (time == loaded)
            return false;
        loaded = time;
        ioch.Clear();
        Types.Clear();
        if (time == DateTime.MinValue)
            return true;
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        XmlNodeList declared = doc.DocumentElement.SelectNodes("DataType");
        foreach (XmlElement e in declared)
            if (e.SelectSingleNode("Member") != null)
            {
                iocdc type = new iocdc(e.GetAttribute("Name"), new List<iocdd>());
                foreach (XmlElement m in e.SelectNodes("Member"))
                    type.iocf.Add(new iocdd(this, m.GetAttribute("Name"), m.GetAttribute("Type")));
                Types[type.ioca] = type;
            }
        foreach (XmlElement e in declared)
            if (e.SelectSingleNode("Member") == null)
                Types[e.GetAttribute("Name")] = Resolve(e.GetAttribute("Type"));
        foreach (XmlElement p in doc.DocumentElement.SelectNodes("Project"))
        {
            iocct project = new iocct { Name = p.GetAttribute("Name") };
            ioch.Add(project);
            foreach (XmlElement r in p.SelectNodes("Resource"))
            {
                ioccu resource = new ioccu { Name = r.GetAttribute("Name") };
                project.iocb.Add(resource);
                foreach (XmlElement t in r.SelectNodes("Task"))
                {
                    ioccv task = new ioccv { Name = t.GetAttribute("Name") };
                    task.iocc = new ioccx(null, "", "", null);
                    task.iocc.AddVars(this, t);
                    resource.iocb.Add(task);
                    foreach (XmlElement g in t.SelectNodes("Program"))
                    {
                        ioccw program = new ioccw { Name = g.GetAttribute("Name") };
                        program.ioca = new ioccx(null, program.Name, "", null);
                        program.ioca.AddVars(this, g);
                        task.iocd.Add(program);
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Finds a full symbol name: the project, resource, task, program (null for a global), the
    /// deepest type reached and the symbol (null when the name ends at a type).
    /// </summary>
    public void ioca(string text, ref iocct project, ref ioccu resource, ref ioccv task, ref ioccw program, ref ioccx type, ref ioccz symbol)
    {
        foreach (iocct p in ioch)
            foreach (ioccu r in p.iocb)
                foreach (ioccv t in r.iocb)
                {
                    ioccw found = null;
                    bool hit = Find(t.iocc, text, ref type, ref symbol);
                    foreach (ioccw w in t.iocd)
                        if (!hit && Find(w.ioca, text, ref type, ref symbol))
                        {
                            hit = true;
                            found = w;
                        }
                    if (hit)
                    {
                        project = p;
                        resource = r;
                        task = t;
                        program = found;
                        return;
                    }
                }
    }

    private static bool Find(ioccx root, string text, ref ioccx type, ref ioccz symbol)
    {
        string prefix = root.GetFullSymbolName();
        if (prefix.Length > 0)
        {
            if (!text.StartsWith(prefix + "."))
                return false;
            text = text.Substring(prefix.Length + 1);
        }
        ioccx current = root;
        foreach (string part in text.Split('.'))
        {
            int bracket = part.IndexOf('[');
            string name = bracket > 0 ? part.Substring(0, bracket) : part;
            current.iodz();
            ioccx child = current.ioct.Find(c => c.Name == name);
            if (child != null && child.Dimension == 0)
            {
                current = child;
                continue;
            }
            ioccz found = current.iocu.Find(s => s.Name == name);
            if (found == null && child == null && current == root)
                return false;
            type = child ?? current;
            symbol = found;
            return true;
        }
        type = current;
        return current != root;
    }

    /// <summary>The data type of a type text: a declared data type, an array of one, or an elementary type.</summary>
    internal iocdc Resolve(string text)
    {
        iocdc type;
        int[] lower, upper;
        string element;
        if (Types.TryGetValue(text, out type))
            return type;
        if (Range(text, out lower, out upper, out element))
            return new iocde(text, Resolve(element), lower, upper);
        return new iocdc(text, null);
    }

    internal static bool Range(string typeText, out int[] lower, out int[] upper, out string element)
    {
        Match m = Regex.Match(typeText ?? "", @"^\s*ARRAY\s*\[(.+)\]\s*OF\s+(.+?)\s*$", RegexOptions.IgnoreCase);
        string[] ranges = m.Success ? m.Groups[1].Value.Split(',') : new string[0];
        lower = new int[ranges.Length];
        upper = new int[ranges.Length];
        element = m.Success ? m.Groups[2].Value : typeText;
        for (int i = 0; i < ranges.Length; i++)
        {
            string[] r = ranges[i].Split(new[] { ".." }, StringSplitOptions.None);
            lower[i] = int.Parse(r[0].Trim());
            upper[i] = int.Parse(r[r.Length - 1].Trim());
        }
        return m.Success;
    }
}

public class iocct : CSymbolObject
{
    public List<ioccu> iocb { get; } = new List<ioccu>();
}

public class ioccu : CSymbolObject
{
    public List<ioccv> iocb { get; } = new List<ioccv>();
}

/// <summary>A task: its global variables (iocc) and programs (iocd).</summary>
public class ioccv : CSymbolObject
{
    public ioccx iocc { get; set; }
    public List<ioccw> iocd { get; } = new List<ioccw>();
}

/// <summary>A program and its variables (ioca).</summary>
public class ioccw : CSymbolObject
{
    public ioccx ioca { get; set; }
}

/// <summary>
/// A container of variables (a task's globals, a program) or a variable of a structured data type:
/// its types (ioct), symbols (iocu) and data type text (iocs). ioca/iocb/iocc tell whether it holds
/// analog, digital or string symbols.
/// </summary>
public class ioccx : CSymbolObject
{
    private readonly ioccx parent;
    private readonly iocdc dataType;
    private bool built;

    public ioccx(ioccx parent, string name, string typeText, iocdc dataType)
    {
        this.parent = parent;
        Name = name;
        iocs = typeText;
        this.dataType = dataType;
        built = dataType == null;
    }

    public string iocs { get; private set; }
    public virtual int Dimension { get { return 0; } }
    public List<ioccx> ioct { get; } = new List<ioccx>();
    public List<ioccz> iocu { get; } = new List<ioccz>();

    public override string GetFullSymbolName()
    {
        string prefix = parent == null ? "" : parent.GetFullSymbolName();
        return prefix.Length == 0 ? Name : prefix + "." + Name;
    }

    /// <summary>Builds the types and symbols of a structured variable from its data type's members.</summary>
    public void iodz()
    {
        if (built)
            return;
        built = true;
        if (dataType.iocf != null)
            foreach (iocdd member in dataType.iocf)
                Add(member.ioca, member.Text, member.iocf);
    }

    public bool ioca() { return Has(0); }

    /// <summary>A container of variables (a task's globals, a program): its types and symbols are listed; a structured variable (false) is searched through its data type's members.</summary>
    public bool iocb { get { return dataType == null; } }

    /// <summary>The data type of a structured variable (null for a container).</summary>
    public iocdc iocc { get { return dataType; } }

    internal ioccx Parent { get { return parent; } }

    // kind 0 analog, 1 digital, 2 string
    internal bool Has(int kind)
    {
        if (dataType != null)
            return kind == 0 ? dataType.ioej() : kind == 1 ? dataType.ioek() : dataType.ioel();
        foreach (ioccz s in iocu)
            if (s.iocc && (kind == 0 ? !s.ioca && !s.iocb : kind == 1 ? s.ioca : s.iocb))
                return true;
        return ioct.Exists(t => t.Has(kind));
    }

    internal void AddVars(ioccs table, XmlElement owner)
    {
        foreach (XmlElement v in owner.SelectNodes("Var"))
        {
            string name = v.GetAttribute("Name"), typeText = v.GetAttribute("Type");
            ioccz s = Add(name, typeText, table.Resolve(typeText));
            if (s != null)
                s.iocaa = v.GetAttribute("Comment");
        }
    }

    private ioccz Add(string name, string typeText, iocdc dt)
    {
        iocde array = dt as iocde;
        if ((array == null ? dt : array.ioci).iodb)
        {
            ioct.Add(array != null ? new ioccy(this, name, typeText, array) : new ioccx(this, name, typeText, dt));
            return null;
        }
        ioccz s = array == null ? new ioccz(this, name, typeText, dt)
            : array.iodc == 1 ? new iocda(this, name, typeText, array) : (ioccz)new iocdb(this, name, typeText, array);
        iocu.Add(s);
        return s;
    }
}

/// <summary>
/// What the DTBox symbol browser asks a type beside its members: whether it holds digital (iocb()) or
/// string (iocc()) symbols, and the element of an array of structures at its indices (ioca(indices)).
/// </summary>
public static class DTBoxSymbolCalls
{
    public static bool iocb(this ioccx type) { return type.Has(1); }

    public static bool iocc(this ioccx type) { return type.Has(2); }

    /// <summary>The element of the array at the indices: a structured variable of the element type named array[i,j].</summary>
    public static ioccx ioca(this ioccy array, int[] indices)
    {
        iocdc element = ((iocde)array.iocc).ioci;
        return new ioccx(array.Parent, array.Name + "[" + string.Join(",", indices) + "]", element.ioca, element);
    }
}

/// <summary>An array of a structured data type: the lower (ioca) and upper (iocb) bound of each dimension.</summary>
public class ioccy : ioccx
{
    public ioccy(ioccx parent, string name, string typeText, iocde dataType) : base(parent, name, typeText, dataType)
    {
        ioca = dataType.Lower;
        iocb = dataType.Upper;
    }

    public new int[] ioca { get; private set; }
    public new int[] iocb { get; private set; }
    public override int Dimension { get { return ioca.Length; } }
}

/// <summary>
/// A variable of an elementary type: data type text (iocy), comment (iocaa); iocc: the type can be
/// recorded, ioca: it is digital, iocb: it is a string.
/// </summary>
public class ioccz : CSymbolObject
{
    private readonly ioccx parent;

    public ioccz(ioccx parent, string name, string typeText, iocdc dataType)
    {
        this.parent = parent;
        Name = name;
        iocy = typeText;
        iocdc element = Element = dataType is iocde ? ((iocde)dataType).ioci : dataType;
        ioca = element.ioek();
        iocb = element.ioel();
        iocc = ioca || iocb || element.ioej();
    }

    protected ioccz(ioccz source, ioccx parent) : this(parent, source.Name, source.iocy, source.Element)
    {
        iocaa = source.iocaa;
    }

    internal iocdc Element { get; private set; }
    public string iocy { get; private set; }
    public string iocaa { get; set; } = "";
    public bool ioca { get; private set; }
    public bool iocb { get; private set; }
    public bool iocc { get; private set; }
    public virtual int Dimension { get { return 0; } }

    /// <summary>The type the variable is declared in.</summary>
    public ioccx ioeb() { return parent; }

    /// <summary>Forgets the element index set on an array.</summary>
    public virtual void ioec() { }

    /// <summary>The symbol is one value: not an array, or an array with its element index set.</summary>
    public virtual bool ioed() { return Dimension == 0; }

    protected virtual string Index { get { return ""; } }

    public override string GetFullSymbolName()
    {
        string prefix = parent == null ? "" : parent.GetFullSymbolName();
        return (prefix.Length == 0 ? Name : prefix + "." + Name) + Index;
    }
}

/// <summary>A one-dimensional array: bounds ioca..iocb, the element index iocd (int.MinValue: none).</summary>
public class iocda : ioccz
{
    public iocda(ioccx parent, string name, string typeText, iocde dataType) : base(parent, name, typeText, dataType)
    {
        ioca = dataType.Lower[0];
        iocb = dataType.Upper[0];
    }

    /// <summary>The element index of an array (a copy of it with the index set).</summary>
    public iocda(iocda array, ioccx parent, int index) : base(array, parent)
    {
        ioca = array.ioca;
        iocb = array.iocb;
        iocd = index;
    }

    public new int ioca { get; private set; }
    public new int iocb { get; private set; }
    public int iocd { get; set; } = int.MinValue;
    public override int Dimension { get { return 1; } }
    public override void ioec() { iocd = int.MinValue; }
    public override bool ioed() { return iocd != int.MinValue; }
    protected override string Index { get { return iocd == int.MinValue ? "" : "[" + iocd + "]"; } }
}

/// <summary>A multi-dimensional array: bounds ioca..iocb per dimension, the element indices iocd (null: none).</summary>
public class iocdb : ioccz
{
    public iocdb(ioccx parent, string name, string typeText, iocde dataType) : base(parent, name, typeText, dataType)
    {
        ioca = dataType.Lower;
        iocb = dataType.Upper;
    }

    public iocdb(iocdb array, ioccx parent, int[] indices) : base(array, parent)
    {
        ioca = array.ioca;
        iocb = array.iocb;
        iocd = (int[])indices.Clone();
    }

    public new int[] ioca { get; private set; }
    public new int[] iocb { get; private set; }
    public int[] iocd { get; set; }
    public override int Dimension { get { return ioca.Length; } }
    public override void ioec() { iocd = null; }
    public override bool ioed() { return iocd != null && Array.IndexOf(iocd, int.MinValue) < 0; }
    protected override string Index { get { return ioed() ? "[" + string.Join(",", iocd) + "]" : ""; } }
}

/// <summary>
/// A data type: name (ioca), members of a structure (iocf, else null), number of array dimensions
/// (iodc); ioej/ioek/ioel: it holds analog, digital or string values; iodb: it is a structure.
/// </summary>
public class iocdc
{
    private static readonly string[] analog = { "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT", "ULINT", "BYTE", "WORD", "DWORD", "LWORD", "REAL", "LREAL", "TIME" };

    public iocdc(string name, List<iocdd> members)
    {
        ioca = name;
        iocf = members;
    }

    public string ioca { get; private set; }
    public List<iocdd> iocf { get; protected set; }
    public virtual int iodc { get { return 0; } }
    public bool iodb { get { return iocf != null; } }

    public bool ioej() { return Holds(0); }
    public bool ioek() { return Holds(1); }
    public bool ioel() { return Holds(2); }

    // kind 0 analog, 1 digital, 2 string
    internal virtual bool Holds(int kind)
    {
        if (iocf != null)
            return iocf.Exists(m => m.iocf.Holds(kind));
        string name = ioca.ToUpperInvariant();
        return kind == 0 ? Array.IndexOf(analog, name) >= 0 : kind == 1 ? name == "BOOL" : name.EndsWith("STRING");
    }
}

/// <summary>A member of a structure: name (ioca) and data type (iocf).</summary>
public class iocdd
{
    private readonly ioccs table;
    private iocdc type;

    internal iocdd(ioccs table, string name, string text)
    {
        this.table = table;
        ioca = name;
        Text = text;
    }

    public string ioca { get; private set; }
    public iocdc iocf { get { return type ?? (type = table.Resolve(Text)); } }
    internal string Text { get; private set; }
}

/// <summary>An array data type: its element type (ioci) and bounds.</summary>
public class iocde : iocdc
{
    public iocde(string name, iocdc element, int[] lower, int[] upper) : base(name, element.iocf)
    {
        ioci = element;
        Lower = lower;
        Upper = upper;
    }

    public iocdc ioci { get; private set; }
    internal int[] Lower { get; private set; }
    internal int[] Upper { get; private set; }
    public override int iodc { get { return Lower.Length; } }
    internal override bool Holds(int kind) { return ioci.Holds(kind); }
}
