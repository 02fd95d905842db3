using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using qualelia.IoConfiguration;

// The module-type and interface-type tables the tree menus, the help and the sorting read, and
// small text helpers of the symbol browsers.

/// <summary>The main window of the I/O manager as the configuration sees it (implemented by iomjp).</summary>
public interface iocame { }

/// <summary>The main window of the I/O manager as the modules see it (implemented by iomjp).</summary>
public interface iocamf { }

/// <summary>
/// The entry of a module or interface type in its table: its default name, its tree image, whether
/// the menus offer it and its kind flags. Callers take it as the name (string), the image index (int)
/// or the offered state (bool).
/// </summary>
public class iocale
{
    public const int FLAG_DIGITAL_OUTPUT = 1;
    public const int FLAG_ANALOGUE_OUTPUT = 2;
    public const int FLAG_VIRTUAL = 4;
    public const int FLAG_TECHNOLOGY = 8;

    public iocale(string name, int imageIndex, bool offered, int flags)
    {
        Name = name;
        ImageIndex = imageIndex;
        Offered = offered;
        Flags = flags;
    }

    public string Name { get; }
    public int ImageIndex { get; }
    public bool Offered { get; }
    public int Flags { get; }

    public bool HasFlag(int flag) { return (Flags & flag) == flag; }

    public string Replace(string oldValue, string newValue) { return Name.Replace(oldValue, newValue); }

    public override string ToString() { return Name; }

    public static implicit operator string(iocale e) { return e?.Name; }
    public static implicit operator int(iocale e) { return e.ImageIndex; }
    public static implicit operator bool(iocale e) { return e != null && e.Offered; }
}

/// <summary>
/// The module types: count (ioca()), entry (ioca(type)), menu order (ioca(a, b) compares, iocb is the
/// sort key; a key of 10000 or more groups the menu by key / 100) and help topic (iocc).
/// </summary>
public static class iocalf
{
    private static readonly Dictionary<ModuleType, iocale> entries = new Dictionary<ModuleType, iocale>();

    /// <summary>Number of module type values (the menus size their item arrays with it).</summary>
    public static int ioca()
    {
        int max = 0;
        foreach (ModuleType t in Enum.GetValues(typeof(ModuleType)))
            max = Math.Max(max, (int)t);
        return max + 1;
    }

    public static iocale ioca(ModuleType type)
    {
        lock (entries)
        {
            iocale e;
            if (!entries.TryGetValue(type, out e))
                entries[type] = e = Create(type);
            return e;
        }
    }

    private static iocale Create(ModuleType type)
    {
        string name = Enum.IsDefined(typeof(ModuleType), type) ? type.ToString() : "";
        int image = name.StartsWith("Inspectra") ? SignalTreeImages.Inspectra
            : name.Contains("PQU") ? SignalTreeImages.PQU : SignalTreeImages.Module;
        int flags = 0;
        switch (type)
        {
            case ModuleType.Output:
            case ModuleType.OutCsvGenR:
            case ModuleType.FPGASyncOutModule:
            case ModuleType.iNetEModuleOut:
            case ModuleType.iNetEModuleOut2:
                flags |= iocale.FLAG_DIGITAL_OUTPUT | iocale.FLAG_ANALOGUE_OUTPUT;
                break;
            case ModuleType.FPGAAO8ChModule:
            case ModuleType.FPGAAO8ChModuleECAT:
            case ModuleType.X82_DAC:
                flags |= iocale.FLAG_ANALOGUE_OUTPUT;
                break;
            case ModuleType.CalculationModule:
            case ModuleType.UserDefined:
            case ModuleType.LOOKUP_TABLE:
            case ModuleType.ParameterSet:
                flags |= iocale.FLAG_VIRTUAL;
                break;
        }
        bool offered = name.Length != 0 && type != ModuleType.None && type != ModuleType.Undefined;
        return new iocale(name, image, offered, flags);
    }

    /// <summary>Menu order of two module types: by sort key, then by name.</summary>
    public static int ioca(ModuleType a, ModuleType b)
    {
        int c = iocb(a).CompareTo(iocb(b));
        return c != 0 ? c : string.Compare(ioca(a).Name, ioca(b).Name, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Sort key of a module type in the menus (the type's value: the tree has no other grouping).</summary>
    public static int iocb(ModuleType type) { return (int)type; }

    /// <summary>Help topic of a module type: the I/O manager's general page (no per-type table in the tree).</summary>
    public static string iocc(ModuleType type) { return "596.htm"; }
}

/// <summary>The interface types: count (ioca()), entry (ioca(type)) and help topic (iocc).</summary>
public static class iocarc
{
    private static readonly Dictionary<PcInterfaceType, iocale> entries = new Dictionary<PcInterfaceType, iocale>();

    public static int ioca()
    {
        int max = 0;
        foreach (PcInterfaceType t in Enum.GetValues(typeof(PcInterfaceType)))
            max = Math.Max(max, (int)t);
        return max + 1;
    }

    public static iocale ioca(PcInterfaceType type)
    {
        lock (entries)
        {
            iocale e;
            if (!entries.TryGetValue(type, out e))
            {
                string name = Enum.IsDefined(typeof(PcInterfaceType), type) ? type.ToString() : "";
                bool offered = name.Length != 0 && type != PcInterfaceType.None && type != PcInterfaceType.NONE
                    && type != PcInterfaceType.Undefined && type != PcInterfaceType.Unmapped;
                entries[type] = e = new iocale(name, SignalTreeImages.Connector, offered,
                    type == PcInterfaceType.Virtual ? iocale.FLAG_VIRTUAL : 0);
            }
            return e;
        }
    }

    /// <summary>Help topic of an interface type (the general page; callers append an anchor for some types).</summary>
    public static string iocc(PcInterfaceType type) { return "596.htm"; }
}

/// <summary>Symbol path helpers of the symbol browsers; a separator inside double quotes or brackets does not count.</summary>
public static class iocat
{
    /// <summary>Index of the last separator of the path, -1 when there is none.</summary>
    public static int ioca(string path, char separator)
    {
        int last = -1;
        Walk(path, separator, true, i => last = i);
        return last;
    }

    /// <summary>The parts of the path between separators; skipQuoted: separators in quotes or brackets do not split.</summary>
    public static List<string> ioca(string path, char separator, bool skipQuoted)
    {
        List<string> parts = new List<string>();
        int start = 0;
        path = path ?? "";
        Walk(path, separator, skipQuoted, i => { parts.Add(path.Substring(start, i - start)); start = i + 1; });
        parts.Add(path.Substring(start));
        return parts;
    }

    private static void Walk(string path, char separator, bool skipQuoted, Action<int> onSeparator)
    {
        bool quoted = false;
        int depth = 0;
        for (int i = 0; i < (path ?? "").Length; i++)
        {
            char c = path[i];
            if (c == '"') quoted = !quoted;
            else if (!quoted && c == '[') depth++;
            else if (!quoted && c == ']' && depth > 0) depth--;
            else if (c == separator && (!skipQuoted || (!quoted && depth == 0))) onSeparator(i);
        }
    }
}

/// <summary>Texts of OPC UA enumerations: the Description attribute of the value, else its name.</summary>
public static class iocaw
{
    public static string ioca(Enum value)
    {
        if (value == null) return "";
        FieldInfo f = value.GetType().GetField(value.ToString());
        DescriptionAttribute d = f == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(f, typeof(DescriptionAttribute));
        return d != null ? d.Description : value.ToString();
    }
}
