using System;
using System.IO;
using System.Linq;
using qualelia.IoConfiguration;

/// <summary>
/// The licence the configuration carries (iocagx.ioccx). This is a stand-in for the licence
/// check: it always refuses. No licence is present (iocae), no module type, interface or option
/// is granted and no key, number or customer is known; the per-option counts (iocab granted,
/// iocac demo) are all 0.
/// </summary>
public class iocg
{
    private static readonly int optionCount = 1 + Math.Max(Enum.GetValues(typeof(ModuleType)).Cast<int>().Max(),
        Enum.GetValues(typeof(PcInterfaceType)).Cast<int>().Max());

    /// <summary>Units granted per option (indexed by option number, e.g. an interface type).</summary>
    public int[] iocab { get; } = new int[optionCount];

    /// <summary>Demo units per option.</summary>
    public int[] iocac { get; } = new int[optionCount];

    /// <summary>A valid licence is present.</summary>
    public bool iocae { get { return false; } }

    /// <summary>Build date of the program (the date the licence's maintenance period is checked against).</summary>
    public DateTime iocan { get { return File.GetLastWriteTime(typeof(iocg).Assembly.Location).Date; } }

    // Licence data; empty or zero as there is no licence.
    public string ioct { get { return ""; } }
    public string iocu { get { return ""; } }
    public string iocaa { get { return ""; } }
    public DateTime iocaf { get { return DateTime.MinValue; } }
    public DateTime iocam { get { return DateTime.MinValue; } }
    public int iocy { get { return 0; } }
    public int iocz { get { return 0; } }
    public int iocah { get { return 0; } }
    public int iocai { get { return 0; } }
    public int iocaj { get { return -1; } }
    public bool iocal { get { return false; } }
    public bool iocao { get { return false; } }

    /// <summary>Whether the module type is licensed (limited: only for a limited time). Refused.</summary>
    public bool ioca(ModuleType type, ref bool limited)
    {
        limited = false;
        return false;
    }

    /// <summary>Whether the interface type is licensed. Refused.</summary>
    public bool ioca(PcInterfaceType type, ref bool limited)
    {
        limited = false;
        return false;
    }

    public bool ioca(ModuleType type)
    {
        bool limited = false;
        return ioca(type, ref limited);
    }

    /// <summary>Whether the option with the number is licensed. Refused.</summary>
    public bool ioca(int option)
    {
        return option >= 0 && option < optionCount && iocab[option] > 0;
    }

    /// <summary>The names of the option with the number for a unit count; null when no name is known (none is).</summary>
    public static string[] ioca(int option, int count)
    {
        return null;
    }
}
