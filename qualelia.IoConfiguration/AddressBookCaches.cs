using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;

// Local caches of the address books the server keeps (HPCi, PcLink, XPact, EtherCAT, M1). The I/O
// manager's singletons derive from them and add the download from the server. Where callers use one
// name for a member and for methods, the methods sit in a base class so both resolve.

/// <summary>Progress of loading an address book: current of total steps.</summary>
public delegate void iocajj(int current, int total);

/// <summary>Progress of loading an XPact address book: current of total steps.</summary>
public delegate void iocblb(int current, int total);

/// <summary>An M1 controller's address book that can load its symbols (ioca), reporting progress.</summary>
public interface iocajl
{
    void ioca(iocajj progress);
}

/// <summary>
/// The HPCi address books in the local folder iock (toc.ini and *.tsv signal lists): the signals by name
/// (ioct, read on first use), the devices and time classes toc.ini sorts the lists into, the check against
/// the server (iojy/ioka) and removing the local files (iocb).
/// </summary>
public class iocaay
{
    public static iocaay iocj;

    protected string iock = "";
    protected Dictionary<string, CHPCiSignal> ioct;
    private bool checkedOnce;
    private HPCiDevice[] devices = new HPCiDevice[0];
    private HPCiTimeClass[] timeClasses = new HPCiTimeClass[0];
    private readonly Dictionary<CHPCiSignal, HPCiEpch> places = new Dictionary<CHPCiSignal, HPCiEpch>();

    /// <summary>The signals of the local files by name; read again when the cache was dropped.</summary>
    public Dictionary<string, CHPCiSignal> ioca()
    {
        if (ioct != null)
            return ioct;
        Dictionary<string, CHPCiSignal> signals = new Dictionary<string, CHPCiSignal>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, List<CHPCiSignal>> lists = new Dictionary<string, List<CHPCiSignal>>(StringComparer.OrdinalIgnoreCase);
        try
        {
            if (Directory.Exists(iock))
                foreach (string file in Directory.GetFiles(iock, "*.tsv"))
                {
                    List<CHPCiSignal> list = new List<CHPCiSignal>();
                    foreach (string line in File.ReadAllLines(file))
                    {
                        // Name, data type, comment 1, comment 2, KKS name parts, logical address, CC100 time class
                        // (empty: not a CC100 signal) and bit; a header row starts with "Name".
                        string[] col = line.Split('\t');
                        if (col[0].Trim().Length == 0 || col[0].Trim().Equals("Name", StringComparison.OrdinalIgnoreCase))
                            continue;
                        CHPCiSignal s = new CHPCiSignal { Name = col[0].Trim() };
                        DataType type;
                        s.Type = col.Length > 1 && Enum.TryParse(col[1].Trim(), true, out type) ? type : DataType.Float;
                        if (col.Length > 2) s.Comment1 = col[2];
                        if (col.Length > 3) s.Comment2 = col[3];
                        if (col.Length > 4) s.KName = col[4];
                        if (col.Length > 5) s.KKName = col[5];
                        if (col.Length > 6) s.SName = col[6];
                        if (col.Length > 7) s.LogicalAddress = col[7].Trim();
                        int number;
                        if (col.Length > 8 && int.TryParse(col[8].Trim(), out number))
                        {
                            s.IsCC100Signal = true;
                            s.cc100TimeClass = number;
                            if (col.Length > 9 && int.TryParse(col[9].Trim(), out number))
                                s.cc100BitNr = number;
                        }
                        signals[s.Name] = s;
                        list.Add(s);
                    }
                    lists[Path.GetFileName(file)] = list;
                }
            ReadContents(lists);
        }
        catch (Exception ex)
        {
            iojz(false, ex.Message);
        }
        return ioct = signals;
    }

