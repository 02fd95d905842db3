using System;
using System.Collections.Generic;
using System.IO;

// Bases of further address-book access singletons of the I/O manager (OPC UA, M1, Simotion,
// TC-net): the books (*.adr) are kept in a local cache folder that the derived class synchronises
// with the server; the base reads and clears that folder.

/// <summary>The *.adr files of a cache folder with their times, to tell when the set changed.</summary>
internal class AdrFolder
{
    private readonly Dictionary<string, DateTime> files = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Reads the folder again; true when a file appeared, changed or went away.</summary>
    public bool Scan(string folder)
    {
        Dictionary<string, DateTime> now = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            foreach (string file in Directory.GetFiles(folder, "*.adr"))
                now[Path.GetFileNameWithoutExtension(file)] = File.GetLastWriteTimeUtc(file);
        bool changed = now.Count != files.Count;
        foreach (KeyValuePair<string, DateTime> f in now)
        {
            DateTime t;
            changed |= !files.TryGetValue(f.Key, out t) || t != f.Value;
        }
        files.Clear();
        foreach (KeyValuePair<string, DateTime> f in now)
            files.Add(f.Key, f.Value);
        return changed;
    }

    /// <summary>Deletes the local copies, so they are not taken as valid books.</summary>
    public void Clear(string folder)
    {
        files.Clear();
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            return;
        foreach (string file in Directory.GetFiles(folder, "*.adr"))
        {
            try { File.Delete(file); }
            catch (Exception ex) { qualelia.Logging.qualeliaLogger.DebugFormat("Could not delete address book {0}: {1}", file, ex.Message); }
        }
    }

    public static string NameOf(string file)
    {
        return string.IsNullOrEmpty(file) ? "" : Path.GetFileNameWithoutExtension(file);
    }
}

/// <summary>
/// The OPC UA address books in the cache folder iocg (also iocj): the symbols of each book
/// (ioca(name)); iolx fetches the server's books; iocd: the registered instance.
/// </summary>
public class iocaoi
{
    public static iocaoi iocd;

    protected string iocg = "";
    protected string iocj { get { return iocg; } }

    private readonly AdrFolder folder = new AdrFolder();
    private readonly Dictionary<string, iocaoj> books = new Dictionary<string, iocaoj>(StringComparer.OrdinalIgnoreCase);
    private bool loaded;

    /// <summary>Brings the cache folder up to date with the server; the base has nothing to fetch.</summary>
    protected virtual void iolx() { }

    /// <summary>Updates and reads the cache folder (only once unless forced); true when the books were read.</summary>
    public virtual bool iolw(bool force)
    {
        if (loaded && !force)
            return false;
        iolx();
        folder.Scan(iocg);
        loaded = true;
        return true;
    }

    /// <summary>Deletes the local copies.</summary>
    public void ioca()
    {
        folder.Clear(iocg);
        books.Clear();
    }

    /// <summary>The symbols of the book (a name or a file name), read when first asked for.</summary>
    public iocaoj ioca(string file)
    {
        return AddressBooks.Get(iocg, books, AdrFolder.NameOf(file), f => new iocaoj(f));
    }
}

/// <summary>
/// The M1 address books in the cache folder iocb; iocc: they have been read; iokr reports a
/// failure; ioca: the registered instance.
/// </summary>
public class iocajk
{
    public static iocajk ioca;

    protected string iocb = "";
    protected bool iocc;

    private readonly AdrFolder folder = new AdrFolder();

    /// <summary>Reads the cache folder (only once unless forced); true when it could be read.</summary>
    public virtual bool iokq(bool force)
    {
        if (iocc && !force)
            return false;
        try
        {
            folder.Scan(iocb);
            iocc = Directory.Exists(iocb);
        }
        catch (Exception ex)
        {
            iocc = false;
            iokr(false, ex.Message);
        }
        return iocc;
    }

    /// <summary>Logs a failure of the address-book access; showMessage: the derived class shows it too.</summary>
    public virtual void iokr(bool showMessage, string message)
    {
        qualelia.Logging.qualeliaLogger.DebugFormat("M1 address books: {0}", message);
    }
}

/// <summary>
/// The Simotion address books in the cache folder iocd by name (ioce); iocc: they have been read;
/// ioca(name) reads one book (again).
/// </summary>
public class iocbcy : SimotionAddressBooks
{
    /// <summary>The instance in use (the I/O manager's derived manager registers itself).</summary>
    public static new iocbcy ioca { get; set; }
}

/// <summary>Base of iocbcy holding its method ioca(name) (iocbcy.ioca is also the instance in use).</summary>
public class SimotionAddressBooks
{
    protected string iocd = "";
    protected bool iocc;
    protected readonly Dictionary<string, iocbcz> ioce = new Dictionary<string, iocbcz>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The books read (the Simotion address book page lists them).</summary>
    public List<iocbcz> ioch { get { return new List<iocbcz>(ioce.Values); } }

    /// <summary>Reads the cache folder (only once unless forced); true when the books were read.</summary>
    public virtual bool ioon(bool force)
    {
        if (iocc && !force)
            return false;
        ioce.Clear();
        if (Directory.Exists(iocd))
            foreach (string file in Directory.GetFiles(iocd, "*.adr"))
                ioca(Path.GetFileNameWithoutExtension(file));
        iocc = true;
        return true;
    }

    /// <summary>Takes the book of the name from the cache folder; a book whose file is gone is dropped.</summary>
    public void ioca(string name)
    {
        string file = Path.Combine(iocd, name + ".adr");
        if (!File.Exists(file))
        {
            ioce.Remove(name);
            return;
        }
        iocbcz book;
        if (!ioce.TryGetValue(name, out book))
            ioce[name] = book = new iocbcz { ioca = name };
        book.iocg = File.GetLastWriteTimeUtc(file);
    }
}

/// <summary>
/// The TC-net address books in the cache folder iocd (also iocg); iooy fetches the server's books,
/// ioox reads the folder, ioca() deletes the local copies.
/// </summary>
public class iocbev : TcNetAddressBooks
{
    /// <summary>The instance in use (the I/O manager's derived manager registers itself).</summary>
    public static new iocbev ioca { get; set; }
}

/// <summary>Base of iocbev holding its method ioca() (iocbev.ioca is also the instance in use).</summary>
public class TcNetAddressBooks
{
    protected string iocd = "";
    protected string iocg { get { return iocd; } }

    private readonly AdrFolder folder = new AdrFolder();

    /// <summary>Brings the cache folder up to date with the server; the base has nothing to fetch.</summary>
    protected virtual void iooy() { }

    /// <summary>Reads the cache folder, after fetching the server's books unless passive; true when the books changed.</summary>
    public virtual bool ioox(bool passive)
    {
        if (!passive)
            iooy();
        return folder.Scan(iocd);
    }

    public void ioca()
    {
        folder.Clear(iocd);
    }
}
