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