    /// <summary>
    /// Sorts the signal lists as toc.ini names them: lines "device\control system\epoch=file.tsv" in its
    /// section [Epchs], lines "link number=file.tsv" in its section [TimeClasses].
    /// </summary>
    private void ReadContents(Dictionary<string, List<CHPCiSignal>> lists)
    {
        List<HPCiDevice> deviceList = new List<HPCiDevice>();
        Dictionary<HPCiDevice, List<HPCiControlSystem>> systems = new Dictionary<HPCiDevice, List<HPCiControlSystem>>();
        Dictionary<HPCiControlSystem, List<HPCiEpch>> epchs = new Dictionary<HPCiControlSystem, List<HPCiEpch>>();
        List<HPCiTimeClass> classes = new List<HPCiTimeClass>();
        places.Clear();
        devices = new HPCiDevice[0];
        timeClasses = new HPCiTimeClass[0];
        string toc = Path.Combine(iock, "toc.ini");
        string section = "";
        foreach (string raw in File.Exists(toc) ? File.ReadAllLines(toc) : new string[0])
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                section = line.Substring(1, line.Length - 2).Trim();
                continue;
            }
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line[0] == ';' || eq <= 0)
                continue;
            string key = line.Substring(0, eq).Trim();
            List<CHPCiSignal> list;
            if (!lists.TryGetValue(line.Substring(eq + 1).Trim(), out list))
                list = new List<CHPCiSignal>();
            HPCiEpch epch = null;
            int link;
            if (section.Equals("TimeClasses", StringComparison.OrdinalIgnoreCase) && int.TryParse(key, out link) && link >= 0)
            {
                while (classes.Count <= link)
                    classes.Add(null);
                epch = classes[link] = new HPCiTimeClass(key, list);
            }
            else if (section.Equals("Epchs", StringComparison.OrdinalIgnoreCase))
            {
                string[] path = key.Split('\\');
                if (path.Length != 3)
                    continue;
                HPCiDevice device = deviceList.Find(d => d.Name == path[0]);
                if (device == null)
                {
                    deviceList.Add(device = new HPCiDevice(path[0]));
                    systems[device] = new List<HPCiControlSystem>();
                }
                HPCiControlSystem cs = systems[device].Find(c => c.Name == path[1]);
                if (cs == null)
                {
                    systems[device].Add(cs = new HPCiControlSystem(path[1], device));
                    epchs[cs] = new List<HPCiEpch>();
                }
                epchs[cs].Add(epch = new HPCiEpch(path[2], cs, list));
            }
            if (epch != null)
                foreach (CHPCiSignal s in list)
                    if (!places.ContainsKey(s))
                        places[s] = epch;
        }
        foreach (HPCiDevice device in deviceList)
        {
            foreach (HPCiControlSystem cs in systems[device])
                cs.Epchs = epchs[cs].ToArray();
            device.ControlSystems = systems[device].ToArray();
        }
        devices = deviceList.ToArray();
        timeClasses = classes.ToArray();
    }

    /// <summary>The devices of the address book (toc.ini's [Epchs]).</summary>
    public HPCiDevice[] Devices
    {
        get { ioca(); return devices; }
    }

    /// <summary>The time classes of the HPCi links by link number (toc.ini's [TimeClasses]); null where a link has none.</summary>
    public HPCiTimeClass[] TimeClasses
    {
        get { ioca(); return timeClasses; }
    }

    /// <summary>The signal of the symbol and where the address book lists it (device, control system, epoch); nulls for what is not found.</summary>
    public void FindSymbol(string symbol, out HPCiDevice device, out HPCiControlSystem controlSystem, out HPCiEpch epch, out CHPCiSignal signal)
    {
        signal = ioca(symbol);
        device = null;
        controlSystem = null;
        if (signal == null || !places.TryGetValue(signal, out epch))
        {
            epch = null;
            return;
        }
        controlSystem = epch.ControlSystem;
        device = controlSystem == null ? null : controlSystem.Device;
    }

    /// <summary>The signal of that name, or null.</summary>
    public CHPCiSignal ioca(string name)
    {
        CHPCiSignal s;
        return name != null && ioca().TryGetValue(name, out s) ? s : null;
    }

    /// <summary>The signals dragged from the symbol browser (as an array, or their names as text), or null.</summary>
    public CHPCiSignal[] ioca(IDataObject data)
    {
        if (data == null)
            return null;
        if (data.GetDataPresent(typeof(CHPCiSignal[])))
            return data.GetData(typeof(CHPCiSignal[])) as CHPCiSignal[];
        if (!data.GetDataPresent(DataFormats.Text))
            return null;
        List<CHPCiSignal> found = new List<CHPCiSignal>();
        foreach (string name in ((string)data.GetData(DataFormats.Text)).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            CHPCiSignal s = ioca(name.Trim());
            if (s != null)
                found.Add(s);
        }
        return found.Count > 0 ? found.ToArray() : null;
    }

    /// <summary>Removes the local address book files and drops the cache.</summary>
    public void iocb()
    {
        ioct = null;
        try
        {
            if (Directory.Exists(iock))
                foreach (string file in Directory.GetFiles(iock))
                    File.Delete(file);
        }
        catch (Exception ex)
        {
            iojz(false, ex.Message);
        }
    }

    /// <summary>Checks the local files against the server once, or again when forced; true when they changed.</summary>
    public virtual bool iojy(bool force, bool interactive)
    {
        if (checkedOnce && !force)
            return false;
        checkedOnce = true;
        bool changed = ioka(force);
        if (changed)
            ioct = null;
        return changed;
    }

    /// <summary>Brings the local files in line with the server; without a server nothing changes.</summary>
    protected virtual bool ioka(bool force)
    {
        ioct = null;
        return false;
    }

    /// <summary>Reports a message; the base only logs it.</summary>
    public virtual void iojz(bool show, string message)
    {
        global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Logging.Level.Exception, message);
    }
}

