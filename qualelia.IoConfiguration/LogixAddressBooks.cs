using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using qualelia.IoConfiguration;

// Local copies of address books (*.adr) the server keeps: the managers of the MMC, PlusControl
// and Logix folders, and a Logix controller's address book. The managers' singletons share the
// name of a method callers also invoke; the methods sit in the readable base classes here (a call
// finds the base method, a read finds the derived property).

/// <summary>A local folder (iocd) holding the address books (*.adr) copied from the server; ioca() deletes them.</summary>
public class AddressBookFolder
{
    /// <summary>The local folder.</summary>
    public string iocd { get; set; } = "";

    /// <summary>The folder the address books (*.adr) are in.</summary>
    public string iocg { get { return iocd; } }

    /// <summary>Deletes the local address books (before a download, or when the server has none).</summary>
    public void ioca()
    {
        if (string.IsNullOrEmpty(iocg) || !Directory.Exists(iocg))
            return;
        foreach (string file in Directory.GetFiles(iocg, "*.adr"))
        {
            try { File.Delete(file); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
        OnCleared();
    }

    /// <summary>Forgets what was read from the deleted files.</summary>
    protected virtual void OnCleared() { }
}

/// <summary>
/// The PlusControl address books. ioca: the manager the I/O manager created; iojq(force) brings
/// the local copies up to date (iojr: the download) and tells whether they were checked.
/// </summary>
public class ioczj : AddressBookFolder
{
    public static new ioczj ioca { get; set; }

    private bool checkedOnce;

    /// <summary>Brings the local copies up to date once, or again when forced; true when a check ran.</summary>
    public virtual bool iojq(bool force)
    {
        if (checkedOnce && !force)
            return false;
        checkedOnce = true;
        iojr();
        return true;
    }

    /// <summary>Downloads the server's address books; the folder is created when missing.</summary>
    protected virtual void iojr()
    {
        if (!string.IsNullOrEmpty(iocd))
            Directory.CreateDirectory(iocd);
    }
}

/// <summary>Base of iocaix: the address book of a controller by name (ioca(name)), read once and kept.</summary>
public class LogixAddressBookFolder : AddressBookFolder
{
    private readonly Dictionary<string, iocaiy> books = new Dictionary<string, iocaiy>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The address book of the controller (file "name.adr" in iocg); it is read by its iocc().</summary>
    public iocaiy ioca(string controllerName)
    {
        controllerName = controllerName ?? "";
        iocaiy book;
        if (!books.TryGetValue(controllerName, out book))
        {
            book = new iocaiy(controllerName, Path.Combine(iocg, controllerName + ".adr"));
            books[controllerName] = book;
        }
        return book;
    }

    protected override void OnCleared()
    {
        books.Clear();
    }
}

/// <summary>
/// The Logix address books. ioca: the manager the I/O manager created; ioko(force) brings the local
/// copies up to date (iokp: the download) and tells whether they were checked (then read again).
/// </summary>
public class iocaix : LogixAddressBookFolder
{
    public static new iocaix ioca { get; set; }

    private bool checkedOnce;

    public virtual bool ioko(bool force)
    {
        if (checkedOnce && !force)
            return false;
        checkedOnce = true;
        iokp();
        OnCleared();
        return true;
    }

    /// <summary>Downloads the server's address books; the folder is created when missing.</summary>
    protected virtual void iokp()
    {
        if (!string.IsNullOrEmpty(iocd))
            Directory.CreateDirectory(iocd);
    }
}

/// <summary>
/// Base of iocaiy: reading the address book file (iocc()) into scopes and structure types, and
/// the scope by name (ioca(scope), "" the controller's global tags).
/// The file has one entry a line, fields separated by tabs:
/// "TYPE id name size" declares a structure type, "MEMBER id name type structure(0/1) dims" one of
/// its members, "TAG scope name type structure(0/1) dims" a tag (type codes hex, dims "2,3" or empty,
/// a STRING's type "STRING:length").
/// </summary>
public class LogixAddressBookBase
{
    protected readonly string file;
    protected readonly List<iocaiz> scopes = new List<iocaiz>();
    protected readonly Dictionary<ushort, iocaja> types = new Dictionary<ushort, iocaja>();
    private DateTime readTime = DateTime.MinValue;

    protected LogixAddressBookBase(string file)
    {
        this.file = file;
    }

    /// <summary>Reads the file when it changed since the last read; a missing file gives an empty book.</summary>
    public void iocc()
    {
        DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
        if (time == readTime && (scopes.Count > 0 || time == DateTime.MinValue))
            return;
        readTime = time;
        scopes.Clear();
        types.Clear();
        if (time == DateTime.MinValue)
            return;
        foreach (string line in File.ReadAllLines(file))
        {
            string[] f = line.Split('\t');
            if (f.Length < 4)
                continue;
            if (f[0] == "TYPE")
                types[Code(f[1])] = new iocaja(f[2], int.Parse(f[3], CultureInfo.InvariantCulture));
            else if (f[0] == "MEMBER" && f.Length >= 5)
            {
                iocaja t;
                if (types.TryGetValue(Code(f[1]), out t))
                    t.Members.Add(Tag(f[2], f[3], f[4], f.Length > 5 ? f[5] : ""));
            }
            else if (f[0] == "TAG" && f.Length >= 5)
                Scope(f[1]).iocc.Add(Tag(f[2], f[3], f[4], f.Length > 5 ? f[5] : ""));
        }
    }

    /// <summary>The scope (program) of that name, "" the global tags; null when the book has none.</summary>
    public iocaiz ioca(string scope)
    {
        return scopes.Find(s => string.Equals(s.ioca, scope ?? "", StringComparison.OrdinalIgnoreCase));
    }

    private iocaiz Scope(string name)
    {
        iocaiz s = ioca(name);
        if (s == null)
        {
            s = new iocaiz(name);
            scopes.Add(s);
        }
        return s;
    }

    private static ushort Code(string hex)
    {
        return ushort.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }

    private static iocajb Tag(string name, string type, string structure, string dims)
    {
        List<int> d = new List<int>();
        foreach (string n in dims.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            d.Add(int.Parse(n, CultureInfo.InvariantCulture));
        if (type.StartsWith("STRING:", StringComparison.Ordinal))
            return new iocajb(name, 0, false, d.ToArray()) { iocaz = true, iocba = int.Parse(type.Substring(7), CultureInfo.InvariantCulture) };
        return new iocajb(name, Code(type), structure == "1", d.ToArray()) { iocbc = name.StartsWith("__", StringComparison.Ordinal) };
    }
}

/// <summary>
/// The address book of a Logix controller (ioca: its name): its scopes (iocb) and structure types
/// by type code (iocc); iocc() reads it.
/// </summary>
public class iocaiy : LogixAddressBookBase
{
    public iocaiy(string name, string file) : base(file)
    {
        ioca = name ?? "";
    }

    public new string ioca { get; private set; }
    public List<iocaiz> iocb { get { return scopes; } }
    public new Dictionary<ushort, iocaja> iocc { get { return types; } }
}

/// <summary>Base of iocaiz: the tag of a name (ioca(name)).</summary>
public class LogixScopeBase
{
    protected readonly List<iocajb> tags = new List<iocajb>();

    public iocajb ioca(string tagName)
    {
        return tags.Find(t => string.Equals(t.iocb, tagName, StringComparison.OrdinalIgnoreCase));
    }
}

/// <summary>A scope of a Logix address book: its name (ioca, empty: the global tags) and tags (iocc).</summary>
public class iocaiz : LogixScopeBase
{
    public iocaiz(string name)
    {
        ioca = name ?? "";
    }

    public new string ioca { get; private set; }
    public List<iocajb> iocc { get { return tags; } }
}

/// <summary>Base of iocur: builds the module's signals from a tag (ioca(tag, book)).</summary>
public class LogixModuleBase : iocalv
{
    /// <summary>Data size of the module in bytes.</summary>
    public int DataSize { get; set; }

    /// <summary>
    /// Takes the tag's size as the data size and makes one signal per element of the tag (per
    /// member of a structure, per element of an array): digital for BOOL, analog otherwise.
    /// </summary>
    public void ioca(iocajb tag, iocaiy book)
    {
        if (tag == null)
            return;
        DataSize = tag.ioca(book != null ? book.iocc : null);
        List<iocajb> elements = new List<iocajb>();
        if (tag.iocav || tag.iocau)
            tag.ioca(0, elements, book != null ? book.iocc : null);
        else
            elements.Add(tag);
        List<iocbap> analog = new List<iocbap>();
        List<iocbao> digital = new List<iocbao>();
        foreach (iocajb e in elements)
        {
            if (e.iocaw)
                digital.Add(new iocbao { Name = e.iocb, Digital = true, SignalNr = digital.Count });
            else if (e.iocbd && !e.iocau && !e.iocav)
                analog.Add(new iocbap { Name = e.iocb, SignalNr = analog.Count });
        }
        if (Links.Length > 0)
        {
            Links[0].iocag = analog.ToArray();
            Links[0].iocah = digital.ToArray();
        }
    }
}

/// <summary>
/// A Logix consumer module: the controller (ioca) and its produced tag (ProducedTag) it reads;
/// ioca(tag, book) rebuilds its signals from a tag.
/// </summary>
public class iocur : LogixModuleBase
{
    public new string ioca { get; set; } = "";
    public string ProducedTag { get; set; } = "";
}

/// <summary>Base of iocakd: reading the programs from the local folder (ioca()) and taking the units' assignment (ioca(units)).</summary>
public class MmcProgramFolder
{
    protected readonly List<iocakg> programs = new List<iocakg>();

    /// <summary>The local MMC folder: one sub folder per program holding its address books.</summary>
    public string iocd { get; set; } = "";

    /// <summary>Reads the programs: the sub folders of the local folder.</summary>
    public void ioca()
    {
        programs.Clear();
        if (string.IsNullOrEmpty(iocd) || !Directory.Exists(iocd))
            return;
        foreach (string dir in Directory.GetDirectories(iocd))
            programs.Add(new iocakg(Path.GetFileName(dir)));
        programs.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Takes the units' program assignment and reads the programs again.</summary>
    public void ioca(List<CMmcVe> units)
    {
        Units = units;
        ioca();
    }

    /// <summary>The units with their programs, as last taken.</summary>
    public List<CMmcVe> Units { get; private set; }
}

/// <summary>
/// The MMC address books: the programs found locally (ioca), the manager the I/O manager created
/// (iocc). iokt(force) checks the local copies against the server (iokw, true when they were
/// replaced) and tells whether programs are there; iocb() forgets the programs; iokv reports an error.
/// </summary>
public class iocakd : MmcProgramFolder
{
    public static iocakd iocc { get; set; }

    public new List<iocakg> ioca { get { return programs; } }

    public virtual bool iokt(bool force)
    {
        if (force)
        {
            try
            {
                if (iokw())
                    base.ioca();
            }
            catch (Exception ex)
            {
                iokv(true, ex.Message);
            }
        }
        if (programs.Count == 0)
            base.ioca();
        return programs.Count > 0;
    }

    /// <summary>Brings the local copies up to date; true when they were replaced.</summary>
    protected virtual bool iokw()
    {
        return false;
    }

    public virtual void iokv(bool showError, string message) { }

    /// <summary>Forgets the programs (their files are being replaced).</summary>
    public void iocb()
    {
        programs.Clear();
    }
}
