using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;

// Bases of the address-book access singletons of the I/O manager: the address books (*.adr) are
// kept in a local cache folder (ioce) that the derived class synchronises with the server; the
// base reads that folder.

/// <summary>
/// The DTBox address books in the cache folder ioce: the symbol table of each book by name (iocf);
/// iocd: the folder has been read; iocb: the registered instance.
/// </summary>
public class ioccq
{
    public static ioccq iocb;

    protected string ioce = "";
    protected readonly Dictionary<string, ioccs> iocf = new Dictionary<string, ioccs>(StringComparer.OrdinalIgnoreCase);
    protected bool iocd;

    /// <summary>
    /// Reads the cache folder again (only once unless forced): books whose file appeared, changed
    /// or went away are updated. True when something changed.
    /// </summary>
    public virtual bool iodx(bool forceRefresh)
    {
        if (iocd && !forceRefresh)
            return false;
        iocd = true;
        return AddressBooks.Scan(ioce, iocf, f => new ioccs(f), t => t.ioca());
    }

    /// <summary>The symbol table of a book; an unknown name is registered (its file may follow).</summary>
    public ioccs ioca(string name)
    {
        return AddressBooks.Get(ioce, iocf, name, f => new ioccs(f));
    }

    /// <summary>Refreshes the cache and reads the table's file again; true when the table changed.</summary>
    public bool ioma(ioccs table)
    {
        iodx(true);
        return table != null && table.ioca();
    }

    /// <summary>The books of the cache folder as last read (iodx), by name, with their symbol tables.</summary>
    public IEnumerable<KeyValuePair<string, ioccs>> Books { get { return iocf; } }
}

namespace qualelia.ADM
{
    /// <summary>
    /// A DTBox solution an address book is made from: its solution file (ioci) and libraries (iocj).
    /// </summary>
    public class ioccs : CSymbolObject
    {
        public qualelia.Utility.NetworkFile ioci { get; set; }
        public qualelia.Utility.NetworkFile[] iocj { get; set; }
    }
}

/// <summary>
/// The MicroSigma address books in the cache folder ioce: the symbol table of each book by name
/// (iocf); iocd: the folder has been read; iocb (also iocg): the registered instance.
/// </summary>
public class iocdw
{
    public static iocdw iocb;
    public static iocdw iocg { get { return iocb; } }

    protected string ioce = "";
    protected readonly Dictionary<string, iocdy> iocf = new Dictionary<string, iocdy>(StringComparer.OrdinalIgnoreCase);
    protected bool iocd;

    /// <summary>Reads the cache folder again (only once unless forced); true when something changed.</summary>
    public virtual bool ioeq(bool forceReload)
    {
        if (iocd && !forceReload)
            return false;
        iocd = true;
        return AddressBooks.Scan(ioce, iocf, f => new iocdy(f), t => t.ioca());
    }

    /// <summary>The symbol table of a book; an unknown name is registered (its file may follow).</summary>
    public iocdy ioca(string name)
    {
        return AddressBooks.Get(ioce, iocf, name, f => new iocdy(f));
    }

    /// <summary>Whether a book of that name is known (read from the folder or asked for).</summary>
    public bool HasAddressbook(string name)
    {
        return iocf.ContainsKey(name);
    }
}

namespace qualelia.Management.IoManager
{
    /// <summary>The name the MicroSigma access singleton derives from; the members are those of the global iocdw.</summary>
    public class iocdw : global::iocdw
    {
    }
}

internal static class AddressBooks
{
    internal static T Get<T>(string folder, Dictionary<string, T> books, string name, Func<string, T> create)
    {
        T table;
        if (!books.TryGetValue(name, out table))
            books[name] = table = create(Path.Combine(folder, name + ".adr"));
        return table;
    }

    internal static bool Scan<T>(string folder, Dictionary<string, T> books, Func<string, T> create, Func<T, bool> reload)
    {
        bool changed = false;
        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (Directory.Exists(folder))
            foreach (string file in Directory.GetFiles(folder, "*.adr"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                names.Add(name);
                changed |= !books.ContainsKey(name) | reload(Get(folder, books, name, create));
            }
        foreach (string name in new List<string>(books.Keys))
            if (!names.Contains(name))
                changed |= books.Remove(name);
        return changed;
    }
}

/// <summary>A Simotion address book: its name (ioca), file time in UTC (iocg) and project file (ioch).</summary>
public class iocbcz
{
    public string ioca { get; set; } = "";
    public DateTime iocg { get; set; }
    public string ioch { get; set; } = "";

    private readonly List<iocbdc> dataPoints = new List<iocbdc>();
    private readonly Dictionary<string, iocbdc> byName = new Dictionary<string, iocbdc>(StringComparer.OrdinalIgnoreCase);
    private DateTime readTime;

    /// <summary>The book's file (name.adr in the Simotion folder); set by the cache that hands the book out.</summary>
    public string FileName { get; set; } = "";

    /// <summary>
    /// The data points read by Refresh, in the order of the file. Each one's Parent is its unit (iocbdb), its name
    /// the last part of the dotted name; an array (iocbdd) has the bounds ioces..iocet and the type of its elements.
    /// </summary>
    public List<iocbdc> DataPoints { get { return dataPoints; } }