/// <summary>Reading the PcLink address books (one dBase file per host) of the local folder iocc.</summary>
public class PcLinkAddressBooks
{
    protected string iocc = "";
    private readonly Dictionary<string, List<CPcLinkSymbol>> books = new Dictionary<string, List<CPcLinkSymbol>>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Drops every book read, so they are read again from the files.</summary>
    public void ioma()
    {
        books.Clear();
    }

    /// <summary>Drops the book of that name, so it is read again on its next use.</summary>
    public virtual void ioma(string name)
    {
        if (name != null)
            books.Remove(name);
    }

    /// <summary>The folder's books are checked; when they changed the books read are dropped. True: changed.</summary>
    public virtual bool iomv(bool changed)
    {
        if (changed)
            ioma();
        return changed;
    }

    /// <summary>Reports a message; the base only logs it.</summary>
    public virtual void iomw(bool isError, string message)
    {
        global::qualelia.Logging.qualeliaLogger.Log(isError ? global::qualelia.Logging.Level.Exception : global::qualelia.Logging.Level.Info, message);
    }

    /// <summary>The networks named in the host's book, in their order.</summary>
    public List<string> ioca(string host)
    {
        List<string> networks = new List<string>();
        foreach (CPcLinkSymbol s in Read(host))
            if (!string.IsNullOrEmpty(s.Network) && !networks.Contains(s.Network))
                networks.Add(s.Network);
        return networks;
    }

    /// <summary>The host's symbols on the network (all of them for an empty network).</summary>
    public List<CPcLinkSymbol> ioca(string host, string network)
    {
        List<CPcLinkSymbol> all = Read(host);
        if (string.IsNullOrEmpty(network))
            return new List<CPcLinkSymbol>(all);
        return all.FindAll(s => s.Network == network);
    }

    private List<CPcLinkSymbol> Read(string host)
    {
        List<CPcLinkSymbol> list;
        if (string.IsNullOrEmpty(host))
            return new List<CPcLinkSymbol>();
        if (books.TryGetValue(host, out list))
            return list;
        list = new List<CPcLinkSymbol>();
        string file = Path.Combine(iocc, host + ".dbf");
        try
        {
            if (File.Exists(file))
                foreach (Dictionary<string, string> row in ReadDbf(file))
                {
                    string type = Field(row, "TYPE");
                    list.Add(new CPcLinkSymbol
                    {
                        Name = Field(row, "NAME"),
                        Description = Field(row, "DESC"),
                        DType = type.StartsWith("D", StringComparison.OrdinalIgnoreCase) || type.StartsWith("B", StringComparison.OrdinalIgnoreCase) ? DataType.Digital : DataType.Float,
                        DropNr = Int(Field(row, "DROP")),
                        RegisterNr = Int(Field(row, "REG")),
                        BitNr = Int(Field(row, "BIT")),
                        Network = Field(row, "N"),
                    });
                }
        }
        catch (Exception ex)
        {
            iomw(true, ex.Message);
        }
        books[host] = list;
        return list;
    }

