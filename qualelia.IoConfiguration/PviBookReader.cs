using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

// The reading of a PVI address book file into its symbols (iocaxa) and variables (iocaxc).
//
// A book holds tab-separated lines (a line starting with '#' is a comment):
//   <full name>  <type>
// e.g. "Heater.rTemp  REAL". The part before the first '.' is the task; a name starting with '.' is a
// global variable (the symbol GLOBAL; its full name is the name without the '.'); the parts between are the structures that hold the variable.
// A type is an elementary IEC 61131 type, STRING(n) or "ARRAY [a..b{,c..d}] OF <type>"; the browser
// lists other types as not supported.
public partial class iocawy
{
    const int TaskImage = 0;
    const int GlobalImage = 2;

    static readonly Regex arrayType = new Regex(@"^ARRAY\s*\[(.+)\]\s*OF\s+(.+)$", RegexOptions.IgnoreCase);

    partial void Read(string path)
    {
        if (path == null)
            return;
        Dictionary<string, iocaxa> symbols = new Dictionary<string, iocaxa>();
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            string[] fields = line.Split('\t');
            if (fields.Length < 2)
                continue;
            string[] parts = fields[0].Trim().Split('.');
            if (parts.Length < 2)
                continue;
            iocaxa holder = Symbol(symbols, parts, parts.Length - 1);
            holder.iocu.Add(Variable(holder.GetFullSymbolName(), parts[parts.Length - 1], fields[1].Trim()));
        }
    }

    /// <summary>The symbol made of the first <paramref name="count"/> parts of a name (the task and its structures), made when new.</summary>
    iocaxa Symbol(Dictionary<string, iocaxa> symbols, string[] parts, int count)
    {
        string key = string.Join(".", parts, 0, count);
        iocaxa symbol;
        if (symbols.TryGetValue(key, out symbol))
            return symbol;
        if (count == 1)
        {
            // The global symbol comes first: the browser takes the first root for a name starting with '.'.
            symbol = new iocaxa("", parts[0], parts[0].Length == 0 ? GlobalImage : TaskImage);
            iocb.Insert(parts[0].Length == 0 ? 0 : iocb.Count, symbol);
        }
        else
        {
            iocaxa parent = Symbol(symbols, parts, count - 1);
            symbol = new iocaxa(parent.GetFullSymbolName(), parts[count - 1], TaskImage);
            parent.ioct.Add(symbol);
        }
        symbols[key] = symbol;
        return symbol;
    }

    static iocaxc Variable(string owner, string name, string type)
    {
        Match array = arrayType.Match(type);
        if (!array.Success)
            return new iocaxc(owner, name, type, 0);
        string[] ranges = array.Groups[1].Value.Split(',');
        int[] lower = new int[ranges.Length];
        int[] upper = new int[ranges.Length];
        for (int d = 0; d < ranges.Length; d++)
        {
            string[] bounds = ranges[d].Split(new[] { ".." }, System.StringSplitOptions.None);
            lower[d] = int.Parse(bounds[0].Trim());
            upper[d] = int.Parse(bounds[bounds.Length - 1].Trim());
        }
        string element = array.Groups[2].Value.Trim();
        return ranges.Length == 1 ? new iocaxd(owner, name, element, lower[0], upper[0]) : (iocaxc)new iocaxe(owner, name, element, lower, upper);
    }
}
