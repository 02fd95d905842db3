using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;

/// <summary>
/// The MMS address books of the client, kept like the IEC 61850 ones (iomagc): ioma is the one
/// manager; iogk(force) brings the local copies ("MMS" beside the client) up to date with the
/// server's "%serverpath%MMS\*.adr" (once, or again when forced) and tells whether a book was added,
/// changed or removed; ioca(name) gives the symbol table of the connection's book "name.adr" (null:
/// none). The server writes the book of a connection when the connection page's "create address
/// book" command has scanned it.
/// A book holds one variable a line, fields separated by tabs: the full name ("Domain/Variable",
/// the components of a structure joined with '$') and the MMS type name; lines starting with '#'
/// are comments.
/// </summary>
internal class iomanw
{
    private static iomanw instance;

    private readonly Dictionary<string, ioclt> books = new Dictionary<string, ioclt>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, DateTime> times = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
    private readonly string folder;
    private bool checkedOnce;

    public static iomanw ioma
    {
        get
        {
            if (instance == null)
                instance = new iomanw();
            return instance;
        }
    }

    protected iomanw()
    {
        folder = ClientPath.GetAbsolutePath("MMS");
    }

    /// <summary>The symbol table of the address book <paramref name="name"/>; null when there is no such book.</summary>
    public ioclt ioca(string name)
    {
        name = name ?? "";
        ioclt table;
        if (books.TryGetValue(name, out table))
            return table;
        string file = Path.Combine(folder, name + ".adr");
        if (name.Length == 0 || !File.Exists(file))
            return null;
        table = Read(name, file);
        books[name] = table;
        return table;
    }

    /// <summary>Downloads the server's books (once, or again when forced) and tells whether a local book changed since the last call.</summary>
    public bool iogk(bool force)
    {
        if (force || !checkedOnce)
        {
            checkedOnce = true;
            Download();
        }
        bool changed = false;
        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (Directory.Exists(folder))
            foreach (string file in Directory.GetFiles(folder, "*.adr"))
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

    /// <summary>Errors are only logged: without the server's books the local ones stay.</summary>
    private void Download()
    {
        try
        {
            Directory.CreateDirectory(folder);
            IPdaServerManager2 pdaServerManager = iomjp.ape?.ioma as IPdaServerManager2;
            IPdaServerFiles fileHandler = pdaServerManager?.GetServerSideFileHandler();
            if (fileHandler == null)
                return;
            ServerFileInfo[] serverFiles = fileHandler.GetFilesInfo("%serverpath%MMS", "*.adr");
            if (serverFiles == null || serverFiles.Length == 0)
            {
                Clear();
                return;
            }
            if (!Changed(serverFiles))
                return;
            Clear();
            using (iomb dialog = new iomb(serverFiles, folder, fileHandler))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    Clear();
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Error when trying to retrieve MMS addressbooks: {0}", ex);
        }
    }

    /// <summary>Compared pairwise in the order of the listings, as the other address book managers do.</summary>
    private bool Changed(ServerFileInfo[] serverFiles)
    {
        if (!Directory.Exists(folder))
            return true;
        FileInfo[] files = new DirectoryInfo(folder).GetFiles("*.adr");
        if (files.Length != serverFiles.Length)
            return true;
        for (int i = 0; i < files.Length; i++)
            if (files[i].LastWriteTimeUtc != serverFiles[i].LastWriteTimeUtc || files[i].Length != serverFiles[i].FileSize)
                return true;
        return false;
    }

    private void Clear()
    {
        foreach (string file in Directory.GetFiles(folder, "*.adr"))
        {
            try { File.Delete(file); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
        books.Clear();
    }

    private static ioclt Read(string name, string file)
    {
        ioclt table = new ioclt { iocb = name };
        Dictionary<string, ioclu> domains = new Dictionary<string, ioclu>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, ioclx> structures = new Dictionary<string, ioclx>(StringComparer.OrdinalIgnoreCase);
        foreach (string line in File.ReadAllLines(file))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] fields = line.Split('\t');
            string fullName = fields[0].Trim();
            int slash = fullName.IndexOf('/');
            if (slash <= 0)
                continue;
            string domainName = fullName.Substring(0, slash);
            ioclu domain;
            if (!domains.TryGetValue(domainName, out domain))
            {
                domains[domainName] = domain = new ioclu(null, domainName);
                table.iocc.Add(domain);
            }
            string[] parts = fullName.Substring(slash + 1).Split('$');
            // the structures on the way to the variable, each created once
            CSymbolObject parent = domain;
            List<ioclw> siblings = domain.iocat;
            string path = domainName + "/";
            for (int i = 0; i < parts.Length - 1; i++)
            {
                path += parts[i] + "$";
                ioclx structure;
                if (!structures.TryGetValue(path, out structure))
                {
                    structures[path] = structure = new ioclx(parent, parts[i]);
                    siblings.Add(structure);
                }
                parent = structure;
                siblings = structure.iocav;
            }
            ioclz variable = new ioclz(parent, parts[parts.Length - 1]);
            variable.iocy = fields.Length > 1 ? fields[1].Trim() : "";
            variable.iocz = TypeOf(variable.iocy);
            variable.ioca = variable.iocz == DataType.Digital;
            variable.iocb = variable.iocz != DataType.Unassigned;
            siblings.Add(variable);
        }
        table.ioca();
        return table;
    }

    /// <summary>The acquisition's data type of an MMS type; Unassigned: not supported.</summary>
    private static DataType TypeOf(string type)
    {
        switch (type.ToUpperInvariant())
        {
            case "BOOLEAN": return DataType.Digital;
            case "INTEGER8": return DataType.dtSInt8;
            case "INTEGER16": return DataType.dtInt16;
            case "INTEGER32": return DataType.dtInt32;
            case "INTEGER64": return DataType.dtInt64;
            case "UNSIGNED8": return DataType.dtByte;
            case "UNSIGNED16": return DataType.dtUInt16;
            case "UNSIGNED32": return DataType.dtUInt32;
            case "FLOAT32": return DataType.dtFloat;
            case "FLOAT64": return DataType.dtDouble;
            case "VISIBLE-STRING": return DataType.dtString;
            default: return DataType.Unassigned;
        }
    }
}