    /// <summary>The value of the first field whose name starts with the prefix.</summary>
    private static string Field(Dictionary<string, string> row, string prefix)
    {
        foreach (KeyValuePair<string, string> f in row)
            if (f.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (prefix != "N" || f.Key.StartsWith("NET", StringComparison.OrdinalIgnoreCase) || f.Key == "NW"))
                return f.Value;
        return "";
    }

    private static int Int(string s)
    {
        int v;
        return int.TryParse(s, out v) ? v : 0;
    }

    /// <summary>The records of a dBase III file (deleted ones left out), field name to trimmed text.</summary>
    private static List<Dictionary<string, string>> ReadDbf(string file)
    {
        byte[] b = File.ReadAllBytes(file);
        int count = BitConverter.ToInt32(b, 4), headerLength = BitConverter.ToInt16(b, 8), recordLength = BitConverter.ToInt16(b, 10);
        List<KeyValuePair<string, int>> fields = new List<KeyValuePair<string, int>>();
        for (int p = 32; p + 32 <= headerLength && b[p] != 0x0D; p += 32)
            fields.Add(new KeyValuePair<string, int>(Encoding.ASCII.GetString(b, p, 11).TrimEnd('\0', ' '), b[p + 16]));
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        for (int r = 0; r < count && headerLength + (r + 1) * recordLength <= b.Length; r++)
        {
            int p = headerLength + r * recordLength;
            if (b[p] == '*')
                continue;
            Dictionary<string, string> row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            p++;
            foreach (KeyValuePair<string, int> f in fields)
            {
                row[f.Key] = Encoding.Default.GetString(b, p, f.Value).Trim();
                p += f.Value;
            }
            rows.Add(row);
        }
        return rows;
    }
}

/// <summary>The PcLink address books; iocb is the manager registered by the I/O manager, ioma the one callers use.</summary>
public class iocarx : PcLinkAddressBooks
{
    public static iocarx iocb;

    /// <summary>The registered manager; a plain local one until the I/O manager registers its own.</summary>
    public static iocarx ioma
    {
        get { return iocb ?? (iocb = new iocarx()); }
    }
}

/// <summary>The XPact address books of the local folder iocc by configuration name; iocd: the folder was checked.</summary>
public class XPactAddressBooks
{
    protected string iocc = "";
    protected bool iocd;
    protected readonly Dictionary<string, iocbld> books = new Dictionary<string, iocbld>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, DateTime> read = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Drops the books read and the check, so the next use checks and reads again.</summary>
    public void ioma()
    {
        iocd = false;
        books.Clear();
        read.Clear();
    }

    /// <summary>Checks the folder once, or again when forced; true when books changed.</summary>
    public virtual bool iopv(bool force)
    {
        if (iocd && !force)
            return false;
        iocd = true;
        return ioca();
    }

    /// <summary>Brings the books in line with the folder's *.adr files; true when one came, went or changed.</summary>
    public bool ioca()
    {
        bool changed = false;
        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (Directory.Exists(iocc))
            foreach (string file in Directory.GetFiles(iocc, "*.adr"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                names.Add(name);
                DateTime time = File.GetLastWriteTimeUtc(file), last;
                if (!read.TryGetValue(name, out last) || last != time)
                {
                    read[name] = time;
                    books[name] = new iocbld(name, file);
                    changed = true;
                }
            }
        foreach (string name in new List<string>(read.Keys))
            if (!names.Contains(name))
            {
                read.Remove(name);
                books.Remove(name);
                changed = true;
            }
        return changed;
    }

    /// <summary>The book of the configuration, or null when the folder has none.</summary>
    public iocbld ioca(string name)
    {
        iocbld book;
        if (!iocd)
            iopv(false);
        return name != null && books.TryGetValue(name, out book) ? book : null;
    }

    /// <summary>Reports an error; the base only logs it.</summary>
    public virtual void iopw(string errorMessage)
    {
        global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Logging.Level.Exception, errorMessage);
    }
}

/// <summary>The XPact address books; ioca: the books by configuration name.</summary>
public class iocblc : XPactAddressBooks
{
    public new Dictionary<string, iocbld> ioca { get { return books; } }
}