    /// <summary>
    /// Reads the book's file again when it changed since it was read (or was never read): one data point a line,
    /// its dotted name (units and data point) and its data type separated by a tab, then optionally its access
    /// (Read, Write, ReadWrite; Read when left out). An array's type is written "ARRAY [lo..hi] OF type". Lines
    /// starting with ';' and lines of an unknown type are skipped; a STRUCT or ARRAY of structures is listed but
    /// can't be read by a signal (iocc false). True when the file was read.
    /// </summary>
    public bool Refresh()
    {
        if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName))
        {
            dataPoints.Clear();
            byName.Clear();
            readTime = default(DateTime);
            return false;
        }
        DateTime time = File.GetLastWriteTimeUtc(FileName);
        if (time == readTime && dataPoints.Count > 0)
            return false;
        dataPoints.Clear();
        byName.Clear();
        Dictionary<string, iocbdb> units = new Dictionary<string, iocbdb>(StringComparer.OrdinalIgnoreCase);
        foreach (string line in File.ReadAllLines(FileName))
        {
            string[] parts = line.Split('\t');
            if (parts.Length < 2 || line.StartsWith(";"))
                continue;
            string name = parts[0].Trim();
            iocbdc point = NewDataPoint(parts[1].Trim());
            if (point == null || name.Length == 0 || byName.ContainsKey(name))
                continue;
            iocbcw access;
            point.ioceq = parts.Length > 2 && Enum.TryParse(parts[2].Trim(), true, out access) ? access : iocbcw.Read;
            int dot = name.LastIndexOf('.');
            point.Name = name.Substring(dot + 1);
            point.Parent = dot > 0 ? Unit(units, name.Substring(0, dot)) : null;
            dataPoints.Add(point);
            byName[name] = point;
        }
        readTime = time;
        return true;
    }

    /// <summary>
    /// The data point of a dotted name; for an element of an array ("unit.arr[3]", within its bounds) the array.
    /// False when the book has none.
    /// </summary>
    public bool TryGetDataPoint(string symbol, out iocbdc dataPoint)
    {
        dataPoint = null;
        if (string.IsNullOrEmpty(symbol))
            return false;
        if (byName.TryGetValue(symbol, out dataPoint))
            return true;
        int bracket = symbol.LastIndexOf('[');
        int index;
        iocbdc array;
        if (bracket > 0 && symbol.EndsWith("]") && int.TryParse(symbol.Substring(bracket + 1, symbol.Length - bracket - 2), out index)
            && byName.TryGetValue(symbol.Substring(0, bracket), out array) && array is iocbdd
            && index >= ((iocbdd)array).ioces && index <= ((iocbdd)array).iocet)
        {
            dataPoint = array;
            return true;
        }
        return false;
    }

    private static iocbdc NewDataPoint(string type)
    {
        System.Text.RegularExpressions.Match array = System.Text.RegularExpressions.Regex.Match(type,
            @"^ARRAY\s*\[\s*(-?\d+)\s*\.\.\s*(-?\d+)\s*\]\s*OF\s+(\w+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        int typeIndex = Array.FindIndex(iocbcx.ioca, t => string.Equals(t.ioce, array.Success ? array.Groups[3].Value : type, StringComparison.OrdinalIgnoreCase));
        if (typeIndex < 0)
            return null;
        bool readable = iocbcx.ioca[typeIndex].ioce != "STRUCT" && iocbcx.ioca[typeIndex].ioce != "ARRAY";
        if (!array.Success)
            return new iocbdc { iocep = typeIndex, iocc = readable };
        int low = int.Parse(array.Groups[1].Value), high = int.Parse(array.Groups[2].Value);
        return new iocbdd { iocep = typeIndex, iocc = readable, Dimension = 1, ioces = low, iocet = high, iocer = low };
    }

    private static iocbdb Unit(Dictionary<string, iocbdb> units, string name)
    {
        iocbdb unit;
        if (!units.TryGetValue(name, out unit))
        {
            int dot = name.LastIndexOf('.');
            units[name] = unit = new iocbdb { Name = name.Substring(dot + 1), Parent = dot > 0 ? Unit(units, name.Substring(0, dot)) : null };
        }
        return unit;
    }
}

/// <summary>
/// The XPact address books in the local folder m_localPath; m_allLoaded: they have been read; iocc
/// shows the manager's error messages; m_project: the X-Pact project of the folder's toc.ini.
/// </summary>
public partial class iocbly
{
    public static iocblw iocc;

    protected string m_localPath = "";
    protected bool m_allLoaded;

    /// <summary>Marks the books as read (only once unless forced); true when they were (re)read.</summary>
    public virtual bool iopz(bool force)
    {
        if (m_allLoaded && !force)
            return false;
        m_allLoaded = Directory.Exists(m_localPath);
        string toc = Path.Combine(m_localPath, "toc.ini");
        // without a toc.ini the project still has its first location (the request interface page shows its path), not set yet
        m_project = m_allLoaded && File.Exists(toc) ? CXPAdvProject.LoadIniFile(toc) : new CXPAdvProject { Locations = new[] { new CXPAdvProjectLocation("") } };
        return m_allLoaded;
    }

    /// <summary>Reports an error of the address books (iocc shows it).</summary>
    protected void AddError(string message)
    {
        iocc?.iopy(message);
    }

    /// <summary>Forgets the books read: their local copies are being replaced, or the server has none.</summary>
    protected void CacnelSynchronize()
    {
        m_allLoaded = false;
    }

    /// <summary>
    /// The address-book variables dragged in a data object, or null: the X-Pact variables for an
    /// X-Pact module (xpact), the reflective memory variables for the other.
    /// </summary>
    public CXPAdvVar[] ioca(IDataObject data, bool xpact)
    {
        if (data == null)
            return null;
        CXPAdvVar[] vars = data.GetData(typeof(CXPAdvVar[])) as CXPAdvVar[];
        CXPAdvVar var = data.GetData(typeof(CXPAdvVar)) as CXPAdvVar;
        vars = Array.FindAll(vars ?? (var != null ? new[] { var } : new CXPAdvVar[0]), v => (v is CXPAdvRfmVar) != xpact);
        return vars.Length > 0 ? vars : null;
    }
}
