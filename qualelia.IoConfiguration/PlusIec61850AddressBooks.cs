using System;
using System.Collections.Generic;
using System.IO;
using qualelia;

// Local copies of the address books (*.adr) of PlusControl devices, IEC 61850 servers, Simadyn D
// CPUs and MMC programs. Where callers use one name both as a method and as a property, the method
// sits in a readable base class (a call finds the base method, a read the derived property).

/// <summary>
/// Base of ioczk: reading a PlusControl address book file (ioca()) into its symbol tree (Root).
/// One symbol a line, fields separated by tabs: full name (folders joined by '.'), data type,
/// flags ("C": a control symbol), unit, comment. Lines starting with '#' are comments.
/// </summary>
public class PlusAddressBookFile
{
    private DateTime loaded = DateTime.MinValue;

    protected PlusAddressBookFile(string file)
    {
        File = file ?? "";
    }

    public string File { get; private set; }

    protected ioczl Root { get; private set; }

    /// <summary>Reads the file again when it changed since it was read; no file leaves no tree.</summary>
    public void ioca()
    {
        DateTime time = System.IO.File.Exists(File) ? System.IO.File.GetLastWriteTimeUtc(File) : DateTime.MinValue;
        if (time == loaded && (Root != null || time == DateTime.MinValue))
            return;
        loaded = time;
        Root = null;
        if (time == DateTime.MinValue)
            return;
        ioczl root = new ioczl(null, "");
        Dictionary<string, ioczl> folders = new Dictionary<string, ioczl>(StringComparer.OrdinalIgnoreCase) { { "", root } };
        foreach (string line in System.IO.File.ReadAllLines(File))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] f = line.Split('\t');
            string path = f[0].Trim();
            int dot = path.LastIndexOf('.');
            ioczm s = new ioczm(Folder(folders, dot < 0 ? "" : path.Substring(0, dot)), path.Substring(dot + 1));
            s.ioce = f.Length > 1 ? f[1].Trim() : "";
            s.iocd = TypeOf(s.ioce);
            s.iocb = s.iocd == DataType.Digital;
            s.iocc = s.iocd != DataType.Unassigned;
            s.ioca = f.Length > 2 && f[2].Contains("C");
            s.iocbr = f.Length > 3 ? f[3] : "";
            s.iocaa = f.Length > 4 ? f[4] : "";
        }
        Root = root;
    }

    private static ioczl Folder(Dictionary<string, ioczl> folders, string path)
    {
        ioczl folder;
        if (!folders.TryGetValue(path, out folder))
        {
            int dot = path.LastIndexOf('.');
            folder = new ioczl(Folder(folders, dot < 0 ? "" : path.Substring(0, dot)), path.Substring(dot + 1));
            folders[path] = folder;
        }
        return folder;
    }

    /// <summary>The acquisition's data type of a PLC type; Unassigned: not supported.</summary>
    private static DataType TypeOf(string type)
    {
        switch (type.ToUpperInvariant())
        {
            case "BOOL": case "BIT": return DataType.Digital;
            case "SINT": return DataType.dtSInt8;
            case "USINT": case "BYTE": return DataType.dtByte;
            case "INT": return DataType.dtInt16;
            case "UINT": case "WORD": return DataType.dtUInt16;
            case "DINT": return DataType.dtInt32;
            case "UDINT": case "DWORD": return DataType.dtUInt32;
            case "LINT": return DataType.dtInt64;
            case "REAL": return DataType.dtFloat;
            case "LREAL": return DataType.dtDouble;
            case "STRING": return DataType.dtString;
            default: return DataType.Unassigned;
        }
    }
}

/// <summary>The address book of a PlusControl device (ioch: its number): ioca() reads it, ioca is its symbol tree (null: none read).</summary>
public class ioczk : PlusAddressBookFile
{
    public ioczk(int device, string file) : base(file)
    {
        ioch = device;
    }

    public int ioch { get; private set; }

    public new ioczl ioca { get { return Root; } }
}

/// <summary>Base of iocadh: the local folder (iocc, also iocf) and the address book of a server by name (ioca(name)).</summary>
public class Iec61850AddressBookFolder
{
    protected readonly Dictionary<string, iocadi> books = new Dictionary<string, iocadi>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The local folder.</summary>
    protected string iocc = "";

