using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using qualelia.IoConfiguration;

namespace qualelia.iomanager
{
    /// <summary>
    /// The symbols of an MMC program, read from its address books (*.adr in the program's folder
    /// of the local MMC folder). One symbol a line, fields separated by tabs: the dotted name (a
    /// member follows its structure's name), the type name (MmcVarTypes), the address (hex), the
    /// size of one element in bytes and the number of elements; lines starting with '#' are
    /// comments. Items are the outermost symbols; LazyUpdate reads the books again when they changed.
    /// </summary>
    internal class CMmcsymTable
    {
        readonly string folder;
        readonly Dictionary<string, DateTime> times = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        bool read;

        public CMmcsymTable(string folder)
        {
            this.folder = folder ?? "";
        }

        public List<CMmcsym> Items { get; } = new List<CMmcsym>();

        /// <summary>The outermost symbol of that name, or null.</summary>
        public CMmcsym FindSymbol(string name)
        {
            return Items.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void LazyUpdate()
        {
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.adr") : new string[0];
            bool changed = !read || files.Length != times.Count;
            foreach (string file in files)
            {
                DateTime time;
                if (!times.TryGetValue(file, out time) || time != File.GetLastWriteTimeUtc(file))
                    changed = true;
            }
            if (!changed)
                return;
            read = true;
            times.Clear();
            Items.Clear();
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            var byName = new Dictionary<string, CMmcsym>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                times[file] = File.GetLastWriteTimeUtc(file);
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                        continue;
                    string[] f = line.Split('\t');
                    Add(byName, f[0].Trim().ToUpperInvariant(), f.Length > 1 ? MmcVarTypes.IdOf(f[1]) : 0,
                        f.Length > 2 ? Number(f[2], NumberStyles.HexNumber) : 0,
                        f.Length > 3 ? Number(f[3], NumberStyles.Integer) : 0,
                        f.Length > 4 ? Number(f[4], NumberStyles.Integer) : 1);
                }
            }
        }

        CMmcsym Add(Dictionary<string, CMmcsym> byName, string path, int type, int address, int size, int count)
        {
            CMmcsym symbol;
            if (byName.TryGetValue(path, out symbol))
                return symbol;
            int dot = path.LastIndexOf('.');
            CMmcsym parent = dot < 0 ? null : Add(byName, path.Substring(0, dot), 0, address, 0, 1);
            symbol = new CMmcsym(parent, path.Substring(dot + 1), address, size, count, type);
            byName[path] = symbol;
            if (parent == null)
                Items.Add(symbol);
            else
                (parent.Items ?? (parent.Items = new List<CMmcsym>())).Add(symbol);
            return symbol;
        }

        static int Number(string text, NumberStyles style)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(2);
            int value;
            return int.TryParse(text, style, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