/// <summary>
/// An XPact address book (.adr): sections "[resource]" naming the OPC resource, then one tag a line
/// ("tag" or "tag=DataType,Address,Comment", the comment kept by its resource); ';' starts a comment. Read by
/// ioca(progress) and on the first look-up.
/// </summary>
public class iocbld
{
    private readonly string file;
    private Dictionary<string, KeyValuePair<iocblg, string>> tags;

    public iocbld(string name, string file)
    {
        Name = name;
        this.file = file;
    }

    public string Name { get; }

    /// <summary>Reads the book (again), reporting progress by line.</summary>
    public void ioca(iocblb progress)
    {
        tags = new Dictionary<string, KeyValuePair<iocblg, string>>(StringComparer.OrdinalIgnoreCase);
        string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        iocblg resource = new iocblg();
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.StartsWith("["))
                resource = new iocblg { Name = line.Trim('[', ']').Trim() };
            else if (line.Length > 0 && line[0] != ';')
            {
                string[] parts = line.Split(new[] { '=' }, 2);
                string tag = parts[0].Trim();
                if (tag.Length > 0)
                    tags[tag] = new KeyValuePair<iocblg, string>(resource, tag);
                string[] values = parts.Length > 1 ? parts[1].Split(new[] { ',' }, 3) : new string[0];
                if (tag.Length > 0 && values.Length > 2)
                    resource.Comments[tag] = values[2].Trim();
            }
            if (progress != null)
                progress(i + 1, lines.Length);
        }
    }

    /// <summary>The resource holding the tag at the OPC address (tag: its spelling in the book), or null.</summary>
    public iocblg ioca(string address, ref string tag)
    {
        KeyValuePair<iocblg, string> entry;
        if (tags == null)
            ioca((iocblb)null);
        if (address == null || !tags.TryGetValue(address, out entry))
            return null;
        tag = entry.Value;
        return entry.Key;
    }
}

/// <summary>The EtherCAT symbol files by configuration, made by the derived manager (ioia).</summary>
public abstract class EthercatSymbolFiles
{
    private readonly Dictionary<string, iocud> files = new Dictionary<string, iocud>(StringComparer.OrdinalIgnoreCase);

    protected abstract iocud ioia(CEthercatSymbolSettings info);

    /// <summary>The symbol file of the settings' configuration (made on first use); null without settings.</summary>
    public iocud ioca(CEthercatSymbolSettings settings)
    {
        iocud file;
        if (settings == null)
            return null;
        string key = settings.ConfigName ?? "";
        if (!files.TryGetValue(key, out file))
            files[key] = file = ioia(settings);
        return file;
    }

    /// <summary>Drops the files, so each is checked against the server again.</summary>
    public void iocb()
    {
        files.Clear();
    }
}

/// <summary>The EtherCAT symbol files; ioca: the registered manager, iocb: the local folder.</summary>
public abstract class iocuc : EthercatSymbolFiles
{
    public static new iocuc ioca { get; set; }

    protected string iocb = "";
}

/// <summary>
/// The local copy (iocg) of an EtherCAT configuration's symbol file (iocl: its settings); ioib checks it
/// against the server (ioid) once or when forced, iocj holds the last message.
/// </summary>
public class iocud
{
    private bool synced;

    public iocud(CEthercatSymbolSettings settings, string folder)
    {
        iocl = settings;
        iocg = Path.Combine(folder ?? "", (settings.ConfigName ?? "") + ".xml");
    }

    public CEthercatSymbolSettings iocl { get; }
    public string iocg { get; }
    public string iocj { get; set; } = "";

    public virtual bool ioib(bool force)
    {
        if (synced && !force)
            return false;
        synced = true;
        return ioid();
    }

    /// <summary>Brings the local copy in line with the server; without a server nothing changes.</summary>
    protected virtual bool ioid()
    {
        return false;
    }

    public virtual void ioic(bool show, string val)
    {
        iocj = val;
    }

    /// <summary>Removes the local copy.</summary>
    protected void iocc()
    {
        try
        {
            if (File.Exists(iocg))
                File.Delete(iocg);
        }
        catch (Exception ex)
        {
            ioic(false, ex.Message);
        }
    }
}