    /// <summary>The folder the address books (*.adr) are in.</summary>
    protected string iocf { get { return iocc; } }

    /// <summary>The address book "name.adr" of the folder; its symbols are read by the book itself.</summary>
    public iocadi ioca(string name)
    {
        name = name ?? "";
        iocadi book;
        if (!books.TryGetValue(name, out book))
            books[name] = book = new iocadi(name, Path.Combine(iocf, name + ".adr"));
        return book;
    }
}

/// <summary>
/// The IEC 61850 address books. ioca: the manager the I/O manager created; iokf(full) brings the
/// local copies up to date (iokg: the download, once or when full) and tells whether a book was
/// added, changed or removed; iocb() deletes the local copies.
/// </summary>
public class iocadh : Iec61850AddressBookFolder
{
    public static new iocadh ioca { get; set; }

    private readonly Dictionary<string, DateTime> times = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
    private bool checkedOnce;

    public virtual bool iokf(bool full)
    {
        if (full || !checkedOnce)
        {
            checkedOnce = true;
            iokg();
        }
        bool changed = false;
        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (Directory.Exists(iocf))
            foreach (string file in Directory.GetFiles(iocf, "*.adr"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                DateTime time = File.GetLastWriteTimeUtc(file), old;
                names.Add(name);
                if (!times.TryGetValue(name, out old) || old != time)
                {
                    times[name] = time;
                    books.Remove(name);
                    changed = true;
                }
            }
        foreach (string name in new List<string>(times.Keys))
            if (!names.Contains(name))
            {
                times.Remove(name);
                books.Remove(name);
                changed = true;
            }
        return changed;
    }

    /// <summary>Downloads the server's address books; the folder is created when missing.</summary>
    protected virtual void iokg()
    {
        if (!string.IsNullOrEmpty(iocc))
            Directory.CreateDirectory(iocc);
    }

    /// <summary>Deletes the local address books (before a download, or when the server has none).</summary>
    public void iocb()
    {
        if (!string.IsNullOrEmpty(iocf) && Directory.Exists(iocf))
            foreach (string file in Directory.GetFiles(iocf, "*.adr"))
            {
                try { File.Delete(file); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        books.Clear();
        times.Clear();
    }
}

/// <summary>
/// The Simadyn D address books in the local folder LocalFolder, one "cpu.adr" a CPU: ioiv(force)
/// reads the folder (once, or again when forced; true when it was read), ioca(cpu) the book of a
/// CPU (null: none), ioca(interface) takes the interface the books are for.
/// </summary>
public class iocbca
{
    private readonly Dictionary<string, iocbcb> books = new Dictionary<string, iocbcb>(StringComparer.OrdinalIgnoreCase);
    private bool read;
    private iocbcj sdInterface;

    public string LocalFolder { get; set; } = "";

    public virtual bool ioiv(bool force)
    {
        if (read && !force)
            return false;
        read = true;
        books.Clear();
        if (!string.IsNullOrEmpty(LocalFolder) && Directory.Exists(LocalFolder))
            foreach (string file in Directory.GetFiles(LocalFolder, "*.adr"))
                books[Path.GetFileNameWithoutExtension(file)] = new iocbcb { ioca = file, iocb = File.GetLastWriteTimeUtc(file) };
        return true;
    }

    /// <summary>Takes the interface the books are for; another interface than before reads the folder again.</summary>
    public void ioca(iocbcj sd)
    {
        if (!ReferenceEquals(sd, sdInterface))
            read = false;
        sdInterface = sd;
        ioiv(false);
    }

    /// <summary>The CPUs that have an address book (the Simadyn page's processor column offers them).</summary>
    public IEnumerable<string> Cpus
    {
        get
        {
            ioiv(false);
            return books.Keys;
        }
    }

    public iocbcb ioca(string cpu)
    {
        ioiv(false);
        iocbcb book;
        return cpu != null && books.TryGetValue(cpu, out book) ? book : null;
    }
}

/// <summary>A program of the MMC address books (a sub folder of the local folder), by its name.</summary>
public class iocakg
{
    public iocakg(string name)
    {
        Name = name ?? "";
    }

    public string Name { get; private set; }
}
